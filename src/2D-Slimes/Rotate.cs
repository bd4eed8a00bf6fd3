/*
 * Spins the object around its z axis at RotateSpeed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public float RotateSpeed;

	void FixedUpdate () {
		transform.Rotate (new Vector3 (0, 0, RotateSpeed * Time.fixedDeltaTime));
	}
}
