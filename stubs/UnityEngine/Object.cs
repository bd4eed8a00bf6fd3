// Stand-in for Unity's engine (not Unity's code): objects, game objects and components as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool destroyed { get { return false; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aGone = ReferenceEquals(a, null) || a.destroyed, bGone = ReferenceEquals(b, null) || b.destroyed;
			return ReferenceEquals(a, b) || (aGone && bGone);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0f) {
			// Destroying a component removes its whole game object here, unlike Unity, which
			// removes only that component.
			Engine.Destroy(obj as GameObject ?? ((Component)obj).gameObject, t);
		}

		// A prefab is kept in the scene as an inactive object; its copies are active.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components.Clear();
			foreach (Component c in source.components) {
				// Each component is copied field by field, so a field that points at the source's
				// own components still points there, unlike Unity, which remaps such references
				// into the copy.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				if (clone is MonoBehaviour b) b.started = false;
			}
			copy.transform = (Transform)copy.components[0];
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "Awake");
			return original is GameObject ? copy as T : (T)(Object)copy.components.First(c => c.GetType() == original.GetType());
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.Active<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isDestroyed;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }
		internal override bool destroyed { get { return isDestroyed; } }

		// Host: a new object is placed in the running scene.
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// Host: as in the Inspector; a UI component turns the Transform into a RectTransform.
		public T AddComponent<T>() where T : Component, new() {
			if ((typeof(T).Namespace == "UnityEngine.UI" || typeof(T) == typeof(RectTransform)) && !(transform is RectTransform)) {
				transform = new RectTransform { gameObject = this };
				components[0] = transform;
			}
			if (typeof(T) == typeof(RectTransform)) return (T)(Component)transform;
			T c = new T { gameObject = this };
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}

		// Unity's own messages (physics callbacks among them) reach every script on the object.
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool destroyed { get { return gameObject.isDestroyed; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			if (c.Step()) Engine.coroutines.Add(c);
			return c;
		}

		public static void print(object message) { Console.WriteLine(message); }
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		int frame;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Step() {
			if (!routine.MoveNext()) return false;
			frame = Engine.frameCount;
			resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		// null and a finished WWW wait for the next frame, WaitForSeconds for its scaled time.
		internal bool Ready { get { return Engine.frameCount > frame && Time.time >= resumeAt - 1e-4f; } }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}
