/*
 * Covers the object pool, the narrative and gift progress goals, the environment chosen from
 * progress, and the canvas scaler's match setting. The pool tests build the pool directly from a
 * prefab registered with Host.Prefab, so they need no scene. The other tests call a static or
 * plain object and read back a single value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FoundationTests : GameTest
{
	/// <summary>
	/// The prefab is returned through out so tests can check that acquired objects are copies of
	/// it.
	/// </summary>
	private static ObjectPool pool(out GameObject _prefab)
	{
		_prefab = Host.Prefab(new GameObject("Popup"));
		return new ObjectPool(_prefab, null);
	}

	[Fact]
	public void PoolAcquiresFromEmptyAndIgnoresASecondRelease()
	{
		ObjectPool p = pool(out GameObject prefab);
		GameObject a = p.Acquire();
		Assert.NotSame(prefab, a);
		Assert.True(a.activeSelf);
		// Count is the number of idle objects: 0 after acquiring from an empty pool, and 1 after
		// the same object is released twice.
		Assert.Equal(0, p.Count);
		p.Release(a);
		p.Release(a);
		Assert.Equal(1, p.Count);
		Assert.False(a.activeSelf);
		Assert.Same(a, p.Acquire());
	}

	[Fact]
	public void PoolFillReplacesWhatItHeldAndTheCoroutineYieldsAsAsked()
	{
		ObjectPool p = pool(out GameObject prefab);
		// Fill(3) followed by Fill(2) leaves 2, and the object from the first fill ends up
		// destroyed, so a fill discards what the pool held before.
		p.Fill(3);
		GameObject old = p.Acquire();
		p.Release(old);
		p.Fill(2);
		Assert.Equal(2, p.Count);
		// == null uses UnityEngine.Object equality, which is true for a destroyed object.
		Assert.True(old == null);

		// Run to the end by hand, Fill(5, 2) yields twice and leaves 5 pooled.
		IEnumerator fill = p.Fill(5, 2);
		int yields = 0;
		while (fill.MoveNext())
			yields++;
		Assert.Equal(2, yields);
		Assert.Equal(5, p.Count);
	}

	[Fact]
	public void PoolSkipsAnObjectDestroyedElsewhere()
	{
		ObjectPool p = pool(out GameObject prefab);
		p.Fill(2);
		GameObject first = p.Acquire();
		GameObject second = p.Acquire();
		p.Release(first);
		p.Release(second);
		// The first released object is destroyed outside the pool. Acquire passes over it and
		// returns the second.
		Object.Destroy(first);
		Assert.Same(second, p.Acquire());
	}

	[Fact]
	public void NarrativeGoalsStepBy120ThenNeverComeAgain()
	{
		ObjectiveManager objectives = new ObjectiveManager();
		// 119 is below the first goal of 120. The goals step 120, 240, 360 and then become
		// uint.MaxValue, which no progress value reaches.
		Assert.False(objectives.CheckIfReachedNarrativeObjective(119));
		foreach (uint goal in new uint[] { 120, 240, 360 })
		{
			Assert.Equal(goal, objectives.NextNarrativeObjectivePercent);
			Assert.True(objectives.CheckIfReachedNarrativeObjective(goal));
			objectives.UpdateNextNarrativeObject();
		}
		Assert.Equal(uint.MaxValue, objectives.NextNarrativeObjectivePercent);
	}

	[Fact]
	public void EachGiftGoalLies160To199PastTheLast()
	{
		ObjectiveManager objectives = new ObjectiveManager();
		uint last = 0;
		for (int i = 0; i < 50; i++)
		{
			// Starting from 0, each new gift goal lies 160 to 199 above the previous one, checked
			// over 50 steps.
			uint gap = objectives.NextGiftObjectivePercent - last;
			Assert.InRange(gap, 160u, 199u);
			last = objectives.NextGiftObjectivePercent;
			objectives.UpdateNextGiftObjective();
		}
	}

	/// <summary>
	/// The cases fit bands 120 wide that repeat every 360. For example, 370 wraps to 10 (Tropical)
	/// and 600 wraps to 240 (Monster).
	/// </summary>
	[Theory]
	[InlineData(0u, EnvironmentManager.EnvironmentType.Tropical)]
	[InlineData(120u, EnvironmentManager.EnvironmentType.Volcano)]
	[InlineData(239u, EnvironmentManager.EnvironmentType.Volcano)]
	[InlineData(240u, EnvironmentManager.EnvironmentType.Monster)]
	[InlineData(370u, EnvironmentManager.EnvironmentType.Tropical)]
	[InlineData(600u, EnvironmentManager.EnvironmentType.Monster)]
	public void EnvironmentFollowsTheWrappedProgress(uint _progress, EnvironmentManager.EnvironmentType _expected)
	{
		EnvironmentManager.SetEnvironmentBasedOnProgress(_progress);
		Assert.Equal(_expected, EnvironmentManager.CurrentEnvironment);
	}

	/// <summary>
	/// 1024×768 is narrower than the 1920×1080 reference and matches width (0). 2436×1125 is wider
	/// and matches height (1). The scaler starts at 0.5, so either change shows.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, 0f)]
	[InlineData(2436, 1125, 1f)]
	public void CanvasMatchesWidthOnNarrowScreensAndHeightOnWideOnes(int _width, int _height, float _match)
	{
		Screen.SetResolution(_width, _height, true);
		CanvasScaler scaler = null;
		Load(() =>
		{
			GameObject canvas = new GameObject("Canvas");
			scaler = canvas.AddComponent<CanvasScaler>();
			scaler.referenceResolution = new Vector2(1920f, 1080f);
			scaler.matchWidthOrHeight = 0.5f;
			canvas.AddComponent<BCanvasController>();
		});
		Assert.Equal(_match, scaler.matchWidthOrHeight);
	}
}
