/*
 * Fills the level select screen from PlayerPrefs and slides two level panels. Start seeds missing
 * record keys, shows each of the eight levels' best time and holder, and stores the panels'
 * positions as their targets. Update moves each panel toward its target. A switch swaps the
 * targets, so the panels trade places.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {

	bool _ChapterTwo;
	public Text[] LvlHighScoreText;
	public Text[] LevelL_NameText;

	[Header("Levels 1 to 4 and 5 to 8")]
	public RectTransform Levels1_4;
	public RectTransform Levels5_8;

	Vector2 Levels1_4ActualPos;
	Vector2 Levels5_8ActualPos;

	bool _canPressButton;

	void Start () {
		CheckIfChapterTwo ();
		SetHighScore ();
		SetRecordName ();
		Levels1_4ActualPos = Levels1_4.position;
		Levels5_8ActualPos = Levels5_8.position;
		_canPressButton = true;

		//Time scale reset
		if (Time.timeScale == 0)
			Time.timeScale = 1;
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Space))
			SwitchDisplayLevels ();

		// Moves at up to 1000 units per second.
		Levels1_4.position = Vector2.MoveTowards (Levels1_4.position, Levels1_4ActualPos, 1000 * Time.deltaTime);
		Levels5_8.position = Vector2.MoveTowards (Levels5_8.position, Levels5_8ActualPos, 1000 * Time.deltaTime);
	}
		
	public void LoadLevel(int _levelIndex){
		if (_levelIndex >= 6)
			SceneManager.LoadScene (_levelIndex);
		else if (_levelIndex <= 5)
			SceneManager.LoadScene (_levelIndex);
	}

	void SetHighScore(){
		// Reads keys Level1 to Level8, so the text arrays need at least eight entries. A missing
		// key is seeded with 999, the no-record value, and its text is left unchanged this time. A
		// stored 999 shows as None.
		for (int x = 0; x < 8; x++) {
			if (!PlayerPrefs.HasKey ("Level" + (x + 1)))
				PlayerPrefs.SetFloat ("Level" + (x + 1), 999);
			else {
				float _score = PlayerPrefs.GetFloat ("Level" + (x + 1));
				LvlHighScoreText [x].text = "Record Time: " + _score.ToString ("0.#");
				if (_score == 999)
					LvlHighScoreText [x].text = "Record Time: None";
			}
		}
	}

	void SetRecordName(){

		for(int x = 0; x < 8; x++){
		// A missing holder is seeded as "None" before the text is filled.
		if (!PlayerPrefs.HasKey ("Level" + (x + 1) + "L_Name")) {
				PlayerPrefs.SetString ("Level" + (x + 1) + "L_Name", "None");
		}
			LevelL_NameText [x].text = "Record holder: " + PlayerPrefs.GetString ("Level" + (x + 1) + "L_Name");
		}
	}

	void CheckIfChapterTwo(){
		// A missing flag is stored as 0, and _ChapterTwo keeps its default of false.
		if (PlayerPrefs.HasKey ("_ChapterTwoUnlocked")) {
			if (PlayerPrefs.GetInt ("_ChapterTwoUnlocked") == 0) {
				_ChapterTwo = false;
			} else {
				_ChapterTwo = true;
			}
		} else
			PlayerPrefs.SetInt ("_ChapterTwoUnlocked", 0);
	}

	/// <summary>
	/// Switches the display levels.
	/// </summary>
	public void SwitchDisplayLevels(){
		if (_canPressButton) {
			// Each target takes the other panel's current position. The one-second lock blocks
			// another swap while the panels slide.
			Levels1_4ActualPos = Levels5_8.position;
			Levels5_8ActualPos = Levels1_4.position;
			_canPressButton = false;
			StartCoroutine (EnableSwitchLevelsButton ());
		}
	}

	IEnumerator EnableSwitchLevelsButton(){
		yield return new WaitForSeconds (1);
		_canPressButton = true;
	}

}
