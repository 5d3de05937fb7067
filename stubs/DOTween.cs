// Stand-in for the DOTween plug-in (namespace DG.Tweening): the shortcuts and chain settings the game uses, as tweens that really run over time; written for this project, not the real library.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only these eases exist in this stub. DOTween's Ease also has others, such as OutBounce or
	/// InOutBack, which won't compile here. Unset, like any value Evaluate doesn't list, falls back
	/// to OutQuad.
	/// </summary>
	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InExpo, OutExpo, InBack, OutBack }

	public enum LoopType { Restart, Yoyo }

	// A tween. It registers itself with DOTween when made and is updated there once a frame, in creation
	// order, until it finishes or is killed.
	public abstract class Tween
	{
		internal readonly bool independent = DOTween.defaultTimeScaleIndependent; // read at creation
		internal float delay, delayElapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool done;      // finished or killed
		internal bool nested;    // appended to a Sequence, which updates it
		internal float overflow; // time past the end, passed on to the next tween of a Sequence

		internal Tween() { DOTween.Register(this); }

		// Advances the tween by dt seconds; true once it is over.
		internal abstract bool Update(float dt);

		internal virtual void DoKill() { done = true; }

		// Consumes the delay; false while it is still running.
		internal bool PassDelay(ref float dt)
		{
			if (delayElapsed >= delay) return true;
			delayElapsed += dt;
			if (delayElapsed < delay) return false;
			dt = delayElapsed - delay;
			return true;
		}

		internal void Finish()
		{
			done = true;
			if (onComplete == null) return;
			try { onComplete(); }
			catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
		}
	}

	// A tween of one value (a float is kept in x) of one target object.
	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly Func<Vector3> get;
		readonly Action<Vector3> set;
		readonly float duration;
		Vector3 start, end;
		float elapsed;
		bool started, isFrom;

		internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.end = end;
			this.duration = duration;
		}

		// From(): jump to the given value now and tween back to the current one.
		internal void MakeFrom()
		{
			if (target == null) return;
			Vector3 now = get();
			start = end;
			end = now;
			isFrom = true;
			set(start);
		}

		internal override bool Update(float dt)
		{
			if (done) return true;
			if (target == null) { done = true; return true; } // target destroyed: end silently
			if (!PassDelay(ref dt)) return false;
			if (!started) {
				started = true;
				if (!isFrom) start = get();
			}
			elapsed += dt;
			if (duration <= 0 || (loops >= 0 && elapsed >= duration * loops)) {
				overflow = duration <= 0 ? dt : elapsed - duration * loops;
				Apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
				Finish();
				return true;
			}
			int cycle = (int)(elapsed / duration);
			float t = elapsed / duration - cycle;
			if (loopType == LoopType.Yoyo && cycle % 2 == 1) t = 1f - t;
			Apply(t);
			return false;
		}

		void Apply(float t)
		{
			set(start + (end - start) * EaseMath.Evaluate(ease, t));
		}
	}

	// Plays its appended tweens one after another.
	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int index;

		internal Sequence() { }

		public Sequence Append(Tween t)
		{
			if (t == null) return this;
			t.nested = true;
			items.Add(t);
			return this;
		}

		internal override bool Update(float dt)
		{
			if (done) return true;
			if (!PassDelay(ref dt)) return false;
			while (index < items.Count) {
				Tween t = items[index];
				if (!t.Update(dt)) return false;
				dt = t.overflow;
				index++;
			}
			overflow = dt;
			Finish();
			return true;
		}

		internal override void DoKill()
		{
			done = true;
			foreach (Tween t in items) t.DoKill();
		}
	}

	// The static API, the shortcut extensions (endValue, duration) and the chain settings.
	public static class DOTween
	{
		public static bool defaultTimeScaleIndependent;

		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// Does nothing in this stub, and tweens run without it. In DOTween, Init sets up the
		/// library and its settings.
		/// </summary>
		public static void Init() { }

		public static Sequence Sequence() { return new Sequence(); }

		public static void KillAll()
		{
			foreach (Tween t in tweens) t.DoKill();
			tweens.Clear();
		}

		internal static void Register(Tween t) { tweens.Add(t); }

		// Called by the engine once a frame.
		internal static void Tick(float dt, float unscaledDt)
		{
			foreach (Tween t in tweens.ToArray()) {
				if (!t.done && !t.nested) t.Update(t.independent ? unscaledDt : dt);
			}
			tweens.RemoveAll(t => t.done || t.nested);
		}

		static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
		{
			return new Tweener(target, () => new Vector3(get(), 0f, 0f), v => set(v.x), new Vector3(end, 0f, 0f), duration);
		}

		static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return new Tweener(target, get, set, end, duration);
		}

		// ---- Shortcuts
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return Float(target, () => target.volume, v => target.volume = v, endValue, duration);
		}

		/// <summary>
		/// snapping is ignored here and in the move shortcuts below. In DOTween, passing true
		/// rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
		{
			return Float(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
		}

		// ---- Chain settings
		public static T From<T>(this T t) where T : Tweener
		{
			t.MakeFrom();
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// Safe on null and on finished tweens.
		public static void Kill(this Tween t)
		{
			// There is no complete argument in this stub. DOTween's Kill(true) also jumps the
			// tween to its end and fires OnComplete.
			if (t != null) t.DoKill();
		}
	}

	// Ease curves on 0..1, shared with the iTween stand-in.
	internal static class EaseMath
	{
		const float S = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease) {
				case Ease.Linear: return t;
				case Ease.InQuad: return InQuad(t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InExpo: return InExpo(t);
				case Ease.OutExpo: return OutExpo(t);
				case Ease.InBack: return t * t * ((S + 1f) * t - S);
				case Ease.OutBack: return OutBack(t);
				default: return OutQuad(t);
			}
		}

		internal static float InQuad(float t) { return t * t; }
		internal static float OutQuad(float t) { return t * (2f - t); }
		internal static float OutQuart(float t) { float u = 1f - t; return 1f - u * u * u * u; }
		internal static float InExpo(float t) { return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f)); }
		internal static float OutExpo(float t) { return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t); }
		internal static float OutBack(float t) { t -= 1f; return t * t * ((S + 1f) * t + S) + 1f; }

		internal static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
