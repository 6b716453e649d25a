/// <summary>
/// Hands DesignValues.BigFlower's figures to the shared enemy agent: stats, attack and block
/// cooldowns, stamina per attack, telegraph range, and a fixed 1.5 idle time. The AI weighs attack,
/// block and doing nothing by these weights, and blocking counts only once BlockCooldownTime has
/// run out since the last block, so with weights 1, 1 and 2 a block is drawn a quarter of the time.
/// </summary>
public class BBigFlowerAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.BigFlower.Stats.Health;
	protected override float baseStaminaStat => DesignValues.BigFlower.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.BigFlower.Stats.Attack;
	protected override float baseShieldStat => DesignValues.BigFlower.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.BigFlower.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.BigFlower.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.BigFlower.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.BigFlower.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.BigFlower.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.BigFlower.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.BigFlower.Weights[AgentActions.DoNothing];
}
