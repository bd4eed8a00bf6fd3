// Stand-in for Unity's host part (not Unity's code): the frame loop that calls the scripts, as Unity does.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<GameObject, float>> doomed = new List<KeyValuePair<GameObject, float>>();
		internal static int frameCount;

		// One frame of the given length: Start, FixedUpdate (not while paused), Update, coroutines, timed Destroys.
		public static void Frame(float seconds) {
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (MonoBehaviour b in Running().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs once per frame here whatever the frame length, unlike Unity, which
			// runs it in fixedDeltaTime steps, zero or more times a frame.
			if (Time.timeScale != 0) foreach (MonoBehaviour b in Running().Where(b => b.started)) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Running().Where(b => b.started)) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner.destroyed || (c.Ready && !c.Step())) coroutines.Remove(c);
			foreach (KeyValuePair<GameObject, float> d in doomed.ToList())
				if (Time.time >= d.Value - 1e-4f) Destroy(d.Key, 0f);
			Input.EndFrame();
		}

		// Clears the scene and every setting the engine keeps, between runs.
		public static void Reset() {
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Input.Clear();
			Physics2D.gravity = new Vector2(0f, -9.81f);
			AudioListener.volume = 1f;
			SceneManagement.SceneManager.active = default(SceneManagement.Scene);
		}

		internal static IEnumerable<T> Active<T>() {
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();
		}

		static List<MonoBehaviour> Running() {
			return Active<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();
		}

		/// <summary>
		/// With t of zero the object leaves the scene at once here, unlike Unity, which delays the
		/// destruction until after the current Update loop.
		/// </summary>
		internal static void Destroy(GameObject go, float t) {
			if (t > 0f) {
				doomed.Add(new KeyValuePair<GameObject, float>(go, Time.time + t));
				return;
			}
			go.isDestroyed = true;
			objects.Remove(go);
			doomed.RemoveAll(d => d.Key == go);
		}

		// Calls a script's message by name, public or private, with the value where it takes one.
		internal static void Call(object target, string method, object value = null) {
			for (System.Type t = target.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length > 1 || (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(value))) continue;
					try {
						m.Invoke(target, ps.Length == 0 ? null : new[] { value });
					} catch (TargetInvocationException e) {
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1f;
	}
}
