using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Unity adds an AudioSource to any object given this component or a subclass.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class TrickBehaviour2D : MonoBehaviour {

	public Animator animator;

	public virtual void Awake() {
	}

}
