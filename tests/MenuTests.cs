/*
 * Plays the game's menus through the host's scripted commands. Play.Run takes strings such as
 * click, wait, move, axis, menu and show; Play.output collects the printed lines; Engine.Find and
 * Play.Get reach objects and components by path. The helpers reach each menu by a player's route:
 * pausing, driving Car to a game-over spot, or hooking and parking the sport car for a win. The
 * tests then check the menus' tweens, frozen and resumed time, scene loads, stars and saved
 * grades, ad and purchase switches, effects and editor context menus.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The menus in play, ads and remove-ads, the effects and the editor menus, played through the host's scenes.
public class MenuTests
{
	// The quickest honest route to the win: hook the car, park it, park the truck (win menu 1 s later).
	static void ParkCarAndDriveToTruckBay()
	{
		// The sequence matters: the sport car and Car are moved together only after the
		// four-second wait, and Car leaves for (-14, 0, 0) after another one. The win tests rely
		// on exactly these positions and waits.
		Play.Run("click upOrDownButton", "wait 2", "move Car 0.2 0 -12.7", "wait 4",
			"move SportCar 14 0 -20 0", "move Car 14 0 -12.7", "wait 4", "move Car -14 0 0");
	}

	/// <summary>
	/// The extra five seconds pass the one-second win menu delay, so callers see GameData.isWin set
	/// and the win menu active.
	/// </summary>
	static void Win()
	{
		ParkCarAndDriveToTruckBay();
		Play.Run("wait 5");
	}

	/// <summary>
	/// Uses the pause button for stopMenu, or moves Car to (-8, 0, 10), the spot the game-over test
	/// also uses, for overMenu. Any other name wins and then waits four more seconds, so the win
	/// menu's tweens finish first.
	/// </summary>
	static void Open(string menu)
	{
		if (menu == "stopMenu")
			Play.Run("click stopButton", "wait 2");
		else if (menu == "overMenu")
			Play.Run("move Car -8 0 10", "wait 2");
		else
		{
			Win();
			Play.Run("wait 4");
		}
	}

	/// <summary>
	/// Matches lines that contain the text anywhere, so each line mentioning starSound counts once.
	/// </summary>
	static int Count(string text)
	{
		return Play.output.FindAll(line => line.Contains(text)).Count;
	}

	// what `show NAME` prints
	static string Show(string name)
	{
		// The output count is taken before running show, so only the lines that command printed
		// are joined.
		int from = Play.output.Count;
		Play.Run("show " + name);
		return string.Join("\n", Play.output.GetRange(from, Play.output.Count - from));
	}

	static Vector3 Scale(string name)
	{
		return Engine.Find(name).transform.localScale;
	}

	static bool Active(string name)
	{
		return Engine.Find(name).activeInHierarchy;
	}

	/// <summary>
	/// Tests compare two readings: equal ones mean time is frozen, different ones mean the
	/// countdown runs.
	/// </summary>
	static string TimeText()
	{
		return Play.Get<TimeInfo>("timeText").timeStr;
	}

	/// <summary>
	/// Pausing sets timeScale to 0 and the toggle off. The menu's buttons start at zero scale and
	/// reach one during a two-second wait, while the countdown text stays unchanged.
	/// </summary>
	[Fact]
	public void PauseFreezesTheGameTweensItsMenuInAndContinueResumes()
	{
		Play.StartLevel1();
		Play.Run("click stopButton");
		Assert.False(Play.Get<tk2dUIToggleButton>("stopButton").IsOn);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameData.isStop);
		Assert.Equal(Vector3.zero, Scale("stopMenu/root/continueButton"));
		string frozen = TimeText();
		Play.Run("wait 2");
		Assert.Equal(frozen, TimeText());
		Assert.Equal(Vector3.one, Scale("stopMenu/root/continueButton"));
		Assert.Equal(Vector3.one, Scale("stopMenu/root/menuButton"));
		Assert.Equal(-2.8f, Engine.Find("stopMenu/root/removeAds").transform.localPosition.y, 3);
		Assert.Equal(Vector3.zero, Engine.Find("stopMenu/root").transform.localPosition);

		// The side buttons only print their outcome: the purchase stays unpaid, so remove-ads
		// stays visible and HasBuyRemoveAds stays 0.
		Play.Run("click stopMenu/root/removeAds", "click stopMenu/root/moreGames",
			"click stopMenu/root/shareFaceBook", "click stopMenu/root/shareTwitter");
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));
		Assert.True(Active("stopMenu/root/removeAds"));
		Assert.Equal(0, PlayerPrefs.GetInt("HasBuyRemoveAds", 0));
		Assert.True(Play.Printed("more games: shown"));
		Assert.True(Play.Printed("url https://www.facebook.com/SampleStudioPage"));
		Assert.True(Play.Printed("url https://twitter.com/samplestudiopage"));

		// Continue turns the toggle back on at once, but the menu stays up; only after one second
		// is it hidden, with time scale back to 1.
		Play.Run("click stopMenu/root/continueButton");
		Assert.True(Play.Get<tk2dUIToggleButton>("stopButton").IsOn);
		Assert.True(Active("stopMenu"));
		Play.Run("wait 1");
		Assert.False(Active("stopMenu"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameData.isStop);
		Play.Run("wait 2");
		Assert.NotEqual(frozen, TimeText());
	}

	// Retry, Choose level and Menu of each menu go through the loading overlay, and the
	// game runs again after it
	[Theory]
	[InlineData("stopMenu", "retryButton", "scene Level1 added")]
	[InlineData("stopMenu", "chooseButton", "scene ChooseLevel loaded")]
	[InlineData("stopMenu", "menuButton", "scene StartSurface loaded")]
	[InlineData("overMenu", "retryButton", "scene Level1 added")]
	[InlineData("overMenu", "chooseButton", "scene ChooseLevel loaded")]
	[InlineData("overMenu", "menuButton", "scene StartSurface loaded")]
	[InlineData("winMenu", "retryButton", "scene Level1 added")]
	[InlineData("winMenu", "chooseButton", "scene ChooseLevel loaded")]
	[InlineData("winMenu", "menuButton", "scene StartSurface loaded")]
	public void MenuButtonsLoadTheirScenesAndTheGameRunsAgain(string menu, string button, string loaded)
	{
		// Each row opens a menu and clears the output, so only the click's lines count. The
		// Loading overlay must appear at once, and the expected scene line must follow within five
		// seconds. Retry prints that Level1 was added; the other buttons print that a scene was
		// loaded.
		Play.StartLevel1();
		Open(menu);
		Play.output.Clear();
		Play.Run("click " + menu + "/root/" + button);
		Assert.NotNull(Engine.Find("Loading(Clone)"));
		Play.Run("wait 5");
		Assert.True(Play.Printed(loaded));
		Assert.Equal(1f, Time.timeScale);
		// Only retry returns to a playing level, so only there are the three flags and menus
		// checked cleared and the clock seen running.
		if (button == "retryButton")
		{
			Assert.False(GameData.isStop || GameData.isGameOver || GameData.isWin);
			Assert.False(Active("stopMenu") || Active("overMenu") || Active("winMenu"));
			string time = TimeText();
			Play.Run("wait 2");
			Assert.NotEqual(time, TimeText());
		}
	}

	[Fact]
	public void GameOverOpensOnceWithItsSoundAndButtons()
	{
		// The move alone ends the game, with no wait, and the game-over sound must play exactly
		// once.
		Play.StartLevel1();
		Play.Run("move Car -8 0 10");
		Assert.True(GameData.isGameOver);
		Assert.True(Active("overMenu"));
		Assert.Equal(1, Count("sound gameOverSound"));
		Assert.Equal(Vector3.zero, Scale("overMenu/root/retryButton"));
		string frozen = TimeText();
		Play.Run("wait 2");
		Assert.Equal(frozen, TimeText());
		foreach (string b in new string[] { "retryButton", "chooseButton", "menuButton", "shareFaceBook", "shareTwitter" })
			Assert.Equal(Vector3.one, Scale("overMenu/root/" + b));
		Assert.Equal(-2.8f, Engine.Find("overMenu/root/moreGames").transform.localPosition.y, 3);

		// again: the menu does not open twice
		Play.Get<GameOverMenu>("overMenu").Show();
		Play.Run("move Car 0 0 0", "move Car -8 0 10", "wait 1");
		Assert.Equal(1, Count("sound gameOverSound"));

		Play.Run("click overMenu/root/removeAds", "click overMenu/root/moreGames", "click overMenu/root/shareTwitter");
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));
		Assert.True(Play.Printed("more games: shown"));
		Assert.True(Play.Printed("url https://twitter.com/samplestudiopage"));
	}

	[Fact]
	public void WinShowsTheStarsSavesTheGradeAndNextLoadsTheNextLevel()
	{
		// Right after the win, the gas button is disabled and next sits at scale (0, 0, 1). Four
		// more seconds bring three star sounds, the rate prompt, the win sound and a full-scale
		// next button.
		Play.StartLevel1();
		Win();
		Assert.True(GameData.isWin);
		Assert.True(Active("winMenu"));
		Assert.False(Play.Get<tk2dUIItem>("gasButton").enabled);
		Assert.Equal(new Vector3(0, 0, 1), Scale("winMenu/root/nextButton"));
		Play.Run("wait 4");
		Assert.Equal(3, Count("sound starSound"));
		foreach (string s in new string[] { "s1", "s2", "s3" })
			Assert.Equal(Vector3.one, Scale("winMenu/root/" + s));
		Assert.True(Play.Printed("rateme: level 1 completed"));
		Assert.True(Play.Printed("sound winSound"));
		Assert.Equal(Vector3.one, Scale("winMenu/root/nextButton"));
		// A quick win saves grade 3 under Level1 and sets CurrentLastLevel to 1.
		Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLastLevel", 0));

		Play.Run("click winMenu/root/moreGames", "click winMenu/root/shareFaceBook", "click winMenu/root/removeAds");
		Assert.True(Play.Printed("more games: shown"));
		Assert.True(Play.Printed("analytics: ShareFaceBook/Level1"));
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));

		// Next adds Level2; from its pause menu, level select shows Level1 with three lit stars,
		// Level2 unlocked and Level3 still locked.
		Play.Run("click winMenu/root/nextButton", "wait 5");
		Assert.True(Play.Printed("scene Level2 added"));
		Assert.Equal(2, GameData.currentLevel);
		Play.Run("click stopButton", "wait 2", "click stopMenu/root/chooseButton", "wait 3");
		Assert.Equal(3, Play.Get<LevelButtonControl>("Level1").grade);
		Assert.Equal(Build.SpriteId("star_light"), Play.Get<tk2dSprite>("Level1/star3").spriteId);
		Assert.False(Play.Get<LevelButtonControl>("Level2").lockFlag);
		Assert.True(Play.Get<LevelButtonControl>("Level3").lockFlag);
	}

	// the time left at the win picks 2/1/0 stars (3 in the win test), each with the star sound at a rising
	// pitch; the grade is saved only when better than the saved one (2 here)
	[Theory]
	[InlineData(25f, new float[] { 1f, 1.2f }, 2)]
	[InlineData(15f, new float[] { 1f }, 2)]
	[InlineData(5f, new float[0], 2)]
	public void TimeLeftPicksTheStarsAndOnlyABetterGradeIsSaved(float timeLeft, float[] pitches, int saved)
	{
		Play.StartLevel1();
		// The saved grade 2 is written before parking, so the save rule compares against it.
		PlayerPrefs.SetInt("Level1", 2);
		ParkCarAndDriveToTruckBay();
		// Steps one frame at a time, at most 600, until the win flag is set, so gameTime can be
		// overwritten before any star is counted.
		for (int i = 0; i < 600 && !GameData.isWin; i++)
			Engine.Step();
		GameData.gameTime = timeLeft;	// what a slower player would have left

		List<float> played = new List<float>();
		// Over 360 steps, each rise in the star-sound count records the pitch of the star source
		// at that step. For example, 25 s left gives two stars, at pitches 1 and 1.2.
		for (int i = 0; i < 360; i++)
		{
			int before = Count("sound starSound");
			Engine.Step();
			if (Count("sound starSound") > before)
				played.Add(Play.Get<AudioSource>("winMenu/starSound").pitch);
		}
		Assert.Equal(pitches, played.ToArray());
		string[] stars = { "s1", "s2", "s3" };
		// Stars that were shown end at scale one; the others stay at (0, 0, 1).
		for (int i = 0; i < 3; i++)
			Assert.Equal(i < pitches.Length ? Vector3.one : new Vector3(0, 0, 1), Scale("winMenu/root/" + stars[i]));
		Assert.Equal(Vector3.one, Scale("winMenu/root/nextButton"));
		// No row earns more than two stars, which is no better than the saved 2, so 2 remains in
		// every row.
		Assert.Equal(saved, PlayerPrefs.GetInt("Level1", -1));
	}

	// Next after the last level goes to level select, not to a level that does not exist
	[Fact]
	public void NextAfterTheLastLevelGoesToLevelSelect()
	{
		Play.Start();
		// Saves a grade for levels 1 to 39 before clicking Level40, which must then be added.
		for (int i = 1; i < 40; i++)
			PlayerPrefs.SetInt("Level" + i, 1);
		Play.Run("click b_StartGame", "wait 1", "click Level40", "wait 5");
		Assert.True(Play.Printed("scene Level40 added"));
		Win();
		Play.Run("wait 4");
		Assert.Equal(3, PlayerPrefs.GetInt("Level40", -1));
		// Clearing the output here means the checks see only what the next click prints: level
		// select loads, and no line names Level41 or an error.
		Play.output.Clear();
		Play.Run("click winMenu/root/nextButton", "wait 3");
		Assert.True(Play.Printed("scene ChooseLevel loaded"));
		Assert.False(Play.Printed("Level41"));
		Assert.False(Play.Printed("error"));
	}

	[Fact]
	public void AdsFollowTheLastLevelAndABoughtRemoveAdsHidesEveryRemoveAdsButton()
	{
		Play.Start();
		PlayerPrefs.SetInt("Level1", 1);
		PlayerPrefs.SetInt("Level2", 1);
		PlayerPrefs.SetInt("CurrentLastLevel", 2);
		// The preferences are written after a first start and read by this restart. With
		// CurrentLastLevel at 2, interstitials are off and the ad object is inactive.
		Play.Start(true);	// a restart reads them back
		Play.Run("wait 0.1");
		Assert.True(Play.Printed("ad: interstitials off"));
		Assert.False(Active("admobInstitialAd"));

		// the last level reaches startShowInstianAdLevelNum (3): interstitials on
		Play.Run("click b_StartGame", "wait 1", "click Level3", "wait 5");
		// Entering Level3 only skips the interstitial. Winning it raises CurrentLastLevel to 3,
		// which turns interstitials on.
		Assert.True(Play.Printed("ad: interstitial skipped"));
		Win();
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLastLevel", 0));
		Assert.True(ZallalinSDK.Instance().InterstitialsOn);
		Assert.True(Play.Printed("ad: interstitials on"));
		// After a restart with that value, the ad object is active and entering Level3 shows an
		// interstitial; the game is then paused and continued before the second win.
		Play.Start(true);
		Play.Run("wait 0.1");
		Assert.True(Active("admobInstitialAd"));
		Play.Run("click b_StartGame", "wait 1", "click Level3", "wait 5");
		Assert.True(Play.Printed("ad: interstitial shown"));
		Play.Run("click stopButton", "wait 1", "click stopMenu/root/continueButton", "wait 1");
		Win();

		// the purchase is left unpaid by the stand-in; only a test calls BuySucceeded
		Play.Run("wait 4", "click winMenu/root/removeAds", "wait 1");
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));
		Assert.Equal(0, PlayerPrefs.GetInt("HasBuyRemoveAds", 0));
		Assert.True(Active("winMenu/root/removeAds"));
		// moreGames' x is read before the purchase, so its shift of 2 afterwards can be checked.
		float moreGamesX = Engine.Find("winMenu/root/moreGames").transform.localPosition.x;
		// BuySucceeded saves HasBuyRemoveAds as 1, turns interstitials off and hides remove-ads on
		// the win and stop menus already built.
		ZallalinSDKManager.GetInstance().BuySucceeded();
		Assert.Equal(1, PlayerPrefs.GetInt("HasBuyRemoveAds", 0));
		Assert.False(ZallalinSDK.Instance().InterstitialsOn);
		Assert.False(Active("winMenu/root/removeAds"));
		Assert.False(Active("stopMenu/root/removeAds"));
		Assert.Equal(moreGamesX + 2f, Engine.Find("winMenu/root/moreGames").transform.localPosition.x, 3);

		// screens registered later hide theirs too, also after a restart
		Play.Run("click winMenu/root/chooseButton", "wait 3");
		Assert.False(Active("b_RemoveAds"));
		// Level select opened after the purchase, and the help screen after a restart, both keep
		// b_RemoveAds hidden and interstitials off.
		Play.Start(true);
		Play.Run("click b_Help", "wait 1");
		Assert.False(Active("b_RemoveAds"));
		Assert.False(ZallalinSDK.Instance().InterstitialsOn);

		// the share message joins its lines
		ZallalinSDKManager sdk = ZallalinSDKManager.GetInstance();
		string[] lines = sdk.shareTwitterMessage;
		// show prints the lines joined with nothing between them; once messageInMutiLines is set,
		// TwitterMessage puts a newline between them instead.
		Assert.Contains("TwitterMessage \"" + lines[0] + lines[1] + "\"", Show("ZallalinSDKManager(Clone)"));
		sdk.messageInMutiLines = true;
		Assert.Equal(lines[0] + "\n" + lines[1], sdk.TwitterMessage);
	}

	[Fact]
	public void EffectsShowInShow()
	{
		Play.Start();
		// ScaleTool pulses the start button on unscaled time
		Play.Run("wait 0.4");
		// At 0.4 s the start button's scale is off one, wider and flatter: x between 1.01 and
		// 1.05, y between 0.95 and 0.99.
		Assert.DoesNotContain("yaw 0, scale (1, 1, 1)", Show("b_StartGame"));
		Assert.InRange(Scale("b_StartGame").x, 1.01f, 1.05f);
		Assert.InRange(Scale("b_StartGame").y, 0.95f, 0.99f);
		Play.Run("click b_StartGame", "wait 1", "click Level1", "wait 5");

		// FlashControl blinks the bay arrow's renderer every half of FlashSpeed frames
		bool shown = Play.Get<Renderer>("SportCarStopStage/stageArrow").enabled;
		Play.Run("wait 0.0833");
		Assert.Contains("Renderer: enabled " + !shown, Show("SportCarStopStage/stageArrow"));

		// FlashButtonSprite pulses the tow button's alpha between 0.6 and 1
		float alpha = Play.Get<tk2dSprite>("upOrDownButton").color.a;
		// Two readings 0.1 s apart must differ, and the second must stay in the pulse range.
		Play.Run("wait 0.1");
		float alpha2 = Play.Get<tk2dSprite>("upOrDownButton").color.a;
		Assert.NotEqual(alpha, alpha2);
		Assert.InRange(alpha2, 0.6f, 1f);

		// PathArrow and SetPosition set their heights
		Assert.Contains("position (0, 0.01, -8)", Show("PathArrow"));
		Assert.Contains("position (14, 0.05, -20)", Show("SportCarStopStage/lightFrameTransform"));

		// TowBehaviorLineItem stretches the cable to the hook
		TowBehaviorLineItem line = Play.Get<TowBehaviorLineItem>("CraneRotationRootLine");
		// The expected z scale is the distance from the cable root to its target, printed to three
		// decimals in invariant culture to match show.
		float length = (line.targetConnect.position - line.itemRoot.position).magnitude;
		Assert.Contains("scale (1, 1, " + length.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + ")", Show("CraneRotationRootLine"));

		// wheelbang keeps the wheels on the ground, spins them as they roll and steers them
		Assert.Contains("position (-1, 0.5, -1.5)", Show("WheelRLMesh"));
		Vector3 camera = Engine.Find("cameraFollow").transform.position;
		// Driving forward 2 units while steering for a second spins the rear wheel past 100 and
		// turns the front wheel past 5. Lifting Car to y 3 raises the wheel mesh with it.
		Play.Run("move Car 0 0 2", "axis Horizontal 1", "wait 1");
		Assert.True(Play.Get<wheelbang>("WheelRLMesh").targetRotationValue.x > 100);
		Assert.True(Play.Get<wheelbang>("WheelFLMesh").targetRotationValue.y > 5);
		Play.Run("move Car 0 3 2", "wait 0.1");
		Assert.Contains("position (-1, 3.3, 0.5)", Show("WheelRLMesh"));
		// Car goes back to the origin with steering off, so the camera check starts from where the
		// camera was read before driving.
		Play.Run("axis Horizontal 0", "move Car 0 0 0", "wait 1");

		// SmoothFollow follows the truck
		Play.Run("move Car 0 0 10", "wait 1");
		// The camera must cover more than 8 of the 10 units within one second.
		Assert.True(Engine.Find("cameraFollow").transform.position.z > camera.z + 8);

		// OutLineFlash raises the connect circle's outline alpha while the circle is full
		Play.Run("move Car 0 0 0", "click upOrDownButton", "wait 2", "move Car 0.2 0 -12.7");
		// Hooks the car again and steps, at most 240 times, until the connect state prints; the
		// outline alpha must then be above zero.
		for (int i = 0; i < 240 && !Play.Printed("Connected Percent State"); i++)
			Engine.Step();
		Assert.True(Play.Get<OutLineFlash>("connectedPercentState/circleImage").currentOutColor.a > 0);
		Assert.DoesNotContain("currentOutColor RGBA(1, 1, 0, 0),", Show("connectedPercentState/circleImage"));
	}

	[Fact]
	public void EditorMenusRunTheirContextMenuMethods()
	{
		Play.Start();
		SettingControl setting = Play.Get<SettingControl>("setting");
		// Menu commands run named methods: SetShowPosition moves root to showPosition, and each
		// Get copies root's current position into its field.
		Play.Run("menu setting SetShowPosition");
		Assert.Equal(setting.showPosition, setting.root.localPosition);
		setting.root.localPosition = new Vector3(1, 2, 0);
		Play.Run("menu setting GetHidePosition", "menu setting GetShowInitPosition");
		Assert.Equal(new Vector3(1, 2, 0), setting.hidePosition);
		Assert.Equal(new Vector3(1, 2, 0), setting.showInitPosition);

		// ClearLevels empties level select; laying the buttons out twice leaves one set
		Play.Run("click b_StartGame", "wait 1");
		ChooseLevelControl choose = Play.Get<ChooseLevelControl>("ChooseLevelControl");
		choose.CreateLevelButtons();
		Play.Run("wait 0.1");
		Assert.Equal(40, Object.FindObjectsOfType<LevelButtonControl>().Length);
		Play.Run("menu ChooseLevelControl ClearLevels", "wait 0.1");
		Assert.Empty(Object.FindObjectsOfType<LevelButtonControl>());
		Assert.Empty(choose.levels);

		Play.StartLevel1();
		// AddLevelId only shows a tip here; the printed tip text is what is checked.
		Play.Run("menu GameMain AddLevelId");
		Assert.True(Play.Printed("tip: Show Button [OK]"));

		// the menus lay their buttons out from the first one
		foreach (string menu in new string[] { "stopMenu", "overMenu", "winMenu" })
		{
			// Each menu's menuButton is moved to y 5; SetButtonPosition must put it back at its
			// laid-out y.
			Transform menuButton = Engine.Find(menu + "/root/menuButton").transform;
			Vector3 laid = menuButton.localPosition;
			menuButton.localPosition = new Vector3(laid.x, 5, laid.z);
			Play.Run("menu " + menu + " SetButtonPosition");
			Assert.Equal(laid.y, menuButton.localPosition.y, 3);
		}

		// the level time table grows by levelAdjustTime, as set in the inspector
		LevelTimeManager times = Play.Get<LevelTimeManager>("TimeManager(Clone)");
		// With levelAdjustTime 5, level 1's time becomes 60 + 5 + 15 = 80, and its star times
		// become 45, 25 and 15.
		times.levelAdjustTime = 5;
		Play.Run("menu TimeManager(Clone) gameTimeArray", "menu TimeManager(Clone) AdjustGoldTimeArray",
			"menu TimeManager(Clone) AdjustGilverTimeArray", "menu TimeManager(Clone) AdjustCopperTimeArray");
		Assert.Equal(60 + 5 + 15f, times.GetGameTime(1));
		Assert.Equal(new int[] { 45, 25, 15 }, new int[] { times.GetGameWinGoldTime(1), times.GetGameWinGilverTime(1), times.GetGameWinCopperTime(1) });

		// setHeight puts the arrow at height 0.01, whatever its y was.
		Play.Run("move PathArrow 0 2 -8", "menu PathArrow setHeight");
		Assert.Equal(0.01f, Engine.Find("PathArrow").transform.position.y, 3);

		// Set Winover scales the light frame to (1.2, 1, 1.2); Get Normal then stores that as the
		// normal scale, and Set Normal applies it.
		Play.Run("menu SportCarStopStage Set Winover");
		Assert.Equal(new Vector3(1.2f, 1, 1.2f), Scale("SportCarStopStage/lightFrameTransform"));
		Play.Run("menu SportCarStopStage Get Normal", "menu SportCarStopStage Set Normal");
		Assert.Equal(new Vector3(1.2f, 1, 1.2f), Play.Get<StopStage>("SportCarStopStage").normalScaleVector);

		SetPosition frame = Play.Get<SetPosition>("SportCarStopStage/lightFrameTransform");
		// Get copies the whole local position; Set changes only y and keeps x and z, as (1, 0.05,
		// 2) shows.
		frame.transform.localPosition = new Vector3(1, 0.3f, 2);
		Play.Run("menu SportCarStopStage/lightFrameTransform GetTargetLocalPosition");
		Assert.Equal(new Vector3(1, 0.3f, 2), frame.targetLocalPosition);
		frame.targetLocalPosition = new Vector3(0, 0.05f, 0);
		Play.Run("menu SportCarStopStage/lightFrameTransform SetTargetLocalPosition");
		Assert.Equal(new Vector3(1, 0.05f, 2), frame.transform.localPosition);

		ScaleTool pulse = Play.Get<ScaleTool>("upOrDownButton/upOrDownButtonScaleTool");
		// Get and Set copy values between targetScale, initScale and the current scale.
		// SetInitScale restores the earlier initScale, (1.2, 1.2, 1), not the (2, 2, 1) just
		// captured as the target.
		Play.Run("menu upOrDownButton/upOrDownButtonScaleTool SetInitTargetScale");
		Assert.Equal(pulse.targetScale, pulse.transform.localScale);
		Play.Run("menu upOrDownButton/upOrDownButtonScaleTool GetInitScale");
		Assert.Equal(pulse.targetScale, pulse.initScale);
		pulse.transform.localScale = new Vector3(2, 2, 1);
		Play.Run("menu upOrDownButton/upOrDownButtonScaleTool GetInitTargetScale", "menu upOrDownButton/upOrDownButtonScaleTool SetInitScale");
		Assert.Equal(new Vector3(2, 2, 1), pulse.targetScale);
		Assert.Equal(new Vector3(1.2f, 1.2f, 1), pulse.transform.localScale);
		// Fails if any command in the run printed a line containing "error".
		Assert.False(Play.Printed("error"));
	}
}
