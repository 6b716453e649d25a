/// <summary>
/// The coach: each hit that the girl lands also saps a share of its damage from the enemy's
/// stamina.
/// </summary>
public class BCoachFriendlyMonster : BBaseFriendlyMonster
{
	public float StaminaDamagePercent { get { return 0f; } }

	public void ShakeForSapping()
	{
	}
}
