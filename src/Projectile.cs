using UnityEngine;

/// <summary>
/// The shot, which the engine's physics moves; it keeps the combo state that the blocks read.
/// </summary>
public class Projectile : MonoBehaviour {

	public static float prevContact;
	// Two hits at most this many seconds apart extend the combo.
	public static float comboTime = 1.5f;
	public static int multiplier = 1;
	// Set at each level up, for the shot to go faster.
	public static bool speedUp;
}
