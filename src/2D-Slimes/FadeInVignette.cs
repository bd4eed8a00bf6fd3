/*
 * Each frame, fades an image toward opaque black or toward transparent, depending on which flag is
 * set. Each fade clears the other flag, so if both are set, FadeIn wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInVignette : MonoBehaviour {
	
	public Image PanelToFade;
	public bool FadeIn;
	public bool FadeOut;

	private float _fadeSpeed = 1.5f;

	// Update is called once per frame
	void Update () {
		if (FadeIn == true) {
			DoFadeIn ();
		}
		if (FadeOut == true) {
			DoFadeOut ();
		}
	}

	public void DoFadeIn() {
		FadeOut = false;
		PanelToFade.color = Color.Lerp (PanelToFade.color, Color.black, _fadeSpeed * Time.deltaTime);
	}

	void DoFadeOut() {
		FadeIn = false;
		PanelToFade.color = Color.Lerp (PanelToFade.color, Color.clear, _fadeSpeed * Time.deltaTime);
	}
}
