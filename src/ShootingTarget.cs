/*
 * A ball-hittable target owned by a ShootingTargetGroup two levels up its hierarchy. It registers
 * with that group and with the board's color-changing list, starts blank, and accepts hits only
 * after ResetTarget arms it. A hit plays the blank clip, shows sparkles, plays a sound and scores.
 * It then knocks the ball back with a clamped impulse and tells the group a target went down.
 * _currentAnimationIndex holds the clip that SetNewAnimator replays when the controller is
 * swapped.
 */
using DG.Tweening;
using UnityEngine;

public class ShootingTarget : TrickBehaviour2D
{
    private ShootingTargetGroup _groupController;
    private int _currentAnimationIndex;
    private bool _isHit;

    //Initializes all the variables
    public override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // Expects the group component on the grandparent transform.
        _groupController = transform.parent.parent.GetComponent<ShootingTargetGroup>();
        _groupController.RegisterNewTarget(this);

        BoardStateManager.Instance.ColorChangingTargets.Add(this);

        //set the animator to blank target
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
        _currentAnimationIndex = 2;
        // A blank target counts as hit until the group's reset arms it.
        _isHit = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_isHit)
        {
            return;
        }

        //if the target collides, add the score and despawn the target
        if (collision.gameObject.CompareTag("BALL"))
        {
            DoCollision(collision);
        }
    }

    private void DoCollision(Collision2D collision)
    {
        // Hits are ignored while the group is waiting to start its next wave or the boss.
        if (_groupController.ActivatingNextGroup)
        {
            return;
        }

        //set the animator to blank target
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0f);

        var contactPoint = collision.contacts[0];

        var sparkles = TrickPoolManager.Instance.GetLaserImpactSparkles();

        sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, contactPoint.normal);
        sparkles.transform.position = contactPoint.point;
        // The argument runs from 0.5 at rest to 1.0 at relative speed 40.
        MusicManager.Instance.PlayBorderLaserHit(0.5f + (0.5f * (collision.relativeVelocity.magnitude / 40)));
        ScoreManager.Instance.SaveAndShowScore(ScoreManager.ApplyMultipliers(GlobalDeclarations.BaseEnemyScore),
            transform.position, 0.2f, transform);

        // The impulse starts from the reversed contact normal and is nudged 0.2 along x toward the
        // side of center where the ball struck.
        Vector2 forceVector = -1f * contactPoint.normal;
        var sidewaysForce = 0.2f;

        if (contactPoint.point.x >= transform.position.x)
        {
            forceVector.x += sidewaysForce;
        }
        else
        {
            forceVector.x -= sidewaysForce;
        }

        // Each axis is scaled by the shared direction vector, then the vertical part is clamped
        // between the global downward and upward limits.
        forceVector = Vector3.Scale(forceVector,
            GlobalDeclarations.InteractiveBlockForceDirectionVector);

        var finalForceVector = forceVector;

        if (finalForceVector.y > GlobalDeclarations.InteractiveBlockMaxUpwardsForce)
        {
            finalForceVector.y = GlobalDeclarations.InteractiveBlockMaxUpwardsForce;
        }
        else if (finalForceVector.y < GlobalDeclarations.InteractiveBlockMaxDownwardsForce)
        {
            finalForceVector.y = GlobalDeclarations.InteractiveBlockMaxDownwardsForce;
        }

        // Zeroing the ball's velocity first lets the impulse alone decide its new motion.
        collision.rigidbody.velocity = Vector3.zero;
        collision.rigidbody.AddForce(finalForceVector, ForceMode2D.Impulse);

        _groupController.NotifyTargetDown();
        _isHit = true;
        _currentAnimationIndex = 2;
    }

    /// <summary>
    /// Maps a speed to 0, 1 or 2, with thresholds above 15 and above 30.
    /// </summary>
    private int GetIndexByMagnitude(float magnitude)
    {
        int toReturn = 0;

        if (magnitude > 30)
        {
            toReturn = 2;
        }
        else if (magnitude > 15)
        {
            toReturn = 1;
        }

        return toReturn;
    }

    /// <summary>
    /// Clip 3 is the normal look, and clearing the flag lets hits count again.
    /// </summary>
    public void ResetTarget()
    {
        //set the animator to normal target
        animator.Play(animator.runtimeAnimatorController.animationClips[3].name, 0, 0f);
        _currentAnimationIndex = 0;
        _isHit = false;
    }

    /// <summary>
    /// Replays the stored clip index under the new controller, so a color change keeps the target's
    /// current look.
    /// </summary>
    public void SetNewAnimator(RuntimeAnimatorController newAnimator)
    {
        animator.runtimeAnimatorController = newAnimator;
        animator.Play(animator.runtimeAnimatorController.animationClips[_currentAnimationIndex].name, 0, 0f);
    }
}
