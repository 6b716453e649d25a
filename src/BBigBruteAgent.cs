/// <summary>
/// Supplies the big brute's numbers from DesignValues.BigBrute to the shared enemy agent: base
/// stats, attack cooldown, stamina per attack, telegraph range, block cooldown and an idle time of
/// 1.5. BEnemyAI draws among the three weights with chances in proportion; with weights 2, 1 and 1
/// it attacks half the time. Attack2 gets no weight there, so it is never drawn.
/// </summary>
public class BBigBruteAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.BigBrute.Stats.Health;
	protected override float baseStaminaStat => DesignValues.BigBrute.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.BigBrute.Stats.Attack;
	protected override float baseShieldStat => DesignValues.BigBrute.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.BigBrute.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.BigBrute.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.BigBrute.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.BigBrute.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.BigBrute.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.BigBrute.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.BigBrute.Weights[AgentActions.DoNothing];
}
