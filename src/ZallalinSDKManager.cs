/*
 * Keeps one scene-persistent instance holding the sharing texts, the remove-ads purchase flag and
 * the highest level reached, stored in PlayerPrefs. GetInstance builds it from a Resources prefab
 * on first use and loads the saved values. Every save or load reapplies the ad state: all ads off
 * when closeAllAdsIgnorEverything is set, otherwise interstitials on or off per
 * ShowInterstitialAd. Menus register through property setters, which hide their remove-ads buttons
 * once the purchase is owned. A successful purchase saves the flag and re-runs those setters.
 */
using UnityEngine;

public class ZallalinSDKManager : ZallalinComponent
{
	public string[] shareTwitterMessage = new string[2]
	{
		"I’m about the play the new free mobile game  called 3D Tow Truck Parking Simulator. It looks and plays  amazing!",
		"http://link.example/towtruckparking"
	};

	public string shareTwitterTitle;
	public Texture2D shareTwitterTexture;
	public string shareTwitterTexturePath;
	public bool shareFacebookWebAddress = true;
	public string shareFacebookWebAddressGraphAPi = "https://www.facebook.com/sharer/sharer.php?u=";
	public string shareFacebookWebAddressTargetUrl = string.Empty;
	public string[] shareFacebookMessage = new string[2]
	{
		"Awesome I am about to play this free game 3D  Tow Truck Parking Simulator on my mobile device! It looks  amazing! Want to play?",
		"http://link.example/towtruckparking"
	};

