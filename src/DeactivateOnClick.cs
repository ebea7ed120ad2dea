/*
 * Hides the DeactivateObj target 0.25 seconds after this object is clicked.
 */
using UnityEngine;
using System.Collections;

public class DeactivateOnClick : MonoBehaviour
{
		public GameObject DeactivateObj;
		
		void OnMouseDown() {
				StartCoroutine(Deactivate());
		}
		
		
		public IEnumerator Deactivate()
		{
				yield return new WaitForSeconds(0.25f);
				DeactivateObj.active = false;
		}
}
