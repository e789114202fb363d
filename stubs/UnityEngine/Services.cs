// Stand-in for the Unity engine's services: time, random numbers, the log, preferences (kept in memory), the application and resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>
		/// From min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max) { return min >= max ? min : source.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
		public static float value { get { return (float)source.NextDouble(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object value) ? (string)value : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object value) ? (int)value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		Android,
		LinuxPlayer,
	}

	public static class Application
	{
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// A folder of the stand-in, beside its assembly.
		/// </summary>
		public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "persistentData"); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		/// <summary>
		/// The project's assets are not here: every path loads a blank placeholder, outside the scene.
		/// </summary>
		public static Object Load(string path)
		{
			if (!assets.TryGetValue(path, out GameObject asset))
			{
				asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
				asset.isPlaceholder = true;
				assets[path] = asset;
			}
			return asset;
		}
	}
}
