/*
 * Eases the camera background toward a target color each physics step. The target starts as the
 * current background, so nothing changes until ChangeTargetColor sets a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraColorAnimation : MonoBehaviour {

	private Color TargetColor; 
	private Camera _camera;

	// Use this for initialization
	void Start () {
		_camera = GetComponent<Camera> ();
		TargetColor = _camera.backgroundColor;
	}

	void FixedUpdate() {
		_camera.backgroundColor = Color.Lerp(_camera.backgroundColor, TargetColor, 1.5f*Time.deltaTime);	
	}
		
	public void ChangeTargetColor(Color _newCameraColor) {
		TargetColor = _newCameraColor;
	}
}
