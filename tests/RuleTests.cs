/*
 * Tests single game classes on their own, outside the scenes. Each test builds inactive game
 * objects with Make, sets their fields, then activates them or calls methods directly, and checks
 * the values. The constructor resets the engine and game data for each test and sends printed
 * output into Play.output.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the game's own classes.
public class RuleTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one.
	/// </summary>
	public RuleTests()
	{
		Engine.Reset();
		Engine.Output = Play.output.Add;
		GameData.Reset();
	}

	/// <summary>
	/// The object is made inactive before the component is added, so Unity delays Awake until
	/// SetActive(true). This leaves time to set fields first.
	/// </summary>
	static T Make<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		return c;
	}

	[Fact]
	public void TimeStringsFoldHoursIntoMinutesAndShowTheHud()
	{
		// 3725.5 s is 62 min 5.5 s. By default hours fold into minutes, the true flag splits out
		// 01 hour, and one decimal shows the .5.
		Assert.Equal("62:05", ExtensionMethod.GetTimeTypeString(3725.5f));
		Assert.Equal("01:02:05", ExtensionMethod.GetTimeTypeString(3725.5f, 2, ":", 0, true));
		Assert.Equal("62:05.5", ExtensionMethod.GetTimeTypeString(3725.5f, 2, ":", 1));

		TimeInfo info = Make<TimeInfo>("timeText");
		info.TimetextAll = info.gameObject.AddComponent<tk2dTextMesh>();
		info.Timetext = new tk2dTextMesh[] { Make<tk2dTextMesh>("a"), Make<tk2dTextMesh>("b"), Make<tk2dTextMesh>("c") };
		info.FreshTime(65);
		Assert.Equal("Time:01:05s", info.TimetextAll.text);
		// For 65 s, the digit meshes take the tail of "01:05s" in reverse order: "s", "5", "0".
		Assert.Equal("s", info.Timetext[0].text);
		Assert.Equal("5", info.Timetext[1].text);
		Assert.Equal("0", info.Timetext[2].text);
	}

	[Fact]
	public void LevelTimesClampTheLevelAndTheDebugTableDoublesTheLast()
	{
		LevelTimeManager release = Make<LevelTimeManager>("release");
		release.debugVersion = false;
		release.gameObject.SetActive(true);
		// Level 0 clamps up to level 1 (70 s) and level 99 clamps down to the last entry (290 s).
		// Win times clamp the same way.
		Assert.Equal(70f, release.GetGameTime(0));
		Assert.Equal(70f, release.GetGameTime(1));
		Assert.Equal(130f, release.GetGameTime(8));
		Assert.Equal(290f, release.GetGameTime(99));
		Assert.Equal(40, release.GetGameWinGoldTime(-3));
		Assert.Equal(40, release.GetGameWinCopperTime(40));

		LevelTimeManager debug = Make<LevelTimeManager>("debug");
		debug.gameObject.SetActive(true);
		// This leaves debugVersion at its default, so level 1 reads 570 s. Activating it also
		// registers it as GameData.timeManager.
		Assert.Equal(570f, debug.GetGameTime(1));
		Assert.Same(debug, GameData.timeManager);
	}

	[Fact]
	public void BaysAcceptAHeadingWithinRangeOrReversedAndAnOffsetWithinBounds()
	{
		StopStage stage = Make<StopStage>("bay");
		Assert.True(stage.CheckInAngle(10));
		Assert.True(stage.CheckInAngle(350));
		// 370 wraps to 10 and 350 sits within the same band as 10. 30 and 180 fall outside until
		// the reverse direction is allowed.
		Assert.True(stage.CheckInAngle(370));
		Assert.False(stage.CheckInAngle(30));
		Assert.False(stage.CheckInAngle(180));
		stage.allowInverseDiretion = true;
		Assert.True(stage.CheckInAngle(175));

		stage.inverseDistance = new Vector3(0.2f, 0f, -0.2f);
		// The offsets show the bounds: 0.2 on x and z passes, while 0.4 on x, -0.5 on y and 0.31
		// on z each fail.
		Assert.True(stage.CheckInPosition(stage.inverseDistance));
		stage.inverseDistance = new Vector3(0.4f, 0f, 0f);
		Assert.False(stage.CheckInPosition(stage.inverseDistance));
		stage.inverseDistance = new Vector3(0f, -0.5f, 0f);
		Assert.False(stage.CheckInPosition(stage.inverseDistance));
		stage.inverseDistance = new Vector3(0f, 0f, 0.31f);
		Assert.False(stage.CheckInPosition(stage.inverseDistance));
	}

	[Fact]
	public void ACraneItemStepsToItsLimitAndCallsBackOnce()
	{
		TowBehaviorRotationItem item = Make<TowBehaviorRotationItem>("craneItem");
		item.itemRoot = item.transform;
		item.transform.localEulerAngles = new Vector3(0, 0, 350);
		item.zAxis = true;
		item.actionLimit = new Vector2(-45, 45);
		item.actionSpeed = 90;
		item.gameObject.SetActive(true);
		item.Init();
		// A stored 350° is read as -10 inside the [-45, 45] limit.
		Assert.Equal(-10f, item.actionCurrentValue.z, 3);

		int calls = 0;
		item.BeginAction(1, go => calls++);
		// At 90°/s, going from -10 to 45 takes 55° or about 0.61 s. That is not done at 0.5 s but
		// done by 1 s, where the direction resets to 0.
		Engine.Run(0.5f);
		Assert.Equal(0, calls);
		Engine.Run(0.5f);
		Assert.Equal(1, calls);
		Assert.Equal(0, item.actionDirection);
		Assert.Equal(45f, item.actionCurrentValue.z);
		Assert.Equal(45f, item.transform.localEulerAngles.z, 3);
		Assert.Equal(1f, item.GetCurrentValuePercent());

		item.actionDirection = 1;
		Engine.Run(0.1f);
		// Setting the direction again at the limit does not run the callback a second time.
		Assert.Equal(1, calls);
	}

	[Fact]
	public void TheMissionArrowPicksTheNearestBayNotComplete()
	{
		MissionDirectionArrow arrow = Make<MissionDirectionArrow>("missionDirectionArrow");
		arrow.root = arrow.transform;
		arrow.carTargetTransform = new GameObject("Car").transform;
		arrow.taskArrowListControl = Make<TaskArrowListControl>("taskArrowListControl");
		StopStage near = Make<StopStage>("near");
		near.transform.position = new Vector3(0, 5, 2);
		near.stageArrow = near.transform;
		StopStage far = Make<StopStage>("far");
		far.transform.position = new Vector3(6, 0, 0);
		arrow.missionList = new StopStage[] { far, near };

		arrow.FreshDirection();
		Assert.Same(near, arrow.currentTargetMission);
		// The distance is 2, not the full 3D 5.39 to (0, 5, 2), so height is left out.
		Assert.Equal(2f, arrow.currentCloseDistance, 3);

		near.SetComplete();
		arrow.FreshDirection();
		Assert.Same(far, arrow.currentTargetMission);
		// With near complete, far at +x is picked, and the root's z angle becomes 270.
		Assert.Equal(270f, arrow.root.localEulerAngles.z, 1);
	}
}
