using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a dialogue line by line; it is active only while a dialogue plays. It hides itself on
/// waking, so the scene holds it active.
/// </summary>
public class BDialogOverlay : BBaseOverlay
{
	public static BDialogOverlay Instance { get; private set; }

	[SerializeField]
	private Localize speakerName;

	[SerializeField]
	private Localize line;

	// Covers the overlay: a tap anywhere moves on.
	[SerializeField]
	private Button nextButton;

	private bool tapped;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		nextButton.onClick.AddListener(delegate { tapped = true; });
		animateOutScaleInstant();
		gameObject.SetActive(false);
	}

	public void Play(List<KeyValuePair<DialogueSpeaker?, string>> _lines, AudioClip _startVO, float _delay, Action _onComplete)
	{
		gameObject.SetActive(true);
		StartCoroutine(play(_lines, _startVO, _delay, _onComplete));
	}

	// Real time, so a dialogue plays on while the game is frozen.
	private IEnumerator play(List<KeyValuePair<DialogueSpeaker?, string>> _lines, AudioClip _startVO, float _delay, Action _onComplete)
	{
		yield return new WaitForSecondsRealtime(_delay);
		BAudioManager.Instance.CreateAndPlayAudio(_startVO, false);
		fadeIn();
		foreach (KeyValuePair<DialogueSpeaker?, string> l in _lines)
		{
			// The name tags' terms are the speakers' names in capitals.
			speakerName.Term = (l.Key.HasValue ? l.Key.Value.ToString() : PlayerManager.GetActiveGirl().ToString()).ToUpperInvariant();
			line.Term = l.Value;
			tapped = false;
			while (!tapped)
				yield return null;
		}
		fadeOut(_onComplete);
	}
}
