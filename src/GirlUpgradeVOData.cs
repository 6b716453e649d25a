using UnityEngine;

/// <summary>
/// Each girl's voice lines for the upgrade screen.
/// </summary>
public class GirlUpgradeVOData : ScriptableObject
{
	[SerializeField]
	private AudioClip[] blossomClips;
	[SerializeField]
	private AudioClip[] bubblesClips;
	[SerializeField]
	private AudioClip[] buttercupClips;

	/// <summary>
	/// Null for a girl without lines.
	/// </summary>
	public AudioClip GetRandomClipForGirl(PPG _girl)
	{
		AudioClip[] clips = _girl == PPG.Blossom ? blossomClips : _girl == PPG.Bubbles ? bubblesClips : _girl == PPG.Buttercup ? buttercupClips : null;
		if (clips == null || clips.Length == 0)
			return null;
		return clips[Random.Range(0, clips.Length)];
	}
}
