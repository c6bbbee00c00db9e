/*
 * Deactivates the listed objects while a BALL is inside this trigger and reactivates them when it
 * leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableObjectsOnTrigger : TrickBehaviour2D
{
    /// <summary>
    /// May be null, in which case trigger events do nothing.
    /// </summary>
    public List<GameObject> CollidersToDisable; 
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.gameObject.tag.Equals("BALL"))
        {
            return;
        }
        SetCollidersState(false);
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (!collider.gameObject.tag.Equals("BALL"))
        {
            return;
        }
        // Any BALL leaving reactivates the objects, even if another ball is still inside.
        SetCollidersState(true);
    }

    private void SetCollidersState(bool state)
    {
        if (CollidersToDisable == null)
        {
            return;
        }
        for (int i = 0; i < CollidersToDisable.Count; i++)
        {
            CollidersToDisable[i].SetActive(state);
        }
    }
}
