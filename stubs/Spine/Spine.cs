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

		public Animation FindAnimation(string _animationName) => Animations.Find(a => a.Name == _animationName);
	}

	public class TrackEntry
	{
		public float timeScale = 1f;
		internal float delay, time;
		internal Animation animation;
	}

	public class AnimationState
	{
		readonly SkeletonData data;
		readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

		public AnimationState(SkeletonData _data) => data = _data;

		TrackEntry add(int _track, string _name, float _delay)
		{
			TrackEntry e = new TrackEntry { animation = data.FindAnimation(_name) ?? throw new System.ArgumentException("Animation not found: " + _name), delay = _delay };
			(tracks.TryGetValue(_track, out List<TrackEntry> queue) ? queue : tracks[_track] = new List<TrackEntry>()).Add(e);
			return e;
		}

		public TrackEntry SetAnimation(int _trackIndex, string _animationName, bool _loop)
		{
			tracks.Remove(_trackIndex);
			return add(_trackIndex, _animationName, 0f);
		}

		/// <summary>Queues an animation after the track's last one; the delay counts from its end.</summary>
		public TrackEntry AddAnimation(int _trackIndex, string _animationName, bool _loop, float _delay) => add(_trackIndex, _animationName, _delay);

		/// <summary>Plays each track's first entry; the next takes over once it has run its length.</summary>
		public void Update(float _delta)
		{
			foreach (List<TrackEntry> queue in tracks.Values)
			{
				TrackEntry e = queue[0];
				e.time += _delta * e.timeScale;
				if (queue.Count > 1 && e.time >= e.animation.Duration + queue[1].delay)
					queue.RemoveAt(0);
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

		public SkeletonData GetSkeletonData(bool _quiet) => data;
	}

	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public float timeScale = 1f;
		AnimationState state;

		public AnimationState AnimationState => state ?? (state = new AnimationState(skeletonDataAsset.GetSkeletonData(false)));

		void Update() => AnimationState.Update(Time.deltaTime * timeScale);
	}
}
