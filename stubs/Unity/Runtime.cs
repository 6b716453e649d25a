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
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

		internal static void Advance(float _dt)
		{
			frameCount++;
			unscaledTime += unscaledDeltaTime = _dt;
			time += deltaTime = _dt * scale;
		}

		internal static void Reset()
		{
			scale = 1f;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Only three keys exist, numbered 0, 1 and 2 rather than with Unity's codes, so casting an
	/// integer gives other keys.
	/// </summary>
	public enum KeyCode { Escape, Space, Mouse0 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		// What the host fed since the last frame; it takes effect as the next frame begins.
		internal static readonly List<(KeyCode key, bool pressed)> fed = new List<(KeyCode, bool)>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => down.Count > 0;
		public static bool GetKeyDown(KeyCode _key) => down.Contains(_key);
		/// <summary>
		/// Any button but 0 gives false here, where Unity also reports the right and middle
		/// buttons.
		/// </summary>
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
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		/// <summary>
		/// The fullscreen flag is ignored.
		/// </summary>
		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath => Host.PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "Game");
		public static NetworkReachability internetReachability => Host.InternetReachability;
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		public static T Load<T>(string _path) where T : Object => Engine.resources.TryGetValue(_path, out Func<Object> load) ? load() as T : null;
		/// <summary>
		/// Nothing is unloaded here; Unity frees the assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// Plays its clip against real time, as sound does; a clip that does not loop stops playing
	/// when it has run its length.
	/// </summary>
	public class AudioSource : Behaviour
	{
		float startedAt, pausedAt = -1f;
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		/// <summary>
		/// Any value is kept, where Unity clamps volume to the range 0 to 1.
		/// </summary>
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool isPlaying => playing && pausedAt < 0f && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch)));

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float _delay)
		{
			playing = true;
			pausedAt = -1f;
			startedAt = Time.realtimeSinceStartup + _delay;
		}

		public void Pause()
		{
			if (pausedAt < 0f)
				pausedAt = Time.realtimeSinceStartup;
		}

		public void UnPause()
		{
			if (pausedAt >= 0f)
				startedAt += Time.realtimeSinceStartup - pausedAt;
			pausedAt = -1f;
		}
	}

	/// <summary>
	/// What is drawn has no pixels here; its bounds are its size around the object's position.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField]
		private Vector3 size = new Vector3(100f, 100f, 0f);

		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Color color { get => m_Color; set => m_Color = value; }
	}

	public class Camera : Behaviour
	{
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

		public WaitForSeconds(float _seconds) => seconds = _seconds;
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;

		public WaitForSecondsRealtime(float _seconds) => until = Time.realtimeSinceStartup + _seconds;
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> _predicate) => predicate = _predicate;
		public override bool keepWaiting => !predicate();
	}

	public static class Social
	{
		public static void ReportProgress(string _achievementID, double _progress, Action<bool> _callback)
		{
			Host.Achievements[_achievementID] = _progress;
			// The progress is stored and success is reported at once for any ID, with no service
			// asked.
			_callback?.Invoke(true);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type _requiredComponent) => m_Type0 = _requiredComponent;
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
		public static void LoadScene(string _sceneName) => Engine.pendingScene = _sceneName;

		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
