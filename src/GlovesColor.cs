/*
 * On enable, tints the glove with the target's button one color (gloveNumber below 1) or button
 * two color when colored gloves are on, else normalColor; skipped without a target.
 */
using UnityEngine;

public class GlovesColor : MonoBehaviour {

	public int gloveNumber;
	public TargetScript target;
	public Color normalColor;
	public MenuController MenuController;

	void OnEnable() {
		if (target != null) {
			if (MenuController.shouldGlovesBeColored) {
				if (gloveNumber < 1) {
					GetComponent<MeshRenderer> ().material.color = target.mouseButtonOneColor;
				} else {
					GetComponent<MeshRenderer> ().material.color = target.mouseButtonTwoColor;
				}
			} else {
				GetComponent<MeshRenderer> ().material.color = normalColor;
			}
		}
	}
}
