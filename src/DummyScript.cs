/*
 * Forwards the score of a punch on the dummy, computed by HandCollision, to the
 * StrengthModeController.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour {

    public StrengthModeController StrenghtModeController;

    public void Hit(Collision col, float points)
    {
        StrenghtModeController.RegisterPunch(points);
    }
}
