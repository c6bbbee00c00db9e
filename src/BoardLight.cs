/*
 * Brings a board light in each time it is enabled. The animator is stopped and the sprite is
 * optionally hidden, then a coroutine shows the sprite and restarts the pulsing in two timed
 * steps.
 */
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class BoardLight : TrickBehaviour2D
{
    private Animator _animator;

    private float _animationSpeed;

    public float AnimationStartDelay;

    public bool DelaySpriteEnabled;
    
    public override void Awake()
    {
        base.Awake();

        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Play animation sequence when setting light visible
        _animator.enabled = false;
        spriteRenderer.enabled = !DelaySpriteEnabled;

        _coroutineHandles.Add(Timing.RunCoroutine(_PlayAnimationIn(AnimationStartDelay)));
    }

    IEnumerator<float> _PlayAnimationIn(float startDelay)
    {
        // The delay is split in half. With AnimationStartDelay 2, the sprite appears after 1
        // second and pulsing starts after 2.
        yield return Timing.WaitForSeconds(startDelay / 2);

        // Show sprite at the half of the animation
        spriteRenderer.enabled = true;

        yield return Timing.WaitForSeconds(startDelay / 2);

        // Enable pulsing
        _animator.enabled = true;
    }
}
