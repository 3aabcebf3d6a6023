// Stand-in for the Unity engine (UnityEngine): Time, Random, PlayerPrefs, Debug, Application, Input, Screen, attributes, enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Time advanced by Host.Step: deltaTime is the frame's dt times timeScale.</summary>
	public static class Time
	{
		static float s_deltaTime, s_unscaledDeltaTime, s_time, s_unscaledTime, s_realtime;
		internal static float s_timeSinceLevelLoad;
		static int s_frameCount;

		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float time { get { return s_time; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static float timeSinceLevelLoad { get { return s_timeSinceLevelLoad; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			s_unscaledDeltaTime = dt;
			s_deltaTime = dt * timeScale;
			s_time += s_deltaTime;
			s_unscaledTime += dt;
			s_realtime += dt;
			s_timeSinceLevelLoad += s_deltaTime;
			s_frameCount++;
		}

		internal static void Reset()
		{
			s_deltaTime = s_unscaledDeltaTime = s_time = s_unscaledTime = s_realtime = s_timeSinceLevelLoad = 0f;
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
		public static float value { get { return (float)s_rng.NextDouble(); } }
	}

	/// <summary>Kept in memory; Host.Reset clears them.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save() { }
	}

	/// <summary>Writes to standard error; errors and exceptions are also kept in Host.Errors.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message)
		{
			Host.Errors.Add(Convert.ToString(message));
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			Host.Errors.Add(exception.ToString());
			Console.Error.WriteLine("Exception: " + exception);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
		WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, WP8Player = 21, TizenPlayer = 23
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>Android unless a test sets another.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static string identifier { get; set; } = "com.example.game";
		public static string loadedLevelName { get { return Engine.s_currentScene; } }

		/// <summary>At the end of the frame: drops the objects not kept, then builds the scene registered under that name.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		/// <summary>As LoadLevel; allowSceneActivation = false holds the switch (progress 0.9); isDone after it.</summary>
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
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool anyKey { get { return s_down.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }

		internal static void NextFrame()
		{
			s_up.Clear();
			s_up.UnionWith(s_down);
			s_down.Clear();
			s_down.UnionWith(s_pending);
			s_pending.Clear();
		}

		internal static void Reset()
		{
			s_pending.Clear();
			s_down.Clear();
			s_up.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	// ---- attributes ----

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
	public sealed class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>AddComponent adds the required components first when missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}

namespace UnityEngine.UI
{
}
