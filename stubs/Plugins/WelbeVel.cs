// Stand-in for the publisher's WelbeVel services (singleton helper, more-games page, rating
// prompt, tip box): they report through Engine.Print. A stand-in, not the real services.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace WelbeVel.Common
{
	/// <summary>
	/// One instance kept across scenes: a MonoBehaviour T lives on its own object kept by
	/// DontDestroyOnLoad (made again if it was destroyed), any other T is a plain new T().
	/// </summary>
	public class Singleton<T> where T : class
	{
		static T instance;

		public static T GetInstance()
		{
			Object unityObject = instance as Object;
			if (instance == null || (!ReferenceEquals(unityObject, null) && unityObject == null))
			{
				if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent(typeof(T)) as T;
					Object.DontDestroyOnLoad(go);
				}
				else
				{
					instance = (T)Activator.CreateInstance(typeof(T));
				}
			}
			return instance;
		}
	}
}

namespace WelbeVel.MoreGames
{
	public class MoreGamesManager
	{
		public void Show()
		{
			Engine.Print("more games: shown");
		}
	}
}

namespace WelbeVel.Rateme
{
	public class RatemeLevelHandler : WelbeVel.Common.Singleton<RatemeLevelHandler>
	{
		/// <summary>Level ids completed so far, in order.</summary>
		public List<string> completedLevels = new List<string>();

		/// <summary>Records the level and answers at once (no rating prompt is shown).</summary>
		public void CompleteLevel(string levelId, Action onDone)
		{
			completedLevels.Add(levelId);
			Engine.Print("rateme: level " + levelId + " completed");
			if (onDone != null)
				onDone();
		}
	}

	public class MessageBox
	{
		/// <summary>Prints the tip; onClose is not called (the tip is never closed).</summary>
		public static void ShowTip(string text, string button, Action onClose)
		{
			Engine.Print("tip: " + text + " [" + button + "]");
		}
	}
}
