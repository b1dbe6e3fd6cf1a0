/*
 * Starts a SteamVR level load and passes trainingMode and timer to PersistentData for the next
 * scene. The trigger path fires while a controller stays inside this trigger and pushes Axis1
 * fully. ChangeLevel and PointerIn do the same transfer and load without any input check.
 */
using UnityEngine;
using Valve.VR;

public class LoadLevelOnTrigger : MonoBehaviour {

    public bool trainingMode;
    public float timer;

    private void OnTriggerStay(Collider col)
    {     
        SteamVR_TrackedObject trackedObject = null;

        // Colliders other than the bag are expected to sit two levels below a tracked controller;
        // if none is found there, nothing happens.
        if (!col.GetComponent<BagForce>())
        {
            trackedObject = col.transform.parent.parent.GetComponent<SteamVR_TrackedObject>();
        }

        if (trackedObject != null)
        {
            SteamVR_Controller.Device device = SteamVR_Controller.Input((int)trackedObject.index);
            // Vector2.one has both components at 1, so either axis reaching full travel counts.
            if (device.GetAxis(EVRButtonId.k_EButton_Axis1).x >= Vector2.one.x || device.GetAxis(EVRButtonId.k_EButton_Axis1).y >= Vector2.one.y)
            {
                if (GetComponent<SteamVR_LoadLevel>())
                {
                    FindObjectOfType<PersistentData>().trainingMode = trainingMode;
                    FindObjectOfType<PersistentData>().timer = timer;
                    // Disabling the touching collider keeps later stays from triggering the load
                    // again.
                    col.enabled = false;
                    GetComponent<SteamVR_LoadLevel>().Trigger();
                }
            }
        }
    }

    public void ChangeLevel()
    {
        FindObjectOfType<PersistentData>().trainingMode = trainingMode;
        FindObjectOfType<PersistentData>().timer = timer;
        GetComponent<SteamVR_LoadLevel>().Trigger();
    }

    public void PointerIn()
    {
        FindObjectOfType<PersistentData>().trainingMode = trainingMode;
        FindObjectOfType<PersistentData>().timer = timer;
        GetComponent<SteamVR_LoadLevel>().Trigger();
    }
}
