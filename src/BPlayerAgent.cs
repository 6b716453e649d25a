using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The girl in battle; her health is kept in PlayerManager.
/// </summary>
public class BPlayerAgent : BAgent
{
	/// <summary>
	/// The equipped friendly monster beside the girl in battle, or null.
	/// </summary>
	public static GameObject FmInstance;

	/// <summary>
	/// Raised when a hit of hers lands.
	/// </summary>
	public event Action HandleSuccessfulAttack;

	[SerializeField]
	private PPG girl;

	private bool attackHeld;
	private int combo;
	private float lastSwingTime;

	public PPG Girl { get { return girl; } }

	public bool IsCurrentlyCharging { get; private set; }

	public override float Health
	{
		get { return PlayerManager.GetGirlHealth(girl); }
		protected set { PlayerManager.SetGirlHealth(girl, value); }
	}

	private BaseStats stats { get { return PlayerManager.GetBaseStats(girl); } }
	private AcquiredStats acquired { get { return PlayerManager.Instance.GetAcquiredStatForGirl(girl); } }

	protected override float baseHealthStat { get { return stats.Health; } }
	protected override float baseStaminaStat { get { return stats.Stamina; } }
	protected override float baseAttackStat { get { return stats.Attack; } }
	protected override float baseShieldStat { get { return stats.Shield; } }
	protected override float attack2Power { get { return DesignValues.Combat.ChargePower; } }
	protected override float attackCooldownTime { get { return DesignValues.Combat.ComboCooldownTime; } }
	protected override float staminaForAttack { get { return DesignValues.Combat.StaminaForSwing; } }

	// In the tutorial a perfect block counts only in its own lesson, and the block lesson's block
	// takes no damage.
	protected override bool canPerfectBlock
	{
		get { return !BTutorialManager.InTutorial || BTutorialManager.Instance?.AllowPerfectBlockInTutorial == true; }
	}

	protected override float blockCut
	{
		get { return BTutorialManager.Instance?.InBlockTutorial == true ? 1f : base.blockCut; }
	}

	public override void OnAttackPressed()
	{
		attackHeld = true;
		base.OnAttackPressed();
	}

	public void OnAttackReleased()
	{
		attackHeld = false;
	}

	/// <summary>
	/// Empties the bar without the stun that spending it would bring.
	/// </summary>
	public void FakeZeroOutStamina()
	{
		setStamina(0f);
	}

	public void OnBattleStart()
	{
		setStamina(maxStamina);
		FriendlyMonsterType? monster = PlayerManager.Instance.CurrentFriendlyMonster;
		if (monster != null && FmInstance == null)
		{
			string id = PlayerEquipsManager.FriendlyMonsters[monster.Value][PlayerManager.Instance.CurrentFriendlyMonsterSkinIndex].Id;
			FmInstance = Instantiate(Resources.Load<GameObject>("Prefabs/Characters/FriendlyMonsters/" + id));
			FmInstance.transform.position = transform.position + Vector3.left * ImageHeight;
		}
	}

	/// <summary>
	/// The monster stays through a swap of girls and leaves once the enemy is beaten.
	/// </summary>
	public void OnBattleWon()
	{
		if (FmInstance != null)
			Destroy(FmInstance);
	}

	public void Revive()
	{
		UpdateHealthAndUpdateUI(MaxHealth);
		setStamina(maxStamina);
	}

	public void PrepareForSuper()
	{
		OnBattleEnd();
	}

	protected override void onEndAttack()
	{
		base.onEndAttack();
		IsCurrentlyCharging = false;
	}

	/// <summary>
	/// With ChargeAttack, holding the button past ChargeStartTime charges the swing until it is
	/// let go. A hit taken during the attack cuts it short.
	/// </summary>
	protected override IEnumerator doAttack()
	{
		bool hit = false;
		float held = 0f;
		while (attackHeld && acquired[AbiltyType.ChargeAttack] && !hit)
		{
			yield return null;
			hit = takeHitDuringAttack();
			held += Time.deltaTime;
			IsCurrentlyCharging = held >= DesignValues.Combat.ChargeStartTime;
		}
		if (!hit)
		{
			decreaseStaminaByValue(staminaForAttack);
			safePlayAudio(effectsData.AttackSounds);
			int aura = acquired.EquippedAuraIndex;
			BattleManager.AttackOpponent(!IsCurrentlyCharging ? new AttackPacket(this, rawAttackStat, attack1Power, BattleManager.GetOpponent(this).IsStunned)
				: aura >= 0 ? new AuraAttackPacket(this, rawAttackStat, attack2Power)
				: new AttackPacket(this, rawAttackStat, attack2Power, false));
			IsCurrentlyCharging = false;
			for (float timer = 0f; timer < DesignValues.Combat.SwingTime && !hit; timer += Time.deltaTime)
			{
				yield return null;
				hit = takeHitDuringAttack();
			}
		}
		onEndAttack();
		combo = Time.time - lastSwingTime <= DesignValues.Combat.ComboWindow ? combo + 1 : 1;
		lastSwingTime = Time.time;
		if (combo >= (acquired[AbiltyType.BiggerCombo] ? DesignValues.Combat.BiggerComboLength : DesignValues.Combat.ComboLength))
		{
			combo = 0;
			StartCoroutine(doCooldown());
		}
		else
			canAttack = true;
	}

	private bool takeHitDuringAttack()
	{
		if (takeDamagePacket == null)
			return false;
		onTakeDamage();
		return true;
	}

	protected override bool onTakeDamage()
	{
		bool damaged = base.onTakeDamage();
		if (didPerfectBlock && acquired[AbiltyType.Counter])
		{
			BattleManager.AttackOpponent(new AttackPacket(this, rawAttackStat, DesignValues.Combat.CounterPower, false));
			safePlayAudio(effectsData.AttackSounds);
			if (!BTutorialManager.ShownCounterAttackTutorial)
				BTutorialManager.PauseForCounterAttack();
		}
		return damaged;
	}

	protected override void onHitLanded()
	{
		if (HandleSuccessfulAttack != null)
			HandleSuccessfulAttack();
	}

	protected override void onDeath()
	{
		base.onDeath();
		if (BattleManager.PlayerPartyLead == this)
			BattleManager.OnCurrentPlayerLeadDied();
	}
}
