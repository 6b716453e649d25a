using DG.Tweening;
using UnityEngine;

/// <summary>
/// The coach: each hit that the girl lands also saps a share of its damage from the enemy's
/// stamina.
/// </summary>
public class BCoachFriendlyMonster : BBaseFriendlyMonster
{
	public float StaminaDamagePercent { get { return Paused ? 0f : DesignValues.Combat.CoachSapShare; } }

	public void ShakeForSapping()
	{
		transform.DOKill(true);
		transform.DOShakeRotation(0.3f, Vector3.forward * 15f);
	}
}
