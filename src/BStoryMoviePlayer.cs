/*
 * Plays a story movie with timed, localized subtitles, then loads the Title scene when it ends or
 * any key is held. Subtitle times count from the moment the player reports ready. Each subtitle's
 * active flag keeps last frame's state, so the text is set or cleared only on a change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BStoryMoviePlayer : MonoBehaviour
{
	[SerializeField] private MediaPlayerCtrl MediaPlayerCtrl;
	[SerializeField] private TextMeshProUGUI TextField;
	[SerializeField] private Subtitle[] Subtitles;
	/// <summary>
	/// Until OnPlay runs, the elapsed time is about 3.4e38, so no subtitle window matches.
	/// </summary>
	private float _playAt = float.MinValue;

	private void Awake()
	{
		MediaPlayerCtrl.OnReady += OnPlay;
		MediaPlayerCtrl.OnEnd += OnComplete;
	}

	private void Update()
	{
		if (Input.anyKey) OnComplete();

		var time = Time.time - _playAt;
		foreach (var subtitle in Subtitles)
		{
			var isActive = time > subtitle.Start && time < subtitle.End;
			if (isActive && !subtitle.isActive)
			{
				TextField.text = I2.Loc.LocalizationManager.GetTranslation(subtitle.Term);
			}
			if (!isActive && subtitle.isActive)
			{
				TextField.text = string.Empty;
			}
			subtitle.isActive = isActive;
		}
	}

	private void OnPlay()
	{
		_playAt = Time.time;
	}

	private void OnComplete()
	{
		Resources.UnloadUnusedAssets();
		SceneManager.LoadScene("Title");
	}
}

[CreateAssetMenu]
public class Subtitle : ScriptableObject
{
	public string Term;
	public float Start;
	public float End;
	public bool isActive { get; set; }
}
