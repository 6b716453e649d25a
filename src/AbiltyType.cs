/// <summary>
/// The three unlockable abilities; each value's number is its bit index in AcquiredStats.
/// </summary>
public enum AbiltyType
{
	BiggerCombo,
	ChargeAttack,
	Counter
}
