// Small replacement for DOTween (DG.Tweening), written from the calls the scripts make: tweens move their value over
// the engine stand-in's frames, end exactly on the end value and call OnComplete once. As in Unity, a behaviour on an
// object of its own ticks them; as DOTween's safe mode does, an error in a callback is logged and the tween goes on.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease { OutQuad, OutBack }

	public enum LoopType { Restart, Yoyo }

	public class Tween
	{
		internal object target;
		internal bool unscaled, killed, begun;
		internal float delay, duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal Action begin;
		internal Action<float> apply;
		TweenCallback onComplete;

		public Tween SetUpdate (bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public Tween SetDelay (float delay) { this.delay = delay; return this; }
		public Tween SetEase (Ease ease) { this.ease = ease; return this; }
		public Tween SetLoops (int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public Tween OnComplete (TweenCallback action) { onComplete = action; return this; }

		// Moves the tween on by dt seconds; marks it killed once all its loops are done.
		internal void Update (float dt)
		{
			if (delay > 0) {
				delay -= dt;
				if (delay > 0)
					return;
				dt = -delay;
			}
			if (!begun) {
				begun = true;
				if (begin != null)
					begin ();
			}
			elapsed += dt;
			bool done = loops >= 0 && elapsed >= duration * loops;
			int loop = done ? loops - 1 : duration > 0 ? (int)(elapsed / duration) : 0;
			float t = done || duration <= 0 ? 1 : elapsed / duration - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				t = 1 - t;
			if (apply != null)
				apply (t == 1 ? 1 : t == 0 ? 0 : Evaluate (t));
			if (done) {
				killed = true;
				if (onComplete != null)
					try {
						onComplete ();
					} catch (Exception e) {
						Debug.Log ("DOTween: an error inside a tween callback was taken care of: " + e.Message);
					}
			}
		}

		float Evaluate (float t)
		{
			if (ease == Ease.OutBack) {
				const float s = 1.70158f;
				t -= 1;
				return t * t * ((s + 1) * t + s) + 1;
			}
			return -t * (t - 2);
		}
	}

	public static class DOTween
	{
		// A tween from the value the getter gives when the tween starts to endValue.
		internal static Tween To<T> (Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target)
		{
			T start = endValue;
			Tween tween = new Tween { target = target, duration = duration };
			tween.begin = () => start = getter ();
			tween.apply = t => setter (t == 1 ? endValue : lerp (start, endValue, t));
			DOTweenComponent.Add (tween);
			return tween;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall (float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tween tween = new Tween { duration = delay, unscaled = ignoreTimeScale };
			tween.OnComplete (callback);
			DOTweenComponent.Add (tween);
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped (a, b, t); }
		static float Lerp (float a, float b, float t) { return a + (b - a) * t; }

		public static Tween DOMove (this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To (() => target.position, v => target.position = v, endValue, duration, Lerp, target);
		}

		public static Tween DOLocalMoveY (this Transform target, float endValue, float duration)
		{
			return DOTween.To (() => target.localPosition.y, y => target.localPosition = new Vector3 (target.localPosition.x, y, target.localPosition.z),
				endValue, duration, Lerp, target);
		}

		public static Tween DOScale (this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To (() => target.localScale, v => target.localScale = v, endValue, duration, Lerp, target);
		}

		// Shakes the scale about its start, vibrato times, dying away to the start value (the shake is regular: no randomness).
		public static Tween DOShakeScale (this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
		{
			Vector3 start = Vector3.zero;
			Tween tween = new Tween { target = target, duration = duration };
			tween.begin = () => start = target.localScale;
			tween.apply = t => target.localScale = start + Vector3.one * (strength * (1 - t) * (float)Math.Sin (t * vibrato * Math.PI));
			DOTweenComponent.Add (tween);
			return tween;
		}

		public static Tween DOFillAmount (this Image target, float endValue, float duration)
		{
			return DOTween.To (() => target.fillAmount, v => target.fillAmount = v, endValue, duration, Lerp, target);
		}

		// Stops the tweens of the target where they are.
		public static int DOKill (this Component target, bool complete = false)
		{
			return DOTweenComponent.Kill (target);
		}
	}
}

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		readonly List<Tween> tweens = new List<Tween> ();

		internal static void Add (Tween tween)
		{
			if (!instance) {
				GameObject go = new GameObject ("[DOTween]");
				instance = go.AddComponent<DOTweenComponent> ();
				DontDestroyOnLoad (go);
			}
			instance.tweens.Add (tween);
		}

		internal static int Kill (object target)
		{
			List<Tween> tweens = instance ? instance.tweens : new List<Tween> ();
			int count = 0;
			foreach (Tween tween in tweens)
				if (!tween.killed && tween.target == target) {
					tween.killed = true;
					count++;
				}
			return count;
		}

		void Update ()
		{
			foreach (Tween tween in tweens.ToArray ())
				if (!tween.killed)
					tween.Update (tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			tweens.RemoveAll (t => t.killed);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// DOTween's options for tweens that take none: every tween of this replacement is of that kind.
	public struct NoOptions { }
}
