using DG.Tweening;
using UnityEngine;

/// <summary>
/// An overlay's background layers (its children), which drift while the overlay is open; the
/// later a layer, the nearer it is and the further it drifts.
/// </summary>
public class BOverlayParallax : MonoBehaviour
{
	private const float driftTime = 4f;

	[SerializeField]
	private float drift = 20f;

	// The overlays run on real time, so the layers drift while the game is frozen too.
	public void StartMotion(float _time)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform layer = transform.GetChild(i);
			layer.DOKill();
			layer.DOLocalMoveX(drift * (i + 1), driftTime).SetDelay(_time).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
		}
	}

	public void StopMotion(float _time)
	{
		foreach (Transform layer in transform)
		{
			layer.DOKill();
			layer.DOLocalMoveX(0f, _time).SetUpdate(true);
		}
	}
}
