using UnityEngine;

/// <summary>
/// Drops a board block into its new row when CubeGenerator moves it: to y = moveToPos when moveTo
/// is set, else steps rows below where the move began.
/// </summary>
public class CubeMover : MonoBehaviour {

	public bool moveActive;
	public int steps;
	public bool moveTo;
	public float moveToPos;
	public int column;

	// World units a second: a five-row drop lands within the 0.55 s that the column stays locked.
	float speed = 14f;
	bool moving;
	float targetY;

	void Update () {
		if (moveActive) {
			if (!moving) {
				moving = true;
				// 1.4 units is the board's row pitch.
				targetY = moveTo ? moveToPos : transform.position.y - steps * 1.4f;
			}
			Vector3 pos = transform.position;
			if (pos.y - speed * Time.deltaTime <= targetY) {
				pos.y = targetY;
				moving = false;
				moveActive = false;
			} else {
				pos.y -= speed * Time.deltaTime;
			}
			transform.position = pos;
		}
	}
}
