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
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float at, bool realtime, Action action)> scheduled = new List<(float, bool, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		internal static string activeScene = "";
		internal static string pendingScene;
		// While above 0, new components wait for the scene (or the copy) to be whole before Awake.
		static int deferDepth;

		internal static IEnumerable<GameObject> Tree(GameObject _root)
		{
			yield return _root;
			foreach (Transform child in _root.transform.children.ToArray())
			{
				foreach (GameObject g in Tree(child.gameObject))
					yield return g;
			}
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			return roots.Where(r => !r.isAsset).ToArray().SelectMany(Tree);
		}

		internal static IEnumerable<T> FindAll<T>()
		{
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
		}

		static bool inScene(GameObject _go)
		{
			return !_go.destroyed && !_go.transform.root.gameObject.isAsset;
		}

		internal static MethodInfo Method(Type _type, string _name)
		{
			if (!methods.TryGetValue((_type, _name), out MethodInfo found))
			{
				for (Type t = _type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == _name && m.GetParameters().Length <= 1);
				methods[(_type, _name)] = found;
			}
			return found;
		}

		internal static void SendMessage(Component _target, string _name, object _value)
		{
			MethodInfo m = _target is MonoBehaviour ? Method(_target.GetType(), _name) : null;
			if (m == null)
				return;
			object result;
			try
			{
				result = m.Invoke(_target, m.GetParameters().Length == 0 ? null : new[] { _value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine)
				StartCoroutine((MonoBehaviour)_target, routine);
		}

		static Action action(MonoBehaviour _target, string _name)
		{
			MethodInfo m = Method(_target.GetType(), _name);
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
			foreach (GameObject g in Tree(_go).ToArray())
			{
				foreach (Component c in g.components.ToArray())
					Refresh(c);
			}
		}

		internal static void SwapTransform(GameObject _go, Transform _t)
		{
			Transform old = _go.transform;
			_t.gameObject = _go;
			_t.localPosition = old.localPosition;
			_t.localRotation = old.localRotation;
			_t.localScale = old.localScale;
			foreach (Transform child in old.children.ToArray())
				child.SetParent(_t, false);
			Transform parent = old.parent;
			_go.transform = _t;
			_go.components[_go.components.IndexOf(old)] = _t;
			if (parent != null)
			{
				parent.children[parent.children.IndexOf(old)] = _t;
				typeof(Transform).GetField("parent_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_t, parent);
			}
		}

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
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
			}
			else if (_obj is Component c && !(c is Transform))
			{
				destroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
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

		internal static void Schedule(float _delay, bool _realtime, Action _action)
		{
			scheduled.Add(((_realtime ? Time.realtimeSinceStartup : Time.time) + _delay, _realtime, _action));
		}

		// ---- Coroutines -------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			Coroutine c = new Coroutine { owner = _owner, routine = _routine };
			// As in the engine, an inactive object cannot start a coroutine.
			if (_owner == null || !_owner.gameObject.activeInHierarchy)
			{
				c.finished = true;
				return c;
			}
			coroutines.Add(c);
			step(c);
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
				case null:
					return Time.frameCount >= _c.resumeFrame;
				case WaitForSeconds w:
					return Time.frameCount >= _c.resumeFrame && Time.time >= _c.resumeTime;
				case Coroutine other:
					return other.finished;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				default:
					return true;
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
				StopCoroutine(_c);
				throw;
			}
			if (!more)
			{
				StopCoroutine(_c);
				return;
			}
			object current = _c.routine.Current;
			_c.wait = null;
			_c.resumeFrame = Time.frameCount + 1;
			if (current is WaitForSeconds w)
			{
				_c.wait = w;
				_c.resumeTime = Time.time + w.seconds;
			}
			else if (current is IEnumerator nested)
				_c.wait = StartCoroutine(_c.owner, nested);
			else if (current is Coroutine || current is CustomYieldInstruction)
				_c.wait = current;
		}

		// ---- Copies ---------------------------------------------------------------------

		internal static T Instantiate<T>(T _original, Transform _parent) where T : Object
		{
			GameObject source = _original as GameObject ?? (_original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException("Instantiate needs a GameObject or a Component");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferDepth++;
			GameObject copy;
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
			{
				SwapTransform(copy, new RectTransform());
				((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
			}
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

		static bool serialized(FieldInfo _f)
		{
			return !_f.IsStatic && !_f.IsNotSerialized && (_f.IsPublic || _f.IsDefined(typeof(SerializeField), true)) && !_f.Name.Contains("k__BackingField");
		}

		// Copies what the engine serializes (public and [SerializeField] fields); a reference to
		// an object inside the copied tree points at its copy.
		static void copyFields(object _from, object _to, Dictionary<Object, Object> _map)
		{
			for (Type t = _from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(serialized))
				{
					object value = copyValue(f.GetValue(_from), _map);
					if (value != notSerialized)
						f.SetValue(_to, value);
				}
			}
		}

		static readonly object notSerialized = new object();

		static object copyValue(object _value, Dictionary<Object, Object> _map)
		{
			switch (_value)
			{
				case null:
					return null;
				case Object o:
					return _map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _:
					return _value;
				case Array a:
					Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
					{
						object item = copyValue(a.GetValue(i), _map);
						if (item == notSerialized)
							return notSerialized;
						arr.SetValue(item, i);
					}
					return arr;
				case IList list when _value.GetType().IsGenericType && _value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList copy = (IList)Activator.CreateInstance(_value.GetType());
					foreach (object item in list)
					{
						object itemCopy = copyValue(item, _map);
						if (itemCopy == notSerialized)
							return notSerialized;
						copy.Add(itemCopy);
					}
					return copy;
			}
			Type type = _value.GetType();
			if (type.IsValueType)
				return _value;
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
			foreach ((float at, bool realtime, Action action) s in scheduled.ToArray())
			{
				if ((s.realtime ? Time.realtimeSinceStartup : Time.time) >= s.at)
				{
					scheduled.Remove(s);
					s.action();
				}
			}
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] starting = pendingStart.Where(b => b.live).ToArray();
				if (starting.Length == 0)
					break;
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
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.update != null && b.live && b.started)
					b.update();
			}
			foreach (Coroutine c in coroutines.ToArray())
				step(c);
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.lateUpdate != null && b.live && b.started)
					b.lateUpdate();
			}
			Input.EndFrame();
		}

		internal static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("No scene named " + name);
			foreach (GameObject root in roots.Where(r => !r.dontDestroy && !r.isAsset).ToArray())
				Destroy(root);
			activeScene = name;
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
			Input.Reset();
		}

		internal static void SendToAll(string _message, object _value)
		{
			foreach (MonoBehaviour b in behaviours.Where(b => b.live).ToArray())
				SendMessage(b, _message, _value);
		}
	}
}
