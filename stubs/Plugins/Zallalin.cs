// Stand-in for the Zallalin ad and billing SDK: reports what it is asked through Engine.Print. A
// stand-in, not the real SDK; no ad is shown and nothing is ever bought.
using UnityEngine;

public class ZallalinSDK
{
	static ZallalinSDK instance;

	bool interstitialsOn;

	public static ZallalinSDK Instance()
	{
		if (instance == null)
			instance = new ZallalinSDK();
		return instance;
	}

	/// <summary>Whether interstitials are switched on (they start off).</summary>
	public bool InterstitialsOn { get { return interstitialsOn; } }

	public void ShowInterstisialAdmob()
	{
		Engine.Print(interstitialsOn ? "ad: interstitial shown" : "ad: interstitial skipped");
	}

	public void ShowInterstisialAdmob(string unitId)
	{
		ShowInterstisialAdmob();
	}

	public void OpenAdMobeInterstitialAllTheTime()
	{
		interstitialsOn = true;
		Engine.Print("ad: interstitials on");
	}

	public void CloseAdMobeInterstitialAllTheTime()
	{
		interstitialsOn = false;
		Engine.Print("ad: interstitials off");
	}

	public void CloseHouseAdAllTheTime()
	{
		Engine.Print("ad: house ads off");
	}

	/// <summary>The billing stand-in always answers unpaid: BuySucceeded is never called.</summary>
	public void BillItem(ZallalinComponent component, string item)
	{
		Engine.Print("billing: purchase of " + item + " unpaid");
	}
}

/// <summary>Receiver of the SDK's purchase answers.</summary>
public class ZallalinComponent : MonoBehaviour
{
	public virtual void BuySucceeded()
	{
	}
}

/// <summary>Marks an ad slot in a scene; the game shows or hides its object.</summary>
public class ZallalinAdMob : MonoBehaviour
{
}
