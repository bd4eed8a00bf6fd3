// Stand-in for Unity's Transform (not Unity's code): a translation-only hierarchy with a turn about z.
namespace UnityEngine {
	public class Transform : Component {
		Vector3 local;
		Transform _parent;
		float angle;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position {
			get { return _parent == null ? local : _parent.position + local; }
			set { local = _parent == null ? value : value - _parent.position; }
		}
		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Quaternion rotation { get { return Quaternion.AngleAxis(angle, Vector3.forward); } set { angle = value.z; } }
		/// <summary>
		/// Only z is kept, so x and y turns are ignored; Unity's eulerAngles setter applies all
		/// three.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { angle = value.z; } }

		// The world position stays, as in Unity.
		public void SetParent(Transform p) {
			Vector3 world = position;
			_parent = p;
			position = world;
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulers) { angle += eulers.z; }
	}

	public class RectTransform : Transform { }
}
