// Stand-in for the DOTween plug-in (not its code): the tween calls the game makes. Tweens advance
// each frame from a component of their own (scaled time, or unscaled with SetUpdate(true)) and stop
// on DOKill or when their target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuad }
	public enum PathType { Linear }
	public enum PathMode { Full3D }

	public delegate void TweenCallback();

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal bool unscaled, begun;
		internal Ease ease = Ease.OutQuad;
		internal Action begin;
		internal Action<float> apply;
		internal TweenCallback onComplete, onUpdate;
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
	}

	public class DOTween : MonoBehaviour
	{
		static DOTween runner;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static Tweener add(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTween>();
				tweens.Clear();
			}
			Tweener t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
			tweens.Add(t);
			return t;
		}

		internal static int kill(UnityEngine.Object target)
		{
			return tweens.RemoveAll(t => ReferenceEquals(t.target, target));
		}

		static float eased(Ease ease, float t)
		{
			return ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
		}

		void Update()
		{
			foreach (Tween t in tweens.ToList())
			{
				if (!tweens.Contains(t)) continue;
				if (t.target == null) { tweens.Remove(t); continue; }
				if (!t.begun) { t.begun = true; t.begin?.Invoke(); }
				t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				float p = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
				t.apply(eased(t.ease, p));
				t.onUpdate?.Invoke();
				if (p >= 1f && tweens.Remove(t)) t.onComplete?.Invoke();
			}
		}
	}

	public static class ShortcutExtensions
	{
		static float lerp(float a, float b, float t) { return a + (b - a) * t; }
		static float snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

		/// <summary>
		/// The z coordinate is never rounded when snapping is on, whereas DOTween's snapping rounds
		/// every axis of a Vector3 to whole numbers.
		/// </summary>
		static Tweener moveLocal(Transform t, float duration, bool snapping, Func<Vector3, Vector3> end)
		{
			Vector3 from = Vector3.zero, to = Vector3.zero;
			return DOTween.add(t, duration, () => { from = t.localPosition; to = end(from); }, p =>
				t.localPosition = new Vector3(snap(lerp(from.x, to.x, p), snapping), snap(lerp(from.y, to.y, p), snapping), lerp(from.z, to.z, p)));
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return moveLocal(t, duration, snapping, from => new Vector3(endValue, from.y, from.z));
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return moveLocal(t, duration, snapping, from => new Vector3(from.x, endValue, from.z));
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return moveLocal(t, duration, snapping, from => endValue);
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			float from = 0;
			return DOTween.add(t, duration, () => from = t.position.y, p =>
			{
				Vector3 pos = t.position;
				t.position = new Vector3(pos.x, snap(lerp(from, endValue, p), snapping), pos.z);
			});
		}

		// Runs along the points at an even pace per leg, from where the target stands.
		public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			List<Vector3> points = new List<Vector3>();
			return DOTween.add(t, duration, () => { points.Add(t.localPosition); points.AddRange(path); }, p =>
			{
				if (points.Count < 2) return;
				float at = p * (points.Count - 1);
				int i = Math.Min((int)at, points.Count - 2);
				t.localPosition = points[i] + (points[i + 1] - points[i]) * (at - i);
			});
		}

		public static Tweener DOFillAmount(this Image image, float endValue, float duration)
		{
			float from = 0;
			return DOTween.add(image, duration, () => from = image.fillAmount, p => image.fillAmount = lerp(from, endValue, p));
		}

		/// <summary>
		/// The snapping argument is ignored here, while DOTween rounds the jumped position to whole
		/// numbers when it is true.
		/// </summary>
		public static Tweener DOJump(this Rigidbody2D body, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector2 from = Vector2.zero;
			return DOTween.add(body, duration, () => from = body.position, p =>
			{
				float hop = jumpPower * (float)Math.Abs(Math.Sin(Math.PI * p * Math.Max(numJumps, 1)));
				body.position = new Vector2(lerp(from.x, endValue.x, p), lerp(from.y, endValue.y, p) + hop);
				body.velocity = Vector2.zero;
			});
		}

		/// <summary>
		/// The complete argument is ignored, so tweens are always dropped where they stand with no
		/// OnComplete; DOTween with complete true first sends them to their end values and fires
		/// OnComplete.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.kill(target); }
	}
}
