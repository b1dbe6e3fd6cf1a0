/*
 * Chooses which target is shown. On start and on each enable, it starts the countdown, hides the
 * targets and shows one at random. After a hit, Clicker hides the struck target, records it as
 * lastTarget and starts ShowTarget, which reveals a different target after a delay.
 */
using UnityEngine;
using System.Collections;

public class TargetRandomer : MonoBehaviour {

    public Transform[] targets;
    public Transform lastTarget;

    public Countdown count;

	void Start () {
        count.StartCounting();

        foreach (Transform target in targets)
        {
            // An entry that is this object's own transform stays active, which keeps this
            // component running.
            if (target != transform)
            {
                target.gameObject.SetActive(false);
            }
        }

        // The integer form of Random.Range excludes the upper bound, so any index from 0 to Length
        // - 1 can come up.
        int randomTarget = Random.Range(0, targets.Length);
        targets[randomTarget].gameObject.SetActive(true);
    }

    void OnEnable()
    {
        count.StartCounting();

        foreach (Transform target in targets)
        {
            if (target != transform)
            {
                target.gameObject.SetActive(false);
            }
        }

        int randomTarget = Random.Range(0, targets.Length);
        targets[randomTarget].gameObject.SetActive(true);
    }

    void Update () {
	
	}

    public IEnumerator ShowTarget(float delay)
    {
        yield return new WaitForSeconds(delay);
        int randomTarget = Random.Range(0, targets.Length);
        // Rerolls until the pick differs from lastTarget, so targets needs at least one entry
        // other than lastTarget for this loop to end.
        while (targets[randomTarget] == lastTarget)
        {
            randomTarget = Random.Range(0, targets.Length);
        }
        targets[randomTarget].gameObject.SetActive(true);
    }
}
