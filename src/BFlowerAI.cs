/// <summary>
/// The flower's battle choices, drawn by BEnemyAI from BFlowerAgent's weights.
/// </summary>
public class BFlowerAI : BEnemyAI<BFlowerAgent>
{
}
