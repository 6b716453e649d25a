// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton's animations with their names
// and durations, and an animation state whose tracks play and queue them with the frames.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public Animation(string _name, float _duration)
		{
			Name = _name;
			Duration = _duration;
		}

		public string Name { get; }
		public float Duration { get; }
	}

	public class SkeletonData
	{
		public readonly List<Animation> Animations = new List<Animation>();

		public Animation FindAnimation(string _animationName)
		{
			return Animations.Find(a => a.Name == _animationName);
		}
	}

	public class TrackEntry
	{
		public float timeScale = 1f;
		internal float delay;

		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float TrackTime { get; internal set; }
		public bool IsComplete => !Loop && Animation != null && TrackTime >= Animation.Duration;
	}

	public class AnimationState
	{
		readonly SkeletonData data;
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
		readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

		public AnimationState(SkeletonData _data)
		{
			data = _data;
		}

		TrackEntry entry(string _name, bool _loop)
		{
			Animation a = data.FindAnimation(_name);
			if (a == null)
				throw new System.ArgumentException("Animation not found: " + _name);
			return new TrackEntry { Animation = a, Loop = _loop };
		}

		public TrackEntry SetAnimation(int _trackIndex, string _animationName, bool _loop)
		{
			queued.Remove(_trackIndex);
			return current[_trackIndex] = entry(_animationName, _loop);
		}

		/// <summary>Queues an animation after the track's last one; the delay counts from its end.</summary>
		public TrackEntry AddAnimation(int _trackIndex, string _animationName, bool _loop, float _delay)
		{
			TrackEntry e = entry(_animationName, _loop);
			e.delay = _delay;
			if (!current.ContainsKey(_trackIndex))
				current[_trackIndex] = e;
			else
			{
				if (!queued.ContainsKey(_trackIndex))
					queued[_trackIndex] = new Queue<TrackEntry>();
				queued[_trackIndex].Enqueue(e);
			}
			return e;
		}

		public TrackEntry GetCurrent(int _trackIndex)
		{
			return current.TryGetValue(_trackIndex, out TrackEntry e) ? e : null;
		}

		public void Update(float _delta)
		{
			foreach (int track in new List<int>(current.Keys))
			{
				TrackEntry e = current[track];
				e.TrackTime += _delta * e.timeScale;
				bool ended = e.Loop ? e.TrackTime >= e.Animation.Duration : e.IsComplete;
				if (queued.TryGetValue(track, out Queue<TrackEntry> next) && next.Count > 0 && ended && e.TrackTime >= e.Animation.Duration + next.Peek().delay)
					current[track] = next.Dequeue();
			}
		}
	}
}

namespace Spine.Unity
{
	/// <summary>The skeleton's data: its animations, as the asset lists them.</summary>
	public class SkeletonDataAsset : ScriptableObject
	{
		public readonly SkeletonData data = new SkeletonData();

		public SkeletonData GetSkeletonData(bool _quiet)
		{
			return data;
		}
	}

	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		public float timeScale = 1f;

		AnimationState state;

		public AnimationState AnimationState => state ?? (state = new AnimationState(skeletonDataAsset.GetSkeletonData(false)));

		void Update()
		{
			AnimationState.Update(Time.deltaTime * timeScale);
		}
	}
}
