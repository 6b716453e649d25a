using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects a dialogue's lines and settings; Go plays it in the dialogue overlay.
/// </summary>
public class DialogueBuilder
{
	public AudioClip dialogueStartVO;

	public DialogueBuilder Add(DialogueSpeaker _speaker, string _term)
	{
		return this;
	}

	public DialogueBuilder AddAsCurrentGirl(string _term)
	{
		return this;
	}

	public DialogueBuilder SetDelay(float _delay)
	{
		return this;
	}

	public DialogueBuilder OnComplete(Action _onComplete)
	{
		return this;
	}

	public void Go()
	{
	}
}
