// Stand-in for the engine (UnityEngine): its objects, scripts, coroutines and frame loop. No engine
// runs on this machine, so the host (example/ and tests/) builds the scenes from these classes and
// runs frames through Engine, the one class here that is not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		// Clones the whole hierarchy into the scene with a copy of each script's fields; references
		// into the original hierarchy point at the clone's parts, all others stay as they were.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object> ();
			// The original is always cast to GameObject, so passing a component throws here. Unity
			// also clones a component and returns the clone's matching component.
			GameObject copy = Copy ((GameObject)original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.rotation = rotation;
			copy.transform.position = position;
			foreach (MonoBehaviour script in map.Values.OfType<MonoBehaviour> ()) {
				for (Type t = script.GetType (); t.Assembly != typeof (Object).Assembly; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (script);
						if (value != null && map.TryGetValue (value, out object clone)) {
							f.SetValue (script, clone);
						}
					}
				}
			}
			Engine.Join (copy);
			Engine.WakeUp (copy);
			return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<object, object> map) {
			var copy = new GameObject (original.name, false);
			copy.tag = original.tag;
			copy.selfActive = original.selfActive;
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components.Skip (1)) {
				Component k = c.CopyTo (copy);
				copy.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in original.transform) {
				Copy (child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();
		internal bool selfActive = true, inScene, destroyed;

		public GameObject (string name) : this (name, true) {
		}

		internal GameObject (string name, bool join) {
			this.name = name;
			components.Add (new Transform { gameObject = this });
			if (join) {
				Engine.Join (this);
			}
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }

		public void SetActive (bool value) {
			if (selfActive == value) {
				return;
			}
			selfActive = value;
			if (value) {
				Engine.WakeUp (this);
			} else {
				Engine.StopInactive ();
			}
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Awake is not called here; it waits for the next frame or a WakeUp. Unity calls Awake
		/// during AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		/// <summary>
		/// A message that no script receives is silently dropped here. Unity's default SendMessage
		/// logs an error when there is no receiver.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			Engine.Send (this, methodName, value);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		/// <summary>
		/// Any tag, defined or not, just gives an empty array here. Unity throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component CopyTo (GameObject owner) {
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		Vector3 worldPosition;
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		// Positions are kept in world space; children move with their parent.
		public Vector3 position {
			get { return worldPosition; }
			set { Shift (value - worldPosition); }
		}

		void Shift (Vector3 by) {
			worldPosition = worldPosition + by;
			foreach (Transform child in children) {
				child.Shift (by);
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		/// <summary>
		/// Only a direct child with exactly this name is found. Unity's Transform.Find also follows
		/// slash-separated paths through grandchildren.
		/// </summary>
		public Transform Find (string name) {
			return children.FirstOrDefault (c => c.name == name);
		}

		public IEnumerator GetEnumerator () {
			return children.ToList ().GetEnumerator ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine);
		}

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (new Engine.Call { owner = this, method = methodName, at = Engine.now + time - 1e-6 });
		}

		public static void print (object message) {
			Debug.Log (message);
		}

		internal override Component CopyTo (GameObject owner) {
			var c = (MonoBehaviour)base.CopyTo (owner);
			c.awoken = c.started = false;
			return c;
		}
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction {
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	/// <summary>
	/// The host's side: the scene, the levels and the frame loop. Awake runs when a script first
	/// becomes active, Start once before its first Update, Update each frame while its object is
	/// active and the script enabled; coroutines and Invoke resume on game time.
	/// </summary>
	public static class Engine {
		public static float frameTime = 0.02f;
		public static int frameCount;
		public static int level = -1;
		public static Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		public static List<GameObject> objects = new List<GameObject> ();
		internal static double now;
		internal static int pendingLevel = -1;
		internal static List<Call> invokes = new List<Call> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

		internal class Call {
			public MonoBehaviour owner;
			public string method;
			public double at;
		}

		/// <summary>Clears the scene and builds the level that the host registered.</summary>
		public static void Load (int n) {
			foreach (GameObject o in objects) {
				o.destroyed = true;
				o.inScene = false;
			}
			objects.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			level = n;
			levels [n] ();
		}

		/// <summary>Takes an object and its children out of the scene, to be used as a prefab.</summary>
		public static void Prefab (GameObject go) {
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform) {
				Prefab (child.gameObject);
			}
		}

		public static void Run (float seconds) {
			double end = now + seconds - 1e-6;
			while (now < end && !Application.quitRequested) {
				Frame ();
			}
		}

		public static void Frame () {
			now += frameTime;
			frameCount++;
			List<MonoBehaviour> scripts = objects.ToList ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour s in scripts) {
				Awake (s);
			}
			foreach (MonoBehaviour s in scripts.Where (s => s.awoken && !s.started && Live (s))) {
				s.started = true;
				Invoke (s, "Start", null);
			}
			foreach (MonoBehaviour s in scripts.Where (s => s.started && s.enabled && Live (s))) {
				Invoke (s, "Update", null);
			}
			foreach (Coroutine c in coroutines.ToList ()) {
				if (!c.done && !Live (c.owner)) {
					c.done = true;
				}
				if (!c.done && c.frame < frameCount && now >= c.resumeAt) {
					Step (c);
				}
			}
			coroutines.RemoveAll (c => c.done);
			foreach (Call call in invokes.Where (i => now >= i.at).ToList ()) {
				invokes.Remove (call);
				if (!call.owner.gameObject.destroyed) {
					Invoke (call.owner, call.method, null);
				}
			}
			if (pendingLevel >= 0) {
				int n = pendingLevel;
				pendingLevel = -1;
				Load (n);
			}
		}

		internal static void Join (GameObject go) {
			go.inScene = true;
			objects.Add (go);
			foreach (Transform child in go.transform) {
				Join (child.gameObject);
			}
		}

		internal static void WakeUp (GameObject go) {
			foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour> ().ToList ()) {
				Awake (s);
			}
			foreach (Transform child in go.transform) {
				WakeUp (child.gameObject);
			}
		}

		internal static void StopInactive () {
			foreach (Coroutine c in coroutines.Where (c => !Live (c.owner))) {
				c.done = true;
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (!Live (owner)) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (c);
			Step (c);
			return c;
		}

		internal static void Send (GameObject go, string name, object value) {
			foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour> ().ToList ()) {
				if (value != null && Method (s.GetType (), name, 1) != null) {
					Invoke (s, name, value);
				} else {
					Invoke (s, name, null);
				}
			}
		}

		static void Awake (MonoBehaviour s) {
			if (!s.awoken && Live (s)) {
				s.awoken = true;
				Invoke (s, "Awake", null);
			}
		}

		static bool Live (MonoBehaviour s) {
			return !s.gameObject.destroyed && s.gameObject.inScene && s.gameObject.activeInHierarchy;
		}

		static void Step (Coroutine c) {
			try {
				if (!c.routine.MoveNext ()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				c.done = true;
				Fail (e);
				return;
			}
			var wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = now + (wait != null ? wait.seconds : 0) - 1e-6;
			c.frame = frameCount;
		}

		static void Invoke (MonoBehaviour s, string name, object value) {
			MethodInfo m = Method (s.GetType (), name, value == null ? 0 : 1);
			try {
				m?.Invoke (s, value == null ? null : new [] { value });
			} catch (TargetInvocationException e) {
				Fail (e.InnerException);
			}
		}

		static MethodInfo Method (Type type, string name, int args) {
			if (!methods.TryGetValue ((type, name, args), out MethodInfo found)) {
				for (Type t = type; found == null && t != typeof (MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == args);
				}
				methods [(type, name, args)] = found;
			}
			return found;
		}

		// What a script throws is logged, and the engine goes on, as a player's build would.
		static void Fail (Exception e) {
			string at = (e.StackTrace ?? "").Split ('\n').FirstOrDefault ()?.Trim ();
			Debug.LogError (e.GetType ().Name + ": " + e.Message + " " + at);
		}
	}
}
