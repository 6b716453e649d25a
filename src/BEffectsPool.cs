using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pools the battle's effects and the health popups.
/// </summary>
public class BEffectsPool : MonoBehaviour
{
	public static BEffectsPool Instance { get; private set; }

	[SerializeField]
	private GameObject normalHitEffect;
	[SerializeField]
	private GameObject auraHitEffect;
	[SerializeField]
	private GameObject flyerWindEffect;
	[SerializeField]
	private GameObject healthPopup;

	private ObjectPool normalHitPool;
	private ObjectPool auraHitPool;
	private ObjectPool flyerWindPool;
	private ObjectPool healthPopupPool;
	private readonly Dictionary<GameObject, ObjectPool> owners = new Dictionary<GameObject, ObjectPool>();

	private void Awake()
	{
		Instance = this;
		normalHitPool = effectPool(normalHitEffect);
		auraHitPool = effectPool(auraHitEffect);
		flyerWindPool = effectPool(flyerWindEffect);
		healthPopupPool = new ObjectPool(healthPopup, (_obj, _mimic) => _obj.GetComponent<BHealthChangePopup>().PoolHandle = healthPopupPool);
	}

	// A taken effect starts as its prefab stands, whatever scale or turn its last use gave it.
	private ObjectPool effectPool(GameObject _prefab)
	{
		ObjectPool pool = null;
		pool = new ObjectPool(_prefab, (_obj, _mimic) =>
		{
			owners[_obj] = pool;
			_obj.transform.localScale = _mimic.transform.localScale;
			_obj.transform.rotation = _mimic.transform.rotation;
		});
		return pool;
	}

	public static GameObject CreateNormalHitEffectAtPos(Vector3 _pos)
	{
		return playAtPos(Instance.normalHitPool, _pos);
	}

	public static GameObject CreateAuraHitEffectAtPos(Vector3 _pos)
	{
		return playAtPos(Instance.auraHitPool, _pos);
	}

	/// <summary>
	/// The wind shot stays out until its flight gives it back with Release.
	/// </summary>
	public static GameObject CreateFlyerWindEffectAtPos(Vector3 _pos)
	{
		return acquireAtPos(Instance.flyerWindPool, _pos);
	}

	public static void ShowHealthChangePopup(float _change, Vector3 _pos, bool _critical)
	{
		Instance.healthPopupPool.Acquire().GetComponent<BHealthChangePopup>().Show(_change, _pos, _critical);
	}

	/// <summary>
	/// Gives an effect back to its pool, stopping what still moves it.
	/// </summary>
	public static void Release(GameObject _effect)
	{
		_effect.transform.DOKill();
		Instance.owners[_effect].Release(_effect);
	}

	private static GameObject acquireAtPos(ObjectPool _pool, Vector3 _pos)
	{
		GameObject effect = _pool.Acquire();
		effect.transform.position = _pos;
		return effect;
	}

	private static GameObject playAtPos(ObjectPool _pool, Vector3 _pos)
	{
		GameObject effect = acquireAtPos(_pool, _pos);
		BCoroutine.WaitAndPerform(() => Release(effect), DesignValues.Combat.HitEffectTime);
		return effect;
	}
}
