// Stand-in for the Unity engine: Time, Debug, Application, Screen, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float now, realNow, levelStart;
		static int frames;
		public static float timeScale = 1f;
		public static float deltaTime { get { return UnityHost.frameTime * timeScale; } }
		public static float time { get { return now; } }
		public static float timeSinceLevelLoad { get { return now - levelStart; } }
		public static float realtimeSinceStartup { get { return realNow; } }
		public static int frameCount { get { return frames; } }
		internal static void advance(float dt) { frames++; now += dt * timeScale; realNow += dt; }
		internal static void reset() { now = realNow = levelStart = 0f; frames = 0; timeScale = 1f; }
		internal static void levelLoaded() { levelStart = now; }
	}

	public static class Debug
	{
		// every line logged, newest last
		public static List<string> lines = new List<string>();
		// echo the log to standard error
		public static bool echo;
		static void write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lines.Add(line);
			if (lines.Count > 5000) lines.RemoveRange(0, 1000);
			if (echo) Console.Error.WriteLine(line);
		}
		public static void Log(object message) { write("", message); }
		public static void Log(object message, Object context) { write("", message); }
		public static void LogError(object message) { write("error: ", message); }
		public static void LogError(object message, Object context) { write("error: ", message); }
		public static void LogException(Exception e) { write("exception: ", e); }
		/// <summary>
		/// The draw calls have empty bodies; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Hungarian, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// settings the host may change
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "bookbound-data");
		public static bool isPlaying { get { return true; } }
		// every URL opened, newest last
		public static List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		internal static int loadedLevelIndex;
		internal static string loadedLevelNameValue = "";
		public static int loadedLevel { get { return loadedLevelIndex; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }

		public static void LoadLevel(string name) { UnityHost.loadLevel(name); }
		public static void LoadLevel(int index) { UnityHost.loadLevel(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return loadAsync(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return loadAsync(index); }
		/// <summary>
		/// The level loads at once, before the call returns, and the operation is already finished;
		/// Unity loads in the background over later frames.
		/// </summary>
		static AsyncOperation loadAsync(object level)
		{
			UnityHost.loadLevel(level);
			AsyncOperation op = new AsyncOperation();
			op.finished = true;
			return op;
		}
		/// <summary>
		/// Nothing is opened here; the URL is only recorded and logged, whereas Unity opens it in
		/// the system's browser.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { quitRequested = true; UnityHost.Quit(); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width = 768;
		public static int height = 1024;
		public static float dpi = 132f;
		public static bool fullScreen;
		public static bool lockCursor;
		public static bool showCursor = true;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
	}


	// a key-value store kept in a file under Application.persistentDataPath
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> store
		{
			get
			{
				if (values == null || loadedFrom != file) reload();
				return values;
			}
		}
		internal static void reload()
		{
			values = new Dictionary<string, object>();
			loadedFrom = file;
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length < 3) continue;
				string key = Uri.UnescapeDataString(parts[1]), raw = Uri.UnescapeDataString(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(raw);
				else if (parts[0] == "f") values[key] = float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture);
				else values[key] = raw;
			}
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in store)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string raw = p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(raw)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, sb.ToString());
		}
		/// <summary>
		/// Every set writes the whole file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void set(string key, object value) { store[key] = value; Save(); }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteAll() { store.Clear(); Save(); }
	}

	// loads what Unity keeps under Assets/Resources, from a folder on disk
	public static class Resources
	{
		// the resources folder: by default the one the build copies beside the program
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
		static readonly string[] soundExtensions = { ".wav", ".ogg", ".mp3", ".aif" };

		static string find(string path, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string full = Path.Combine(folder, path + ext);
				if (File.Exists(full)) return full;
			}
			return null;
		}
		public static Object Load(string path)
		{
			string file = find(path, textExtensions);
			if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(path) };
			file = find(path, imageExtensions);
			if (file != null) return Texture2D.placeholder(file, Path.GetFileNameWithoutExtension(path));
			file = find(path, soundExtensions);
			if (file != null) return AudioClip.fromFile(file);
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			// Only the first file found, searching text, then image, then sound extensions, is
			// checked against type. A .txt and a .png of the same name therefore give null for a
			// texture request. Unity instead returns the asset of the requested type.
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Frees nothing here; Unity unloads assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { finished = true }; }
	}

	public class TextAsset : Object
	{
		string content;
		public TextAsset() { content = ""; }
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		/// <summary>
		/// Gives the text re-encoded as UTF-8, since Load read it with ReadAllText; Unity gives the
		/// file's raw bytes, which differ for binary .bytes files.
		/// </summary>
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
	}
}
