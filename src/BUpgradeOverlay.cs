using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrade screen and its tabs; BPlayerInput makes it from its prefab each time it opens.
/// </summary>
public class BUpgradeOverlay : BBaseUI
{
	private static readonly Color lockedTint = new Color(0.5f, 0.5f, 0.5f);

	protected override void OnEnable()
	{
		base.OnEnable();
		// The children wake after this object, so the heroes tab opens on the next frame.
		BCoroutine.WaitAndPerform(delegate
		{
			SelectTab((int)UpgradeTab.PPGStats);
		}, 0f);
	}

	/// <summary>
	/// Called by the tab buttons with their UpgradeTab's number.
	/// </summary>
	public void SelectTab(int _tab)
	{
		BroadcastMessage("OnTabChanged", (UpgradeTab)_tab);
	}

	/// <summary>
	/// The close button's call: the screen goes, and the next opening makes a new one.
	/// </summary>
	public void Close()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// A locked button is greyed, an unlocked one takes the tint (white when none is given). The
	/// equipped effect moves onto the equipped button, and hides when the one it is on is no longer.
	/// </summary>
	public static void UpdateButtonAppearance(bool _unlocked, bool _equipped, GameObject _button, GameObject _equippedPfx, bool _animate, Color _tint = default(Color))
	{
		_button.GetComponent<Image>().color = !_unlocked ? lockedTint : _tint == default(Color) ? Color.white : _tint;
		if (_equippedPfx != null && (_equipped || _equippedPfx.transform.parent == _button.transform))
		{
			_equippedPfx.transform.SetParent(_button.transform, false);
			_equippedPfx.SetActive(_equipped);
		}
	}
}
