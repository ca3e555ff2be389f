// Stand-in for the Unity engine (UnityEngine): time, input, the log, the application and its
// storage, PlayerPrefs, Resources, screen, camera and layers, with the members the game uses.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Keys and touches come from the start program and the tests, one frame at a time.</summary>
	public static class Input
	{
		static readonly Queue<KeyCode> s_Keys = new Queue<KeyCode>();
		static readonly Queue<Touch> s_Touches = new Queue<Touch>();
		static KeyCode s_KeyDown;
		static Touch? s_Touch;

		/// <summary>
		/// The index is ignored in this stub, which holds at most one touch; Unity returns the
		/// touch at that index.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_KeyDown == key && key != KeyCode.None; }
		public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return s_Touch.Value; }

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { s_Keys.Enqueue(key); }
		/// <summary>A finger at a screen position: down one frame, held hold_frames, up the next.</summary>
		public static void Tap(Vector2 position, int hold_frames = 0)
		{
			s_Touches.Enqueue(new Touch { position = position, phase = TouchPhase.Began });
			for (int i = 0; i < hold_frames; i++) s_Touches.Enqueue(new Touch { position = position, phase = TouchPhase.Stationary });
			s_Touches.Enqueue(new Touch { position = position, phase = TouchPhase.Ended });
		}
		internal static void Reset() { s_Keys.Clear(); s_Touches.Clear(); s_KeyDown = KeyCode.None; s_Touch = null; }
		internal static void BeginFrame()
		{
			s_KeyDown = s_Keys.Count > 0 ? s_Keys.Dequeue() : KeyCode.None;
			s_Touch = s_Touches.Count > 0 ? s_Touches.Dequeue() : (Touch?)null;
		}
		internal static void EndFrame() { s_KeyDown = KeyCode.None; s_Touch = null; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; in Unity it depends on how the player was built.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Engine.Write("", message); }
		public static void Log(object message, Object context) { Engine.Write("", message); }
		public static void LogWarning(object message) { Engine.Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Engine.Write("Warning: ", message); }
		public static void LogError(object message) { Engine.Write("Error: ", message); }
		public static void LogError(object message, Object context) { Engine.Write("Error: ", message); }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub; Unity reports the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = -1;
		/// <summary>The URLs the game asked the phone to open (mail app, store, browser), in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static string persistentDataPath { get { return Path.Combine(Engine.DeviceDir, "data/data/game/files").Replace('\\', '/'); } }
		public static string dataPath { get { return Path.Combine(Engine.DeviceDir, "data/app/game/Data").Replace('\\', '/'); } }
		internal static void Reset() { OpenedURLs.Clear(); }

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Engine.Write("", "[Application] OpenURL " + url);
		}
		public static void Quit()
		{
			Engine.Write("", "[Application] Quit");
			Engine.OnQuit();
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.LoadSceneAsync(levelName, op);
			return op;
		}
	}

	/// <summary>Kept in a file beside the application's files.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "../shared_prefs.txt"); } }

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		public static string GetString(string key) { string v; return s_Values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in s_Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A prefab from the scene table, or a file under Resources/ as a TextAsset; else null.</summary>
		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null) return prefab;
			string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesDir, path));
			string file = Path.GetFileName(path) + ".";
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileName(f).StartsWith(file, StringComparison.Ordinal)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(f) };
			}
			return null;
		}
		/// <summary>
		/// Frees nothing and is done at once in this stub; Unity unloads unused assets over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1136 by 640 in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static string deviceModel { get { return "stand-in device"; } }
	}

	/// <summary>The UI camera: one screen pixel is one world unit, the screen's centre the origin.</summary>
	public class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get
			{
				// Made on first use in this stub; Unity gives null when no camera is tagged
				// MainCamera.
				if (s_Main == null) s_Main = new GameObject("Main Camera").AddComponent<Camera>();
				return s_Main;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.TransformPoint(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z));
		}
	}

	public static class LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			int i = s_Names.IndexOf(layerName);
			// An unknown name is added as a new layer in this stub; Unity returns -1.
			if (i < 0) { s_Names.Add(layerName); i = s_Names.Count - 1; }
			return i;
		}
	}

	public class Material : Object
	{
		public int renderQueue;
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
