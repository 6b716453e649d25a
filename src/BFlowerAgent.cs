/// <summary>
/// Gives the shared enemy agent the flower's values from DesignValues.Flower: its four base stats,
/// attack and block cooldowns, stamina per attack, telegraph range, and an idle time of 1.5.
/// BEnemyAI picks each action with a chance in proportion to these weights; a zero weight is never
/// picked, and Attack2 has none, so only attack, block or nothing come up.
/// </summary>
public class BFlowerAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.Flower.Stats.Health;
	protected override float baseStaminaStat => DesignValues.Flower.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.Flower.Stats.Attack;
	protected override float baseShieldStat => DesignValues.Flower.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.Flower.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.Flower.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.Flower.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.Flower.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.Flower.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.Flower.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.Flower.Weights[AgentActions.DoNothing];
}
