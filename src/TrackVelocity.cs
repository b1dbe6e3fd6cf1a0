/*
 * Each frame, copies this object's Rigidbody speed into velocity for scripts such as VelocityText
 * to read.
 */
using UnityEngine;

public class TrackVelocity : MonoBehaviour {

    private Rigidbody rigid;
    public float velocity;

	void Start () {
        rigid = GetComponent<Rigidbody>();
    }
	
	void Update () {
        velocity = rigid.velocity.magnitude;
	}
}
