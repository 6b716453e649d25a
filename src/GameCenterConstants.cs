/// <summary>
/// Holds three achievement identifiers as string constants for lookup by name.
/// </summary>
public static class GameCenterConstants
{
	public const string ACH_BLISS_USED = "ach_bliss_used";
	public const string ACH_ALL_AURAS = "ach_all_auras";
	public const string ACH_ALL_FMS = "ach_all_friendly_monsters";
}
