// Stand-in for Unity's rendering and audio (not Unity's code): state only, nothing drawn or heard.
using System.Linq;

namespace UnityEngine {
	public class Sprite : Object { }

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
		public bool flipY;
		public Vector2 size = new Vector2(1f, 1f);
		public Bounds bounds { get { return new Bounds { size = size }; } }
	}

	public class TrailRenderer : Renderer { }

	public class Camera : Behaviour {
		public Color backgroundColor;
		public static Camera main { get { return Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying stays true once Play is called, unlike Unity, where it turns false when
		/// playback stops.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}
}
