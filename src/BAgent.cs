using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of both sides of a battle: health, stamina, block, the attack cycle and the hit taken.
/// </summary>
public class BAgent : MonoBehaviour
{
	[SerializeField]
	protected AgentEffectsData effectsData = new AgentEffectsData();
	[SerializeField]
	protected Slider healthSlider;
	[SerializeField]
	protected Slider staminaSlider;
	[SerializeField]
	protected GameObject shadowObject;
	[SerializeField]
	protected GameObject shieldEffect;

	protected Slider healthSliderBacking;
	protected Slider staminaSliderBacking;
	protected float blockStartTime = -1f;
	protected bool canAttack = true;
	protected bool didPerfectBlock;
	protected bool invulnerable;
	protected bool superArmor;
	protected Coroutine stunRoutine;
	protected AttackPacket takeDamagePacket;

	private float takingHitUntil;

	public virtual float Health { get; protected set; }
	public float Stamina { get; protected set; }
	public bool IsBlocking { get; protected set; }
	public bool IsStunned { get; protected set; }
	public bool IsTakingHit { get { return Time.time < takingHitUntil; } }
	public bool IsDead { get { return Health <= 0f; } }

	/// <summary>
	/// True from the start of an attack (its telegraph) to its end; its own loops take the hits
	/// meanwhile.
	/// </summary>
	public bool IsAttacking { get; private set; }

	public virtual float ImageHeight { get { return 100f; } }
	public virtual float MaxHealth { get { return BattleManager.CalculateHealth(baseHealthStat, 0f); } }

	protected virtual float baseHealthStat { get { return 0f; } }
	protected virtual float baseStaminaStat { get { return 0f; } }
	protected virtual float baseAttackStat { get { return 0f; } }
	protected virtual float baseShieldStat { get { return 0f; } }
	protected virtual float attack1Power { get { return 1f; } }
	protected virtual float attack2Power { get { return 1f; } }
	protected virtual float attackCooldownTime { get { return 1f; } }
	protected virtual float staminaForAttack { get { return 0f; } }
	protected virtual float telegraphTime { get { return 0f; } }
	protected virtual float maxStamina { get { return 10f * baseStaminaStat; } }
	protected virtual float rawAttackStat { get { return baseAttackStat; } }
	protected virtual float blockCut { get { return Mathf.Clamp01(baseShieldStat * DesignValues.Combat.ShieldCutPerPoint); } }
	protected virtual bool canPerfectBlock { get { return true; } }

	protected virtual void Start()
	{
		setStamina(maxStamina);
		updateBar(healthSlider, Health / MaxHealth);
	}

	protected virtual void Update()
	{
		if (IsDead)
			return;
		if (!IsBlocking && !(BTutorialManager.Instance?.PauseStaminaFill ?? false))
			setStamina(Stamina + maxStamina * DesignValues.Combat.StaminaRefillRate * Time.deltaTime);
		if (takeDamagePacket != null && !IsAttacking)
			onTakeDamage();
		trailBar(healthSlider, healthSliderBacking);
		trailBar(staminaSlider, staminaSliderBacking);
	}

	public virtual void OnAttackPressed()
	{
		if (canAttack && !IsStunned && !IsBlocking && !IsDead)
			StartCoroutine(attackCycle());
	}

	public void OnBlockPressed()
	{
		if (IsStunned || IsDead || IsAttacking)
			return;
		IsBlocking = true;
		blockStartTime = Time.time;
		if (shieldEffect != null)
			shieldEffect.SetActive(true);
		safePlayClip("BlockLoop");
	}

	public void OnBlockReleased()
	{
		if (!IsBlocking)
			return;
		IsBlocking = false;
		blockStartTime = -1f;
		safeReleaseShieldEffect();
		safePlayClip("Idle");
	}

	/// <summary>
	/// Stops whatever the agent is doing (attack, block, stun, the hit waiting), ready for the
	/// next fight.
	/// </summary>
	public void OnBattleEnd()
	{
		StopAllCoroutines();
		onEndAttack();
		canAttack = true;
		OnBlockReleased();
		IsStunned = false;
		stunRoutine = null;
		takeDamagePacket = null;
	}

	public void SetTakeDamagePacket(AttackPacket _packet)
	{
		takeDamagePacket = _packet;
	}

	public void UpdateHealthAndUpdateUI(float _change, bool _critical = false)
	{
		bool wasDead = IsDead;
		Health = Mathf.Clamp(Health + _change, 0f, MaxHealth);
		updateBar(healthSlider, Health / MaxHealth);
		// A full heal is asked for with a huge change; the popup shows at most the whole bar.
		if (_change != 0f)
			BEffectsPool.ShowHealthChangePopup(Mathf.Min(_change, MaxHealth), transform.position + Vector3.up * ImageHeight, _critical);
		if (IsDead && !wasDead)
			onDeath();
	}

