// The engine's part, played from the console: builds the scene of the level loaded, with the fields
// set as the Inspector would, runs the frames at 30 a second and passes on the player's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example {

	/// <summary>
	/// Each "wait" becomes whole frames of this length, rounded: "wait 4.5" gives 135 frames, "wait
	/// 0.2" gives 6, and a wait under half a frame still steps one.
	/// </summary>
	const float Frame = 1f / 30;
	static string built;
	/// <summary>
	/// The Application.levelsLoaded count that built belongs to. A level that a script loads moves
	/// the count on, and the next Settle rebuilds.
	/// </summary>
	static int loads;
	// The buttons: the object that the engine sends each to, and the method.
	static readonly Dictionary<string, string[]> Buttons = new Dictionary<string, string[]> {
		{ "fire", new[] { "Main Camera", "Fire" } },
		{ "pause", new[] { "GameController", "GamePaused" } },
		{ "resume", new[] { "GameController", "GameResume" } },
		{ "retry", new[] { "GameController", "GameReload" } },
		{ "menu", new[] { "GameController", "GoToMainMenu" } },
		{ "next", new[] { "GameController", "ContinueGamewithNewMission" } },
	};

	public static void Main (string[] args) {
		Console.WriteLine (Load (args.Length > 0 ? args [0] : "Level1"));
		for (string line; (line = Console.ReadLine ()) != null;) Console.WriteLine (Command (line));
	}

	/// <summary>
	/// LoadLevel empties the scene, so the frame that "wait 0" steps runs on nothing. Settle then
	/// builds the level and starts its scripts in a zero-second frame.
	/// </summary>
	public static string Load (string level) {
		Application.LoadLevel (level);
		return Command ("wait 0");
	}

	// Runs one command and answers with the status line, or says that the command is unknown.
	public static string Command (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 4 && w [0] == "aim") {
			Transform cam = Camera.main.transform;
			// The camera turns to face the given world point from where it stands; a coordinate
			// that is not a number throws out of Command.
			cam.rotation = Quaternion.LookRotation (new Vector3 (float.Parse (w [1]), float.Parse (w [2]), float.Parse (w [3])) - cam.position);
		} else if (w.Length == 2 && w [0] == "wait") {
			// At least one frame: "wait 0" steps a single frame.
			for (int i = 0; i < Math.Max (1, Math.Round (float.Parse (w [1]) / Frame)); i++) {
				Engine.Frame (Frame);
				// Settling after every frame builds a level that a script loaded during that frame
				// before the next one, so no frame runs on an empty scene.
				Settle ();
			}
		} else if (w.Length == 1 && Buttons.ContainsKey (w [0])) {
			GameObject target = GameObject.Find (Buttons [w [0]] [0]);
			if (target == null) return "no " + w [0] + " button in " + built;
			target.SendMessage (Buttons [w [0]] [1]);
			// Buttons such as "retry" load a level inside SendMessage, and settling here lets this
			// answer already describe the new scene.
			Settle ();
		} else {
			return "unknown command: " + line;
		}
		return Status ();
	}

	// Builds the scene that a script loaded, when it is one of this code's levels.
	static void Settle () {
		// Without a load since the last build this returns at once, so calling it after each frame
		// leaves a running scene alone.
		if (loads == Application.levelsLoaded) return;
		loads = Application.levelsLoaded;
		built = Application.loadedLevelName;
		if (built == "Level1" || built == "Level2") Build (built);
		// Starts the new scripts with zero seconds, so no game time passes.
		Engine.Frame (0);
	}

	static string Status () {
		if (built != "Level1" && built != "Level2") return built + " loaded (not part of this code)";
		var shown = new[] { "ZoomView", "ZoomLayer", "GamePausedLayer", "GameOverLayer", "onScreenBlood" }.Where (n => GameObject.Find (n) != null);
		var soldiers = GameObject.FindGameObjectsWithTag ("EnemySoldier1").Concat (GameObject.FindGameObjectsWithTag ("EnemySoldier"));
		// HealthBar is read with a null check because it can be gone, and soldiers whose script
		// has set isDestroyed are not counted.
		return string.Format ("{0} | kills {1} | health {2} | wave {3:0.0} s | timeScale {4} | bar {5:0.00} | unlocked {6} | soldiers {7} | holes {8} | shown {9} | complete layer y {10:0.00} | kill camera {11} | gun {12}",
			built, GameObject.Find ("KillsText").GetComponent<TextMesh> ().text, Constants.PlayerHealth, Constants.TimeForWave, Time.timeScale,
			GameObject.Find ("HealthBar")?.transform.localScale.x, PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED),
			soldiers.Count (s => !s.GetComponent<CivilFighterEnemyScript> ().isDestroyed), GameObject.FindGameObjectsWithTag ("Hole").Length,
			string.Join (",", shown), GameObject.Find ("LevelCompleteLayer").transform.position.y,
			GameObject.FindGameObjectsWithTag ("KillCamera").FirstOrDefault ()?.name ?? "-", GameObject.Find ("Main Camera").GetComponent<Animation> ().playing);
	}

	// The scene as the editor holds it. The soldiers stand 50 ahead of the camera: the CivilFighter
	// at x -5, the Soldier2 at x 5, heads at y 1.7 and bodies at y 0.8; a wall stands behind them.
	static void Build (string level) {
		// Prefabs are inactive, so Find, tag searches, frames and rays pass over them; only their
		// Instantiate copies take part.
		GameObject timer = Prefab ("Timer", "Untagged");
		timer.AddComponent<Timer> ();
		GameObject fighter = Soldier ("CivilFighter", "EnemySoldier1", "EnemySoldierHead", "EnemySoldierBody", -5, typeof (CivilFighterEnemyScript));
		GameObject soldier2 = Soldier ("Soldier2", "EnemySoldier", "EnemySoldierTowersHead", "EnemySoldierTowers", 5, typeof (EnemySoldier2Script));
		// Only Level1 places a soldier of each type here, and both types stay with the controller
		// as prefabs.
		if (level == "Level1") {
			UnityEngine.Object.Instantiate (fighter);
			UnityEngine.Object.Instantiate (soldier2);
		}
		Part (null, "Wall", "Untagged", new Vector3 (0, 0, 60), new Vector3 (200, 200, 1));

		GameObject bar = new GameObject ("HealthBar");
		bar.AddComponent<Renderer> ();
		bar.AddComponent<HealthBarManager> ();
		GameObject blood = new GameObject ("onScreenBlood");
		blood.AddComponent<Renderer> ();
		GameObject zoomView = new GameObject ("ZoomView"), paused = new GameObject ("GamePausedLayer"), over = new GameObject ("GameOverLayer");
		// These layers stay off until the controller turns them on, and while off neither Find nor
		// Status sees them.
		paused.SetActive (false);
		over.SetActive (false);
		new GameObject ("LevelCompleteLayer").transform.position = new Vector3 (0, 6, 0);

		// The MainCamera tag is what Camera.main looks for, and at y 1.7 the camera is level with
		// the soldiers' heads.
		GameObject cam = new GameObject ("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3 (0, 1.7f, 0);
		cam.AddComponent<Camera> ();
		cam.AddComponent<Animation> ();
		Inspector (cam.AddComponent<GunFireScriptSniper> (), "prefab_timer", timer, "HolesPrefab", Prefab ("Hole", "Hole"), "HolesPrefab1", Prefab ("Hole1", "Hole"), "ZoomView", zoomView,
			"Anim", new GunFireScriptSniper.SniperGunAnimations { Bolt = new AnimationClip { name = "Bolt" }, Idle = new AnimationClip { name = "Idle" }, Shoot = new AnimationClip { name = "Shoot" } });
		GameObject sound = new GameObject ("SoundManager");
		sound.AddComponent<AudioSource> ();
		Inspector (sound.AddComponent<SoundManager> (), "SniperGunSound", new AudioClip { name = "SniperGun" }, "ReloadSound", new AudioClip { name = "Reload" });

		Inspector (new GameObject ("GameController").AddComponent (level == "Level1" ? typeof (GameControllerlevel1) : typeof (Level2GameControllerScript)),
			"GameOverLayer", over, "GamePausedLayer", paused, "ZoomLayer", new GameObject ("ZoomLayer"), "onScreenBlood", blood, "prefab_timer", timer,
			"SoldierPrefab", fighter, "Soldier2prefab", soldier2, "EnemiesKillsText", new GameObject ("KillsText").AddComponent<TextMesh> ());
	}

	static GameObject Prefab (string name, string tag) {
		GameObject g = new GameObject (name) { tag = tag };
		g.SetActive (false);
		return g;
	}

	static GameObject Soldier (string name, string tag, string headTag, string bodyTag, float x, Type script) {
		GameObject s = Prefab (name, tag);
		s.transform.position = new Vector3 (x, 0, 50);
		Part (s, "Head", headTag, new Vector3 (x, 1.7f, 50), new Vector3 (0.3f, 0.3f, 0.3f));
		Part (s, "Body", bodyTag, new Vector3 (x, 0.8f, 50), new Vector3 (0.6f, 1.4f, 0.4f));
		Component e = s.AddComponent (script);
		for (int i = 0; i < 3; i++) {
			GameObject k = new GameObject ("KillCamera" + i) { tag = "KillCamera" };
			k.transform.parent = s.transform;
			k.SetActive (false);
			// For i 0, 1 and 2 the fields are CivilFighterCamera, CivilFighterCamera1 and
			// CivilFighterCamera2; Instantiate points each copy's fields at the copy's own
			// cameras.
			Inspector (e, "CivilFighterCamera" + (i == 0 ? "" : i.ToString ()), k.AddComponent<Camera> ());
		}
		return s;
	}

	static void Part (GameObject parent, string name, string tag, Vector3 position, Vector3 size) {
		GameObject g = new GameObject (name) { tag = tag };
		// The parent is set before the position, so the position given is a world one; the wall
		// has no parent.
		g.transform.parent = parent?.transform;
		g.transform.position = position;
		g.AddComponent<BoxCollider> ().size = size;
	}

	// Sets public fields by name, as the Inspector does.
	static void Inspector (Component c, params object[] fields) {
		// Fields come as name, value pairs, read from the public instance fields of the
		// component's class; an unknown name or a value of the wrong type throws.
		for (int i = 0; i < fields.Length; i += 2) c.GetType ().GetField ((string)fields [i]).SetValue (c, fields [i + 1]);
	}
}
