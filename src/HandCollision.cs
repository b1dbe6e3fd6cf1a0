/*
 * Drives feedback for one VR hand. Each frame it shows a motion trail and plays a swoosh when the
 * controller moves fast enough. Bag contacts call BagForce and rumble the controller in proportion
 * to speed. Dummy contacts score speed times 100, keep the higher of that and the Points total,
 * then ignore further dummy contacts for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class HandCollision : MonoBehaviour {

    private SteamVR_Controller.Device Device;
    private AudioSource wooshAudio;
    private TrailRenderer trail;
    private float speed;
    public float maxVelocity = 10f;
    public float trailVelocity = 3f;
    public float minimumWooshVelocity = 3f;
    public float maximumWooshVelocity = 10f;
    private bool canBeHit = true;

	void Start () {
        // The controller's tracked object sits three parents above this hand.
        Device = SteamVR_Controller.Input((int)transform.parent.parent.parent.GetComponent<SteamVR_TrackedObject>().index);
        wooshAudio = GetComponent<AudioSource>();
        trail = GetComponent<TrailRenderer>();
	}
	
	void Update () {
        speed = Device.velocity.magnitude;
        if (Device.velocity.magnitude > trailVelocity)
        {
            trail.time = 0.5f;
        }
        else
        {
            trail.time = 0;
        }

        if (Device.velocity.magnitude > minimumWooshVelocity)
        {
            if (!wooshAudio.isPlaying)
            {
                // With speed 6 and thresholds 3 and 10 the ratio is 0.3, which is raised to a
                // volume of 0.8. A ratio above 1 is capped at 1. A new swoosh starts only after
                // the last one has finished.
                float volume = (Device.velocity.magnitude - minimumWooshVelocity) / maximumWooshVelocity;
                volume = volume > 1 ? 1 : volume + 0.5f;
                wooshAudio.volume = volume;
                wooshAudio.Play();
            }
        }
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.GetComponent<BagForce>())
        {
            col.collider.GetComponent<BagForce>().Hit(col);

            // Speed 5 against a maxVelocity of 10 gives 0.5, which means a rumble strength of
            // 1999.5 and a hit sound scaled by the same amount.
            float amount = Device.velocity.magnitude / maxVelocity;
            amount = amount > 1 ? 1 : amount;
            StartCoroutine(FindObjectOfType<Clicker>().RumbleControllerRoutine((int)Device.index, 0.1f, 3999 * amount));
            col.collider.GetComponent<BagForce>().HitSound(amount);
        }

        if (col.collider.GetComponent<DummyScript>() && canBeHit)
        {
            float amount = Device.velocity.magnitude * 100;
            // Points holds the best punch so far, not a running sum.
            if (FindObjectOfType<Points>() && FindObjectOfType<Points>().points < amount)
            {
                FindObjectOfType<Points>().points = amount;
                FindObjectOfType<Points>().UpdatePoints();
            }
                col.collider.GetComponent<DummyScript>().Hit(col, amount);
            // While canBeHit is false, until Unlock runs, dummy contacts within 0.2 s of a punch
            // are ignored.
            canBeHit = false;
            StartCoroutine(Unlock());
        }
    }

    IEnumerator Unlock()
    {
        yield return new WaitForSeconds(0.2f);
        canBeHit = true;
    }
}
