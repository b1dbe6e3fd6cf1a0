/*
 * Each frame, shows as raw float text the velocity of the TrackVelocity at position index in the
 * list found at Start.
 */
using UnityEngine;

public class VelocityText : MonoBehaviour {

    TextMesh text;
    TrackVelocity tracked;

    public int index = 0;

	void Start () {
        text = GetComponent<TextMesh>();
        tracked = FindObjectsOfType<TrackVelocity>()[index];
    }
	
	void Update () {
        text.text = tracked.velocity.ToString();
	}
}
