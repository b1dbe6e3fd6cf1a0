/*
 * Counts hand hits on each of four room walls, adding one to the counter for the reported side and
 * logging all four totals after every hit.
 */
using UnityEngine;

public class RoomScaleController : MonoBehaviour {

	public int frontCount;
	public int backCount;
	public int leftCount;
	public int rightCount;

	public void RegisterWallHit(RoomScaleTrigger.Type type) {
		switch (type) {
		case RoomScaleTrigger.Type.Front:
			frontCount++;
			break;
		case RoomScaleTrigger.Type.Back:
			backCount++;
			break;
		case RoomScaleTrigger.Type.Left:
			leftCount++;
			break;
		case RoomScaleTrigger.Type.Right:
			rightCount++;
			break;
		}
		Debug.Log("Front: " + frontCount + ",Back: " + backCount + ",Left: " + leftCount + ",Right: " + rightCount);
	}
}
