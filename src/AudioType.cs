public enum AudioType
{
	Sfx,
	Music
}
