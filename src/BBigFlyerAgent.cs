/*
 * Defines a large flying enemy whose stats, action weights and attack timings come from the
 * BigFlyer design values. When the player lead is stunned it uses a separate weight table and has
 * no idle time. DoBasicAttack runs as a coroutine: it plays the "Attack 1" clip and, at a fixed
 * point in the clip, launches one of three wind-effect flight patterns. Each pattern moves a
 * pooled effect along a DOTween sequence and sends the attack to the player only when that
 * sequence completes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BBigFlyerAgent : BEnemyAgent
{
	public override float ImageHeight => 200f;
    protected override float baseHealthStat => DesignValues.BigFlyer.Stats.Health;
    protected override float baseStaminaStat => DesignValues.BigFlyer.Stats.Stamina;
    protected override float baseAttackStat => DesignValues.BigFlyer.Stats.Attack;
    protected override float baseShieldStat => DesignValues.BigFlyer.Stats.Shield;
    protected override float attack1Power => 3.5f;
    protected override float attack2Power => 10f;
    protected override float attackCooldownTime => DesignValues.BigFlyer.HiddenStats.AttackCooldownTime;
    protected override float staminaForAttack => DesignValues.BigFlyer.HiddenStats.StaminaForAttack;
    protected override RandomRangedValue telegraphRangeTime => DesignValues.BigFlyer.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.BigFlyer.HiddenStats.BlockCooldownTime;
    /// <summary>
    /// A stunned player lead gives zero idle time, so this enemy does not wait between actions
    /// while the player cannot respond.
    /// </summary>
    protected override float idleTime => BattleManager.PlayerPartyLead.IsStunned ? 0f : 1.5f;
    /// <summary>
    /// Each weight getter is re-read from the stunned or normal table at the moment it is queried,
    /// so the choice can change mid-battle as the player's stun state changes.
    /// </summary>
    public override float AttackWeight => BattleManager.PlayerPartyLead.IsStunned ? DesignValues.BigFlyer.WeightsWhenPlayerStunned[AgentActions.Attack] : DesignValues.BigFlyer.Weights[AgentActions.Attack];
    public float Attack2Weight => BattleManager.PlayerPartyLead.IsStunned ? DesignValues.BigFlyer.WeightsWhenPlayerStunned[AgentActions.Attack2] : DesignValues.BigFlyer.Weights[AgentActions.Attack2];
    public override float DoNothingWeight => BattleManager.PlayerPartyLead.IsStunned ? DesignValues.BigFlyer.WeightsWhenPlayerStunned[AgentActions.DoNothing] : DesignValues.BigFlyer.Weights[AgentActions.DoNothing];

    [SerializeField]
    private Transform shockwaveSpawnPoint;

    /// <summary>
    /// Flies the effect to the midpoint, then swings it to one side of the path, then to the other
    /// side, then into the player's chest height. Each leg takes a quarter of the travel time, so
    /// with a travel time of 2 each leg lasts 0.5.
    /// </summary>
    public static void PatternVariation2(BBigFlyerAgent _agent, float _attackStat, float _attackPower, Transform _shockwaveSpawnPoint, float _shockwaveTravelTime)
    {
        GameObject effect = BEffectsPool.CreateFlyerWindEffectAtPos(_shockwaveSpawnPoint.position);
        Vector3 startPos = _agent.shockwaveSpawnPoint.position;
        Vector3 endPos = BattleManager.PlayerPartyLead.transform.position + BattleManager.PlayerPartyLead.ImageHeight * 0.5f * Vector3.up;
        Vector3 diff = endPos - startPos;
        Vector3 roadPos = (endPos + startPos) / 2;
        // Rotating the unit direction by +90 and -90 degrees about the z axis gives the two
        // perpendiculars to the path, so the 150-unit swings sit on opposite sides of the
        // midpoint.
        Vector3 downDir = Quaternion.Euler(90 * Vector3.forward) * diff.normalized;
        Vector3 upDir = Quaternion.Euler(90 * Vector3.back) * diff.normalized;

        Sequence seq = DOTween.Sequence();
        // With infinite incremental loops, the effect turns another -180 degrees every 0.1
        // seconds. This spin is separate from the sequence and keeps running after the sequence
        // ends.
        effect.transform.DORotate(Vector3.forward * -180f, 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        seq.Append(effect.transform.DOMove(roadPos, 0.25f * _shockwaveTravelTime).SetEase(Ease.InQuad));
        seq.Append(effect.transform.DOMove(roadPos + 150f * downDir, 0.25f * _shockwaveTravelTime).SetEase(Ease.InOutCirc));
        seq.Append(effect.transform.DOMove(roadPos + 150f * upDir, 0.25f * _shockwaveTravelTime).SetEase(Ease.InOutCirc));
        seq.Append(effect.transform.DOMove(endPos, 0.25f * _shockwaveTravelTime).SetEase(Ease.Linear));

        BFlyerAgent.DecorateTweenWithEarlyCutoff(seq, _agent, _attackStat, _attackPower, effect, 0.75f, 0.1f);
        // The attack packet is created only when the flight finishes, so it carries no critical
        // flag and lands after the coroutine has already counted the launch.
        seq.OnComplete(() =>
        {
            AttackPacket attackPacket = new AttackPacket(_agent, _attackStat, _attackPower, false);
            BattleManager.AttackOpponent(attackPacket);
        });
    }

    /// <summary>
    /// Throws the effect one screen width to the left in an upward arc, then back in a downward arc
    /// to a point below the midpoint, then straight at the player. The leg fractions 0.35, 0.43 and
    /// 0.22 add up to the full travel time.
    /// </summary>
    public static void PatternVariation3(BBigFlyerAgent _agent, float _attackStat, float _attackPower, Transform _shockwaveSpawnPoint, float _shockwaveTravelTime)
    {
        GameObject effect = BEffectsPool.CreateFlyerWindEffectAtPos(_shockwaveSpawnPoint.position);
        Vector3 startPos = _agent.shockwaveSpawnPoint.position;
        Vector3 endPos = BattleManager.PlayerPartyLead.transform.position + BattleManager.PlayerPartyLead.ImageHeight * 0.5f * Vector3.up;
        // Lowering the midpoint by 200 units makes the second leg's dip and the final rise
        // visible.
        Vector3 roadPos = (endPos + startPos) / 2 + 200f * Vector3.down;

        Sequence seq = DOTween.Sequence();
        // The delays 0.35 and 0.78 of the travel time line up with the start of the second leg and
        // of the third leg (0.35 + 0.43), so the effect flips as each leg begins.
        effect.transform.DORotate(Vector3.forward * 180f, 0.1f, RotateMode.Fast).SetDelay(0.35f * _shockwaveTravelTime).SetEase(Ease.Linear);
        effect.transform.DORotate(Vector3.forward * 359f, 0.05f, RotateMode.Fast).SetDelay(0.78f * _shockwaveTravelTime).SetEase(Ease.Linear);
        seq.Append(effect.transform.DOJump(startPos + Screen.width * Vector3.left, 100f, 1, 0.35f * _shockwaveTravelTime).SetEase(Ease.OutQuad));
        seq.Append(effect.transform.DOJump(roadPos, -100f, 1, 0.43f * _shockwaveTravelTime).SetEase(Ease.InOutQuad));
        seq.Append(effect.transform.DOMove(endPos, 0.22f * _shockwaveTravelTime).SetEase(Ease.InQuad));

        BFlyerAgent.DecorateTweenWithEarlyCutoff(seq, _agent, _attackStat, _attackPower, effect, 0.85f, 0.01f);
        seq.OnComplete(() =>
        {
            AttackPacket attackPacket = new AttackPacket(_agent, _attackStat, _attackPower, false);
            BattleManager.AttackOpponent(attackPacket);
        });
    }

	/// <summary>
	/// Variation 2 or 3 selects the matching pattern here, and any other value falls back to the
	/// smaller flyer's pattern 1. Stamina is spent at launch rather than at impact.
	/// </summary>
	public IEnumerator DoBasicAttack(int _variation)
	{
		if (canAttack)
		{
			onStartAttack();

			safePlayClip("Attack 1");
			float totalTime = getTimeForClip("Attack 1");
			float timer = 0f;
			bool dealtDamage = false;
			// With a 1.0 s clip the pattern launches at 0.45 s. The telegraph ratio passed above
			// reaches 1 at that same moment.
			float timeTillDamageForGuardFM = 0.45f * totalTime;
			// The loop also stops early if the player lead is missing or dead, so no pattern is
			// launched at an absent target.
			while (timer < totalTime && !IsDead)
			{
				if (BattleManager.PlayerPartyLead == null || BattleManager.PlayerPartyLead.IsDead)
					break;

				sendTelegraphUpdate(timer / timeTillDamageForGuardFM, timeTillDamageForGuardFM);
				if (timer >= timeTillDamageForGuardFM && !dealtDamage)
				{
					switch (_variation)
					{
						case 2:
							PatternVariation2(this, rawAttackStat, attack1Power, shockwaveSpawnPoint, DesignValues.BigFlyer.Pattern2TravelTime.floatValue);
							break;
						case 3:
							PatternVariation3(this, rawAttackStat, attack1Power, shockwaveSpawnPoint, DesignValues.BigFlyer.Pattern3TravelTime.floatValue);
							break;
						default:
							BFlyerAgent.PatternVariation1(this, rawAttackStat, attack1Power, shockwaveSpawnPoint, DesignValues.BigFlyer.Pattern1TravelTime.floatValue);
							break;
					}
					dealtDamage = true;

					decreaseStaminaByValue(staminaForAttack);
				}
				yield return null;

				timer += Time.deltaTime;
				// A pending hit is processed each frame. Without super armor it aborts the attack,
				// and if that happens before the 45% point no pattern is launched at all.
				if (takeDamagePacket != null)
				{
					onTakeDamage();
					if (!superArmor)
						break;
				}
			}

			onEndAttack();

			// canAttack is restored immediately with no cooldown coroutine, unlike the base
			// doAttack.
			canAttack = true;
		}
	}
}
