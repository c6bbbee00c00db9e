/*
 * Handles hits on a bumper or slingshot. Each collision is sorted by tag: enemy projectiles get a
 * soft bounce using the second clip and a weaker impulse. Balls, and targets on one layer, get the
 * full bounce using the first clip, plus sound, particles, score, camera shake and a SleepThread
 * call. Both paths share ApplyForceToCollisionObject, which builds an impulse from the contact
 * normal, a configured force vector and a random offset, scaled by the hit object's mass.
 */
using DG.Tweening;
using UnityEngine;

public class Bumper2d : TrickBehaviour2D
{
    [Tooltip("Sprite GameObject Which Contains The Animation BumperHit")]
    public GameObject bumperSprite = null;

    public bool IsSlingshot = false;

    public bool IsFlipper = false;

    [Header("Custom Bumper Settings")]
    [Tooltip("Set TRUE if not using Global Bumper Force")]
    public bool OverrideBumperForce;
    [Tooltip("Provide a Custom Bumper Force Vector")]
    public Vector3 CustomBumperForceVector;

    /// <summary>
    /// Checked first on every collision; Awake sets it true.
    /// </summary>
    private bool _collisionEnabled;
    private string _animationClipName;
    private string _softAnimationClipName;

    public override void Awake()
    {
        base.Awake();
        // Awake needs bumperSprite assigned and a controller with at least two clips: index 0 is
        // the normal hit and index 1 the soft hit.
        animator = bumperSprite.GetComponent<Animator>();
        _animationClipName = animator.runtimeAnimatorController.animationClips[0].name;
        _softAnimationClipName = animator.runtimeAnimatorController.animationClips[1].name;
        _collisionEnabled = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!_collisionEnabled)
        {
            return;
        }

        if (collision.gameObject.CompareTag("ENEMYPROJECTILE"))
        {
            DoSoftBumperCollision(collision);
            return;
        }

        DoBumperCollision(collision);
    }

    private void DoSoftBumperCollision(Collision2D collision)
    {
        animator.Play(_softAnimationClipName, 0, 0);
        MusicManager.Instance.PlaySoftBumper();
        ContactPoint2D contactPoint = collision.contacts[0];
        // Soft hits push with 5% of the usual impulse, or 30% on a slingshot, which also zeroes
        // the object's velocity first.
        ApplyForceToCollisionObject(contactPoint, collision.gameObject, IsSlingshot ? 0.3f : 0.05f);
    }

    private void DoBumperCollision(Collision2D collision)
    {
        // A TARGET bounces only when its layer is 27. Any tag other than BALL or TARGET gets no
        // reaction at all, neither animation nor force.
        if (collision.gameObject.CompareTag("TARGET"))
        {
            if (!collision.gameObject.layer.Equals(27))
            {
                return;
            }
        }
        if (!collision.gameObject.CompareTag("BALL") && !collision.gameObject.CompareTag("TARGET"))
        {
            return;
        }

        animator.Play(_animationClipName, 0, 0);
        ContactPoint2D contactPoint = collision.contacts[0];
        ApplyForceToCollisionObject(contactPoint, collision.gameObject);
        DoEffects(contactPoint, collision.relativeVelocity.magnitude);
    }

    private void ApplyForceToCollisionObject(ContactPoint2D contactPoint, GameObject collisionGameObject, float forceFactor = 1.0f)
    {
        // The force goes to the rigidbody2D of the TrickBehaviour2D on the contact's collider, so
        // the hit object needs that component.
        Rigidbody2D objectRigidbody = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
        Vector3 bumperForce = OverrideBumperForce ? CustomBumperForceVector : GlobalDeclarations.BumperForceVector;
        if (IsSlingshot)
        {
            // Slingshots use the slingshot vector unless overridden, and they zero the velocity so
            // the launch does not depend on the incoming speed.
            bumperForce = OverrideBumperForce ? CustomBumperForceVector : GlobalDeclarations.SlingshotForceVector;
            objectRigidbody.velocity = Vector3.zero;
        }

        // The random x offset always points away from the bumper, within BumperForceRandomRange:
        // negative when the object is left of it, positive otherwise. It is subtracted, so the
        // negated impulse below keeps its direction.
        float xAddedForce = transform.position.x > collisionGameObject.transform.position.x ? Random.Range(-GlobalDeclarations.BumperForceRandomRange,
            0) : Random.Range(0, GlobalDeclarations.BumperForceRandomRange);
        // The y offset is symmetric, anywhere within plus or minus BumperForceRandomRange.
        float yAddedForce = Random.Range(-GlobalDeclarations.BumperForceRandomRange, GlobalDeclarations.BumperForceRandomRange);

        // The normal is scaled component by component. Normal (0, -1) and force (5, 8) give (0,
        // -8), and the final negation turns this into an upward push of 8 before the offset and
        // mass factor are applied.
        Vector3 impactDirection = Vector3.Scale(contactPoint.normal, bumperForce);
        Vector3 impactDirectionRandom = impactDirection - new Vector3(xAddedForce, yAddedForce, 0);

        // Modify force applied relative to balls mass
        var forceFactorForBallMass = objectRigidbody.mass / GlobalDeclarations.BallMass;
        // A body of exactly BallMass gets factor 1, while a body twice as heavy gets twice the
        // impulse, so the change in speed stays alike.
        impactDirectionRandom *= forceFactorForBallMass;

        // Halving the current velocity before the impulse stops the incoming speed from dominating
        // the bounce.
        objectRigidbody.velocity *= .5f;
        objectRigidbody.AddForce(impactDirectionRandom * -1 * forceFactor, ForceMode2D.Impulse);
    }

    private void DoEffects(ContactPoint2D contactPoint, float collisionMagnitude)
    {
        // Score starts from the bumper value and switches to the slingshot value on slingshots. It
        // then passes through ApplyMultipliers with no badge before it is added and shown.
        int scoreToAdd = GlobalDeclarations.BumperScore;

        if (IsSlingshot)
        {
            scoreToAdd = GlobalDeclarations.SlingshotScore;
            MusicManager.Instance.PlaySlingshot();
        }
        else
        {
            MusicManager.Instance.PlayBumper();
        }

        // Enable particles on hit and set proper particle based on impact
        GameObject impactParticle = TrickPoolManager.Instance.GetImpactParticleByMagnitude(collisionMagnitude);
        // The particle, picked by relative collision speed, is turned so its left axis lines up
        // with the contact normal and is placed on the contact point.
        impactParticle.transform.rotation = Quaternion.FromToRotation(Vector3.left, contactPoint.normal);
        impactParticle.transform.position = contactPoint.point;

        //Added to fix the layering of the particles when the sprite blows.
        if (gameObject.layer.Equals(24))
        {
            HelperMethods.ChangeParticleRendererSortingLayer(impactParticle, 371007927);
        }
        scoreToAdd = ScoreManager.ApplyMultipliers(scoreToAdd, GlobalDeclarations.BadgeType.None);
        ScoreManager.Instance.AddScore(scoreToAdd);
        // The score popup sits half a unit above the bumper, or 1.5 units above it for slingshots.
        Vector3 scorePopupPosition = transform.position + Vector3.up * .5f;
        if (IsSlingshot)
        {
            scorePopupPosition.y += 1;
        }
        ScoreManager.Instance.ShowScore(scoreToAdd, scorePopupPosition);

        AnimationsManager.CameraShake(GlobalDeclarations.BumperHitShake);

        // Every full hit ends with a camera shake and a SleepThread call of 20 on GameLogic2d.
        GameLogic2d.Instance.SleepThread(20);
    }
}
