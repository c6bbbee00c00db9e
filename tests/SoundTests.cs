/*
 * Tests a MusicManager and a GameplayMusicManager built on a fresh scene host, which is reset
 * before and after each test. Each MusicManager test goes through Music, which wires clips and
 * music objects, activates the level tree and the root, then steps the host once before any call.
 * Pool and Playing read the manager's sound sources back in slot order, so asserts compare slots
 * by clip name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>MusicManager's pooled sources, lockouts, rolling source and music objects; GameplayMusicManager.</summary>
public class SoundTests : IDisposable
{
	public SoundTests() => Host.Reset();

	public void Dispose() => Host.Reset();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static AudioClip[] Clips(string prefix, int count) => Enumerable.Range(0, count).Select(i => Clip(prefix + i)).ToArray();

	static GameObject MusicObject(string name, GameObject parent)
	{
		var go = SceneKit.Make(name, parent);
		SceneKit.Add<AudioSource>(go, s => { s.clip = Clip(name); s.loop = true; });
		return go;
	}

	// The manager with its level music (holding gameplay and mission-failed music); Start has run.
	static MusicManager Music(Action<MusicManager> setup = null)
	{
		var root = SceneKit.Make("Music");
		var level = SceneKit.Make("LevelMusic");
		var music = SceneKit.Add<MusicManager>(root, m =>
		{
			m.LevelMusic = level;
			m.GameplayMusicAudio = MusicObject("Gameplay", level);
			m.MissionFailedAudio = MusicObject("Failed", level);
			m.audioClipGameHitTarget = Clip("target");
			m.audioClipGameHitSlingshot = Clip("sling");
			m.audioClipGameStarCollect = Clip("star");
			m.audioClipGameHitLaser = Clip("laser");
			m.ScoreTallySound = Clip("tally");
			m.audioClipGameFlipperUp = Clip("up");
			m.audioClipGameFlipperDown = Clip("down");
			m.BallHitsFlipper = Clip("hitFlipper");
			m.BallRolling = Clip("rolling");
			setup?.Invoke(m);
		});
		SceneKit.ActivateTree(level);
		root.SetActive(true);
		Host.Step();
		return music;
	}

	// The pool MusicManager adds in Awake (after the source TrickBehaviour2D requires).
	static AudioSource[] Pool(MusicManager music) => music.GetComponents<AudioSource>().Skip(1).Take(music.SoundBufferSize).ToArray();

	/// <summary>
	/// A source that is not playing shows as null even though its clip stays assigned, so stopped
	/// and freed slots read as null.
	/// </summary>
	static string[] Playing(MusicManager music) => Pool(music).Select(s => s.isPlaying ? s.clip.name : null).ToArray();

	[Fact]
	public void PoolPlaysInTurnSkipsLockedSourcesAndPauseBlocksNewSounds()
	{
		var music = Music();
		AudioSource[] pool = Pool(music);
		music.PlayHitTarget();
		music.PlaySlingshot();
		music.PlayStarCollect();
		// Four plays on the three-source pool wrap round, so the laser hit takes slot 0 and the
		// order reads laser, sling, star.
		music.PlayLaserHit();   // cuts the first one off
		Assert.Equal(new[] { "laser", "sling", "star" }, Playing(music));
		Assert.Equal(0.5f, pool[0].volume);

		// Nothing in the game locks a source yet; FreeSound is the way back.
		var locked = (List<AudioSource>)typeof(MusicManager).GetField("_lockedSounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music);
		// With slot 1 locked the turn after slot 0 skips it, so the tally sound lands in slot 2
		// and its index comes back as 2.
		locked.Add(pool[1]);
		int tally = music.PlayScoreTallySound();
		Assert.Equal((2, "tally"), (tally, pool[2].clip.name));
		music.FreeSound(pool[1]);
		Assert.Equal(new[] { "laser", null, "tally" }, Playing(music));

		music.SetPause(true);
		// While paused, PlaySound returns 0 and starts nothing, and StopSound leaves the tally
		// sound playing.
		Assert.Equal(0, music.PlaySound(music.audioClipGameHitTarget));
		music.StopSound(tally);
		Assert.Equal(new[] { "laser", null, "tally" }, Playing(music));
		music.SetPause(false);
		music.StopSound(tally);
		// Index 7 is past the three slots and changes nothing.
		music.StopSound(7);
		Assert.Equal(new[] { "laser", null, null }, Playing(music));
	}

	[Fact]
	public void FlipperSoundsPlayOncePerWindow()
	{
		var music = Music();
		music.PlayFlipperUp();
		// Flipper-down falls inside the window flipper-up opened, so it is dropped and the
		// hit-flipper sound takes slot 1.
		music.PlayFlipperDown();
		music.PlayHitFlipperSound(0.7f);   // a lockout of its own
		Assert.Equal(new[] { "up", "hitFlipper", null }, Playing(music));
		Assert.Equal(0.4f, Pool(music)[0].volume);

		// At 0.02 s the window is still shut; by 0.04 s flipper-down plays in slot 2, while a
		// second hit-flipper would have wrapped to slot 0 and is dropped.
		Host.Step(0.02f);
		music.PlayFlipperDown();
		Assert.Null(Playing(music)[2]);
		Host.Step(0.02f);
		music.PlayFlipperDown();
		music.PlayHitFlipperSound(0.7f);
		Assert.Equal(new[] { "up", "hitFlipper", "down" }, Playing(music));
		Assert.Equal(0.2f, Pool(music)[2].volume);
	}

	[Fact]
	public void MusicAndRollingSourcesSwitchAsEachCallSays()
	{
		var music = Music();
		AudioSource gameplay = music.GameplayMusicAudio.GetComponent<AudioSource>(), failed = music.MissionFailedAudio.GetComponent<AudioSource>();
		AudioSource rolling = music.GetComponents<AudioSource>().Last();
		(bool, bool, bool) Now() => (gameplay.isPlaying, failed.isPlaying, rolling.isPlaying);

		// Before any call the level music object is inactive, nothing plays, and the manager's
		// last source already holds the looping rolling clip.
		Assert.Equal((false, false, false, "rolling", true), (music.LevelMusic.activeSelf, gameplay.isPlaying, rolling.isPlaying, rolling.clip.name, rolling.loop));
		music.PlayLevelMusic();
		music.PlayBallRolling();
		Assert.Equal((true, false, true), Now());
		music.PlayMissionFailed();
		music.PauseRolling();
		Assert.Equal((false, true, false), Now());
		music.RestoreLevelMusic();
		music.SetRollingProperties(1.3f, 0.6f);
		Assert.Equal((true, false, true), Now());
		Assert.Equal((1.3f, 0.6f), (rolling.pitch, rolling.volume));
		// Stopping level music leaves the rolling source playing.
		music.StopLevelMusic();
		Assert.Equal((false, false, true), Now());

		Host.Reset();
		// With PlayLevelMusicOnLoad set, gameplay music is already playing once the manager has
		// started.
		Assert.True(Music(m => m.PlayLevelMusicOnLoad = true).GameplayMusicAudio.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void RandomSoundsPickFromTheirArrays()
	{
		// A one-source pool makes every play land in the same source, so its clip is the last
		// pick.
		var music = Music(m => { m.SoundBufferSize = 1; m.KeySounds = Clips("key", 3); m.ballHitsWall = Clips("wall", 3); });
		AudioSource source = Pool(music)[0];
		var calls = new (Action play, AudioClip[] clips)[]
		{
			(music.PlayBumper, music.KeySounds), (() => { music.PlayHitWallSound(0.3f); Host.Run(0.2f); }, music.ballHitsWall),
		};
		foreach ((Action play, AudioClip[] clips) in calls)
		{
			var seen = new HashSet<AudioClip>();
			// Sixty draws from three clips miss one with odds near 3 × (2/3)^60, about 8e-11.
			for (int i = 0; i < 60; i++)
			{
				play();
				seen.Add(source.clip);
			}
			Assert.Equal(clips.ToHashSet(), seen);
		}

		// The wall sound is dropped inside its 0.2 s window.
		music.PlayHitWallSound(0.3f);
		music.PlayBumper();
		music.PlayHitWallSound(0.3f);
		Assert.StartsWith("key", source.clip.name);
	}

	[Fact]
	public void GameplayMusicChangesClipAndPitchAndReturnsToTheScenesVolume()
	{
		var go = SceneKit.Make("GameplayMusic");
		SceneKit.Add<AudioSource>(go, s => { s.clip = Clip("calm"); s.volume = 0.7f; });
		// Activating the object starts the source's own clip.
		var manager = SceneKit.Add<GameplayMusicManager>(go);
		go.SetActive(true);
		AudioSource source = go.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);

		manager.ChangeSoundClip(Clip("battle"), 0.5f);
		manager.ChangePitch(1.1f);
		Assert.Equal(("battle", 0.5f, 1.1f, true), (source.clip.name, source.volume, source.pitch, source.isPlaying));

		// With no gameplay clips to draw from, the clip stays battle.
		manager.PlayRandomGameplayMusic();
		Assert.Equal("battle", source.clip.name);
		manager.GameplayClips = Clips("calm", 2);
		manager.PlayRandomGameplayMusic();
		Assert.Contains(source.clip, manager.GameplayClips);
		// A random pick restores the 0.7 volume the source had at creation and a pitch of 1.
		Assert.Equal((0.7f, 1f, true), (source.volume, source.pitch, source.isPlaying));
	}
}
