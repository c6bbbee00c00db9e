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
			p.BoxPrefab = BoxPrefab();
			p.WormPrefab = WormPrefab();
		});

		Add<MusicManager>(Make("Music", root), m => m.BorderLaserSounds = new[] { new AudioClip { name = "laser" } });

		var menu = Make("Menu", root);
		Add<MenuLogic2d>(menu, m =>
		{
			m.ScoreLabel = Label("Score", menu);
			m.RemainingEnemiesLabel = Label("Remaining", menu);
			m.GoalLabel = Label("Goal", menu);
			m.BadgeUnlockedPopUp = Make("BadgePopUp", menu);
			Add<LevelPanelManager>(m.BadgeUnlockedPopUp, p => p.animator = Animator(m.BadgeUnlockedPopUp, "PanelOpen", "PanelClose"));
			m.BadgeNameLabel = Label("BadgeName", m.BadgeUnlockedPopUp);
			m.BadgeLevelLabel = Label("BadgeLevel", m.BadgeUnlockedPopUp);
			m.LevelLostPanel = EndPanel(GlobalDeclarations.PopUpType.LevelLost, menu);
			VideoButton(GlobalDeclarations.PurchaseResult.ExtraBallAwarded, m.LevelLostPanel.GameOverVideoOptions);
		});
		Add<AdManager>(Make("Ads", root));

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
			b.StarPrefab = StarPrefab();
			b.TargetAnimators = new RuntimeAnimatorController[4];
			for (int i = 0; i < 4; i++) b.TargetAnimators[i] = Animator(Host.Prefab(new GameObject("TargetAnimator" + i)), "Target" + i + "Hit", "Target" + i + "Blank", "Target" + i + "Down", "Target" + i + "Armed").runtimeAnimatorController;
		});

		Add<GameLogic2d>(Make("GameLogic", root));
		Add<SceneLevelManager>(Make("SceneLevel", root));
		Add<BallGenerator2d>(Make("BallGenerator", root), g =>
		{
			g.BallPrefab = Prefab("BallPrefab", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Ball2d));
			g.BallPrefab.tag = "BALL";
		});
		Add<PinballCadetMissionManager>(Make("Missions", root), m => m.MissionIcons = Sprites("icon", 12));
		Add<GameplayMusicManager>(Make("GameplayMusic", root), g => g.GameplayClips = new[] { new AudioClip { name = "Gameplay" } });
		var hud = Make("Hud", root);
		Add<GameHudController>(hud, h => { h.LevelLabel = Label("Level", hud); h.CoinLabel = Label("Coins", hud); });
		Add<EnemyManager>(Make("Enemies", root), e => e.ShootingTargetTemplate = TargetPrefab());
		Add<EnableForMultiball>(Make("MultiballObjects", root));
		Add<StarController>(Make("Stars", root));
		Add<SeatController>(Make("Theatre", root));
		Add<ProgressionController>(Make("Progression", root), p => { p.BadgeLevelSprite = Sprites("rank", 6); p.BlockRankBgSprite = Sprites("bg", 6); });
		Add<AnimationsManager>(Make("Animations", root));

		foreach (Transform child in root.transform) child.gameObject.SetActive(true);
		root.SetActive(true);
		return root;
	}

	/// <summary>An active child holding the component.</summary>
	public static T Ui<T>(string name, GameObject parent) where T : Component
	{
		var go = Make(name, parent);
		go.SetActive(true);
		return go.AddComponent<T>();
	}

	/// <summary>An end-of-round panel, inactive, its parts active below it: the score with its level-up block
	/// (every label and image set), the high score, the video and no-video options, the stars, open and close clips.</summary>
	public static LevelPanelManager EndPanel(GlobalDeclarations.PopUpType type, GameObject parent = null)
	{
		var go = Make(type.ToString(), parent);
		var blockObject = Make("LevelUp", go);
		var block = Add<LevelUpBlock>(blockObject, b =>
		{
			foreach (var f in typeof(LevelUpBlock).GetFields())
			{
				if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(b, Label(f.Name, blockObject));
				else if (f.FieldType == typeof(Image)) f.SetValue(b, Ui<Image>(f.Name, blockObject));
			}
			b.ProgressBarRoot = blockObject.transform;
			b.BadgeAnimator = Animator(Make("Badge", blockObject), "BadgeAppear");
		});
		var panel = Add<LevelPanelManager>(go, p =>
		{
			p.animator = Animator(go, "PanelOpen", "PanelClose");
			p.PopUpType = type;
			p.LevelUpBlock = block;
			p.TextMeshLevelScore = Label("Score", go);
			p.TextMeshLevelCoins = Label("Coins", go);
			p.HighScore = Make("HighScore", go);
			p.GameOverNoVideoOptions = Make("NoVideo", go);
			p.GameOverVideoOptions = Make("Video", go);
			p.VideoOptionsTitle = Label("VideoTitle", go);
			p.Star1 = Ui<Image>("Star1", go);
			p.Star2 = Ui<Image>("Star2", go);
			p.Star3 = Ui<Image>("Star3", go);
		});
		ActivateTree(go);
		go.SetActive(false);
		panel.GameOverVideoOptions.SetActive(false);
		panel.GameOverNoVideoOptions.SetActive(false);
		return panel;
	}

	/// <summary>A video reward button (label, icon, foreground) whose click plays the video.</summary>
	public static VideoReward VideoButton(GlobalDeclarations.PurchaseResult type, GameObject parent = null)
	{
		var go = Make("Video" + type, parent);
		go.AddComponent<Button>();
		Label("Label", go);
		Make("Icon", go).SetActive(true);
		var video = Add<VideoReward>(go, v => { v.RewardType = type; v.Foreground = Make("Foreground", go); });
		go.GetComponent<Button>().onClick.AddListener(video.DoReward);
		go.SetActive(true);
		return video;
	}

	/// <summary>A level's objects: the level music, board settings, camera zoom, the intro and board elements
	/// (inactive) and the LevelController, which starts the level on the next Host.Step.</summary>
	public static LevelController Level(bool intro)
	{
		var music = MusicManager.Instance;
		music.LevelMusic = Make("LevelMusic");
		music.GameplayMusicAudio = Make("Gameplay", music.LevelMusic);
		music.MissionFailedAudio = Make("Failed", music.LevelMusic);
		var root = Make("Level");
		Add<BoardSettings>(Make("Board", root));
		Add<CameraZoom>(Make("Zoom", root));
		var controller = Add<LevelController>(Make("LevelController", root), c =>
		{
			c.ShowIntroUI = intro;
			c.LevelUI = Make("Intro", root);
			c.LevelElements = Make("Elements", root);
		});
		foreach (Transform child in root.transform)
			if (child.name != "Intro" && child.name != "Elements") child.gameObject.SetActive(true);
		root.SetActive(true);
		return controller;
	}

	/// <summary>The drain: a trigger at the bottom of the board.</summary>
	public static Drain Drain(Vector3 position)
	{
		var go = Make("Drain");
		go.transform.position = position;
		Add<BoxCollider2D>(go, c => c.isTrigger = true);
		var drain = Add<Drain>(go);
		go.SetActive(true);
		return drain;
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

	// ---- board pieces: each built inactive, set as a scene holds it, then activated ----

	static GameObject Child(string name, GameObject parent, Vector3 localPosition)
	{
		var go = Make(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A flipper: sprite, tutorial sprite, top and tip points and a collider at rest, an up pose rotated
	/// 30 degrees; with vicinity, a trigger child that lets it rise only with a ball near.</summary>
	public static Flipper2d Flipper(Vector3 position, bool right, bool vicinity = false)
	{
		var root = Make(right ? "RightFlipper" : "LeftFlipper");
		root.transform.position = position;
		float side = right ? -1 : 1;
		var sprite = Child("Sprite", root, Vector3.zero);
		var up = Child("ActiveCollider", root, Vector3.zero);
		up.transform.localRotation = Quaternion.Euler(0, 0, 30 * side);
		var flipper = Add<Flipper2d>(root, f =>
		{
			f.RightFlipper = right;
			f.canPlaySound = true;
			f.FlipperSprite = Add<SpriteRenderer>(sprite);
			f.PlaceholderActiveSprite = Add<SpriteRenderer>(Child("Placeholder", root, Vector3.zero));
			f.ActiveSprite = Sprite("flipperUp");
			f.InactiveSprite = Sprite("flipperDown");
			f.TopPoint = Child("TopPoint", root, Vector3.zero);
			f.TipPoint = Child("TipPoint", root, new Vector3(2 * side, 0, 0));
			f.Collider = Add<BoxCollider2D>(Child("Collider", root, Vector3.zero));
			f.InactiveCollider = Child("InactiveCollider", root, Vector3.zero);
			f.ActiveCollider = up;
		});
		if (vicinity) Add<CircleCollider2D>(Make("Vicinity", root), c => c.isTrigger = true).gameObject.AddComponent<FlipperVicinity>();
		ActivateTree(root);
		up.SetActive(false);
		return flipper;
	}

	/// <summary>A bumper (or slingshot) with its hit and soft-hit clips.</summary>
	public static Bumper2d Bumper(Vector3 position, bool slingshot = false)
	{
		var root = Make(slingshot ? "Slingshot" : "Bumper");
		root.transform.position = position;
		Add<CircleCollider2D>(root);
		var sprite = Make("Sprite", root);
		Animator(sprite, "BumperHit", "BumperSoftHit");
		var bumper = Add<Bumper2d>(root, b => { b.bumperSprite = sprite; b.IsSlingshot = slingshot; });
		ActivateTree(root);
		return bumper;
	}

	/// <summary>A balloon with its letter, graphics (inflate, idle, explode) and background.</summary>
	public static Dropper Balloon(string letter, Vector3 position)
	{
		var root = Make("Balloon" + letter);
		root.transform.position = position;
		Add<CircleCollider2D>(root);
		Add<TextMeshPro>(Make("ActivatedCharacter", root));
		Animator(Make("DropperGraphics", root), "Inflate", "Idle", "Explode");
		Add<SpriteRenderer>(Make("Background", root));
		var dropper = Add<Dropper>(root, d => d.Text = letter);
		ActivateTree(root);
		return dropper;
	}

	/// <summary>A group of switches, each with a pressed sprite.</summary>
	public static SwitchGroup Switches(Vector3 position, int count)
	{
		var root = Make("Switches");
		root.transform.position = position;
		for (int i = 0; i < count; i++)
		{
			var go = Child("Switch" + i, root, new Vector3(i, 0, 0));
			Add<SpriteRenderer>(go, r => r.sprite = Sprite("switchUp"));
			Add<BoxCollider2D>(go);
			Add<Switch>(go, s => s.PressedSprite = Sprite("switchDown"));
		}
		var group = Add<SwitchGroup>(root);
		ActivateTree(root);
		return group;
	}

	/// <summary>The multiball gate: a trigger, a blocker and one light a switch (lights start off).</summary>
	public static MultiBallGate Gate(Vector3 position, int lights)
	{
		var root = Make("MultiBallGate");
		root.transform.position = position;
		Add<BoxCollider2D>(root, c => c.isTrigger = true);
		var blocker = Make("Blocker", root);
		var gateLights = new Animator[lights];
		for (int i = 0; i < lights; i++)
		{
			gateLights[i] = Animator(Make("Light" + i, root), "LightOn");
			gateLights[i].enabled = false;
		}
		var gate = Add<MultiBallGate>(root, g => { g.Blocker = blocker; g.Lights = gateLights; });
		ActivateTree(root);
		return gate;
	}

	/// <summary>Star spawn points (markers with a sprite); StarController places a star on each.</summary>
	public static void StarSpawnPoints(params Vector3[] positions)
	{
		foreach (Vector3 position in positions)
		{
			var go = Make("StarSpawnPoint");
			go.transform.position = position;
			Add<SpriteRenderer>(go);
			Add<StarSpawnPoint>(go);
			go.SetActive(true);
		}
	}

	/// <summary>The star prefab: trigger, animated sprite (collect, spawn, idle, flourish) and shadow.</summary>
	public static GameObject StarPrefab()
	{
		var prefab = Host.Prefab(new GameObject("Star"));
		Add<CircleCollider2D>(prefab, c => c.isTrigger = true);
		var sprite = new GameObject("StarSprite");
		sprite.transform.SetParent(prefab.transform, false);
		Add<SpriteRenderer>(sprite);
		Animator(sprite, "StarCollect", "StarSpawn", "StarIdle", "StarFlourish");
		var shadow = new GameObject("Shadow");
		shadow.transform.SetParent(prefab.transform, false);
		Add<Star2d>(prefab, s => { s.StarSprite = sprite; s.StarShadow = Add<SpriteRenderer>(shadow); });
		return prefab;
	}

	/// <summary>A theatre seat, plain or gold.</summary>
	public static Seat Seat(Vector3 position, bool gold = false)
	{
		var go = Make(gold ? "GoldSeat" : "Seat");
		go.transform.position = position;
		Add<SpriteRenderer>(go, r => r.sprite = Sprite("seat"));
		Add<BoxCollider2D>(go);
		var seat = Add<Seat>(go, s => s.IsGold = gold);
		go.SetActive(true);
		return seat;
	}

	/// <summary>A target group: spawn points below a "Targets" child, so each target's parent.parent is the group.</summary>
	public static ShootingTargetGroup Targets(Vector3 position, int count)
	{
		var root = Make("TargetGroup");
		root.transform.position = position;
		var targets = Make("Targets", root);
		for (int i = 0; i < count; i++) Add<ShootingTargetSpawnPoint>(Child("SpawnPoint" + i, targets, new Vector3(i % 6, i / 6, 0)));
		var group = Add<ShootingTargetGroup>(root);
		ActivateTree(root);
		return group;
	}

	/// <summary>The target template: collider and animator (hit, blank, down, armed).</summary>
	public static GameObject TargetPrefab()
	{
		var prefab = Host.Prefab(new GameObject("Target"));
		prefab.layer = 27;
		Add<BoxCollider2D>(prefab);
		Add<SpriteRenderer>(prefab);
		var animator = Animator(prefab, "TargetHit", "TargetBlank", "TargetDown", "TargetArmed");
		Add<ShootingTarget>(prefab, t => t.animator = animator);
		return prefab;
	}

	/// <summary>The worm: Worm/BossController (PiecedEnemyController, its health bar filling in a clip that ends
	/// with FillComplete) holding the head (idle and damage clips) and three body pieces.</summary>
	public static GameObject WormPrefab()
	{
		var prefab = Host.Prefab(new GameObject("Worm"));
		var boss = new GameObject("BossController");
		boss.transform.SetParent(prefab.transform, false);
		var fill = new AnimationClip { name = "FillBar", length = 1f, events = new[] { new AnimationEvent { functionName = "FillComplete", time = 1f } } };
		Add<Animator>(boss, a => a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { fill } });
		var pieces = new DeformablePiece[4];
		for (int i = 0; i < pieces.Length; i++)
		{
			var piece = new GameObject(i == 0 ? "Head" : "Body" + i);
			piece.transform.SetParent(boss.transform, false);
			piece.transform.localPosition = new Vector3(0, -i, 0);
			Add<CircleCollider2D>(piece);
			if (i == 0) Animator(piece, "HeadIdle", "HeadDamage");
			pieces[i] = Add<DeformablePiece>(piece, p => p.IsHeadPiece = i == 0);
		}
		Add<PiecedEnemyController>(boss, c => { c.EnemyPieces = pieces; c.EnemyAudio = boss.GetComponent<AudioSource>(); c.BattleMusic = new AudioClip { name = "Battle" }; });
		return prefab;
	}

	/// <summary>An energy ball (trigger, sprite).</summary>
	public static EnergyBall EnergyBall(Vector3 position)
	{
		var go = Make("EnergyBall");
		go.transform.position = position;
		Add<SpriteRenderer>(go);
		Add<CircleCollider2D>(go, c => c.isTrigger = true);
		var ball = Add<EnergyBall>(go);
		go.SetActive(true);
		return ball;
	}

	/// <summary>A box spawn point with its StartPoint and EndPoint.</summary>
	public static MovingBoxSpawnPoint BoxSpawnPoint(Vector3 start, Vector3 end, float frequency, float moveTime)
	{
		var root = Make("BoxSpawnPoint");
		Child("StartPoint", root, start);
		Child("EndPoint", root, end);
		var spawn = Add<MovingBoxSpawnPoint>(root, s => { s.BoxFrequency = frequency; s.BoxMoveTime = moveTime; });
		ActivateTree(root);
		return spawn;
	}

	public static GameObject BoxPrefab()
	{
		var prefab = Host.Prefab(new GameObject("Box"));
		Add<SpriteRenderer>(prefab);
		Add<BoxCollider2D>(prefab);
		Add<MovingBox>(prefab);
		return prefab;
	}

	/// <summary>A ramp: "Entrance" and "Exit" triggers and a second-floor "Floor" sprite.</summary>
	public static GameObject Ramp(Vector3 position)
	{
		var root = Make("Ramp");
		root.transform.position = position;
		Add<SecondFloorEntrance>(Make("Entrance", root), e => { e.SortOrderVariation = 5; e.gameObject.AddComponent<BoxCollider2D>().isTrigger = true; });
		Add<SecondFloorExit>(Make("Exit", root), e => e.gameObject.AddComponent<BoxCollider2D>().isTrigger = true);
		var floor = Make("Floor", root);
		Add<SpriteRenderer>(floor);
		Add<SecondFloorObject>(floor);
		ActivateTree(root);
		return root;
	}

	/// <summary>The breakout paddle between limits 2 units to each side, with its arrows.</summary>
	public static BreakoutBumper Paddle(Vector3 position)
	{
		var root = Make("Paddle");
		root.transform.position = position;
		var paddle = Add<BreakoutBumper>(root, b =>
		{
			b.MovingPiece = Child("Piece", root, Vector3.zero);
			b.LeftLimit = Child("LeftLimit", root, new Vector3(-2, 0, 0)).transform;
			b.RightLimit = Child("RightLimit", root, new Vector3(2, 0, 0)).transform;
			b.LeftArrow = Add<SpriteRenderer>(Make("LeftArrow", root), r => r.color = Color.clear);
			b.RightArrow = Add<SpriteRenderer>(Make("RightArrow", root), r => r.color = Color.clear);
		});
		ActivateTree(root);
		return paddle;
	}

	/// <summary>Activates an object and every inactive object below it.</summary>
	public static void ActivateTree(GameObject go)
	{
		foreach (Transform child in go.transform) ActivateTree(child.gameObject);
		go.SetActive(true);
	}
}
