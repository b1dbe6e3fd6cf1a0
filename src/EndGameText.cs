/*
 * Replaces the string of this object's Text component with the given text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameText : MonoBehaviour {

	public void setText(string text) {
		GetComponent<Text> ().text = text;
	}

}
