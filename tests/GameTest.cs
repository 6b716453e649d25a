using System;
using System.IO;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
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

	protected static T Child<T>(Component _parent, string _name = "c") where T : Component
	{
		GameObject go = new GameObject(_name, typeof(T));
		go.transform.SetParent(_parent.transform);
		return go.GetComponent<T>();
	}

	private static Slider bar(Component _parent)
	{
		Slider s = Child<Slider>(_parent);
		Child<Transform>(s);
		Child<Slider>(s);
		return s;
	}

	private static GameObject fx(string _name)
	{
		return Host.Prefab(new GameObject(_name, typeof(tk2dSprite)));
	}

	/// <summary>
	/// The battle's managers, and its effects and health popup in their pools.
	/// </summary>
	protected static void BattleManagers()
	{
		foreach (Type t in new[] { typeof(BDifficultyManager), typeof(BCameraShake), typeof(BAudioManager), typeof(BCoroutine), typeof(BDelayInvoker) })
			new GameObject(t.Name, t);
		BHealthChangePopup popup = Add<BHealthChangePopup>();
		popup.Set("text", popup.gameObject.AddComponent<TextMeshProUGUI>());
		Add<BEffectsPool>().Set("normalHitEffect", fx("hit")).Set("auraHitEffect", fx("aura")).Set("flyerWindEffect", fx("wind"))
			.Set("healthPopup", Host.Prefab(popup.gameObject));
	}

	/// <summary>
	/// An enemy with its AI, bars, health canvas, shadow and skeleton, as its prefab holds them.
	/// </summary>
	protected static T Enemy<T, TAI>() where T : BEnemyAgent where TAI : Component
	{
		T enemy = new GameObject(typeof(T).Name, typeof(T), typeof(TAI)).GetComponent<T>();
		enemy.Set("healthSlider", bar(enemy)).Set("staminaSlider", bar(enemy)).Set("healthCanvas", Child<Transform>(enemy, "canvas").gameObject)
			.Set("shadowObject", Child<tk2dSprite>(enemy, "shadow").gameObject);
		SkeletonAnimation anim = Child<SkeletonAnimation>(enemy);
		anim.gameObject.AddComponent<MeshRenderer>();
		anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		foreach (string clip in new[] { "Idle", "Attack", "Attack 1", "Attack 2", "TelegraphLoop", "TakeHitNormal", "TakeHitEnd", "BlockLoop", "StunLoop" })
			anim.skeletonDataAsset.data.Animations.Add(new Spine.Animation(clip, 0.5f));
		return enemy;
	}
}
