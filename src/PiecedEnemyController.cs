/*
 * Tracks the combined life of a multi-piece enemy while it fights. Start destroys pieces beyond
 * the current targets level, sums the kept pieces' life and finds the head piece. Once
 * FillComplete clears the loading flag, Update counts destroyed pieces each frame. It uses that
 * count to slow the movement path and raise the music and enemy-audio pitch. It also restarts the
 * head's damage animation whenever total life changes while the head is not vulnerable.
 */
using UnityEngine;

public class PiecedEnemyController : TrickBehaviour2D
{
    public DeformablePiece[] EnemyPieces;
    public SectionedMovementPath PathController;
    public AudioClip BattleMusic;
    public AudioSource EnemyAudio;

    /// <summary>
    /// Static, so one value is shared by every instance and read by ShootingTargetGroup to ignore
    /// worm spawn and despawn requests.
    /// </summary>
    public static bool IsDying; // to prevent weird Manager Null Exceptions

    private bool _inLastPiece;
    private int _totalLife;
    private int _currentLife;
    private int _initialPieces;
    private int _lifeLastFrame;
    private bool _isLoadingBar;
    private DeformablePiece _headPiece;
    private Animator _headPieceAnimator;
    private AnimationClip _headPieceDamageAnimation;

    private void Start()
    {
        //start the battle music;
        if (BattleMusic != null)
        {
            GameplayMusicManager.Instance.ChangeSoundClip(BattleMusic, 0.5f);
        }

        EnemyAudio.enabled = false;

        IsDying = false;
        _isLoadingBar = true;

        for (int i = EnemyPieces.Length - 1; i >= 0; i--)
        {
            var deformablePiece = EnemyPieces[i];

            // Pieces whose index is above the targets level are destroyed; at level 2 only indices
            // 0, 1 and 2 remain.
            if (i > PinballCadetMissionManager.CurrentTargetsLevel)
            {
                deformablePiece.ManualDestroyPiece();
            }
            else
            {
                // Only the kept pieces count: Update leaves the removed ones out of the destroyed ones.
                _initialPieces++;
                _totalLife += deformablePiece.Life;

                if (deformablePiece.IsHeadPiece)
                {
                    _headPiece = deformablePiece;
                    _headPieceAnimator = _headPiece.GetComponent<Animator>();
                    // The second clip of the head's controller is taken as its damage animation,
                    // so that controller must hold at least two clips.
                    _headPieceDamageAnimation = _headPieceAnimator.runtimeAnimatorController.animationClips[1];
                }
            }
        }

        _lifeLastFrame = _totalLife;
        _currentLife = _totalLife;
    }

    private void FillComplete()
    {
        _isLoadingBar = false;
    }

    private void Update()
    {
        // Update does nothing until FillComplete clears this flag.
        if (_isLoadingBar)
        {
            return;
        }

        EnemyAudio.enabled = Time.timeScale > 0;

        // The removed pieces are null too, so the count starts below zero by their number.
        var destroyedPieces = _initialPieces - EnemyPieces.Length;
        _currentLife = 0;

        foreach (var piece in EnemyPieces)
        {
            if (piece != null)
            {
                _currentLife += piece.Life;
            }
            else
            {
                destroyedPieces++;
            }
        }

        // With a single piece left the enemy audio is muted.
        if (_initialPieces - destroyedPieces == 1)
        {
            EnemyAudio.enabled = false;
        }

        if (PathController != null)
        {
            // Each destroyed piece takes 10% off path speed and adds 5% to pitch: after three,
            // speed is 0.7 and pitch 1.15.
            PathController.SpeedMultiplier = 1f - (0.10f * destroyedPieces);
            GameplayMusicManager.Instance.ChangePitch(1f + (0.05f * destroyedPieces));
            EnemyAudio.pitch = 1f + (0.05f * destroyedPieces);
        }

        // Depends on Start having found a head piece among the kept pieces.
        if (_currentLife != _lifeLastFrame && !_headPiece.IsVulnerable)
        {
            _headPieceAnimator.Play(_headPieceDamageAnimation.name, 0, 0f);
        }

        _lifeLastFrame = _currentLife;
    }
}
