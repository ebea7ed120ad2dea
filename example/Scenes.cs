using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two levels as the engine would load them: an object for each script where the scene
/// holds it, and its fields pointing at the objects that the script expects. A field that no line
/// below sets points at the object of the same name; missing art and effects are blank
/// placeholders named after their field.
/// </summary>
public static class Scenes {

	// Everything that a level holds by name, prefabs too; field names are matched case-blind.
	public static Dictionary<string, GameObject> made;

	/// <summary>Level 0.</summary>
	public static void Menu () {
		made = new Dictionary<string, GameObject> (StringComparer.OrdinalIgnoreCase);
		MainCamera ();
		Obj ("Title");
		Obj ("BestScoreDisplay", active: false).AddComponent<Text> ();
		Obj ("NetworkStatusObj", active: false).AddComponent<SpriteRenderer> ();
		// The menu's buttons, numbered as the scripts count them; they show once sign-in is over.
		GameObject[] buttons = {
			Button<NewGame> ("NewGame", false).gameObject, Button<Hiscores> ("Leaderboard", false).gameObject,
			Button<HowToPlay> ("HowToPlay", false).gameObject, Button<Audio> ("Sound", false).gameObject,
			Button<Rate> ("Rate", false).gameObject, Button<LoginButton> ("LoginSmall", false).gameObject,
			Button<SignOut> ("LogoutSmall", false).gameObject
		};
		for (int i = 0; i < buttons.Length; i++) {
			made ["But" + (i + 1)] = made ["Button" + (i + 1)] = buttons [i];
		}
		made ["FacebookButton"] = Button ("Facebook", false);
		Button ("Achievements", false);
		made ["NewGameButton"] = made ["NewGame"];
		made ["BestScore"] = made ["BestScoreDisplay"];
		made ["NewGame"].GetComponent<NewGame> ().levelNo = 1;
		Obj ("Shot").tag = "11";
		made ["menuProjectile"] = Prefab (Obj ("MenuShot"));
		made ["menuProjectile"].tag = "11";
		Obj ("HowToPlayTitle", active: false);
		GameObject tutorial = Button<TutorialController> ("Tutorial", false).gameObject;
		made ["HowToPlayObj"] = made ["HowToPlayFill"] = made ["HowToPlayGraphic"] = made ["TutorialObj"] = tutorial;
		foreach (string part in new [] { "handTapObj", "handSwipeObj", "arrowDown", "instructionObj", "Tap" }) {
			Obj (part, tutorial, part == "arrowDown" || part == "instructionObj").AddComponent<SpriteRenderer> ();
		}
		Button<HowToPlayClose> ("Close", true, tutorial);
		// The first-run prompt: a tutorial, yes or no; no offers the sign-in.
		made ["TutGraphic"] = Obj ("TutGFX");
		Button<TutYesButton> ("TutYes", true);
		made ["TutNoButton"] = Button<TutNoButton> ("TutNo", true).gameObject;
		made ["Frame"] = Obj ("LoginFrame", active: false);
		made ["Frame2"] = Obj ("LoginFrame2", active: false);
		Button<LoginButton> ("LoginButton", false);
		Button<LoginLater> ("LoginLater", false);
		Obj ("FadeOutCanvas", active: false);
		Obj ("SoundFadeOut").AddComponent<Animator> ();
		made ["PlayControllerObj"] = Button<PlayController> ("PlayController", true).gameObject;
		Fill ();
	}

