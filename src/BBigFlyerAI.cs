/*
 * Lets the big flyer draw Attack2 and starts its basic attacks on the agent.
 */
using UnityEngine;

public class BBigFlyerAI : BEnemyAI<BBigFlyerAgent>
{
	protected override float weight(AgentActions _action)
	{
		return _action == AgentActions.Attack2 ? agent.Attack2Weight : base.weight(_action);
	}

	protected override void attack()
	{
		// Integer Random.Range excludes 4: draws 1, 2 or 3.
		agent.StartCoroutine(agent.DoBasicAttack(Random.Range(1, 4)));
	}
}
