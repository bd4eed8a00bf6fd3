/*
 * Handles the main menu. It seeds the default character index and display name in PlayerPrefs and
 * shows the chosen character's button and the current name. It also handles mute, clearing saved
 * data, scene changes and setting the display name. Return or the name button stores a typed name,
 * while some inputs instead start a coroutine that sends two leaderboard requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	private const string WebURL = "http://dreamlo.com/lb/";
	public string PrivateCode = "YOUR_DREAMLO_PRIVATE_CODE";

	[Header("_Name Input field")]
	public InputField L_Name_Input_Field;
	public Text CurrentNameText;

	[Header("Mute Button")]
	public Button MuteButton;
	public Sprite MuteButtonImage;
	public Sprite NotMuteButtonImage;

	[Header("Character selection Buttons")]
	public Button SpriteZeroButton;
	public Button SpriteOneButton;
	public Button SpriteTwoButton;

	[Header("Clear Frame object")]
	public RectTransform ConfirmClearFrame;

	AudioSource _audioSource;

	// Use this for initialization
	void Start () {
		
		_audioSource = GetComponent<AudioSource> ();
		CreatePlayerPref ();
			

		//Selected sprite index display
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 0)
			SpriteZeroButton.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 1)
			SpriteOneButton.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 2)
			SpriteTwoButton.gameObject.SetActive (true);

		if (!PlayerPrefs.HasKey ("L_Name"))
			PlayerPrefs.SetString ("L_Name", "Guest");
		
		CurrentNameText.text = "Current display name: " + PlayerPrefs.GetString ("L_Name");

		//Resets the scale
		if (Time.timeScale == 0)
			Time.timeScale = 1;

		// The mute sprite shows a volume of exactly 1 versus anything else.
		if (AudioListener.volume == 1)
			MuteButton.image.sprite = NotMuteButtonImage;
		else
			MuteButton.image.sprite = MuteButtonImage;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Return))
			SetL_Name ();

	}

	public void ClearLocalHighscores(){
		// DeleteAll removes every saved key, including records, record holders, the chapter flag
		// and the character choice. That is why the name and character index are seeded again
		// right after.
		PlayerPrefs.DeleteAll ();
		CurrentNameText.text = "Current display name: Guest";
		PlayerPrefs.SetString ("L_Name", "Guest");
		CreatePlayerPref ();
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 0)
			SpriteZeroButton.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 1)
			SpriteOneButton.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt ("player_SpriteIndex") == 2)
			SpriteTwoButton.gameObject.SetActive (true);	
		ConfirmClearFrame.gameObject.SetActive (false);
	}

	public void SetL_Name(){
		// An empty field, or one equal to the fixed comparison string, is not saved. The
		// leaderboard coroutine runs instead.
		if (L_Name_Input_Field.text != "YOUR_SECRET_CODE" && L_Name_Input_Field.text != string.Empty) {
			PlayerPrefs.SetString ("L_Name", L_Name_Input_Field.text);
			CurrentNameText.text = "Current display name: " + PlayerPrefs.GetString ("L_Name");
		} else
			StartCoroutine (SignalSecretDatabase ());
	}

	public void ToggleMute(){
		// Acts only at a volume of exactly 1 or 0. PlayerMove's M key toggles the same global
		// volume.
		if (AudioListener.volume == 1) {
			AudioListener.volume = 0;
			MuteButton.image.sprite = MuteButtonImage;
		} else if (AudioListener.volume == 0) {
			AudioListener.volume = 1;
			MuteButton.image.sprite = NotMuteButtonImage;
		}
	}

	public void LoadLeaderboard(){
		SceneManager.LoadScene ("Leaderboard");
	}

	public void LoadCselect(){
		SceneManager.LoadScene ("CharacterSelect");
	}

	public void LoadCredits(){
		SceneManager.LoadScene ("Credits");
	}

	void CreatePlayerPref(){
		if (!PlayerPrefs.HasKey ("player_SpriteIndex"))
			PlayerPrefs.SetInt ("player_SpriteIndex", 1);
	}

	public void ToggleClearConfirmFrame(bool _value){
		ConfirmClearFrame.gameObject.SetActive (_value);
	}

	IEnumerator SignalSecretDatabase(){
		// Deletes the leaderboard entry for the stored name and waits for that request to finish.
		// It then adds the name back with a score of 0.
		WWW deleteOldScore = new WWW(WebURL + PrivateCode + "/delete/" + WWW.EscapeURL(PlayerPrefs.GetString("L_Name")));
		yield return deleteOldScore;
		WWW www = new WWW(WebURL + PrivateCode + "/add/" + WWW.EscapeURL(PlayerPrefs.GetString("L_Name")) + "/" + 0);
		yield return www;
	}
}