	/// <summary>Level 1.</summary>
	public static void Game () {
		made = new Dictionary<string, GameObject> (StringComparer.OrdinalIgnoreCase);
		Obj ("ScreenRes").AddComponent<ScreenRes> ();
		Obj ("Fade").AddComponent<Fade> ();
		MainCamera ().AddComponent<CameraAdjuster> ().myGradient = new Gradient ();
		GameObject generator = Obj ("Generator");
		generator.AddComponent<CubeGenerator> ();
		generator.AddComponent<NextCubeGenerator> ();
		GameObject group = Obj ("CubeGroup");
		Obj ("cubeOne", group).AddComponent<SpriteRenderer> ();
		made ["CubeCoreNext"] = Obj ("cubeTwo", group);
		made ["cubeTwo"].AddComponent<SpriteRenderer> ();
		made ["cubeTwo"].AddComponent<RandomGenerator> ();
		// The blocks: a block with CubeMover, its core "Cube" with the scripts of a hit.
		made ["Cube"] = Block<Cube> ("Block", null);
		made ["CubeCore"] = made ["Cube"].transform.Find ("Cube").gameObject;
		Block<Cube> ("CubeMulti", "5").transform.Find ("Cube").gameObject.AddComponent<Animator> ();
		for (int i = 1; i <= 4; i++) {
			Block<Cube> ("PwrUp" + i, "" + (5 + i));
		}
		Block<Cube> ("ColourSet", "10");
		Block<CubeDestroyColourSet> ("ColourSetVariant", "9");
		made ["Shot"] = Prefab (Obj ("Shot"));
		made ["Shot"].tag = "11";
		made ["Shot"].AddComponent<Projectile> ();
		made ["secondShot"] = Prefab (Obj ("SecondShot"));
		made ["secondShot"].tag = "12";
		made ["secondShot"].AddComponent<Projectile> ();
		GameObject popup = Prefab (Obj ("GUIPointsPopup"));
		popup.AddComponent<GUIText> ();
		popup.AddComponent<GUIPointsPopup> ();
		GameObject timebarFX = Prefab (Obj ("TimebarFX"));
		timebarFX.AddComponent<SpriteRenderer> ();
		timebarFX.AddComponent<GUITimebarFX> ();

		made ["GUIScoreOb"] = Obj ("Score");
		made ["Score"].AddComponent<Text> ();
		made ["Score"].AddComponent<GUIScore> ();
		GameObject timer = Obj ("Timer");
		timer.AddComponent<Timer> ();
		timer.AddComponent<Animator> ();
		timer.AddComponent<SpriteRenderer> ();
		Obj ("CountIn").AddComponent<Text> ();
		made ["CountIn"].AddComponent<GUICountIn> ();
		made ["LauncherObj"] = Obj ("Launcher");
		made ["Launcher"].AddComponent<Launcher> ();
		Obj ("ExtraLife", active: false);
		Obj ("PopUp").AddComponent<Animator> ();
		made ["PopUp"].AddComponent<GUIText> ();
		made ["PopUp"].AddComponent<GUIFontGroupLarge> ();
		Obj ("BgBase").AddComponent<Animator> ();
		Obj ("BottomPanel").AddComponent<GUIText> ();
		made ["BottomPanel"].AddComponent<GUIFontGroupSmall> ();
		made ["BottomPanel"].AddComponent<BottomPanel> ();
		Obj ("InvincibleIcon").AddComponent<Animator> ();
		Obj ("AudioTrack");
		foreach (string panel in new [] { "Blackout", "DoubleUpinPlay", "ShieldinPlay", "BGInvincible", "PersonalBest",
				"WorldRecord", "Reward10PercentTitle", "Reward20PercentTitle", "RewatchAd", "NetworkFailedGeneric", "FadeOutCanvas" }) {
			Obj (panel, active: false);
		}
		made ["InvincibleCounterOff"] = Obj ("InvincibleCounter", active: false);
		made ["InvincibleCounter"].AddComponent<Text> ();
		Button<DeactivateOnClick> ("InvinciblePointsPopup", false).DeactivateObj = made ["InvinciblePointsPopup"];
		made ["InvinciblePointsPopup"].AddComponent<Text> ();
		Obj ("NetworkStatusObj", active: false).AddComponent<SpriteRenderer> ();
		Obj ("SoundFadeOut").AddComponent<Animator> ();

		// The game-over screen: the score, then the final panel with its buttons.
		GameObject finalScore = Obj ("FinalScore", active: false);
		Obj ("FinalScoreName", finalScore).AddComponent<Text> ();
		Obj ("FinalScorePoints", finalScore).AddComponent<Text> ();
		made ["FinalSetupController"] = Obj ("FinalPanel", active: false);
		Button<ReplayButton> ("Replay", true, made ["FinalPanel"]).levelNo = 1;
		Button<NextLevel> ("Menu", true, made ["FinalPanel"]).levelNo = 0;
		made ["PostToLeaderboard"] = Button<PostScore> ("PostScore", true, made ["FinalPanel"]).gameObject;
		Button<OpenLeaderboard> ("Leaderboard", true, made ["FinalPanel"]);
		Button<Share> ("Share", true, made ["FinalPanel"]);
		Button<Ad> ("Ad", true, made ["FinalPanel"]);
		Obj ("Unlocked", made ["FinalPanel"], false).AddComponent<SpriteRenderer> ();
		Fill ();
	}

