// Stand-in for the HOTween asset (Holoville.HOTween): only the calls this game makes. A stand-in,
// not the real HOTween; tweens run on the shared hidden driver in TweenDriver.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using PluginStandIns;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins
{
	// Present only because the game imports this namespace.
	internal class NoPlugin { }
}

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInBack, EaseOutBack }

	public enum LoopType { Restart, Yoyo }

	/// <summary>Update runs on scaled time, TimeScaleIndependentUpdate on unscaled time.</summary>
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	/// <summary>What a tween changes and how; without Ease it uses HOTween's default (EaseOutQuad).</summary>
	public class TweenParms
	{
		internal List<string> propNames = new List<string>();
		internal List<object> endValues = new List<object>();
		internal EaseKind ease = EaseKind.OutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool unscaled;
		internal TweenDelegate.TweenCallback onPlay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			propNames.Add(propName);
			endValues.Add(endValue);
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType == EaseType.EaseInBack ? EaseKind.InBack : easeType == EaseType.EaseOutBack ? EaseKind.OutBack : EaseKind.Linear;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			delay = seconds;
			return this;
		}

		/// <summary>count -1 loops forever; Yoyo plays every other loop backwards.</summary>
		public TweenParms Loops(int count, LoopType type)
		{
			loops = count;
			loopType = type;
			return this;
		}

		public TweenParms UpdateType(UpdateType type)
		{
			unscaled = type == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
			return this;
		}

		/// <summary>Called once, when the delay is over and the tween starts.</summary>
		public TweenParms OnPlay(TweenDelegate.TweenCallback callback)
		{
			onPlay = callback;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class Tweener
	{
		internal TweenCore core;
	}

	public static class HOTween
	{
		/// <summary>
		/// Tweens the named public properties or fields (Vector3, Color or float) of target from
		/// their values when the tween starts to the given ones.
		/// </summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			TweenCore core = new TweenCore();
			core.target = target;
			core.duration = duration;
			core.ease = parms.ease;
			core.delay = parms.delay;
			core.loops = parms.loops == 0 ? 1 : parms.loops;
			core.yoyo = parms.loopType == LoopType.Yoyo;
			core.unscaled = parms.unscaled;
			if (parms.onPlay != null)
				core.onPlay = new Action(parms.onPlay);
			if (parms.onComplete != null)
				core.onComplete = new Action(parms.onComplete);
			string[] names = parms.propNames.ToArray();
			object[] ends = parms.endValues.ToArray();
			core.startup = () => {
				Action<float> all = null;
				for (int i = 0; i < names.Length; i++)
				{
					Action<float> one = PropSetter(target, names[i], ends[i]);
					if (one != null)
						all += one;
				}
				return all;
			};
			TweenDriver.Add(core);
			Tweener tweener = new Tweener();
			tweener.core = core;
			return tweener;
		}

		/// <summary>Stops every tween on target without completing it; returns how many.</summary>
		public static int Kill(object target)
		{
			return TweenDriver.Kill(target);
		}

		static Action<float> PropSetter(object target, string name, object end)
		{
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			FieldInfo field = property == null ? type.GetField(name, BindingFlags.Public | BindingFlags.Instance) : null;
			if (property == null && field == null)
			{
				Debug.LogError("HOTween: " + type.Name + " has no property or field named " + name);
				return null;
			}
			object from = property != null ? property.GetValue(target, null) : field.GetValue(target);
			Action<object> set = v => {
				if (property != null)
					property.SetValue(target, v, null);
				else
					field.SetValue(target, v);
			};
			if (from is Vector3 && end is Vector3)
			{
				Vector3 a = (Vector3)from, b = (Vector3)end;
				return t => set(TweenCore.Lerp(a, b, t));
			}
			if (from is Color && end is Color)
			{
				Color a = (Color)from, b = (Color)end;
				return t => set(TweenCore.Lerp(a, b, t));
			}
			if (from is float && end is float)
			{
				float a = (float)from, b = (float)end;
				return t => set(a + (b - a) * t);
			}
			Debug.LogError("HOTween: cannot tween " + name + " of " + type.Name + " to " + end);
			return null;
		}
	}
}
