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
	}

	public void MediumShake()
	{
	}
}
