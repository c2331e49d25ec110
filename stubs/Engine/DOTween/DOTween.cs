// Stand-in for the DOTween plug-in (DG.Tweening): tweens advanced by Engine.Step over their duration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class Tween {
		internal UnityEngine.Object mTarget;
		internal float mDuration, mTime;
		internal Action<float> mApply;
		internal TweenCallback mOnComplete;
	}

	public class Tweener : Tween {}

	public static class DOTween {
		internal static List<Tween> sAll = new List<Tween>();

		static Tweener Make(UnityEngine.Object target, float duration, Action<float> apply) {
			var t = new Tweener { mTarget = target, mDuration = duration, mApply = apply };
			sAll.Add(t);
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.mOnComplete = action;
			return t;
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) {
			// Start values here are read when the tween is made; DOTween reads them when the tween
			// starts on its next update, so changes made in between are lost in this stub.
			var s = t.localScale;
			return Make(t, duration, p => t.localScale = Vector3.Lerp(s, endValue, p));
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) {
			var s = t.position;
			return Make(t, duration, p => t.position = Vector3.Lerp(s, endValue, p));
		}

		// Swings along direction with decaying amplitude and ends back at the start value.
		public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1) {
			var s = getter();
			return Make(null, duration, p => {
				float k = (float)Math.Sin(p * vibrato * Math.PI);
				setter(s + direction * ((k < 0 ? k * elasticity : k) * (1 - p)));
			});
		}

		internal static void Tick(float dt) {
			foreach (var t in sAll.ToArray()) {
				if ((object)t.mTarget != null && !t.mTarget) { sAll.Remove(t); continue; }
				t.mTime += dt;
				float p = t.mDuration > 0 ? Math.Min(1, t.mTime / t.mDuration) : 1;
				t.mApply(p);
				if (p >= 1) {
					sAll.Remove(t);
					t.mOnComplete?.Invoke();
				}
			}
		}
	}
}
