// Stand-in for the update loops of the DOTween and HOTween assets: one hidden driver object that
// advances every running tween each frame. A stand-in, not the real tween engines.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PluginStandIns
{
	internal enum EaseKind { Linear, OutQuad, InBack, OutBack }

	/// <summary>
	/// One running tween: an optional delay, then loops of duration seconds over an eased 0..1 value.
	/// </summary>
	internal class TweenCore
	{
		public object target;
		public float duration;
		public float delay;
		public int loops = 1;		// -1: forever
		public bool yoyo;
		public bool unscaled;
		public EaseKind ease = EaseKind.OutQuad;
		public Func<Action<float>> startup;	// reads the start values when the tween starts; returns the setter
		public Action onPlay;
		public Action onComplete;
		public bool killed;

		Action<float> apply;
		bool started;
		float elapsed;

		/// <summary>Returns true when the tween has reached its end.</summary>
		public bool Advance(float dt)
		{
			if (!started)
			{
				if (delay > 0f)
				{
					delay -= dt;
					if (delay > 0f)
						return false;
					dt = -delay;
					delay = 0f;
				}
				started = true;
				if (startup != null)
					apply = startup();
				if (onPlay != null)
					onPlay();
				if (killed)
					return false;
			}
			elapsed += dt;
			if (duration <= 0f)
			{
				Apply(1f);
				return true;
			}
			if (loops >= 0 && elapsed >= duration * Math.Max(loops, 1))
			{
				int last = Math.Max(loops, 1) - 1;
				Apply(yoyo && last % 2 == 1 ? 0f : 1f);
				return true;
			}
			int loop = (int)(elapsed / duration);
			float t = (elapsed - loop * duration) / duration;
			Apply(yoyo && loop % 2 == 1 ? 1f - t : t);
			return false;
		}

		void Apply(float t)
		{
			if (apply != null)
				apply(Ease(t));
		}

		float Ease(float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case EaseKind.OutQuad: return -t * (t - 2f);
				case EaseKind.InBack: return t * t * ((s + 1f) * t - s);
				case EaseKind.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				default: return t;
			}
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	/// <summary>
	/// Hidden object kept across scenes; made on the first tween and again if it was destroyed (an
	/// engine reset), in which case the tweens of the old world are dropped.
	/// </summary>
	internal class TweenDriver : MonoBehaviour
	{
		static TweenDriver driver;
		static List<TweenCore> tweens = new List<TweenCore>();

		public static void Add(TweenCore tween)
		{
			if (driver == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[Tween driver]");
				driver = go.AddComponent<TweenDriver>();
				Object.DontDestroyOnLoad(go);
			}
			tweens.Add(tween);
		}

		/// <summary>Stops every tween on target without completing it; returns how many.</summary>
		public static int Kill(object target)
		{
			int count = 0;
			for (int i = tweens.Count - 1; i >= 0; i--)
			{
				if (ReferenceEquals(tweens[i].target, target))
				{
					tweens[i].killed = true;
					tweens.RemoveAt(i);
					count++;
				}
			}
			return count;
		}

		// After the scripts' Update, as a driver created late in the frame order would run.
		void LateUpdate()
		{
			float dt = Time.deltaTime;
			float unscaledDt = Time.unscaledDeltaTime;
			TweenCore[] running = tweens.ToArray();
			for (int i = 0; i < running.Length; i++)
			{
				TweenCore tween = running[i];
				if (tween.killed)
					continue;
				Object unityTarget = tween.target as Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
				{
					// The target was destroyed: drop the tween, as the safe mode of both assets does.
					tween.killed = true;
					tweens.Remove(tween);
					continue;
				}
				if (tween.Advance(tween.unscaled ? unscaledDt : dt) && !tween.killed)
				{
					tween.killed = true;
					tweens.Remove(tween);
					if (tween.onComplete != null)
						tween.onComplete();
				}
			}
		}
	}
}
