/*
 * A pooled score pop-up: each time it is enabled it resets its animation, sprites and pending
 * timers, schedules its own return to the pool after lifeTime, and starts its animation after
 * AnimationDelay. Digits are shown through ResetScore and SetSprite. Every method swallows its
 * exceptions, so a failure leaves the pop-up as it was.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class Score : TrickBehaviour2D
{
    public SpriteRenderer[] ScoreSprites;
    public GameObject ScoreAnimation;
    public float AnimationDelay;
    private Animator _scoreAnimator;
    public float lifeTime = 1f;

    public override void Awake()
    {
        base.Awake();
        _scoreAnimator = ScoreAnimation.GetComponent<Animator>();
    }

    void OnEnable()
    {
        try { 
            _scoreAnimator.enabled = false;
            // Stops timers left from the previous life of this pooled object, so an old RecycleIn
            // cannot despawn the reused one early.
            StopAllCoroutines();
            CancelInvoke();
            // Back to the pool when its life is over (nothing else recycles a pop-up).
            Invoke("RecycleIn", lifeTime);

            ScoreAnimation.transform.localScale = Vector3.one;
            ScoreAnimation.transform.localPosition = Vector3.zero;

            for (int i = 0; i < ScoreSprites.Length; i++)
            {
                ScoreSprites[i].color = GlobalDeclarations.WhiteClearColor;
            }

            StartCoroutine(EnableAnimationIn(AnimationDelay));
        }
        catch (Exception)
        {
        }
    }

    void OnDisable()
    {
        try
        {

        }
        catch (Exception)
        {
        }
    }

    IEnumerator EnableAnimationIn(float delay)
    {
        yield return new WaitForSeconds(delay);
        try
        {
            _scoreAnimator.enabled = true;
            // Restarts the first clip from its start frame, so a reused pop-up always animates
            // from the beginning.
            _scoreAnimator.Play(_scoreAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        }
        catch (Exception)
        {

        }
    }

    void RecycleIn()
    {
        try
        {
            _scoreAnimator.enabled = false;
            TrickPoolManager.Instance.DespawnPooledObject(transform);
        }
        catch (Exception)
        {
        }
    }


    public void ResetScore()
    {
        try
        {
            for (int i = 0; i < ScoreSprites.Length; i++)
            {
                ScoreSprites[i].enabled = false;
            }
        }
        catch (Exception)
        {
        }
    }

    public void SetSprite(int index, Sprite sprite)
    {
        try
        {
            // An index outside ScoreSprites is caught and ignored, leaving all sprites as they
            // were.
            ScoreSprites[index].enabled = true;
            ScoreSprites[index].sprite = sprite;
        }
        catch (Exception)
        {
        }
    }
}
