using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene pieces in code as a scene would hold them: objects start inactive, fields are set,
/// then the objects are activated (Awake, OnEnable) and Start runs on the next frame.
/// Shared by the tests and the example.
/// </summary>
public static class SceneKit
{
	/// <summary>An inactive object, optionally tagged and parented.</summary>
	public static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		return c;
	}

	public static Sprite Sprite(string name) => new Sprite { name = name };

	public static Sprite[] Sprites(string prefix, int count)
	{
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = Sprite(prefix + i);
		return sprites;
	}

	public static TextMeshProUGUI Label(string name, GameObject parent = null)
	{
		var go = Make(name, parent);
		go.SetActive(true);
		return go.AddComponent<TextMeshProUGUI>();
	}

	/// <summary>An animator whose controller holds one clip a name.</summary>
	public static Animator Animator(GameObject go, params string[] clips)
	{
		var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		var list = new List<AnimationClip>();
		foreach (string clip in clips) list.Add(new AnimationClip { name = clip, length = 0.5f });
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = list.ToArray() };
		return animator;
	}

	/// <summary>A prefab (an asset: no messages) with the given components.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		var go = Host.Prefab(new GameObject(name));
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A BALL with its body, collider and Ball2d, active.</summary>
	public static GameObject Ball(Vector3 position)
	{
		var ball = Make("Ball", null, "BALL");
		ball.layer = 12;
		ball.transform.position = position;
		Add<Rigidbody2D>(ball);
		Add<CircleCollider2D>(ball);
		Add<SpriteRenderer>(ball);
		Add<Ball2d>(ball);
		ball.SetActive(true);
		return ball;
	}

	/// <summary>
	/// The managers a board scene holds: score, pool (with its prefabs), sound, menus, mission overlay,
	/// board state, game logic, balls, missions, progression, animations, level and a main camera.
	/// Everything is active when this returns; Start runs on the next Host.Step.
	/// </summary>
	public static GameObject Managers()
	{
		var root = Make("Managers");

		var camera = Make("Main Camera", root, "MainCamera");
		Add<Camera>(camera);
		Add<ProCamera2D>(camera);
		Add<ProCamera2DShake>(camera);

		Add<ScoreManager>(Make("ScoreManager", root), s =>
		{
			s.Numbers = Sprites("digit", 10);
			s.Multipliers = Sprites("x", 6);
			s.Multiplier = Sprite("x");
		});

		Add<TrickPoolManager>(Make("Pool", root), p =>
		{
			p.SmallImpactParticlePrefab = Prefab("SmallImpact", typeof(ParticleSystem));
			p.MediumImpactParticlePrefab = Prefab("MediumImpact", typeof(ParticleSystem));
			p.BigImpactParticlePrefab = Prefab("BigImpact", typeof(ParticleSystem));
			p.LaserImpactSparklesPrefab = Prefab("Sparkles", typeof(ParticleSystem));
			p.RedLaserImpactSparklesPrefab = Prefab("RedSparkles", typeof(ParticleSystem));
			p.YellowLaserImpactSparklesPrefab = Prefab("YellowSparkles", typeof(ParticleSystem));
			p.GreenShardsPrefab = Prefab("GreenShards", typeof(ParticleSystem));
			p.YellowShardsPrefab = Prefab("YellowShards", typeof(ParticleSystem));
			p.RedShardsPrefab = Prefab("RedShards", typeof(ParticleSystem));
			p.BlueShardsPrefab = Prefab("BlueShards", typeof(ParticleSystem));
			p.GrabStarEffectPrefab = Prefab("GrabStar", typeof(ParticleSystem));
			p.MultiplierPrefab = Prefab("Multiplier", typeof(SpriteRenderer), typeof(Multiplier));
			p.ScorePrefab = ScorePrefab();
		});

		Add<MusicManager>(Make("Music", root));

		var menu = Make("Menu", root);
		Add<MenuLogic2d>(menu, m =>
		{
			m.ScoreLabel = Label("Score", menu);
			m.RemainingEnemiesLabel = Label("Remaining", menu);
			m.GoalLabel = Label("Goal", menu);
			m.BadgeUnlockedPopUp = Make("BadgePopUp", menu);
			m.BadgeNameLabel = Label("BadgeName", m.BadgeUnlockedPopUp);
			m.BadgeLevelLabel = Label("BadgeLevel", m.BadgeUnlockedPopUp);
		});

		var overlay = Make("MissionOverlay", root);
		Add<MissionOverlay>(overlay, o =>
		{
			o.Banner = Make("Banner", overlay);
			o.GoalLabel = Label("GoalText", o.Banner);
			o.RewardLabel = Label("RewardText", o.Banner);
			var icon = Make("GoalIcon", o.Banner);
			icon.SetActive(true);
			o.GoalIcon = icon.AddComponent<Image>();
		});

		Add<BoardStateManager>(Make("BoardState", root), b =>
		{
			b.BalloonActivatedBG = Sprite("balloonOn");
			b.BalloonDeactivatedBG = Sprite("balloonOff");
			b.GoldenSeatSprite = Sprite("goldSeat");
			b.RedSeatSprite = Sprite("redSeat");
			b.BrokenSeatSprite = Sprite("brokenSeat");
			b.BoxSprites = Sprites("box", 4);
			b.MultiplierColors = new[] { Color.white, Color.red, Color.green, Color.blue, Color.yellow, Color.gray };
		});

		Add<GameLogic2d>(Make("GameLogic", root));
		Add<SceneLevelManager>(Make("SceneLevel", root));
		Add<BallGenerator2d>(Make("BallGenerator", root), g =>
		{
			g.BallPrefab = Prefab("BallPrefab", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Ball2d));
			g.BallPrefab.tag = "BALL";
		});
		Add<PinballCadetMissionManager>(Make("Missions", root), m => m.MissionIcons = Sprites("icon", 9));
		Add<ProgressionController>(Make("Progression", root));
		Add<AnimationsManager>(Make("Animations", root));

		foreach (Transform child in root.transform) child.gameObject.SetActive(true);
		root.SetActive(true);
		return root;
	}

	/// <summary>The score pop-up prefab: five digit sprites and an animated child.</summary>
	public static GameObject ScorePrefab()
	{
		var prefab = Host.Prefab(new GameObject("ScorePopUp"));
		var animation = new GameObject("Animation");
		animation.transform.SetParent(prefab.transform, false);
		Animator(animation, "ScorePop");
		var digits = new SpriteRenderer[5];
		for (int i = 0; i < digits.Length; i++)
		{
			var digit = new GameObject("Digit" + i);
			digit.transform.SetParent(animation.transform, false);
			digits[i] = digit.AddComponent<SpriteRenderer>();
		}
		Add<Score>(prefab, s => { s.ScoreSprites = digits; s.ScoreAnimation = animation; });
		return prefab;
	}

	/// <summary>Activates an object and every inactive object below it.</summary>
	public static void ActivateTree(GameObject go)
	{
		foreach (Transform child in go.transform) ActivateTree(child.gameObject);
		go.SetActive(true);
	}
}
