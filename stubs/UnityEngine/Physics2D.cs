// Stand-in for Unity's 2D physics (not Unity's code): no simulation, only what the scripts ask of it.
using System;

namespace UnityEngine {
	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		// The nearest enabled collider whose box (BoxCollider2D.size, else 1x1, at its position) the segment meets.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			Vector2 d = direction.normalized;
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Engine.Active<Collider2D>()) {
				if (!c.enabled) continue;
				Vector2 half = (c is BoxCollider2D box ? box.size : new Vector2(1f, 1f)) / 2f, centre = c.transform.position;
				float enter = 0f, exit = distance;
				float[] o = { origin.x, origin.y }, dir = { d.x, d.y }, lo = { centre.x - half.x, centre.y - half.y }, hi = { centre.x + half.x, centre.y + half.y };
				for (int i = 0; i < 2 && enter <= exit; i++) {
					if (dir[i] == 0f) {
						if (o[i] < lo[i] || o[i] > hi[i]) enter = float.MaxValue;
						continue;
					}
					float a = (lo[i] - o[i]) / dir[i], b = (hi[i] - o[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
				}
				if (enter <= exit && enter < nearest) {
					nearest = enter;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class PolygonCollider2D : Collider2D { }

	public class Collision2D {
		public GameObject gameObject { get; }
		// Host: the physics step's report of what touched.
		public Collision2D(GameObject other) { gameObject = other; }
	}
}
