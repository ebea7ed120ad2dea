// Stand-in for the engine's (UnityEngine, UnityEngine.UI) built-in components: they hold their data
// so that a run can show it; nothing is drawn, animated or simulated.
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public Color backgroundColor;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		// The orthographic mapping: the view is 2 × orthographicSize high, centred on the camera.
		public Vector3 WorldToViewportPoint (Vector3 p) {
			float aspect = Screen.currentResolution.width / (float)Screen.currentResolution.height;
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
	}

	public class Sprite : Object {
	}

	public class Material : Object {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material ();

		internal override Component CopyTo (GameObject owner) {
			var r = (Renderer)base.CopyTo (owner);
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>Keeps the last trigger and the state played.</summary>
	public class Animator : Behaviour {
		public string trigger, state;

		public void SetTrigger (string name) {
			trigger = name;
		}

		public void Play (string stateName) {
			state = stateName;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
		public Collision2D (GameObject other) {
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }
	}

	public class ParticleSystem : Component {
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
		public Material material = new Material ();

		internal override Component CopyTo (GameObject owner) {
			var t = (GUIText)base.CopyTo (owner);
			t.material = new Material { color = material.color };
			return t;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}
}
