using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The upgrade screen's scroller: it moves its content between the top and the bottom of the list.
/// </summary>
public class BUpgradeScrollRect : MonoBehaviour
{
	private const float moveTime = 0.3f;

	[SerializeField]
	private RectTransform content;

	public bool InMotion { get; private set; }

	public void SetToTop(Action _onDone)
	{
		moveTo(0f, _onDone);
	}

	/// <summary>
	/// The content rises by what it holds past the scroller's own height.
	/// </summary>
	public void SetToBottom(Action _onDone)
	{
		moveTo(Mathf.Max(0f, content.rect.height - ((RectTransform)transform).rect.height), _onDone);
	}

	private void moveTo(float _y, Action _onDone)
	{
		// A move under way ends at once, so its action still runs.
		content.DOKill(true);
		InMotion = true;
		content.DOLocalMoveY(_y, moveTime).OnComplete(delegate
		{
			InMotion = false;
			if (_onDone != null)
				_onDone();
		});
	}
}
