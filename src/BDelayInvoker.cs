using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Invokes actions after a delay in scaled time, so pausing the game holds them.
/// </summary>
public class BDelayInvoker : MonoBehaviour
{
	public static BDelayInvoker Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void InvokeAfterDelay(Action _action, float _delay)
	{
		StartCoroutine(invokeAfterDelay(_action, _delay));
	}

	private IEnumerator invokeAfterDelay(Action _action, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		_action();
	}
}