	protected void decreaseStaminaByValue(float _value)
	{
		setStamina(Stamina - _value);
		if (Stamina <= 0f && !IsStunned)
			stunRoutine = StartCoroutine(doStun());
	}

	protected void setStamina(float _value)
	{
		Stamina = Mathf.Clamp(_value, 0f, maxStamina);
		updateBar(staminaSlider, Stamina / maxStamina);
	}

	protected void onStartAttack()
	{
		canAttack = false;
		IsAttacking = true;
	}

	protected virtual void onEndAttack()
	{
		IsAttacking = false;
	}

	private IEnumerator attackCycle()
	{
		onStartAttack();
		yield return StartCoroutine(doTelegraph());
		// doAttack ends the attack itself, but only when it can still hit.
		if (IsDead || !BattleManager.InBattle)
		{
			onEndAttack();
			canAttack = true;
		}
		else
			yield return StartCoroutine(doAttack());
	}

	protected virtual IEnumerator doTelegraph()
	{
		if (telegraphTime > 0f)
			safePlayClip("TelegraphLoop");
		for (float timer = 0f; timer < telegraphTime; timer += Time.deltaTime)
		{
			sendTelegraphUpdate(timer / telegraphTime, telegraphTime - timer);
			yield return null;
			if (takeDamagePacket != null)
				onTakeDamage();
		}
	}

	protected virtual IEnumerator doAttack()
	{
		yield break;
	}

	protected IEnumerator doCooldown()
	{
		yield return new WaitForSeconds(attackCooldownTime);
		canAttack = true;
	}

	private IEnumerator doStun()
	{
		OnBlockReleased();
		IsStunned = true;
		safePlayClip("StunLoop");
		yield return new WaitForSeconds(DesignValues.Combat.StunTime);
		IsStunned = false;
		stunRoutine = null;
		safePlayClip("Idle");
	}

	/// <summary>
	/// Raised each frame of a telegraph with its progress (0 to 1) and the time left till the hit,
	/// for whatever warns of it.
	/// </summary>
	public event System.Action<float, float> HandleTelegraphUpdate;

	protected void sendTelegraphUpdate(float _progress, float _timeTillHit)
	{
		if (HandleTelegraphUpdate != null)
			HandleTelegraphUpdate(_progress, _timeTillHit);
	}

	/// <summary>
	/// Takes the hit left by SetTakeDamagePacket; true when it cost health.
	/// </summary>
	protected virtual bool onTakeDamage()
	{
		AttackPacket packet = takeDamagePacket;
		takeDamagePacket = null;
		didPerfectBlock = false;
		if (invulnerable || IsDead)
			return false;
		didPerfectBlock = IsBlocking && canPerfectBlock && Time.time - blockStartTime <= DesignValues.Combat.PerfectBlockWindow;
		if (didPerfectBlock)
			return false;
		if (packet is StaminaDamagePacket)
		{
			decreaseStaminaByValue(packet.Damage);
			return false;
		}
		float damage = packet.Damage;
		if (IsBlocking)
		{
			damage *= 1f - blockCut;
			decreaseStaminaByValue(DesignValues.Combat.BlockStaminaCost);
		}
		else
		{
			takingHitUntil = Time.time + getTimeForClip("TakeHitNormal");
			safePlayClip("TakeHitNormal", "TakeHitEnd");
			safePlayAudio(effectsData.TakehitNormalSounds);
		}
		UpdateHealthAndUpdateUI(-damage, packet.IsCritical);
		// A friendly monster's hit is not one of the girl's own.
		if (damage > 0f && !(packet is FMAttackPacket))
			packet.Source.onHitLanded();
		return damage > 0f;
	}

	protected virtual void onHitLanded()
	{
	}

	protected virtual void onDeath()
	{
		OnBattleEnd();
	}

	protected virtual bool hasClip(string _clip)
	{
		return false;
	}

	protected virtual float getTimeForClip(string _clip)
	{
		return 0f;
	}

	protected virtual void safePlayClip(string _name, string _next = "", float _speedScalar = 1f)
	{
	}

	protected void safePlayAudio(AudioClip _clip)
	{
		if (_clip != null)
			BAudioManager.Instance.CreateAndPlayAudio(_clip, false);
	}

	protected void safeReleaseShieldEffect()
	{
		if (shieldEffect != null)
			shieldEffect.SetActive(false);
	}

	// The girl's bars live in the battle UI, so her own may be missing.
	private static void updateBar(Slider _bar, float _value)
	{
		if (_bar != null)
			_bar.value = _value;
	}

	// The backing bar falls behind the bar, so a loss shows for a moment.
	private static void trailBar(Slider _bar, Slider _backing)
	{
		if (_backing != null)
			_backing.value = Mathf.Max(_bar.value, _backing.value - Time.deltaTime);
	}
}
