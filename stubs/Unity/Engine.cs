// Stand-in for the Unity engine's player loop: it keeps the scene's objects, sends the lifecycle
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) by name to active
// objects as the engine does, runs coroutines, copies objects for Instantiate and loads scenes.
// Host.cs drives it; the game's code only sees Unity's own members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float at, Action action)> scheduled = new List<(float, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		internal static string activeScene = "", pendingScene;
		// While above 0, new components wait for the scene (or the copy) to be whole before Awake.
		static int deferDepth;
		static readonly object notSerialized = new object();
		const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static IEnumerable<GameObject> Tree(GameObject _root) => new[] { _root }.Concat(_root.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
		internal static IEnumerable<GameObject> AllObjects() => roots.Where(r => !r.isAsset).ToArray().SelectMany(Tree);
		internal static IEnumerable<T> FindAll<T>() => AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
		static bool inScene(GameObject _go) => !_go.destroyed && !_go.transform.root.gameObject.isAsset;

		static MethodInfo method(Type _type, string _name)
		{
			if (!methods.TryGetValue((_type, _name), out MethodInfo found))
			{
				for (Type t = _type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(declared).FirstOrDefault(m => m.Name == _name && m.GetParameters().Length <= 1);
				methods[(_type, _name)] = found;
			}
			return found;
		}

		internal static void SendMessage(Component _target, string _name, object _value)
		{
			MethodInfo m = _target is MonoBehaviour ? method(_target.GetType(), _name) : null;
			if (m == null)
				return;
			object result;
			try
			{
				result = m.Invoke(_target, m.GetParameters().Length == 0 ? null : new[] { _value });
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown by the message reaches the caller and stops the frame. Unity
				// instead logs it and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine)
				StartCoroutine((MonoBehaviour)_target, routine);
		}

		static Action action(MonoBehaviour _target, string _name)
		{
			MethodInfo m = method(_target.GetType(), _name);
			return m == null || m.GetParameters().Length > 0 ? null : (Action)Delegate.CreateDelegate(typeof(Action), _target, m);
		}

		internal static void Added(Component _c)
		{
			if (_c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				mb.update = action(mb, "Update");
				mb.lateUpdate = action(mb, "LateUpdate");
			}
			if (deferDepth == 0)
				Refresh(_c);
		}

		/// <summary>
		/// Brings a component's messages up to date with its object's state: Awake once the object
		/// is first active in the scene, then OnEnable or OnDisable as it goes live or stops.
		/// </summary>
		internal static void Refresh(Component _c)
		{
			if (!(_c is MonoBehaviour mb) || mb.destroyed || deferDepth > 0)
				return;
			GameObject go = mb.gameObject;
			if (!mb.awoken && go.activeInHierarchy && inScene(go))
			{
				mb.awoken = true;
				SendMessage(mb, "Awake", null);
			}
			bool shouldLive = mb.awoken && !mb.destroyed && mb.enabled && go.activeInHierarchy && inScene(go);
			if (shouldLive && !mb.live)
			{
				mb.live = true;
				SendMessage(mb, "OnEnable", null);
				if (!mb.started && !pendingStart.Contains(mb))
					pendingStart.Add(mb);
			}
			else if (!shouldLive && mb.live)
			{
				mb.live = false;
				SendMessage(mb, "OnDisable", null);
			}
			if (!go.activeInHierarchy)
				StopCoroutines(co => co.owner == mb);
		}

		internal static void RefreshTree(GameObject _go)
		{
			foreach (Component c in Tree(_go).ToArray().SelectMany(g => g.components.ToArray()))
				Refresh(c);
		}

		internal static void SwapTransform(GameObject _go, Transform _t)
		{
			Transform old = _go.transform;
			_t.gameObject = _go;
			_t.localPosition = old.localPosition;
			_t.localScale = old.localScale;
			foreach (Transform child in old.children.ToArray())
				child.SetParent(_t, false);
			_go.transform = _t;
			_go.components[_go.components.IndexOf(old)] = _t;
			if ((_t.parent_ = old.parent_) != null)
				_t.parent_.children[_t.parent_.children.IndexOf(old)] = _t;
		}

		/// <summary>
		/// This acts at once, messages included. In Unity, Object.Destroy waits until the current
		/// Update loop is over, and only DestroyImmediate acts at once.
		/// </summary>
		internal static void Destroy(Object _obj)
		{
			if (_obj.destroyed)
				return;
			if (_obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray())
					destroyComponent(c);
				go.transform.parent?.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (_obj is Component c && !(c is Transform))
			{
				destroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			_obj.destroyed = true;
		}

		static void destroyComponent(Component _c)
		{
			if (_c is MonoBehaviour mb)
			{
				if (mb.live)
				{
					mb.live = false;
					SendMessage(mb, "OnDisable", null);
				}
				if (mb.awoken)
					SendMessage(mb, "OnDestroy", null);
				StopCoroutines(co => co.owner == mb);
				behaviours.Remove(mb);
				pendingStart.Remove(mb);
			}
			_c.destroyed = true;
		}

		internal static void Schedule(float _delay, Action _action) => scheduled.Add((Time.time + _delay, _action));

		// ---- Coroutines -------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			Coroutine c = new Coroutine { owner = _owner, routine = _routine };
			// As in the engine, an inactive object cannot start a coroutine.
			c.finished = _owner == null || !_owner.gameObject.activeInHierarchy;
			// Unity also logs an error for an inactive object, while here the Coroutine just comes
			// back already finished.
			if (!c.finished)
			{
				coroutines.Add(c);
				step(c);
			}
			return c;
		}

		internal static void StopCoroutine(Coroutine _c)
		{
			_c.finished = true;
			coroutines.Remove(_c);
		}

		internal static void StopCoroutines(Func<Coroutine, bool> _which)
		{
			foreach (Coroutine c in coroutines.Where(_which).ToArray())
				StopCoroutine(c);
		}

		static bool ready(Coroutine _c)
		{
			switch (_c.wait)
			{
				case Coroutine other:
					return other.finished;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				default:
					return Time.frameCount >= _c.resumeFrame && Time.time >= _c.resumeTime;
			}
		}

		static void step(Coroutine _c)
		{
			if (_c.finished || !ready(_c))
				return;
			bool more;
			try
			{
				more = _c.routine.MoveNext();
			}
			catch
			{
				// The coroutine ends and its exception reaches the frame loop. Unity instead logs
				// it and keeps running the frame.
				StopCoroutine(_c);
				throw;
			}
			if (!more)
			{
				StopCoroutine(_c);
				return;
			}
			object current = _c.routine.Current;
			_c.resumeFrame = Time.frameCount + 1;
			_c.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			_c.wait = current is IEnumerator nested ? StartCoroutine(_c.owner, nested) : current is Coroutine || current is CustomYieldInstruction ? current : null;
		}

		// ---- Copies ---------------------------------------------------------------------

		internal static T Instantiate<T>(T _original, Transform _parent) where T : Object
		{
			GameObject source = _original as GameObject ?? (_original as Component)?.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			deferDepth++;
			try
			{
				copy = copyTree(source, map);
				copy.name = source.name + "(Clone)";
				if (_parent != null)
					copy.transform.SetParent(_parent, false);
				foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray())
					copyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				deferDepth--;
			}
			if (deferDepth == 0)
				RefreshTree(copy);
			return (T)map[_original];
		}

		static GameObject copyTree(GameObject _source, Dictionary<Object, Object> _map)
		{
			GameObject copy = new GameObject(_source.name);
			copy.activeSelf_ = _source.activeSelf_;
			if (_source.transform is RectTransform rt)
				copy.AddComponent<RectTransform>().sizeDelta = rt.sizeDelta;
			copy.transform.localPosition = _source.transform.localPosition;
			copy.transform.localRotation = _source.transform.localRotation;
			copy.transform.localScale = _source.transform.localScale;
			_map[_source] = copy;
			_map[_source.transform] = copy.transform;
			foreach (Component c in _source.components.Where(c => !(c is Transform)))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				Added(cc);
				_map[c] = cc;
			}
			foreach (Transform child in _source.transform.children)
				copyTree(child.gameObject, _map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// Copies what the engine serializes (public and [SerializeField] fields); a reference to
		// an object inside the copied tree points at its copy.
		static void copyFields(object _from, object _to, Dictionary<Object, Object> _map)
		{
			for (Type t = _from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(declared).Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
				{
					object value = copyValue(f.GetValue(_from), _map);
					if (value != notSerialized)
						f.SetValue(_to, value);
				}
			}
		}

		static object copyValue(object _value, Dictionary<Object, Object> _map)
		{
			Type type = _value?.GetType();
			if (_value == null || _value is string || type.IsValueType)
				return _value;
			if (_value is Object o)
				return _map.TryGetValue(o, out Object mapped) ? mapped : o;
			// Arrays and lists nested inside arrays or lists are copied as well. Unity does not
			// serialize nested containers.
			if (_value is Array || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList items = (IList)_value;
				object[] copies = items.Cast<object>().Select(i => copyValue(i, _map)).ToArray();
				if (copies.Contains(notSerialized))
					return notSerialized;
				IList copy = _value is Array ? Array.CreateInstance(type.GetElementType(), items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < copies.Length; i++)
				{
					if (copy is Array)
						copy[i] = copies[i];
					else
						copy.Add(copies[i]);
				}
				return copy;
			}
			// Only the project's own [Serializable] classes are copied field by field, as the
			// engine does; other types keep the value that the new object was built with.
			if (!type.IsSerializable || _value is Delegate || (type.Namespace ?? "").StartsWith("System"))
				return notSerialized;
			object clone = Activator.CreateInstance(type, true);
			copyFields(_value, clone, _map);
			return clone;
		}

		// ---- Frames and scenes -----------------------------------------------------------

		internal static void Frame(float _dt)
		{
			Time.Advance(_dt);
			Input.BeginFrame();
			if (pendingScene != null)
				LoadScene();
			foreach ((float at, Action action) s in scheduled.Where(s => Time.time >= s.at).ToArray())
			{
				scheduled.Remove(s);
				s.action();
			}
			for (MonoBehaviour[] starting; (starting = pendingStart.Where(b => b.live).ToArray()).Length > 0;)
			{
				foreach (MonoBehaviour b in starting)
				{
					pendingStart.Remove(b);
					if (b.live && !b.started)
					{
						b.started = true;
						SendMessage(b, "Start", null);
					}
				}
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.update != null).ToArray())
			{
				if (b.live && b.started)
					b.update();
			}
			foreach (Coroutine c in coroutines.ToArray())
				step(c);
			foreach (MonoBehaviour b in behaviours.Where(b => b.lateUpdate != null).ToArray())
			{
				if (b.live && b.started)
					b.lateUpdate();
			}
			Input.EndFrame();
		}

		internal static void LoadScene()
		{
			Action build = scenes[pendingScene];
			activeScene = pendingScene;
			pendingScene = null;
			foreach (GameObject root in roots.Where(r => !r.dontDestroy && !r.isAsset).ToArray())
				Destroy(root);
			deferDepth++;
			try
			{
				build();
			}
			finally
			{
				deferDepth--;
			}
			foreach (GameObject root in roots.Where(r => !r.isAsset).ToArray())
				RefreshTree(root);
		}

		internal static void Reset()
		{
			foreach (GameObject root in roots.Where(r => !r.isAsset).ToArray())
				Destroy(root);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			scheduled.Clear();
			pendingStart.Clear();
			pendingScene = null;
			activeScene = "";
			Time.Reset();
			Input.held.Clear();
			Input.fed.Clear();
			Input.EndFrame();
		}

		internal static void SendToAll(string _message, object _value)
		{
			foreach (MonoBehaviour b in behaviours.Where(b => b.live).ToArray())
				SendMessage(b, _message, _value);
		}
	}
}
