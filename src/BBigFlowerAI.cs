/// <summary>
/// The big flower's battle choices, drawn by BEnemyAI from BBigFlowerAgent's weights.
/// </summary>
public class BBigFlowerAI : BEnemyAI<BBigFlowerAgent>
{
}
