using UnityEngine;

/// <summary>
/// The music under the board, apart from MusicManager's sounds: plays one of GameplayClips, and
/// fights change it to their own clip and pitch. Uses the AudioSource that TrickBehaviour2D brings.
/// </summary>
public class GameplayMusicManager : TrickBehaviour2D
{
	public static GameplayMusicManager Instance;

	public AudioClip[] GameplayClips;

	private AudioSource _audioSource;
	private float _gameplayVolume;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		_audioSource = GetComponent<AudioSource>();
		// The volume set in the scene is the one gameplay music returns to.
		_gameplayVolume = _audioSource.volume;
	}

	/// <summary>
	/// Plays the clip from its start at that volume and normal pitch.
	/// </summary>
	public void ChangeSoundClip(AudioClip clip, float volume)
	{
		_audioSource.Stop();
		_audioSource.clip = clip;
		_audioSource.volume = volume;
		_audioSource.pitch = 1f;
		_audioSource.Play();
	}

	public void ChangePitch(float pitch)
	{
		_audioSource.pitch = pitch;
	}

	/// <summary>
	/// Back to gameplay music after a fight: a random one of GameplayClips at the scene's volume.
	/// Does nothing without clips.
	/// </summary>
	public void PlayRandomGameplayMusic()
	{
		if (GameplayClips == null || GameplayClips.Length == 0)
			return;

		ChangeSoundClip(GameplayClips[Random.Range(0, GameplayClips.Length)], _gameplayVolume);
	}
}
