using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, a fresh save folder and a new game.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Reset();
		Host.PersistentDataPath = saveFolder;
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AdMob.isReady = true;
		UnityEngine.Random.InitState(1);
		SaveLoadManager.Load();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}

	protected static T Add<T>(string _name = null) where T : Component
	{
		return new GameObject(_name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>
	/// Builds a scene as a scene file holds it: the objects wake once all of them are there.
	/// </summary>
	protected static void Load(Action _build)
	{
		Host.Scene("Test", _build);
		Host.LoadScene("Test");
	}
}
