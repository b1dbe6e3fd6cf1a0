/*
 * Handles hits on the bag. Hit turns the target object back on if it is inactive and spawns smoke
 * at the first contact point, removed after a second. HitSound sets the audio volume and plays
 * only if nothing is already playing.
 */
using UnityEngine;

public class BagForce : MonoBehaviour {

	public GameObject hitSmoke;
	public GameObject targetRandomer;
	public float forceMultiplier = 1.0f;

	public void Hit(Collision col) {
		if (targetRandomer != null && !targetRandomer.active)
		{
			targetRandomer.SetActive(true);
		}
		GameObject smoke = Instantiate (hitSmoke, col.contacts [0].point, Quaternion.LookRotation(col.contacts[0].normal));
		Destroy (smoke, 1);
	}

	public void HitSound(float volume){
		GetComponent<AudioSource> ().volume = volume;
		if (!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
}
