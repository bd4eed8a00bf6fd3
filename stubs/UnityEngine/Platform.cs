// Stand-in for Unity's input, saved preferences, application and scene loading (not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public enum KeyCode { Space, Return, Escape, LeftShift, RightShift, UpArrow, W, M, R, Joystick1Button1, Joystick1Button5, Joystick1Button9 }

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return Math.Sign(GetAxis(axisName)); }

		// Host: the player's hands. A press is down for the next frame and held until released.
		public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { held.Clear(); down.Clear(); axes.Clear(); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application {
		public static int targetFrameRate;
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
		// Host: the last URL asked for; no browser is opened.
		public static string openedURL { get; private set; }
		public static void OpenURL(string url) {
			Console.WriteLine("Open URL: " + url);
			openedURL = url;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	// No scene files exist: loading makes the scene active and restarts the level's clock.
	public static class SceneManager {
		// Host: the scene names in build order (Unity's Build Settings).
		public static string[] scenesInBuild = new string[0];
		internal static Scene active;

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(int sceneBuildIndex) { Load(scenesInBuild[sceneBuildIndex], sceneBuildIndex); }
		public static void LoadScene(string sceneName) { Load(sceneName, Array.IndexOf(scenesInBuild, sceneName)); }

		static void Load(string sceneName, int buildIndex) {
			active = new Scene { name = sceneName, buildIndex = buildIndex };
			Time.timeSinceLevelLoad = 0f;
		}
	}
}
