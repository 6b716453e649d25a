/// <summary>
/// Tab buttons pass 1 to 3; None, at 0, selects no tab.
/// </summary>
public enum UpgradeTab
{
	None,
	PPGStats,
	FriendlyMonsters,
	SpecialAttacks
}