	public string shareFacebookTitle;
	public Texture2D shareFacebookTexture;
	public string shareFacebookTexturePath;
	/// <summary>
	/// When true, GetMessage puts a newline between message parts; otherwise parts are joined with
	/// nothing between.
	/// </summary>
	public bool messageInMutiLines;
	public GameObject interstitialAdPrefab;
	public bool hasBuyRemoveAds;
	public string removeAdsGoogleGoodId = "remove_ads_pack";
	public bool closeAllAdsIgnorEverything;
	public string currentBuyItemId = string.Empty;
	/// <summary>
	/// Highest level reached, saved under "CurrentLastLevel"; interstitials stay off while it is
	/// below startShowInstianAdLevelNum.
	/// </summary>
	private int currentLastLevel;
	public float interstitialAdsDelay = 10f;
	public int startShowInstianAdLevelNum;
	public StartSurfaceControl _startSurfaceControl;
	public HelpControl _helpControl;
	public ChooseLevelControl _chooseLevelControl;
	public StopMenu _stopMenu;
	public GameOverMenu _overMenu;
	public GameWinMenu _winMenu;
	private static ZallalinSDKManager _instance;
	public string TwitterMessage
	{
		get
		{
			return GetMessage(shareTwitterMessage);
		}
	}
	public string FaceBookMessage
	{
		get
		{
			return GetMessage(shareFacebookMessage);
		}
	}
	/// <summary>
	/// Example: with startShowInstianAdLevelNum 3, a last level of 2 returns false and 3 returns
	/// true, unless ads were bought or all ads are closed.
	/// </summary>
	public bool ShowInterstitialAd
	{
		get
		{
			if (closeAllAdsIgnorEverything)
			{
				return false;
			}
			if (hasBuyRemoveAds || currentLastLevel < startShowInstianAdLevelNum)
			{
				return false;
			}
			return true;
		}
	}
	public StartSurfaceControl startSurfaceControl
	{
		get
		{
			return _startSurfaceControl;
		}
		set
		{
			_startSurfaceControl = value;
			// Unlike the other setters, this one shows the start screen's ad object when ads are
			// allowed, instead of hiding a button.
			if (ShowInterstitialAd && _startSurfaceControl != null)
			{
				if (_startSurfaceControl.admobInstitialAd != null)
				{
					_startSurfaceControl.admobInstitialAd.gameObject.SetActive(true);
				}
			}
		}
	}
	public HelpControl helpControl
	{
		get
		{
			return _helpControl;
		}
		set
		{
			_helpControl = value;
			if (hasBuyRemoveAds && _helpControl != null)
			{
				helpControl.HideRemoveAdsButton();
			}
		}
	}
	public ChooseLevelControl chooseLevelControl
	{
		get
		{
			return _chooseLevelControl;
		}
		set
		{
			_chooseLevelControl = value;
			if (hasBuyRemoveAds && _chooseLevelControl != null)
			{
				_chooseLevelControl.HideRemoveAdsButton();
			}
		}
	}
	public StopMenu stopMenu
	{
		get
		{
			return _stopMenu;
		}
		set
		{
			_stopMenu = value;
			if (hasBuyRemoveAds && _stopMenu != null)
			{
				_stopMenu.HideRemoveAdsButton();
			}
		}
	}
	public GameOverMenu overMenu
	{
		get
		{
			return _overMenu;
		}
		set
		{
			_overMenu = value;
			if (hasBuyRemoveAds && _overMenu != null)
			{
				_overMenu.HideRemoveAdsButton();
			}
		}
	}
	public GameWinMenu winMenu
	{
		get
		{
			return _winMenu;
		}
		set
		{
			_winMenu = value;
			// Setting the win menu records the current level as the last reached level, if higher,
			// and saves it, which can switch interstitials on.
			SetCurrentLastLevel(Mathf.Max(currentLastLevel, GameData.currentLevel));
			if (hasBuyRemoveAds && _winMenu != null)
			{
				_winMenu.HideRemoveAdsButton();
			}
		}
	}
	public static ZallalinSDKManager GetInstance()
	{
		if (_instance == null)
		{
			// Needs a prefab at Resources path "Prefab/ZallalinSDKManager" carrying this
			// component. Saved data is loaded before DontDestroyOnLoad keeps it across scenes.
			_instance = ((GameObject)Object.Instantiate(Resources.Load("Prefab/ZallalinSDKManager"))).GetComponent<ZallalinSDKManager>();
			_instance.LoadData();
			Object.DontDestroyOnLoad(_instance.gameObject);
		}
		return _instance;
	}
	public void SaveData()
	{
		PlayerPrefs.SetInt("HasBuyRemoveAds", hasBuyRemoveAds ? 1 : 0);
		PlayerPrefs.SetInt("CurrentLastLevel", currentLastLevel);
		if (closeAllAdsIgnorEverything)
		{
			CloseAllAds();
		}
		else if (ShowInterstitialAd)
		{
			OpenInterstitialAds();
		}
		else
		{
			CloseInterstitialAds();
		}
	}
	public void LoadData()
	{
		// Any saved value above 0 reads as bought; with no saved key, the current field value
		// serves as the default.
		hasBuyRemoveAds = ((PlayerPrefs.GetInt("HasBuyRemoveAds", hasBuyRemoveAds ? 1 : 0) <= 0) ? false : true);
		currentLastLevel = PlayerPrefs.GetInt("CurrentLastLevel", currentLastLevel);
		if (closeAllAdsIgnorEverything)
		{
			CloseAllAds();
		}
		else if (ShowInterstitialAd)
		{
			OpenInterstitialAds();
		}
		else
		{
			CloseInterstitialAds();
		}
	}
	public void OpenInterstitialAds()
	{
		ZallalinSDK.Instance().OpenAdMobeInterstitialAllTheTime();
	}
	public void CloseInterstitialAds()
	{
		ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
	}
	public void CloseAllAds()
	{
		ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
		ZallalinSDK.Instance().CloseHouseAdAllTheTime();
	}
	/// <summary>
	/// currentBuyItemId was set by OnRemoveAds before billing started, so only a finished
	/// remove-ads purchase changes anything here.
	/// </summary>
	public override void BuySucceeded()
	{
		Debug.Log("Buy BuySucceeded : " + currentBuyItemId);
		if (currentBuyItemId == removeAdsGoogleGoodId)
		{
			hasBuyRemoveAds = true;
			SaveData();
			HideRemoveAdsButton();
		}
	}
	public void HideRemoveAdsButton()
	{
		// Assigning each property to itself re-runs its setter, which hides that menu's button now
		// that the flag is set. The winMenu setter also saves level progress again.
		helpControl = helpControl;
		chooseLevelControl = chooseLevelControl;
		stopMenu = stopMenu;
		overMenu = overMenu;
		winMenu = winMenu;
	}
	/// <summary>
	/// Flips the sign of every remove-ads offset on the three menus, so two calls restore the
	/// original values.
	/// </summary>
	public void ResetButton()
	{
		if (stopMenu != null)
		{
			for (int i = 0; i < stopMenu.removeAdsAdjustOffsets.Length; i++)
			{
				stopMenu.removeAdsAdjustOffsets[i] = stopMenu.removeAdsAdjustOffsets[i] * -1f;
			}
		}
		if (overMenu != null)
		{
			for (int j = 0; j < overMenu.removeAdsAdjustOffsets.Length; j++)
			{
				overMenu.removeAdsAdjustOffsets[j] = overMenu.removeAdsAdjustOffsets[j] * -1f;
			}
		}
		if (winMenu != null)
		{
			for (int k = 0; k < winMenu.removeAdsAdjustOffsets.Length; k++)
			{
				winMenu.removeAdsAdjustOffsets[k] = winMenu.removeAdsAdjustOffsets[k] * -1f;
			}
		}
	}
	/// <summary>
	/// Stores the value as given, with no max check; the winMenu setter takes the max itself before
	/// calling this.
	/// </summary>
	public void SetCurrentLastLevel(int currentLevel)
	{
		currentLastLevel = currentLevel;
		SaveData();
	}
	/// <summary>
	/// Example: parts {"A", "B"} give "AB", or "A\nB" with messageInMutiLines; an empty array gives
	/// an empty string.
	/// </summary>
	public string GetMessage(string[] messageParts)
	{
		string message = string.Empty;
		if (messageParts.Length == 1)
		{
			message = messageParts[0];
		}
		else if (messageParts.Length > 1)
		{
			message += messageParts[0];
			for (int i = 1; i < messageParts.Length; i++)
			{
				if (messageInMutiLines)
				{
					message += "\n";
				}
				message += messageParts[i];
			}
		}
		return message;
	}
	public static void ShareFaceBook()
	{
		if (GetInstance() != null)
		{
			Debug.Log("ShareFaceBook");
			// Logs an analytics event tagged with the loaded scene name before opening the page.
			GoogleAnalyticsV4.instance.LogEvent("ShareFaceBook", Application.loadedLevelName, "--", 0L);
			Application.OpenURL("https://www.facebook.com/SampleStudioPage");
		}
		else
		{
			Debug.LogError("SocialShareManager Instance is null");
		}
	}
	public static void ShareTwitter()
	{
		if (GetInstance() != null)
		{
			Debug.Log("ShareTwitter");
			GoogleAnalyticsV4.instance.LogEvent("ShareTwitter", Application.loadedLevelName, "--", 0L);
			Application.OpenURL("https://twitter.com/samplestudiopage");
		}
		else
		{
			Debug.LogError("SocialShareManager Instance is null");
		}
	}
	public static void MoreGames()
	{
		WelbeVel.Common.Singleton<WelbeVel.MoreGames.MoreGamesManager>.GetInstance().Show();
	}
	public static void InstantiateInterstitialAds()
	{
		if (GetInstance() != null)
		{
			Debug.Log("InstantiateInterstitialAds");
			// Shows an interstitial directly, without checking ShowInterstitialAd.
			ZallalinSDK.Instance().ShowInterstisialAdmob("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
		}
	}
	public static void OnRemoveAds()
	{
		if (GetInstance() != null)
		{
			// The item id is stored first so BuySucceeded can tell which purchase finished.
			GetInstance().currentBuyItemId = GetInstance().removeAdsGoogleGoodId;
			ZallalinSDK.Instance().BillItem(GetInstance(), GetInstance().removeAdsGoogleGoodId);
		}
	}
}
