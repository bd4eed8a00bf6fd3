/*
 * Moves the object back and forth between its start position and that position plus the offsets,
 * at Speed units per second.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {
	public float newXoffset;
	public float newYoffset;
	public float Speed;

	private Vector2 _newPos;
	private Vector2 _orgPos;
	private bool _move;

	// Use this for initialization
	void Start () {
		_newPos = new Vector2 (transform.position.x + newXoffset, transform.position.y + newYoffset);
		_orgPos = transform.position;
		_move = true;
	}

	void FixedUpdate () {
		if (_move == true) {
			transform.position = Vector2.MoveTowards (transform.position, _newPos, Speed * Time.deltaTime);
			// MoveTowards lands exactly on the target once within one step of it, so this equality
			// is reached and the direction flips.
			if ((Vector2)transform.position == _newPos) {
				_move = false;
			}
		}
		else {
			transform.position = Vector2.MoveTowards (transform.position, _orgPos, Speed * Time.deltaTime);
			if ((Vector2)transform.position == _orgPos) {
				_move = true;
			}
		}
	}
}
