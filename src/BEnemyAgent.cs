/*
 * Provides the shared enemy agent behaviour: stats scaled by the difficulty manager, Spine
 * animation playback, telegraph timing, a dodge, a ground-pound attack, hit reactions and death
 * cleanup. The speed modifier is applied in three matching places: the Spine time scale is set
 * every frame, clip durations are divided by it, and the telegraph time is divided by that time
 * scale. Attack coroutines poll takeDamagePacket each frame and hand it to onTakeDamage. Super
 * armor, set true in Start, decides whether a hit ends the attack. One-shot overrides (a skipped
 * cooldown and a forced telegraph time) are consumed the next time they are used.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BEnemyAgent : BAgent
{
	/// <summary>
	/// Block durations shrink as speed rises: at a speed modifier of 2 the range becomes 0.5 to 1
	/// second.
	/// </summary>
	public virtual float MinBlockTime => 1f / BDifficultyManager.Instance.SpeedModifier;
	public virtual float MaxBlockTime => 2f / BDifficultyManager.Instance.SpeedModifier;
	public virtual float BlockCooldownTime => 0f;
	protected virtual float idleTime => 0f;

	/// <summary>
	/// These zero defaults mean an enemy type that does not override a weight never picks that
	/// action through it.
	/// </summary>
	public virtual float AttackWeight => 0f;
	public virtual float BlockWeight => 0f;
	public virtual float DoNothingWeight => 0f;

	protected virtual RandomRangedValue telegraphRangeTime => default(RandomRangedValue);

	protected override void Start()
	{
		// Health is filled from the difficulty-scaled MaxHealth before base startup runs.
		Health = MaxHealth;
		base.Start();

		superArmor = true;
		spineAnim = GetComponentInChildren<SkeletonAnimation>();
		rend = GetComponentInChildren<MeshRenderer>();

		// Child index 1 of each slider is expected to hold a second backing slider. A prefab
		// without that child fails here.
		healthSliderBacking = healthSlider.transform.GetChild(1).GetComponent<Slider>();
        staminaSliderBacking = staminaSlider.transform.GetChild(1).GetComponent<Slider>();
    }

	/// <summary>
	/// Difficulty multipliers wrap the base stats, so every attack packet built from rawAttackStat
	/// already carries the damage modifier.
	/// </summary>
	protected override float maxStamina => base.maxStamina * BDifficultyManager.Instance.StaminaModifier;
    protected override float rawAttackStat => base.rawAttackStat * BDifficultyManager.Instance.DamageModifier;
    public override float MaxHealth => base.MaxHealth * BDifficultyManager.Instance.HealthModifier;

	protected override float telegraphTime => variableTelegraphTime;
	protected override void Update()
	{
		base.Update();
		// Reapplied every frame so a difficulty change mid-battle takes effect at once.
		spineAnim.timeScale = BDifficultyManager.Instance.SpeedModifier;
	}

	[SerializeField]
	private GameObject healthCanvas;
	protected SkeletonAnimation spineAnim;
	protected MeshRenderer rend;

	private bool forceSkipCooldown;
	private float variableTelegraphTime;
	/// <summary>
	/// A value of -1 means no override. Any value of 0 or more replaces the random telegraph time
	/// once.
	/// </summary>
	private float forceTelegraphTime = -1f;
	
	public void ForceSkipCooldown()
	{
		forceSkipCooldown = true;
	}

	public void ForceNextTelegraphTime(float _time)
	{
		forceTelegraphTime = _time;
	}

	public virtual int GetGoldYield()
	{
		// Unity's integer Random.Range excludes its maximum, so this returns 1 or 2.
		return UnityEngine.Random.Range(1, 3);
	}

	public void SetAIPause(bool _value)
	{
		// Dispatches on the concrete agent type to its matching AI component. Types not listed are
		// left unchanged, and a listed type without its AI component throws on the assignment.
		if (this is BBruteAgent)
			GetComponent<BBruteAI>().PauseAI = _value;
		else if (this is BBigBruteAgent)
			GetComponent<BBigBruteAI>().PauseAI = _value;
		else if (this is BFlowerAgent)
			GetComponent<BFlowerAI>().PauseAI = _value;
		else if (this is BBigFlowerAgent)
			GetComponent<BBigFlowerAI>().PauseAI = _value;
		else if (this is BFlyerAgent)
			GetComponent<BFlyerAI>().PauseAI = _value;
		else if (this is BBigFlyerAgent)
			GetComponent<BBigFlyerAI>().PauseAI = _value;
	}

    public void PrepareForSuper()
	{
		onEndAttack();
		blockStartTime = -1;

		// The stun routine is stopped through its ref field before the blanket StopAllCoroutines,
		// so that field is handled by the helper rather than left pointing at a stopped routine.
		Utilities.SafeStopCoroutine(this, ref stunRoutine);
		safeReleaseShieldEffect();

		StopAllCoroutines();

		safePlayClip("Idle");
	}

	public void DoFakeTakeHitForSuper()
	{
		safePlayClip("TakeHitNormal", "TakeHitEnd");

		MeshRenderer rend = GetComponentInChildren<MeshRenderer>();
		BEffectsPool.CreateNormalHitEffectAtPos(
			rend.transform.position + Vector3.up * rend.bounds.size.y * 0.5f);
		safePlayAudio(effectsData.TakehitNormalSounds);
	}

	/// <summary>
	/// Clips in this set are played looping. safePlayClip also queues Idle after any follow-up clip
	/// that is not in it.
	/// </summary>
	private static readonly HashSet<string> loopedAnims = new HashSet<string>
	{
        "BlockLoop",
		"Idle",
		"StunLoop",
		"TelegraphLoop"
	};

	public bool IsDodging { get; private set; }

	public void DodgeAttack()
	{
		// Re-entry is ignored while a dodge is in flight, so the two tweens never overlap.
		if (IsDodging)
			return;

		IsDodging = true;

		// At a speed modifier of 1.5 each half of the dodge lasts 0.2 s.
		float initialUpTime = 0.3f / BDifficultyManager.Instance.SpeedModifier;
		float returningTime = 0.3f / BDifficultyManager.Instance.SpeedModifier;

		// Go up very fast in an ease
		safePlayAudio(effectsData.DodgeSound);
		safePlayClip("Dodge Start");

		Vector3 startPos = transform.position;
		Vector3 handlePos = BWorldMapDragger.Instance.CurrentRoom.Handle.position;
		invulnerable = true;
		
		// Only the Spine child moves. It returns to the root's captured position, and the root
		// transform stays put.
		Transform targetTransform = spineAnim.transform;
        targetTransform.DOMoveY(handlePos.y + Screen.height / 2, initialUpTime).SetEase(Ease.InBack).OnComplete(
			() =>
			{
				// Wrap around as an in-game effect
				targetTransform.position += Vector3.right * Screen.width * 0.5f;
			}
		);
        // The delay starts this return tween exactly when the rise ends. Invulnerability and
        // IsDodging are cleared only when it finishes.
        targetTransform.DOMove(startPos, returningTime).SetDelay(initialUpTime).SetEase(Ease.Linear)
			.OnComplete(
				() =>
				{
					invulnerable = false;
					IsDodging = false;
				}
			)
			.OnStart(
				() =>
				{
					// Flip around and follow you back in an ease
                    safePlayClip("Dodge End", "Idle");
				}
			);
    }
    
	public IEnumerator DoGroundPound()
	{
		if (canAttack)
		{
			onStartAttack();

			safePlayAudio(effectsData.GroundPoundSound);
			safePlayClip("Attack 2");
			float totalTime = getTimeForClip("Attack 2");
			float timer = 0f;
			bool dealtDamage = false;
			// The telegraph ratio reaches 1 at 25% of the clip, but the stamina-damage packet is
			// sent at 50%. Unlike DoBasicAttack, this loop does not check whether either side is
			// dead.
			float timeTillDamageForGuardFM = 0.25f * totalTime;
			while (timer < totalTime)
			{
				sendTelegraphUpdate(timer / timeTillDamageForGuardFM, timeTillDamageForGuardFM);
				if (timer >= totalTime * 0.5f && !dealtDamage)
				{
					dealtDamage = true;
					StaminaDamagePacket attackPacket = new StaminaDamagePacket(this, rawAttackStat, attack2Power);
					BattleManager.AttackOpponent(attackPacket);

					decreaseStaminaByValue(staminaForAttack);
				}
				yield return null;

				timer += Time.deltaTime;
				if (takeDamagePacket != null)
				{
					onTakeDamage();
					if (!superArmor)
						break;
				}
			}

			onEndAttack();

			canAttack = true;
		}
	}

	protected override bool onTakeDamage()
	{
		if (BattleManager.PlayerPartyLead != null)
		{
			// The packet is captured first because it is still needed after the base handler runs.
			AttackPacket attackPacket = takeDamagePacket;
			bool damaged = base.onTakeDamage();
			// A perfect block skips all hit visuals and shakes. Stamina sapping is still judged
			// separately below.
			if (!didPerfectBlock)
			{
				if (IsBlocking)
				{
					if (shieldEffect != null)
					{
						var shieldEffectAnim = shieldEffect.GetComponent<SkeletonAnimation>();
						shieldEffectAnim.AnimationState.SetAnimation(0, "Regular_TakeHit", false);
						shieldEffectAnim.AnimationState.AddAnimation(0, "Regular_Hold", true, 0);
					}
					BCameraShake.Instance.SmallShake();
				}
				else
				{
					// FM packets get a smaller hit effect at 0.6 scale and only a small shake.
					// Aura packets use their own effect without a scale change.
					bool isFMAttack = attackPacket is FMAttackPacket;
					if (attackPacket is AuraAttackPacket)
						BEffectsPool.CreateAuraHitEffectAtPos(rend.transform.position + Vector3.up * rend.bounds.size.y * 0.5f);
					else
					{
						GameObject takehitEffect = BEffectsPool.CreateNormalHitEffectAtPos(
							rend.transform.position + Vector3.up * rend.bounds.size.y * 0.5f);
						if (isFMAttack)
							takehitEffect.transform.localScale = 0.6f * Vector2.one;
					}

					if (isFMAttack)
						BCameraShake.Instance.SmallShake();
					else
						BCameraShake.Instance.MediumShake();
				}
			}

			if (!IsStunned && damaged)
			{
				BCoachFriendlyMonster coach = FindObjectOfType<BCoachFriendlyMonster>();
				if (coach != null)
				{
					float percentage = coach.StaminaDamagePercent;
					if (percentage > 0f)
					{
						// The coach drains a share of the damage from stamina. For example, 20
						// damage at 0.25 removes 5 stamina.
						decreaseStaminaByValue(attackPacket.Damage * percentage);
						coach.ShakeForSapping();
					}
				}
			}

			return damaged;
		}

		// With no player lead the pending hit is discarded, so polling loops do not pick it up
		// again.
		takeDamagePacket = null;
		return false;
	}

	protected override void onDeath()
	{
		base.onDeath();
		safePlayAudio(effectsData.VictorySting);

		if (BattleManager.EnemyPartyLead == this)
			BattleManager.OnCurrentEnemyLeadDied();

		healthCanvas.SetActive(false);

		// The object is destroyed only after the shadow fades over 2 seconds.
		shadowObject.GetComponent<tk2dSprite>().DOFade(0f, 2f).SetEase(Ease.Linear)
			.OnComplete(
				() =>
				{
					Destroy(gameObject);
				}
			);
	}

	protected override bool hasClip(string _clip)
	{
		return spineAnim.HasClip(_clip);
	}

	protected override float getTimeForClip(string _clip)
	{
		// Keeps waits in step with the scaled animation: a 1.2 s clip at speed 1.5 is timed as 0.8
		// s.
		return spineAnim.GetTimeForClip(_clip) / BDifficultyManager.Instance.SpeedModifier;
	}

	protected override void safePlayClip(string _name, string _next = "", float _speedScalar = 1f)
	{
		if (IsDead) return;

		// The speed scalar applies only to this first entry. An empty name with a non-empty next
		// plays that next clip as the main one.
		if (!string.IsNullOrEmpty(_name))
		{
			spineAnim.AnimationState
				.SetAnimation(0, _name, loopedAnims.Contains(_name))
				.timeScale = _speedScalar;

			if (!string.IsNullOrEmpty(_next))
			{
				bool loop = loopedAnims.Contains(_next);
				spineAnim.AnimationState.AddAnimation(0, _next, loop, 0);
				if (!loop)
					spineAnim.AnimationState.AddAnimation(0, "Idle", true, 0);
			}
		}
		else if (!string.IsNullOrEmpty(_next))
			safePlayClip(_next);
	}

	protected override IEnumerator doTelegraph()
	{
		// The forced time is reset right after it is read, so it affects a single telegraph.
		// Dividing by the Spine time scale makes a 2 s telegraph last 1.6 s at speed 1.25.
		variableTelegraphTime = forceTelegraphTime >= 0f ? forceTelegraphTime : telegraphRangeTime.floatValue;
		variableTelegraphTime /= spineAnim.timeScale;

		forceTelegraphTime = -1f;
		yield return StartCoroutine(base.doTelegraph());
	}

	protected override IEnumerator doAttack()
	{
		if (!IsDead && BattleManager.InBattle)
		{
			safePlayClip("Attack", "Idle");
			safePlayAudio(effectsData.AttackSounds);

			// The hit is sent at the start of the clip, and it is critical whenever the player
			// lead is stunned.
			bool doCritical = BattleManager.PlayerPartyLead.IsStunned;
            AttackPacket attackPacket = new AttackPacket(this, rawAttackStat, attack1Power, doCritical);
			decreaseStaminaByValue(staminaForAttack);

			BattleManager.AttackOpponent(attackPacket);

			float time = getTimeForClip("Attack");
			float timer = 0f;
			bool tookDamageDuringAttack = false;
			while (timer < time)
			{
				yield return null;
				timer += Time.deltaTime;
				if (takeDamagePacket != null)
				{
					onTakeDamage();
					tookDamageDuringAttack = true;
					if (!superArmor)
						break;
				}
			}
			onEndAttack();
			// The cooldown is skipped when it was forced (consuming the flag) or when a hit was
			// absorbed under super armor.
			if (forceSkipCooldown || (tookDamageDuringAttack && superArmor))
			{
				canAttack = true;
				forceSkipCooldown = false;
			}
			else
				StartCoroutine(doCooldown());
		}
	}

	protected override void onEndAttack()
	{
		base.onEndAttack();

		// During a hit reaction the hit animation is left alone. Otherwise AttackEnd plays if the
		// skeleton has it, followed by Idle.
		if (!IsTakingHit)
		{
			if (hasClip("AttackEnd"))
                safePlayClip("AttackEnd", "Idle");
			else
				safePlayClip("Idle");
		}
	}

	public float ModifiedIdleTime()
	{
		// The idle time is varied by ±10% and then scaled by speed. An idleTime of 1.5 at speed
		// 1.5 gives 0.9 to 1.1 s.
		float rand = UnityEngine.Random.Range(idleTime * 0.9f, idleTime * 1.1f);
		return rand / BDifficultyManager.Instance.SpeedModifier;
	}
}
