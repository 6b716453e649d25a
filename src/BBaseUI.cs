using UnityEngine;

/// <summary>
/// Base of the game's UI scripts: overridable Awake, Start and OnEnable, and the UI sounds.
/// </summary>
public class BBaseUI : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	public void PlayButtonForwardSound()
	{
		BAudioManager.Instance.CreateAndPlayAudio(BAudioManager.Instance.ButtonForwardSound, false);
	}

	public void PlayButtonBigSound()
	{
		BAudioManager.Instance.CreateAndPlayAudio(BAudioManager.Instance.ButtonBigSound, false);
	}

	public void PlayMenuInSound()
	{
		BAudioManager.Instance.CreateAndPlayAudio(BAudioManager.Instance.MenuInSound, false);
	}

	public void PlayMenuOutSound()
	{
		BAudioManager.Instance.CreateAndPlayAudio(BAudioManager.Instance.MenuOutSound, false);
	}
}
