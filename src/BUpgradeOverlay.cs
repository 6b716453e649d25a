using UnityEngine;

/// <summary>
/// The upgrade screen and its tabs.
/// </summary>
public class BUpgradeOverlay : BBaseUI
{
	public static void UpdateButtonAppearance(bool _unlocked, bool _equipped, GameObject _button, GameObject _equippedPfx, bool _animate, Color _tint = default(Color))
	{
	}
}
