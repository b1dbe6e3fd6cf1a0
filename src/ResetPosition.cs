/*
 * Holds this object at its parent's origin: whenever its local position drifts from zero, it is
 * snapped back and its local rotation is set to defaultRotation.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour {

    private bool reset = true;

    public Vector3 defaultRotation;

    void Start () {
        transform.localPosition = Vector3.zero;
    }

    void Update ()
    {
        if (transform.localPosition != Vector3.zero)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.Euler(defaultRotation);
            reset = false;
        }
    }
}
