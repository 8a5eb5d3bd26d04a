// The menu scenes (StartSurface, Help, ChooseLevel) and the prefabs the game loads, built in code
// as the Unity editor held them: objects named after the fields that hold them, blank art and
// sound, plain values where the code leaves them to the scene.
using System.Collections.Generic;
using UnityEngine;

public static class MenuScenes
{
	// level-button prefabs held in ChooseLevelControl.levelPrefabs
	static List<GameObject> levelPrefabs;

	/// <summary>
	/// Registers the three menu scenes and four prefabs with Engine by name, then fills
	/// levelPrefabs. BuildChooseLevel reads that list, so Register has to run before ChooseLevel is
	/// loaded, or the control is handed null.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("StartSurface", BuildStartSurface);
		Engine.RegisterScene("Help", BuildHelp);
		Engine.RegisterScene("ChooseLevel", BuildChooseLevel);

		Engine.RegisterPrefab("TimeManager", BuildTimeManager);
		Engine.RegisterPrefab("Prefab/Loading", BuildLoading);
		Engine.RegisterPrefab("Prefab/ZallalinSDKManager", BuildSDKManager);
		Engine.RegisterPrefab("Prefab/TimeReduce", BuildTimeReduce);

		levelPrefabs = new List<GameObject>();
		// Both prefabs come from the same builder, so here "LevelButton" and "LevelButtonTens"
		// differ only in name. The list order is the order ChooseLevelControl gets them in.
		levelPrefabs.Add(Engine.Prefab("LevelButton", BuildLevelButton));
		levelPrefabs.Add(Engine.Prefab("LevelButtonTens", BuildLevelButton));
	}

	// ---------------------------------------------------------------- StartSurface

	static void BuildStartSurface()
	{
		Build.Camera("UICamera", null, new Vector3(0, 0, -10));

		StartSurfaceControl control = Build.Obj("StartSurfaceControl", null).AddComponent<StartSurfaceControl>();
		Transform t = control.transform;
		control.b_StartGame = Build.Button("b_StartGame", t, new Vector3(0, -1f, 0));
		control.b_StartGame.gameObject.AddComponent<ScaleTool>();	// the start button pulses (ScaleTool's defaults)
		control.b_MoreGame = Build.Button("b_MoreGame", t, new Vector3(-4f, -3f, 0));
		control.b_shareFacebook = Build.Button("b_shareFacebook", t, new Vector3(-2.5f, -3f, 0));
		control.b_ShareTwitter = Build.Button("b_ShareTwitter", t, new Vector3(-1f, -3f, 0));
		control.b_Help = Build.Button("b_Help", t, new Vector3(4f, -3f, 0));
		control.b_Setting = Build.Button("b_Setting", t, new Vector3(5.5f, -3f, 0));

		// settings panel: slides from off-screen right to the right edge
		SettingControl setting = Build.Obj("setting", null).AddComponent<SettingControl>();
		control.setting = setting;
		// The root starts at x 8, the same value as showInitPosition and hidePosition, so the
		// panel begins hidden. showPosition at x 5.5 is 2.5 units further left.
		setting.root = Build.Obj("root", setting.transform, new Vector3(8f, -1f, 0)).transform;
		setting.soundOn = Build.Button("soundOn", setting.root, new Vector3(0, 0.6f, 0));
		// soundOn and soundOff sit at the same spot (y 0.6), and BgmOn and BgmOff share y -0.6, so
		// each pair fills one slot. Which one of a pair shows is up to SettingControl.
		setting.soundOff = Build.Button("soundOff", setting.root, new Vector3(0, 0.6f, 0));
		setting.BgmOn = Build.Button("BgmOn", setting.root, new Vector3(0, -0.6f, 0));
		setting.BgmOff = Build.Button("BgmOff", setting.root, new Vector3(0, -0.6f, 0));
		setting.bgMusic = Build.Sound("bgMusic", setting.transform);
		setting.bgMusic.loop = true;
		setting.showInitPosition = new Vector3(8f, -1f, 0);
		setting.showPosition = new Vector3(5.5f, -1f, 0);
		setting.hidePosition = new Vector3(8f, -1f, 0);

		// ad slot: shown by ZallalinSDKManager while interstitials are on
		GameObject ad = Build.Obj("admobInstitialAd", null, new Vector3(0, 3f, 0));
		control.admobInstitialAd = ad.AddComponent<ZallalinAdMob>();
		// The component is added first and the object then deactivated, so the ad slot starts
		// hidden until something turns it on.
		ad.SetActive(false);

		// the start dialog, closed by its first button
		GameObject dialog = Build.Obj("startDialog", null);
		GameObject cube = Build.Obj("Cube", dialog.transform);
		GameObject panel = Build.Sprite("StartGameDisplayDialog", dialog.transform, Vector3.zero).gameObject;
		DisplayWidgetsControl widgets = dialog.AddComponent<DisplayWidgetsControl>();
		widgets.widgets = new GameObject[] { cube, panel };
		// The close button is a child of the panel at z -1, so it sits in front of the panel
		// sprite. The cube and the panel are the widgets DisplayWidgetsControl works on.
		widgets.buttons = new tk2dUIItem[] { Build.Button("closeDialog", panel.transform, new Vector3(2f, 1.5f, -1f)) };

		// Scene-wide managers with no fields set; they keep their component defaults.
		Build.Obj("tk2dUIAudioManager", null).AddComponent<tk2dUIAudioManager>();
		Build.Obj("ScreenSleepManager", null).AddComponent<ScreenSleepManager>();
	}

	// ---------------------------------------------------------------- Help

	static void BuildHelp()
	{
		Camera camera = Build.Camera("UICamera", null, new Vector3(0, 0, -10));

		HelpControl help = Build.Obj("HelpControl", null).AddComponent<HelpControl>();
		Transform t = help.transform;
		help.UICamera = camera;
		help.pagesParent = Build.Obj("pagesParent", t).transform;
		help.helpPages = new Transform[3];
		for (int i = 0; i < 3; i++)
			help.helpPages[i] = Build.Sprite("page" + (i + 1), help.pagesParent, new Vector3(help.pageInterval * i, 0, 0)).transform;
		// The dot count matches helpPages, one dot a page.
		help.dots = Dots(t, 3);
		help.dotsLightSpriteId = Build.SpriteId("dot_light");
		help.dotsDarkSpriteId = Build.SpriteId("dot_dark");
		// Plain tuning values for telling a tap from a swipe, left as the scene held them.
		help.clickMaxOffset = 0.1f;
		help.movePageMaxDeltaTime = 0.5f;
		help.movePageMinXOffset = 0.5f;

		// The out parameters write the three buttons straight into HelpControl's fields.
		AddBottomButtons(t, out help.b_Goback, out help.b_MoreGame, out help.b_RemoveAds);
		help.movePageButton = PageArea(t);
		help.bgMusic = Build.Sound("bgMusic", t);
		help.bgMusic.loop = true;
	}

	// one dot a page, centred under the pages, the first lit as the scene was saved
	static tk2dSprite[] Dots(Transform parent, int count)
	{
		tk2dSprite[] dots = new tk2dSprite[count];
		for (int i = 0; i < count; i++)
		{
			// x = 0.4i - 0.2(count - 1) centres the row on 0 with 0.4 spacing. For count 3 that
			// gives -0.4, 0 and 0.4; for count 4 it gives -0.6, -0.2, 0.2 and 0.6, all at y -2.5.
			dots[i] = Build.Sprite("dot" + (i + 1), parent, new Vector3(0.4f * i - 0.2f * (count - 1), -2.5f, 0));
			dots[i].SetSprite(Build.SpriteId(i == 0 ? "dot_light" : "dot_dark"));
		}
		return dots;
	}

	// ---------------------------------------------------------------- ChooseLevel

	static void BuildChooseLevel()
	{
		Camera camera = Build.Camera("UICamera", null, new Vector3(0, 0, -10));

		ChooseLevelControl choose = Build.Obj("ChooseLevelControl", null).AddComponent<ChooseLevelControl>();
		Transform t = choose.transform;
		choose.UICamera = camera;
		choose.pagesParent = Build.Obj("pagesParent", t).transform;
		choose.pages = new Transform[4];
		for (int i = 0; i < 4; i++)
			choose.pages[i] = Build.Obj("page" + (i + 1), choose.pagesParent, new Vector3(choose.pageInterval * i, 0, 0)).transform;
		choose.dots = Dots(t, 4);
		choose.dotsLightSpriteId = Build.SpriteId("dot_light");
		choose.dotsDarkSpriteId = Build.SpriteId("dot_dark");
		// 5 x 2 buttons a page, inside the 3.5 page interval
		choose.initPosition = new Vector3(-1.4f, 0.5f, 0);
		choose.elementXOffset = 0.7f;
		choose.elementYOffset = -1.0f;
		choose.tweenPageTime = 0.3f;
		choose.clickMaxOffset = 0.1f;
		choose.movePageMaxDeltaTime = 0.5f;
		choose.movePageMinXOffset = 0.5f;
		// This is the list filled in Register, shared by every build of this scene.
		choose.levelPrefabs = levelPrefabs;

		AddBottomButtons(t, out choose.b_Goback, out choose.b_MoreGame, out choose.b_RemoveAds);
		choose.movePageButton = PageArea(t);
		choose.bgMusic = Build.Sound("bgMusic", t);
		choose.bgMusic.loop = true;

		// as the editor did when the scene was made
		choose.CreateLevelButtons();
	}

	/// <summary>
	/// Help and ChooseLevel share these three buttons at y -3. The slots at x 4 and 5.5 are the
	/// ones b_Help and b_Setting take on StartSurface.
	/// </summary>
	static void AddBottomButtons(Transform parent, out tk2dUIItem back, out tk2dUIItem moreGame, out tk2dUIItem removeAds)
	{
		back = Build.Button("b_Goback", parent, new Vector3(-5.5f, -3f, 0));
		moreGame = Build.Button("b_MoreGame", parent, new Vector3(4f, -3f, 0));
		removeAds = Build.Button("b_RemoveAds", parent, new Vector3(5.5f, -3f, 0));
	}

	// a large button behind the pages that takes the swipes
	static tk2dUIItem PageArea(Transform parent)
	{
		// At z 1 the area lies behind the pages at z 0.
		tk2dUIItem item = Build.Button("movePageButton", parent, new Vector3(0, 0, 1f));
		// The collider is widened to 12.8 by 5 so swipes anywhere over the pages reach this item.
		item.GetComponent<BoxCollider>().size = new Vector3(12.8f, 5f, 0.1f);
		return item;
	}

	static void BuildLevelButton(GameObject go)
	{
		// A 0.6 square button in columns 0.7 apart leaves a 0.1 gap between neighbours.
		go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.1f);
		tk2dSprite back = go.AddComponent<tk2dSprite>();
		back.Collection = Build.Sprites;
		back.SetSprite(Build.SpriteId("button_up"));
		LevelButtonControl level = go.AddComponent<LevelButtonControl>();
		level.button = go.AddComponent<tk2dUIItem>();
		// Index 0 sits right of centre at x 0.1 and index 1 left at x -0.1.
		level.levelNum = new tk2dSprite[] {
			Build.Sprite("levelNum0", go.transform, new Vector3(0.1f, 0, -0.1f)),
			Build.Sprite("levelNum1", go.transform, new Vector3(-0.1f, 0, -0.1f))
		};
		level.levelNumIdFormatHead = "num";
		// The lock at z -0.2 lies in front of the digits and stars at -0.1, which lie in front of
		// the backing sprite at z 0.
		level.lockLevel = Build.Sprite("lockLevel", go.transform, new Vector3(0, 0, -0.2f));
		level.lockLevel.SetSprite(Build.SpriteId("lock"));
		level.lightStartId = Build.SpriteId("star_light");
		level.darkStarId = Build.SpriteId("star_dark");
		// The three stars sit 0.2 apart in a row 0.3 below the button's centre.
		level.star1 = Build.Sprite("star1", go.transform, new Vector3(-0.2f, -0.3f, -0.1f));
		level.star2 = Build.Sprite("star2", go.transform, new Vector3(0, -0.3f, -0.1f));
		level.star3 = Build.Sprite("star3", go.transform, new Vector3(0.2f, -0.3f, -0.1f));
	}

	// ---------------------------------------------------------------- prefabs

	static void BuildTimeManager(GameObject go)
	{
		// the release build
		go.AddComponent<LevelTimeManager>().debugVersion = false;
	}

	static void BuildSDKManager(GameObject go)
	{
		go.AddComponent<ZallalinSDKManager>().startShowInstianAdLevelNum = 3;
	}

	static void BuildTimeReduce(GameObject go)
	{
		TimeReduceControl reduce = go.AddComponent<TimeReduceControl>();
		reduce.text = Build.Text("text", go.transform, Vector3.zero, "-3s");
		// The text starts at the root's centre with "-3s"; the target is one unit above it.
		reduce.targetLocalPosition = new Vector3(0, 1f, 0);
	}

	static void BuildLoading(GameObject go)
	{
		Transform t = go.transform;
		Loading loading = go.AddComponent<Loading>();
		// The backdrop is at z -5 and every other part at -6, so all of them draw in front of it.
		loading.loadingBackdrop = Build.Sprite("loadingBackdrop", t, new Vector3(0, 0, -5f));
		loading.maskers = new PropertyAccessor[] {
			Build.Add<PropertyAccessor>("masker1", t, new Vector3(0, -2f, -6f)),
			Build.Add<PropertyAccessor>("masker2", t, new Vector3(0, -2.5f, -6f))
		};
		// Each limit pairs with the masker at the same index: masker1 with (0, 2), masker2 with
		// (0, 3). Both arrays must stay the same length.
		loading.maskerLocalPositionLimit = new Vector2[] { new Vector2(0, 2f), new Vector2(0, 3f) };
		loading.percentText = Build.Text("percentText", t, new Vector3(0, -1.5f, -6f), "0%");

		LoadingWidgetControl widget = Build.Add<LoadingWidgetControl>("loadingWidget", t, new Vector3(0, 0, -6f));
		widget.car = Build.Sprite("car", widget.transform, Vector3.zero);
		widget.LoadingStripe = Build.Sprite("LoadingStripe", widget.transform, new Vector3(0, -0.5f, 0));
		tk2dSpriteAnimator animator = Build.Add<tk2dSpriteAnimator>("animation1", widget.transform, new Vector3(0, 0.5f, 0));
		// The animator's object gets a sprite on the shared collection and a one-clip library
		// named "Dot", which is then set as the animator's Library.
		animator.gameObject.AddComponent<tk2dSprite>().Collection = Build.Sprites;
		tk2dSpriteAnimation library = animator.gameObject.AddComponent<tk2dSpriteAnimation>();
		library.clipNames = new string[] { "Dot" };
		animator.Library = library;
		widget.animation1 = animator;
	}
}
