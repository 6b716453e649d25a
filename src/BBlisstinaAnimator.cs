using System.Collections;
using UnityEngine;

/// <summary>
/// Bliss's entrance for her super.
/// </summary>
public class BBlisstinaAnimator : MonoBehaviour
{
	public IEnumerator PerformAnimation()
	{
		yield break;
	}
}
