using System;
using UnityEngine;

/// <summary>
/// Says that no ad could be had; closing it calls the caller's action.
/// </summary>
public class BNoInternetOverlay : BBaseOverlay
{
	public static BNoInternetOverlay Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public static void SpawnConfirm(Action _onClose)
	{
	}
}
