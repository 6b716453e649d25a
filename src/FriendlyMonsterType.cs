/// <summary>
/// In the upgrade grid's row order; the Sapper is the coach that saps the enemy's stamina.
/// </summary>
public enum FriendlyMonsterType
{
	Fighter,
	Medic,
	Sapper,
	Guard,
	Patron
}
