/// <summary>
/// Gives the shared enemy agent the brute's values from DesignValues.Brute: base health, stamina,
/// attack and shield, attack cooldown, stamina per attack, telegraph range, block cooldown, and a
/// 1.5 idle time. Its three weights feed BEnemyAI.PickAction; with weights 3, 1 and 0 it attacks
/// three times in four while blocking is off cooldown, and always attacks while it is on cooldown.
/// </summary>
public class BBruteAgent : BEnemyAgent
{
	protected override float baseHealthStat => DesignValues.Brute.Stats.Health;
	protected override float baseStaminaStat => DesignValues.Brute.Stats.Stamina;
	protected override float baseAttackStat => DesignValues.Brute.Stats.Attack;
	protected override float baseShieldStat => DesignValues.Brute.Stats.Shield;
	protected override float attackCooldownTime => DesignValues.Brute.HiddenStats.AttackCooldownTime;
	protected override float staminaForAttack => DesignValues.Brute.HiddenStats.StaminaForAttack;
	protected override RandomRangedValue telegraphRangeTime => DesignValues.Brute.HiddenStats.TelegraphTime;
	public override float BlockCooldownTime => DesignValues.Brute.HiddenStats.BlockCooldownTime;
	protected override float idleTime => 1.5f;
	public override float AttackWeight => DesignValues.Brute.Weights[AgentActions.Attack];
	public override float BlockWeight => DesignValues.Brute.Weights[AgentActions.Block];
	public override float DoNothingWeight => DesignValues.Brute.Weights[AgentActions.DoNothing];
}
