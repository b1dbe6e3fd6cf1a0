/*
 * Derives from the Singleton base. On start it seeds three point keys in PlayerPrefs with 0 when
 * they are absent and keeps any existing values.
 */
using UnityEngine;

public class PersistentData : Singleton<PersistentData> {
	
	public bool seenWarning;
	public bool trainingMode = false;
	public float timer;

	void Start() {
		if (!PlayerPrefs.HasKey ("PointsOneMinute")) {
			PlayerPrefs.SetInt ("PointsOneMinute", 0);
		}

		if (!PlayerPrefs.HasKey ("PointsTwoMinutes")) {
			PlayerPrefs.SetInt ("PointsTwoMinutes", 0);
		}

		if (!PlayerPrefs.HasKey ("PointsStrength")) {
			PlayerPrefs.SetInt ("PointsStrength", 0);
		}
	}
}
