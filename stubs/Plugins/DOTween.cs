// Stand-in for the DOTween plug-in (DG.Tweening): tweens advanced by the host frame loop through DOTween.HostUpdate
// (scaled time, or unscaled with SetUpdate(true)). Shortcut return types are simplified to Tweener (real: TweenerCore<…>).
// How far it goes: start values are read on a tween's first update; a tween made during a frame first
// moves on the next HostUpdate. Eases are the standard Penner curves (no overshoot/amplitude/period options); the
// default ease is OutQuad as in DOTween, Sequences default to Linear. Loops: Restart and Yoyo only. DOPath moves along
// straight segments from the current position through the points at constant speed (CatmullRom is not curved);
// SetLookAt turns the transform's forward toward the motion (FromToRotation). DOPunchScale is a decaying sine. Safe
// mode as in DOTween: a tween whose target Object was destroyed is killed silently, and an exception in a tween's
// update or callback is logged (Debug.LogWarning) and kills it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
	}

	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween
	{
		public object target;
		public object id;
		internal float duration;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onUpdate, onComplete;
		internal bool active = true, playing = true, started, completed;
		internal float position;
		internal int curLoop;
		internal Sequence parent;

		internal abstract void Begin();
		internal abstract void Render(float t);
		internal virtual void NewLoop() { }

		internal float Total => duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops;
		internal float FiniteTotal => duration <= 0f ? 0f : duration * Math.Max(1, loops);

		internal bool TargetGone() => target is UnityEngine.Object o && o == null;

		internal void Startup()
		{
			started = true;
			Begin();
		}

		internal void Advance(float dt)
		{
			if (!playing) return;
			if (!started) Startup();
			SetPosition(position + dt);
		}

		internal void SetPosition(float pos)
		{
			float total = Total;
			position = Math.Max(0f, Math.Min(pos, total));
			bool done = position >= total;
			int loop;
			float frac;
			if (duration <= 0f) { loop = 0; frac = 1f; }
			else if (done) { loop = loops - 1; frac = 1f; }
			else { loop = (int)(position / duration); frac = (position - loop * duration) / duration; }
			if (loop != curLoop) { curLoop = loop; NewLoop(); }
			if (loopType == LoopType.Yoyo && loop % 2 == 1) frac = 1f - frac;
			Render(DOTween.Eval(ease, frac));
			onUpdate?.Invoke();
			if (done && !completed)
			{
				completed = true;
				onComplete?.Invoke();
				if (parent == null) Kill();
			}
		}

		internal void Kill()
		{
			if (!active) return;
			active = false;
			DOTween.running.Remove(this);
			if (this is Sequence s) s.KillChildren();
		}

		internal void Complete()
		{
			if (!active || completed) return;
			if (!started) Startup();
			if (loops < 0) loops = curLoop + 1;
			SetPosition(Total);
		}
	}

	public abstract class Tweener : Tween { }

	internal sealed class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T endValue;
		T from, to;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
		}

		internal override void Begin()
		{
			from = getter();
			to = endValue;
		}

		internal override void Render(float t) => setter(lerp(from, to, t));
	}

	internal sealed class PathTweener : Tweener
	{
		readonly Transform tr;
		readonly Vector3[] waypoints;
		Vector3[] points;
		float[] lengths;
		float length;
		internal float lookAhead = -1f;

		internal PathTweener(Transform tr, Vector3[] waypoints, float duration) { this.tr = tr; this.waypoints = waypoints; this.duration = duration; }

		internal override void Begin()
		{
			points = new Vector3[waypoints.Length + 1];
			points[0] = tr.position;
			Array.Copy(waypoints, 0, points, 1, waypoints.Length);
			lengths = new float[points.Length];
			for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			length = lengths[lengths.Length - 1];
		}

		Vector3 PointAt(float t)
		{
			float d = Mathf.Clamp01(t) * length;
			for (int i = 1; i < points.Length; i++)
			{
				if (d <= lengths[i] || i == points.Length - 1)
				{
					float seg = lengths[i] - lengths[i - 1];
					return seg <= 0f ? points[i] : Vector3.Lerp(points[i - 1], points[i], (d - lengths[i - 1]) / seg);
				}
			}
			return points[0];
		}

		internal override void Render(float t)
		{
			Vector3 p = PointAt(t);
			tr.position = p;
			if (lookAhead < 0f) return;
			Vector3 dir = t + lookAhead <= 1f ? PointAt(t + lookAhead) - p : p - PointAt(t - lookAhead);
			if (dir.sqrMagnitude > 1e-10f) tr.rotation = Quaternion.FromToRotation(Vector3.forward, dir);
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item { public float at; public Tween tween; }
		readonly List<Item> items = new List<Item>();

		internal Sequence() { ease = Ease.Linear; }

		internal void Add(Tween t)
		{
			float at = duration;
			DOTween.running.Remove(t);
			t.parent = this;
			duration = at + t.FiniteTotal;
			items.Add(new Item { at = at, tween = t });
		}

		internal override void Begin() { }

		internal override void NewLoop()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				Item it = items[i];
				if (it.tween.started && !it.tween.TargetGone()) { it.tween.completed = false; it.tween.curLoop = 0; it.tween.SetPosition(0f); }
			}
		}

		internal override void Render(float t)
		{
			float now = t * duration;
			foreach (Item it in items)
			{
				Tween tw = it.tween;
				float local = now - it.at;
				if ((local < 0f && !tw.started) || (tw.completed && local >= tw.Total) || tw.TargetGone()) continue;
				if (!tw.started) tw.Startup();
				tw.SetPosition(local);
			}
		}

		internal void KillChildren()
		{
			foreach (Item it in items) it.tween.Kill();
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();

		internal static void HostUpdate(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in running.ToArray())
			{
				if (!t.active) continue;
				if (t.TargetGone()) { t.active = false; running.Remove(t); continue; }
				try { t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime); }
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: a tween was killed after an exception: " + e);
					t.active = false;
					running.Remove(t);
				}
			}
		}

		internal static void HostReset() => running.Clear();

		internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
			=> Add(new ValueTweener<T>(getter, setter, endValue, duration, lerp), target);

		internal static T Add<T>(T t, object target) where T : Tween
		{
			t.target = target;
			running.Add(t);
			return t;
		}

		internal static float LerpF(float a, float b, float t) => a + (b - a) * t;
		internal static Vector2 LerpV2(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
		internal static Vector3 LerpV3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		internal static Color LerpC(Color a, Color b, float t) => new Color(LerpF(a.r, b.r, t), LerpF(a.g, b.g, t), LerpF(a.b, b.b, t), LerpF(a.a, b.a, t));

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
			=> Make(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
			=> Make(null, getter, setter, endValue, duration, LerpF);
		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
			=> Make(null, getter, setter, endValue, duration, LerpV2);
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
			=> Make(null, getter, setter, endValue, duration, LerpV3);
		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
			=> Make(null, getter, setter, endValue, duration, LerpC);

		public static Sequence Sequence() => Add(new Sequence(), null);

		static int ForEach(object targetOrId, Action<Tween> action)
		{
			int n = 0;
			foreach (Tween t in running.ToArray())
			{
				if (!t.active) continue;
				if (targetOrId == null || ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)) { action(t); n++; }
			}
			return n;
		}

		/// <summary>Kills the tweens whose target or id is targetOrId (completing them first when complete is true).</summary>
		public static int Kill(object targetOrId, bool complete = false) => targetOrId == null ? 0 : ForEach(targetOrId, t => t.Kill(complete));
		public static int KillAll(bool complete = false) => ForEach(null, t => t.Kill(complete));
		public static int Pause(object targetOrId) => targetOrId == null ? 0 : ForEach(targetOrId, t => t.playing = false);
		public static int Play(object targetOrId) => targetOrId == null ? 0 : ForEach(targetOrId, t => t.playing = true);

		internal static float Eval(Ease e, float t)
		{
			const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
			const float pi = Mathf.PI;
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (e)
			{
				case Ease.InSine: return 1f - Mathf.Cos(t * pi / 2f);
				case Ease.OutSine: return Mathf.Sin(t * pi / 2f);
				case Ease.InOutSine: return -(Mathf.Cos(pi * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2f - t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
				case Ease.InElastic: return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * pi / 3f));
				case Ease.OutElastic: return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * pi / 3f)) + 1f;
				case Ease.InOutElastic:
					return t < 0.5f
						? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * pi / 4.5f))) / 2f
						: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * pi / 4.5f)) / 2f + 1f;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
				case Ease.InOutBack:
					return t < 0.5f
						? Mathf.Pow(2f * t, 2f) * ((c2 + 1f) * 2f * t - c2) / 2f
						: (Mathf.Pow(2f * t - 2f, 2f) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
				default: return t;
			}
		}

		static float OutBounce(float t)
		{
			const float n1 = 7.5625f, d1 = 2.75f;
			if (t < 1f / d1) return n1 * t * t;
			if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
			if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
			t -= 2.625f / d1;
			return n1 * t * t + 0.984375f;
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
		public static int DOPause(this Component target) => DOTween.Pause(target);
		public static int DOPlay(this Component target) => DOTween.Play(target);

		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.LerpV3);

		/// <summary>
		/// snapping is ignored in this stub, here and in DOLocalMove, unlike DOTween, which rounds
		/// the moved values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
			=> DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.LerpV3);
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
			=> DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.LerpV3);

		// Fast turns each Euler angle the short way round; FastBeyond360 interpolates the angles as given.
		static Func<Vector3, Vector3, float, Vector3> RotLerp(RotateMode mode)
		{
			if (mode == RotateMode.FastBeyond360) return DOTween.LerpV3;
			return (a, b, t) => a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) * t;
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, RotLerp(mode));
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, RotLerp(mode));

		/// <summary>
		/// pathMode, resolution and gizmoColor are ignored in this stub, unlike DOTween, which uses
		/// resolution to subdivide curved paths, pathMode to orient a look-at and gizmoColor to
		/// draw the path in the editor.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
			=> DOTween.Add(new PathTweener(target, path, duration), target);

		// Oscillates around the start scale and ends on it; negative swings are scaled by elasticity.
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			float waves = Math.Max(1, vibrato);
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, punch, duration, (start, p, t) =>
			{
				float s = Mathf.Sin(t * Mathf.PI * waves) * (1f - t);
				return start + p * (s < 0f ? s * elasticity : s);
			}).SetEase(Ease.Linear);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
			=> DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.LerpC);
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
			=> DOTween.Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.LerpF);

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
			=> DOTween.Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, DOTween.LerpF);

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
			=> DOTween.Make(target, () => target.volume, v => target.volume = v, Mathf.Clamp01(endValue), duration, DOTween.LerpF);
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOColor(this Image target, Color endValue, float duration)
			=> DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.LerpC);
		public static Tweener DOFade(this Image target, float endValue, float duration)
			=> DOTween.Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.LerpF);
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
			=> DOTween.Make(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration, DOTween.LerpF);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

		/// <summary>Only DOPath tweens look ahead; on other tweens this does nothing.</summary>
		public static Tweener SetLookAt(this Tweener t, float lookAhead)
		{
			if (t is PathTweener p) p.lookAhead = lookAhead;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
	}

	public static class TweenExtensions
	{
		/// <summary>Jumps to the given time (loops included); the tween stays paused unless andPlay is true.</summary>
		public static void Goto(this Tween t, float to, bool andPlay = false)
		{
			if (!t.active) return;
			if (!t.started) t.Startup();
			t.playing = andPlay;
			t.SetPosition(to);
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.active) return;
			if (complete) t.Complete();
			t.Kill();
		}

		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

		public static bool IsPlaying(this Tween t) => t.active && t.playing && !t.completed;
		public static bool IsActive(this Tween t) => t.active;
		public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.Total : t.duration;
	}
}
