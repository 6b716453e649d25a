using UnityEngine;

/// <summary>
/// Pools the battle's effects and the health popups.
/// </summary>
public class BEffectsPool : MonoBehaviour
{
	public static BEffectsPool Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public static GameObject CreateNormalHitEffectAtPos(Vector3 _pos)
	{
		return new GameObject("hit");
	}

	public static GameObject CreateAuraHitEffectAtPos(Vector3 _pos)
	{
		return new GameObject("aura hit");
	}

	public static GameObject CreateFlyerWindEffectAtPos(Vector3 _pos)
	{
		return new GameObject("wind");
	}
}
