public class BBigFlyerAI : BEnemyAI<BBigFlyerAgent>
{
}
