/*
 * Adds the sibling Flipper2d to BoardStateManager's extra flippers when a board manager exists.
 */
using UnityEngine;

public class ExtraFlipper : TrickBehaviour2D
{
    void Start()
    {
        if (BoardStateManager.Instance != null)
        {
            BoardStateManager.Instance.Extraflippers.Add(gameObject.GetComponent<Flipper2d>());
        }
    }
}
