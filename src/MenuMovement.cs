/*
 * Slides menu items between a reference point and their start positions over half a second. Start
 * records each item's position and hides the high-score tables. MoveIn shows the tables and runs
 * the timer up toward 0.5, while MoveOut hides them and runs it back toward 0. Update then places
 * every item by lerping with twice the timer.
 */
using UnityEngine;

public class MenuMovement : MonoBehaviour {

	public GameObject[] itemsToMove;
	public MeshRenderer[] itemsToAppear;
	private Color[] itemsDefaultColors;
	public GameObject reference;
	private Vector3[] itemsDefaultPositions;
	private float timer;
	private bool moveIn;
	private bool moveOut;
	public GameObject[] highScoreTables;

	// Use this for initialization
	void Start () {
		SetActiveObjects(false);

		int i = 0;
		System.Array.Resize<Vector3> (ref itemsDefaultPositions, itemsToMove.Length);
		foreach (GameObject item in itemsToMove) {
			itemsDefaultPositions [i] = item.transform.position;
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (moveIn) {
			timer += Time.deltaTime;
		} else if (moveOut) {
			timer -= Time.deltaTime;
		}

		if (timer >= 0.5f) {
			moveIn = false;
		}

		if (timer <= 0.0f) {
			moveOut = false;
		}
		
		for (int i = 0; i < itemsToMove.Length; i++) {
			// timer times 2 maps 0 to 0.5 onto 0 to 1, and Lerp clamps any overshoot; for example,
			// timer 0.25 puts the items halfway.
			itemsToMove [i].transform.position = Vector3.Lerp (reference.transform.position, itemsDefaultPositions[i], timer * 2f);
		}
	}

	private void SetActiveObjects(bool active) {
		foreach (GameObject obj in highScoreTables) {
			obj.SetActive (active);
		}
	}

	public void MoveIn() {
		SetActiveObjects (true);
		moveIn = true;
		moveOut = false;
	}

	public void MoveOut() {
		SetActiveObjects (false);
		moveOut = true;
		moveIn = false;
	}
}
