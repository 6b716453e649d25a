// Stand-in for DOTween (DG.Tweening): a small working tween engine. Tweens move, scale, rotate and
// fade their targets over the frames, on scaled or unscaled time, with delay, ease, loops,
// relative and From values, callbacks, sequences and kills. A hidden object's Update drives them,
// and a tween whose target has been destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T _value);

	/// <summary>
	/// Only these eases exist here. DOTween's Ease has many more, such as OutBounce and OutElastic.
	/// </summary>
	public enum Ease { Linear, InOutSine, InQuad, OutQuad, InOutQuad, OutCirc, InOutCirc, InBack, OutBack }

	public enum LoopType { Restart, Yoyo, Incremental }

	/// <summary>
	/// DOTween also has FastBeyond360, WorldAxisAdd and LocalAxisAdd, but only Fast exists here.
	/// </summary>
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal object target;
		internal float delay, duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, relative, active = true, started, completed;
		internal TweenCallback onStart, onComplete;
		internal int createdFrame = Time.frameCount;

		internal float FullDuration => loops < 0 ? float.PositiveInfinity : loops * duration;

		internal abstract void Setup();

		/// <summary>Shows the tween at an eased progress; loop counts the loops already done.</summary>
		internal abstract void Apply(float _progress, int _loop);

		internal static float Evaluate(Ease _ease, float _p)
		{
			const float s = 1.70158f;
			switch (_ease)
			{
				case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * _p) - 1f) / 2f;
				case Ease.InQuad: return _p * _p;
				case Ease.OutQuad: return 1f - (1f - _p) * (1f - _p);
				case Ease.InOutQuad: return _p < 0.5f ? 2f * _p * _p : 1f - 2f * (1f - _p) * (1f - _p);
				case Ease.OutCirc: return Mathf.Sqrt(1f - (_p - 1f) * (_p - 1f));
				case Ease.InOutCirc: return _p < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * _p * _p)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * _p + 2f, 2f)) + 1f) / 2f;
				case Ease.InBack: return _p * _p * ((s + 1f) * _p - s);
				case Ease.OutBack: return 1f + (s + 1f) * Mathf.Pow(_p - 1f, 3f) + s * Mathf.Pow(_p - 1f, 2f);
				default: return _p;
			}
		}

		/// <summary>Shows the tween at a time past its delay, across its loops.</summary>
		internal void ApplyTime(float _time)
		{
			if (duration <= 0f || _time >= FullDuration)
			{
				ApplyEnd();
				return;
			}
			int loop = (int)(_time / duration);
			float p = (_time - loop * duration) / duration;
			Apply(Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p), loopType == LoopType.Incremental ? loop : 0);
		}

		internal void ApplyEnd()
		{
			int done = Math.Max(1, loops);
			Apply(loopType == LoopType.Yoyo && done % 2 == 0 ? 0f : 1f, loopType == LoopType.Incremental ? done - 1 : 0);
		}

		internal void Begin()
		{
			if (!started)
			{
				started = true;
				Setup();
				onStart?.Invoke();
			}
		}

		internal void Update(float _dt)
		{
			if (target is UnityEngine.Object o && o == null)
				active = false;
			else if ((elapsed += _dt) >= delay)
			{
				Begin();
				if (elapsed - delay >= FullDuration)
					Finish();
				else
					ApplyTime(elapsed - delay);
			}
		}

		internal void Finish()
		{
			Begin();
			ApplyEnd();
			active = false;
			completed = true;
			onComplete?.Invoke();
		}
	}

	public class Tweener : Tween
	{
		internal virtual void SwapFrom()
		{
		}

		internal override void Setup()
		{
		}

		internal override void Apply(float _progress, int _loop)
		{
		}
	}

	/// <summary>A tween of one value between its start, read when it begins, and its end.</summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T start, end;
		bool fromSet;

		internal TweenerCore(object _target, DOGetter<T> _getter, DOSetter<T> _setter, T _end, float _duration, Func<T, T, float, T> _lerp, Func<T, T, T> _add)
		{
			target = _target;
			getter = _getter;
			setter = _setter;
			end = _end;
			duration = _duration;
			lerp = _lerp;
			add = _add;
			DOTween.Add(this);
		}

		internal override void SwapFrom()
		{
			T current = getter();
			setter(relative ? add(current, end) : end);
			end = current;
			fromSet = true;
		}

		internal override void Setup()
		{
			start = getter();
			if (relative && !fromSet)
				end = add(start, end);
		}

		internal override void Apply(float _progress, int _loop) => setter(lerp(start, end, _progress + _loop));
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		int lastLoop;

		internal Sequence() => ease = Ease.Linear;

		internal void AppendTween(Tween _tween)
		{
			DOTween.tweens.Remove(_tween);
			items.Add((duration, _tween));
			duration += _tween.delay + _tween.FullDuration;
		}

		internal override void Setup()
		{
		}

		internal override void Apply(float _progress, int _loop)
		{
			int loop = (int)((elapsed - delay) / Math.Max(duration, 1e-6f));
			if (loop != lastLoop)
			{
				lastLoop = loop;
				items.ForEach(i => i.tween.completed = false);
			}
			foreach ((float at, Tween t) in items)
			{
				float local = _progress * duration - at - t.delay;
				if (local < 0f)
					continue;
				t.Begin();
				if (local < t.FullDuration)
					t.ApplyTime(local);
				else if (!t.completed)
				{
					t.completed = true;
					t.ApplyEnd();
					t.onComplete?.Invoke();
				}
			}
		}
	}

	/// <summary>The hidden object whose Update moves every running tween.</summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() => DOTween.Update();
		void OnDestroy() => DOTween.tweens.Clear();
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		internal static void Add(Tween _tween)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(_tween);
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && t.createdFrame < Time.frameCount)
					t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			tweens.RemoveAll(t => !t.active);
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			Add(s);
			return s;
		}

		public static Tweener To(DOGetter<float> _getter, DOSetter<float> _setter, float _endValue, float _duration) => Float(null, _getter, _setter, _endValue, _duration);

		internal static Tweener Float(object _target, DOGetter<float> _getter, DOSetter<float> _setter, float _end, float _duration)
		{
			return new TweenerCore<float>(_target, _getter, _setter, _end, _duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
		}

		internal static Tweener Vector(object _target, DOGetter<Vector3> _getter, DOSetter<Vector3> _setter, Vector3 _end, float _duration)
		{
			return new TweenerCore<Vector3>(_target, _getter, _setter, _end, _duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}
	}

	public static class TweenSettingsExtensions
	{
		static T set<T>(T _t, Action<T> _setting) where T : Tween
		{
			_setting(_t);
			return _t;
		}

		public static T SetDelay<T>(this T _t, float _delay) where T : Tween => set(_t, t => t.delay = _delay);
		public static T SetEase<T>(this T _t, Ease _ease) where T : Tween => set(_t, t => t.ease = _ease);

		/// <summary>-1 loops for ever.</summary>
		public static T SetLoops<T>(this T _t, int _loops, LoopType _loopType = LoopType.Restart) where T : Tween => set(_t, t => { t.loops = _loops == 0 ? 1 : _loops; t.loopType = _loopType; });

		public static T SetRelative<T>(this T _t, bool _isRelative = true) where T : Tween => set(_t, t => t.relative = _isRelative);

		/// <summary>True runs the tween on unscaled time, so it moves while the game is frozen.</summary>
		public static T SetUpdate<T>(this T _t, bool _isIndependentUpdate) where T : Tween => set(_t, t => t.unscaled = _isIndependentUpdate);

		public static T OnStart<T>(this T _t, TweenCallback _action) where T : Tween => set(_t, t => t.onStart = _action);
		public static T OnComplete<T>(this T _t, TweenCallback _action) where T : Tween => set(_t, t => t.onComplete = _action);

		/// <summary>Shows the end value at once and tweens back to the value the target had.</summary>
		public static T From<T>(this T _t) where T : Tweener => set(_t, t => t.SwapFrom());

		public static Sequence Append(this Sequence _s, Tween _t) => set(_s, s => s.AppendTween(_t));
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween _t, bool complete = false)
		{
			if (_t == null || !_t.active)
				return;
			if (complete)
				_t.Finish();
			_t.active = false;
		}

		public static bool IsActive(this Tween _t) => _t != null && _t.active;

		public static float Duration(this Tween _t, bool _includeLoops = true) => _includeLoops ? _t.FullDuration : _t.duration;
	}
}
