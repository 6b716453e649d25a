using DG.Tweening;
using UnityEngine;

public class BFlyerAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.Flyer.Stats.Health;
	protected override float baseStaminaStat => DesignValues.Flyer.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.Flyer.Stats.Attack;
	protected override float baseShieldStat => DesignValues.Flyer.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.Flyer.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.Flyer.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.Flyer.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.Flyer.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.Flyer.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.Flyer.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.Flyer.Weights[AgentActions.DoNothing];

	/// <summary>
	/// The straight wind shot from the spawn point to the middle of the player lead.
	/// </summary>
	public static void PatternVariation1(BEnemyAgent _agent, float _attackStat, float _attackPower, Transform _shockwaveSpawnPoint, float _shockwaveTravelTime)
	{
	}

	/// <summary>
	/// From _cutoffFraction of the path on, the shot may be cut off: it then deals no damage on
	/// completion, fades over _fadeTime and goes back to its pool.
	/// </summary>
	public static void DecorateTweenWithEarlyCutoff(Sequence _seq, BEnemyAgent _agent, float _attackStat, float _attackPower, GameObject _effect, float _cutoffFraction, float _fadeTime)
	{
	}
}
