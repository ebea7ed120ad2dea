using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A start of the program: every static of the game and the stand-ins as at launch, a preferences
/// file (a new one, or an earlier run's), then the example's host on the menu.
/// </summary>
public class Play {
	public readonly string prefs;
	readonly Host host;

	// Each static as the program starts: values as they were, a fresh object in place of any other.
	static readonly (FieldInfo field, object value)[] launch = typeof (Cube).Assembly.GetTypes ().Concat (typeof (Engine).Assembly.GetTypes ())
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where (f => !f.IsLiteral && !f.IsInitOnly).Select (f => (f, f.GetValue (null))).ToArray ();

	public Play (Action before = null, string prefs = null) {
		foreach ((FieldInfo field, object value) in launch) {
			field.SetValue (null, value == null || value is string || value.GetType ().IsValueType ? value
				: value is Array array ? array.Clone () : Activator.CreateInstance (value.GetType ()));
		}
		this.prefs = prefs ?? Path.GetTempFileName ();
		PlayerPrefs.Use (this.prefs);
		before?.Invoke ();
		host = new Host ();
	}

	/// <summary>A game in play: a first launch, New game, the count-in over.</summary>
	public static Play InGame (Action before = null) {
		return new Play (() => { PlayerPrefs.SetInt ("HowTo", 1); before?.Invoke (); }).Do ("wait 3", "tap NewGame", "wait 7");
	}

	public Play Do (params string[] lines) {
		foreach (string line in lines) {
			host.Run (line);
		}
		return this;
	}

	public Play Hit (int row, int col) {
		return Do ("tap " + row + " " + col, "strike " + row + " " + col);
	}

	public static GameObject Obj (string name) { return Scenes.made [name]; }
	public static bool Shown (string name) { return Obj (name).activeInHierarchy; }
	public static string Text (string name) { return Obj (name).GetComponent<Text> ().text; }
	public static string Sprite (string name) { return Obj (name).GetComponent<SpriteRenderer> ().sprite?.name; }
	public static GameObject[,] Board { get { return Obj ("Generator").GetComponent<CubeGenerator> ().array; } }
	public static GameObject Core (int row, int col) { return Board [row, col].transform.Find ("Cube").gameObject; }
	public static GameObject Latest (string name) { return Engine.objects.Last (o => o.name == name + "(Clone)"); }

	/// <summary>Lays out the board's colours, a letter a block (B, R, Y, G), rows from the top.</summary>
	public static void Paint (params string[] rows) {
		for (int row = 0; row < 5; row++) {
			for (int col = 0; col < 4; col++) {
				Board [row, col].tag = Core (row, col).tag = "" + " BRYG".IndexOf (rows [row] [col]);
			}
		}
	}

	/// <summary>Makes the block's colour the one to hit.</summary>
	public static void Aim (int row, int col) {
		RandomGenerator.identity = int.Parse (Core (row, col).tag);
	}
}
