/// <summary>
/// The big brute's battle choices: BEnemyAI's draw, with BBigBruteAgent's weights, unchanged.
/// </summary>
public class BBigBruteAI : BEnemyAI<BBigBruteAgent>
{
}
