using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects a dialogue's lines and settings; Go plays it in the dialogue overlay.
/// </summary>
public class DialogueBuilder
{
	public AudioClip dialogueStartVO;

	// A line without a speaker is the active girl's, whoever she is when the line shows.
	private readonly List<KeyValuePair<DialogueSpeaker?, string>> lines = new List<KeyValuePair<DialogueSpeaker?, string>>();
	private float delay;
	private Action onComplete;

	public DialogueBuilder Add(DialogueSpeaker _speaker, string _term)
	{
		lines.Add(new KeyValuePair<DialogueSpeaker?, string>(_speaker, _term));
		return this;
	}

	public DialogueBuilder AddAsCurrentGirl(string _term)
	{
		lines.Add(new KeyValuePair<DialogueSpeaker?, string>(null, _term));
		return this;
	}

	public DialogueBuilder SetDelay(float _delay)
	{
		delay = _delay;
		return this;
	}

	public DialogueBuilder OnComplete(Action _onComplete)
	{
		onComplete = _onComplete;
		return this;
	}

	public void Go()
	{
		BDialogOverlay.Instance.Play(lines, dialogueStartVO, delay, onComplete);
	}
}
