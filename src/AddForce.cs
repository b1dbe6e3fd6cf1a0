using UnityEngine;

public class AddForce : MonoBehaviour {

	public float multiplier;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col) {
		RaycastHit hit;
		// The push points from here toward the ray hit, so it grows with distance times
		// multiplier. Objects without a Rigidbody get no push.
		if ( Physics.Raycast (this.transform.position, col.transform.position - this.transform.position, out hit)) {
			if (col.GetComponent<Rigidbody> ()) {
				col.GetComponent<Rigidbody>().AddForce ((hit.point - this.transform.position) * multiplier);
			}
		}
	}
}
