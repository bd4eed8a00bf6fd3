/*
 * Owns the player's death, respawn and sound effects. Start records the first spawn point and
 * caches components. Die hides and freezes the player, and a one-second coroutine restores it at
 * the last saved spawn point. PlayerCollision calls Die and SetSpawnPoint, while PlayerMove calls
 * Jumped and GravityShifted. All three sounds share one AudioSource, so a new clip cuts off the
 * one that is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour {

	[Header("Player Prefab")]
	public Transform DeathParticles;

	public bool IsDead;
	Vector2 _spawnPos;
	SpriteRenderer _Spre;
	PlayerMove _playerMove;
	TrailRenderer _trlRndr;

	//Sound Effects .mp3/.ogg
	[Header("Sound Effects")]
	public AudioClip JumpSound;
	public AudioClip DeathSound;
	public AudioClip GravitySound;

	AudioSource _audioSource;
	Rigidbody2D _rb;

	public Sprite[] PlayerSprites;

	// Use this for initialization
	void Start () {
		_spawnPos = transform.position;


		_Spre = GetComponent<SpriteRenderer> ();
		_trlRndr = GetComponent<TrailRenderer> ();
		_playerMove = GetComponent<PlayerMove> ();
		_audioSource = GetComponent<AudioSource> ();
		_rb = GetComponent<Rigidbody2D> ();

		// A missing key reads as 0. The stored index must lie inside PlayerSprites.
		_Spre.sprite = PlayerSprites [PlayerPrefs.GetInt ("player_SpriteIndex")];

		//Fade the vignette out upon every death/scene switching
		FindObjectOfType<FadeInVignette> ().FadeIn = false;
		// Runs on every scene load, including the reload PlayerMove's R key triggers.
		FindObjectOfType<FadeInVignette> ().FadeOut = true;

	}

	public void Die(){
		// The IsDead guard keeps further hazard contacts during the one-second wait from spawning
		// extra particles and respawn coroutines.
		if (!IsDead) {

			IsDead = true;

			Camera.main.GetComponent<CameraFollow> ().Target = null;
			_Spre.enabled = false;
			_trlRndr.enabled = false;

			_playerMove.enabled = false;
			// Pitch ends up between 0.67 and 1.33, so repeated sounds vary.
			float pitch = Random.Range (-0.33f, 0.33f);

			_audioSource.pitch = 1 + pitch;
			_audioSource.clip = DeathSound;
			_audioSource.Play ();
			_rb.velocity = Vector2.zero;
			SpawnDeathParticles ();
			StartCoroutine (Respawn ());
		}
	}

	IEnumerator Respawn(){
		yield return new WaitForSeconds (1f);
		IsDead = false;
		// Gravity is the global physics setting, so an upward gravity is turned back downward
		// before the player reappears.
		if (Physics2D.gravity.y > 0) {
			Physics2D.gravity *= -1;
		}
		Camera.main.GetComponent<CameraFollow> ().Target = transform;
		_Spre.enabled = true;
		_trlRndr.enabled = true;

		_playerMove.enabled = true;
		// Clears the 180-degree turn that PlayerMove applies under flipped gravity.
		transform.eulerAngles = Vector3.zero;
		transform.position = _spawnPos;
	}

	public void SpawnDeathParticles(){
		Transform _DeathObject = Instantiate (DeathParticles, transform.position, Quaternion.identity);
		// The particle object is removed after 3 seconds.
		Destroy (_DeathObject.gameObject, 3f);
	}

	public void SetSpawnPoint(Vector2 _currPos){
		_spawnPos = _currPos;
	}

	public void Jumped(){
		float pitch = Random.Range (-0.33f, 0.33f);

		_audioSource.pitch = 1 + pitch;
		_audioSource.clip = JumpSound;
		_audioSource.Play ();
	}

	public void GravityShifted(){
		float pitch = Random.Range (-0.33f, 0.33f);

		_audioSource.pitch = 1 + pitch;
		_audioSource.clip = GravitySound;
		_audioSource.Play ();

	}
}
