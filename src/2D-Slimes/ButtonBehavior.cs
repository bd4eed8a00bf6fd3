/*
 * When the player enters this trigger, it plays a sound if an AudioSource is attached and marks
 * the button pressed. After that, each frame eases the linked wall toward its start height plus
 * YOffset and sinks the button by its own sprite height, and the button is destroyed about 2.5
 * seconds after the press.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour {

	public Transform WallToOpen;

	public float YOffset;

	private float _wallNewPosY;
	private float _buttonNewPosY;
	private bool _hasBeenPressed;
	private AudioSource _audioSource;

	// Use this for initialization
	void Start () {
		_audioSource = GetComponent<AudioSource> ();
		// Targets are fixed once at Start; e.g. a wall at y 4 with YOffset -3 moves toward y 1.
		_wallNewPosY = WallToOpen.position.y+YOffset;
		_buttonNewPosY = transform.position.y - GetComponent<SpriteRenderer>().bounds.size.y;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (_hasBeenPressed == true) {
				Destroy (this.gameObject, 2.5f);
				WallToOpen.position = Vector2.Lerp(WallToOpen.position, new Vector2(WallToOpen.position.x, _wallNewPosY), 2.5f*Time.deltaTime);
				transform.position = Vector2.Lerp(transform.position, new Vector2(transform.position.x, _buttonNewPosY), 2.5f*Time.deltaTime);
		}

	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Player") {
			if (_audioSource != null) {
				_audioSource.Play ();
			}
			_hasBeenPressed = true;
		}
	}
}
