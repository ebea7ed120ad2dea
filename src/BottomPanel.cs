using UnityEngine;

public class BottomPanel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Slides the panel up 2.19 world units over 0.75 seconds, relative to where it starts.
		iTween.MoveBy (gameObject, new Vector3(0f,2.19f,0f), 0.75f);												
	}					
}
