// Replacement for DOTween: tweens that really run each frame of the Unity stand-in, from their start value to their end value, with ease, delay, loops and sequences.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		InQuad,
		OutQuad,
		OutCubic,
		OutElastic,
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
	}

	public enum LogBehaviour
	{
		ErrorsOnly,
	}

	public abstract class Tween
	{
		internal object id;
		internal float delay;
		internal float elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isRelative;
		internal bool started;
		internal bool killed;
		internal Ease easeType = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal Tween()
		{
			DOTween.running.Add(this);
		}

		internal abstract float duration { get; }

		internal abstract void Startup();

		/// <summary>
		/// Sets the tweened value at t, from 0 (start) to 1 (end) of one loop.
		/// </summary>
		internal abstract void Apply(float t);

		internal float fullDuration { get { return delay + (loops < 0 ? float.PositiveInfinity : duration * loops); } }

		/// <summary>
		/// Moves to a time counted after the delay, across the loops; true once the last loop is done.
		/// The start value is read when the tween first starts.
		/// </summary>
		internal bool Goto(float time)
		{
			if (time < 0f)
			{
				if (!started)
				{
					return false;
				}
				time = 0f;
			}
			if (!started)
			{
				started = true;
				Startup();
			}
			bool ended = loops >= 0 && time >= duration * loops;
			if (ended)
			{
				time = duration * loops;
			}
			int loop = duration > 0f ? (int)(time / duration) : 0;
			float position = time - loop * duration;
			if (ended && loop > 0 && position <= 0f)
			{
				loop--;
				position = duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				position = duration - position;
			}
			Apply(duration > 0f ? position / duration : 1f);
			return ended;
		}

		internal static float Eased(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InQuad:
					return t * t;
				case Ease.OutCubic:
					return (t - 1f) * (t - 1f) * (t - 1f) + 1f;
				case Ease.OutElastic:
					return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
				default:
					return t * (2f - t);
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}

	/// <summary>
	/// Tweens in a timeline: Append puts a tween after all that is there, Join beside the last one,
	/// Insert at a given time.
	/// </summary>
	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float lastStart;
		float length;

		internal override float duration { get { return length; } }

		public Sequence Append(Tween tween) { return Insert(length, tween); }

		public Sequence Join(Tween tween) { return Insert(lastStart, tween); }

		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.running.Remove(tween);
			items.Add(new KeyValuePair<float, Tween>(atPosition, tween));
			lastStart = atPosition;
			length = Math.Max(length, atPosition + tween.fullDuration);
			return this;
		}

		/// <summary>
		/// includeLoops is ignored and loops are always counted; in DOTween, false gives the length
		/// of a single loop.
		/// </summary>
		public float Duration(bool includeLoops = true) { return fullDuration - delay; }

		internal override void Startup()
		{
		}

		internal override void Apply(float t)
		{
			foreach (KeyValuePair<float, Tween> item in items)
			{
				item.Value.Goto(t * length - item.Key - item.Value.delay);
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();

		/// <summary>
		/// Tweens here are never recycled, always run safely (a tween that throws is killed and
		/// logged) and log only errors, so there is nothing to set.
		/// </summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(() => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(() => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Float(() => startValue, x => setter(x), endValue, duration);
		}

		public static void Kill(object targetOrId)
		{
			// Only ids given with SetId are matched. In DOTween, shortcut tweens such as DOMove
			// also record their transform as target, so DOTween.Kill(transform) stops them. Here
			// it stops them only if that transform was also set as their id.
			foreach (Tween tween in running.FindAll(t => Equals(t.id, targetOrId)))
			{
				tween.Kill();
			}
		}

		public static Sequence Sequence() { return new Sequence(); }

		internal static Tweener Float(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float, NoOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		/// <summary>
		/// Called by the Unity stand-in's frame loop.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (tween.killed)
				{
					continue;
				}
				tween.elapsed += deltaTime;
				bool ended;
				try
				{
					ended = tween.Goto(tween.elapsed - tween.delay);
				}
				catch (Exception error)
				{
					Console.Error.WriteLine("[DOTween] tween killed: " + error.Message);
					tween.Kill();
					continue;
				}
				if (ended)
				{
					running.Remove(tween);
					tween.onComplete?.Invoke();
				}
			}
		}

		internal static void Clear() { running.Clear(); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween where it is; a null tween is fine.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			// The complete argument is ignored, so the tween stops where it is and its OnComplete
			// never runs; in DOTween, Kill(true) first sends the tween to its end and fires its
			// callbacks.
			if (t == null || t.killed)
			{
				return;
			}
			t.killed = true;
			DOTween.running.Remove(t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// snapping is ignored here and in the other shortcuts in this class; in DOTween, true
			// rounds the tweened values to whole numbers.
			return DOTween.To(() => target.position, x => target.position = x, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Float(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.Float(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
		}

		/// <summary>
		/// Fast turns each axis the short way round; FastBeyond360 turns by the whole difference.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Func<float, float> turn = d => mode == RotateMode.Fast ? ((d % 360f) + 540f) % 360f - 180f : d;
			return new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration,
				(a, b, t) => a + new Vector3(turn(b.x - a.x), turn(b.y - a.y), turn(b.z - a.z)) * t, (a, b) => a + b);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, NoOptions>(() => target.color, x => target.color = x, endValue, duration,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Tweens a value from the one its getter gives at start to the end value (added to the start
	/// when relative).
	/// </summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		readonly Func<T1> getter;
		readonly Action<T1> setter;
		readonly T1 endValue;
		readonly float time;
		readonly Func<T1, T1, float, T1> lerp;
		readonly Func<T1, T1, T1> add;
		T1 startValue;
		T1 target;

		internal TweenerCore(Func<T1> getter, Action<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp, Func<T1, T1, T1> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			time = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override float duration { get { return time; } }

		internal override void Startup()
		{
			startValue = getter();
			target = isRelative ? add(startValue, endValue) : endValue;
		}

		internal override void Apply(float t) { setter(lerp(startValue, target, Eased(easeType, t))); }
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
	}

	internal struct NoOptions
	{
	}
}
