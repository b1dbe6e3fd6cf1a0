/*
 * A target that loses value over time and reports hand touches to Clicker. mouseButton picks which
 * mouse button, or in VR which hand (0 left, 1 right), scores on it. It also sets the target's
 * color on each enable, when the value is reset to defaultPoints.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour {

    public int mouseButton = 0;

    public Color mouseButtonOneColor;
    public Color mouseButtonTwoColor;

    public MeshRenderer _meshRenderer;
    public Countdown count;

    [System.NonSerialized]
    private float points = 200;         //Default points
    public float defaultPoints = 200;
    public float pointDecayMultiplier = 10;

    void Start()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        // On the first enable this runs before Start, so _meshRenderer must already be assigned in
        // the Inspector.
        if (mouseButton == 1)
        {
            _meshRenderer.material.color = mouseButtonTwoColor;
        }
        else
        {
            _meshRenderer.material.color = mouseButtonOneColor;
        }

        points = defaultPoints;
    }

    void Update()
    {
        if (points > 0)
        {
            // At 200 points and a multiplier of 10, the value reaches 0 after 20 seconds. A frame
            // may overshoot below 0, which the next frame clamps.
            points -= Time.deltaTime * pointDecayMultiplier;                //Decay of points using the Default point amount
        }
        else
        {
            points = 0;
        }
    }

    public float GetPoints()
    {
        // The +2 keeps a fully decayed target at 2, which Clicker rates as ToSlow.
        return points + 2f;
    }

    void OnTriggerEnter(Collider col)
    {
            if (col.transform.tag == "Hand")
            {
                // Before the countdown starts, passing a null hand tells Clicker not to score the
                // touch.
                if (!count.countdownStarted)
                {
                    FindObjectOfType<Clicker>().VRMain(GetComponent<Collider>(), null);
                }
                else
                {
                    FindObjectOfType<Clicker>().VRMain(GetComponent<Collider>(), col);
                }
            }
    }
}
