/*
 * Sets the default local position on start. Then, once, on the first frame the object is off its
 * parent's origin, it restores the default position and rotation.
 */
using UnityEngine;

public class ResetBandPosition : MonoBehaviour {

	public Vector3 defaultRotation;
	public Vector3 defaultPosition;

	private bool reset = true;

	void Start () {
		transform.localPosition = defaultPosition;
	}

	void Update() {
		if (transform.localPosition != Vector3.zero && reset) {
			transform.localPosition = defaultPosition;
			transform.localRotation = Quaternion.Euler (defaultRotation);
			reset = false;
		}
	}

}
