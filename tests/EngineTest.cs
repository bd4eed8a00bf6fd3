using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time, each on a cleared engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable {
	// Each test has its own dreamlo stand-in, reached as .NET's default proxy: boards 1 to 8 of the levels,
	// Highscores' board and MenuManager's.
	protected readonly DreamloServer Dreamlo = new DreamloServer(Enumerable.Range(1, 8).Select(i => "private" + i + "=public" + i)
		.Concat(new[] { "YOUR_LEADERBOARD_PRIVATE_CODE=YOUR_LEADERBOARD_PUBLIC_CODE", "YOUR_DREAMLO_PRIVATE_CODE=menuPublic" }));

	protected EngineTest() {
		Engine.Reset();
		SceneManager.scenesInBuild = new[] { "Menu", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8", "Level9Extra", "LevelSelect", "Leaderboard" };
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Dreamlo.Start(0));
	}

	public void Dispose() {
		Dreamlo.Stop();
	}

	// A scene object with the given script, as the Inspector would set it up.
	protected static T Add<T>(string name, string tag = "Untagged") where T : Component, new() {
		return new GameObject(name) { tag = tag }.AddComponent<T>();
	}

	protected static void Frames(int count, float seconds = 0.1f) {
		for (int i = 0; i < count; i++) Engine.Frame(seconds);
	}

	// The pipe list of a board, as the game downloads it.
	protected static string Board(string publicCode) {
		// WWW finishes its request inside the constructor here, so text is already filled in when
		// it returns.
		return new WWW("http://dreamlo.com/lb/" + publicCode + "/pipe/").text;
	}
}
