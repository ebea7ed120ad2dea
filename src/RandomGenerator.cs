using UnityEngine;

/// <summary>
/// Gives a board block, or the next-colour preview, one of the four colours: the tag of its object
/// and the matching sprite. 1 is blue, 2 red, 3 yellow and 4 green, as Cube.cubeDestroyer counts
/// them.
/// </summary>
public class RandomGenerator : MonoBehaviour {

	// The colour the player must hit now, the current preview's.
	public static int identity;

	public Sprite Blue;
	public Sprite Red;
	public Sprite Yellow;
	public Sprite Green;

	void Awake () {
		Generate ();
	}

	public void Generate () {
		int colour = Random.Range (1, 5);
		gameObject.tag = "" + colour;
		SpriteRenderer rend = GetComponent<SpriteRenderer> ();
		if (colour == 1) {
			rend.sprite = Blue;
		} else if (colour == 2) {
			rend.sprite = Red;
		} else if (colour == 3) {
			rend.sprite = Yellow;
		} else {
			rend.sprite = Green;
		}
		// A board block's parent carries the colour too, since CubeGenerator compares the parents'
		// tags; the preview's parent is CubeGroup and keeps its own.
		if (transform.parent != null && transform.parent.GetComponent<CubeMover> () != null) {
			transform.parent.tag = gameObject.tag;
			switch (colour) {
			case 1:
				CubeGenerator.blueCount++;
				break;
			case 2:
				CubeGenerator.redCount++;
				break;
			case 3:
				CubeGenerator.yellowCount++;
				break;
			case 4:
				CubeGenerator.greenCount++;
				break;
			}
		}
	}
}
