/*
 * Plays levels 1 and 8 end to end through Play. Each test starts a fresh game, sends host commands
 * such as click, press, move and wait, and advances simulated time with Engine.Run or Engine.Step.
 * It then reads the resulting state from the truck, GameMain, GameData and the wheel colliders.
 * Hooked and CarParked build on StartLevel1, so later tests begin with the car already lifted or
 * already released in its bay. The tests share Play.output and static game state, and this is why
 * the assembly turns off parallel test runs.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Playing a level through the host's scenes, and the branches those jobs rest on.
public class PlayTests
{
	static Car Truck { get { return Car.GetInstance(); } }
	static GameMain Main { get { return GameMain.GetInstance(); } }

	/// <summary>
	/// Wheel names are looked up by game object name through Play.Get, so a renamed wheel makes
	/// Engine.Find return null here.
	/// </summary>
	static float Torque(string wheel)
	{
		return Play.Get<WheelCollider>(wheel).motorTorque;
	}

	static float Brake(string wheel)
	{
		return Play.Get<WheelCollider>(wheel).brakeTorque;
	}

	// a line printed after the first line holding marker
	static bool PrintedAfter(string marker, string text)
	{
		// FindIndex(from, …) includes the marker line itself, so text printed on that same line
		// also counts as printed after it.
		int from = Play.output.FindIndex(line => line.Contains(marker));
		return from >= 0 && Play.output.FindIndex(from, line => line.Contains(text)) >= 0;
	}

	// the arrow's yaw toward a point, seen from the truck
	static float YawTo(Vector3 target)
	{
		Vector3 d = target - Truck.transform.position;
		// Atan2(x, z) measures the angle clockwise from +z, and Repeat wraps it into [0, 360). For
		// example, a target straight down -x gives Atan2(-1, 0) = -90°, which wraps to 270.
		return Mathf.Repeat(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 360);
	}

	// level 1 with the car hooked
	static void Hooked()
	{
		Play.StartLevel1();
		// Lowers the crane, waits for it to finish, then moves Car beside the sport car and waits
		// long enough for the hook to connect and lift.
		Play.Run("click upOrDownButton", "wait 2", "move Car 0.2 0 -12.7", "wait 4");
	}

	// the hooked car parked in its bay and released
	static void CarParked()
	{
		Hooked();
		// Moves both bodies together so the towed car lands in its bay. The 4 s wait lets the
		// parking circle fill and the car be released.
		Play.Run("move SportCar 14 0 -20 0", "move Car 14 0 -12.7", "wait 4");
	}

	[Fact]
	public void LevelStartsWithItsTimesBaysAnalyticsAdAndACraneThatOpensBeforeTheControls()
	{
		Play.Start();
		PlayerPrefs.SetInt("Level7", 1);
		Play.Run("click b_StartGame", "wait 1", "click Level8");
		// The loop steps frame by frame only until GameMain exists. This lets the bay be moved
		// before GameMain.Start runs; a fixed wait could run Start first.
		while (Engine.Find("GameMain") == null)
			Engine.Step();
		// before GameMain.Start: the car's bay set within CloseStagesDistance of the truck's bay
		StopStage carBay = Play.Get<StopStage>("SportCarStopStage");
		StopStage truckBay = Play.Get<StopStage>("TowTruckStopStage");
		// The camera is read now because GameMain.Start clears parkingCamere. Keeping the
		// reference lets the test check afterwards that the camera was disabled.
		Camera carBayCamera = carBay.parkingCamere;
		Play.Run("move SportCarStopStage -14 0 4");

		Assert.Equal(8, GameData.currentLevel);
		// The range leaves room for the few frames already counted down from level 8's 130 s.
		Assert.InRange(GameData.gameTime, 129.9f, 130f);
		Assert.Equal(new[] { 50, 35, 20 }, new[] { GameData.winGold, GameData.winGilver, GameData.winCopper });
		Assert.Same(truckBay, Main.towTargetParkingStages);
		Assert.Equal(new[] { carBay }, Main.parkingStages);
		Assert.Same(truckBay, carBay.towParkingStopStage);
		Assert.Null(carBay.parkingCamere);
		Assert.False(carBayCamera.enabled);
		Assert.True(PrintedAfter("scene Level8 added", "analytics: Level/8/GamePlay/0"));
		Assert.True(PrintedAfter("scene Level8 added", "ad: interstitial skipped"));
		Assert.True(PrintedAfter("scene Level8 added", "sound bgmSound"));

		// the controls are off from the start; the crane opens 0.2 s in, then lifts
		Assert.False(Main.gasButton.enabled);
		// The two runs end at 0.15 s and 0.25 s. Together they bracket the 0.2 s delay before the
		// crane action begins.
		Engine.Run(0.15f);
		Assert.False(Truck.towBehavior.inActionTime);
		Engine.Run(0.1f);
		Assert.True(Truck.towBehavior.inActionTime);
		Assert.False(Main.gasButton.enabled || Main.brakeButton.enabled || Main.shiftGearButtonList[0].enabled);
		Play.Run("press gasButton");
		// The gas press is ignored while the crane is moving, so no torque reaches the rear wheel.
		Assert.Equal(0f, Torque("WheelRL"));
		Engine.Run(2.5f);
		Assert.True(Truck.towBehavior.inOpenState && Truck.towBehavior.inUpState && !Truck.towBehavior.inActionTime);
		Assert.True(Main.gasButton.enabled && Main.brakeButton.enabled && Main.stopButton.enabled);
		// About 2.75 s have run from 130 s, which leaves 127 s. That shows as 02:07.
		Assert.Equal("Time:02:07s", Main.timeText.TimetextAll.text);
	}

	[Fact]
	public void GasBrakeGearsKeysAndViewDriveTheTruckButNotDuringACraneAction()
	{
		Play.StartLevel1();
		// Level 1 gets 70 s, and the waits in StartLevel1 have used some of it.
		Assert.InRange(GameData.gameTime, 60f, 70f);
		Play.Run("press gasButton");
		Assert.Equal(new[] { 10f, 10f, 0f }, new[] { Torque("WheelRL"), Torque("WheelRR"), Brake("WheelFL") });
		Assert.Equal(Main.buttonDownColor, Main.gasButtonMaterial.color);
		Assert.True(Play.Printed("sound motoSound"));
		Play.Run("release gasButton");
		// Releasing gas removes the torque and puts back the idle brake of 10 on the wheels.
		Assert.Equal(new[] { 0f, 10f }, new[] { Torque("WheelRL"), Brake("WheelRR") });
		Play.Run("press brakeButton");
		Assert.Equal(100f, Brake("WheelFL"));
		Assert.True(Truck.leftLight.enabled && Truck.rightLight.enabled);
		Play.Run("release brakeButton");
		Assert.Equal(10f, Brake("WheelFL"));

		// the gear button cycles drive, neutral, reverse
		Play.Run("click shiftGearButton");
		// One click from drive (state 1) gives neutral (2). The next click gives reverse, where
		// gas yields -10, and the third click returns to 1.
		Assert.Equal(2, Main.shiftGearButtonCurrentState);
		Play.Run("click shiftGearButton", "press gasButton");
		Assert.Equal(-10f, Torque("WheelRL"));
		Assert.True(Main.shiftGearButtonDownControl.buttonDownFlag);
		Play.Run("release gasButton", "click shiftGearButton");
		Assert.Equal(1, Main.shiftGearButtonCurrentState);

		// keys and the axis
		Play.Run("keydown S");
		Assert.Equal(-10f, Torque("WheelRL"));
		Play.Run("keyup S", "keydown W", "wait 1");
		Assert.Equal(10f, Torque("WheelRL"));
		Assert.True(Truck.motoSound.pitch > 0.9f);
		Play.Run("keyup W", "keydown LeftShift");
		Assert.Equal(100f, Brake("WheelRL"));
		Play.Run("keyup LeftShift", "axis Horizontal 1", "wait 0.5");
		Assert.Equal(30f, Truck.targetSteeringAngle);
		// The target is 30°, but after 0.5 s the wheel has only turned about 5°, so the collider's
		// angle trails the target.
		Assert.InRange(Play.Get<WheelCollider>("WheelFL").steerAngle, 4.5f, 5.5f);
		Play.Run("axis Horizontal 0");

		// the view button steps the camera presets; the camera follows the truck
		Play.Run("click changeViewButton");
		Assert.Equal("Camera1", Truck.cameraFollow.cameraName);
		Play.Run("move Car 0 0 30", "wait 3");
		// After Car moves to z = 30, the camera's z lands between 15 and 25 within 3 s.
		Assert.InRange(Truck.cameraFollow.transform.position.z, 15f, 25f);

		// during a crane action (lowering) gas is ignored
		Play.Run("click upOrDownButton", "keydown W");
		Assert.True(Truck.towBehavior.inActionTime);
		Assert.Equal(0f, Torque("WheelRL"));
	}

	[Fact]
	public void TheCraneTurnsToTheCarFillsTheCircleAndLiftsTheCarOntoTheHook()
	{
		Play.StartLevel1();
		TaskArrowListControl tasks = Truck.taskArrowListControl;
		Assert.True(tasks.gameObject.activeSelf);
		// Compared to one decimal place against the bearing from the truck to the car's start
		// point.
		Assert.Equal(YawTo(LevelScene.CarStart), tasks.arrow.eulerAngles.y, 1);
		Play.Run("click upOrDownButton", "wait 2", "move Car 0.2 0 -12.7", "wait 0.3");
		TowBehaviorControl tow = Truck.towBehavior;
		// After 0.3 s of the hook near the car, the crane has turned part way and the circle is
		// partly filled. It is not yet connected.
		Assert.InRange(tow.CraneRotationRoot.GetCurrentValue(), 2f, 4f);
		Assert.InRange(Main.connectedPercentState.circleImage.fillAmount, 0.4f, 0.8f);
		Engine.Run(3.7f);

		TowBehaviorConnectItem car = Play.Get<TowBehaviorConnectItem>("SportCar");
		Assert.True(Play.Printed("Connected Percent State ToggleTowButtonEnable"));
		Assert.Same(car, tow.currentConnectedItem);
		Assert.True(tow.inUpState && !tow.inActionTime);
		// Once the car is hooked, it is tipped to 10° about x and hinged to the truck's body. Its
		// brakes drop to 2 and 1, and the truck's steering limit falls to 10.
		Assert.Equal(10f, car.connectRigidBodyTransform.localEulerAngles.x, 0);
		HingeJoint hinge = car.GetComponent<HingeJoint>();
		Assert.Same(Truck.GetComponent<Rigidbody>(), hinge.connectedBody);
		Assert.False(car.connectRigidBody.isKinematic);
		Assert.Equal(new[] { 2f, 1f }, new[] { Brake("driverWheelL"), Brake("drivenWheelR") });
		Assert.Equal(10f, Truck.maxSteer);
		Assert.Equal("ConnectedCamera4", Truck.cameraFollow.cameraName);
		Assert.False(car.arrowPosition.gameObject.activeSelf);

		// the arrows now point at the car's bay
		Assert.Same(Play.Get<StopStage>("SportCarStopStage"), Main.missionDirectionArrow.currentTargetMission);
		Assert.Equal(YawTo(LevelScene.CarBay), tasks.arrow.eulerAngles.y, 1);
	}

	[Fact]
	public void TheCarInItsBayLightsTheFrameFillsTheCircleAndIsLoweredAndReleased()
	{
		Hooked();
		Play.Run("move SportCar 14 0 -20 0", "move Car 14 0 -12.7", "wait 1.3");
		StopStage bay = Play.Get<StopStage>("SportCarStopStage");
		TowBehaviorConnectItem car = Play.Get<TowBehaviorConnectItem>("SportCar");
		// While the car sits in its bay, the light frame scales to 1.2. It returns to 1 when the
		// car leaves.
		Assert.Equal(1.2f, bay.lightFrameTransform.localScale.x);
		Assert.Same(bay, car.currentStopSage);
		Assert.True(Main.parkingPercentState.circleImage.fillAmount > 0f);
		// driven out before the circle fills, it is no longer parked there; then back in
		Play.Run("move SportCar 14 0 -30 0", "move Car 14 0 -22.7", "wait 0.2");
		Assert.Null(car.currentStopSage);
		Assert.Equal(1f, bay.lightFrameTransform.localScale.x);
		Play.Run("move SportCar 14 0 -20 0", "move Car 14 0 -12.7", "wait 1.3");
		Assert.Same(bay, car.currentStopSage);
		// This adds 2.7 s to the 1.3 s already spent in the bay, so the car has sat there about 4
		// s before the checks.
		Engine.Run(2.7f);

		Assert.True(bay.ISComplete && car.ISComplete);
		Assert.Null(Truck.towBehavior.currentConnectedItem);
		Assert.Null(car.GetComponent<HingeJoint>());
		Assert.True(Truck.towBehavior.inDownState && !Truck.towBehavior.inActionTime);
		// DeltaAngle from 0 maps a reading such as 359.9 to -0.1, so the compare works on both
		// sides of zero.
		Assert.Equal(0f, Mathf.DeltaAngle(0, car.connectRigidBodyTransform.localEulerAngles.x), 1);
		// After release the car's brakes return to 100 and 60, and steering to 30, undoing the
		// hooked values.
		Assert.Equal(new[] { 100f, 60f }, new[] { Brake("driverWheelL"), Brake("drivenWheelR") });
		Assert.Equal(30f, Truck.maxSteer);
		Assert.Equal("Camera4", Truck.cameraFollow.cameraName);
		// Parking the car alone does not win; the truck must also reach its own bay.
		Assert.False(GameData.isWin);
	}

	[Fact]
	public void ABayWhoseParkedCarIsGoneIsNoLongerParked()
	{
		Hooked();
		Play.Run("move SportCar 14 0 -20 0", "move Car 14 0 -12.7", "wait 1.1");
		StopStage bay = Play.Get<StopStage>("SportCarStopStage");
		Assert.True(bay.winOver);
		Object.Destroy(Engine.Find("SportCar"));
		// Object.Destroy takes effect at the end of the frame, so a short wait is needed before
		// the bay sees the car is gone.
		Play.Run("wait 0.1");
		Assert.False(bay.winOver);
	}

	[Fact]
	public void TheTruckInItsBayClosesTheCraneAndWinsWithTheMenuASecondLater()
	{
		CarParked();
		Play.Run("move Car -14 0 0");
		// Time.time < 60 bounds the loop so the test ends even if the win never happens.
		while (!GameData.isWin && Time.time < 60)
			Engine.Step();
		Assert.True(Play.Printed("Gamewin 2"));
		Assert.True(Truck.towBehavior.inCloseState);
		Assert.True(Play.Get<StopStage>("TowTruckStopStage").ISComplete);
		Assert.True(GameData.isStop);
		Assert.False(Main.gasButton.enabled || Main.brakeButton.enabled || Main.stopButton.enabled);
		float timeLeft = GameData.gameTime;
		// The checks at 0.9 s and 1.1 s bracket the one-second delay before the win menu shows.
		// gameTime stays frozen meanwhile.
		Engine.Run(0.9f);
		Assert.False(Main.winMenu.activeSelf);
		Engine.Run(0.2f);
		Assert.True(Main.winMenu.activeSelf);
		Assert.Equal(timeLeft, GameData.gameTime);
	}

	[Fact]
	public void TheMovableObstacleCostsThreeSecondsOnceAndTheFixedOneEndsTheGame()
	{
		Play.StartLevel1();
		float before = GameData.gameTime;
		Play.Run("move Car 8 0 10");
		// A hit on the movable obstacle takes 3 s, and the extra 0.1 s allows for the frame's own
		// countdown.
		Assert.InRange(GameData.gameTime, before - 3.1f, before - 3f);
		Assert.True(Play.Printed("sound hitSound"));
		Assert.Single(Object.FindObjectsOfType<TimeReduceControl>());
		TimeReduceControl popup = Play.Get<TimeReduceControl>("TimeReduce(Clone)");
		Assert.Equal("-3s", popup.text.text);
		Play.Run("wait 0.5");	// half its animationTime of 1 s
		Assert.InRange(popup.text.color.a, 0.1f, 0.9f);
		Play.Run("wait 1");
		// After 1.5 s in total, the popup has faded and been removed.
		Assert.Null(Engine.Find("TimeReduce(Clone)"));
		before = GameData.gameTime;
		Play.Run("move Car 0 0 0", "move Car 8 0 10");
		// Leaving and hitting the same obstacle again costs nothing beyond normal countdown.
		Assert.InRange(GameData.gameTime, before - 0.1f, before);
		Assert.False(GameData.isGameOver);

		// Hitting the fixed obstacle ends the game.
		Play.Run("move Car -8 0 10", "wait 0.5");
		Assert.True(GameData.isGameOver);
		Assert.True(Play.Printed("vibrate"));
		Assert.True(Main.overMenu.isOn);
		Assert.True(Play.Printed("sound gameOverSound"));
	}

	[Fact]
	public void FallingBelowTheGroundOrRunningOutOfTimeEndsTheGame()
	{
		Play.StartLevel1();
		// The fall limit lies between -9.9 and -10.1 on y.
		Play.Run("move Car 0 -9.9 0");
		Assert.False(GameData.isGameOver);
		Play.Run("move Car 0 -10.1 0", "wait 0.1");
		Assert.True(GameData.isGameOver);
		Assert.True(Main.overMenu.isOn);

		Play.StartLevel1();
		// The clock runs out between 66 s and 67 s after StartLevel1.
		Play.Run("wait 66");
		Assert.False(Main.overMenu.isOn);
		Play.Run("wait 1");
		Assert.True(Main.overMenu.isOn);
		Assert.Equal("Time:00:00s", Main.timeText.TimetextAll.text);
		Play.Run("wait 2");	// open once, however long the game stays over
		// Exactly one gameOverSound line must be printed across the 3 s spent over.
		Assert.Single(Play.output, line => line == "sound gameOverSound");
	}

	[Fact]
	public void PausingFreezesTheBodiesAndResumingGivesTheirMotionBack()
	{
		Play.StartLevel1();
		// DongtaiBody is used only as a free body whose velocity can be set.
		Rigidbody body = Play.Get<Rigidbody>("DongtaiBody");
		body.velocity = new Vector3(1, 0, 2);
		Play.Run("click stopButton");
		Assert.True(GameData.isStop);
		Assert.True(body.isKinematic);
		// The velocity is zeroed while paused, which proves that resuming puts back the stored
		// velocity rather than keeping the current one.
		body.velocity = Vector3.zero;
		Play.Run("wait 1", "click continueButton", "wait 1");
		Assert.False(GameData.isStop);
		Assert.False(body.isKinematic);
		Assert.Equal(new Vector3(1, 0, 2), body.velocity);
	}

	[Fact]
	public void ReversingWithATowedCarScalesTheTorqueByTheHitchAngle()
	{
		Hooked();
		Play.Run("keydown S");
		// Just after hooking, the hitch is almost straight, so reverse torque is near the full
		// -10.
		Assert.InRange(Torque("WheelRL"), -10f, -9.9f);
		// Turning the car to 60° halves reverse torque to about -5, and 120° cuts it to 0. Forward
		// gas stays a full 10 whatever the angle.
		Play.Run("move SportCar -0.15 0.12 -20 60.2");
		Assert.Equal(60f, Truck.towBehavior.GetHingeJointAngle(), 0);
		Assert.InRange(Torque("WheelRL"), -5.1f, -4.9f);
		Play.Run("move SportCar -0.15 0.12 -20 120");
		Assert.Equal(0f, Torque("WheelRL"));
		Play.Run("keyup S", "keydown W");
		Assert.Equal(10f, Torque("WheelRL"));
	}

	[Fact]
	public void ReleasingOnePedalWhileTheOtherIsHeldKeepsTheHeldOnesBrakeTorque()
	{
		Play.StartLevel1();
		Play.Run("press brakeButton", "press gasButton");
		// With both pedals held, the rear brake is 0. Releasing gas leaves the held brake at 100
		// and removes torque.
		Assert.Equal(0f, Brake("WheelRL"));
		Play.Run("release gasButton");
		Assert.Equal(100f, Brake("WheelRL"));
		Assert.Equal(0f, Torque("WheelRL"));
		// and releasing the brake with the gas held leaves the brakes off
		Play.Run("press gasButton", "release brakeButton");
		Assert.Equal(0f, Brake("WheelRL"));
		Assert.Equal(10f, Torque("WheelRL"));
	}

	[Fact]
	public void OnAPhoneTheDialSteersAndSpringsBack()
	{
		// _checkPlatform is private and static, so it is reached by reflection and set to true
		// together with a platform change.
		FieldInfo checkPlatform = typeof(GameData).GetField("_checkPlatform", BindingFlags.NonPublic | BindingFlags.Static);
		try
		{
			Play.StartLevel1();
			Engine.platform = RuntimePlatform.Android;
			// This sets Android as the platform for the test.
			checkPlatform.SetValue(null, true);
			Play.Run("touch 200 140", "drag 161 180", "wait 0.5");
			PanCtrl pan = Main.pan;
			Assert.InRange(pan.angle, 80f, 100f);
			// The steering target is -angle / 350 * 30. For example, a dial angle of 90 gives
			// about -7.71°.
			Assert.Equal(-pan.angle / 350 * 30, Truck.targetSteeringAngle, 2);
			Assert.Equal(-5f, Play.Get<WheelCollider>("WheelFR").steerAngle, 1);
			float held = pan.angle;
			Play.Run("untouch", "wait 1");
			// After the touch ends, the dial springs back 50 to 51 degrees in 1 s, and its sprite
			// fades to alpha 0.6.
			Assert.InRange(pan.angle, held - 51f, held - 50f);
			Assert.Equal(new Color(1, 1, 1, 0.6f), pan.GetComponent<tk2dSprite>().color);

			// a drag left to right over the top of the dial turns it clockwise (negative)
			Play.Run("wait 10", "touch 140 190", "drag 180 190", "wait 0.1");
			// The 10 s wait lets the dial settle before a new drag across its top moves it to
			// between -42° and -45°.
			Assert.InRange(pan.angle, -45f, -42f);
		}
		finally
		{
			// The finally block restores the desktop platform even when an assertion fails, so
			// later tests do not run as Android.
			Engine.platform = RuntimePlatform.WindowsPlayer;
			checkPlatform.SetValue(null, true);
		}
	}
}
