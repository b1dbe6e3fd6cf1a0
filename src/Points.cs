/*
 * Shows points on a UI Text as an integer truncated toward zero (12.9 shows 12) and resets it to
 * zero on every enable. Other scripts change points and then call UpdatePoints.
 */
using UnityEngine;
using UnityEngine.UI;

public class Points : MonoBehaviour {

    public float points;

	void Start ()
    {
        UpdatePoints();
	}

    void OnEnable()
    {
        points = 0;
        UpdatePoints();
    }

    void Update () {
	
	}

    public void UpdatePoints()
    {
        GetComponent<Text>().text = ((int)points).ToString();
    }
}
