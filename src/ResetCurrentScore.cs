/*
 * Sets this object's Text to 0 each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetCurrentScore : MonoBehaviour {
	void OnEnable() {
		GetComponent<Text> ().text = "0";
	}
}
