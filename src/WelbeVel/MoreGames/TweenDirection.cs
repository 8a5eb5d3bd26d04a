/*
 * TweenDirection uses distinct bit values, so directions can be combined bitwise.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
namespace WelbeVel.MoreGames
{
	public enum TweenDirection { None = 0, Left = 1, Right = 2, Up = 4, Down = 8 }

	public enum TweenRotationDirection { Clockwise, CounterClockwise }
}
