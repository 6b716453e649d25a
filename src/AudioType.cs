/// <summary>
/// Kinds of sound CreateAndPlayAudio takes; Sfx, the only value, is its default.
/// </summary>
public enum AudioType
{
	Sfx
}
