using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Unity adds an AudioSource to any object given this component or a subclass.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class TrickBehaviour2D : MonoBehaviour {

	public Animator animator;

	/// <summary>
	/// Filled in Awake from the same object; stays null on a subclass that skips base.Awake.
	/// </summary>
	public SpriteRenderer spriteRenderer;
	public new Rigidbody2D rigidbody2D;
	protected new Collider2D collider2D;

	/// <summary>
	/// Ready before any subclass code runs, so it can be used from Start or OnEnable without Awake.
	/// The handles are stopped and cleared when the component is disabled.
	/// </summary>
	protected List<IEnumerator<float>> _coroutineHandles = new List<IEnumerator<float>>();

	public virtual void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		rigidbody2D = GetComponent<Rigidbody2D>();
		collider2D = GetComponent<Collider2D>();
	}

	void OnDisable() {
		foreach (IEnumerator<float> handle in _coroutineHandles)
			Timing.KillCoroutines(handle);
		_coroutineHandles.Clear();
	}

}
