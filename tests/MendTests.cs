/*
 * Drives two scenes through the host's Play and Engine helpers. A win must log the interstitial
 * request and then, on the very next output line, the ad line. A start dialog closed once must
 * stay absent after a restart that keeps the saved preferences.
 */
using UnityEngine;
using Xunit;

// The mends of the game's slips, played through the host's scenes.
public class MendTests
{
	// GameMain.ShowInterstitialAd
	[Fact]
	public void AWinAsksTheAdStandInForAnInterstitialThroughTheSdkManager()
	{
		Play.StartLevel1();
		GameMain game = GameMain.GetInstance();
		Assert.True(game.showInterstitialAdInGameWin);
		Assert.False(Play.Printed("InstantiateInterstitialAds"));
		game.GameWin();
		Play.Run("wait 1.5");	// showWinMenuDelayTime 1 s
		Assert.True(Engine.Find("winMenu").activeSelf);
		// Found by index, so the ad line must come directly after the request.
		int asked = Play.output.FindIndex(line => line == "InstantiateInterstitialAds");
		Assert.True(asked >= 0);
		Assert.StartsWith("ad: interstitial", Play.output[asked + 1]);
	}

	// DisplayWidgetsControl.Start no longer resets "Display"
	[Fact]
	public void TheStartDialogClosedOnceIsNotShownAtTheNextStart()
	{
		Play.Start();
		Play.Run("wait 0.1");
		Assert.True(Engine.Find("startDialog").activeInHierarchy);
		Play.Run("click closeDialog", "wait 0.1");
		Assert.Null(Engine.Find("startDialog"));

		// The dialog must stay absent after this restart, so its closed state outlives it.
		Play.Start(keepPrefs: true);
		Play.Run("wait 0.1");
		Assert.Null(Engine.Find("startDialog"));
	}
}
