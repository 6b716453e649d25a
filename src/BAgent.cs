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

	public float Health { get; protected set; }
	public float Stamina { get; protected set; }
	public bool IsBlocking { get; protected set; }
	public bool IsStunned { get; protected set; }
	public bool IsTakingHit { get; protected set; }
	public bool IsDead { get { return Health <= 0f; } }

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

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	public void OnAttackPressed()
	{
	}

	public void OnBlockPressed()
	{
	}

	public void OnBlockReleased()
	{
	}

	public void OnBattleEnd()
	{
	}

	public void SetTakeDamagePacket(AttackPacket _packet)
	{
		takeDamagePacket = _packet;
	}

	public void UpdateHealthAndUpdateUI(float _change)
	{
		Health = Mathf.Clamp(Health + _change, 0f, MaxHealth);
	}

	protected void decreaseStaminaByValue(float _value)
	{
	}

	protected void onStartAttack()
	{
		canAttack = false;
	}

	protected virtual void onEndAttack()
	{
	}

	protected virtual IEnumerator doTelegraph()
	{
		yield return new WaitForSeconds(telegraphTime);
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

	protected void sendTelegraphUpdate(float _progress, float _timeTillHit)
	{
	}

	protected virtual bool onTakeDamage()
	{
		takeDamagePacket = null;
		return false;
	}

	protected virtual void onDeath()
	{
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
	}
}
