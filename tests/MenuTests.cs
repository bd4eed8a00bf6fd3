/*
 * Checks the menu's name entry, board upload, mute, reset and start-up display, and the scene
 * loads of several scripts. It also checks the level select's record texts, page swap and level
 * loads. Buttons and frames that begin hidden come from Hidden, and prefs are set before the first
 * frame so that Start reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest {
	readonly MenuManager menu;

	public MenuTests() {
		menu = Add<MenuManager>("MenuManager");
		menu.L_Name_Input_Field = Add<InputField>("NameField");
		menu.CurrentNameText = Add<Text>("CurrentName");
		menu.MuteButton = new GameObject("Mute").AddComponent<Button>();
		menu.MuteButton.gameObject.AddComponent<Image>();
		menu.MuteButtonImage = new Sprite();
		menu.NotMuteButtonImage = new Sprite();
		menu.SpriteZeroButton = Hidden<Button>("SpriteZero");
		menu.SpriteOneButton = Hidden<Button>("SpriteOne");
		menu.SpriteTwoButton = Hidden<Button>("SpriteTwo");
		menu.ConfirmClearFrame = Hidden<RectTransform>("ConfirmClearFrame");
	}

	/// <summary>
	/// Adds the component and deactivates its object, as a button or frame hidden in the Inspector
	/// would be.
	/// </summary>
	static T Hidden<T>(string name) where T : Component, new() {
		T c = Add<T>(name);
		c.gameObject.SetActive(false);
		return c;
	}

	[Fact]
	public void FirstStartShowsGuestAndReturnSavesTheTypedName() {
		Engine.Frame(0.1f);
		// With no L_Name saved, the name shown is Guest.
		Assert.Equal("Current display name: Guest", menu.CurrentNameText.text);

		menu.L_Name_Input_Field.text = "Ada";
		// Return is down for the next frame only, and that frame is expected to save the typed
		// name.
		Input.Press(KeyCode.Return);
		Engine.Frame(0.1f);
		Assert.Equal("Ada", PlayerPrefs.GetString("L_Name"));
		Assert.Equal("Current display name: Ada", menu.CurrentNameText.text);
	}

	[Fact]
	public void AnEmptyNameFieldSendsTheCurrentNameWithZeroToTheBoard() {
		PlayerPrefs.SetString("L_Name", "Ada");
		// This seeds the menu board with Ada at 7 directly. The server keeps one score per name,
		// so the expected single line Ada|0 shows that the empty field's send replaced it.
		new WWW("http://dreamlo.com/lb/YOUR_DREAMLO_PRIVATE_CODE/add/Ada/7");
		Engine.Frame(0.1f);
		menu.SetL_Name();
		Engine.Frame(0.1f);
		Assert.Equal("Ada|0\n", Board("menuPublic"));
		Assert.Equal("Ada", PlayerPrefs.GetString("L_Name"));
	}

	[Fact]
	public void HoldingReturnOnAnEmptyFieldSendsTheNameOnce() {
		Engine.Frame(0.1f);
		Input.Press(KeyCode.Return);
		Frames(5);
		// Requests counts every request the server answered, board reads included. Return stays
		// held for five frames but is down only in the first, and the count of 2 shows the send
		// does not repeat.
		Assert.Equal(2, Dreamlo.Requests);
	}

	[Fact]
	public void MuteTogglesTheListenerAndTheButtonSprite() {
		// Start is expected to show the mute sprite when the volume is already 0.
		AudioListener.volume = 0;
		Engine.Frame(0.1f);
		Assert.Same(menu.MuteButtonImage, menu.MuteButton.image.sprite);

		menu.ToggleMute();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Same(menu.NotMuteButtonImage, menu.MuteButton.image.sprite);
		menu.ToggleMute();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Same(menu.MuteButtonImage, menu.MuteButton.image.sprite);
	}

	[Fact]
	public void ClearingLocalRecordsForgetsEverythingButTheDefaults() {
		PlayerPrefs.SetString("L_Name", "Ada");
		PlayerPrefs.SetInt("player_SpriteIndex", 2);
		PlayerPrefs.SetFloat("Level1", 12f);
		Engine.Frame(0.1f);
		menu.SpriteTwoButton.gameObject.SetActive(false);

		menu.ToggleClearConfirmFrame(true);
		Assert.True(menu.ConfirmClearFrame.gameObject.activeSelf);
		menu.ClearLocalHighscores();
		Assert.False(PlayerPrefs.HasKey("Level1"));
		Assert.Equal("Guest", PlayerPrefs.GetString("L_Name"));
		Assert.Equal("Current display name: Guest", menu.CurrentNameText.text);
		// The defaults are the name Guest and sprite index 1, and the button for index 1 is shown
		// again.
		Assert.Equal(1, PlayerPrefs.GetInt("player_SpriteIndex"));
		Assert.True(menu.SpriteOneButton.gameObject.activeSelf);
		Assert.False(menu.ConfirmClearFrame.gameObject.activeSelf);
	}

	[Fact]
	public void StartShowsTheChosenCharacter() {
		PlayerPrefs.SetInt("player_SpriteIndex", 2);
		Engine.Frame(0.1f);
		Assert.True(menu.SpriteTwoButton.gameObject.activeSelf);
		Assert.False(menu.SpriteZeroButton.gameObject.activeSelf || menu.SpriteOneButton.gameObject.activeSelf);
	}

	[Fact]
	public void NavigationLoadsEachSceneAndOpensTheUrl() {
		menu.LoadLeaderboard();
		Assert.Equal("Leaderboard", SceneManager.GetActiveScene().name);
		// CharacterSelect and Credits are not in the build list, so their build index is -1, but
		// the name is still set.
		menu.LoadCselect();
		Assert.Equal("CharacterSelect", SceneManager.GetActiveScene().name);
		menu.LoadCredits();
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		Add<Utility>("Utility").LoadLevel("Level2");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Add<CanvasController>("Canvas").LoadLevel("Menu");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Add<CharacterSelectManager>("CharacterSelect").LoadLevel("LevelSelect");
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
		new GameObject("Level1").AddComponent<LevelManager>().LoadMenu();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Add<LeaderboardManager>("Leaderboard").LoadMenu();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);

		Add<Utility>("Links").LoadURL("https://example.org/game");
		// OpenURL only records the address in openedURL; nothing is opened.
		Assert.Equal("https://example.org/game", Application.openedURL);
	}
}

public class LevelSelectTests : EngineTest {
	readonly LevelSelectManager select;

	public LevelSelectTests() {
		select = Add<LevelSelectManager>("LevelSelectManager");
		select.LvlHighScoreText = new Text[8];
		select.LevelL_NameText = new Text[8];
		for (int i = 0; i < 8; i++) {
			select.LvlHighScoreText[i] = Add<Text>("Record" + i);
			select.LevelL_NameText[i] = Add<Text>("Holder" + i);
		}
		select.Levels1_4 = Add<RectTransform>("Levels1_4");
		select.Levels5_8 = Add<RectTransform>("Levels5_8");
		// Page 5 to 8 starts off screen at x 1000, the place a page is swapped to.
		select.Levels5_8.position = new Vector3(1000, 0);
	}

	[Fact]
	public void StartShowsSavedRecordsAndHoldersAndWritesNoneForTheRest() {
		PlayerPrefs.SetFloat("Level2", 12.34f);
		PlayerPrefs.SetString("Level2L_Name", "Ada");
		PlayerPrefs.SetFloat("Level3", 999);
		Engine.Frame(0.1f);

		// A missing Level1 is expected to be written as 999, and Level3 at 999 is shown as None.
		Assert.Equal(999f, PlayerPrefs.GetFloat("Level1"));
		// 12.34 is shown with one decimal, as 12.3.
		Assert.Equal("Record Time: 12.3", select.LvlHighScoreText[1].text);
		Assert.Equal("Record Time: None", select.LvlHighScoreText[2].text);
		Assert.Equal("Record holder: Ada", select.LevelL_NameText[1].text);
		Assert.Equal("Record holder: None", select.LevelL_NameText[7].text);
	}

	[Fact]
	public void PagesSwapPlacesAndASecondSwitchWithinOneSecondIsIgnored() {
		Engine.Frame(0.1f);
		Input.Press(KeyCode.Space);
		Frames(3);
		// Space and this call come at most 0.3 s apart, and only one swap is expected after ten
		// frames. The call ten frames later, past one second, swaps the pages back.
		select.SwitchDisplayLevels();
		Frames(10);
		Assert.Equal(new Vector3(1000, 0), select.Levels1_4.position);
		Assert.Equal(Vector3.zero, select.Levels5_8.position);

		select.SwitchDisplayLevels();
		Frames(10);
		Assert.Equal(Vector3.zero, select.Levels1_4.position);
	}

	[Fact]
	public void LoadLevelMakesThatBuildIndexActive() {
		select.LoadLevel(3);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		select.LoadLevel(7);
		Assert.Equal("Level7", SceneManager.GetActiveScene().name);
	}
}
