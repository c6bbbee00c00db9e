/*
 * Plays the game's music and sound effects from a single manager that survives scene loads and is
 * reached through a static Instance. One-shot clips go through a small round-robin pool of
 * AudioSources that Awake builds. Each named Play method forwards a fixed clip, or one picked from
 * an array, to PlaySound with a volume and pitch. PlaySound returns the pool index so that
 * StopSound can end that sound later. Rapid collision sounds are throttled by per-category flags,
 * which Invoke or a coroutine reopens after a short delay. Music is switched by activating and
 * deactivating GameObjects, and the ball-rolling loop has its own source, created in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MovementEffects;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// MusicManager plays sounds in the game
/// </summary>

public class MusicManager : TrickBehaviour2D
{
    /// <summary>
    /// Static handle other code uses to reach the manager; it stays null until a manager's Awake
    /// has run.
    /// </summary>
    public static MusicManager Instance;
    
    //property
    [Header("Settings")]
    [Tooltip("How many Audio Sources in the pool")]
    public int SoundBufferSize = 3;

    //Music
    //Main Controller. The variables calls here reference a parent object.
    public GameObject LevelMusic;
    /// <summary>
    /// Toggled opposite to GameplayMusicAudio: PlayMissionFailed turns this on and gameplay off,
    /// while PlayLevelMusic and RestoreLevelMusic do the reverse.
    /// </summary>
    public GameObject MissionFailedAudio;
    public GameObject GameplayMusicAudio;
    
    //Individual sounds
    [Header("Individual General Sounds")]
    [Tooltip("Audio When Flipper Flips Up")]
    public AudioClip audioClipGameFlipperUp;

    [Tooltip("Audio When Flipper Flips Down")]
    public AudioClip audioClipGameFlipperDown;

    [Tooltip("Audio When Ball Appears In Pinball")]
    public AudioClip audioClipGameBallSpawn;

    [Tooltip("Audio When Ball Jumps In Pinball")]
    public AudioClip audioClipGameBallJump;

    [Tooltip("Audio When Star Appears In Pinball")]
    public AudioClip audioClipGameStarSpawn;

    [Tooltip("Audio When Ball Hits A Star")]
    public AudioClip audioClipGameStarCollect;

    [Tooltip("Audio When Ball Hits A Target")]
    public AudioClip audioClipGameHitTarget;

    [Tooltip("Audio When Ball Hits A Laser")]
    public AudioClip audioClipGameBallHitLaser;

    [Tooltip("Audio When Laser Hits")]
    public AudioClip audioClipGameHitLaser;

    [Tooltip("Audio When Ball Hits A Switch")]
    public AudioClip audioClipGameHitSwitch;

    [Tooltip("Audio When Ball Hits A Switch")]
    public AudioClip audioClipGameHitSlingshot;

    [Tooltip("Audio When the Player Launches a Nuke")]
    public AudioClip audioClipGameNuke;

    [Tooltip("Audio When a Star Explodes")]
    public AudioClip audioClipGameStarExplosion;

    [Tooltip("Audio When there's a Light Explosion")]
    public AudioClip audioClipGameLightExplosion;

    [Tooltip("Audio When there's an alien gets Hit")]
    public AudioClip audioClipEnemyImpact;

    [Tooltip("Audio When there's an alien gets Squashed")]
    public AudioClip audioClipEnemySquish;

    [Tooltip("Audio When Burning")]
    public AudioClip audioClipBurn;
    
    [Tooltip("Audio When there's a Grabbing Energy")]
    public AudioClip audioClipGrabEnergy;

    [Tooltip("Audio for when an Ice Cube breaks")]
    public AudioClip iceBreaks;

    [Tooltip("Ball Rolling Sound")]
    public AudioClip BallRolling;

    [Tooltip("Ball Rolling Sound")]
    public AudioClip BallLost;

    [Tooltip("Mssile Ready Sound")]
    public AudioClip MissileReady;
    
    [Tooltip("Low Short Circuit Sound")]
    public AudioClip LowShortCircuit;

    [Tooltip("Loud Short Circuit Sound")]
    public AudioClip LoudShortCircuit;

    [Tooltip("Cabin Door Sound")]
    public AudioClip CabinDoorSound;

    [Tooltip("Asteroid Explosion Sound")]
    public AudioClip AsteroidHit;

    [Tooltip("Coin Received Sound")]
    public AudioClip CoinReceived;

    [Tooltip("Coins Clanging Sound")]
    public AudioClip CoinsClanging;

    [Tooltip("Block Hit Sound")]
    public AudioClip BlockHit;

    [Tooltip("Impact Thud")]
    public AudioClip ImpactThud;

    [Tooltip("Objective Complete")]
    public AudioClip ObjectiveComplete;

    [Tooltip("Ball Hits Rock")]
    public AudioClip BallHitsRock;

    [Tooltip("Ball Hits Flipper")]
    public AudioClip BallHitsFlipper;

    [Tooltip("Balloon Pops")]
    public AudioClip BalloonPop;

    public AudioClip MiniPlungerHitsBall;

    [Header("Rainbow Road Sounds")]
    [Tooltip("Ramp Star Sound")]
    public AudioClip RampStarSound;

    [Tooltip("Ramp Star Sound")]
    public AudioClip RainbowRoadActivationSound;

    /// <summary>
    /// Indexed directly by PlayXylophoneSound's index argument, so callers must keep that index
    /// inside the array.
    /// </summary>
    [Tooltip("Notes for Rainbow Road Deactivation")]
    public AudioClip[] XylophoneNotes;

    [Header("Menu Sounds")]
    public AudioClip ButtonPressedSound;
    public AudioClip BigButtonPressedSound;
    public AudioClip MenuSwooshSound;
    public AudioClip PressStartSound;
    public AudioClip ActionNotAllowedSound;
    public AudioClip PathProgressSound;
    public AudioClip LevelReachedSound;
    public AudioClip ScoreTallySound;
    public AudioClip ScoreLimitSound;
    public AudioClip EquipItem;
    public AudioClip UnEquipItem;
    public AudioClip LevelUp;

    [Header("Map Sounds")]
    [Tooltip("Lift Off Sound")]
    public AudioClip LiftOffSound;

    [Header("Boss Sounds")]
    [Tooltip("Worm Hit Sound")]
    public AudioClip WormVulnerable;

    [Header("Story Sounds")]
    [Tooltip("Robot Talk Sound")]
    public AudioClip RobotTalkSound;
    public AudioClip RobotAdvanceText;
    public AudioClip TutorialActionComplete;

    /// <summary>
    /// Arrays in this group are sampled at random by their Play methods, except BallHitsGlass and
    /// BallHitsMetal, whose element the caller chooses by index.
    /// </summary>
    [Header("Sound Groups")]
    public AudioClip[] GrabCoinSound;

    [Tooltip("Audios for when the enemy hits the Terrain")]
    public AudioClip[] SmallSquishes;
	
	[Tooltip("Audios for when the ball hits the wall")]
    public AudioClip[] ballHitsWall;
	
	[Tooltip("Audios for when the ball hits Glass")]
    public AudioClip[] BallHitsGlass;
	
	[Tooltip("Audios for when the ball hits metal")]
    public AudioClip[] BallHitsMetal;

    [Tooltip("Audio When Ball Hits Bumpers")]
    public AudioClip[] BumperSounds;

    [Tooltip("Bass Sounds When Ball Hits Bumpers")]
    public AudioClip[] KeySounds;

    [Tooltip("Border Laser")]
    public AudioClip[] BorderLaserSounds;

    /// <summary>
    /// Applied in Awake as LevelMusic's active state, so the level music either starts with the
    /// scene or waits for PlayLevelMusic.
    /// </summary>
    public bool PlayLevelMusicOnLoad = false;
	
	//Privates
	AudioSource _ballRollingAudioSource;
	/// <summary>
	/// Pool of one-shot sources added to this GameObject in Awake; PlaySound cycles through it, and
	/// the int it returns indexes into this array.
	/// </summary>
	private AudioSource[] audios;
	/// <summary>
	/// Pool sources that PlaySound steps over while at least one source is unlocked; FreeSound
	/// stops a source and removes it from this list.
	/// </summary>
	private List<AudioSource> _lockedSounds;

    /// <summary>
    /// Round-robin cursor: the pool slot the next PlaySound tries first, kept in 0..audios.Length-1
    /// by wrapping.
    /// </summary>
    int currentAudioSource = 0;
    bool isPaused = false;
	
	/// <summary>
	/// Per-category throttles. A false flag drops further calls of that kind, without queuing them,
	/// until the matching Reenable method, run by Invoke, sets it back.
	/// </summary>
	bool _canPlayWallSound;
	bool _canPlayGlassSound;
	bool _canPlayFlipperSound;
	bool _canPlayMetalSound;
	bool _canPlayXylophoneSound;
	bool _canPlayThudSound;
	bool _canPlayBorderLaser;

    /// <summary>
    /// Shared by PlayFlipperUp and PlayFlipperDown, and separate from _canPlayFlipperSound, which
    /// gates the ball-hits-flipper clip instead.
    /// </summary>
    bool _playedFlipperSoundThisFrame;

    /// <summary>
    /// Cleared by SetPause(true). While it is false, PlaySound and StopSound return without
    /// touching the pool.
    /// </summary>
    private bool isPlaying = true;

    /// Awake / Initialization
    public override void Awake()
    {
        base.Awake();

        // The manager survives scene loads. Instance always points at whichever copy ran Awake
        // last, and the copy it pointed at before is destroyed.
        DontDestroyOnLoad(transform.gameObject);
        if (Instance != null)
            Destroy(Instance.gameObject);
        Instance = this;
        _lockedSounds = new List<AudioSource>();

        // The pool is built only once. If audios is already non-empty, the existing sources are
        // kept and SoundBufferSize is ignored.
        if(audios == null || audios.Length.Equals(0))
        {
            audios = new AudioSource[SoundBufferSize];

            for (int a = 0; a < audios.Length; a++)
            {
                audios[a] = gameObject.AddComponent<AudioSource>();
                // 255 sits at the low-priority end of Unity's AudioSource priority range, so these
                // one-shots are among the first culled when voices run short.
                audios[a].priority = 255;
                audios[a].volume = 1;
                audios[a].maxDistance = 100;
            }
        }

		
		// Every throttle starts open, so the first hit of each kind plays.
		_canPlayWallSound = true;
		_canPlayGlassSound = true;
		_canPlayFlipperSound = true;
		_canPlayMetalSound = true;
		_canPlayXylophoneSound = true;
		_canPlayThudSound = true;
		_canPlayBorderLaser = true;

        //Check if Level Music Should Play on Load
        if (LevelMusic != null)
        {
            LevelMusic.SetActive(PlayLevelMusicOnLoad);
        }
    }

    private void Start()
    {
        //Ball Rolling Audio Source
        _ballRollingAudioSource = gameObject.AddComponent<AudioSource>();
        _ballRollingAudioSource.clip = BallRolling;
        _ballRollingAudioSource.priority = 255;
        _ballRollingAudioSource.volume = GlobalDeclarations.MinRollingSoundVolume;
        _ballRollingAudioSource.loop = true;
        // PlayBallRolling and PauseRolling only toggle enabled. With playOnAwake set, enabling the
        // component is what starts the looping clip, and disabling it stops the clip.
        _ballRollingAudioSource.playOnAwake = true;
        _ballRollingAudioSource.enabled = false;
        _ballRollingAudioSource.maxDistance = 100;
    }
	
	public void SetPause(bool state)
    {
        // Only gates new sounds and StopSound; sources already playing keep playing unless
        // PauseAllGameSounds is also called.
        isPlaying = !state;
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }

    //Music
    //Sets Level Music
    public void PlayLevelMusic()
    {
        // The empty catch blocks here and in the other music and rolling methods swallow any
        // exception, so a failure leaves the objects in whatever state they had reached, with
        // nothing reported.
        try
        {
            // Returns early only when LevelMusic is missing. A missing GameplayMusicAudio or
            // MissionFailedAudio is skipped, so the level music still starts.
            if (LevelMusic == null)
            {
                return;
            }

            if (GameplayMusicAudio != null)
                GameplayMusicAudio.SetActive(true);
            if (MissionFailedAudio != null)
                MissionFailedAudio.SetActive(false);
            LevelMusic.SetActive(true);
        }
        catch (Exception)
        {
        }
    }

    //Stops Level Music
    public void StopLevelMusic()
    {
        try
        {
            if (LevelMusic == null)
            {
                return;
            }

            LevelMusic.SetActive(false);
        }
        catch (Exception)
        {
        }
    }

    //Resumes Level Music
    public void RestoreLevelMusic()
    {
        try
        {
            // Leaves LevelMusic's active state unchanged; only the gameplay and mission-failed
            // objects are swapped.
            if (MissionFailedAudio != null)
                MissionFailedAudio.SetActive(false);
            GameplayMusicAudio.SetActive(true);
        }
        catch (Exception)
        {
        }
    }

    public void PlayMissionFailed()
    {
        try
        {
            if (GameplayMusicAudio != null)
                GameplayMusicAudio.SetActive(false);
            MissionFailedAudio.SetActive(true);
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Play Flipper Up Audio
    /// </summary>
    public void PlayFlipperUp() 
    {
        // Up and down share this gate, so within 33 ms of either flipper clip the other direction
        // is dropped too; both flippers moving in the same instant give one sound.
        if (_playedFlipperSoundThisFrame) 
        {
            return;
        }

        _playedFlipperSoundThisFrame = true;
        // Closing the gate before starting the coroutine means only this call schedules a
        // reopening; Timing is the MEC scheduler, and the handle goes into the inherited
        // _coroutineHandles list.
        _coroutineHandles.Add(Timing.RunCoroutine(_ReenableFlipperSound()));

        // Flipper up plays at 0.4 volume, twice the 0.2 used for flipper down.
        PlaySound(audioClipGameFlipperUp, 0f, 0.4f, 1f);
    }

    /// <summary>
    /// Play Flipper Down Audio
    /// </summary>
    public void PlayFlipperDown() 
    {
        if (_playedFlipperSoundThisFrame) 
        {
            return;
        }

        _playedFlipperSoundThisFrame = true;
        _coroutineHandles.Add(Timing.RunCoroutine(_ReenableFlipperSound()));

        PlaySound(audioClipGameFlipperDown, 0f, 0.2f, 1f);
    }

    IEnumerator<float> _ReenableFlipperSound()
    {
        // 0.033 s is roughly one frame at 30 frames per second; calls arriving inside this window
        // are dropped, not queued.
        yield return Timing.WaitForSeconds(0.033f);
        _playedFlipperSoundThisFrame = false;
    }

    /// <summary>
    /// Play Bumper Audio
    /// </summary>
    public void PlayBumper() 
    {

        // The null check covers an unassigned array. Random.Range with int arguments excludes the
        // upper bound, so myRand runs from 0 to Length-1.
        if (KeySounds == null)
        {
            return;
        }

        //Randomize sounds
        int myRand = Random.Range (0, KeySounds.Length);
        PlaySound (KeySounds [myRand]);
    }

    /// <summary>
    /// Play Bumper Balloon Audio
    /// </summary>
    public void PlayBumperBalloon() 
    {

        // Draws from BumperSounds, whereas PlayBumper and PlaySoftBumper draw from KeySounds.
        if (BumperSounds == null)
        {
            return;
        }

        //Randomize sounds
        int myRand = Random.Range (0, BumperSounds.Length);
        PlaySound (BumperSounds [myRand]);
    }
	
    /// <summary>
    /// Play Soft Bumper Audio
    /// </summary>
    public void PlaySoftBumper() 
    {

        if (KeySounds == null)
        {
            return;
        }

        //Randomize sounds
        int myRand = Random.Range (0, KeySounds.Length);
        // Same clips as PlayBumper, played at 0.6 volume.
        PlaySound (KeySounds [myRand], 0f, 0.6f,1f);
    }
    
    /// <summary>
    /// Play Hit Target Audio
    /// </summary>
    public void PlayHitTarget() 
    {
        PlaySound (audioClipGameHitTarget);
    }

    /// <summary>
    /// Play Laser Ball Audio
    /// </summary>
    public void PlayLaserHitBall() 
    {
        PlaySound (audioClipGameBallHitLaser);
    }

    /// <summary>
    /// Play Laser Hit Audio
    /// </summary>
    public void PlayLaserHit() 
    {
        PlaySound (audioClipGameHitLaser,0,.5f);
    }

    /// <summary>
    /// Play Slingshot Audio
    /// </summary>
    public void PlaySlingshot()
    {
        PlaySound (audioClipGameHitSlingshot);
    }
    
    /// <summary>
    /// Play Star Collect Audio
    /// </summary>
    public void PlayStarCollect() 
    {
        PlaySound(audioClipGameStarCollect);
    }

    /// <summary>
    /// Play Nuke Audio
    /// </summary>
    public void PlayNukeSound() 
    {
        PlaySound(audioClipGameNuke);
    }

    /// <summary>
    /// Play StarExplosion Audio
    /// </summary>
    public void PlayStarExplosionSound() 
    {
        PlaySound(audioClipGameStarExplosion);
    }

    /// <summary>
    /// Play LightExplosion Audio
    /// </summary>
    public void PlayLightExplosionSound() 
    {
        PlaySound(audioClipGameLightExplosion);
    }

    /// <summary>
    /// Play Mini Plunger Hits Ball Audio
    /// </summary>
    public void PlayMiniPlungerHitsBall()
    {
        PlaySound(MiniPlungerHitsBall);
    }
    /// <summary>
    /// Play Squish Audio
    /// </summary>
    public void PlaySquishingSound(float delay = 0f) 
    {
        // delay is the number of seconds before the pool source starts, handed on to
        // AudioSource.PlayDelayed.
        PlaySound(audioClipEnemySquish, delay);
    }

    /// <summary>
    /// Play Small Squish Audio
    /// </summary>
    public void PlaySmallSquishSound() 
    {

        if (SmallSquishes == null)
        {
            return;
        }

        //Randomize sounds
        int myRand = Random.Range (0, SmallSquishes.Length);
        PlaySound (SmallSquishes [myRand]);
    }

    /// <summary>
    /// Play IceBreaks Audio
    /// </summary>
    public void PlayIceBreakingSound()
    {
        PlaySound (iceBreaks);
    }

    /// <summary>
    /// Play Burn Audio
    /// </summary>
    public void PlayBurnSound()
    {
        PlaySound (audioClipBurn);
    }

    /// <summary>
    /// Play Asteroid Explosion Sound 
    /// </summary>
    public void PlayAsteroidExplosionSound() 
    {
        PlaySound (AsteroidHit);
    }

    /// <summary>
    /// Play RockHit Sound 
    /// </summary>
    public void PlayRockHitSound() 
    {
        PlaySound (BallHitsRock);
    }

    /// <summary>
    /// Play ball lost Sound 
    /// </summary>
    public void PlayBallLostSound() 
    {
        PlaySound (BallLost);
    }

    /// <summary>
    /// Play Cabin Door Sound 
    /// </summary>
    public void PlayCabinDoorSound() 
    {
        PlaySound (CabinDoorSound);
    }

    /// <summary>
    /// Play Grab Coin Sound 
    /// </summary>
    public void PlayGrabCoin() 
    {
        if (GrabCoinSound == null)
        {
            return;
        }

        //Randomize sounds
        int myRand = Random.Range (0, GrabCoinSound.Length);
        PlaySound (GrabCoinSound [myRand]);
    }

    /// <summary>
    /// Play CoinReceived Sound 
    /// </summary>
    public void PlayCoinReceivedSound()
    {
        PlaySound (CoinReceived);
    }

    /// <summary>
    /// Play Coins Clanging Sound 
    /// </summary>
    public void PlayCoinsClangingSound()
    {
        PlaySound (CoinsClanging);
    }

    //Ball Rolling
    public void PlayBallRolling()
    {
        try
        {
            // Enabling the source starts its looping clip. If Start has not run yet, the source is
            // null and the exception is swallowed.
            _ballRollingAudioSource.enabled = true;
        }
        catch (Exception)
        {
        }
        
    }
    public void PauseRolling()
    {
        try
        {
            _ballRollingAudioSource.enabled = false;
        }
        catch (Exception)
        {
        }
    }
    public void UnPauseRolling()
    {
        PlayBallRolling();
    }
    public void SetRollingProperties(float pitch, float volume)
    {
        try
        {
            // The volume set here replaces the GlobalDeclarations.MinRollingSoundVolume value from
            // Start. Each call also re-enables the loop, so setting properties after PauseRolling
            // resumes rolling.
            _ballRollingAudioSource.pitch = pitch;
            _ballRollingAudioSource.volume = volume;
            PlayBallRolling();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Play MissileReady Sound 
    /// </summary>
    public void PlayMissileReady()
    {
        // Half volume and half pitch: in Unity this plays the clip at half speed, an octave lower.
        PlaySound (MissileReady, 0, 0.5f, 0.5f);
    }

    public void FreeSound(AudioSource sound)
    {
        try
        {
            // Stopping before unlocking leaves the source silent by the time PlaySound may pick it
            // again; removing a source that was never locked simply returns false.
            sound.Stop();
            _lockedSounds.Remove(sound);
        }
        catch (Exception)
        {
        }
    }
    
    //Play game set event
    public void PlayBallSpawn()
    {
        PlaySound(audioClipGameBallSpawn);
    }
    
    public void PlayBallJump()
    {
        PlaySound(audioClipGameBallJump);
    }
    
    //Enemy Only Audios
    public void PlayDeathSound(GlobalDeclarations.DeathType deathType, GlobalDeclarations.InvaderType enemyType)
    {
        // Maps each death type to one clip. NormalDeath reuses the mini-plunger clip, and any type
        // not listed plays nothing.
        switch (deathType)
        {
            case GlobalDeclarations.DeathType.NormalDeath:
                PlayMiniPlungerHitsBall();
                break;
            case GlobalDeclarations.DeathType.DeathByFire:
                PlayBurnSound();
                break;
            case GlobalDeclarations.DeathType.Kamikaze:
                PlayLightExplosionSound();
                break;
            case GlobalDeclarations.DeathType.DeathByIce:
                PlayIceBreakingSound();
                break;
            default:
                break;
        }
    }
    
    public void PlayGrabEnergySound()
    {
        // Plays at 0.1 volume.
        PlaySound(audioClipGrabEnergy, 0, 0.1f);
    }

    //Menu Sounds
    /// <summary>
    /// Play Manu Select Audio
    /// </summary>
    public void PlayButtonPressedSound() 
    {
        PlaySound (ButtonPressedSound);
    }

    /// <summary>
    /// Play Manu Select Audio
    /// </summary>
    public void PlayBigButtonPressedSound() 
    {
        PlaySound (BigButtonPressedSound);
    }

    /// <summary>
    /// Play Manu Swoosh Audio
    /// </summary>
    public void PlayMenuSwooshSound() 
    {
        PlaySound (MenuSwooshSound);
    }

    /// <summary>
    /// Play Level Up Audio
    /// </summary>
    public void PlayLevelUpSound() 
    {
        PlaySound (LevelUp);
    }

    /// <summary>
    /// Play Press Start Audio
    /// </summary>
    public void PlayStartSound() 
    {
        PlaySound (PressStartSound);
    }

    /// <summary>
    /// Play Manu unaccessible Select Audio
    /// </summary>
    public void PlayActionNotAllowedSound() 
    {
        PlaySound (ActionNotAllowedSound);
    }
    
    /// <summary>
    /// Play Path Progress Audio
    /// </summary>
    public void PlayPathProgress() 
    {
        PlaySound (PathProgressSound);
    }
    
    /// <summary>
    /// Play Level Reached Audio
    /// </summary>
    public void PlayLevelReached()
    {
        PlaySound (LevelReachedSound);
    }

    /// <summary>
    /// Play Robot Talk Audio
    /// </summary>
    public void PlayRobotTalkSound()
    {
        PlaySound (RobotTalkSound);
    }
    
    /// <summary>
    /// Play Robot Advance Text Sound Audio. 
    /// </summary>
    public void PlayRobotAdvanceTextSound()
    {
        PlaySound (RobotAdvanceText);
    }

    /// <summary>
    /// Play Tutorial Action Complete Audio
    /// </summary>
    public void PlayTutorialActionComplete()
    {
        PlaySound (TutorialActionComplete);
    }

    /// <summary>
    /// Play Score Tally Audio
    /// </summary>
    public int PlayScoreTallySound()
    {
        // Returns the pool index from PlaySound so the caller can end a long tally with StopSound;
        // 0 also comes back when nothing was played.
        return PlaySound (ScoreTallySound);
    }

    /// <summary>
    /// Play Score Limit Sound Audio
    /// </summary>
    public void PlayScoreLimitSound()
    {
        PlaySound (ScoreLimitSound);
    }

    /// <summary>
    /// Play Equip Item Sound Audio
    /// </summary>
    public void PlayEquipItemSound()
    {
        PlaySound (EquipItem);
    }

    /// <summary>
    /// Play Un-Equip Item Sound Audio
    /// </summary>
    public void PlayUnequipItemSound()
    {
        PlaySound (UnEquipItem);
    }
	
	public void PlayHitWallSound(float volume)
	{
		if(!_canPlayWallSound)
			return;

		_canPlayWallSound = false;
		// The gate closes before the random clip plays, and Invoke reopens it 0.2 s later by
		// method name, so renaming ReenableWallSound stops the reopening without any compile
		// error.
		PlaySound(ballHitsWall[Random.Range(0,ballHitsWall.Length)],0, volume);
		
		Invoke("ReenableWallSound", 0.2f);
	}

    public void PlayImpactThud(float volume)
    {
        if (!_canPlayThudSound)
            return;

        _canPlayThudSound = false;
        PlaySound(ImpactThud, 0, volume);

        // The 0.4 s cooldown, twice that of the 0.2 s hit sounds, allows at most one thud per 0.4
        // s.
        Invoke("ReenableThudSound", 0.4f);
    }

    public void PlayBorderLaserHit(float volume) 
    {
        if (!_canPlayBorderLaser)
            return;

        _canPlayBorderLaser = false;
        PlaySound(BorderLaserSounds[Random.Range(0, BorderLaserSounds.Length)], 0, volume);

        // Border-laser hits use the shortest collision cooldown, 0.15 s, with a random clip at the
        // caller's volume.
        Invoke("ReenableBorderLaserSound", 0.15f);
    }
	
	public void PlayHitGlassSound(int index)
	{
		if(!_canPlayGlassSound)
			return;

		_canPlayGlassSound = false;
		// The caller picks which glass clip plays through index; no random choice is made here.
		PlaySound(BallHitsGlass[index]);
		
		Invoke("ReenableGlassSound", 0.2f);
	}
	
	public void PlayHitFlipperSound(float volume)
	{
		if(!_canPlayFlipperSound)
			return;

		_canPlayFlipperSound = false;
		// This gate is independent of the flipper up/down gate, so a ball striking a flipper and
		// the flipper moving can both sound together.
		PlaySound(BallHitsFlipper,0, volume);

		Invoke("ReenableFlipperSound", 0.2f);
	}
	
	public void PlayHitMetalSound(int index)
	{
		if(!_canPlayMetalSound)
			return;

		_canPlayMetalSound = false;
		// As with glass, the caller's index picks the metal clip.
		PlaySound(BallHitsMetal[index]);
		
		Invoke("ReenableMetalSound", 0.2f);
	}
	
	void ReenableWallSound()
	{
		_canPlayWallSound = true;
	}

    void ReenableThudSound()
    {
        _canPlayThudSound = true;
    }

    void ReenableBorderLaserSound()
    {
        _canPlayBorderLaser = true;
    }

    void ReenableGlassSound()
	{
		_canPlayGlassSound = true;
	}
	
	void ReenableFlipperSound()
	{
		_canPlayFlipperSound = true;
	}
	
	void ReenableMetalSound()
	{
		_canPlayMetalSound = true;
	}

    /// <summary>
    /// play Boss Worm hit impact
    /// </summary>
    public void PlayWormHit() 
    {
        PlaySound (WormVulnerable);
    }

    /// <summary>
    /// Play Lift Off Sound
    /// </summary>
    public void PlayLiftOffSound()
    {
        PlaySound (LiftOffSound);
    }

    /// <summary>
    /// Play Low Short Circuit Sound
    /// </summary>
    public void PlayLowShortCircuit()
    {
        PlaySound (LowShortCircuit);
    }

    /// <summary>
    /// Play Loud Short Circuit Sound
    /// </summary>
    public void PlayLoudShortCircuit()
    {
        PlaySound (LoudShortCircuit);
    }

    /// <summary>
    /// Star Ramp Sound
    /// </summary>
    public void PlayStarRamp()
    {
        PlaySound (RampStarSound);
    }

    /// <summary>
    /// Rainbow Road Activation Sound
    /// </summary>
    public void PlayRainbowRoadActivationSound()
    {
        PlaySound (RainbowRoadActivationSound);
    }

    /// <summary>
    /// Xylophone Note Sound
    /// </summary>
    public bool PlayXylophoneSound(int index, float pitch, bool force = false)
    {
        // force skips the gate but still closes it and schedules another reopening. For example,
        // notes forced at 0 s and 0.1 s queue reopenings at 0.12 s and 0.22 s, so the gate opens
        // at 0.12 s, only 0.02 s after the last note. The return value tells whether a note
        // played.
        if(!_canPlayXylophoneSound && !force)
			return false;

        _canPlayXylophoneSound = false;
        // pitch lets one clip serve as several notes, while volume is fixed at 1.
        PlaySound (XylophoneNotes[index], 0, 1, pitch);
        Invoke("ReenableXylophoneSound", 0.12f);

        return true;
    }
	
	void ReenableXylophoneSound()
	{
		_canPlayXylophoneSound = true;
	}
    /// <summary>
    /// Block Hit Sound
    /// </summary>
    public void PlayBlockHitSound()
    {
        PlaySound (BlockHit);
    }
    public void PlayObjectiveCompleteSound()
    {
        PlaySound(ObjectiveComplete);
    }

    /// <summary>
    /// Play a sound that a balloon got popped
    /// </summary>
    public void PlayBalloonPop() 
    {
        PlaySound (BalloonPop);
    }
    
    public void PauseAllGameSounds()
    {
        // Only pool sources are paused; the rolling source and the music objects keep playing.
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].Pause();
        }
    }
    
    public void UnpauseAllGameSounds()
    {

        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].UnPause();
        }
    }
    
    /// <summary>
    /// Play a sound by reusing an audio source from the pool
    /// </summary>
    public int PlaySound(AudioClip sound, float delay = 0f, float volume = 1f, float pitch = 1f) 
    {
        try
        {
            // A missing clip logs a message and returns 0, as do the paused case and any
            // exception, so callers cannot tell these apart from a sound played on slot 0.
            if (sound == null)
            {
                Debug.Log("Tried to play missing sound");
                return 0;
            }

            if (!IsPlaying())
            {
                return 0;

            }

            // Searches for an unlocked slot only while one exists; otherwise the while loop below
            // could never end. When every source is locked, the search is skipped and the cursor's
            // source is reused anyway.
            if (_lockedSounds.Count < audios.Length)
            {
                // Trace: with a pool of 3, the cursor at 1 and source 1 locked, the loop moves the
                // cursor to 2, the clip plays there, and the cursor then wraps to 0 for the next
                // call.
                while (_lockedSounds.Contains(audios[currentAudioSource]))
                {
                    currentAudioSource++;
                    if (currentAudioSource > audios.Length - 1)
                    {
                        currentAudioSource = 0;
                    }
                }
            }

            var index = currentAudioSource;
            // Clip, volume and pitch are all set every time because a pool source keeps whatever
            // the previous sound left. Restarting a busy source cuts off its sound, so with 3
            // sources a fourth overlapping call silences the first.
            audios[currentAudioSource].clip = sound;
            audios[currentAudioSource].volume = volume;
            audios[currentAudioSource].pitch = pitch;
            audios[currentAudioSource].PlayDelayed(delay);
                
            // Advancing past the slot just used makes the next call start at the following source.
            currentAudioSource++;
            if (currentAudioSource > audios.Length - 1)
            {
                currentAudioSource = 0;
            }

            return index;
        }
        catch (Exception)
        {
        }

        return 0;
    }

    public void StopSound(int index)
    {
        try
        {
            // Does nothing while paused. The index should come from PlaySound, but by now that
            // slot may have been reused, so this stops whatever clip the source is playing; an
            // out-of-range index falls into the empty catch.
            if (!IsPlaying())
            {
                return;
            }
            
            audios[index].Stop();
        }
        catch (Exception)
        {
        }
    }
}
