/*
 * Over lifeTime seconds, fades a floating text, slides it by relativeMovement and turns it so its
 * forward axis points from the SteamVR camera to the text, then destroys it.
 */
using UnityEngine;

public class PointsFloatText : MonoBehaviour {

    public float lifeTime = 1f;
    public Vector3 relativeMovement;
    private float timer;
    private Vector3 defaultPosition;
    
    void Start()
    {
        Destroy(gameObject, lifeTime);
        defaultPosition = transform.position;
    }

    void Update()
    {
        timer += Time.deltaTime;
        // Alpha and position both follow timer / lifeTime: with lifeTime 1, after 0.25 s alpha is
        // 0.75 and a quarter of the move is done.
        GetComponent<TextMesh>().color = new Color(GetComponent<TextMesh>().color.r, GetComponent<TextMesh>().color.g, GetComponent<TextMesh>().color.b, 1 - (timer / lifeTime));
        transform.position = Vector3.Lerp(defaultPosition, defaultPosition + relativeMovement, timer / lifeTime);
        transform.rotation = Quaternion.LookRotation(transform.position - FindObjectOfType<SteamVR_Camera>().transform.position);
    }
}
