using UnityEngine;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;

/// <summary>
/// A pooled effect that fades to 70% alpha over its clip length times the multiplier, then
/// despawns.
/// </summary>
public class Explosion : TrickBehaviour2D 
{
	private Animator _explosionAnimation;
	private string _explosionAnimationName;
	public float ExplosionLengthMultiplier;
	private float _animationTime;
	private int _sortingOrder;
	
	public override void Awake()
	{
		base.Awake();
		Init();
	}
	
	public virtual void Init()
	{
		_explosionAnimation    = GetComponent<Animator>();
		//An explosion animation comtains one animation curve, which is supposed to be the first one, I am looking for; the rest are there to make the animation embellished (weighted).
		_explosionAnimationName = _explosionAnimation.runtimeAnimatorController.animationClips[0].name;
		// For example, a 0.5s clip with a multiplier of 2 lasts 1s.
		_animationTime 		   = _explosionAnimation.runtimeAnimatorController.animationClips[0].length * ExplosionLengthMultiplier;
		_sortingOrder		   = spriteRenderer.sortingOrder;
	}
	
	void OnEnable()
	{
		Enable();
	}
	
	public virtual void Enable()
	{
		Color resultColor			= spriteRenderer.color;
		resultColor.a 				= 0.7f;
		spriteRenderer.DOColor(resultColor, _animationTime);
		// Despawns at the same moment the fade ends.
		Invoke("DisableIn", _animationTime);
	}
	
	public virtual void SetColor(Color color)
	{
		spriteRenderer.color = color;
		// A coloured explosion is drawn one step below its own sorting order, however often it is reused.
		spriteRenderer.sortingOrder = _sortingOrder - 1;
	}
	
	protected void DisableIn()
	{
		TrickPoolManager.Instance.DespawnPooledObject(transform, 0);
	}
}
