/*
 * Fades a text in after the player enters the trigger and fades it out once any collider leaves,
 * destroying both the text and this trigger 2.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeTextOnEnter : MonoBehaviour {

	public Text TextToDisplay;
	private bool _displayText, _fadeText;

	void Update () {
		if (_displayText == true && _fadeText == false) {
			TextToDisplay.color = Color.Lerp (TextToDisplay.color, Color.white, 2.5f*Time.deltaTime); 
		}
		// Once fading has started, this branch replaces the fade-in, but only if the player
		// entered first.
		if (_displayText == true && _fadeText == true) {
			TextToDisplay.color = Color.Lerp (TextToDisplay.color, Color.clear, 2.5f*Time.deltaTime); 
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Player") {
			_displayText = true;
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		_fadeText = true;
		StartCoroutine (RemoveMe ());
	}

	IEnumerator RemoveMe() {
		yield return new WaitForSeconds (2.5f);
		Destroy (TextToDisplay.gameObject);
		Destroy (this.gameObject);
	}
}
