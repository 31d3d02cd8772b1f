// Stand-in for the game engine (UnityEngine): Time (a simulated clock that EngineHost.RunFrame advances), Application,
// PlayerPrefs (kept in memory), Debug (to the console), Resources (no assets), Input (no touches), SystemInfo, TextAsset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal const double frameDelta = 1.0 / 60.0;
		internal static double now, fixedNow;
		internal static double Now => Engine.inFixed ? fixedNow : now;

		/// <summary>Seconds of game time at this frame (at this fixed step inside FixedUpdate).</summary>
		public static float time => (float)Now;
		/// <summary>Seconds the last frame took (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime => Engine.inFixed ? fixedDeltaTime : (float)frameDelta;
		public static float realtimeSinceStartup => (float)now;
		public static float fixedDeltaTime => 0.02f;
		public static float fixedTime => (float)fixedNow;
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The index of the loaded level in the order the host registered its scenes; -1 if not registered.</summary>
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>At the end of this frame (at once outside a frame): destroys every object not kept by DontDestroyOnLoad,
		/// then runs the builder the host registered for that scene, if any.</summary>
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);
		public static void Quit() => Console.WriteLine("[Application] Quit");
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	public static class Resources
	{
		/// <summary>There are no assets here: always null.</summary>
		public static Object Load(string path) => null;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}
	public enum KeyCode { Escape = 27 }
	public static class Input
	{
		/// <summary>No keyboard here: never pressed.</summary>
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>No screen here: never a touch.</summary>
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Stand-in device";
		public static string graphicsDeviceName => "Null Device";
	}

	/// <summary>A text asset made from a file's bytes.</summary>
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes => data;
		public string text => new System.IO.StreamReader(new System.IO.MemoryStream(data), true).ReadToEnd();
	}
}
