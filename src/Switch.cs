/*
 * A one-shot switch pressed by the ball. The first ball collision swaps to the pressed sprite,
 * disables the collider, plays a sound, scores, tells its SwitchGroup, flips the two linked
 * objects and notifies the mission manager. Reset reverses the sprite, collider, pressed flag and
 * linked objects.
 */
using UnityEngine;
using System;

public class Switch : TrickBehaviour2D 
{
	/// <summary>
	/// Assigned by the parent SwitchGroup in its Awake.
	/// </summary>
	[HideInInspector] public SwitchGroup MyManager;
	
	SpriteRenderer _spriteRenderer;
	bool _pressed;
	Sprite _defaultSprite;
	public Sprite PressedSprite;
	public GameObject EnableOnDeath, DisableOnDeath;
	public bool StartsBonusLevel = false;
	public GlobalDeclarations.BonusLevelType BonusLevelType;
	
	public override void Awake()
	{
		base.Awake();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		// The starting sprite is kept so Reset can restore it.
		_defaultSprite = _spriteRenderer.sprite;
	}
	
	// Use this for initialization
	void Start () 
	{
		PinballCadetMissionManager.Instance.AddSwitch(this);
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(_pressed)
			return;
		if(!collision.gameObject.tag.Equals("BALL"))
		   return;
		_spriteRenderer.sprite = PressedSprite;
		// The flag is set before the group is told, so the group counts this switch as pressed.
		_pressed = true;
		collider2D.enabled = false;
		MusicManager.Instance.PlaySound(MusicManager.Instance.audioClipGameHitSwitch, 0,1,1);
		int earnedScore = ScoreManager.ApplyMultipliers(GlobalDeclarations.SwitchGroupScore, GlobalDeclarations.BadgeType.None);	
		ScoreManager.Instance.AddScore(earnedScore);
		ScoreManager.Instance.ShowScore(earnedScore,transform.position);
		if(MyManager != null)
			MyManager.OnSwitchDeactivated(transform.position);
		if(EnableOnDeath != null)
			EnableOnDeath.SetActive(true);
		if(DisableOnDeath != null)
			DisableOnDeath.SetActive(false);
		PinballCadetMissionManager.Instance.ActivateButton();
	}
	
	public void Reset()
	{
		MusicManager.Instance.PlaySound(MusicManager.Instance.audioClipGameHitSwitch, 0,1,1);
		_spriteRenderer.sprite = _defaultSprite;
		collider2D.enabled = true;
		_pressed = false;
		if(DisableOnDeath != null)
			DisableOnDeath.SetActive(true);
		if(EnableOnDeath != null)
			EnableOnDeath.SetActive(false);
	}
	
	public bool GetIsPressed()
	{
		return _pressed;	
	}
}
