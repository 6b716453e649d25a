// Stand-in for DOTween (DG.Tweening): the shortcuts that start tweens on transforms, UI elements,
// sprites and text.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// _snapping is ignored here and in the other position shortcuts, whereas DOTween rounds
		/// the tweened values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform _target, Vector3 _endValue, float _duration, bool _snapping = false) => DOTween.Vector(_target, () => _target.position, v => _target.position = v, _endValue, _duration);
		public static Tweener DOMoveX(this Transform _target, float _endValue, float _duration, bool _snapping = false) => DOTween.Float(_target, () => _target.position.x, x => _target.position = new Vector3(x, _target.position.y, _target.position.z), _endValue, _duration);
		public static Tweener DOMoveY(this Transform _target, float _endValue, float _duration, bool _snapping = false) => DOTween.Float(_target, () => _target.position.y, y => _target.position = new Vector3(_target.position.x, y, _target.position.z), _endValue, _duration);
		public static Tweener DOLocalMoveX(this Transform _target, float _endValue, float _duration, bool _snapping = false) => DOTween.Float(_target, () => _target.localPosition.x, x => _target.localPosition = new Vector3(x, _target.localPosition.y, _target.localPosition.z), _endValue, _duration);
		public static Tweener DOLocalMoveY(this Transform _target, float _endValue, float _duration, bool _snapping = false) => DOTween.Float(_target, () => _target.localPosition.y, y => _target.localPosition = new Vector3(_target.localPosition.x, y, _target.localPosition.z), _endValue, _duration);
		public static Tweener DOScale(this Transform _target, Vector3 _endValue, float _duration) => DOTween.Vector(_target, () => _target.localScale, v => _target.localScale = v, _endValue, _duration);
		public static Tweener DOScale(this Transform _target, float _endValue, float _duration) => _target.DOScale(new Vector3(_endValue, _endValue, _endValue), _duration);
		/// <summary>
		/// _mode is ignored and the euler angles are lerped directly, unlike DOTween's Fast mode,
		/// which takes the shortest way round.
		/// </summary>
		public static Tweener DORotate(this Transform _target, Vector3 _endValue, float _duration, RotateMode _mode = RotateMode.Fast) => DOTween.Vector(_target, () => _target.eulerAngles, v => _target.eulerAngles = v, _endValue, _duration);

		/// <summary>Swings the scale out by the punch and back, fading over the duration.</summary>
		public static Tweener DOPunchScale(this Transform _target, Vector3 _punch, float _duration, int _vibrato = 10, float _elasticity = 1f)
		{
			// _elasticity is ignored here, while DOTween uses it to set how far the punch swings
			// back past the start.
			return new TweenerCore<Vector3>(_target, () => _target.localScale, v => _target.localScale = v, _punch, _duration,
				(a, punch, p) => a + punch * (Mathf.Sin(p * _vibrato * Mathf.PI) * (1f - p)), (a, b) => b).SetEase(Ease.Linear);
		}

		/// <summary>Shakes the rotation about its start, fading out, and ends where it began.</summary>
		public static Tweener DOShakeRotation(this Transform _target, float _duration, Vector3 _strength, int _vibrato = 10, float _randomness = 90f, bool _fadeOut = true)
		{
			// _randomness is ignored, so every shake follows the same sine path, whereas DOTween's
			// shake moves in random directions.
			return new TweenerCore<Vector3>(_target, () => _target.eulerAngles, v => _target.eulerAngles = v, _strength, _duration,
				(a, strength, p) => a + strength * (Mathf.Sin(p * _vibrato * Mathf.PI) * (_fadeOut ? 1f - p : 1f)), (a, b) => b).SetEase(Ease.Linear);
		}

		/// <summary>Moves to the end value in a number of hops of the given height.</summary>
		public static Sequence DOJump(this Transform _target, Vector3 _endValue, float _jumpPower, int _numJumps, float _duration, bool _snapping = false)
		{
			Vector3 start = Vector3.zero;
			Tweener hop = new TweenerCore<float>(_target, () => 0f, p =>
			{
				float hopPart = p * _numJumps - Mathf.FloorToInt(p * _numJumps);
				_target.position = Vector3.LerpUnclamped(start, _endValue, p) + Vector3.up * (_jumpPower * Mathf.Sin(hopPart * Mathf.PI));
			}, 1f, _duration, (a, b, p) => p, (a, b) => b);
			return DOTween.Sequence().Append(hop.SetEase(Ease.Linear).OnStart(() => start = _target.position));
		}

		public static Tweener DOFade(this SpriteRenderer _target, float _endValue, float _duration) => DOTween.Float(_target, () => _target.color.a, a => _target.color = new Color(_target.color.r, _target.color.g, _target.color.b, a), _endValue, _duration);

		/// <summary>Kills the running tweens of exactly this target, completing them first when asked.</summary>
		public static int DOKill(this Component _target, bool _complete = false)
		{
			Tween[] killed = DOTween.tweens.FindAll(t => t.active && ReferenceEquals(t.target, _target)).ToArray();
			foreach (Tween t in killed)
				t.Kill(_complete);
			return killed.Length;
		}
	}

	public static class DOTweenModuleUI
	{
		/// <summary>Fades any UI graphic, TextMesh Pro's text among them.</summary>
		public static Tweener DOFade(this Graphic _target, float _endValue, float _duration) => DOTween.Float(_target, () => _target.color.a, a => _target.color = new Color(_target.color.r, _target.color.g, _target.color.b, a), _endValue, _duration);
		public static Tweener DOAnchorPosX(this RectTransform _target, float _endValue, float _duration, bool _snapping = false) => DOTween.Float(_target, () => _target.anchoredPosition.x, x => _target.anchoredPosition = new Vector2(x, _target.anchoredPosition.y), _endValue, _duration);
	}

	public static class ShortcutExtensionsTk2d
	{
		public static Tweener DOFade(this tk2dBaseSprite _target, float _endValue, float _duration) => DOTween.Float(_target, () => _target.color.a, a => _target.color = new Color(_target.color.r, _target.color.g, _target.color.b, a), _endValue, _duration);
	}
}
