// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): time, input, screen,
// application, resources, scenes, assets, renderers, sound, coroutine waits, attributes and the
// platform's achievement service (Social), as plain working code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}

		internal static void Advance(float _dt)
		{
			frameCount++;
			unscaledDeltaTime = _dt;
			unscaledTime += _dt;
			deltaTime = _dt * scale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			scale = 1f;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
		Space,
		Return,
		Mouse0
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		// What the host fed since the last frame; it takes effect as the next frame begins.
		internal static readonly List<(KeyCode key, bool pressed)> fed = new List<(KeyCode, bool)>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => down.Count > 0;
		public static bool GetKey(KeyCode _key) => held.Contains(_key);
		public static bool GetKeyDown(KeyCode _key) => down.Contains(_key);
		public static bool GetKeyUp(KeyCode _key) => up.Contains(_key);
		public static bool GetMouseButton(int _button) => _button == 0 && held.Contains(KeyCode.Mouse0);
		public static bool GetMouseButtonDown(int _button) => _button == 0 && down.Contains(KeyCode.Mouse0);
		public static bool GetMouseButtonUp(int _button) => _button == 0 && up.Contains(KeyCode.Mouse0);

		internal static void BeginFrame()
		{
			foreach ((KeyCode key, bool pressed) f in fed)
			{
				if (f.pressed && held.Add(f.key))
					down.Add(f.key);
				else if (!f.pressed && held.Remove(f.key))
					up.Add(f.key);
			}
			fed.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			fed.Clear();
			EndFrame();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string persistentDataPath => Host.PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Game");

		public static NetworkReachability internetReachability => Host.InternetReachability;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}

	public static class Resources
	{
		public static T Load<T>(string _path) where T : Object
		{
			return Engine.resources.TryGetValue(_path, out Func<Object> load) ? load() as T : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T { name = typeof(T).Name };
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int _width, int _height)
		{
			width = _width;
			height = _height;
		}

		public int width { get; }
		public int height { get; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot)
		{
			return new Sprite { rect = _rect };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
		{
			return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
		}
	}

	/// <summary>
	/// Plays its clip against real time, as sound does; isPlaying turns false when a clip that does
	/// not loop has run its length.
	/// </summary>
	public class AudioSource : Behaviour
	{
		float startedAt;
		float pausedAt = -1f;
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }

		public bool isPlaying => playing && pausedAt < 0f && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch)));

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float _delay)
		{
			playing = true;
			pausedAt = -1f;
			startedAt = Time.realtimeSinceStartup + _delay;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			if (pausedAt < 0f)
				pausedAt = Time.realtimeSinceStartup;
		}

		public void UnPause()
		{
			if (pausedAt >= 0f)
			{
				startedAt += Time.realtimeSinceStartup - pausedAt;
				pausedAt = -1f;
			}
		}
	}

	/// <summary>
	/// What is drawn has no pixels here; its bounds are its size around the object's position.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField]
		private Vector3 size = new Vector3(100f, 100f, 0f);

		public bool enabled { get; set; } = true;

		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Sprite sprite { get; set; }

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => FindObjectOfType<Camera>();

		/// <summary>The enabled cameras, as in the engine.</summary>
		public static Camera[] allCameras => Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal bool finished;
		internal object wait;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float _seconds)
		{
			seconds = _seconds;
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;

		public WaitForSecondsRealtime(float _seconds)
		{
			until = Time.realtimeSinceStartup + _seconds;
		}

		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> _predicate)
		{
			predicate = _predicate;
		}

		public override bool keepWaiting => !predicate();
	}

	public static class Social
	{
		public static void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
		{
			Host.Achievements[_achievementID] = _progress;
			_callback?.Invoke(true);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;

		public RequireComponent(Type _requiredComponent)
		{
			m_Type0 = _requiredComponent;
		}

		public RequireComponent(Type _requiredComponent, Type _requiredComponent2)
		{
			m_Type0 = _requiredComponent;
			m_Type1 = _requiredComponent2;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>As in the engine, the scene changes as the next frame begins.</summary>
		public static void LoadScene(string _sceneName)
		{
			Engine.pendingScene = _sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
