/*
 * Turns hits on targets into scoring, bag pushes and the next target. A hit comes from a mouse
 * click, through Update and ClickerMain, or from a VR hand touch that TargetScript reports to
 * VRMain. Both paths record the target in TargetRandomer.lastTarget, deactivate it, push the bag
 * away from the struck spot, change the Points total and start TargetRandomer.ShowTarget. The VR
 * path also spawns two floating texts, the value and a rating word, colored by HitState.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Clicker : MonoBehaviour {

    public float minusPoints;
    public float delayBetweenTargets = 1f;
    public float distanceMultiplier;
    public float force;

    public Rigidbody bag;

    public SteamVR_TrackedObject controllerRight;
    public SteamVR_TrackedObject controllerLeft;

    private SteamVR_Controller.Device RightDevice;
    private SteamVR_Controller.Device LeftDevice;

    public GameObject floatingTextPrefab;

    public float minimumPointsForTooSlow = 2f;

    public Color PerfectColor;
    public Color GoodColor;
    public Color OkColor;
    public Color ToSlowColor;
    public Color WrongHandColor;

    public float textHeightOffset = 1f;

    /// <summary>
    /// Declared order matters because SpawnFloatingPointsText casts a point value to this enum, so
    /// WrongHand is 0 and Perfect is 4.
    /// </summary>
    public enum HitState
    {
        WrongHand,
        ToSlow,
        Ok,
        Good,
        Perfect
    }

    /// <summary>
    /// Device handles are looked up once from the controllers' tracked indices, and VRMain compares
    /// hands against these cached indices.
    /// </summary>
    void Start () {
        RightDevice = SteamVR_Controller.Input((int)controllerRight.index);
        LeftDevice = SteamVR_Controller.Input((int)controllerLeft.index);
    }

    void Update () {
        RaycastHit hit;
        // A ray is cast only in a frame where button 0 or 1 goes down, and only colliders carrying
        // a TargetScript count.
        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.GetComponent<TargetScript>())
        {
            ClickerMain(hit);
        }
    }

    /// <summary>
    /// The bag Rigidbody sits four parents above the hit collider. The impulse is the collider's
    /// local x and z offset, negated and multiplied by force, so the bag moves away from the struck
    /// side: local x 0.5 and z -0.2 with force 10 give (-5, 0, 2).
    /// </summary>
    void AddForceToBag(RaycastHit hit)
    {
        hit.transform.parent.parent.parent.parent.GetComponent<Rigidbody>().AddForce(new Vector3(-hit.collider.transform.localPosition.x * force, 0 , -hit.collider.transform.localPosition.z * force), ForceMode.Impulse);
    }

    /// <summary>
    /// The score added is the target's current GetPoints minus the world distance from the hit
    /// point to the collider's center times distanceMultiplier. For example, 150 points, 0.3 units
    /// off center and a multiplier of 100 raise the total by 120.
    /// </summary>
    void AddAndUpdatePoints(RaycastHit hit)
    {
        FindObjectOfType<Points>().points += hit.collider.gameObject.GetComponent<TargetScript>().GetPoints() - Vector3.Distance(hit.point, hit.collider.transform.position) * distanceMultiplier;
        FindObjectOfType<Points>().UpdatePoints();
    }

    void SpawnNextTarget()
    {
        // The delay runs inside TargetRandomer's coroutine, but the coroutine is started on this
        // component.
        StartCoroutine(FindObjectOfType<TargetRandomer>().ShowTarget(delayBetweenTargets));
    }

    void ClickerMain(RaycastHit hit)
    {
        // A press that matches the target's mouseButton scores through AddAndUpdatePoints. Any
        // other press on a target still removes it and pushes the bag, but subtracts minusPoints.
        if (hit.collider.gameObject.GetComponent<TargetScript>().mouseButton == 0 && Input.GetMouseButtonDown(0))
        {
            // The target object is the collider's grandparent. lastTarget is set before
            // SpawnNextTarget so that ShowTarget will not pick the same target again.
            FindObjectOfType<TargetRandomer>().lastTarget = hit.collider.transform.parent.parent;
            hit.collider.transform.parent.parent.gameObject.SetActive(false);

            AddForceToBag(hit);

            AddAndUpdatePoints(hit);

            SpawnNextTarget();
        }
        else if (hit.collider.gameObject.GetComponent<TargetScript>().mouseButton == 1 && Input.GetMouseButtonDown(1))
        {
            FindObjectOfType<TargetRandomer>().lastTarget = hit.collider.transform.parent.parent;
            hit.collider.transform.parent.parent.gameObject.SetActive(false);

            AddForceToBag(hit);

            AddAndUpdatePoints(hit);

            SpawnNextTarget();
        }
        else
        {
            FindObjectOfType<TargetRandomer>().lastTarget = hit.collider.transform.parent.parent;
            hit.collider.transform.parent.parent.gameObject.SetActive(false);

            AddForceToBag(hit);

            FindObjectOfType<Points>().points -= minusPoints;
            FindObjectOfType<Points>().UpdatePoints();

            SpawnNextTarget();
        }
    }

    /// <summary>
    /// col is the target's collider, and hand is the touching collider, or null when TargetScript
    /// reports a touch before the countdown has started.
    /// </summary>
    public void VRMain(Collider col, Collider hand)
    {
        // With no hand, the target is cleared and the bag pushed, but the score and the floating
        // texts are left alone.
        if (hand == null)
        {
            FindObjectOfType<TargetRandomer>().lastTarget = col.transform.parent.parent;
            col.transform.parent.parent.gameObject.SetActive(false);

            bag.AddForce(new Vector3(-col.transform.localPosition.x * force, 0, -col.transform.localPosition.z * force), ForceMode.Impulse);


            SpawnNextTarget();
        }
        else if (controllerLeft != null 
            && (uint)hand.transform.parent.parent.parent.GetComponent<SteamVR_TrackedObject>().index == LeftDevice.index 
                && col.GetComponent<TargetScript>().mouseButton == 0)
        {
            FindObjectOfType<TargetRandomer>().lastTarget = col.transform.parent.parent;
            col.transform.parent.parent.gameObject.SetActive(false);

            bag.AddForce(new Vector3(-col.transform.localPosition.x * force, 0 , -col.transform.localPosition.z * force), ForceMode.Impulse);

            // GetPoints is read twice in the same frame, so the added score and the shown number
            // agree.
            FindObjectOfType<Points>().points += col.gameObject.GetComponent<TargetScript>().GetPoints();
            SpawnFloatingPointsText(col.transform.position, col.gameObject.GetComponent<TargetScript>().GetPoints());

            FindObjectOfType<Points>().UpdatePoints();

            SpawnNextTarget();
        }
        else if (controllerRight != null 
            && (uint)hand.transform.parent.parent.parent.GetComponent<SteamVR_TrackedObject>().index == RightDevice.index 
                && col.GetComponent<TargetScript>().mouseButton == 1)
        {
            FindObjectOfType<TargetRandomer>().lastTarget = col.transform.parent.parent;
            col.transform.parent.parent.gameObject.SetActive(false);

            bag.AddForce(new Vector3(-col.transform.localPosition.x * force, 0 , -col.transform.localPosition.z * force), ForceMode.Impulse);

            FindObjectOfType<Points>().points += col.gameObject.GetComponent<TargetScript>().GetPoints();
            SpawnFloatingPointsText(col.transform.position, col.gameObject.GetComponent<TargetScript>().GetPoints());

            FindObjectOfType<Points>().UpdatePoints();

            SpawnNextTarget();
        }
        else
        {
            // Any other hand, or a matched hand on the other hand's target, costs minusPoints. The
            // negative value shown makes SpawnFloatingPointsText choose WrongHand.
            FindObjectOfType<TargetRandomer>().lastTarget = col.transform.parent.parent;
            col.transform.parent.parent.gameObject.SetActive(false);

            bag.AddForce(new Vector3(-col.transform.localPosition.x * force, 0 , -col.transform.localPosition.z * force), ForceMode.Impulse);

            FindObjectOfType<Points>().points -= minusPoints;
            SpawnFloatingPointsText(col.transform.position, -minusPoints);
            FindObjectOfType<Points>().UpdatePoints();

            SpawnNextTarget();
        }
    }

    /// <summary>
    /// Shows the truncated value at the hit spot, then derives the rating. points - 1 is cast to
    /// HitState, truncating toward zero: 3 gives 2 (Ok), and 2, the lowest a decayed target
    /// returns, gives 1 (ToSlow). Values of 6 and up fall outside the enum and reach the switch's
    /// default.
    /// </summary>
    void SpawnFloatingPointsText(Vector3 position, float points)
    {
        GameObject floatText = Instantiate(floatingTextPrefab, position, Quaternion.identity);
        floatText.GetComponent<TextMesh>().text = ((int)points).ToString();

        HitState hitState = (HitState)(points - 1);

        // Any negative value maps to WrongHand, whatever its size.
        if (points < 0)
        {
            hitState = HitState.WrongHand;
        }

        SpawnFloatingInfoText(position, hitState, floatText.GetComponent<TextMesh>());
    }

    /// <summary>
    /// The rating text floats textHeightOffset above the number. Its color is also applied to the
    /// number's TextMesh so both texts match.
    /// </summary>
    void SpawnFloatingInfoText(Vector3 position, HitState hitState, TextMesh pointTextMesh)
    {
        GameObject floatText = Instantiate(floatingTextPrefab, new Vector3(position.x, position.y + textHeightOffset,position.z), Quaternion.identity);

        string floatString = string.Empty;
        // Values outside the enum reach default, which leaves the text empty and the color
        // OkColor.
        Color color = OkColor;

        switch (hitState)
        {
            case HitState.Perfect:
                floatString = "Perfect!";
                color = PerfectColor;
                break;
            case HitState.Good:
                floatString = "Good!";
                color = GoodColor;
                break;
            case HitState.Ok:
                floatString = "OK!";
                color = OkColor;
                break;
            case HitState.ToSlow:
                floatString = "To Slow!";
                color = ToSlowColor;
                break;
            case HitState.WrongHand:
                floatString = "Wrong Hand!";
                color = WrongHandColor;
                break;
            default:
                break;
        }

        floatText.GetComponent<TextMesh>().text = floatString;
        floatText.GetComponent<TextMesh>().color = color;
        pointTextMesh.color = color;
    }

    /// <summary>
    /// Sends a haptic pulse every frame until duration seconds of real time have passed, so the
    /// time scale does not shorten it. strength is truncated to int and then to ushort, and
    /// HandCollision passes values up to 3999.
    /// </summary>
    public IEnumerator RumbleControllerRoutine(int controllerIndex, float duration, float strength)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime <= duration)
        {
            int valveStrength = (int)strength;
            SteamVR_Controller.Input(controllerIndex).TriggerHapticPulse((ushort)valveStrength, Valve.VR.EVRButtonId.k_EButton_Axis0);

            yield return null;
        }
    }
}
