/// <summary>
/// The tutorial enemy's AI: the tutorial holds it with PauseAI and drives the enemy itself.
/// </summary>
public class BTutorialAI : BEnemyAI<BBruteAgent>
{
}
