/// <summary>
/// None comes first, so it is the default value that PlayerManager's active girl starts at.
/// </summary>
public enum PPG
{
	None,
	Blossom,
	Bubbles,
	Buttercup
}
