using System;
using UnityEngine;

/// <summary>
/// The sounds of one kind of agent; a missing clip plays nothing.
/// </summary>
[Serializable]
public class AgentEffectsData
{
	public AudioClip AttackSounds;
	public AudioClip DodgeSound;
	public AudioClip GroundPoundSound;
	public AudioClip TakehitNormalSounds;
	public AudioClip VictorySting;
}
