using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's coroutine runner, for static code and for actions that must outlive their caller.
/// </summary>
public class BCoroutine : MonoBehaviour
{
	public static BCoroutine Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Runs the action after the delay in scaled time; 0 means the next frame.
	/// </summary>
	public static void WaitAndPerform(Action _action, float _delay)
	{
		Instance.StartCoroutine(waitAndPerform(_action, _delay > 0f ? new WaitForSeconds(_delay) : null));
	}

	/// <summary>
	/// Runs the action after the delay in real time, so a frozen game does not hold it; a delay of
	/// 0 or less means the next frame.
	/// </summary>
	public static void WaitAndPerformRealtime(Action _action, float _delay)
	{
		Instance.StartCoroutine(waitAndPerform(_action, _delay > 0f ? new WaitForSecondsRealtime(_delay) : null));
	}

	private static IEnumerator waitAndPerform(Action _action, object _wait)
	{
		yield return _wait;
		_action();
	}

	/// <summary>
	/// Calls _online or _offline on the next frame, from the device's network reachability.
	/// </summary>
	public static void PerformInternetCheck(Action _online, Action _offline)
	{
		WaitAndPerformRealtime(delegate
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
				_online();
			else
				_offline();
		}, 0f);
	}
}
