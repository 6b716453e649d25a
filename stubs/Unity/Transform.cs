// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. A position is the
// parent's position plus the local position; rotation and scale are kept per object and do not
// carry down the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parent_;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent => parent_;
		public Transform root => parent_ == null ? this : parent_.root;
		public int childCount => children.Count;
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parent_ == null ? localPosition : parent_.position + localPosition;
			set => localPosition = parent_ == null ? value : value - parent_.position;
		}

		public void SetParent(Transform _parent, bool _worldPositionStays = true)
		{
			Vector3 world = position;
			if (parent_ != null)
				parent_.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parent_ = _parent;
			if (parent_ != null)
				parent_.children.Add(this);
			else
				Engine.roots.Add(gameObject);
			if (_worldPositionStays)
				position = world;
			Engine.RefreshTree(gameObject);
		}

		public Transform GetChild(int _index) => children[_index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		/// <summary>
		/// Read and written as the local x and y, while Unity measures it from the anchors, so the
		/// two agree only when the anchors sit at the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
	}
}
