/*
 * Runs a balloon target that pops when a ball hits it. Awake finds three children by name and
 * reads the inflate and explode clips. Start registers the dropper with PinballCadetMissionManager
 * and inflates it after a short random delay. The first ball hit explodes the balloon, pushes the
 * ball away, swaps the background, turns off the collider, shows a score and drops a letter;
 * Deactivate re-arms it. Theater-related droppers share a static count that hits decrement and
 * that registering or re-arming increments.
 */
using UnityEngine;
using TMPro;
using DesignPattern;
using System;

public class Dropper : TrickBehaviour2D
{
    public String Text;
    public Boolean IsTheaterRelated;
    /// <summary>
    /// Stays true from a hit until Deactivate. It stops a second score and makes OnEnable restore
    /// the popped state.
    /// </summary>
    private bool _isHit;
    private TextMeshPro _activatedCharacter;
    private GameObject _dropperGraphics;
    private SpriteRenderer _background;
    private string _explodingAnimationName;
    private string _inflatingAnimationName;

    public override void Awake()
    {
        base.Awake();
        _isHit = false;
        // Needs children named ActivatedCharacter, DropperGraphics and Background. If any is
        // missing, Find returns null and the chained call throws.
        _activatedCharacter = transform.Find("ActivatedCharacter").GetComponent<TextMeshPro>();
        _dropperGraphics = transform.Find("DropperGraphics").gameObject;
        _background = transform.Find("Background").GetComponent<SpriteRenderer>();
        animator = _dropperGraphics.GetComponent<Animator>();
        // Index 0 is the inflate clip and index 2 the explode clip, so the controller needs at
        // least three clips.
        _inflatingAnimationName = animator.runtimeAnimatorController.animationClips[0].name;
        _explodingAnimationName = animator.runtimeAnimatorController.animationClips[2].name;
        _activatedCharacter.text = Text;
        _activatedCharacter.enabled = true;
    }


    void Start()
    {
        // Without a BoardStateManager the dropper is neither registered nor inflated.
        if (BoardStateManager.Instance != null)
        {
            PinballCadetMissionManager.Instance.AddDropper(this);
            // Invoke is called by name, so the string must match InflateBalloon. The delay is
            // random, between 0 and 0.2 seconds.
            Invoke("InflateBalloon", UnityEngine.Random.Range(0, 0.2f));
            if (IsTheaterRelated)
            {
                PinballCadetMissionManager.TheaterRelatedDroppers++;
            }
        }
    }

    private void OnEnable()
    {
        if (_isHit)
        {
            // Normalized time 1 jumps to the last frame of the explode clip, so a popped balloon
            // still looks popped after being re-enabled.
            animator.Play(_explodingAnimationName, 0, 1);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("BALL"))
        {
            Activate(collision);
        }
    }
    public void Deactivate()
    {
        _isHit = false;
        Invoke("InflateBalloon", UnityEngine.Random.Range(0, 0.2f));
        TurnOffCharacter();
        if (IsTheaterRelated)
        {
            PinballCadetMissionManager.TheaterRelatedDroppers++;
        }
    }

    private void Activate(Collision2D collision)
    {
        if (_isHit)
        {
            return;
        }

        _isHit = true;
        ExplodeBalloon();
        PushBall(collision);
        TurnOnCharacter(collision.gameObject);
        ScoreManager.Instance.SaveAndShowScore(ScoreManager.ApplyMultipliers(GlobalDeclarations.BumperScore, GlobalDeclarations.BadgeType.None), transform.position, 0.2f, transform);
        PinballCadetMissionManager.Instance.DropLetter();
        if (IsTheaterRelated)
        {
            PinballCadetMissionManager.TheaterRelatedDroppers--;
            // When the last theater dropper falls, the theater is flagged for reset only if
            // TheaterSeats is also 0.
            if (PinballCadetMissionManager.TheaterRelatedDroppers.Equals(0))
            {
                PinballCadetMissionManager.IsTheaterPendingReset = PinballCadetMissionManager.TheaterSeats.Equals(0);
            }
        }
    }

    private void TurnOnCharacter(GameObject ball)
    {
        _activatedCharacter.enabled = true;
        _background.sprite = BoardStateManager.Instance.BalloonActivatedBG;

        // The collider stays off while the balloon is popped, so balls pass through until
        // TurnOffCharacter turns it back on.
        collider2D.enabled = false;
        DoEffects(ball.transform.position);
    }

    private void TurnOffCharacter()
    {
        // Both paths leave the character visible; only the background sprite and the collider
        // state differ.
        _activatedCharacter.enabled = true;
        _background.sprite = BoardStateManager.Instance.BalloonDeactivatedBG;

        collider2D.enabled = true;
    }

    private void DoEffects(Vector3 position)
    {
        GameObject impactParticle = TrickPoolManager.Instance.GetImpactParticleByMagnitude(10);
        // The rotation comes from the ball's world position treated as a direction from the
        // origin, not from a contact normal.
        impactParticle.transform.rotation = Quaternion.FromToRotation(Vector3.left, position.normalized);
        impactParticle.transform.position = position;

        // Particles go on the background's sorting layer, ten orders above it, so they draw over
        // the background.
        HelperMethods.ChangeParticleRendererSortingLayer(impactParticle, _background.sortingLayerID);
        HelperMethods.ChangeParticleRendererSortOrder(impactParticle, _background.sortingOrder + 10);
    }

    private void InflateBalloon()
    {
        animator.Play(_inflatingAnimationName, 0, 0);
    }

    private void ExplodeBalloon()
    {
        animator.Play(_explodingAnimationName, 0, 0);
        // The pop sound follows 0.1 seconds later, also by method name.
        Invoke("PlayBalloonSound", 0.1f);
    }

    private void PlayBalloonSound()
    {
        MusicManager.Instance.PlayBalloonPop();
    }

    private void PushBall(Collision2D collision)
    {
        ContactPoint2D contactPoint = collision.contacts[0];
        GameObject ball = collision.gameObject;
        Rigidbody2D ballRigidbody = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
        Vector3 bumperForce = GlobalDeclarations.BumperForceVector;

        float xAddedForce = transform.position.x > ball.transform.position.x ? UnityEngine.Random.Range(-GlobalDeclarations.BumperForceRandomRange,
            0) : UnityEngine.Random.Range(0, GlobalDeclarations.BumperForceRandomRange);
        float yAddedForce = UnityEngine.Random.Range(-GlobalDeclarations.BumperForceRandomRange, GlobalDeclarations.BumperForceRandomRange);

        Vector3 impactDirection = Vector3.Scale(contactPoint.normal, bumperForce);
        // Unlike Bumper2d, the random offset is added before the negation, there is no mass
        // scaling, and velocity is cut to 20% rather than 50%.
        Vector3 impactDirectionRandom = impactDirection + new Vector3(xAddedForce, yAddedForce, 0);

        ballRigidbody.velocity *= .2f;
        ballRigidbody.AddForce(impactDirectionRandom * -1, ForceMode2D.Impulse);
        MusicManager.Instance.PlayBumperBalloon();
    }
}
