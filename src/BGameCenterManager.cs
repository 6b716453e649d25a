using System.Collections;
using UnityEngine;

/// <summary>
/// Hands achievements to the platform's achievement service.
/// </summary>
public static class BGameCenterManager
{
	/// <summary>
	/// Kept in the save.
	/// </summary>
	public static bool HasUsedBlissOnce { get; set; }

	/// <summary>
	/// Progress is a percentage; 100 completes the achievement.
	/// </summary>
	public static void ReportProgress(string _achievement, double _progress)
	{
		Social.ReportProgress(_achievement, _progress, null);
	}

	private static bool all(BitArray _bits)
	{
		foreach (bool bit in _bits)
		{
			if (!bit)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Reports the achievement once every girl has every aura.
	/// </summary>
	public static void CheckAllAuras()
	{
		PlayerManager player = PlayerManager.Instance;
		if (all(player.BlossomAcquiredStats.UnlockedAuras) && all(player.BubblesAcquiredStats.UnlockedAuras) && all(player.ButtercupAcquiredStats.UnlockedAuras))
			ReportProgress(GameCenterConstants.ACH_ALL_AURAS, 100);
	}

	/// <summary>
	/// Reports the achievement once every friendly monster skin is unlocked.
	/// </summary>
	public static void CheckAllFMs()
	{
		PlayerManager player = PlayerManager.Instance;
		if (all(player.UnlockedFighters) && all(player.UnlockedMedics) && all(player.UnlockedCoaches) && all(player.UnlockedGuards) && all(player.UnlockedPatrons))
			ReportProgress(GameCenterConstants.ACH_ALL_FMS, 100);
	}
}
