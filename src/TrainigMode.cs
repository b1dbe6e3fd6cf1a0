/*
 * In training mode, at start it hides the listed objects, disables the Clicker, and removes a
 * DummyScript if the scene has one.
 */
using UnityEngine;

public class TrainigMode : MonoBehaviour
{
    public GameObject[] itemsToDisable;
    
    void Start ()
    {
        if (FindObjectOfType<PersistentData>().trainingMode)
        {
            foreach (var item in itemsToDisable)
            {
                item.SetActive(false);
            }
            FindObjectOfType<Clicker>().enabled = false;
            if (FindObjectOfType<DummyScript>())
                Destroy(FindObjectOfType<DummyScript>());
        }
    }
}
