/*
 * A wall trigger that reacts when an object tagged Hand enters. It reports its side to the
 * controller, switches to color col, and schedules RestartColor one second later to restore
 * normalColor.
 */
using UnityEngine;

public class RoomScaleTrigger : MonoBehaviour {

	public Color normalColor;
	public Color col;
	public RoomScaleController roomScaleController;
	public int counter;
	public Type type;

	public enum Type {
		Front,
		Back,
		Left,
		Right
	}


	void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "Hand") {
			roomScaleController.RegisterWallHit (type);
			Invoke ("RestartColor", 1.0f);
			GetComponent<MeshRenderer> ().material.color = col;
		}
	}

	public void RestartColor() {
		GetComponent<MeshRenderer> ().material.color = normalColor;
	}
}
