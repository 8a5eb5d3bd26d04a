using UnityEngine;
using Xunit;

// The host's start path (issue 3) and the mends of the game's slips (issue 4), played through the
// host's scenes.
public class MendTests
{
	[Fact]
	public void TheHostPlaysFromTheStartScreenIntoLevel1()
	{
		Play.StartLevel1();
		Assert.True(Play.Printed("scene ChooseLevel loaded"));
		Assert.True(Play.Printed("scene City loaded"));
		Assert.True(Play.Printed("scene Level1 added"));

		// 70 s for level 1, a few of them gone already, and still running
		TimeInfo time = Play.Get<TimeInfo>("timeText");
		Assert.InRange(GameData.gameTime, 60f, 69f);
		Assert.Equal("Time:" + ExtensionMethod.GetTimeTypeString((int)GameData.gameTime) + "s", time.timeStr);
		float before = GameData.gameTime;
		Play.Run("wait 1");
		Assert.Equal(before - 1f, GameData.gameTime, 1);

		TowBehaviorControl crane = Play.Get<TowBehaviorControl>("Car");
		Assert.True(crane.inOpenState);
		Assert.True(crane.inUpState);
	}

	// mend 4: GameMain.ShowInterstitialAd (the brake torques of mend 2 are checked in J8 and J9)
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
		int asked = Play.output.FindIndex(line => line == "InstantiateInterstitialAds");
		Assert.True(asked >= 0);
		Assert.StartsWith("ad: interstitial", Play.output[asked + 1]);
	}

	// mend 5: TimeReduceControl warmed up by GameMain.Start and shown by DongtaiBody's hit
	[Fact]
	public void TheMovableObstaclesPenaltyPopupFadesAndIsDestroyed()
	{
		Play.Start();
		Play.Run("click b_StartGame", "wait 1", "click Level1");
		for (int i = 0; i < 600 && Engine.Find("TimeReduce(Clone)") == null; i++)
			Engine.Step();
		Assert.NotNull(Engine.Find("TimeReduce(Clone)"));
		Play.Run("wait 4");
		Assert.Null(Engine.Find("TimeReduce(Clone)"));

		float before = GameData.gameTime;
		Play.Run("move Car 8 0 10");
		TimeReduceControl popup = Play.Get<TimeReduceControl>("TimeReduce(Clone)");
		Assert.InRange(before - GameData.gameTime, 3f, 3.1f);
		Assert.Equal("-3s", popup.text.text);
		Play.Run("wait 0.5");	// half its animationTime of 1 s
		Assert.InRange(popup.text.color.a, 0.1f, 0.9f);
		Play.Run("wait 1");
		Assert.Null(Engine.Find("TimeReduce(Clone)"));
	}

	// mend 6: DisplayWidgetsControl.Start no longer resets "Display"
	[Fact]
	public void TheStartDialogClosedOnceIsNotShownAtTheNextStart()
	{
		Play.Start();
		Play.Run("wait 0.1");
		Assert.True(Engine.Find("startDialog").activeInHierarchy);
		Play.Run("click closeDialog", "wait 0.1");
		Assert.Null(Engine.Find("startDialog"));

		Play.Start(keepPrefs: true);
		Play.Run("wait 0.1");
		Assert.Null(Engine.Find("startDialog"));
	}
}
