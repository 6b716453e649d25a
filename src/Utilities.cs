/*
 * Static helpers: stopping a coroutine and clearing its handle, switching all cameras off and on
 * around a full screen ad, and mapping between an enum value and its index among Enum.GetValues.
 */
using System;
using UnityEngine;

public static class Utilities
{
	public static void SafeStopCoroutine(MonoBehaviour _owner, ref Coroutine _routine)
	{
		if (_routine != null)
		{
			_owner.StopCoroutine(_routine);
			// Clearing the caller's field makes a second call do nothing.
			_routine = null;
		}
	}

	/// <summary>
	/// The cameras stop drawing while a full screen ad plays over the game.
	/// </summary>
	public static void DisableRenderingForAds()
	{
		foreach (Camera camera in Camera.allCameras)
			camera.enabled = false;
	}

	public static void EnableRenderingForAds()
	{
		foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>())
			camera.enabled = true;
	}

	public static T GetEnum<T>(int _index)
	{
		return (T)Enum.GetValues(typeof(T)).GetValue(_index);
	}

	public static int GetIndex<T>(T _value)
	{
		// Gives -1 for a value not in the list.
		return Array.IndexOf(Enum.GetValues(typeof(T)), _value);
	}
}
