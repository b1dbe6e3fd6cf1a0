/*
 * Runs a two-minute round timer. Enabling resets it to 120 seconds, shows the start message and
 * reveals the bag. StartCounting hides the message and lets Update drain the timer each frame,
 * clamped at zero. EndCounting closes the round: it saves a new best speed score, plays the end
 * sound, switches to controllers, shows the end canvas, hides the targets, and stops and hides the
 * bag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {
	
	public float timer;
	public bool countdownStarted;
	private bool countdownEnded;
	public GameObject HitToStartMsg;
	public GameObject Bag;
	public MeshRenderer[] BagMeshesToDisabled;

	public AudioSource endSound;

	void OnEnable() {
		timer = 120.0f;
		countdownStarted = false;
		countdownEnded = false;
		HitToStartMsg.SetActive (true);
		foreach (MeshRenderer meshRenderer in BagMeshesToDisabled) {
			meshRenderer.enabled = true;
		}
		Bag.transform.parent.gameObject.SetActive(true);
	}

	void Update() {
		if (countdownStarted) {
			timer -= Time.deltaTime;
		}

		if(timer < 0.0f) {
			timer = 0.0f;
		}
	}

	public void StartCounting() {
		HitToStartMsg.SetActive (false);
		countdownStarted = true;
	}

	public void EndCounting() {
		// Points are truncated to int for both the comparison and the save; a missing key reads as
		// 0, so any positive first score is stored.
		if ((int)FindObjectOfType<Points> ().points > PlayerPrefs.GetInt (GetFromPrefs.Type.SpeedBestScore.ToString ())) {
			PlayerPrefs.SetInt (GetFromPrefs.Type.SpeedBestScore.ToString (), (int)FindObjectOfType<Points> ().points);
		}

		endSound.Play ();
		FindObjectOfType<MenuController> ().ActivateControllers();
		FindObjectOfType<MenuController> ().EndGameCanvas.SetActive(true);
		FindObjectOfType<MenuController> ().Targets.SetActive (false);
		countdownEnded = true;
		countdownStarted = false;
		Bag.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		Bag.transform.parent.gameObject.SetActive(false);
		foreach (MeshRenderer meshRenderer in BagMeshesToDisabled) {
			meshRenderer.enabled = false;
		}
	}

	public int Minutes() {
		return (int)(timer / 60.0f); 
	}

	public int Seconds() {
		// Gives the seconds within the current minute, e.g. timer 75.4 gives Minutes 1 and Seconds
		// 15.
		return (int)(timer % 60.0f);
	}
}
