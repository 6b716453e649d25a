using UnityEngine;

/// <summary>
/// The enemy's decisions in battle, made from its agent's weights.
/// </summary>
public class BEnemyAI<T> : MonoBehaviour where T : BEnemyAgent
{
	private static readonly AgentActions[] actions = (AgentActions[])System.Enum.GetValues(typeof(AgentActions));

	public bool PauseAI { get; set; }

	protected T agent;

	// Below 0 while no idle wait is running.
	private float idleLeft = -1f;
	private float blockEndTime;
	private float nextBlockTime;

	protected virtual void Awake()
	{
		agent = GetComponent<T>();
	}

	protected virtual void Update()
	{
		if (PauseAI || !BattleManager.InBattle || agent.IsDead || agent.IsStunned || agent.IsAttacking)
			return;
		if (agent.IsBlocking)
		{
			if (Time.time >= blockEndTime)
			{
				agent.OnBlockReleased();
				nextBlockTime = Time.time + agent.BlockCooldownTime;
			}
			return;
		}
		if (idleLeft < 0f)
			idleLeft = agent.ModifiedIdleTime();
		idleLeft -= Time.deltaTime;
		if (idleLeft >= 0f)
			return;
		// Attacks run on the agent, so that its PrepareForSuper stops them.
		switch (PickAction())
		{
			case AgentActions.Attack:
				attack();
				break;
			case AgentActions.Attack2:
				agent.StartCoroutine(agent.DoGroundPound());
				break;
			case AgentActions.Block:
				agent.OnBlockPressed();
				blockEndTime = Time.time + Random.Range(agent.MinBlockTime, agent.MaxBlockTime);
				break;
		}
	}

	/// <summary>
	/// Draws an action with a chance in proportion to its weight; blocking waits out its cooldown.
	/// </summary>
	public AgentActions PickAction()
	{
		float total = 0f;
		foreach (AgentActions action in actions)
			total += weight(action);
		float roll = Random.Range(0f, total);
		foreach (AgentActions action in actions)
		{
			roll -= weight(action);
			if (roll <= 0f && weight(action) > 0f)
				return action;
		}
		return AgentActions.DoNothing;
	}

	protected virtual float weight(AgentActions _action)
	{
		switch (_action)
		{
			case AgentActions.Attack:
				return agent.AttackWeight;
			case AgentActions.Block:
				return Time.time >= nextBlockTime ? agent.BlockWeight : 0f;
			case AgentActions.DoNothing:
				return agent.DoNothingWeight;
			default:
				return 0f;
		}
	}

	protected virtual void attack()
	{
		agent.OnAttackPressed();
	}
}
