using UnityEngine;

/// <summary>
/// A friendly monster fighting beside the girl.
/// </summary>
public class BBaseFriendlyMonster : MonoBehaviour
{
	public bool Paused { get; private set; }

	public void SetPaused(bool _paused)
	{
		Paused = _paused;
	}
}
