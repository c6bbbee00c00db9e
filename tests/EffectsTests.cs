/*
 * Drives board effects, enemy path followers, a projectile and the worm boss through simulated
 * frames and checks their state at chosen moments. Each test builds inactive objects, fills their
 * fields in a setup callback, then activates them together so their start-up code sees the
 * finished setup. Until moves to an absolute game time, so each test reads as a timeline of
 * asserts. Static game flags and Host state are reset both before and after every test, so no test
 * depends on the order the tests run in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Grid;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Board effects over frames, enemy paths, a projectile's flight and the worm's pace.</summary>
public class EffectsTests : IDisposable
{
	/// <summary>
	/// Running the reset from the constructor too means flags left set by any earlier test, in this
	/// class or another, are cleared before this test builds anything.
	/// </summary>
	public EffectsTests() => Dispose();

	public void Dispose()
	{
		Host.Reset();
		// The three static flags are turned on by the tests or by the code under test; a chained
		// assignment sets them all back to false.
		GameLogic2d.InvincibilityActivated = CameraSmoothness.FreezeCameraMovement = PiecedEnemyController.IsDying = false;
		// The worm test raises the level to 2, which removes one of the worm's pieces; level 1 is
		// put back here.
		PinballCadetMissionManager.CurrentTargetsLevel = 1;
	}

	// An inactive object with the components and script T (set up, not yet active).
	static T Obj<T>(string name, Action<T> setup = null, Vector3 at = default, params Type[] components) where T : Component
	{
		var go = SceneKit.Make(name);
		go.transform.position = at;
		// Extra components are added before the script, so the setup callback can already reach
		// them. For example, the shield's callback colours its SpriteRenderer.
		foreach (Type t in components) go.AddComponent(t);
		return SceneKit.Add(go, setup);
	}

	/// <summary>
	/// An active plain object, used as a blink target, a path point, a walker or a camera centre.
	/// </summary>
	static GameObject Live(string name, Vector3 at = default)
	{
		var go = SceneKit.Make(name);
		go.transform.position = at;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Activating several objects in one call gives them the same start frame, so their timers
	/// share one origin.
	/// </summary>
	static void On(params Component[] parts) { foreach (Component c in parts) c.gameObject.SetActive(true); }

	static Vector3 V(float x, float y) => new Vector3(x, y, 0);

	static void Until(float time) => Host.Run(time - Time.time);

	/// <summary>
	/// A tolerance of 0.15 units allows for tweened positions that land between frames.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.15f, $"{expected} != {actual}");

	/// <summary>
	/// The contact vectors are fixed, so only which piece the ball touched matters to the result.
	/// </summary>
	static void Hit(Component piece, GameObject ball) => Host.Collide(piece.gameObject, ball, Vector2.zero, Vector2.up, Vector2.up);

	[Fact]
	public void BlinkersLightsAndEyeKeepTime()
	{
		GameObject blinking = Live("Blinking"), asymmetric = Live("Asymmetric");
		var blink = Obj<Blink>("Blink", b => { b.BlinkDuration = 0.5f; b.BlinkingObject = blinking; });
		var asym = Obj<BlinkAsymmetric>("Asym", b => { b.BlinkDurationOn = 0.2f; b.BlinkDurationOff = 1f; b.BlinkingObject = asymmetric; b.InitialState = true; });
		var light = Obj<BoardLight>("Light", l => { l.AnimationStartDelay = 1f; l.DelaySpriteEnabled = true; SceneKit.Animator(l.gameObject, "Pulse"); }, default, typeof(SpriteRenderer));
		var eye = Obj<CameraEye>("Eye", e => { e.MinCloseDuration = e.MaxCloseDuration = 1f; e.MinOpenDuration = e.MaxOpenDuration = 2f; SceneKit.Animator(e.gameObject, "CameraEyeOpen", "CameraEyeClose"); });
		On(blink, asym, light, eye);
		SpriteRenderer sprite = light.GetComponent<SpriteRenderer>();
		Animator pulse = light.GetComponent<Animator>(), eyes = eye.GetComponent<Animator>();
		(bool, bool, bool, bool, string) Now() => (blinking.activeSelf, asymmetric.activeSelf, sprite.enabled, pulse.enabled, eyes.CurrentState);

		// After the first frame both blink targets are on, the light hides its sprite and its
		// Pulse animator, and the eye has not entered a state yet.
		Host.Step();
		Assert.Equal((true, true, false, false, null), Now());
		// By 0.6 s the 0.5 s blinker has toggled its object off while the asymmetric one is still
		// on. The light shows its sprite, but its animator still waits.
		Until(0.6f);
		Assert.Equal((false, true, true, false, null), Now());
		// At 1.1 s the blinker is back on, the asymmetric target is off, the light's 1 s start
		// delay has passed so Pulse runs, and the eye is open.
		Until(1.1f);
		Assert.Equal((true, false, true, true, "CameraEyeOpen"), Now());
		// With the open time fixed at 2 s (minimum equals maximum), the eye has moved to its close
		// state by 3.1 s.
		Until(3.1f);
		Assert.Equal((true, true, "CameraEyeClose"), (blinking.activeSelf, asymmetric.activeSelf, eyes.CurrentState));
	}

	[Fact]
	public void LightSwitchedOffAndOnDuringItsIntroPlaysOnlyTheNewIntro()
	{
		var light = Obj<BoardLight>("Light", l => { l.AnimationStartDelay = 1f; l.DelaySpriteEnabled = true; SceneKit.Animator(l.gameObject, "Pulse"); }, default, typeof(SpriteRenderer));
		On(light);
		SpriteRenderer sprite = light.GetComponent<SpriteRenderer>();
		Animator pulse = light.GetComponent<Animator>();
		Until(0.7f);
		// Switching the light off and on at 0.7 s restarts its intro, so the first intro's 1 s
		// deadline must have no effect.
		light.gameObject.SetActive(false);
		light.gameObject.SetActive(true);

		// At 1.1 s both are still off, even though the first intro would have enabled the sprite
		// by now.
		Until(1.1f);
		Assert.Equal((false, false), (sprite.enabled, pulse.enabled));
		Until(1.3f);
		Assert.Equal((true, false), (sprite.enabled, pulse.enabled));
		// The animator starts only after the restarted intro's 1 s delay, 0.7 + 1 = 1.7 s.
		Until(1.8f);
		Assert.Equal((true, true), (sprite.enabled, pulse.enabled));
	}

	[Fact]
	public void TweensChangeLooksAndEndInvincibility()
	{
		var fader = Obj<AlphaLerp>("Fader", a => { a.LerpDuration = 0.5f; a.MinColor = new Color(1, 1, 1, 0.2f); a.MaxColor = Color.white; }, default, typeof(SpriteRenderer));
		var punch = Obj<AppearWithPunch>("Punch", p => { p.PunchAmount = 0.5f; p.LerpDuration = 0.5f; p.DelayStartSeconds = 0.3f; });
		var material = new Material();
		var indicator = SceneKit.Make("Indicator");
		var glow = Obj<ShaderBasedGlow>("Glow", g => { g.GlowMax = Color.white; g.GlowDuration = 0.5f; g.RelatedIndicator = indicator; }, default, typeof(Image));
		glow.GetComponent<Image>().material = material;
		glow.GetComponent<Image>().color = Color.black;
		// The shield starts red so the test can tell when its blinking has handed the original
		// colour back.
		var shield = Obj<BlinkAndGoAway>("Shield", b => { b.TimesToBlink = 2; b.GetComponent<SpriteRenderer>().color = Color.red; }, default, typeof(SpriteRenderer));
		// Invincibility is set before activation, because the shield is expected to clear it when
		// it goes away.
		GameLogic2d.InvincibilityActivated = true;
		On(fader, punch, glow, shield);
		SpriteRenderer faded = fader.GetComponent<SpriteRenderer>(), shown = shield.GetComponent<SpriteRenderer>();
		Image image = glow.GetComponent<Image>();

		// Right after activation the shield shows its blink alpha of 0.6.
		Assert.Equal(0.6f, shown.color.a, 3);
		// The punch waits its 0.3 s start delay, so the scale is untouched at 0.25 s.
		Until(0.25f);
		Assert.Equal(Vector3.one, punch.transform.localScale);
		Until(0.4f);
		Assert.Equal((Color.red, false), (shown.color, punch.transform.localScale == Vector3.one));
		// The fader reaches its minimum alpha of 0.2 after its 0.5 s lerp. At 1 s it is back at
		// full alpha.
		Until(0.5f);
		Assert.Equal(0.2f, faded.color.a, 1);
		// The glow has lerped from black to white over its 0.5 s, and its indicator is shown.
		Until(0.52f);
		Assert.Equal((Color.white, true), (image.color, indicator.activeSelf));
		Until(1f);
		Assert.Equal(1f, faded.color.a, 1);
		Near(Vector3.one, punch.transform.localScale);

		// Disabling the glow hides the indicator and takes the material off the image. Re-enabling
		// puts back the same material instance.
		glow.SetGlowEnabled(false);
		Host.Run(0.6f);
		Assert.Equal((false, null), (indicator.activeSelf, image.material));
		glow.SetGlowEnabled(true);
		Assert.Equal((true, material), (indicator.activeSelf, image.material));
		// After two blinks the shield object is inactive and invincibility has been cleared.
		Assert.Equal((false, false), (shield.gameObject.activeSelf, GameLogic2d.InvincibilityActivated));
	}

	[Fact]
	public void RotationScalesAndAnimatorEnablerWaitsRealTime()
	{
		var spinner = Obj<RotateGameObject>("Spinner", r => { r.Speed = 2f; r.CounterClockWise = true; });
		var banner = Obj<AnimatorEnabler>("Banner", a => { a.Delay = 0.4f; SceneKit.Animator(a.gameObject, "Intro"); }, default, typeof(Image));
		On(spinner, banner);
		Image image = banner.GetComponent<Image>();
		Animator animator = banner.GetComponent<Animator>();
		(float, bool, bool, string) Now() => ((float)Math.Round(spinner.transform.eulerAngles.z, 2), image.enabled, animator.enabled, animator.CurrentState);
		Host.Step();
		Host.Step();
		// With time scale at zero, the spinner stops. The animator enabler still counts real time
		// toward its 0.4 s delay.
		Time.timeScale = 0f;
		Host.Run(0.3f);
		// Two frames at speed 2 turn the spinner by 4 degrees, which reads as 356 after wrapping
		// into 0–360. It stays there with time frozen.
		Assert.Equal((356f, false, false, null), Now());
		// After 0.5 s of real time, past the 0.4 s delay, the image is shown and the Intro state
		// starts.
		Host.Run(0.2f);
		Assert.Equal((356f, true, true, "Intro"), Now());
		// Half a second later the animator has been disabled again, and its last state is still
		// Intro.
		Host.Run(0.5f);
		Assert.Equal((356f, true, false, "Intro"), Now());
	}

	[Fact]
	public void PooledEffectsDespawnAndParticlesSelfDestruct()
	{
		var explosionPrefab = Host.Prefab(SceneKit.Make("Explosion"));
		explosionPrefab.AddComponent<SpriteRenderer>();
		SceneKit.Animator(explosionPrefab, "Boom");
		SceneKit.Add<Explosion>(explosionPrefab, e => e.ExplosionLengthMultiplier = 2f);
		var splatPrefab = SceneKit.Prefab("Splat", typeof(ParticleSystem), typeof(Splat));
		splatPrefab.GetComponent<Splat>().ExplosionLengthMultiplier = 0.5f;
		var sprites = SceneKit.Sprites("rock", 3);
		On(Obj<TrickPoolManager>("Pool", p => { p.SmallImpactParticlePrefab = explosionPrefab; p.BigImpactParticlePrefab = splatPrefab; }),
			Obj<PrefabManager>("Prefabs", p => p.RockDamageSprites = sprites));

		// Magnitude 1 draws the small-impact prefab (the explosion) from the pool, and magnitude
		// 40 draws the big one (the splat).
		GameObject explosion = TrickPoolManager.Instance.GetImpactParticleByMagnitude(1), splat = TrickPoolManager.Instance.GetImpactParticleByMagnitude(40);
		var particles = splat.GetComponent<ParticleSystem>();
		splat.GetComponent<Splat>().SetColor(Color.green);
		explosion.GetComponent<Explosion>().SetColor(Color.red);
		// The explosion is drawn at sorting order -1. The splat's particles are already playing,
		// with the colour just set as their start colour.
		Assert.Equal((-1, true, Color.green), (explosion.GetComponent<SpriteRenderer>().sortingOrder, particles.isPlaying, particles.startColor));
		// The splat, with a length multiplier of 0.5, has despawned by 0.55 s, while the
		// explosion, with a multiplier of 2, is still active.
		Host.Run(0.55f);
		Assert.Equal((false, true), (splat.activeSelf, explosion.activeSelf));
		Host.Run(0.5f);
		// By 1.05 s the explosion has despawned too, and its sprite alpha is 0.7 after SetColor.
		Assert.Equal((false, 0.7f), (explosion.activeSelf, explosion.GetComponent<SpriteRenderer>().color.a));

		var rock = Obj<RockDamageSplatter>("Rock", null, default, typeof(SpriteRenderer));
		On(rock);
		// The rock takes one of the three damage sprites from PrefabManager and a random scale
		// between 0.8 and 1.2.
		Assert.Contains(rock.GetComponent<SpriteRenderer>().sprite, sprites);
		Assert.InRange(rock.transform.localScale.x, 0.8f, 1.2f);

		// A playing system lives for its duration and takes its parent along.
		var sparks = SceneKit.Make("Sparks");
		// The system is a child of sparks. With DestroyParent set, its 1 s duration decides when
		// both are destroyed.
		var system = SceneKit.Add<AutoDestroyParticleSystem>(SceneKit.Make("System", sparks), a => { a.DestroyParent = true; a.gameObject.AddComponent<ParticleSystem>().duration = 1f; });
		SceneKit.ActivateTree(sparks);
		Host.Run(0.9f);
		// Unity's overloaded equality makes a destroyed object compare equal to null. At 0.9 s the
		// parent still exists.
		Assert.False(sparks == null);
		Host.Run(0.2f);
		Assert.True(sparks == null && system == null);
	}

	[Fact]
	public void BoardPiecesReactToBallsAndSteerCamera()
	{
		SceneKit.Managers();
		// The grid becomes the board's background grid, which the pusher and the lamp write into.
		var grid = BoardStateManager.Instance.BackgroundGrid = SceneKit.Add<VectorGrid>(Live("Grid"));
		var area = Obj<BallInAreaTrigger>("Area");
		var laser = Obj<LaserPath>("Laser", null, default, typeof(LineRenderer));
		// The laser path takes its line points from its children, here (0,0,0) and (0,3,0).
		SceneKit.Make("P0", laser.gameObject);
		SceneKit.Make("P1", laser.gameObject).transform.position = V(0, 3);
		var light = Obj<ColorChangingLight>("ColorLight", l => l.animator = SceneKit.Animator(l.gameObject, "Green", "Yellow", "Red", "Blue"));
		var walls = new List<GameObject> { Live("Wall1"), Live("Wall2") };
		var gate = Obj<DisableObjectsOnTrigger>("Gate", d => d.CollidersToDisable = walls);
		var center = Live("Center");
		var zone = Obj<CameraTargetSetter>("Zone", c => { c.FollowBall = true; c.FollowCamera = true; c.CameraCenter = center; });
		var intro = Obj<DisableAfterIntro>("Intro", d => d.GameObjectsToDisable = new List<GameObject> { Live("Logo") });
		var planets = Obj<PlanetManager>("Planets");
		var view = Obj<CameraSmoothness>("View");
		On(area, laser, light, gate, zone, intro, planets, view, Obj<ApplyForceToVectorGrid>("Pusher", null, V(1, 2)),
			Obj<ApplyLightToVectorGrid>("Lamp", l => { l.LightColor = Color.red; l.LightRadius = 3f; }, V(0, 5)));
		Animator lights = light.GetComponent<Animator>();
		Host.Step();

		// The colour light starts in Green, and the planet manager has registered itself as the
		// instance.
		Assert.Equal(("Green", planets), (lights.CurrentState, PlanetManager.Instance));
		var line = laser.GetComponent<LineRenderer>();
		Assert.Contains(line, BoardStateManager.Instance.NeonPath);
		var points = new Vector3[2];
		Assert.Equal(2, line.GetPositions(points));
		Assert.Equal(new[] { Vector3.zero, V(0, 3) }, points);
		// The neon pulses from opaque white down to half alpha over three seconds, then back up.
		Host.Run(2.95f);
		Assert.InRange(line.startColor.a, 0.5f, 0.52f);
		// At 4.45 s it is partway back up toward opaque.
		Host.Run(1.5f);
		Assert.InRange(line.endColor.a, 0.6f, 0.9f);
		// The lamp registered exactly one grid light with its position, radius and colour. The
		// pusher adds no force while no ball is inside the area.
		Assert.Equal((V(0, 5), 3f, Color.red), (grid.Lights.Single().Position, grid.Lights[0].Radius, grid.Lights[0].Color));
		Assert.Empty(grid.Forces);

		var ball = SceneKit.Ball(Vector3.zero);
		// The ball enters the area, the gate and the camera zone. The centre object also touches
		// the gate, which must not count as a ball.
		foreach (Component c in new Component[] { area, gate, zone }) Host.Trigger(c.gameObject, ball);
		Host.Trigger(gate.gameObject, center);
		Host.Step();
		// While a ball is in the area, the pusher pushes the grid at its own position with the
		// shared ball force.
		Assert.Equal((V(1, 2), GlobalDeclarations.BallGridForce), (grid.Forces.Last().Position, grid.Forces.Last().Force));
		Assert.All(walls, w => Assert.False(w.activeSelf));
		var camera = Camera.main.GetComponent<ProCamera2D>();
		// A zone that follows both ball and camera sets two targets, the ball first and then the
		// centre.
		Assert.Equal(new[] { ball.transform, center.transform }, camera.CameraTargets.Select(t => t.TargetTransform));

		Host.TriggerExit(area.gameObject, ball);
		Host.TriggerExit(gate.gameObject, ball);
		// Forces recorded so far are counted, so the check can prove no more are added once the
		// ball has left.
		int pushes = grid.Forces.Count;
		// During multiball the camera zone is ignored.
		Host.Trigger(zone.gameObject, SceneKit.Ball(Vector3.one));
		// The light is expected to switch to Red, and the zone to ignore the new ball, in base
		// state 2.
		BoardStateManager.Instance.SetBaseState(2);
		CameraSmoothness.FreezeCameraMovement = true;
		// The view is moved off the origin so the check can show frozen camera movement putting it
		// back at zero.
		view.transform.position = Vector3.one;
		GameObject logo = intro.GameObjectsToDisable[0];
		DisableAfterIntro.Instance.DisableObjects();
		Host.Step();
		// After the ball left, no new forces were added, the camera still has its two targets, the
		// light is Red and the view is at the origin.
		Assert.Equal((pushes, 2, "Red", Vector3.zero), (grid.Forces.Count, camera.CameraTargets.Count, lights.CurrentState, view.transform.position));
		// The walls come back once the ball has left the gate.
		Assert.All(walls, w => Assert.True(w.activeSelf));
		// DisableObjects destroys the listed objects, so the logo compares equal to null.
		Assert.True(logo == null);
	}

	[Fact]
	public void MultiballRearmsFlipperVicinities()
	{
		SceneKit.Managers();
		Flipper2d flipper = SceneKit.Flipper(Vector3.zero, false, true);
		GameObject vicinity = flipper.GetComponentInChildren<FlipperVicinity>().gameObject, extra = SceneKit.Make("ExtraLane");
		EnableForMultiball multiball = EnableForMultiball.Instance;
		// The extra lane is registered with the multiball enabler, so it is switched on and off
		// together with the vicinities.
		multiball.GameObjects.Add(extra);
		Host.Step();
		var ball = SceneKit.Ball(Vector3.zero);

		// (BoardTests covers the vicinity itself.) A ball inside when multiball starts no longer counts; a switched-off vicinity comes back.
		Host.Trigger(vicinity, ball);
		vicinity.SetActive(false);
		// Enabling multiball reactivates the switched-off vicinity and turns it on for the
		// flipper.
		multiball.EnableObjects();
		Assert.True(extra.activeSelf && vicinity.activeSelf && flipper.IsVicinityEnabled);
		// A touch that would otherwise trigger the flipper leaves it down, because the ball inside
		// the vicinity no longer counts.
		Host.SetTouches(new Touch { position = new Vector2(100, 100) });
		Host.Step();
		Assert.False(flipper.IsUp());
		multiball.DisableObjects();
		Assert.False(extra.activeSelf);
	}

	[Fact]
	public void WalkersFollowPathsAndSquarePathSteps()
	{
		var points = new[] { Live("A").transform, Live("B", V(2, 0)).transform, Live("C", V(2, 2)).transform };
		GameObject walker = Live("Walker", V(5, 5)), looper = Live("Looper");
		int finished = 0;
		var path = Obj<SimplePointPath>("Path", p => { p.PathPoints = points; p.PathDuration = 1f; p.PathStartDelay = 0.5f; });
		// The looping path drives its own walker from a random start point. It never orients the
		// walker, so the looper keeps a zero rotation.
		var loop = Obj<SimplePointPath>("Loop", p => { p.PathPoints = points; p.PathDuration = 1f; p.Loop = p.StartAtRandomPoint = true; p.PathWalker = looper; });
		On(path, loop);
		IFollowPath follow = path;
		follow.MovementFinishedCallback = () => finished++;
		// The second argument turns the walker to face along the path.
		follow.PutOnPath(walker, true);
		Host.Step();

		// The looping path starts from a rotated point and closes back on it.
		int start = Array.IndexOf(points, loop.PathPoints[0]);
		// The points are rotated to the random start, and the start is appended to close the loop.
		// For example, a start of 1 gives B, C, A, B.
		Assert.Equal(points.Skip(start).Concat(points.Take(start)).Append(points[start]), loop.PathPoints);
		// The 0.5 s start delay keeps the walker at its placed position at 0.4 s.
		Until(0.4f);
		Assert.Equal(V(5, 5), walker.transform.position);
		// Half of the 1 s walk has passed at 1 s. The legs are 2 + 2 units long, so the walker is
		// near B.
		Until(1f);
		Near(V(2, 0), walker.transform.position);
		Assert.Equal(0, finished);
		// Only the walker put on the path with orientToPath turns to face along it.
		Assert.Equal((false, Vector3.zero), (walker.transform.eulerAngles == Vector3.zero, looper.transform.eulerAngles));
		// Each walker's tween carries its own id.
		Assert.Equal((1, 1), (DOTween.Kill(walker.GetInstanceID() + "move", true), DOTween.Kill(looper.GetInstanceID() + "move")));
		Assert.Equal((V(2, 2), 1), (walker.transform.position, finished));

		// The scene is cleared so the square path starts with no leftover objects.
		Host.Reset();
		var corners = new[] { Vector3.zero, V(4, 0), V(4, 4), V(0, 4) }.Select(c => Live("P", c).transform).ToArray();
		IFollowPath square = Obj<SquarePath>("Square", s => { s.PathPoints = corners; s.DelayBetweenMoves = 1.5f; s.PathStartDelay = 0.5f; });
		On((SquarePath)square);
		var enemies = Enumerable.Range(0, 6).Select(i => SceneKit.Add<BaseEnemy>(Live("Enemy" + i, V(9, 9)))).ToArray();
		for (int i = 0; i < 4; i++) square.PutOnPath(enemies[i].gameObject, false);
		Until(0.45f);
		// Each of the four enemies sits on its own corner, so enemies[3] starts at corners[3].
		Assert.Equal(corners[3].position, enemies[3].transform.position);
		Until(1.8f);
		// After the 0.5 s start delay and one move, every enemy has stepped to the next corner.
		for (int i = 0; i < 4; i++) Near(corners[(i + 1) % 4].position, enemies[i].transform.position);

		// A dying enemy's slot is the next start and is refilled; with every slot busy a walker is not placed.
		Hit(enemies[1], SceneKit.Ball(Vector3.zero));
		Vector3 next = square.GetPathInitialPosition();
		square.PutOnPath(enemies[4].gameObject, false);
		square.PutOnPath(enemies[5].gameObject, false);
		Assert.Equal((true, corners[2].position, corners[2].position, V(9, 9)), (enemies[1].Dying(), next, enemies[4].transform.position, enemies[5].transform.position));
		// At 3.3 s, one more 1.5 s step later, the dying enemy is destroyed, and enemies[0] and
		// enemies[4] have each moved one corner on.
		Until(3.3f);
		Assert.True(enemies[1] == null);
		Near(corners[2].position, enemies[0].transform.position);
		Near(corners[3].position, enemies[4].transform.position);
	}

	private class Dart : PlayerProjectile
	{
		public static int Deaths;

		void Start() => _initialPosition = transform.position;

		/// <summary>
		/// Counts every call so the test can prove each projectile dies exactly once, then destroys
		/// the object after the given delay.
		/// </summary>
		protected override IEnumerator<float> _DieIn(float seconds)
		{
			Deaths++;
			Destroy(gameObject, seconds);
			yield break;
		}
	}

	[Fact]
	public void ProjectilesBowAndDieOnArrivalOrLostTarget()
	{
		var target = Live("Target", V(-3, 3));
		var dart = Obj<Dart>("Dart", d => d.EndPosition = V(4, 4));
		var seeker = Obj<Dart>("Seeker", d => { d.FollowTarget = true; d.Target = target; });
		On(dart, seeker);
		// The count is reset after activation but before any frame runs, so only deaths from this
		// test's flight are counted.
		Dart.Deaths = 0;

		Until(0.6f);
		Vector3 mid = dart.transform.position, left = seeker.transform.position;
		// The dart, heading to (4, 4), arcs right of the diagonal (x > y). The seeker, heading to
		// (-3, 3), arcs left of its diagonal (x < -y). Both must clear a 0.3 margin.
		Assert.True(mid.x > mid.y + 0.3f && left.x < -left.y - 0.3f, $"bows right {mid}, left {left}");
		// Losing its target makes the seeker die, while the dart keeps flying.
		UnityEngine.Object.Destroy(target);
		Host.Run(GlobalDeclarations.StarParticleExplosionDuration + 0.05f);
		Assert.True(seeker == null);
		Assert.False(dart == null);
		// The dart reaches its end position by 1.25 s.
		Until(1.25f);
		Near(V(4, 4), dart.transform.position);
		Host.Run(GlobalDeclarations.StarParticleExplosionDuration + 0.05f);
		// Each dies once, however many physics steps pass before it is gone.
		Assert.Equal((true, 2), (dart == null, Dart.Deaths));
	}

	[Fact]
	public void WormPaceAndPitchFollowPiecesAndHitsPlayDamage()
	{
		// The music starts on a calm clip so the switch to battle music can be seen.
		On(Obj<GameplayMusicManager>("GameplayMusic", g => g.GetComponent<AudioSource>().clip = new AudioClip { name = "calm" }));
		PinballCadetMissionManager.CurrentTargetsLevel = 2;
		var worm = UnityEngine.Object.Instantiate(SceneKit.WormPrefab());
		var boss = worm.transform.Find("BossController").GetComponent<PiecedEnemyController>();
		DeformablePiece[] pieces = boss.EnemyPieces;
		// Head life is set to 2 so the test can check that a hit leaves it unchanged.
		pieces[0].Life = 2;
		boss.EnemyAudio.clip = new AudioClip { name = "hum" };
		// The mover walks the boss toward (9, 0) and is wired in as the boss's path controller.
		SectionedMovementPath mover = boss.PathController = SceneKit.Add<SectionedMovementPath>(worm, m => { m.Walker = boss.transform; m.PathPoints = new[] { Live("End", V(9, 0)).transform }; });
		Animator head = pieces[0].GetComponent<Animator>();
		AudioSource music = GameplayMusicManager.Instance.GetComponent<AudioSource>(), hum = boss.EnemyAudio;
		Host.Step();
		Host.Step();
		// Two frames after the worm appears, gameplay music has changed to the battle clip at half
		// volume.
		Assert.Equal(("battle", 0.5f, true), (music.clip.name.ToLower(), music.volume, music.isPlaying));
		// Level 2 has removed piece 3. The speed multiplier starts at 1, and the hum waits for the
		// health bar to fill.
		Assert.Equal((true, 1f, false), (pieces[3] == null, mover.SpeedMultiplier, hum.isPlaying));

		// Its health bar fills for a second; the piece removed at level 2 does not count as destroyed.
		Host.Run(1f);
		Assert.Equal((1f, 1f, 1f, true), (mover.SpeedMultiplier, music.pitch, hum.pitch, hum.isPlaying));

		var ball = SceneKit.Ball(Vector3.zero);
		Hit(pieces[0], ball);
		Hit(pieces[1], ball);
		Host.Step();
		Host.Step();
		// Two hits drop the speed multiplier to 0.9 and raise the music pitch to 1.05. The head
		// plays HeadDamage.
		Assert.Equal((0.9f, 1.05f, "HeadDamage", 2), (mover.SpeedMultiplier, music.pitch, head.CurrentState, pieces[0].Life));
		float x = boss.transform.position.x;
		Host.Run(0.5f);
		// At a multiplier of 0.9 the boss covers 0.9 × 0.5 = 0.45 units of x in half a second.
		Assert.Equal(0.45f, boss.transform.position.x - x, 2);
	}
}
