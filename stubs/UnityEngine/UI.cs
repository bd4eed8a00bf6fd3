// Stand-in for Unity's UI (not Unity's code): the state the scripts read and write, nothing drawn.
namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class InputField : Behaviour {
		public string text = "";
	}
}
