using System;
using UnityEngine;

/// <summary>
/// The upgrade screen's scroller.
/// </summary>
public class BUpgradeScrollRect : MonoBehaviour
{
	public bool InMotion { get; private set; }

	public void SetToTop(Action _onDone)
	{
		if (_onDone != null)
			_onDone();
	}

	public void SetToBottom(Action _onDone)
	{
		if (_onDone != null)
			_onDone();
	}
}
