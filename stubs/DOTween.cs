// Stand-in for the DOTween library (DG.Tweening): tweens that move values on the engine's simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// This stub has only four eases; DOTween has many more.
	/// </summary>
	public enum Ease { OutQuad, Linear, InBack, OutElastic }

	public class Tween {
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal int loops = 1, played;
		internal Ease ease = Ease.OutQuad;
		internal Action begin;
		internal Action<float> apply;
		internal TweenCallback onComplete;
		internal bool started, done, killed;

		/// <summary>Moves the tween on by dt seconds; true once it has ended, or was killed with its target.</summary>
		internal virtual bool Step(float dt) {
			if (done) {
				return true;
			}
			if (!ReferenceEquals(target, null) && !target) {
				return done = killed = true;
			}
			Begin();
			elapsed += dt;
			float k = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
			apply(Evaluate(k));
			if (k < 1) {
				return false;
			}
			if (loops < 0 || ++played < loops) {
				elapsed = 0;
				return false;
			}
			Finish();
			return true;
		}

		void Begin() {
			if (!started) {
				started = true;
				begin();
			}
		}

		internal void Finish() {
			done = true;
			onComplete?.Invoke();
		}

		/// <summary>Jumps to the end and calls OnComplete.</summary>
		public virtual void Complete() {
			if (!done) {
				Begin();
				apply(1);
				Finish();
			}
		}

		float Evaluate(float k) {
			switch (ease) {
			case Ease.Linear:
				return k;
			case Ease.InBack:
				return k * k * (2.70158f * k - 1.70158f);
			case Ease.OutElastic:
				return k <= 0 || k >= 1 ? k : (float)(Math.Pow(2, -10 * k) * Math.Sin((k * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			default:
				return 1 - (1 - k) * (1 - k);
			}
		}
	}

	public class Tweener : Tween {
	}

	/// <summary>Plays its tweens one after another.</summary>
	public class Sequence : Tween {
		readonly List<Tween> items = new List<Tween>();
		int index;

		public Sequence Append(Tween t) {
			TweenManager.tweens.Remove(t);
			items.Add(t);
			return this;
		}

		internal override bool Step(float dt) {
			// Time left over when an item ends is dropped, because the next item gets 0 s this
			// frame. DOTween instead places each item by the sequence's elapsed time.
			for (; !done && index < items.Count; index++, dt = 0) {
				if (!items[index].Step(dt)) {
					return false;
				}
				if (items[index].killed) {
					return done = killed = true;
				}
			}
			if (!done) {
				Finish();
			}
			return true;
		}

		public override void Complete() {
			for (; !done && index < items.Count; index++) {
				items[index].Complete();
			}
			if (!done) {
				Finish();
			}
		}
	}

	public static class DOTween {
		public static Sequence Sequence() {
			var s = new Sequence();
			TweenManager.tweens.Add(s);
			return s;
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween {
			t.loops = loops;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove(this Transform t, Vector3 end, float duration) {
			Vector3 from = default;
			return TweenManager.Add(t, duration, () => from = t.position, k => t.position = Vector3.LerpUnclamped(from, end, k));
		}

		public static Tweener DOMoveY(this Transform t, float end, float duration) {
			float from = 0;
			return TweenManager.Add(t, duration, () => from = t.position.y, k => {
				Vector3 p = t.position;
				p.y = from + (end - from) * k;
				t.position = p;
			});
		}

		public static Tweener DOLocalMoveX(this Transform t, float end, float duration) {
			float from = 0;
			return TweenManager.Add(t, duration, () => from = t.localPosition.x, k => t.localPosition.x = from + (end - from) * k);
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration) {
			Vector3 from = default;
			return TweenManager.Add(t, duration, () => from = t.localScale, k => t.localScale = Vector3.LerpUnclamped(from, end, k));
		}

		public static Tweener DOColor(this Graphic g, Color end, float duration) {
			Color from = default;
			return TweenManager.Add(g, duration, () => from = g.color, k => g.color = Color.LerpUnclamped(from, end, k));
		}

		public static Tweener DOFade(this Graphic g, float end, float duration) {
			float from = 0;
			return TweenManager.Add(g, duration, () => from = g.color.a, k => g.color.a = from + (end - from) * k);
		}
	}
}

namespace DG.Tweening.Core {
	/// <summary>The running tweens; the engine moves them on each frame by its scaled time.</summary>
	internal static class TweenManager {
		internal static readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply) {
			var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
			tweens.Add(t);
			return t;
		}

		internal static void Update(float dt) {
			foreach (Tween t in tweens.ToArray()) {
				if (t.Step(dt)) {
					tweens.Remove(t);
				}
			}
		}
	}
}

// The scripts name these namespaces; nothing in them is called.
namespace DG.Tweening.Plugins {
	internal static class Namespace {
	}
}

namespace DG.Tweening.Plugins.Options {
	internal static class Namespace {
	}
}
