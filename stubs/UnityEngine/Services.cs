// Stand-in for Unity's engine services: Time, Input (touches set by the Player), Screen, Application,
// SceneManager, PlayerPrefs (a file in the data folder), Resources (the Player's asset table), Debug, SystemInfo,
// LayerMask and the Android Java bridge that FileUtils asks for its folders (a device stand-in).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameTime = 1f / 60f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			deltaTime = 0;
			time = 0;
			realtimeSinceStartup = 0;
			timeScale = 1;
			frameCount = 0;
		}

		internal static void Advance()
		{
			frameCount++;
			// Each frame lasts exactly FrameTime times timeScale (at timeScale 0.5 that is 1/120),
			// unlike Unity, which measures real frame time; realtimeSinceStartup also counts
			// FrameTime per frame rather than reading the clock.
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode { None, Escape, Home, Menu, Space, Return }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	/// <summary>One finger: on a phone it also drives mouse button 0 and mousePosition.</summary>
	public static class Input
	{
		static bool touching, downNow, upNow;
		static TouchPhase phase;
		static Vector2 pos, delta;

		internal static void Reset()
		{
			touching = downNow = upNow = false;
			pos = delta = Vector2.zero;
		}

		/// <summary>The Player: a finger goes down at screen pixel (x, y), origin bottom left.</summary>
		public static void Down(float x, float y)
		{
			touching = true;
			downNow = true;
			phase = TouchPhase.Began;
			delta = Vector2.zero;
			pos = new Vector2(x, y);
		}

		public static void Move(float x, float y)
		{
			if (!touching) { Down(x, y); return; }
			delta = new Vector2(x, y) - pos;
			pos = new Vector2(x, y);
			if (phase != TouchPhase.Began) phase = TouchPhase.Moved;
		}

		public static void Up()
		{
			if (!touching) return;
			upNow = true;
			phase = TouchPhase.Ended;
		}

		internal static void EndFrame()
		{
			downNow = false;
			delta = Vector2.zero;
			if (upNow) { touching = false; upNow = false; }
			else if (touching) phase = TouchPhase.Stationary;
		}

		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch[] touches
		{
			get
			{
				if (!touching) return new Touch[0];
				Touch t = new Touch();
				t.position = pos;
				t.deltaPosition = delta;
				t.phase = phase;
				t.tapCount = 1;
				return new[] { t };
			}
		}
		public static Vector3 mousePosition { get { return new Vector3(pos.x, pos.y, 0); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButton(int button) { return button == 0 && touching && !upNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
		/// <summary>
		/// No key is ever reported held in this stub, unlike Unity, which gives the key's real
		/// state.
		/// </summary>
		public static bool GetKey(KeyCode key) { return false; }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
		public static Resolution currentResolution
		{
			get { Resolution r = new Resolution(); r.width = width; r.height = height; return r; }
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { Japanese, English }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Set by the Player.</summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static string temporaryCachePath { get { return Path.Combine(Host.DataPath, "cache"); } }
		public static string loadedLevelName { get { return Host.activeScene; } }
		public static void OpenURL(string url) { Host.Output("open url: " + url); }
		public static void Quit() { Host.QuitRequested = true; }
		public static void LoadLevel(string name) { Host.RequestScene(name, false); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("log: " + message); }
	}

	public static class SystemInfo
	{
		/// <summary>One id per data folder, the same on every start.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				uint h = 2166136261;
				foreach (char c in Host.DataPath) h = (h ^ c) * 16777619;
				return "player-" + h.ToString("x8");
			}
		}
	}

	/// <summary>Layer names and numbers come from the Player's settings.</summary>
	public struct LayerMask
	{
		public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
		public static int NameToLayer(string layerName)
		{
			int n;
			return Layers.TryGetValue(layerName, out n) ? n : -1;
		}
	}

	/// <summary>Key-value store kept in PlayerPrefs.txt in the data folder.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Host.DataPath, "PlayerPrefs.txt"); } }

		internal static void Reset()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static int GetInt(string key) { string v; int n; return values.TryGetValue(key, out v) && int.TryParse(v, out n) ? n : 0; }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : ""; }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Host.DataPath);
			List<string> lines = new List<string>();
			// A newline in a value comes back as a space once the file is reread, and a key
			// holding '=' splits at that sign, unlike Unity, which returns what was set.
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "=" + kv.Value.Replace("\n", " "));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadAsset(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Host.LoadAsset(path, systemTypeInstance); }
		/// <summary>
		/// Nothing is unloaded in this stub, unlike Unity, which frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>The Android bridge as FileUtils calls it: the app's folders lie under the data folder.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string value;
		public AndroidJavaObject(string value) { this.value = value; }

		public T Call<T>(string methodName, params object[] args)
		{
			object r;
			switch (methodName)
			{
				case "getFilesDir": r = Folder("files"); break;
				case "getCacheDir": r = Folder("cache"); break;
				case "getExternalFilesDir": r = Folder("external/files"); break;
				case "getExternalCacheDir": r = Folder("external/cache"); break;
				case "getCanonicalPath": r = value; break;
				default: throw new NotSupportedException("AndroidJavaObject." + methodName);
			}
			return (T)r;
		}

		static AndroidJavaObject Folder(string sub)
		{
			string path = Path.GetFullPath(Path.Combine(Host.DataPath, sub));
			Directory.CreateDirectory(path);
			return new AndroidJavaObject(path);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			// External storage always reports mounted here, whereas Android gives its real state.
			if (methodName == "getExternalStorageState") return (T)(object)"mounted";
			throw new NotSupportedException("AndroidJavaClass." + methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
			throw new NotSupportedException("AndroidJavaClass." + fieldName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { Scene s = new Scene(); s.name = Host.activeScene; return s; }
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.RequestScene(sceneName, mode == LoadSceneMode.Additive); }
	}
}

namespace UnityEngine.UI
{
	// The game names this namespace (EnemyBoss_st6.cs) and uses nothing from it.
	internal static class Namespace { }
}
