/*
 * A coroutine started at Start loops forever, spawning a bullet at the muzzle every two seconds
 * while the trigger callbacks report the player in range. When DoLookAt is set, the head turns
 * toward the player each frame, and bullets take the head's rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurretBehavior : MonoBehaviour {

	public Transform TurretMuzzleFlash;
	public Transform TurretHead;
	public Transform BulletPrefab; 
	private Transform _player;
	
	public float _BulletSpeed;

	private bool _playerInRange;
	private float FireRateTimeInSeconds = 2f;

	public bool DoLookAt;

	void Start () {
		_player = FindObjectOfType<PlayerManager>().transform;
		StartCoroutine (TargetAndShoot ());
	}

	void Update () {
		if (DoLookAt) {
			LookAt ();
		}
	}

	void LookAt() {
		Vector3 difference = _player.position - TurretHead.position;
		// Atan2 gives the angle from the +x axis; e.g. a player straight above gives 90 degrees.
		float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
		TurretHead.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Player") {
			_playerInRange = true;
		}
	}
	void OnTriggerExit2D(Collider2D col) {
		if (col.tag == "Player") {
			_playerInRange = false;
		}
	}

	IEnumerator TargetAndShoot() {
		while (true) {
			yield return new WaitForSeconds (FireRateTimeInSeconds);
			if (_playerInRange) {
				Instantiate (BulletPrefab, TurretMuzzleFlash.position, TurretHead.rotation);
			}
		}
	}
}
