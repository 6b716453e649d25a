using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool.
/// </summary>
public class ObjectPool
{
	private readonly Func<GameObject> creator;

	/// <summary>
	/// The _initializer takes the instantiated game object and the mimic
	/// </summary>
	private readonly Action<GameObject, GameObject> initializer;

	private readonly GameObject defaultMimic;

	private readonly LinkedList<GameObject> pool = new LinkedList<GameObject>();

	/// <summary>
	/// Initializes a new instance of the <see cref="ObjectPool"/> class.
	/// </summary>
	/// <param name="_prefab">Prefab.</param>
	/// <param name="_initializer">Initializer.</param>
	public ObjectPool(GameObject _prefab, Action<GameObject, GameObject> _initializer)
	{
		// The prefab is both the clone source and the default mimic, so it is required up front.
		if(_prefab == null) throw new Exception("Need a prefab to make the gameobject");
		
		this.creator = () =>
		{
			return GameObject.Instantiate(_prefab);
		};

		this.initializer = _initializer;

		this.defaultMimic = _prefab;
	}

	private static Transform poolParent
	{
		get
		{
			// Looked up by name on every access; a new "Pool" object is created if none exists in
			// the scene.
			GameObject p = GameObject.Find("Pool");

			if(p == null)
			{
				p = new GameObject("Pool");
			}
			
			return p.transform;
		}
	}

	/// <summary>
	/// Fill pool with instances without setting mimic up
	/// </summary>
	/// <param name="_count">Count.</param>
	public void Fill(int _count)
	{
		// Refilling destroys every pooled instance first, so the pool ends with exactly _count
		// fresh objects.
		if(pool.Count > 0)
		{
			foreach(var obj in pool)
			{
				GameObject.Destroy(obj);
			}	
			pool.Clear();
		}

		for(int i = 0; i < _count; i++)
		{
			Release(creator());
		}       
	}

	/// <summary>
	/// Coroutine that fills the pool with _count instances, yielding a frame after every _yieldEvery instances
	/// </summary>
	public IEnumerator Fill(int _count, int _yieldEvery)
	{
		if(pool.Count > 0)
		{
			foreach(var obj in pool)
			{
				GameObject.Destroy(obj);
			}
			pool.Clear();
		}
		int counter = 0;
		for(int i = 0; i < _count; i++)
		{
			Release(creator());

			counter++;
			// Spreads instantiation over frames. Example: 25 objects yielding every 10 takes two
			// yields. A _yieldEvery of zero or less never yields.
			if(counter == _yieldEvery)
			{
				yield return null;
				counter = 0;
			}
		}    
	}

	/// <summary>
	/// Acquire the instance initialized with the default mimic
	/// </summary>
	public GameObject Acquire()
	{
		return Acquire(defaultMimic);
	}

	/// <summary>
	/// Acquire the instance from pool and init with _mimic;
	/// </summary>
	/// <returns>The acquire.</returns>
	/// <param name="_mimic">Mimic.</param>
	public GameObject Acquire(GameObject _mimic)
	{
		// An empty pool grows by one instead of failing, so Acquire always returns an object.
		if (pool.Count == 0) // create new instance
		{
			Release(creator());
			
		}

		GameObject obj = pool.First.Value;
		pool.RemoveFirst();
		// Pooled objects destroyed elsewhere compare equal to null in Unity; they are dropped and
		// the next entry tried.
		if(obj == null)
			return Acquire(_mimic);

		// Activated before the initializer runs so it works on a live object.
		obj.SetActive(true);

		if(initializer != null)
		{
			initializer(obj, _mimic);
			
		}

		return obj;
	}

	/// <summary>
	/// Releases the instance back to pool
	/// </summary>
	/// <param name="_item">Item.</param>
	public void Release(GameObject _item)
	{
		// Null and already pooled items are ignored, so releasing twice never hands out the same
		// object twice; Contains is linear in pool size.
		if (_item != null && !pool.Contains(_item))
		{
			pool.AddLast(_item);
			_item.SetActive(false);
		}
	}

	/// <summary>
	/// The number of instances in the pool 
	/// </summary>
	public int Count
	{
		get
		{
			return pool.Count;
		}
	}

}
