// Does the host's part, which Unity does and the scripts never call: builds Level1 in code from the game's
// classes, then plays it with scripted input. The record upload goes to http://dreamlo.com/lb/, so start the
// dreamlo stand-in and set http_proxy first (README).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Example {
	/// <summary>
	/// The tag goes in before AddComponent, which runs the new component's Awake straight away, so
	/// Awake already sees it; Camera.main later finds the camera by its MainCamera tag.
	/// </summary>
	static T Add<T>(string name, string tag = "Untagged") where T : Component, new() {
		return new GameObject(name) { tag = tag }.AddComponent<T>();
	}

	/// <summary>
	/// Each frame lasts 0.05 s before time scaling, so at a time scale of 1, Play(21) moves the
	/// clock on by 1.05 s and Play(40) by 2 s.
	/// </summary>
	static void Play(int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(0.05f);
	}

	static void Main() {
		// The build list has to be set first, because LoadScene by name looks the name up in it:
		// Level1 gets build index 1, and a name not in the list would get -1.
		SceneManager.scenesInBuild = new[] { "Menu", "Level1", "Level2", "LevelSelect" };
		SceneManager.LoadScene("Level1");
		PlayerPrefs.SetString("L_Name", "Ada"); // as the menu saves it
		PlayerPrefs.SetFloat("Level1", 999); // as level select writes it: no record yet

		Camera camera = Add<Camera>("Main Camera", "MainCamera");
		CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
		camera.gameObject.AddComponent<CameraColorAnimation>();
		FadeInVignette vignette = Add<FadeInVignette>("Vignette");
		vignette.PanelToFade = vignette.gameObject.AddComponent<Image>();

		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<TrailRenderer>();
		player.AddComponent<AudioSource>();
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		BoxCollider2D playerCollider = player.AddComponent<BoxCollider2D>();
		PlayerManager manager = player.AddComponent<PlayerManager>();
		PlayerMove move = player.AddComponent<PlayerMove>();
		player.AddComponent<PlayerCollision>();
		// These fields are set after each script's Awake, which ran inside AddComponent, but
		// before its Start, which the first frame of Play calls.
		manager.PlayerSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		manager.DeathParticles = new GameObject("DeathParticles").transform;
		move.SpeedVelocity = 6;
		move.JumpVelocity = 12;
		follow.Target = player.transform;
		follow.xFollow = follow.yFollow = true;
		// A 40 by 1 box centred at y -1 spans x -20 to 20 and y -1.5 to -0.5, so it also lies
		// under the level object at x 18.
		BoxCollider2D ground = Add<BoxCollider2D>("Ground");
		ground.transform.position = new Vector3(0, -1);
		ground.size = new Vector2(40, 1);

		LevelManager level = Add<LevelManager>("Level1");
		level.transform.position = new Vector3(18, 0);
		level.gameObject.AddComponent<BoxCollider2D>();
		level.gameObject.AddComponent<AudioSource>();
		level.gameObject.AddComponent<LevelLeaderboardInteract>().PrivateCode = "level1-private";
		level.Flag = new GameObject("Flag").transform;
		level.WinText = Add<Text>("WinText");
		level.WinText_2 = Add<Text>("WinText_2");
		level.TimePassedText = Add<Text>("TimePassedText");
		level.RecordText = Add<Text>("RecordText");
		level.ReturnButton = Add<Button>("ReturnButton");
		level.PausePanel = Add<Image>("PausePanel");
		level.BG_AudioSource = Add<AudioSource>("Music");

		// The axis stays at 1 for every later frame, since nothing sets it again.
		Input.SetAxis("Horizontal", 1);
		Play(10);
		Console.WriteLine("Run right: velocity " + body.velocity);
		// A press counts as down for the next frame only, so a single frame sees GetKeyDown true;
		// the key stays held until Release.
		Input.Press(KeyCode.Space);
		Play(1);
		Console.WriteLine("Jump: velocity " + body.velocity);
		Input.Release(KeyCode.Space);

		player.transform.position = new Vector3(8, 0);
		// Nothing detects contact, so the trigger message is sent by hand, with the hazard-tagged
		// collider, to every script on the player.
		player.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>("Spikes", "Hazard"));
		Console.WriteLine("Touched a hazard: dead " + manager.IsDead);
		Play(21);
		Console.WriteLine("Respawned at " + player.transform.position + ", dead " + manager.IsDead);

		Play(40);
		player.transform.position = level.transform.position;
		// The player is moved onto the level object first; then the level's scripts get the
		// trigger with the player's collider.
		level.gameObject.SendMessage("OnTriggerEnter2D", playerCollider);
		Play(40);
		Console.WriteLine("Timer: " + level.TimePassedText.text);
		Console.WriteLine("Record: " + level.RecordText.text);
		Console.WriteLine("Saved record: " + PlayerPrefs.GetFloat("Level1").ToString("0.#") + " by " + PlayerPrefs.GetString("Level1L_Name"));
		Input.Press(KeyCode.Return);
		Play(1);
		Console.WriteLine("After Return: " + SceneManager.GetActiveScene().name);
	}
}
