// Stand-ins for the ad service (AdMob) and the analytics service (ADBMobileController): they keep
// what they were asked. The ad service has an ad ready unless a test says otherwise, and an ad
// that is shown ends, and calls back, after AdLength seconds of real time.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdMob
{
	public const float AdLength = 1f;

	public static bool isReady { get; set; } = true;

	public static int AdsShown { get; private set; }

	public static void ShowAd(Action _onAdEnded)
	{
		AdsShown++;
		new GameObject("[Ad]").AddComponent<AdPlayer>().onEnded = _onAdEnded;
	}

	class AdPlayer : MonoBehaviour
	{
		internal Action onEnded;
		float endsAt = -1f;

		void Update()
		{
			if (endsAt < 0f)
				endsAt = Time.unscaledTime + AdLength;
			else if (Time.unscaledTime >= endsAt)
			{
				Destroy(gameObject);
				onEnded?.Invoke();
			}
		}
	}
}

public static class ADBMobileController
{
	public static readonly List<string> TrackedLanguages = new List<string>();

	public static void TrackLanguage(string _language)
	{
		TrackedLanguages.Add(_language);
	}
}
