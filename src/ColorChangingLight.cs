/*
 * Registers the light with BoardStateManager. On each enable it restarts the clip whose index is
 * the board's base state.
 */
using DG.Tweening;
using UnityEngine;

public class ColorChangingLight : TrickBehaviour2D
{
    void Start()
    {
        BoardStateManager.Instance.ColorChangingLights.Add(gameObject);
    }

    private void OnEnable()
    {
        animator.Play(animator.runtimeAnimatorController.animationClips[BoardStateManager.Instance.GetBaseState()].name, 0, 0);
    }
}
