using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and game, with no saved settings, and reads what they print.</summary>
public abstract class GameTest {
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		Engine.Reset(typeof(StagesParser).Assembly);
		Console.SetOut(output);
	}

	/// <summary>Saves a result for each of a world's first levels, the stars in order.</summary>
	protected static void SaveLevels(int set, params int[] stars) {
		for (int stage = 0; stage < stars.Length; stage++)
			PlayerPrefs.SetString("Level" + (set * 10 + stage + 1), (set * 10 + stage + 1) + "#" + stars[stage] + "#0");
	}

	protected static string Text(string path) => GameObject.Find(path).GetComponent<TextMesh>().text;
}
