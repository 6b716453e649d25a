using UnityEngine;

/// <summary>
/// Shows a dialogue line by line; it is active only while a dialogue plays.
/// </summary>
public class BDialogOverlay : MonoBehaviour
{
	public static BDialogOverlay Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}
}