	static GameObject MainCamera () {
		GameObject camera = Obj ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<Screenshot> ();
		return camera;
	}

	static GameObject Obj (string name, GameObject parent = null, bool active = true) {
		var go = new GameObject (name);
		go.transform.parent = parent?.transform;
		go.SetActive (active);
		made [name] = go;
		return go;
	}

	static GameObject Prefab (GameObject go) {
		Engine.Prefab (go);
		return go;
	}

	// A tappable object: the engine delivers taps only to objects with an enabled collider.
	static GameObject Button (string name, bool active, GameObject parent = null) {
		GameObject go = Obj (name, parent, active);
		go.AddComponent<BoxCollider2D> ();
		go.AddComponent<SpriteRenderer> ();
		return go;
	}

	static T Button<T> (string name, bool active, GameObject parent = null) where T : Component, new () {
		return Button (name, active, parent).AddComponent<T> ();
	}

	// A block prefab, its core "Cube" and the core's selection mark; with no tag the core takes a
	// random colour.
	static GameObject Block<T> (string name, string tag) where T : Component, new () {
		var block = new GameObject (name);
		block.AddComponent<CubeMover> ();
		var core = new GameObject ("Cube");
		core.transform.parent = block.transform;
		core.AddComponent<SpriteRenderer> ();
		core.AddComponent<BoxCollider2D> ();
		T script = core.AddComponent<T> ();
		core.AddComponent<CubeState> ();
		var blackout = new GameObject ("Blackout");
		blackout.transform.parent = core.transform;
		blackout.SetActive (false);
		typeof (T).GetField ("Blackout").SetValue (script, blackout);
		if (tag == null) {
			core.AddComponent<RandomGenerator> ();
		} else {
			block.tag = core.tag = tag;
		}
		made [name] = Prefab (block);
		return block;
	}

	// Points each public field that no line above set at the object of its name, or else at a
	// blank placeholder: an effect that hides itself after a second, a sprite, a material.
	static void Fill () {
		var sprites = new Dictionary<string, Sprite> ();
		foreach (GameObject go in made.Values.Distinct ().SelectMany (Tree).ToList ()) {
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour> ().Where (s => s.GetType ().Assembly == typeof (Cube).Assembly)) {
				foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (f => f.GetValue (script) == null)) {
					made.TryGetValue (f.Name, out GameObject named);
					if (f.FieldType == typeof (GameObject)) {
						f.SetValue (script, named ?? Placeholder (f.Name));
					} else if (f.FieldType == typeof (Sprite)) {
						f.SetValue (script, sprites.TryGetValue (f.Name, out Sprite s) ? s : sprites [f.Name] = new Sprite { name = f.Name });
					} else if (f.FieldType == typeof (Material)) {
						f.SetValue (script, new Material { name = f.Name });
					} else if (named != null && typeof (Component).IsAssignableFrom (f.FieldType)) {
						f.SetValue (script, named.GetComponents<Component> ().FirstOrDefault (f.FieldType.IsInstanceOfType));
					}
				}
			}
		}
	}

	static GameObject Placeholder (string name) {
		GameObject effect = Prefab (Obj (name));
		effect.AddComponent<Expire> ().expireValue = 1;
		return effect;
	}

	static IEnumerable<GameObject> Tree (GameObject go) {
		return new [] { go }.Concat (go.transform.Cast<Transform> ().SelectMany (c => Tree (c.gameObject)));
	}
}
