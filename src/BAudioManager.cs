using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The scene's one sound player: one-shot and looping sounds, and the music.
/// </summary>
public class BAudioManager : MonoBehaviour
{
	public static BAudioManager Instance { get; private set; }

	[SerializeField]
	private AudioClip buttonForwardSound;
	[SerializeField]
	private AudioClip buttonBigSound;
	[SerializeField]
	private AudioClip menuInSound;
	[SerializeField]
	private AudioClip menuOutSound;

	private AudioSource music;
	private readonly List<AudioSource> sounds = new List<AudioSource>();
	private bool mutedForAds;

	public AudioClip ButtonForwardSound { get { return buttonForwardSound; } }
	public AudioClip ButtonBigSound { get { return buttonBigSound; } }
	public AudioClip MenuInSound { get { return menuInSound; } }
	public AudioClip MenuOutSound { get { return menuOutSound; } }

	private void Awake()
	{
		Instance = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	/// <summary>
	/// Plays a clip on its own source under _parent (or this object); _persist keeps it playing
	/// across a scene load. A clip that does not loop is cleaned up once it has played.
	/// </summary>
	public void CreateAndPlayAudio(AudioClip _clip, bool _loop, float _volume = 1f, float _pitch = 1f, bool _persist = false, Transform _parent = null, AudioType _type = AudioType.Sfx, double _delay = 0.0)
	{
		if (_clip == null)
			return;
		GameObject go = new GameObject(_clip.name);
		go.transform.SetParent(_parent != null ? _parent : transform, false);
		if (_persist)
		{
			go.transform.SetParent(null);
			DontDestroyOnLoad(go);
		}
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = _clip;
		source.loop = _loop;
		source.volume = _volume;
		source.pitch = _pitch;
		source.mute = mutedForAds;
		source.PlayDelayed((float)_delay);
		sounds.RemoveAll(s => s == null);
		sounds.Add(source);
		if (!_loop)
			Destroy(go, (float)_delay + _clip.length / Mathf.Max(0.01f, _pitch));
	}

	public void PlayMusic(AudioClip _clip)
	{
		if (music.clip == _clip && music.isPlaying)
			return;
		music.clip = _clip;
		music.Play();
	}

	/// <summary>
	/// Silences every sound while an ad plays, and gives it back after.
	/// </summary>
	public void ForceMuteForAds(bool _mute)
	{
		mutedForAds = _mute;
		music.mute = _mute;
		sounds.RemoveAll(s => s == null);
		foreach (AudioSource s in sounds)
			s.mute = _mute;
	}

	/// <summary>
	/// Any value but 0 pauses the music; 0 plays it on.
	/// </summary>
	public void TogglePauseMusic(int _pause)
	{
		if (_pause != 0)
			music.Pause();
		else
			music.UnPause();
	}

	/// <summary>
	/// Fades the music to _volume over _time seconds, starting after _delay seconds.
	/// </summary>
	public void AdjustMusicVolume(float _volume, float _time, int _delay)
	{
		DOTween.To(() => music.volume, v => music.volume = v, _volume, _time).SetDelay(_delay).SetUpdate(true);
	}
}
