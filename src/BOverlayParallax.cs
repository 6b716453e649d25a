using UnityEngine;

/// <summary>
/// An overlay's background layers, which drift while the overlay is open.
/// </summary>
public class BOverlayParallax : MonoBehaviour
{
	public void StartMotion(float _time)
	{
	}

	public void StopMotion(float _time)
	{
	}
}
