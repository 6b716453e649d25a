using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the full screen overlays: a background that fades and a container that scales in;
/// the Escape key calls onEscape.
/// </summary>
public class BBaseOverlay : BBaseUI
{
	protected const float tweenTime = 0.3f;

	[SerializeField]
	protected Image bg;

	[SerializeField]
	protected Transform container;

	// The background's colour as the scene sets it; its alpha is what the overlay fades in to.
	protected Color bgColor;

	protected override void Awake()
	{
		base.Awake();
		bgColor = bg.color;
	}

	protected void animateOutScaleInstant()
	{
		bg.color = new Color(bgColor.r, bgColor.g, bgColor.b, 0f);
		container.localScale = Vector3.zero;
	}

	// The overlays run on real time, so they work while the game is frozen.
	protected void fadeIn()
	{
		bg.DOFade(bgColor.a, tweenTime).SetUpdate(true);
		container.DOScale(1f, tweenTime).SetEase(Ease.OutBack).SetUpdate(true);
	}

	/// <summary>
	/// Hides the overlay, then calls the action (if any), so the action may show it again.
	/// </summary>
	protected void fadeOut(Action _then)
	{
		bg.DOFade(0f, tweenTime).SetUpdate(true);
		container.DOScale(0f, tweenTime).SetEase(Ease.InBack).SetUpdate(true).OnComplete(delegate
		{
			gameObject.SetActive(false);
			if (_then != null)
				_then();
		});
	}

	protected virtual void onEscape()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			onEscape();
	}
}
