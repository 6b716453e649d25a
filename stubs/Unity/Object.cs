// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, enough for the game's scripts to run outside the engine. The frame loop, the
// lifecycle messages and the coroutines live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool isNull(Object _o) => ReferenceEquals(_o, null) || _o.destroyed;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object _a, Object _b) => isNull(_a) || isNull(_b) ? isNull(_a) && isNull(_b) : ReferenceEquals(_a, _b);
		public static bool operator !=(Object _a, Object _b) => !(_a == _b);
		public override bool Equals(object _other) => _other is Object o ? this == o : _other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object _obj, float _t = 0f)
		{
			if (_obj == null)
				return;
			if (_t > 0f)
				Engine.Schedule(_t, () => Engine.Destroy(_obj));
			else
				Engine.Destroy(_obj);
		}

		public static void DontDestroyOnLoad(Object _target)
		{
			GameObject go = _target as GameObject ?? (_target as Component)?.gameObject;
			// A child object marks its root's whole tree here, while Unity acts only on a root
			// object and warns for any other.
			if (go != null)
				go.transform.root.gameObject.dontDestroy = true;
		}

		public static T Instantiate<T>(T _original) where T : Object => Engine.Instantiate(_original, null);
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object => Engine.Instantiate(_original, _parent);
		/// <summary>
		/// The worldPositionStays flag is not passed on, so this overload acts like the one above;
		/// in Unity, false keeps the local values under the new parent.
		/// </summary>
		public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object => Engine.Instantiate(_original, _parent);
		public static T FindObjectOfType<T>() where T : Object => Engine.FindAll<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, isAsset, dontDestroy;

		public Transform transform { get; internal set; }

		public GameObject(string _name = "New Game Object", params Type[] _components)
		{
			name = _name;
			transform = _components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.roots.Add(this);
			foreach (Type t in _components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
		}

		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf_ == value)
				return;
			activeSelf_ = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type _type)
		{
			if (_type == typeof(RectTransform))
			{
				if (!(transform is RectTransform))
					Engine.SwapTransform(this, new RectTransform());
				return transform;
			}
			foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type _type) => components.FirstOrDefault(_type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool _includeInactive = false) => GetComponentsInChildren<T>(_includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) => Engine.Tree(this).Where(g => _includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		/// <summary>Messages reach only active objects, as in the engine.</summary>
		public void BroadcastMessage(string _methodName, object _parameter = null)
		{
			foreach (GameObject g in Engine.Tree(this).Where(g => g.activeInHierarchy).ToArray())
			{
				foreach (Component c in g.components.ToArray())
					Engine.SendMessage(c, _methodName, _parameter);
			}
		}

		public static GameObject Find(string _name) => Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == _name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		/// <summary>
		/// Only the getter is replaced. Setting name on a component stores it on the component and
		/// leaves the object's name as it was, whereas in Unity it renames the object.
		/// </summary>
		public override string name => gameObject.name;

		// As in the engine, a destroyed component can no longer be asked for its object's parts.
		GameObject owner => destroyed ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed.") : gameObject;

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>(bool _includeInactive = false) => owner.GetComponentInChildren<T>(_includeInactive);
		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) => owner.GetComponentsInChildren<T>(_includeInactive);
		public void BroadcastMessage(string _methodName, object _parameter = null) => gameObject.BroadcastMessage(_methodName, _parameter);
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string _message) : base(_message) { }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		internal Action update, lateUpdate;

		public Coroutine StartCoroutine(IEnumerator _routine) => Engine.StartCoroutine(this, _routine);

		public void StopCoroutine(Coroutine _routine)
		{
			if (_routine != null)
				Engine.StopCoroutine(_routine);
		}

		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
	}
}
