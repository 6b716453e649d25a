/// <summary>
/// The debug switches; both stay off in the game.
/// </summary>
public static class BDebugOverlay
{
	public static bool ForceReviveOnNextDeath { get; set; }

	public static bool SkipAds { get; private set; }
}
