/// <summary>
/// The flyer's battle choices: BEnemyAI's weighted draw over BFlyerAgent's weights.
/// </summary>
public class BFlyerAI : BEnemyAI<BFlyerAgent>
{
}
