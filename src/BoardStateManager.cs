using System.Collections.Generic;
using DG.Tweening;
using Grid;
using UnityEngine;

/// <summary>
/// The board's shared state: the colour state (0 green, 1 yellow, 2 red, 3 blue) of lights, targets and
/// boxes, the second floor, the background grid, shared sprites, and the lists that board objects fill
/// when they register in their Start.
/// </summary>
public class BoardStateManager : TrickBehaviour2D
{
	public static BoardStateManager Instance;

	private const int StateCount = 4;

	[Header("Sprites:")]
	public Sprite BalloonActivatedBG;
	public Sprite BalloonDeactivatedBG;
	public Sprite GoldenSeatSprite;
	public Sprite RedSeatSprite;
	public Sprite BrokenSeatSprite;
	[Tooltip("Box sprite of each colour state: green, yellow, red, blue")]
	public Sprite[] BoxSprites;

	[Header("Colour states:")]
	[Tooltip("Target animator controller of each colour state: green, yellow, red, blue")]
	public RuntimeAnimatorController[] TargetAnimators;
	[Tooltip("Particle colour of each score multiplier, indexed like ScoreManager.Multipliers")]
	public Color[] MultiplierColors;

	[Header("Board:")]
	public GameObject StarPrefab;
	public VectorGrid BackgroundGrid;
	public float SecondFloorFadeInDuration = 0.5f;

	[HideInInspector]
	public List<BreakoutBumper> BreakoutBumpers;
	[HideInInspector]
	public List<GameObject> ColorChangingLights;
	[HideInInspector]
	public List<ShootingTarget> ColorChangingTargets;
	[HideInInspector]
	public List<Flipper2d> Extraflippers;
	[HideInInspector]
	public List<LineRenderer> NeonPath;
	[HideInInspector]
	public List<GameObject> SecondFloorObjects;

	private int _baseState;
	private bool _extraFlippersDisabled;

	public override void Awake()
	{
		base.Awake();
		Instance = this;

		// Board objects add themselves in their Start, after this Awake.
		BreakoutBumpers = new List<BreakoutBumper>();
		ColorChangingLights = new List<GameObject>();
		ColorChangingTargets = new List<ShootingTarget>();
		Extraflippers = new List<Flipper2d>();
		NeonPath = new List<LineRenderer>();
		SecondFloorObjects = new List<GameObject>();

		_baseState = GlobalDeclarations.ObjectStates.Green;
		_extraFlippersDisabled = false;
	}

	void LateUpdate()
	{
		// Extra flippers that register after DisableExtraFlippers (or are enabled again later) are
		// switched off here.
		if (_extraFlippersDisabled)
		{
			DeactivateExtraFlippers();
		}
	}

	public int GetBaseState()
	{
		return _baseState;
	}

	/// <summary>
	/// States past blue wrap round to green, so 4 is green again. Active lights replay the clip of the
	/// new state (inactive ones do so in their own OnEnable), and every registered target gets the
	/// animator controller of the new state.
	/// </summary>
	public void SetBaseState(int state)
	{
		_baseState = ((state % StateCount) + StateCount) % StateCount;

		for (int i = 0; i < ColorChangingLights.Count; i++)
		{
			GameObject lightObject = ColorChangingLights[i];
			if (lightObject == null || !lightObject.activeInHierarchy)
			{
				continue;
			}
			Animator lightAnimator = lightObject.GetComponent<ColorChangingLight>().animator;
			lightAnimator.Play(lightAnimator.runtimeAnimatorController.animationClips[_baseState].name, 0, 0);
		}

		for (int i = 0; i < ColorChangingTargets.Count; i++)
		{
			if (ColorChangingTargets[i] != null)
			{
				ColorChangingTargets[i].SetNewAnimator(TargetAnimators[_baseState]);
			}
		}
	}

	public Sprite GetBoxSpriteByState()
	{
		return BoxSprites[_baseState];
	}

	public void ApplyForceToGrid(Vector3 position, float force)
	{
		if (BackgroundGrid != null)
		{
			BackgroundGrid.AddForce(position, force);
		}
	}

	public void ApplyLightToGrid(Vector3 position, float radius, Color color)
	{
		if (BackgroundGrid != null)
		{
			BackgroundGrid.AddLight(position, radius, color);
		}
	}

	/// <summary>
	/// Deactivates every registered extra flipper, now and whenever one turns up active later.
	/// </summary>
	public void DisableExtraFlippers()
	{
		_extraFlippersDisabled = true;
		DeactivateExtraFlippers();
	}

	private void DeactivateExtraFlippers()
	{
		for (int i = 0; i < Extraflippers.Count; i++)
		{
			// ExtraFlipper adds null when its object has no Flipper2d.
			if (Extraflippers[i] != null && Extraflippers[i].gameObject.activeSelf)
			{
				Extraflippers[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Activates the second-floor objects and fades their sprites to full alpha. A fade-out still
	/// pending is cancelled.
	/// </summary>
	public void FadeInSecondFloor()
	{
		CancelInvoke("DisableSecondFloor");
		for (int i = 0; i < SecondFloorObjects.Count; i++)
		{
			if (SecondFloorObjects[i] == null)
			{
				continue;
			}
			SecondFloorObjects[i].SetActive(true);
			FadeSprites(SecondFloorObjects[i], 1f, SecondFloorFadeInDuration);
		}
	}

	/// <summary>
	/// Fades the second-floor sprites to zero alpha over the duration, or at once when instant is set.
	/// With disableAtEnd the objects are deactivated when the fade ends.
	/// </summary>
	public void FadeOutSecondFloor(float duration, bool disableAtEnd, bool instant)
	{
		CancelInvoke("DisableSecondFloor");
		for (int i = 0; i < SecondFloorObjects.Count; i++)
		{
			if (SecondFloorObjects[i] != null)
			{
				FadeSprites(SecondFloorObjects[i], 0f, instant ? 0f : duration);
			}
		}

		if (!disableAtEnd)
		{
			return;
		}

		if (instant)
		{
			DisableSecondFloor();
		}
		else
		{
			Invoke("DisableSecondFloor", duration);
		}
	}

	private void DisableSecondFloor()
	{
		for (int i = 0; i < SecondFloorObjects.Count; i++)
		{
			if (SecondFloorObjects[i] != null)
			{
				SecondFloorObjects[i].SetActive(false);
			}
		}
	}

	private void FadeSprites(GameObject floorObject, float alpha, float duration)
	{
		SpriteRenderer[] sprites = floorObject.GetComponentsInChildren<SpriteRenderer>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].DOKill();
			Color target = sprites[i].color;
			target.a = alpha;
			if (duration > 0)
			{
				sprites[i].DOColor(target, duration);
			}
			else
			{
				sprites[i].color = target;
			}
		}
	}
}
