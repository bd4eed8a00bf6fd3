/*
 * Checks the leaderboard screen and the Highscores script against the local dreamlo server that
 * EngineTest starts. Scores go on boards through direct add requests, frames give the scripts time
 * to download, and then the record texts, parsed times, frame positions and connection window are
 * compared. The Highscores tests expect the script itself to put two players on its board and read
 * them back, under two cultures.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : EngineTest {
	readonly LeaderboardManager board;
	readonly RectTransform[] frames;

	public LeaderboardTests() {
		SceneManager.LoadScene("Leaderboard");
		board = Add<LeaderboardManager>("LeaderboardManager");
		board.LevelLeaderboardPublicCodes = Enumerable.Range(1, 8).Select(i => "public" + i).ToArray();
		board.Level1RecordTexts = Texts(); board.Level2RecordTexts = Texts(); board.Level3RecordTexts = Texts(); board.Level4RecordTexts = Texts();
		board.Level5RecordTexts = Texts(); board.Level6RecordTexts = Texts(); board.Level7RecordTexts = Texts(); board.Level8RecordTexts = Texts();
		frames = Enumerable.Range(0, 4).Select(i => Add<RectTransform>("Levels frame " + i)).ToArray();
		foreach (RectTransform frame in frames.Skip(1)) frame.position = new Vector3(1000, 0);
		board.Level1_2 = frames[0]; board.Level3_4 = frames[1]; board.Level5_6 = frames[2]; board.Level7_8 = frames[3];
		board.ConnectionProblemWindow = Add<RectTransform>("ConnectionProblem");
		board.ConnectionProblemWindow.gameObject.SetActive(false);
	}

	static Text[] Texts() {
		return Enumerable.Range(0, 5).Select(i => Add<Text>("Record")).ToArray();
	}

	/// <summary>
	/// WWW finishes its request inside its constructor, so the entry is on the board before any
	/// frame runs.
	/// </summary>
	static void Upload(string privateCode, string name, float score) {
		new WWW("http://dreamlo.com/lb/" + privateCode + "/add/" + WWW.EscapeURL(name) + "/" + score);
	}

	[Fact]
	public void ShowsEachLevelsBestFiveWithTheBestLastSkippingPlaceholders() {
		for (int i = 1; i <= 5; i++) {
			Upload("private1", "placeholder " + i, 99);
			Upload("private8", "placeholder " + i, 99);
		}
		Upload("private1", "Ada", 30);
		Upload("private1", "Bob", 20);
		Upload("private8", "Cy", 12);
		Frames(9);

		// Lower times rank first: Bob's 20 is place 1 and fills the last text. The five entries at
		// 99 named as placeholders fill no text.
		Assert.Equal(new[] { "", "", "", "2 . Ada: 30", "1 . Bob: 20" }, board.Level1RecordTexts.Select(t => t.text));
		Assert.Equal(new[] { "", "", "", "", "1 . Cy: 12" }, board.Level8RecordTexts.Select(t => t.text));
		Assert.All(board.Level2RecordTexts, t => Assert.Equal("", t.text));
		Assert.False(board.ConnectionProblemWindow.gameObject.activeSelf);
	}

	[Fact]
	public void ReadsADecimalTimeUnderACommaLocale() {
		Upload("private1", "Ada", 30);
		Upload("private1", "Bob", 20.5f);
		// The uploads run before this switch, so only the frames that read the board see de-DE,
		// whose decimal comma differs from the server's invariant 20.5.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Frames(9);
		} finally {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
		Assert.Equal(20.5f, board.leaderboardDataToDisplay.Single().time);
	}

	[Fact]
	public void AnUnreachableServerShowsTheConnectionProblemWindow() {
		// With the listener stopped, the game's requests fail, and WWW turns the exception into
		// its error.
		Dreamlo.Stop();
		Frames(2);
		Assert.True(board.ConnectionProblemWindow.gameObject.activeSelf);
	}

	[Fact]
	public void LevelFramesCycleThroughAllFourAndReloadRestartsTheScene() {
		Engine.Frame(0.1f);
		foreach (int shown in new[] { 1, 2, 3, 0 }) {
			board.ChangeLevelsToDisplay();
			Frames(20);
			Assert.Equal(Vector3.zero, frames[shown].position);
			Assert.All(frames.Where((f, i) => i != shown), f => Assert.Equal(new Vector3(1000, 0), f.position));
		}
		// The scene name alone would match the load in the constructor. The clock being back at 0
		// after these frames is what shows a fresh load.
		board.ReloadLeaderboard();
		Assert.Equal("Leaderboard", SceneManager.GetActiveScene().name);
		Assert.Equal(0f, Time.timeSinceLevelLoad);
	}
}

public class HighscoresTests : EngineTest {
	[Fact]
	public void AwakeAddsTwoPlayersAndDownloadsTheBoard() {
		Highscores highscores = Add<Highscores>("Highscores");
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "PlayerTwo: 95", "PlayerOne: 16.5" }, highscores.highscoresList.Select(h => h.username + ": " + h.time));
	}

	[Fact]
	public void UploadsAndReadsADecimalTimeUnderACommaLocale() {
		// The server parses scores with the invariant culture and would refuse 16,5, so reading
		// 16.5 back shows that a point reached the upload URL.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Highscores highscores = Add<Highscores>("Highscores");
			Engine.Frame(0.1f);
			Assert.Equal(new[] { 95f, 16.5f }, highscores.highscoresList.Select(h => h.time));
		} finally {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
	}
}
