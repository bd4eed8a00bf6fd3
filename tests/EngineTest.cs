using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each on a cleared engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest {
	protected EngineTest() {
		Engine.Reset();
	}

	// A scene object with the given script, as the Inspector would set it up.
	protected static T Add<T>(string name, string tag = "Untagged") where T : Component, new() {
		return new GameObject(name) { tag = tag }.AddComponent<T>();
	}

	protected static void Frames(int count, float seconds = 0.1f) {
		for (int i = 0; i < count; i++) Engine.Frame(seconds);
	}
}
