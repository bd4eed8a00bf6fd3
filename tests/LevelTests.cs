/*
 * Drives a level scene through input and messages, then reads back its state. Keys and the
 * Horizontal axis are set on Input, and contacts arrive as OnTriggerEnter2D and OnCollisionEnter2D
 * messages because nothing simulates physics. Velocities, gravity, transforms, prefs, texts and
 * the active scene are asserted after whole 0.1 s frames. The finish is linked to board private1,
 * so its uploads land on public1. A second class times the vanishing floor's tiles by frame count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A level's scene: camera, vignette, player on the ground, the finish "Level1".
public class LevelTests : EngineTest {
	readonly Camera camera;
	readonly CameraFollow follow;
	readonly FadeInVignette vignette;
	readonly GameObject player;
	readonly PlayerManager manager;
	readonly PlayerMove move;
	readonly Rigidbody2D body;
	readonly AudioSource sound;
	readonly LevelManager level;

	public LevelTests() {
		SceneManager.LoadScene("Level1");
		camera = Add<Camera>("Main Camera", "MainCamera");
		follow = camera.gameObject.AddComponent<CameraFollow>();
		camera.gameObject.AddComponent<CameraColorAnimation>();
		vignette = Add<FadeInVignette>("Vignette");
		vignette.PanelToFade = vignette.gameObject.AddComponent<Image>();

		player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<TrailRenderer>();
		sound = player.AddComponent<AudioSource>();
		body = player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		manager = player.AddComponent<PlayerManager>();
		move = player.AddComponent<PlayerMove>();
		player.AddComponent<PlayerCollision>();
		manager.PlayerSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		manager.JumpSound = new AudioClip();
		manager.DeathSound = new AudioClip();
		manager.GravitySound = new AudioClip();
		manager.DeathParticles = new GameObject("DeathParticles").transform;
		move.SpeedVelocity = 5;
		move.JumpVelocity = 10;
		follow.Target = player.transform;
		follow.xFollow = follow.yFollow = true;
		// The ground spans x -10 to 10 and y -1.5 to -0.5, so its top meets the bottom of the
		// player's 1x1 box at the origin.
		Wall(0, -1).size = new Vector2(20, 1);

		level = Add<LevelManager>("Level1");
		level.transform.position = new Vector3(50, 50);
		level.gameObject.AddComponent<BoxCollider2D>();
		level.gameObject.AddComponent<AudioSource>();
		level.gameObject.AddComponent<LevelLeaderboardInteract>().PrivateCode = "private1";
		level.Flag = new GameObject("Flag").transform;
		level.WinText = Add<Text>("WinText");
		level.WinText_2 = Add<Text>("WinText_2");
		level.TimePassedText = Add<Text>("TimePassed");
		level.RecordText = Add<Text>("Record");
		level.ReturnButton = Add<Button>("Return");
		level.PausePanel = Add<Image>("PausePanel");
		level.BG_AudioSource = Add<AudioSource>("Music");
		level.ReturnButton.gameObject.SetActive(false);
		level.PausePanel.gameObject.SetActive(false);
	}

	static BoxCollider2D Wall(float x, float y) {
		BoxCollider2D wall = Add<BoxCollider2D>("Wall");
		wall.transform.position = new Vector3(x, y);
		return wall;
	}

	void Touch(string tag) {
		// The new trigger object carries the tag that the player's scripts react to.
		player.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(tag + " trigger", tag));
	}

	void Tap(KeyCode key) {
		// Press marks a key down only when it was not already held, so releasing first lets a
		// repeated tap count again.
		Input.Release(key);
		Input.Press(key);
		Engine.Frame(0.1f);
	}

	void Finish() {
		level.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<BoxCollider2D>());
	}

	[Fact]
	public void RunsAlongTheAxisAndJumpsOnlyFromTheGround() {
		Input.SetAxis("Horizontal", 1);
		Engine.Frame(0.1f);
		Assert.Equal(5f, body.velocity.x);

		Tap(KeyCode.Space);
		Assert.Equal(10f, body.velocity.y);
		Assert.Same(manager.JumpSound, sound.clip);
		Assert.InRange(sound.pitch, 0.67f, 1.33f);

		// At y 5 the player's box spans 4.5 to 5.5, five units above the ground's top, so the jump
		// is refused and y stays 0.
		player.transform.position = new Vector3(0, 5);
		body.velocity = Vector2.zero;
		Tap(KeyCode.UpArrow);
		Assert.Equal(0f, body.velocity.y);
	}

	[Fact]
	public void WallJumpPushesAwayFromTheWallFreezesInputAndGivesControlBack() {
		player.transform.position = new Vector3(0, 5);
		// The wall's 1x1 box spans x 0.6 to 1.6, which is 0.1 beyond the player's right edge at
		// 0.5, so the jump pushes left.
		Wall(1.1f, 5);
		Engine.Frame(0.1f);
		Tap(KeyCode.Space);
		Assert.Equal(new Vector2(-6, 10), body.velocity);

		// Moved clear of the wall and steering right, the player still drifts left for two frames;
		// three frames later the axis speed of 5 is back.
		player.transform.position = new Vector3(-3, 5);
		Input.SetAxis("Horizontal", 1);
		Frames(2);
		Assert.True(body.velocity.x < 0);
		Frames(3);
		Assert.Equal(5f, body.velocity.x);

		player.transform.position = new Vector3(0, 5);
		Engine.Frame(0.1f);
		body.velocity = Vector2.zero;
		Engine.Frame(0.1f);
		// Horizontal is still 1 and the wall is 0.1 to the right, yet x is expected to stay 0.
		Assert.Equal(0f, body.velocity.x);

		player.transform.position = new Vector3(-3, 5);
		// This is the mirror case: the box spans -4.6 to -3.6, 0.1 left of the player's edge at
		// -3.5, so the push goes right.
		Wall(-4.1f, 5);
		Tap(KeyCode.Space);
		Assert.Equal(new Vector2(6, 10), body.velocity);
	}

	[Fact]
	public void GravityFlipsOnceInTheAirUntilTheNextLanding() {
		Engine.Frame(0.1f);
		// Gravity starts at the default -9.81. The flip from the ground is expected to set it to
		// 30.48 and turn the player 180 degrees about z.
		Tap(KeyCode.LeftShift);
		Assert.Equal(30.48f, Physics2D.gravity.y);
		Assert.Equal(180f, player.transform.eulerAngles.z);
		Assert.Same(manager.GravitySound, sound.clip);

		player.transform.position = new Vector3(0, 5);
		// LeftShift stays held, because Tap releases only its own key. In the air one flip back is
		// allowed, and Joystick1Button5 after it changes nothing.
		Tap(KeyCode.RightShift);
		Assert.Equal(-30.48f, Physics2D.gravity.y);
		Assert.Equal(0f, player.transform.eulerAngles.z);
		Tap(KeyCode.Joystick1Button5);
		Assert.Equal(-30.48f, Physics2D.gravity.y);

		player.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Ground")));
		Tap(KeyCode.LeftShift);
		Assert.Equal(30.48f, Physics2D.gravity.y);
	}

	[Fact]
	public void HazardKillsWithParticlesAndRespawnsAtTheSpawnPoint() {
		Engine.Frame(0.1f);
		player.transform.position = new Vector3(3, 0);
		Touch("Spawnpoint");
		player.transform.position = new Vector3(6, 2);
		player.transform.eulerAngles = new Vector3(0, 0, 180);
		Physics2D.gravity = new Vector2(0, 30.48f);
		body.velocity = new Vector2(4, 4);

		Touch("Hazard");
		Assert.False(player.GetComponent<SpriteRenderer>().enabled || player.GetComponent<TrailRenderer>().enabled || move.enabled);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.Same(manager.DeathSound, sound.clip);
		Assert.True(follow.Target == null);
		GameObject particles = GameObject.Find("DeathParticles(Clone)");
		Assert.Equal(new Vector3(6, 2), particles.transform.position);
		// The rename means the Find below can only match a second clone, so null there means a
		// touch while dead spawns no more particles.
		particles.name = "First particles";
		Touch("Hazard");
		Assert.Null(GameObject.Find("DeathParticles(Clone)"));

		// Ten frames, one second, bring the respawn at the spawn point touched at (3, 0), with the
		// turn, gravity and camera target put back.
		Frames(10);
		Assert.Equal(new Vector3(3, 0), player.transform.position);
		Assert.Equal(0f, player.transform.eulerAngles.z);
		Assert.True(Physics2D.gravity.y < 0);
		Assert.Same(player.transform, follow.Target);
		Assert.True(move.enabled && player.GetComponent<SpriteRenderer>().enabled);
		// The variable keeps its reference, so == against null is what reports the object
		// destroyed: still alive after 10 frames, gone once 21 more have run.
		Assert.False(particles == null);
		Frames(21);
		Assert.True(particles == null);
	}

	[Fact]
	public void CameraFollowsSwitchesOffsetsAndFadesItsBackground() {
		player.transform.position = new Vector3(4, 2);
		// Forty frames let the camera close in on the player at (4, 2), while z stays at -10.
		Frames(40);
		Assert.Equal(-10f, camera.transform.position.z);
		Assert.InRange(camera.transform.position.x, 3.99f, 4f);
		Assert.InRange(camera.transform.position.y, 1.99f, 2f);

		follow.xOffset = 1;
		follow.yOffset = 2;
		BoxCollider2D switchX = Add<BoxCollider2D>("Switch", "SwitchXoffset");
		player.SendMessage("OnTriggerEnter2D", switchX);
		Touch("SwitchYoffset");
		Assert.Equal(-1f, follow.xOffset);
		Assert.Equal(-2f, follow.yOffset);
		Assert.True(switchX == null);
		follow.yFollow = false;
		Engine.Frame(0.1f);
		// With yFollow off, one frame puts y at -2, which is the yOffset on its own rather than
		// the player's 2 plus it.
		Assert.Equal(-2f, camera.transform.position.y);
		Frames(40);
		// x settles at 3, the player's 4 plus xOffset -1. Below, y settles at 0, the player's 2
		// plus yOffset -2.
		Assert.InRange(camera.transform.position.x, 2.99f, 3.01f);
		follow.xFollow = false;
		follow.yFollow = true;
		Frames(40);
		Assert.InRange(camera.transform.position.y, -0.01f, 0.01f);

		foreach (var trigger in new[] { ("CameraRed", Color.red), ("CameraGreen", Color.green), ("CameraBlue", Color.blue) }) {
			Touch(trigger.Item1);
			Frames(40);
			Color colour = camera.backgroundColor;
			// The weights 1, 2 and 3 give red 1, green 2 and blue 3, so one number tells the three
			// colours apart. Precision 1 accepts a colour still close to its target.
			Assert.Equal(trigger.Item2.r + trigger.Item2.g * 2 + trigger.Item2.b * 3, colour.r + colour.g * 2 + colour.b * 3, 1);
		}
	}

	[Fact]
	public void BonusTriggerLoadsTheExtraLevel() {
		Engine.Frame(0.1f);
		Touch("BonusLevel");
		Assert.Equal("Level9Extra", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void RReloadsTheLevelAndMTogglesTheSound() {
		SceneManager.LoadScene(3);
		Frames(5);
		Tap(KeyCode.R);
		// The index alone would not show a reload. timeSinceLevelLoad back at 0 after five frames
		// does, since a scene load resets it.
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(0f, Time.timeSinceLevelLoad);

		Tap(KeyCode.M);
		Assert.Equal(0f, AudioListener.volume);
		Tap(KeyCode.M);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void TimerCountsFromTheLoadAndEscapePausesAndResumes() {
		Frames(5);
		Assert.Equal("Time: 0.5", level.TimePassedText.text);

		Tap(KeyCode.Escape);
		Assert.True(level.ReturnButton.gameObject.activeSelf && level.PausePanel.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Frames(3);
		// The text reads 0.6 rather than 0.9 because the three frames under timeScale 0 add no
		// time.
		Assert.Equal("Time: 0.6", level.TimePassedText.text);

		Tap(KeyCode.Joystick1Button9);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(level.ReturnButton.gameObject.activeSelf || level.PausePanel.gameObject.activeSelf);
		level.LoadSelectLevel();
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The 0.5 run beats a saved 999. Guest beats it too, but nothing is saved, and a saved 0.2 is
	/// not beaten.
	/// </summary>
	[Theory]
	[InlineData("Ada", 999f, "New record set!")]
	[InlineData("Guest", 999f, "Record set, but no name set!")]
	[InlineData("Ada", 0.2f, "No new records set!")]
	public void FinishStopsThePlayerShowsTheTimeAndAppliesTheRecordRule(string name, float record, string recordText) {
		PlayerPrefs.SetString("L_Name", name);
		PlayerPrefs.SetFloat("Level1", record);
		Frames(5);
		body.velocity = new Vector2(3, 3);
		Finish();

		Assert.False(move.enabled || player.GetComponent<PlayerCollision>().enabled || level.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.True(vignette.FadeIn && !vignette.FadeOut);
		Assert.Equal("Time: 0.5", level.TimePassedText.text);
		Assert.Equal(recordText, level.RecordText.text);
		bool newRecord = recordText == "New record set!";
		// A new record stores the run's 0.5 and the name under Level1L_Name. Otherwise the saved
		// time stays and GetString returns its empty default.
		Assert.Equal(newRecord ? 0.5f : record, PlayerPrefs.GetFloat("Level1"), 3);
		Assert.Equal(newRecord ? "Ada" : "", PlayerPrefs.GetString("Level1L_Name"));

		Frames(40);
		Assert.Equal(1.65f, level.Flag.position.y, 2);
		Assert.Equal("Time: 0.5", level.TimePassedText.text);
	}

	[Fact]
	public void ANewRecordUploadsTheWholeSecondsToTheLevelsBoardReplacingTheOldEntry() {
		PlayerPrefs.SetString("L_Name", "Ada Lovelace");
		PlayerPrefs.SetFloat("Level1", 999);
		// 25 frames make a 2.5 s run, which is sent as 2. The direct upload of 1.9 below comes
		// back as 1, so fractions are cut off, not rounded.
		Frames(25);
		Finish();
		Engine.Frame(0.1f);
		// The space in the name is encoded in the URL and decoded by the server.
		Assert.Equal("Ada Lovelace|2\n", Board("public1"));

		level.GetComponent<LevelLeaderboardInteract>().UploadRecordTime("Ada Lovelace", 1.9f);
		Engine.Frame(0.1f);
		// The board holds a single line, as the server keeps one score per name and the new upload
		// replaces the old one.
		Assert.Equal("Ada Lovelace|1\n", Board("public1"));
	}

	/// <summary>
	/// Level 1 goes on to 2, while level 9, last in the build list, stays at 9.
	/// </summary>
	[Theory]
	[InlineData(1, 2)]
	[InlineData(9, 9)]
	public void AfterTheFinishTextsFadeInSpaceGoesOnAndReturnLeaves(int buildIndex, int nextIndex) {
		SceneManager.LoadScene(buildIndex);
		level.WinText.color = level.WinText_2.color = level.RecordText.color = Color.clear;
		Engine.Frame(0.1f);
		Finish();
		// Space pressed right after the finish does nothing while the texts are still hidden.
		Tap(KeyCode.Space);
		Assert.Equal(buildIndex, SceneManager.GetActiveScene().buildIndex);
		Frames(16);
		Assert.Equal(0f, level.WinText.color.a);

		Frames(20);
		Assert.True(level.WinText.color.a > 0.9f && level.WinText_2.color.a > 0.9f && level.RecordText.color.a > 0.9f);
		Assert.True(level.BG_AudioSource.volume < 0.1f);
		Tap(KeyCode.Space);
		Assert.Equal(nextIndex, SceneManager.GetActiveScene().buildIndex);
		Tap(KeyCode.Return);
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LevelStartShowsTheChosenCharacterAndFadesTheVignetteOut() {
		PlayerPrefs.SetInt("player_SpriteIndex", 2);
		vignette.PanelToFade.color = Color.black;
		Frames(10);
		Assert.Same(manager.PlayerSprites[2], player.GetComponent<SpriteRenderer>().sprite);
		Assert.True(vignette.FadeOut && !vignette.FadeIn);
		// Starting from black, ten frames of fading out leave alpha between 0.1 and 0.3.
		Assert.InRange(vignette.PanelToFade.color.a, 0.1f, 0.3f);
	}
}

public class VanishingFloorTests : EngineTest {
	[Fact]
	public void TilesFadeOneAfterAnotherAndAreDestroyedTwoSecondsAfterTheirStart() {
		// By the frame counts, tile 0 starts fading between 1.0 and 1.5 s and is gone between 2.5
		// and 3.2 s. Tile 1 starts fading between 2.0 and 2.5 s and is gone by 4.2 s.
		BaseManager floor = Add<BaseManager>("Stage_1");
		floor.TimeScale = 1;
		SpriteRenderer[] tiles = Enumerable.Range(0, 2).Select(i => Add<SpriteRenderer>("Tile" + i)).ToArray();
		foreach (SpriteRenderer tile in tiles) tile.gameObject.AddComponent<SingleTile>();
		floor.BlockTiles = tiles.Select(t => t.gameObject).ToArray();

		Frames(10);
		Assert.Equal(1f, tiles[0].color.a);
		Frames(5);
		Assert.True(tiles[0].color.a < 1f);
		Assert.Equal(1f, tiles[1].color.a);
		Frames(10);
		Assert.True(tiles[1].color.a < 1f);
		Assert.False(tiles[0] == null);
		Frames(7);
		Assert.True(tiles[0] == null);
		Assert.False(tiles[1] == null);
		Frames(10);
		Assert.True(tiles[1] == null);
	}
}
