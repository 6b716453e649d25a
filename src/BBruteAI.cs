/// <summary>
/// The brute's battle choices, BEnemyAI's weighted draw over BBruteAgent's weights.
/// </summary>
public class BBruteAI : BEnemyAI<BBruteAgent>
{
}
