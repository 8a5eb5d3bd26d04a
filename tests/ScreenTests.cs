/*
 * Drives the start, settings, help, level-select and loading screens through scripted input
 * commands passed to Play.Run. Each test then checks what followed: object state found by name,
 * the lines logged to Play.output, saved PlayerPrefs and Unity's static settings. Play.Start
 * resets the run before each test, and Play.Start with keepPrefs true restarts while keeping the
 * saved values. That restart is how the tests check what survives into the next run. The helpers
 * below turn scene objects into values the assertions compare: positions, scales, lit sprites and
 * log counts.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The screens before play and screen sleep, played through the host's scenes.
public class ScreenTests
{
	// a quick swipe to the left: the next page
	static readonly string[] swipe = { "mouse 640 360", "press movePageButton", "mouse 500 360", "release movePageButton", "wait 0.5" };

	/// <summary>
	/// Unity's Vector3 equality tolerates tiny float differences, so slid or scaled objects that
	/// stop a hair off target still pass, and the message shows both values.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(expected == actual, "expected " + expected + ", got " + actual);
	}

	static Vector3 Scale(string name)
	{
		return Engine.Find(name).transform.localScale;
	}

	static float X(string name)
	{
		return Engine.Find(name).transform.position.x;
	}

	/// <summary>
	/// Tells a lit dot or star from an unlit one by its sprite id: names starting with "dot" are
	/// checked against dot_light, anything else, such as "Level2/star1", against star_light.
	/// </summary>
	static bool Lit(string name)
	{
		return Play.Get<tk2dSprite>(name).spriteId == Build.SpriteId(name.StartsWith("dot") ? "dot_light" : "star_light");
	}

	/// <summary>
	/// Counts log lines containing the text, so a test can require that a load or add happened
	/// exactly once rather than merely at all.
	/// </summary>
	static int Count(string text)
	{
		return Play.output.FindAll(line => line.Contains(text)).Count;
	}

	[Fact]
	public void StartScreenReadsTheSaveAndItsButtonsLeadOn()
	{
		Play.Start();
		// Set after Start; the following wait lets the start screen read it before the ad object
		// is checked.
		PlayerPrefs.SetInt("CurrentLastLevel", 3);	// interstitials on
		Play.Run("wait 0.1");
		Assert.True(Engine.Find("admobInstitialAd").activeSelf);
		AudioSource music = Play.Get<AudioSource>("bgMusic");
		Assert.True(music.isPlaying);
		Assert.False(music.mute);

		// The close button removes the start dialog, so the later returns to this screen show that
		// it stays gone.
		Play.Run("click b_MoreGame", "click b_shareFacebook", "click b_ShareTwitter", "click closeDialog");
		Assert.True(Play.Printed("more games: shown"));
		Assert.True(Play.Printed("analytics: ShareFaceBook/StartSurface"));
		Assert.True(Play.Printed("url https://www.facebook.com/SampleStudioPage"));
		Assert.True(Play.Printed("analytics: ShareTwitter/StartSurface"));
		Assert.True(Play.Printed("url https://twitter.com/samplestudiopage"));
		Assert.True(Engine.Find("startDialog") == null);

		Play.Run("click b_Help", "wait 1");
		Assert.Equal("Help", Application.loadedLevelName);
		Play.Run("click b_Goback", "wait 1");
		Assert.True(Engine.Find("startDialog") == null);
		Play.Run("click b_StartGame", "wait 1");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);

		// Back on the start screen, Escape asks the engine to quit, and the quit handler logs the
		// sleep timeout it restores.
		Play.Run("click b_Goback", "wait 1", "keydown Escape", "keyup Escape");
		Assert.True(Engine.quitRequested);
		Assert.True(Play.Printed("OnApplicationQuit :  Sleep Time Out -2"));
	}

	[Fact]
	public void SettingsSlideAndSaveSoundAndMusicForTheNextRun()
	{
		Play.Start();
		SettingControl setting = Play.Get<SettingControl>("setting");
		// the second click comes while the panel slides in
		Play.Run("click b_Setting", "wait 0.2", "click b_Setting", "wait 0.4");
		// Still shown after the second click, so a click during the slide does not reverse it.
		Assert.True(setting.inShowState);
		Near(setting.showPosition, setting.root.localPosition);

		// Clicking an "On" button hides it (scale zero) and shows its "Off" twin; the saved values
		// come out as 1 for off and, further down, 2 for on.
		Play.Run("click soundOn", "click BgmOn");
		Near(Vector3.zero, Scale("soundOn"));
		Near(Vector3.one, Scale("soundOff"));
		Near(Vector3.zero, Scale("BgmOn"));
		Near(Vector3.one, Scale("BgmOff"));
		Assert.True(Play.Get<AudioSource>("bgMusic").mute);
		Assert.True(Play.Printed("ui sound: off"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundValue"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("BgmValue"));

		// The same ignored second click while the panel slides out, so it ends hidden.
		Play.Run("click b_Setting", "wait 0.3", "click b_Setting", "wait 0.5");
		Assert.False(setting.inShowState);
		Near(setting.hidePosition, setting.root.localPosition);

		// A fresh run over the saved values: both settings come back off and the music starts
		// muted.
		Play.Start(keepPrefs: true);
		Play.Run("wait 0.1");
		Assert.False(GameData.isOnSound);
		Assert.False(GameData.isOnBgm);
		Near(Vector3.one, Scale("soundOff"));
		Near(Vector3.one, Scale("BgmOff"));
		Assert.True(Play.Printed("sound bgMusic (muted)"));

		Play.Run("click b_Setting", "wait 0.6", "click soundOff", "click BgmOff");
		Near(Vector3.one, Scale("soundOn"));
		Near(Vector3.one, Scale("BgmOn"));
		Assert.False(Play.Get<AudioSource>("bgMusic").mute);
		Assert.Equal(2f, PlayerPrefs.GetFloat("SoundValue"));
		Assert.Equal(2f, PlayerPrefs.GetFloat("BgmValue"));
	}

	[Fact]
	public void HelpPagesSwipeToTheLastAndBackLeads()
	{
		Play.Start();
		Play.Run("click b_Help", "wait 1");
		HelpControl help = Play.Get<HelpControl>("HelpControl");
		Assert.True(Lit("dot1"));
		// The pages sit 3.5 units apart, so page n rests at x = -3.5 * n: one swipe gives -3.5.
		Play.Run(swipe);
		Assert.Equal(1, help.currentPage);
		Assert.Equal(-3.5f, X("pagesParent"), 3);
		Assert.True(Lit("dot2"));
		Assert.False(Lit("dot1"));

		// Two more swipes move only one page, so page 2 at -7 is the last help page and the extra
		// swipe is absorbed.
		Play.Run(swipe);
		Play.Run(swipe);
		Assert.Equal(2, help.currentPage);
		Assert.Equal(-7f, X("pagesParent"), 3);
		Assert.True(Lit("dot3"));

		// The purchase goes unpaid, so the remove-ads button stays active.
		Play.Run("click b_RemoveAds");
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));
		Assert.True(Engine.Find("b_RemoveAds").activeSelf);
		Play.Run("click b_Goback", "wait 1");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectLocksUntilThePreviousLevelHasAGrade()
	{
		Play.Start();
		Play.Run("click b_StartGame", "wait 1");
		// A fresh save opens only level 1: its lock is off, level 2 shows the lock icon and hides
		// its number, and clicking it loads nothing.
		Assert.True(Lit("dot1") && !Lit("dot2"));
		Assert.False(Play.Get<LevelButtonControl>("Level1").lockFlag);
		Assert.True(Play.Get<LevelButtonControl>("Level2").lockFlag);
		Near(Vector3.one, Scale("Level2/lockLevel"));
		Near(Vector3.zero, Play.Get<tk2dSprite>("Level2/levelNum0").scale);
		Play.Run("click Level2", "wait 2");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Assert.False(Play.Printed("scene City"));

		// as a win stores them
		PlayerPrefs.SetInt("Level1", 1);
		// Level 1 with one star opens level 2, whose own grade of 2 lights two stars; the screen
		// is re-entered so the buttons read the new values.
		PlayerPrefs.SetInt("Level2", 2);
		Play.Run("click b_Goback", "wait 1", "click b_StartGame", "wait 1");
		Assert.False(Play.Get<LevelButtonControl>("Level2").lockFlag);
		Near(Vector3.zero, Scale("Level2/lockLevel"));
		Near(Vector3.one, Play.Get<tk2dSprite>("Level2/levelNum0").scale);
		Assert.Equal(Build.SpriteId("num2"), Play.Get<tk2dSprite>("Level2/levelNum0").spriteId);
		Assert.True(Lit("Level2/star1") && Lit("Level2/star2") && !Lit("Level2/star3"));

		Play.Run(swipe);
		Assert.Equal(1, Play.Get<ChooseLevelControl>("ChooseLevelControl").currentPage);
		Assert.True(Lit("dot2"));
		Assert.False(Lit("dot1"));

		Play.Run("click b_MoreGame", "click b_RemoveAds");
		Assert.True(Play.Printed("more games: shown"));
		Assert.True(Play.Printed("billing: purchase of remove_ads_pack unpaid"));
		Assert.True(Engine.Find("b_RemoveAds").activeSelf);
		Play.Run("click b_Goback", "wait 1");
		Assert.Equal("StartSurface", Application.loadedLevelName);

		// an open level starts cleanly, its clock running, wherever its load falls among the fixed steps
		for (int frames = 0; frames < 6; frames++)
		{
			// True keeps the saved grades, so level 3 is open because level 2 holds a grade. Each
			// pass delays the click by one more 1/60 s, from 1.0 to about 1.083 s.
			Play.Start(true);
			Play.Run("click b_StartGame", "wait " + (1f + frames / 60f).ToString(CultureInfo.InvariantCulture), "click Level3", "wait 5");
			float left = GameData.gameTime;
			Play.Run("wait 1");
			// The level's clock counts down: one second of play lowers gameTime by 1, compared to
			// one decimal place.
			Assert.Equal(left - 1f, GameData.gameTime, 1);
			Assert.False(Play.Printed("ERROR"), string.Join("\n", Play.output));
		}
	}

	// Plays frame by frame until the overlay has gone: the percent rises through in-between values
	// to 100, the maskers (limits 0..2 and 0..3) end at their upper limits, the second one after
	// passing in between.
	static void WatchLoading()
	{
		// The loop ends when the overlay object is destroyed, since a destroyed Unity object tests
		// false.
		Loading loading = Play.Get<Loading>("Loading(Clone)");
		List<int> percents = new List<int>();
		bool between = false;
		// At most 300 frames of about 1/60 s, roughly five seconds, before the test gives up.
		for (int i = 0; i < 300 && loading; i++)
		{
			Play.Run("wait 0.0167");
			// The label reads like "45%"; trimming the sign leaves the number to parse.
			percents.Add(int.Parse(loading.percentText.text.TrimEnd('%')));
			float x = loading.maskers[1].transform.localPosition.x;
			// Strictly inside 0.01..2.99, so only a frame caught mid-slide counts, not the start
			// or end values.
			between |= x > 0.01f && x < 2.99f;
		}
		Assert.False(loading);
		// The percent may stall between frames but never drops.
		for (int i = 1; i < percents.Count; i++)
			Assert.True(percents[i] >= percents[i - 1], string.Join(" ", percents));
		Assert.Equal(100, percents[percents.Count - 1]);
		Assert.Contains(percents, p => p > 0 && p < 90);
		Assert.True(between);
		Assert.Equal(2f, loading.maskers[0].transform.localPosition.x, 3);
		Assert.Equal(3f, loading.maskers[1].transform.localPosition.x, 3);
	}

	[Fact]
	public void LoadingShowsItsProgressThenAddsTheLevelOnceAndGoes()
	{
		Play.Start();
		// to ChooseLevel: loaded at once, the bar follows the load's progress
		Play.Run("click b_StartGame");
		WatchLoading();
		Assert.Equal("ChooseLevel", Application.loadedLevelName);

		// a level: the delay and the ad delay first, then City loads and the level is added
		Time.timeScale = 0.5f;
		Play.Run("click Level1");
		// Clicking a level puts the time scale back to 1 at once, before the load ends.
		Assert.Equal(1f, Time.timeScale);
		WatchLoading();
		Assert.Equal(1, Count("scene City loaded"));
		Assert.Equal(1, Count("scene Level1 added"));
		Assert.Equal(1, GameData.currentLevel);
		Assert.True(Engine.Find("Loading(Clone)") == null);
		Assert.True(Play.Printed("animation animation1 plays Dot"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ScreenSleepFollowsFocusAndOneManagerSurvivesTheScenes()
	{
		Play.Start();
		ScreenSleepManager first = Play.Get<ScreenSleepManager>("ScreenSleepManager");
		Play.Run("focus");
		// Focus keeps the screen awake; losing focus or pausing hands control back to the system
		// setting.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Play.Run("unfocus");
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Play.Run("resume");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		Play.Run("click b_StartGame", "wait 1", "pause");
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		// The manager found after the scene change is the same object created on the start screen.
		Assert.Same(first, Object.FindObjectsOfType<ScreenSleepManager>()[0]);

		// StartSurface again brings a second manager, which goes
		Play.Run("click b_Goback", "wait 1");
		// Only the first manager remains after the start scene loads again.
		ScreenSleepManager[] managers = Object.FindObjectsOfType<ScreenSleepManager>();
		Assert.Single(managers);
		Assert.Same(first, managers[0]);
		Play.Run("focus");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// Quitting restores the system setting as well.
		Play.Run("quit");
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
	}

	[Fact]
	public void ALevelOpensOnItsOwnGradeOrAStarOnThePreviousAndShowsBothDigits()
	{
		Play.Start();
		PlayerPrefs.SetInt("Level1", 1);	// level 2 open, no stars of its own
		PlayerPrefs.SetInt("Level2", 0);	// open, but no star: level 3 stays locked
		PlayerPrefs.SetInt("Level5", 3);	// open on its own grade; level 6 opens after it
		PlayerPrefs.SetInt("Level12", 1);
		Play.Run("click b_StartGame", "wait 1");

		// Level 2 opens on level 1's star but shows no stars of its own, and its zero grade keeps
		// level 3 locked.
		Assert.False(Play.Get<LevelButtonControl>("Level2").lockFlag);
		Assert.False(Lit("Level2/star1"));
		Assert.True(Play.Get<LevelButtonControl>("Level3").lockFlag);
		// Level 5 opens on its own grade though level 4 has none, and that grade opens level 6 but
		// not level 7.
		Assert.False(Play.Get<LevelButtonControl>("Level5").lockFlag);
		Assert.True(Lit("Level5/star1") && Lit("Level5/star2") && Lit("Level5/star3"));
		Assert.False(Play.Get<LevelButtonControl>("Level6").lockFlag);
		Assert.True(Play.Get<LevelButtonControl>("Level7").lockFlag);

		Assert.False(Play.Get<LevelButtonControl>("Level12").lockFlag);
		// levelNum0 holds the ones digit and levelNum1 the tens: 12 shows num2 then num1.
		Assert.Equal(Build.SpriteId("num2"), Play.Get<tk2dSprite>("Level12/levelNum0").spriteId);
		Assert.Equal(Build.SpriteId("num1"), Play.Get<tk2dSprite>("Level12/levelNum1").spriteId);
		Assert.True(Lit("Level12/star1") && !Lit("Level12/star2"));

		// A locked level's click loads nothing, even after three seconds.
		Play.Run("click Level3", "wait 3");
		Assert.False(Play.Printed("scene City"));
	}

	[Fact]
	public void PageSwipesClampAtBothEndsAndSlowOrShortDragsSnapBack()
	{
		Play.Start();
		Play.Run("click b_StartGame", "wait 1");
		ChooseLevelControl choose = Play.Get<ChooseLevelControl>("ChooseLevelControl");

		// right at the first page
		Play.Run("mouse 640 360", "press movePageButton", "mouse 780 360", "release movePageButton", "wait 0.5");
		// A rightward swipe on the first page is clamped: the page and position stay at 0.
		Assert.Equal(0, choose.currentPage);
		Assert.Equal(0f, X("pagesParent"), 3);

		// held too long: the pages follow the drag, then snap back
		Play.Run("mouse 640 360", "press movePageButton", "mouse 500 360", "wait 1");
		// While held, the pages follow the pointer at 0.01 units per pixel: 640 - 500 = 140 px
		// gives -1.4.
		Assert.Equal(-1.4f, X("pagesParent"), 3);
		Play.Run("release movePageButton", "wait 0.5");
		Assert.Equal(0, choose.currentPage);
		Assert.Equal(0f, X("pagesParent"), 3);

		// quick but shorter than movePageMinXOffset
		Play.Run("mouse 640 360", "press movePageButton", "mouse 600 360", "release movePageButton", "wait 0.5");
		// A 40 px drag is below the minimum offset, so no page change.
		Assert.Equal(0, choose.currentPage);

		// dragged past half a page: that page, not one more
		Play.Run("mouse 640 360", "press movePageButton", "mouse 400 360", "release movePageButton", "wait 0.5");
		// A 240 px drag moves 2.4 units, past half of the 3.5-unit page, so the pages settle on
		// page 1 at -3.5.
		Assert.Equal(1, choose.currentPage);
		Assert.Equal(-3.5f, X("pagesParent"), 3);

		// From page 1, three swipes reach page 3 at -3.5 * 3 = -10.5, and the fourth dot lights in
		// place of the third.
		Play.Run(swipe);
		Play.Run(swipe);
		Play.Run(swipe);
		Assert.Equal(3, choose.currentPage);
		Assert.Equal(-10.5f, X("pagesParent"), 3);
		Assert.True(Lit("dot4"));
		Assert.False(Lit("dot3"));
	}
}
