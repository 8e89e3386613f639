/*
 * Stand-in for the Unity engine's runtime services (UnityEngine): Time, Input, Random, Resources
 * with its TextAsset, Font and Sprite assets, Application, Debug, GL and the Header attribute.
 * Resources are the files of the Resources folder beside the running program.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		/// <summary>Game time in seconds since the start, scaled like deltaTime.</summary>
		public static float time;
		public static int frameCount;
	}

	public enum KeyCode { A = 97, J = 106, S = 115, Escape = 27 }

	public static class Input
	{
		private static HashSet<KeyCode> _Held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _Previous = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _Next = new HashSet<KeyCode>();
		private static int _Touches;
		private static int _NextTouches;

		public static int touchCount { get { return _Touches; } }

		/// <summary>True only in the frame in which the key went down.</summary>
		public static bool GetKeyDown(KeyCode key) { return _Held.Contains(key) && !_Previous.Contains(key); }

		/// <summary>True only in the frame in which the key came up.</summary>
		public static bool GetKeyUp(KeyCode key) { return !_Held.Contains(key) && _Previous.Contains(key); }

		internal static void SetNext(int touchCount, KeyCode[] keysHeld)
		{
			_NextTouches = touchCount;
			_Next = new HashSet<KeyCode>(keysHeld);
		}

		internal static void NextFrame()
		{
			_Previous = _Held;
			_Held = new HashSet<KeyCode>(_Next);
			_Touches = _NextTouches;
		}
	}

	public static class Random
	{
		private static System.Random _Random = new System.Random();

		public static void InitState(int seed) { _Random = new System.Random(seed); }

		public static float value { get { return (float)_Random.NextDouble(); } }

		/// <summary>An int from min up to max, max left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : _Random.Next(min, max); }
	}

	public class TextAsset : Object
	{
		private readonly string _Text;

		public TextAsset(string text) { _Text = text; }

		public string text { get { return _Text; } }
	}

	/// <summary>A placeholder asset named after its file; there is no renderer here.</summary>
	public class Font : Object { }

	/// <summary>A placeholder asset named after its file; there is no renderer here.</summary>
	public class Sprite : Object { }

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>
		/// Loads Resources/&lt;path&gt;.* beside the program: text as a TextAsset, other asset types
		/// as placeholders named after the file; null when no file is there, as in Unity.
		/// </summary>
		private static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) {
				return null;
			}
			string[] files = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
			if (files.Length == 0) {
				return null;
			}
			Object asset = type == typeof(TextAsset) || type == typeof(Object) ? new TextAsset(File.ReadAllText(files[0])) : (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileNameWithoutExtension(files[0]);
			return asset;
		}
	}

	public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		internal static string _PersistentDataPath;
		internal static string _LastURL;

		public static string persistentDataPath {
			get {
				if (_PersistentDataPath == null) {
					EngineHost.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
				}
				return _PersistentDataPath;
			}
		}

		/// <summary>
		/// From the machine's locale (LC_ALL, else LANG): zh_CN gives ChineseSimplified, zh_TW and
		/// zh_HK ChineseTraditional, any other Chinese Chinese, the rest English.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string locale = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(locale)) {
					locale = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				}
				if (locale.StartsWith("zh_TW") || locale.StartsWith("zh_HK")) {
					return SystemLanguage.ChineseTraditional;
				}
				if (locale.StartsWith("zh_CN")) {
					return SystemLanguage.ChineseSimplified;
				}
				return locale.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}

		/// <summary>There is no browser here: prints the address and keeps it for the host.</summary>
		public static void OpenURL(string url)
		{
			_LastURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		private static readonly Logger _Logger = new Logger();

		public static Logger logger { get { return _Logger; } }

		public static void Log(object message)
		{
			if (_Logger.logEnabled) {
				Console.WriteLine(message);
			}
		}

		public static void LogError(object message)
		{
			if (_Logger.logEnabled) {
				Console.Error.WriteLine(message);
			}
		}
	}

	/// <summary>There is no screen here: clearing does nothing.</summary>
	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}
}
