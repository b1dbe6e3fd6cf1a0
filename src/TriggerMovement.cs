/*
 * Linked menu triggers: moving this menu in also sends the partner trigger's menu out.
 */
using UnityEngine;

public class TriggerMovement : MonoBehaviour
{
    public MenuMovement menu;
    public TriggerMovement otherTrigger;

    public void MoveIn()
    {
        menu.MoveIn();
        otherTrigger.MoveOut();
    }
    public void MoveOut()
    {
        menu.MoveOut();
    }
}
