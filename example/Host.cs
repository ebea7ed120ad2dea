/*
 * Drives the game from typed commands. Main reads lines from a file named on the command line, or
 * from standard input, echoes each line and hands it to Run. The constructor seeds the random
 * generator, registers the menu and game builders as levels 0 and 1, loads the menu and runs one
 * frame. Run turns each command into one of these: a tap, a held key, a shot's collision, a wait
 * in game time, a block placement, or a setting for sign-in, ads or screen size. A tap, key,
 * strike or placement that takes effect runs one frame afterwards. Show prints what is visible
 * and, during a game, the score line and the 5 × 4 board.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the levels, turns typed lines into taps, keys and the shot's
/// collisions, runs the frames between them and prints what the game shows.
/// </summary>
public class Host {

	const string Help = "tap NAME | tap ROW COL | key escape|return | strike ROW COL | wait SECONDS | signin ok|fail"
		+ " | ad none|finished|skipped|failed | screen WIDTH HEIGHT | place ROW COL PREFAB | show";
	// The board's colours by tag: blue, red, yellow, green, multi, time, second shot, double, shield, colour set.
	const string Colours = ".BRYGMTSDIC";

	static void Main (string[] args) {
		TextReader input = args.Length > 0 ? File.OpenText (args [0]) : Console.In;
		var host = new Host ();
		string line;
		// Stops at end of input, or once a script has asked the application to quit.
		while (!Application.quitRequested && (line = input.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			host.Run (line);
		}
	}

	/// <summary>
	/// The fixed seed makes the random colours repeat from one run to the next. The single frame
	/// lets the menu's scripts run Awake and Start before the first command.
	/// </summary>
	public Host (int seed = 1) {
		UnityEngine.Random.InitState (seed);
		Engine.levels [0] = Scenes.Menu;
		Engine.levels [1] = Scenes.Game;
		Engine.Load (0);
		Engine.Frame ();
	}

	public void Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#")) {
			return;
		}
		// The key joins the command word to its word count, so "tap 2 3" becomes "tap3" and "tap
		// NewGame" becomes "tap2". Any other argument count falls through to the help text.
		switch (w [0] + w.Length) {
		case "tap2":
			// Only the first active object of that name that has a collider can be tapped.
			Tap (Engine.objects.FirstOrDefault (o => o.name == w [1] && o.activeInHierarchy && o.GetComponent<Collider2D> () != null), w [1]);
			break;
		case "tap3":
			Tap (Core (int.Parse (w [1]), int.Parse (w [2])), line);
			break;
		case "key2":
			// The key is held for exactly one frame, so a script polling input sees it once.
			KeyCode key = Enum.Parse<KeyCode> (w [1], true);
			Input.held.Add (key);
			Engine.Frame ();
			Input.held.Remove (key);
			break;
		case "strike3":
			Strike (int.Parse (w [1]), int.Parse (w [2]));
			break;
		case "wait2":
			Engine.Run (float.Parse (w [1]));
			break;
		case "signin2":
			PlayGamesPlatform.noConnection = w [1] == "fail";
			break;
		case "ad2":
			Advertisement.ready = w [1] != "none";
			// The name is parsed case-blind, so "skipped" gives ShowResult.Skipped. With "none" no
			// ad is ready.
			Advertisement.viewerEnds = w [1] == "none" ? ShowResult.Failed : Enum.Parse<ShowResult> (w [1], true);
			break;
		case "screen3":
			Screen.currentResolution = new Resolution { width = int.Parse (w [1]), height = int.Parse (w [2]) };
			break;
		case "place4":
			Place (int.Parse (w [1]), int.Parse (w [2]), w [3]);
			break;
		case "show1":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: " + Help);
			break;
		}
	}

	// A tap reaches an active object whose collider is enabled, as OnMouseDown.
	void Tap (GameObject target, string what) {
		if (target == null || !target.activeInHierarchy || !target.GetComponent<Collider2D> ().enabled) {
			Console.WriteLine ("nothing to tap at " + what);
			return;
		}
		target.SendMessage ("OnMouseDown");
		Engine.Frame ();
	}

	// What the physics would report when the shot in play meets the block.
	void Strike (int row, int col) {
		// Tag "11" marks the first shot and "12" the second, so the first shot is preferred.
		GameObject shot = GameObject.FindGameObjectWithTag ("11") ?? GameObject.FindGameObjectWithTag ("12");
		GameObject core = Core (row, col);
		if (shot == null || core == null || !core.activeInHierarchy) {
			Console.WriteLine (shot == null ? "no shot in play" : "no block at " + row + " " + col);
			return;
		}
		// Passing an argument makes SendMessage pick the one-parameter OnCollisionEnter2D.
		core.SendMessage ("OnCollisionEnter2D", new Collision2D (shot));
		Engine.Frame ();
	}

	// Puts a block of one of the level's prefabs on the board in place of the one there.
	void Place (int row, int col, string prefab) {
		// The old block is only deactivated, not removed from the scene.
		GameObject old = Board () [row, col];
		old.SetActive (false);
		var block = (GameObject)UnityEngine.Object.Instantiate (Scenes.made [prefab], old.transform.position, Quaternion.identity);
		// The new block keeps the old one's name, because CubeState reads the column from the
		// third character of its parent's name.
		block.name = old.name;
		block.transform.parent = Scenes.made ["CubeGroup"].transform;
		Board () [row, col] = block;
		Engine.Frame ();
	}

	GameObject[,] Board () {
		// The menu has no Generator, so every cell is null there and Core finds nothing.
		return Scenes.made.TryGetValue ("Generator", out GameObject generator) ? generator.GetComponent<CubeGenerator> ().array : new GameObject[5, 4];
	}

	GameObject Core (int row, int col) {
		// Gives null for an empty cell or for a block without a "Cube" child.
		return Board () [row, col]?.transform.Find ("Cube")?.gameObject;
	}

	public void Show () {
		// Drops clones, except GUIText popups, and every part of a board block: the block, its
		// core and the core's mark, found by a CubeMover on the object, its parent or its
		// grandparent. The grid below prints those blocks instead.
		var shown = Engine.objects.Where (o => o.activeInHierarchy && (!o.name.EndsWith ("(Clone)") || o.GetComponent<GUIText> () != null) && o.GetComponent<CubeMover> () == null
			&& o.transform.parent?.GetComponent<CubeMover> () == null && o.transform.parent?.parent?.GetComponent<CubeMover> () == null);
		// Each object with its sprite and the animation last asked for.
		Console.WriteLine ("shown: " + string.Join (", ", shown.Select (o => o.name + (o.GetComponent<SpriteRenderer> ()?.sprite != null ? " [" + o.GetComponent<SpriteRenderer> ().sprite.name + "]" : "")
			+ (o.GetComponent<Animator> ()?.trigger != null ? " (" + o.GetComponent<Animator> ().trigger + ")" : ""))));
		var texts = shown.Select (o => (o.name, text: o.GetComponent<Text> ()?.text, gui: o.GetComponent<GUIText> ())).Where (t => !string.IsNullOrEmpty (t.text) || t.gui != null);
		Console.WriteLine ("texts: " + string.Join (" | ", texts.Select (t => t.name + (t.gui != null ? " " + t.gui.fontSize + "pt \"" + t.gui.text : " \"" + t.text.Replace ("\n", " ")) + "\"")));
		Console.WriteLine ("volume " + AudioListener.volume + (Social.localUser.authenticated ? ", signed in" : ", not signed in"));
		if (Engine.level == 1) {
			// A negative time left prints as 0.0. The hit colour indexes Colours by
			// RandomGenerator.identity, so 2 gives 'R'.
			Console.WriteLine ("score " + GUIScore.score + ", level " + GUIScore.level + ", time left " + Math.Max (0, Timer.gameTimeLeft).ToString ("0.0")
				+ ", shots " + Launcher.shotsInPlay + ", combo x" + Projectile.multiplier + ", hit " + Colours [RandomGenerator.identity]);
			for (int row = 0; row < 5; row++) {
				// Each core's numeric tag indexes Colours, so tag "3" prints 'Y'. A missing or
				// inactive core prints '.'.
				Console.WriteLine ("  " + string.Join (" ", Enumerable.Range (0, 4).Select (col => Core (row, col)?.activeInHierarchy == true ? Colours [int.Parse (Core (row, col).tag)] : '.')));
			}
		}
	}
}
