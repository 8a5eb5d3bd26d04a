/*
 * Serializable record of one advertised app's banner: identifiers, store link, icon and image
 * URLs, button colors and messages, plus a screen orientation enum.
 */
using UnityEngine;

namespace WelbeVel.MoreGames
{
	[System.Serializable]
	public struct AdBannerData
	{
		#region Public variables
		public string BundleID;
		public string Name;
		public string MarketLink;
		public string IconURL;
		public string ImageURL;
		public int AdID;
		public bool IsFeatured;
		public string InstallMessage;
		public Color ButtonColor;
		public Color ButtonTextColor;
		public string UpdateMessage;
		#endregion
	}

	public enum ScreenOrientationType { Landscape, Portrait };
}
