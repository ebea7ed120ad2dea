// Stand-in for the engine's (UnityEngine) values and static services: maths, time, input, the
// screen, saved preferences, the application and the log. The host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		/// <summary>
		/// All-default here, as the struct has no fields; Unity's identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	/// <summary>A blend from one colour to another.</summary>
	public class Gradient {
		public Color from = new Color (0, 0, 0, 1);
		public Color to = new Color (1, 1, 1, 1);

		public Color Evaluate (float time) {
			return new Color (from.r + (to.r - from.r) * time, from.g + (to.g - from.g) * time, from.b + (to.b - from.b) * time, from.a + (to.a - from.a) * time);
		}
	}

	public static class Mathf {
		/// <summary>
		/// A negative t stays negative here, because % keeps its sign; Unity's PingPong always
		/// stays between 0 and length.
		/// </summary>
		public static float PingPong (float t, float length) {
			t = t % (2 * length);
			return t > length ? 2 * length - t : t;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static void InitState (int seed) {
			generator = new System.Random (seed);
		}

		// The upper bound is excluded, as in the engine.
		public static int Range (int min, int max) {
			return min < max ? generator.Next (min, max) : min;
		}

		/// <summary>
		/// Never returns max here, as NextDouble stays below 1; Unity's float Range can return max.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (float)generator.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.frameTime; } }
	}

	public enum KeyCode {
		None = 0,
		Return = 13,
		Escape = 27
	}

	public static class Input {
		// The keys the host holds down.
		public static HashSet<KeyCode> held = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) {
			return held.Contains (key);
		}

		/// <summary>
		/// An unknown name gives false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKey (string name) {
			return Enum.TryParse (name, true, out KeyCode key) && held.Contains (key);
		}
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		// Set by the host.
		public static Resolution currentResolution = new Resolution { width = 1080, height = 1920 };
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>Kept in a file, so that values survive a restart of the program.</summary>
	public static class PlayerPrefs {
		static string file = "playerprefs.txt";
		static Dictionary<string, int> values;

		/// <summary>The host's call: keep the values in another file.</summary>
		public static void Use (string path) {
			file = path;
			values = null;
		}

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (File.Exists (file)) {
						foreach (string line in File.ReadAllLines (file).Where (l => l.Contains ('='))) {
							values [line.Substring (0, line.LastIndexOf ('='))] = int.Parse (line.Substring (line.LastIndexOf ('=') + 1));
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static int GetInt (string key) { return Values.TryGetValue (key, out int v) ? v : 0; }

		/// <summary>
		/// Writes the whole file on every set here, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetInt (string key, int value) {
			Values [key] = value;
			Save ();
		}

		public static void DeleteKey (string key) {
			Values.Remove (key);
			Save ();
		}

		public static void Save () {
			File.WriteAllLines (file, Values.Select (kv => kv.Key + "=" + kv.Value));
		}
	}

	/// <summary>Quit, OpenURL and CaptureScreenshot are recorded and printed: there is no device or renderer here.</summary>
	public static class Application {
		public static bool quitRequested;
		public static List<string> openedURLs = new List<string> ();
		public static int screenshots;

		public static bool isEditor { get { return false; } }

		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}

		public static void Quit () {
			quitRequested = true;
			Debug.Log ("[application] quit");
		}

		public static void OpenURL (string url) {
			openedURLs.Add (url);
			Debug.Log ("[application] open " + url);
		}

		public static void CaptureScreenshot (string filename, int superSize) {
			screenshots++;
			Debug.Log ("[application] screenshot " + filename + " x" + superSize + " asked (no renderer here)");
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("error: " + message);
		}
	}
}
