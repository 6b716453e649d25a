using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's flow, kept across scenes: it loads the save, follows the opening movie with
/// the story, and schedules the reminders while the game is away.
/// </summary>
public class BBootupFlowManager : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		SaveLoadManager.Load();
	}

	public void OnCnVidEnded()
	{
		SceneManager.LoadScene("StoryMovie");
	}

	private void OnApplicationPause(bool _paused)
	{
		// Reminders only make sense while the player is away; back in the game they are dropped.
		if (_paused)
			GameNotifications.CreateNotifications();
		else
			GameNotifications.ClearNotifications();
	}

	private void OnApplicationQuit()
	{
		GameNotifications.CreateNotifications();
	}
}
