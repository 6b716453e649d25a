using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shakes the camera that it sits on.
/// </summary>
public class BCameraShake : MonoBehaviour
{
	public static BCameraShake Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void SmallShake()
	{
		shake(2f);
	}

	public void MediumShake()
	{
		shake(5f);
	}

	// A shake still running is finished first, so the camera always comes back level.
	private void shake(float _degrees)
	{
		transform.DOKill(true);
		transform.DOShakeRotation(0.25f, Vector3.forward * _degrees);
	}
}
