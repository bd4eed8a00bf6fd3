/*
 * A collision with the player starts the cart moving right at SPEED units per second and parents
 * the player to it so they ride along. Touching a CartStopPoint halts it.
 */
using UnityEngine;

public class CartBehavior : MonoBehaviour {

	private bool _move; // bool to control if cart should move
	public float SPEED = 5.5f;

	void FixedUpdate () {
		if (_move) {
			transform.Translate (Vector3.right * SPEED * Time.deltaTime);
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.tag == "Player") {
			_move = true;

			col.gameObject.transform.parent = transform; // Weird fix
		}

		if (col.gameObject.tag == "CartStopPoint") {
			_move = false;
		}
	}

	void OnCollisionExit2D(Collision2D col) {
		if (col.gameObject.tag == "Player") {
			col.gameObject.transform.parent = null;// Weird fix
		}
	}
}
