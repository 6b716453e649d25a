/// <summary>
/// Four actions an agent can take, one of them doing nothing.
/// </summary>
public enum AgentActions
{
	Attack,
	Attack2,
	Block,
	DoNothing
}
