/*
 * Shows the saved integer stored under the chosen Type's name, refreshed on start and on each
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetFromPrefs : MonoBehaviour {

	public Type type;
	public Text text;

	public enum Type {
		SpeedBestScore,
		StrenghtBestScore,
		DummyWorkoutTime,
		BagWorkoutTime
	}

	void Start() {
		text.text = PlayerPrefs.GetInt (type.ToString()).ToString();
	}

	void OnEnable() {
		text.text = PlayerPrefs.GetInt (type.ToString()).ToString();
	}
}
