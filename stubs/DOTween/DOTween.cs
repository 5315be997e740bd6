// Stand-in for DOTween (DG.Tweening): the tweens src starts on transforms, run by a hidden object's Update on the
// engine's frame loop over simulated time. A tween starts after its delay (OnStart), eases its value each frame
// and ends on its target value (OnComplete); one whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuad,
		OutBounce,
		OutElastic
	}

	public enum LogBehaviour
	{
		Default,
		ErrorsOnly
	}

	public delegate void TweenCallback();

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public class DOTween : IDOTweenInit
	{
		static DOTweenComponent runner;

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			Runner();
			return new DOTween();
		}

		public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
		{
			return this;
		}

		internal static DOTweenComponent Runner()
		{
			if(runner == null)
			{
				var gameObject = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				runner = gameObject.AddComponent<DOTweenComponent>();
			}
			return runner;
		}
	}

	/// <summary>Advances every running tween once a frame.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach(Tween tween in tweens.ToArray())
			{
				if(!tween.Advance(Time.deltaTime)) tweens.Remove(tween);
			}
		}
	}

	public abstract class Tween
	{
		internal float delay;
		internal float duration;
		internal Ease ease = Ease.OutQuad;
		internal bool isRelative;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		float elapsed;
		bool started;

		protected Tween(float duration)
		{
			this.duration = duration;
			DOTween.Runner().tweens.Add(this);
		}

		/// <summary>Moves the tween on by the frame's time; false once it has ended or lost its target.</summary>
		internal bool Advance(float deltaTime)
		{
			if(!HasTarget()) return false;

			elapsed += deltaTime;
			if(elapsed < delay) return true;
			if(!started)
			{
				started = true;
				Begin();
				if(onStart != null) onStart();
			}

			float position = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
			Apply(position, Evaluate(ease, position));
			if(position < 1f) return true;

			if(onComplete != null) onComplete();
			return false;
		}

		protected abstract bool HasTarget();

		protected abstract void Begin();

		protected abstract void Apply(float time, float eased);

		static float Evaluate(Ease ease, float t)
		{
			switch(ease)
			{
			case Ease.Linear:
				return t;
			case Ease.OutBounce:
				if(t < 1f / 2.75f) return 7.5625f * t * t;
				if(t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if(t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case Ease.OutElastic:
				if(t <= 0f || t >= 1f) return t;
				const float period = 0.3f;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4f) * (2 * Math.PI) / period) + 1);
			default:
				return -t * (t - 2f);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Transform target;
		readonly float endY;
		readonly float shakeStrength;
		readonly System.Random random;
		Vector3 start;

		internal Tweener(Transform target, float duration, float endY, float shakeStrength, System.Random random) : base(duration)
		{
			this.target = target;
			this.endY = endY;
			this.shakeStrength = shakeStrength;
			this.random = random;
		}

		protected override bool HasTarget()
		{
			return target != null;
		}

		protected override void Begin()
		{
			start = target.localPosition;
		}

		protected override void Apply(float time, float eased)
		{
			if(random != null)
			{
				float fade = shakeStrength * (1f - time);
				target.localPosition = new Vector3(
					start.x + (float)(random.NextDouble() * 2 - 1) * fade,
					start.y + (float)(random.NextDouble() * 2 - 1) * fade,
					start.z);
				return;
			}

			float to = isRelative ? start.y + endY : endY;
			target.localPosition = new Vector3(start.x, start.y + (to - start.y) * eased, start.z);
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Moves the transform's local y to endValue (or by endValue, when relative).</summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, endValue, 0f, null);
		}

		/// <summary>Shakes the transform around where it started, fading out, and puts it back at the end. No
		/// world space here: the local position shakes.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
		{
			return new Tweener(target, duration, 0f, strength, new System.Random());
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween
		{
			return SetRelative(t, true);
		}

		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
		{
			t.isRelative = isRelative;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
