/*
 * Tests the 2D-Slimes level behaviours by building each object in code, driving it with simulated
 * frames, key taps and hand-sent collision messages, and checking positions, velocities and
 * lifetimes. The Box and SlimePlayer helpers build the colliders and the player rig that the tests
 * share. Each Fact sets up its own objects and asserts only what the behaviour should leave behind
 * after a given number of frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The level objects of 2D-Slimes, each in a scene of its own.
public class SlimesTests : EngineTest {
	/// <summary>
	/// Places a collider on a new object at (x, y). Tests pass it both as a physics obstacle and as
	/// the `other` argument of trigger messages, where the tag tells the behaviour what touched it.
	/// </summary>
	static BoxCollider2D Box(string name, float x, float y, string tag = "Untagged") {
		BoxCollider2D box = Add<BoxCollider2D>(name, tag);
		box.transform.position = new Vector3(x, y);
		return box;
	}

	/// <summary>
	/// Builds a full player: a vignette fade panel, three sprites, a jump clip, a rigidbody and
	/// PlayerMoveV2 with run speed 5 and jump speed 10. It also adds a 4 by 1 ground box at y = -1
	/// (top edge at -0.5). Tests then assert exactly 5 and 10 as velocities.
	/// </summary>
	PlayerMoveV2 SlimePlayer() {
		Add<FadeInVignette>("Vignette").PanelToFade = Add<Image>("Panel");
		PlayerManager manager = Add<PlayerManager>("Player", "Player");
		manager.gameObject.AddComponent<SpriteRenderer>();
		manager.gameObject.AddComponent<AudioSource>();
		manager.gameObject.AddComponent<Rigidbody2D>();
		manager.PlayerSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		manager.JumpSound = new AudioClip();
		PlayerMoveV2 move = manager.gameObject.AddComponent<PlayerMoveV2>();
		move.SpeedVelocity = 5;
		move.JumpVelocity = 10;
		Box("Ground", 0, -1).size = new Vector2(4, 1);
		return move;
	}

	/// <summary>
	/// Releases the key before pressing it, so repeated taps of the same key each start from a
	/// released state, then runs one frame of the given length.
	/// </summary>
	static void Tap(KeyCode key, float seconds = 1f / 60) {
		Input.Release(key);
		Input.Press(key);
		Engine.Frame(seconds);
	}

	[Fact]
	public void PlayerMoveV2RunsOnTheGroundJumpsAndWallJumpsOffEitherWall() {
		PlayerMoveV2 move = SlimePlayer();
		Rigidbody2D body = move.GetComponent<Rigidbody2D>();
		Input.SetAxis("Horizontal", 1);
		Engine.Frame(1f / 60);
		// With the axis held at 1, run velocity is 1 × SpeedVelocity = 5.
		Assert.Equal(5f, body.velocity.x);
		Tap(KeyCode.Space);
		Assert.Equal(10f, body.velocity.y);
		Assert.Same(move.GetComponent<PlayerManager>().JumpSound, move.GetComponent<AudioSource>().clip);

		// Lifts the player to y = 5, off the ground, and zeroes its velocity. The still-held axis
		// then leaves x velocity at 0 in the air.
		move.transform.position = new Vector3(0, 5);
		body.velocity = Vector2.zero;
		Engine.Frame(1f / 60);
		Assert.Equal(0f, body.velocity.x);
		Box("Right wall", 1.1f, 5);
		Tap(KeyCode.Space);
		// With a wall to the right, the jump pushes away from it, so x is -JumpVelocity = -10 and
		// y is +10.
		Assert.Equal(-10f, body.velocity.x, 3);
		Assert.Equal(10f, body.velocity.y);
		move.transform.position = new Vector3(-5, 5);
		Box("Left wall", -6.1f, 5);
		Tap(KeyCode.Space);
		Assert.Equal(10f, body.velocity.x, 3);
		// A second, longer tap right after the wall jump leaves x velocity unchanged at 10.
		Tap(KeyCode.Space, 1f / 30);
		Assert.Equal(10f, body.velocity.x, 3);
	}

	[Fact]
	public void PlayerMoveV2FlipsGravityOnlyWhenGroundedAndReloadsAndMutes() {
		PlayerMoveV2 move = SlimePlayer();
		SceneManager.LoadScene(4);
		Engine.Frame(1f / 60);
		Tap(KeyCode.RightShift);
		// Shift is tapped while standing on the ground, so gravity flips to a positive y and the
		// sprite turns 180 degrees.
		Assert.Equal(30.48f, Physics2D.gravity.y);
		Assert.Equal(180f, move.transform.eulerAngles.z);
		move.transform.position = new Vector3(0, 5);
		// Off the ground at y = 5, the other shift key changes neither gravity nor rotation.
		Tap(KeyCode.LeftShift);
		Assert.Equal(30.48f, Physics2D.gravity.y);
		Assert.Equal(180f, move.transform.eulerAngles.z);

		Engine.Frame(1f / 60);
		Tap(KeyCode.R);
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(0f, Time.timeSinceLevelLoad);
		Tap(KeyCode.M);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void ButtonClicksOpensTheWallSinksAndIsDestroyed() {
		ButtonBehavior button = Add<ButtonBehavior>("Button");
		AudioSource click = button.gameObject.AddComponent<AudioSource>();
		button.gameObject.AddComponent<SpriteRenderer>();
		button.WallToOpen = new GameObject("Wall").transform;
		button.YOffset = 3;
		Engine.Frame(0.1f);
		// A tagged "Player" collider triggers the button. The click sound starts at once.
		button.gameObject.SendMessage("OnTriggerEnter2D", Box("Player", 0, 0, "Player"));
		Assert.True(click.isPlaying);

		Frames(20);
		// After 20 frames the wall has risen by YOffset (3) and the button has sunk to -1. The
		// button is then destroyed within 6 more frames.
		Assert.Equal(3f, button.WallToOpen.position.y, 1);
		Assert.Equal(-1f, button.transform.position.y, 1);
		Assert.False(button == null);
		Frames(6);
		Assert.True(button == null);
	}

	[Fact]
	public void CartCarriesThePlayerUntilTheStopPointAndLetsGo() {
		CartBehavior cart = Add<CartBehavior>("Cart");
		BoxCollider2D player = Box("Player", 0, 1, "Player");
		cart.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player.gameObject));
		Frames(10);
		Assert.Equal(5.5f, cart.transform.position.x, 3);
		// While riding, the player is held at the cart's x and at its own y of 1.
		Assert.Equal(new Vector3(cart.transform.position.x, 1), player.transform.position);

		cart.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Stop") { tag = "CartStopPoint" }));
		Frames(5);
		// Once a CartStopPoint has been hit, the cart stays at 5.5 over 5 more frames.
		Assert.Equal(5.5f, cart.transform.position.x, 3);
		cart.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(player.gameObject));
		Assert.Null(player.transform.parent);
	}

	[Fact]
	public void CheckpointFlagRisesAndStopsThreeSecondsAfterThePlayerPassed() {
		CheckPointFlag checkpoint = Add<CheckPointFlag>("Checkpoint");
		checkpoint.Flag = new GameObject("Flag").transform;
		checkpoint.FlagOffset = new Vector3(0, 2);
		Engine.Frame(0.1f);
		checkpoint.gameObject.SendMessage("OnTriggerEnter2D", Box("Player", 0, 0, "Player"));
		Frames(10);
		// After 10 frames the flag is partway toward its offset of 2 and still rising.
		Assert.InRange(checkpoint.Flag.position.y, 1.5f, 1.9f);
		Frames(21);
		float stopped = checkpoint.Flag.position.y;
		Frames(10);
		// By frame 31 the flag has stopped, so 10 more frames leave it unchanged.
		Assert.Equal(stopped, checkpoint.Flag.position.y);
	}

	[Fact]
	public void TextFadesInOnEnterOutOnExitAndIsThenRemoved() {
		FadeTextOnEnter trigger = Add<FadeTextOnEnter>("Hint");
		trigger.TextToDisplay = Add<Text>("Text");
		trigger.TextToDisplay.color = Color.clear;
		BoxCollider2D player = Box("Player", 0, 0, "Player");
		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);
		Frames(20);
		Assert.True(trigger.TextToDisplay.color.a > 0.95f);

		trigger.gameObject.SendMessage("OnTriggerExit2D", player);
		Frames(20);
		Assert.True(trigger.TextToDisplay.color.a < 0.05f);
		Assert.False(trigger == null);
		Frames(5);
		// Both the trigger and its Text object are gone a few frames after the fade-out.
		Assert.True(trigger == null && trigger.TextToDisplay == null);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SpikesAreLaidInARowOfSpriteWidths(bool invert) {
		GenerateSpikes spikes = Add<GenerateSpikes>("Spikes");
		spikes.transform.position = new Vector3(2, 1);
		spikes.SpikePrefab = new GameObject("Spike");
		spikes.SpikePrefab.AddComponent<SpriteRenderer>().size = new Vector2(0.5f, 1);
		spikes.SpikePrefab.AddComponent<PolygonCollider2D>();
		spikes.N = 3;
		spikes.DoInvert = invert;
		Engine.Frame(0.1f);

		for (int i = 0; i < 3; i++) {
			// Each found clone is renamed, so the next Find returns a different clone. The final
			// Null check proves exactly N = 3 clones exist.
			GameObject spike = GameObject.Find("Spike(Clone)");
			spike.name = "Spike " + i;
			// Spikes step right by the sprite width: x = 2 + 0.5 × i, giving 2, 2.5 and 3.
			Assert.Equal(new Vector3(2 + 0.5f * i, 1), spike.transform.position);
			Assert.Equal(10, spike.GetComponent<SpriteRenderer>().sortingOrder);
			Assert.False(spike.GetComponent<PolygonCollider2D>().enabled);
			Assert.Equal(invert, spike.GetComponent<SpriteRenderer>().flipY);
		}
		Assert.Null(GameObject.Find("Spike(Clone)"));
	}

	[Fact]
	public void MovingObjectGoesThereAndBackAndAgain() {
		MoveObject platform = Add<MoveObject>("Platform");
		platform.newXoffset = 2;
		platform.Speed = 10;
		Frames(2);
		Assert.Equal(new Vector3(2, 0), platform.transform.position);
		Frames(2);
		Assert.Equal(Vector3.zero, platform.transform.position);
		Frames(1);
		Assert.Equal(new Vector3(1, 0), platform.transform.position);
	}

	[Fact]
	public void RotateTurnsAboutZAtItsSpeed() {
		Rotate saw = Add<Rotate>("Saw");
		saw.RotateSpeed = 90;
		Frames(10);
		// The assertion expects 90 degrees a second over ten frames to add up to 18 degrees, so
		// those frames span 0.2 seconds.
		Assert.Equal(18f, saw.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void TurretAimsAndFiresEveryTwoSecondsOnlyWhileThePlayerIsInRange() {
		PlayerManager target = Add<PlayerManager>("Player", "Player");
		// Disabled behaviours get no Update, so the target is only a tagged position at (0, 5).
		target.enabled = false;
		target.transform.position = new Vector3(0, 5);
		BoxCollider2D player = target.gameObject.AddComponent<BoxCollider2D>();
		TurretBehavior turret = Add<TurretBehavior>("Turret");
		turret.DoLookAt = true;
		turret.TurretHead = new GameObject("Head").transform;
		turret.TurretMuzzleFlash = new GameObject("Muzzle").transform;
		turret.TurretMuzzleFlash.position = new Vector3(1, 0);
		GameObject prefab = new GameObject("Bullet");
		prefab.AddComponent<TurretBullet>();
		prefab.SetActive(false);
		turret.BulletPrefab = prefab.transform;

		Frames(21);
		// The target lies straight up +y from the turret, so the head aims at 90 degrees. No
		// bullet exists before the player enters range.
		Assert.Equal(90f, turret.TurretHead.eulerAngles.z, 3);
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		turret.gameObject.SendMessage("OnTriggerEnter2D", player);
		Frames(20);
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		Assert.Equal(90f, bullet.transform.eulerAngles.z, 3);
		Engine.Frame(0.1f);
		Assert.Equal(1f, bullet.transform.position.x, 3);
		// The bullet starts at the muzzle (1, 0) and travels along +y, reaching y = 1.5 after the
		// 0.1-second frame.
		Assert.Equal(1.5f, bullet.transform.position.y, 3);

		bullet.SendMessage("OnTriggerEnter2D", player);
		bullet.SendMessage("OnTriggerEnter2D", Box("Zone", 0, 0, "TurretActiveZone"));
		// Touching the player or the turret zone does not destroy the bullet.
		Assert.False(bullet == null);
		bullet.SendMessage("OnTriggerEnter2D", Box("Wall", 0, 0));
		// Touching an untagged wall does destroy it.
		Assert.True(bullet == null);

		turret.gameObject.SendMessage("OnTriggerExit2D", player);
		Frames(20);
		// After the player leaves range, 20 frames pass without a new bullet.
		Assert.Null(GameObject.Find("Bullet(Clone)"));
	}
}
