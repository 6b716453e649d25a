using System;
using UnityEngine;

/// <summary>
/// A yes-or-no question over the game.
/// </summary>
public class BGenericConfirmOverlay : BBaseOverlay
{
	public static BGenericConfirmOverlay Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public static void SpawnConfirm(string _headerTerm, string _descriptionTerm, string _confirmText, Action _onConfirm, Action _onCancel, bool _hideCancel)
	{
	}
}
