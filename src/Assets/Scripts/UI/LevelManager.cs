/*
 * Runs one level's timer, finish and pause. FixedUpdate shows the elapsed time until the player
 * enters this object's trigger. That entry freezes the player, fixes the final time and checks and
 * stores a record. After 1.75 s it fades in the win text, fades the music out and lets Space load
 * the next level. Escape or joystick button 9 toggles pause through Time.timeScale at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	///Flags
	public bool _FadeInWinUI;
	public bool LevelCompleted;
	bool _lastLevel, _canProceed;

	[Header("Time")]
	float _timePassed, _finalTimePassed;

	[Header("GameObjects")]
	public Transform Flag;
	Vector3 NewFlagPosition;

	[Header("UI Elements")]
	public Text WinText;
	public Text WinText_2;
	public Text TimePassedText;
	public Text RecordText;
	public Button ReturnButton;
	public Image PausePanel;



	[Header("BGM Audio Source")]
	public AudioSource BG_AudioSource;

	// Use this for initialization
	void Start () {
		// Build index 9 is treated as the final level, so Space does not advance from it.
		if(SceneManager.GetActiveScene().buildIndex == 9)
			_lastLevel = true;
		else
			_lastLevel = false;

		//Reset time's scale
		if (Time.timeScale == 0)
			Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {

		if (LevelCompleted) {

			// Each frame covers 2.5 * deltaTime of the remaining gap, about 4% at 60 fps, so the
			// flag eases toward its raised spot.
			Flag.position = Vector3.Lerp (Flag.position, NewFlagPosition, 2.5f * Time.deltaTime);

			WinText.enabled = true;

			if (Input.GetKeyDown (KeyCode.Return))
				SceneManager.LoadScene ("LevelSelect");
			// _canProceed turns true only after the EnableUI delay.
			if (Input.GetKeyDown (KeyCode.Space) && _canProceed && !_lastLevel) {

				SceneManager.LoadScene (Application.loadedLevel + 1);

			}
		}
		if (_FadeInWinUI) {

			WinText.color = Color.Lerp (WinText.color, Color.white, 1.75f * Time.deltaTime);
			WinText_2.color = Color.Lerp (WinText_2.color, Color.white, 1.75f * Time.deltaTime);
			RecordText.color = Color.Lerp (RecordText.color, Color.white, 1.75f * Time.deltaTime);
			BG_AudioSource.volume = Mathf.Lerp (BG_AudioSource.volume, 0, 2.25f * Time.deltaTime);
		}

		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Joystick1Button9)) {
			// Only a scale of exactly 1 pauses. Any other scale, including 0, resumes at 1.
			if (Time.timeScale == 1) {
				ReturnButton.gameObject.SetActive (true);
				PausePanel.gameObject.SetActive (true);
				Time.timeScale = 0;
			} else {
				ReturnButton.gameObject.SetActive (false);
				PausePanel.gameObject.SetActive (false);
				Time.timeScale = 1;
			}
		}
	}

	void FixedUpdate(){
		if (!LevelCompleted) {
			// timeSinceLevelLoad is scaled time, so time spent paused is not counted. The "0.#"
			// format shows 12.34 as 12.3 and 12.0 as 12.
			_timePassed = Time.timeSinceLevelLoad;
				TimePassedText.text = "Time: " + _timePassed.ToString ("0.#");
		}
	}
		
	public void LoadSelectLevel(){
		SceneManager.LoadScene ("LevelSelect");
	}

	public void LoadMenu(){
		SceneManager.LoadScene ("Menu");
	}

	void SetHighScore(){
		// Records are keyed by the LevelManager GameObject's name. An unset key reads 0, which no
		// time can beat. A better time is stored only when a display name other than Guest is set.
		// In that case the holder is also saved under the key plus "L_Name", matching what the
		// level select screen reads, and the time is uploaded.
		if (_finalTimePassed < PlayerPrefs.GetFloat (FindObjectOfType<LevelManager> ().name)) {
			if (PlayerPrefs.GetString ("L_Name") != string.Empty && PlayerPrefs.GetString ("L_Name") != "Guest") {
				PlayerPrefs.SetFloat (FindObjectOfType<LevelManager> ().name, _finalTimePassed);
				RecordText.text = "New record set!";

				PlayerPrefs.SetString (FindObjectOfType<LevelManager> ().name + "L_Name", PlayerPrefs.GetString ("L_Name"));
				FindObjectOfType<LevelLeaderboardInteract> ().UploadRecordTime (PlayerPrefs.GetString ("L_Name"), _finalTimePassed);
			} else
				RecordText.text = "Record set, but no name set!";

		} else {
			RecordText.text = "No new records set!";
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Player") {
			col.GetComponent<PlayerMove> ().enabled = false;
			col.GetComponent<PlayerCollision> ().enabled = false;
			col.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;

			NewFlagPosition = Flag.position + Vector3.up * 1.65f;

			// Disabling this collider stops a second entry from running the finish again.
			GetComponent<BoxCollider2D> ().enabled = false;

			FindObjectOfType<FadeInVignette> ().FadeOut = false;
			FindObjectOfType<FadeInVignette> ().FadeIn = true;
			GetComponent<AudioSource> ().Play ();

			// Copies the last timer value, which FixedUpdate stops updating once LevelCompleted is
			// true.
			_finalTimePassed = _timePassed;
			TimePassedText.text = "Time: " + _finalTimePassed.ToString ("0.#");
			SetHighScore ();
			LevelCompleted = true;
			StartCoroutine (EnableUI ());
		}
	}

	IEnumerator EnableUI(){
		yield return new WaitForSeconds (1.75f);
		_FadeInWinUI = true;
		_canProceed = true;

	}
}
