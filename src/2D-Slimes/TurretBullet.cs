/*
 * Flies along its own right axis at 15 units per second and is destroyed on touching anything
 * except the player or the turret zone.
 */
using UnityEngine;

public class TurretBullet : MonoBehaviour {

	private Rigidbody2D _rb;
	private float BulletSpeed = 15;

	// Use this for initialization
	void Start () {
		_rb = GetComponent<Rigidbody2D> ();
	}

	void FixedUpdate() {
		this.transform.Translate(Vector2.right*BulletSpeed*Time.deltaTime);	
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag != "Player" && col.tag != "TurretActiveZone") {
			Destroy (this.gameObject);
		}
	}
}
