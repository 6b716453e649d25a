using System.Collections;
using System.Linq;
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
		if (PlayerManager.Girls.All(g => all(player.GetAcquiredStatForGirl(g).UnlockedAuras)))
			ReportProgress(GameCenterConstants.ACH_ALL_AURAS, 100);
	}

	/// <summary>
	/// Reports the achievement once every friendly monster skin is unlocked.
	/// </summary>
	public static void CheckAllFMs()
	{
		if (PlayerManager.Instance.MonsterSkins.All(all))
			ReportProgress(GameCenterConstants.ACH_ALL_FMS, 100);
	}
}
