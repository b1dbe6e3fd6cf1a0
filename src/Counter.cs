/*
 * Shows the Countdown's remaining time as m:ss every frame and ends the round. During the last
 * seconds it pulses the text between red and clear. When the time reads zero it calls EndCounting
 * and then keeps showing a red 0:00.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour {

	private Countdown count;
	private Text text;
	private bool countUp;
	private float canvasTimer;
	private bool gameEnded;
	public Points Points;
	public PersistentData PersistantData;
	private float timer = 1.0f;

	void Start() {
		count = FindObjectOfType<Countdown> ();
		text = GetComponent<Text> ();
	}

	void OnEnable() {
		countUp = false;
		canvasTimer = 0.0f;
		gameEnded = false;
	}
	
	void Update() {

		if (!gameEnded) {
			text.text = string.Format ("{0:0}:{1:00}", count.Minutes (), count.Seconds ());
		} else {
			text.color = Color.red;
			text.text = "0:00";
		}

		// Covers 0:04 down to 0:01; timer bounces between 0.1 and 0.9 and drives the red-to-clear
		// pulse.
		if (count.Minutes () <= 0 && count.Seconds () < 5 && count.Seconds () > 0) {
			if (!countUp) {
				timer -= Time.deltaTime;
				if (timer <= 0.1f) {
					countUp = true;
				}
			} else {
				timer += Time.deltaTime;
				if (timer >= 0.9f) {
					countUp = false;
				}
			}
			text.color = Color.Lerp(Color.red, Color.clear, timer);
		} else if (count.Minutes() == 0 && count.Seconds() <= 0 && !gameEnded) {
			gameEnded = true;
			text.color = Color.red;
			count.EndCounting();
		}
		if (gameEnded && canvasTimer < 1.0f) {
			canvasTimer += Time.deltaTime;
		}
	}
}
