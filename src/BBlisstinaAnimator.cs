using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Bliss's entrance for her super: she flies down from above the screen to where the prefab
/// places her, then holds until her strike lands: the enemy shows the hit, and the super's end
/// deals its damage.
/// </summary>
public class BBlisstinaAnimator : MonoBehaviour
{
	[SerializeField]
	private float flyInTime = 1f;

	[SerializeField]
	private float holdTime = 0.5f;

	public IEnumerator PerformAnimation()
	{
		Vector3 end = transform.position;
		transform.position = end + Vector3.up * Screen.height;
		transform.DOMove(end, flyInTime);
		yield return new WaitForSeconds(flyInTime + holdTime);
		BattleManager.EnemyPartyLead.DoFakeTakeHitForSuper();
	}
}
