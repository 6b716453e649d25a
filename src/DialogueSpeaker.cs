/// <summary>
/// Four values, the three girls and Bliss, with no None value, unlike PPG.
/// </summary>
public enum DialogueSpeaker
{
	Blossom,
	Bubbles,
	Buttercup,
	Bliss
}
