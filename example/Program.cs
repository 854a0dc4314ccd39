// The start: this console program does the engine's part. It builds each screen's objects with the
// fields the editor would set, runs frames of 1/30 s and hands the scripts taps, keys and pauses,
// one command a line on standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// These names become children of the PlaySounds root, so PlaySounds finds each one as
	/// "PlaySounds/" plus the name, and its AudioSource prints "sound: " plus the name when played.
	/// </summary>
	static readonly string[] sounds = { "Button_GoBack", "Button_OpenWorld", "Button_LockedLevel_Click" };

	static void Main() {
		Boot();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>The objects kept across scenes, then the world map (scene 3).</summary>
	public static void Boot() {
		// NameToLayer("GUI") then gives 8, the layer that the back button and the world boards are
		// put on below.
		Engine.layerNames[8] = "GUI";
		// This must be set before the LoadLevel below, because the pending load at the end of a
		// frame passes its level to this builder.
		Engine.sceneBuilder = BuildScene;
		// Build holds back each added script's Awake until the whole lambda has run, so
		// StagesParser and LifeManager wake only after every object here exists.
		Engine.Build(() => {
			GameObject mainCamera = Make("Main Camera");
			mainCamera.tag = "MainCamera";
			mainCamera.transform.position = new Vector3(0, 0, -10);
			mainCamera.AddComponent<Camera>();
			GameObject.DontDestroyOnLoad(mainCamera);
			Make("StagesParser").AddComponent<StagesParser>();
			GameObject lives = Make("LifeManager");
			lives.AddComponent<LifeManager>();
			Make("Extension", lives.transform);
			GameObject playSounds = Make("PlaySounds");
			foreach (string sound in sounds)
				Make(sound, playSounds.transform).AddComponent<AudioSource>();
			GameObject.DontDestroyOnLoad(playSounds);
		});
		// LoadLevel only marks the scene as pending. The first frame builds scene 3 at its end,
		// and the second runs the new scripts' Start and first Update.
		Application.LoadLevel(3);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>Runs one command and prints the status line.</summary>
	public static void Run(string line) {
		// Extra spaces are dropped. A blank line gives no words, so the null case returns without
		// printing a status.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture reads "1.5" the same in every locale. A missing argument or a bad
		// number throws, and Main does not catch it.
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault()) {
			case "tap":
				Drag(Number(1), Number(2), Number(1), Number(2));
				break;
			case "drag":
				Drag(Number(1), Number(2), Number(3), Number(4));
				break;
			case "back":
				// The key is held for one frame. Since Frame copies the held keys at its end,
				// GetKeyUp(Escape) is true in the second frame.
				Engine.SetKey(KeyCode.Escape, true);
				Engine.Frame();
				Engine.SetKey(KeyCode.Escape, false);
				Engine.Frame();
				break;
			case "wait":
				// Seconds are turned into whole frames: "wait 2" runs 2 / (1/30) = 60 frames, and
				// "wait 0.01" rounds to 0 and runs none.
				for (int frame = (int)Math.Round(Number(1) / Engine.frameTime); frame > 0; frame--)
					Engine.Frame();
				break;
			case "pause":
				Engine.Pause(true);
				// The clock can't be wound on, so the saved pause moment is moved back instead.
				TimeSpan pausedAt = TimeSpan.Parse(PlayerPrefs.GetString("pausedTime"));
				PlayerPrefs.SetString("pausedTime", pausedAt.Subtract(TimeSpan.FromSeconds(Number(1))).ToString());
				Engine.Pause(false);
				break;
			case "load":
				// The cast truncates, so "load 4.9" loads 4. The new scene is built at the end of
				// this frame, and its scripts start on the next one.
				Application.LoadLevel((int)Number(1));
				Engine.Frame();
				break;
			case "liana":
				// Make with no parent never reuses an object, so each "liana" command adds another
				// Liana root.
				GameObject liana = Make("Liana");
				GameObject monkey = Make("Monkey", liana.transform);
				monkey.tag = "Monkey";
				// Outside Build, Awake runs inside AddComponent. The monkey therefore has its tag
				// and controller before the liana's script wakes.
				monkey.AddComponent<MonkeyController2D>();
				liana.AddComponent<LianaAnimationEvent>();
				// SendMessage reaches only the Liana's own components, not the Monkey child.
				liana.SendMessage("OtkaciMajmuna");
				break;
			case "show":
				// A name goes through GameObject.Find, so an inactive or missing object gives null
				// and prints nothing.
				foreach (GameObject root in words.Length > 1 ? new[] { GameObject.Find(words[1]) } : Engine.Roots())
					if (root != null)
						Show(root.transform, 0);
				break;
			case null:
				return;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		Console.WriteLine(Status());
	}

	static string Status() => "scene " + Application.loadedLevel + ", lives " + LifeManager.currentLives + ", lives timer " + LifeManager.LivesTimer;

	/// <summary>Press, move over ten frames, release.</summary>
	static void Drag(float x1, float y1, float x2, float y2) {
		// This gives eleven pressed frames at steps 0 to 10. For "drag 0 0 100 0", x runs 0, 10, …
		// 100, then one release frame follows.
		for (int step = 0; step <= 10; step++) {
			Engine.SetMouse(x1 + (x2 - x1) * step / 10, y1 + (y2 - y1) * step / 10, true);
			Engine.Frame();
			// For a tap the loop stops after the first pressed frame, so a tap is one press frame
			// and one release frame.
			if (x1 == x2 && y1 == y2)
				break;
		}
		Engine.SetMouse(x2, y2, false);
		Engine.Frame();
	}

	static void Show(Transform t, int depth) {
		// An inactive object is skipped together with all its children.
		if (!t.gameObject.activeSelf)
			return;
		string line = new string(' ', depth * 2) + t.name;
		if (t.GetComponent<TextMesh>() != null)
			line += " \"" + t.GetComponent<TextMesh>().text + "\"";
		// Only roots print a position, and for a root that is its world position.
		if (t.parent == null)
			line += string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", t.position.x, t.position.y);
		if (t.renderer != null && !t.renderer.enabled)
			line += " (renderer off)";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), depth + 1);
	}

	/// <summary>Makes the objects of a path under a parent (a root without one), reusing those there.</summary>
	static GameObject Make(string path, Transform under = null) {
		GameObject made = null;
		foreach (string name in path.Split('/')) {
			Transform found = under == null ? null : under.Find(name);
			made = found != null ? found.gameObject : new GameObject(name);
			made.transform.parent = under;
			under = made.transform;
		}
		return made;
	}

	static void BuildScene(int level) {
		// Any other level builds nothing, so after the load only the kept roots remain.
		if (level == 3)
			WorldMap();
		else if (level == 4)
			LevelScreen();
	}

	static void Bars() {
		GameObject back = Make("HolderButtonBack");
		back.layer = 8;
		back.AddComponent<BoxCollider>();
		Make("ButtonBack", back.transform).AddComponent<Animation>();
		Make("HolderTotalBar/TotalBar/TotalBarText").AddComponent<TextMesh>();
		Make("TotalCoinsText_Main").AddComponent<TextMesh>();
		Make("CoinsBar");
		Make("Shop");
	}

	static void WorldMap() {
		Bars();
		Make("FacebookManager").AddComponent<FacebookManager>();
		// One board is made per StagesParser.totalSets, named "0", "1" and so on, with backgrounds
		// numbered from 1.
		Transform[] worlds = new Transform[StagesParser.totalSets];
		for (int i = 0; i < worlds.Length; i++) {
			GameObject world = Make(i.ToString());
			world.layer = 8;
			world.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
			Make("HolderWorld", world.transform).AddComponent<Animation>();
			Make("HolderWorld/BoardWorld/HolderWorldsPictures/WorldBg" + (i + 1), world.transform);
			Make("HolderWorld/BoardWorld/HolderWorldsPictures/LockedWorld/RequiredStarsHolder/RequiredStarsText", world.transform).AddComponent<TextMesh>();
			Make("HolderWorld/WorldStarsText", world.transform).AddComponent<TextMesh>();
			Make("HolderWorld/WorldLevelStar", world.transform).AddComponent<SpriteRenderer>();
			worlds[i] = world.transform;
		}
		Make("WorldManager").AddComponent<WorldManager>().obj = worlds;
	}

	static void LevelScreen() {
		GameObject grid = Make("Grid1");
		for (int k = 0; k < 10; k++) {
			Transform board = Make(k + "/HolderLevelBoard", grid.transform).transform;
			Make("LevelClose", board);
			Transform open = Make("LevelsOpen", board).transform;
			Make("LevelsNumberTextUp", open).AddComponent<TextMesh>();
			Make("LevelsNumberTextDown", open).AddComponent<TextMesh>();
			for (int leaf = 1; leaf <= 4; leaf++)
				Make("Leaf" + leaf, open);
			for (int star = 1; star <= 3; star++) {
				GameObject holder = Make("HolderStar" + star, open);
				holder.AddComponent<Animation>();
				// Only the third star's shine is named "Shine3". Every shine renderer starts off.
				Make("HolderShine/Shine" + (star == 3 ? "3" : ""), holder.transform).AddComponent<SpriteRenderer>().enabled = false;
				Make("Stars" + star + "Partikli", holder.transform).AddComponent<ParticleSystem>();
			}
		}
		Transform numbers = Make("World").transform;
		for (int n = 1; n <= 10; n++) {
			// Make returns the inner Number, so the holder is looked up again to switch it off as
			// well.
			Make("WorldNumber" + n + "/Number", numbers).SetActive(false);
			numbers.Find("WorldNumber" + n).gameObject.SetActive(false);
		}
		Bars();
		LevelManager levels = Make("LevelManager").AddComponent<LevelManager>();
		levels.obj = new[] { grid.transform };
		levels.arrayOfLeafs = Enumerable.Range(1, 4).Select(n => new Sprite { name = "Leaf" + n }).ToArray();
	}
}
