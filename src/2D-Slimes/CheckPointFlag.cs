/*
 * Raises a flag when the player enters the trigger. The target is fixed at Start as the flag's
 * position plus FlagOffset, and the flag eases toward it for three seconds before a coroutine
 * stops the motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckPointFlag : MonoBehaviour {
	private bool _doRaiseFlag;

	public Transform Flag;
	public Vector3 FlagOffset;
	private Vector3 NewFlagPosition;

	void Start () {
		NewFlagPosition = Flag.position + FlagOffset;
	}

	void Update () {
		if (_doRaiseFlag == true) {
			Flag.position = Vector3.Lerp (Flag.position, NewFlagPosition, 1.5f * Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Player") {
			_doRaiseFlag = true;
			StartCoroutine (StopFlag ());
		}
	}

	IEnumerator StopFlag() {
		yield return new WaitForSeconds (3f);
		_doRaiseFlag = false;
	}
}
