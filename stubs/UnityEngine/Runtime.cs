// Stand-in for Unity's runtime services: the clock, the log, the device (a desktop player with a
// 1080x1920 screen), PlayerPrefs in a file under persistentDataPath, input, resources, scenes and
// the attributes scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset() { time = 0; frameCount = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		internal static void Write(string message, LogType type)
		{
			Console.WriteLine(message);
			Application.RaiseLog(message, type);
		}

		public static void Log(object message) { Write(message?.ToString(), LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: " + message, LogType.Warning); }
		public static void LogError(object message) { Write("Error: " + message, LogType.Error); }
		public static void LogException(Exception e) { Engine.Report(e); }
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese, Korean, Unknown }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>Every line the log writes, as Unity hands it to a log viewer.</summary>
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string message, LogType type) { logMessageReceived?.Invoke(message, string.Empty, type); }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get { return "1.0.0"; } }
		public static string identifier { get { return "com.game.puzzle"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>The deep link that opened the game: a desktop player is never opened by one.</summary>
		public static string absoluteURL { get { return string.Empty; } }

		/// <summary>The folder named by GAME_DATA, else save/ under the current folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The desktop player opens no browser: the address is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Keys and values kept in playerprefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> sValues;
		static string sFile;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (sValues == null || sFile != file)
				{
					sFile = file;
					sValues = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				}
				return sValues;
			}
		}

		internal static void Reload() { sValues = null; }

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); File.WriteAllText(sFile, JsonSerializer.Serialize(Values)); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static bool fullScreen { get; set; }
	}

	public enum KeyCode { Escape, Home }

	/// <summary>No keyboard or touches: the console's commands stand for the player's input.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "desktop-" + Environment.MachineName; } }
	}

	public static class Caching
	{
		/// <summary>Asset bundles are not cached on this player: there is nothing to clean.</summary>
		public static bool CleanCache() { return true; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>The scene opens at the end of this frame, as in Unity.</summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public static uint GetMonoHeapSize() { return (uint)GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Marks the namespace a script imports; no social platform is used.</summary>
	static class SocialPlatformsMarker { }
}
