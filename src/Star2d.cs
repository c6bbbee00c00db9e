/*
 * A collectible star that registers with the star controller when created. Spawn plays its appear
 * animation, sets its and its shadow's sorting, and starts an idle animation every five to ten
 * seconds. A ball entering collects it once: collect animation and sounds, score, camera shake,
 * hidden shadow, and a report to the controller half a second later. Reset restores scale and
 * spawns it again.
 */
using UnityEngine;
using DG.Tweening;

public class Star2d : TrickBehaviour2D
{	
	public bool isCollected;
	private bool _activated;
	[Tooltip("Sprite GameObject Which Contains Animations")] public GameObject StarSprite;
	public SpriteRenderer StarShadow;
	public int SortingOrder;
	public int SortingLayerID;
	private Vector3 _initialScale;
	Animator _animator;
		
	public override void Awake()
	{
		base.Awake();
		_initialScale		= StarSprite.transform.localScale;
		_animator			= StarSprite.gameObject.GetComponent<Animator>();
		// spriteRenderer is pointed at the child sprite, so later sorting changes act on it.
		spriteRenderer		= StarSprite.GetComponent<SpriteRenderer>();
		if(_animator!=null)
			_animator.enabled	= false;
		// Registered when created, so a star that starts inactive still counts in its set.
		if(StarController.Instance != null)
			StarController.Instance.AddStarToList(this);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(!isCollected && other.CompareTag("BALL"))
		{
			// Cancels the pending idle animation so it cannot play over the collect animation.
			CancelInvoke();
			isCollected = true;
			MusicManager.Instance.PlayStarCollect();
			MusicManager.Instance.PlayStarExplosionSound();
			GameObject grabStarEffect = TrickPoolManager.Instance.GetGrabStarEffect();
			grabStarEffect.transform.position = this.transform.position;
			if(_animator!=null)
			{
				_animator.enabled	= true;
				// Clip indices follow the controller's clip order: 0 plays on collection, 1 on
				// spawn, 3 as the idle.
				var clip 			= _animator.runtimeAnimatorController.animationClips[0];
				_animator.Play(clip.name, 0, 0f);
			}
			int earnedScore = ScoreManager.ApplyMultipliers(GlobalDeclarations.StarScore, GlobalDeclarations.BadgeType.None);	
			ScoreManager.Instance.AddScore(earnedScore);
            ScoreManager.Instance.ShowScore(earnedScore, transform.position);
			PinballCadetMissionManager.IncreaseTotalStars(1);				
			AnimationsManager.CameraShake(GlobalDeclarations.PlayerProjectileShake);
			StarShadow.gameObject.SetActive(false);
			Invoke("Recycle", 0.5f);				
		}
	}
	
	public void Spawn()
	{
		if(_animator==null)
			return;
		_animator.enabled = true;
		var clip = _animator.runtimeAnimatorController.animationClips[1];
		_animator.Play(clip.name, 0, 0f);
		spriteRenderer.sortingOrder = SortingOrder;
		spriteRenderer.sortingLayerID = SortingLayerID;
		// The shadow is drawn one step below the star in the same sorting layer.
		StarShadow.sortingOrder = SortingOrder - 1;
		StarShadow.sortingLayerID = SortingLayerID;
		StarShadow.gameObject.SetActive(true);
		Invoke("DoRandomStuff", Random.Range(5f,10f));
	}
	
	void Recycle()
	{
		if(StarController.Instance != null)
			StarController.Instance.CollectStar();
	}
	
	public void Reset()
	{
		transform.localScale = Vector3.one;
		StarSprite.transform.localScale = _initialScale;
		isCollected = false;
		Spawn();	
	}
	
	void DoRandomStuff()
	{
		var clip = _animator.runtimeAnimatorController.animationClips[3];
		_animator.Play(clip.name, 0, 0f);
		Invoke("DoRandomStuff", Random.Range(5f,10f));
	}
}
