/*
 * Drives one flipper. FlipUp snaps the sprite to the active pose, kicks any balls resting on it
 * and, after a delay, tweens the collider up; FlipDown tweens the collider and sprite back to
 * rest. Outside code reports balls on the flipper through SetCollision and ExitCollision, filling
 * the list that ImpactBall walks, and HitDuringUp keeps a ball from being kicked twice in one
 * rise. canPlaySound doubles as the up or down state: FlipUp acts only while it is true and
 * FlipDown sets it back, so calls must alternate. FlipUpAnimation only swaps display sprites.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Flipper2d : TrickBehaviour2D
{
    [Tooltip("Boolean That Define If Can Play Flipper Sound")]
    public bool canPlaySound;

    /// <summary>
    /// Loaded from GlobalDeclarations in Awake and multiplied into every kick.
    /// </summary>
    [Tooltip("Force Used When Moving Flipper")]
    [HideInInspector]
    public float FlipImpulse;

    [HideInInspector]
    public float ExtraForce;

    [Tooltip("If this Flip is tilted, add this angle to the calculations")]
    public float FlipperExternalAngle;

    public SpriteRenderer FlipperSprite;

    [Tooltip("For Tutorials")]
    public SpriteRenderer PlaceholderActiveSprite;
    public Sprite ActiveSprite;
    public Sprite InactiveSprite;

    /// <summary>
    /// RightFlipper and ReverseDirection together set _angleSign, which mirrors the horizontal part
    /// of the kick.
    /// </summary>
    [Header("Values to control Ball Physics when hit by Flipper:")]
    public bool RightFlipper;
    public bool ReverseDirection;

    /// <summary>
    /// When true, FlipUp does nothing unless SetBallsInVicinity(true) has been called.
    /// </summary>
    [HideInInspector]
    public bool IsVicinityEnabled;
    private bool _ballsInVicinity;
    /// <summary>
    /// Holds the balls already kicked in the current rise. It is cleared at each FlipUp and when
    /// the down tween starts.
    /// </summary>
    [HideInInspector]
    public List<GameObject> HitDuringUp;
    /// <summary>
    /// Overwritten in Awake with the sprite's rest pose, which both the collider and the sprite
    /// return to.
    /// </summary>
    public Vector3 InitPosition;
    public Quaternion InitRotation;
    public GameObject TopPoint;
    public GameObject TipPoint;
    public Collider2D Collider;
    public GameObject InactiveCollider;
    public GameObject ActiveCollider;

    /// <summary>
    /// ImpactBall kicks only when this is true and the list is not empty.
    /// </summary>
    private bool _collision;
    private int _angleSign;
    private List<GameObject> _collidingObjects;
    /// <summary>
    /// Lets FlipDown run once per flip; FlipUp clears it.
    /// </summary>
    private bool _hasPlayedDown;
    /// <summary>
    /// True from FlipUp until the up tween ends or FlipDown runs. While it is set, a newly reported
    /// ball is kicked at once.
    /// </summary>
    private bool _goingUp;
    private Coroutine _enableCollider;
    private Coroutine _disableCollider;
    public override void Awake()
    {
        base.Awake();
        _collidingObjects = new List<GameObject>();
        ExtraForce = GlobalDeclarations.FlipperForce;
        FlipImpulse = GlobalDeclarations.FlipperImpulse;
        InitRotation = FlipperSprite.transform.localRotation;
        InitPosition = FlipperSprite.transform.localPosition;
        // A left flipper gets +1 and a right flipper -1, and ReverseDirection flips the sign, so a
        // reversed right flipper gets +1.
        _angleSign = RightFlipper ? -1 : 1;
        _angleSign = ReverseDirection ? -_angleSign : _angleSign;
        HitDuringUp = new List<GameObject>();
    }
    public void SetCollision(bool state, GameObject collisionObject)
    {
        _collision = state;
        // Repeated reports keep one entry per ball.
        if (!_collidingObjects.Contains(collisionObject))
        {
            _collidingObjects.Add(collisionObject);
        }
        if (_goingUp)
        {
            ImpactBall();
        }
    }

    public void ExitCollision(GameObject collisionObject)
    {
        // An empty list returns here and leaves _collision unchanged.
        if (_collidingObjects.Count.Equals(0))
        {
            return;
        }
        // Only the ball that left is dropped, so a ball still lying on the flipper is kicked by the next flip.
        _collidingObjects.Remove(collisionObject);
        _collision = !_collidingObjects.Count.Equals(0);
    }

    public void FlipUpAnimation()
    {
        MusicManager.Instance.PlayFlipperUp();
        // Changes only the visuals: the placeholder replaces the flipper sprite for 0.3 seconds,
        // and no ball is kicked.
        PlaceholderActiveSprite.gameObject.SetActive(true);
        FlipperSprite.gameObject.SetActive(false);
        StartCoroutine(AnimateFlipperDown());
    }

    public IEnumerator AnimateFlipperDown()
    {
        // A realtime wait, so it also finishes while the time scale is 0.
        yield return new WaitForSecondsRealtime(0.3f);
        FlipDownAnimation();
    }

    public void FlipDownAnimation()
    {
        PlaceholderActiveSprite.gameObject.SetActive(false);
        FlipperSprite.gameObject.SetActive(true);
    }

    public void SetBallsInVicinity(bool state)
    {
        _ballsInVicinity = state;
    }
    public void FlipUp()
    {
        // With vicinity checks on and no ball near, the whole flip is skipped, including the
        // sprite change and the sound.
        if (IsVicinityEnabled && !_ballsInVicinity)
        {
            return;
        }

        // The sprite jumps to the active pose at once; only the collider is tweened later, by
        // EnableCollider.
        FlipperSprite.transform.localPosition = ActiveCollider.transform.localPosition;
        FlipperSprite.transform.localRotation = ActiveCollider.transform.localRotation;

        // canPlaySound is true only while the flipper is down, so holding or repeating FlipUp does
        // nothing until FlipDown.
        if (canPlaySound)
        {
            _goingUp = true;
            // A rise or fall still pending from the last flip would undo this one, so it is stopped,
            // and the balls hit during the last rise can be hit again now.
            if (_enableCollider != null)
            {
                StopCoroutine(_enableCollider);
            }
            if (_disableCollider != null)
            {
                StopCoroutine(_disableCollider);
            }
            HitDuringUp.Clear();
            // Balls already on the flipper are kicked before the collider moves. If any were
            // kicked, delay becomes FlipUpActivationDelay; otherwise the collider tween starts at
            // once.
            float delay = ImpactBall();
            MusicManager.Instance.PlayFlipperUp();
            _hasPlayedDown = false;
            canPlaySound = false;
            if (_collidingObjects.Count.Equals(0))
            {
                ActiveCollider.SetActive(true);
            }
            _enableCollider = StartCoroutine(EnableCollider(delay));
            if (FlipperSprite != null)
            {
                FlipperSprite.sprite = ActiveSprite;
            }
        }
    }

    public void AnimateFlipDown()
    {
        MusicManager.Instance.PlayFlipperDown();
        if (FlipperSprite != null)
        {
            FlipperSprite.sprite = InactiveSprite;
        }
        Collider.transform.localPosition = InitPosition;
        Collider.transform.localRotation = InitRotation;
        FlipperSprite.transform.localPosition = InitPosition;
        FlipperSprite.transform.localRotation = InitRotation;
    }

    public void FlipDown()
    {
        // A second FlipDown in a row returns here.
        if (_hasPlayedDown)
        {
            return;
        }

        _goingUp = false;
        canPlaySound = true;
        MusicManager.Instance.PlayFlipperDown();
        if (FlipperSprite != null)
        {
            FlipperSprite.sprite = InactiveSprite;
        }
        _hasPlayedDown = true;
        // The collider returns to rest after FlipDownActivationDelay. HitDuringUp is cleared at
        // that point, or by the next flip if it comes sooner, so balls can be hit on the next flip.
        ActiveCollider.SetActive(false);
        _disableCollider = StartCoroutine(DisableCollider(GlobalDeclarations.FlipDownActivationDelay));
    }

    private IEnumerator EnableCollider(float delay)
    {
        // This runs inside FlipUp before the first yield, right after ImpactBall, so during the
        // rise only balls reported afresh through SetCollision are kicked.
        _collidingObjects.Clear();
        yield return new WaitForSecondsRealtime(delay);
        // DOKill stops any running tweens on both transforms, so the up tween does not fight a
        // down tween.
        Collider.transform.DOKill();
        FlipperSprite.transform.DOKill();
        Collider.transform.DOLocalMove(ActiveCollider.transform.localPosition, GlobalDeclarations.FlipUpDelay);
        Collider.transform.DOLocalRotate(ActiveCollider.transform.localRotation.eulerAngles, GlobalDeclarations.FlipUpDelay);
        // The extra 0.02 seconds let the tween finish before _goingUp clears. With FlipUpDelay
        // 0.1, new contacts keep being kicked for 0.12 seconds after the first wait.
        yield return new WaitForSecondsRealtime(GlobalDeclarations.FlipUpDelay + 0.02f);
        _goingUp = false;
    }

    private IEnumerator DisableCollider(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        // Unlike the up path, the sprite is tweened back here as well, since FlipUp moved it
        // instantly.
        Collider.transform.DOKill();
        FlipperSprite.transform.DOKill();
        Collider.transform.DOLocalMove(InitPosition, GlobalDeclarations.FlipDownDelay);
        Collider.transform.DOLocalRotate(InitRotation.eulerAngles, GlobalDeclarations.FlipDownDelay);
        FlipperSprite.transform.DOLocalMove(InitPosition, GlobalDeclarations.FlipDownDelay);
        FlipperSprite.transform.DOLocalRotate(InitRotation.eulerAngles, GlobalDeclarations.FlipDownDelay);
        HitDuringUp.Clear();
    }

    public void SwapSprites(Sprite active, Sprite inactive)
    {
        ActiveSprite = active;
        InactiveSprite = inactive;
        // canPlaySound true means the flipper is down, so the inactive sprite shows; otherwise it
        // is up and shows the active one.
        if (canPlaySound)
        {
            FlipperSprite.sprite = inactive;
        }
        else
        {
            FlipperSprite.sprite = active;
        }
    }

    private float ImpactBall()
    {
        float delay = 0;
        bool cameraShaken = false;
        // Nothing is kicked unless a ball is reported and _collision is set; delay then stays 0.
        if (!_collidingObjects.Count.Equals(0) && _collision)
        {
            for (int i = 0; i < _collidingObjects.Count; i++)
            {
                GameObject ball = _collidingObjects[i];
                // A ball already hit during this rise is skipped; the balls after it are still kicked.
                if (HitDuringUp.Contains(ball))
                {
                    continue;
                }

                HitDuringUp.Add(ball);
                Rigidbody2D objectRigidbody = ball.GetComponent<Rigidbody2D>();
                Ball2d ballScript = ball.GetComponent<Ball2d>();
                // Horizontal speed is halved and vertical speed kept before the impulse.
                objectRigidbody.velocity = new Vector2(objectRigidbody.velocity.x * .5f, objectRigidbody.velocity.y);

                ballScript.FastSwapLayers();
                // The ball's position between TopPoint and TipPoint goes to
                // CalculateFlipperSetting, which returns the Angle and Power used below.
                var forcePosition = HelperMethods.GetInterpolatedPercentage(TopPoint.transform.position,
                    TipPoint.transform.position, ball.transform.position);
                var flipperSetting = HelperMethods.CalculateFlipperSetting(forcePosition);
                // The angle becomes a direction whose components add up to 1 in magnitude: 30
                // gives (0.333, 0.667), 90 gives (1, 0) and 0 points straight up. _angleSign then
                // mirrors x.
                var directionForce = new Vector2(flipperSetting.Angle / 90, 1 - Mathf.Abs(flipperSetting.Angle / 90));
                ballScript.Shine();
                directionForce.x *= _angleSign;
                // The direction times FlipImpulse is scaled per axis by Power. Direction (0.333,
                // 0.667), impulse 10 and power (1, 2) give (3.33, 13.33).
                var forceAmount = Vector2.Scale(directionForce * FlipImpulse, flipperSetting.Power);

                objectRigidbody.AddForce(forceAmount, ForceMode2D.Impulse);
                delay = GlobalDeclarations.FlipUpActivationDelay;
                // Only the first kicked ball shakes the camera, even when several are hit in one
                // flip.
                if (!cameraShaken)
                {
                    ShakeCamera(1.5f * directionForce);
                }
                cameraShaken = true;
            }
        }
        return delay;
    }

    private void ShakeCamera(Vector3 magnitude)
    {
        string shake = RightFlipper ? GlobalDeclarations.FlipperRightShake : GlobalDeclarations.FlipperLeftShake;
        AnimationsManager.CameraShake(shake);
    }

    public bool IsUp()
    {
        // Up is read from canPlaySound, which FlipUp clears and FlipDown sets.
        return !canPlaySound;
    }
}
