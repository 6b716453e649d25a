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

	protected virtual void onEscape()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			onEscape();
	}
}
