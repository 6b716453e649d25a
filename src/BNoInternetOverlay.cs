using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Says that no ad could be had; closing it calls the caller's action.
/// </summary>
public class BNoInternetOverlay : BBaseOverlay
{
	public static BNoInternetOverlay Instance { get; private set; }

	[SerializeField]
	private Button closeButton;

	private Action onClose;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		closeButton.onClick.AddListener(onEscape);
		animateOutScaleInstant();
		gameObject.SetActive(false);
	}

	public static void SpawnConfirm(Action _onClose)
	{
		Instance.onClose = _onClose;
		Instance.gameObject.SetActive(true);
		Instance.PlayMenuInSound();
		Instance.fadeIn();
	}

	protected override void onEscape()
	{
		PlayMenuOutSound();
		fadeOut(onClose);
	}
}
