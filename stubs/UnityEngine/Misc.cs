// Stand-in for the Unity engine (UnityEngine): Time, Random, PlayerPrefs, Debug, Application, Input, Screen, attributes, enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Time advanced by Host.Step: deltaTime is the frame's dt times timeScale.</summary>
	public static class Time
	{
		static float s_deltaTime, s_unscaledDeltaTime, s_time;
		internal static float s_timeSinceLevelLoad;
		static int s_frameCount;

		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float time { get { return s_time; } }
		public static float timeSinceLevelLoad { get { return s_timeSinceLevelLoad; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			s_unscaledDeltaTime = dt;
			s_deltaTime = dt * timeScale;
			s_time += s_deltaTime;
			s_timeSinceLevelLoad += s_deltaTime;
			s_frameCount++;
		}

		internal static void Reset()
		{
			s_deltaTime = s_unscaledDeltaTime = s_time = s_timeSinceLevelLoad = 0f;
			s_frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Random
	{
		static System.Random s_rng = new System.Random();

		/// <summary>Seeds the generator for a repeatable run.</summary>
		public static void InitState(int seed) { s_rng = new System.Random(seed); }

		/// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		/// <summary>Both ends inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
	}

	/// <summary>Kept in memory; Host.Reset clears them.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
	}

	/// <summary>Writes to standard error; errors and exceptions are also kept in Host.Errors.</summary>
	public static class Debug
	{
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message)
		{
			Host.Errors.Add(Convert.ToString(message));
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception)
		{
			Host.Errors.Add(exception.ToString());
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>Android unless a test sets another.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static string identifier { get; set; } = "com.example.game";

		/// <summary>At the end of the frame: drops the objects not kept, then builds the scene registered under that name.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		/// <summary>As LoadLevel; allowSceneActivation = false holds the switch; isDone after it.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}

		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitRequested = true; }
	}

	/// <summary>1280x720 unless a test sets another size.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>Keys come from Host.PressKey: down (and held) for one frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool anyKey { get { return s_down.Count > 0; } }
		public static Vector3 mousePosition { get; set; }

		internal static void NextFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pending);
			s_pending.Clear();
		}

		internal static void Reset()
		{
			s_pending.Clear();
			s_down.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode { Escape = 27, Space = 32 }

	// ---- attributes ----

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public abstract class PropertyAttribute : Attribute { }
	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height) { }
	}
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
}
