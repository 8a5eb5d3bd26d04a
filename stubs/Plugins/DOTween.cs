// Stand-in for the DOTween asset (DG.Tweening): only the calls this game makes. A stand-in, not
// the real DOTween; tweens run on the shared hidden driver in TweenDriver.cs.
using System;
using UnityEngine;
using DG.Tweening.Core;
using PluginStandIns;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	// Present only because the game imports this namespace.
	internal struct NoOptions { }
}

namespace DG.Tweening
{
	/// <summary>Eases the stand-in knows; Unset is DOTween's default ease (OutQuad).</summary>
	public enum Ease { Unset, Linear, InBack, OutBack }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	/// <summary>Read by the tow-truck items to pick their own update loop; tweens here always run on Update.</summary>
	public enum UpdateType { Normal, Late, Fixed }

	public delegate void TweenCallback();

	/// <summary>
	/// A running tween. It starts on the driver's next update: start values are read after the
	/// delay, OnComplete is called once at the end, a kill stops it without completing.
	/// </summary>
	public class Tweener
	{
		internal TweenCore core;

		internal Tweener(object target, float duration, Func<Action<float>> startup)
		{
			core = new TweenCore();
			core.target = target;
			core.duration = duration;
			core.startup = startup;
			TweenDriver.Add(core);
		}

		public Tweener SetEase(Ease ease)
		{
			core.ease = ease == Ease.Linear ? EaseKind.Linear : ease == Ease.InBack ? EaseKind.InBack
				: ease == Ease.OutBack ? EaseKind.OutBack : EaseKind.OutQuad;
			return this;
		}

		public Tweener SetDelay(float delay)
		{
			core.delay = delay;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			core.onComplete = action == null ? null : new Action(action);
			return this;
		}
	}

	public static class DOTween
	{
		/// <summary>Nothing to set up in the stand-in (no pooling, safe mode always on, no logging).</summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new Tweener(null, duration, () => {
				Color from = getter();
				return t => setter(TweenCore.Lerp(from, endValue, t));
			});
		}

		/// <summary>Stops every tween on the target without completing it; returns how many.</summary>
		public static int Kill(object targetOrId)
		{
			return TweenDriver.Kill(targetOrId);
		}
	}

	public static class DOVirtual
	{
		/// <summary>Calls back after delay seconds, on unscaled time unless ignoreTimeScale is false (as DOTween).</summary>
		public static Tweener DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tweener tween = new Tweener(null, 0f, null);
			tween.core.delay = delay;
			tween.core.unscaled = ignoreTimeScale;
			return tween.OnComplete(callback);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				Vector3 from = target.position;
				return t => target.position = TweenCore.Lerp(from, endValue, t);
			});
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				float from = target.position.x;
				return t => {
					Vector3 p = target.position;
					p.x = from + (endValue - from) * t;
					target.position = p;
				};
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				Vector3 from = target.localPosition;
				return t => target.localPosition = TweenCore.Lerp(from, endValue, t);
			});
		}

		/// <summary>Stops the tweens on this target without completing them (the game always passes complete = false).</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenDriver.Kill(target);
		}
	}
}
