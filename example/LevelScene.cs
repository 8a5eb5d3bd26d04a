// The play scenes of the host: City (the ground the wheels stand on) and Level1..Level40, all built
// by one layout, as the Unity editor would have saved them: objects named after the fields that
// hold them, blank art and sound, plain values where the code leaves them to the scene.
//
// Layout (world metres, yaw in degrees about y; the truck, the car and both bays face +z):
//   City               ground BoxCollider 400 x 1 x 400, top at y = 0
//   truck "Car"        starts at (0, 0, 0) yaw 0 (Car.Awake renames "TowTruck" to "Car"); its hook
//                      hangs behind it, about (0, 0.92, -5.04) from the truck's origin with the
//                      crane down. Car.Update locks the truck's yaw while it does not steer, so
//                      move it with yaw 0 (or hold `axis Horizontal 1` while moving it to turn it).
//   car "SportCar"     (0, 0, -20) yaw 5, its hook point at its front; its trigger reaches 2.5..10.5 m
//                      ahead of it. Hook it: `click upOrDownButton` (lowers the crane), `wait 2`,
//                      `move Car 0.2 0 -12.7`, `wait 4`: the crane root turns 5 degrees, the lift runs.
//   car's bay          "SportCarStopStage" at (14, 0, -20): `move SportCar 14 0 -20 0`,
//                      `move Car 14 0 -12.7`, `wait 4`: the car is lowered and released.
//   truck's own bay    "TowTruckStopStage" at (-14, 0, 0): `move Car -14 0 0`, `wait 5`: the
//                      crane closes, the game is won. The bays are 34 m apart, so the car's bay is
//                      not linked to the truck's (CloseStagesDistance 6): a linked bay would need the
//                      truck parked in its own bay at the same time and would skip the crane's close.
//   obstacles          "DongtaiBody" (movable) at (8, 0, 10): `move Car 8 0 10` costs 3 s once;
//                      "JingtaiBody" (fixed) at (-8, 0, 10): `move Car -8 0 10` ends the game.
//   HUD                under "HUD" at (1000, 1000, 0), seen by "UIcamera"; the steering dial "pan"
//                      is at screen (160, 140) (with --phone: `touch 200 140`, `drag 160 180`, `untouch`).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
	public static readonly Vector3 TruckStart = new Vector3(0, 0, 0);
	public static readonly Vector3 CarStart = new Vector3(0, 0, -20);
	public const float CarStartYaw = 5;
	public static readonly Vector3 CarBay = new Vector3(14, 0, -20);
	public static readonly Vector3 TruckBay = new Vector3(-14, 0, 0);
	public static readonly Vector3 MovableObstacle = new Vector3(8, 0, 10);
	public static readonly Vector3 FixedObstacle = new Vector3(-8, 0, 10);
	static readonly Vector3 HudPosition = new Vector3(1000, 1000, 0);

	public static void Register()
	{
		Engine.RegisterScene("City", BuildCity);
		for (int i = 1; i <= GameData.totalLevel; i++)
			Engine.RegisterScene("Level" + i, BuildLevel);
	}

	// the ground: a large box, its top at y = 0
	static void BuildCity()
	{
		GameObject city = Build.Obj("City", null);
		BoxCollider ground = city.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(400, 1, 400);
	}

	static void BuildLevel()
	{
		Hud hud = BuildHud();
		Car car = BuildTruck(hud);
		TowBehaviorConnectItem item = BuildTowedCar();
		StopStage carBay = BuildBay("SportCarStopStage", CarBay, ParkingTargetType.SportCar, 1.6f);
		StopStage truckBay = BuildBay("TowTruckStopStage", TruckBay, ParkingTargetType.TowTruck, 2.0f);
		BuildObstacles();

		// hint arrow over the car; TowBehaviorControl.Init puts it under the car's arrowPosition
		Build.Obj("ConnectArrow", null, CarStart + new Vector3(0, 2.6f, 0)).AddComponent<ConnectArrow>();
		// a ground arrow on the way to the car
		Build.Obj("PathArrow", null, new Vector3(0, 0.5f, -8)).AddComponent<PathArrow>();

		GameMain main = hud.main;
		main.carTarget = car;
		hud.missionDirectionArrow.carTargetTransform = car.transform;
		hud.missionDirectionArrow.missionList = new StopStage[] { carBay };
		hud.missionDirectionArrow.conectedVehicles = new TowBehaviorConnectItem[] { item };
		carBay.carTarget = car;
		truckBay.carTarget = car;
	}

	// ---------------------------------------------------------------- helpers

	static BoxCollider Box(string name, Transform parent, Vector3 localPosition, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = Build.Add<BoxCollider>(name, parent, localPosition);
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Lamp(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Build.Obj(name, parent, localPosition);
		go.AddComponent<Renderer>();
		return go;
	}

	// a WheelCollider and, beside it, the wheel mesh that wheelbang keeps on the ground
	static WheelCollider Wheel(string name, Transform parent, Vector3 localPosition, float radius, List<wheelbang> meshes)
	{
		WheelCollider wheel = Build.Add<WheelCollider>(name, parent, localPosition);
		wheel.radius = radius;
		wheel.suspensionDistance = 0.2f;
		wheelbang mesh = Build.Add<wheelbang>(name + "Mesh", parent, localPosition);
		mesh.CorrespondingCollider = wheel;
		meshes.Add(mesh);
		return wheel;
	}

	static TowBehaviorRotationItem Rotation(string name, Transform parent, Vector3 localPosition, Vector3 localEuler, int axis, Vector2 limit, float speed)
	{
		TowBehaviorRotationItem item = Build.Add<TowBehaviorRotationItem>(name, parent, localPosition);
		item.transform.localRotation = Quaternion.Euler(localEuler);
		item.itemRoot = item.transform;
		item.xAxis = axis == 0;
		item.yAxis = axis == 1;
		item.zAxis = axis == 2;
		item.actionLimit = limit;
		item.actionSpeed = speed;
		return item;
	}

	static SmoothFollowData View(string name, float distance, float height, float angleOffset)
	{
		SmoothFollowData data = new SmoothFollowData();
		data.name = name;
		data.distance = distance;
		data.height = height;
		data.heightDamping = 2;
		data.rotationDamping = 3;
		data.angleOffset = angleOffset;
		data.positionOffset = new Vector3(0, 0, 0);
		return data;
	}

	// ---------------------------------------------------------------- the tow truck

	static Car BuildTruck(Hud hud)
	{
		GameObject truck = new GameObject("TowTruck");
		truck.layer = LayerMask.NameToLayer("TowTruck");
		Transform t = truck.transform;
		t.position = TruckStart;
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<physicStop>();
		Car car = truck.AddComponent<Car>();
		TowBehaviorControl tow = truck.AddComponent<TowBehaviorControl>();
		car.towBehavior = tow;
		car.taskArrowListControl = hud.taskArrowListControl;
		car.rigidbodyCenter = new Vector3(0, 0.6f, 0);

		// the body the bays' cubes and the obstacles meet (its bottom 0.4 above the ground)
		Box("TruckBodyCollider", t, Vector3.zero, new Vector3(0, 1.2f, 0.2f), new Vector3(2.4f, 1.6f, 6f), false);

		// wheels: front ones steer, rear ones drive, all brake
		List<wheelbang> meshes = new List<wheelbang>();
		WheelCollider fl = Wheel("WheelFL", t, new Vector3(-1f, 0.5f, 1.9f), 0.5f, meshes);
		WheelCollider fr = Wheel("WheelFR", t, new Vector3(1f, 0.5f, 1.9f), 0.5f, meshes);
		WheelCollider rl = Wheel("WheelRL", t, new Vector3(-1f, 0.5f, -1.5f), 0.5f, meshes);
		WheelCollider rr = Wheel("WheelRR", t, new Vector3(1f, 0.5f, -1.5f), 0.5f, meshes);
		car.steerWheels = new WheelCollider[] { fl, fr };
		car.motorWheels = new WheelCollider[] { rl, rr };
		car.brakeWheels = new WheelCollider[] { fl, fr, rl, rr };
		car.wheelbangs = meshes.ToArray();

		// lights, beacons, sounds, exhaust
		car.leftLight = Build.Add<Light>("leftLight", t, new Vector3(-0.9f, 1f, -3f));
		car.rightLight = Build.Add<Light>("rightLight", t, new Vector3(0.9f, 1f, -3f));
		car.lightBlue = new GameObject[] { Lamp("lightBlue", t, new Vector3(-0.5f, 2.2f, 2.5f)) };
		car.lightRed = new GameObject[] { Lamp("lightRed", t, new Vector3(0.5f, 2.2f, 2.5f)) };
		car.blueHalos = new GameObject[] { Build.Obj("blueHalo", t, new Vector3(-0.5f, 2.3f, 2.5f)) };
		car.redHalos = new GameObject[] { Build.Obj("redHalo", t, new Vector3(0.5f, 2.3f, 2.5f)) };
		car.flashInterval = 0.6f;
		car.motoSound = Build.Sound("motoSound", t);
		car.motoSound.loop = true;
		car.door = Build.Sound("door", t);
		car.carStart = Build.Sound("carStart", t);
		car.exhausts = new ParticleEmitter[] { Build.Add<ParticleEmitter>("exhaust", t, new Vector3(-0.8f, 0.4f, -3f)) };

		// the follow camera and its presets
		GameObject cameraObject = Build.Obj("cameraFollow", null, TruckStart + new Vector3(0, 5, -10));
		cameraObject.AddComponent<Camera>();
		Build.Obj("AnchorPoint", cameraObject.transform);
		SmoothFollow follow = cameraObject.AddComponent<SmoothFollow>();
		Transform followPoint = Build.Obj("cameraFollowTargetPoint", t, new Vector3(0, 1.5f, 0)).transform;
		car.cameraFollowTargetPoint = followPoint;
		follow.target = followPoint;
		car.cameraFollow = follow;
		car.cameraLoopViewNames = new string[] { "Camera1", "Camera2", "Camera3", "Camera4" };
		car.actionCameraViewName = "CameraAction";
		car.firstCameraViewName = "Camera4";
		follow.cameraList.Add(View("Camera1", 10, 5, 0));
		follow.cameraList.Add(View("Camera2", 7, 3, 0));
		follow.cameraList.Add(View("Camera3", 14, 9, 0));
		follow.cameraList.Add(View("Camera4", 1, 2.2f, 0));
		follow.cameraList.Add(View("CameraAction", 9, 5, 150));
		follow.cameraList.Add(View("ConnectedCamera1", 15, 6, 0));
		follow.cameraList.Add(View("ConnectedCamera2", 11, 4, 0));
		follow.cameraList.Add(View("ConnectedCamera3", 18, 10, 0));
		follow.cameraList.Add(View("ConnectedCamera4", 1, 2.2f, 0));

		BuildCrane(truck, tow, car);
		return car;
	}

	// The crane, read from TowBehaviorControl's chains (a rotation item ends on reaching either of
	// its limits; the hydraulic slides between its limits):
	//   open  : support root 0 -> 10 (x), support child -20 -> -10 (x), child hydraulic y -0.5 -> 0;
	//   up    : rotation child -15 -> 15 (x), then support root 10 -> 5 and support child -10 -> -5
	//           (0.83 s, longer than the towed car's 0.5 s tilt, so it is hinged when up ends);
	//   down  : support root 5 -> 10, support child -5 -> -10, then rotation child 15 -> -15;
	//   close : rotation child (at -15, ends at once), rotation root back to 0, hydraulic 0 -> -0.5,
	//           support child -10 -> -20, support root (already at its upper limit, ends at once).
	// Open (0.75 s, from 0.2 s in) and up (1.3 s) end about 2.3 s after the level starts. The two
	// supports cancel out when open, so the crane root turns in the truck's plane and the hook,
	// with the crane down, sits 0.92 m up and 5.04 m behind the truck's origin.
	static void BuildCrane(GameObject truck, TowBehaviorControl tow, Car car)
	{
		Transform t = truck.transform;
		tow.carTarget = car;
		tow.actionSound = Build.Sound("actionSound", t);

		tow.craneSupportRoot = Rotation("craneSupportRoot", t, new Vector3(0, 1.2f, -2.4f), Vector3.zero, 0, new Vector2(0, 10), 40);
		tow.craneSupportRootLimitRange = new Vector2(0, 5);
		tow.craneSupportRootActionSpeed = new Vector2(40, 6);

		tow.craneSupportRootHydraulic = Build.Add<TowBehaviorHydraulicItem>("craneSupportRootHydraulic", t, new Vector3(0, 0.8f, -1.8f));
		tow.craneSupportRootHydraulic.itemSupportRoot = tow.craneSupportRootHydraulic.transform;
		tow.craneSupportRootHydraulic.itemSupportTarget = tow.craneSupportRoot.transform;
		tow.craneSupportRootHydraulic.yAxis = true;
		tow.craneSupportRootHydraulic.actionLimit = new Vector2(0.8f, 1f);
		tow.craneSupportRootHydraulic.actionSpeed = 1;

		tow.CraneSupportChild = Rotation("CraneSupportChild", tow.craneSupportRoot.transform, new Vector3(0, 0, -0.6f), new Vector3(-20, 0, 0), 0, new Vector2(-20, -10), 40);
		tow.craneSupportChildLimitRange = new Vector3(-20, -10, -5);
		tow.craneSupportChildActionSpeed = new Vector2(40, 6);

		TowBehaviorHydraulicItem hydraulic = Build.Add<TowBehaviorHydraulicItem>("craneSupportChildHydraulic", tow.CraneSupportChild.transform, new Vector3(0, -0.5f, -0.3f));
		hydraulic.itemSupportRoot = hydraulic.transform;
		hydraulic.itemSupportTarget = tow.CraneSupportChild.transform;
		hydraulic.yAxis = true;
		hydraulic.actionLimit = new Vector2(-0.5f, 0);
		hydraulic.actionSpeed = 2;
		tow.craneSupportChildHydraulic = hydraulic;

		// the crane root is laid as an imported model is (x -90: its -up points along the truck, which
		// GetHingeJointAngle reads as the hitch angle); the parts it carries sit in a frame that
		// turns that back
		tow.CraneRotationRoot = Rotation("CraneRotationRoot", hydraulic.transform, Vector3.zero, new Vector3(-90, 0, 0), 1, new Vector2(-30, 30), 30);
		tow.craneRotationRootTargetLocalPosition = Vector3.zero;
		tow.craneRotationRootLimit = new Vector2(0, 30);
		Transform root = Build.Obj("craneRotationRootFrame", tow.CraneRotationRoot.transform).transform;
		root.localRotation = Quaternion.Euler(90, 0, 0);
		tow.craneRotationRootTargetDirection = Build.Obj("craneRotationRootTargetDirection", root, new Vector3(0, 0, -1.5f)).transform;

		TowBehaviorRotationItem arm = Rotation("CraneRotationChild", root, new Vector3(0, 0, -0.3f), new Vector3(-15, 0, 0), 0, new Vector2(-15, 15), 60);
		tow.CraneRotationChilds = new TowBehaviorRotationItem[] { arm };
		tow.autoCraneRotationChildHingeJointTransform = Build.Obj("autoCraneRotationChildHingeJointTransform", arm.transform, new Vector3(0, 0, -1.5f)).transform;

		// the cable from the crane root to the hook, stretched every frame
		TowBehaviorLineItem line = Build.Add<TowBehaviorLineItem>("CraneRotationRootLine", root, Vector3.zero);
		line.itemRoot = line.transform;
		line.targetConnect = tow.autoCraneRotationChildHingeJointTransform;
		line.unitLenght = 1;
		line.zAxis = true;
		tow.CraneRotationRootLine = line;

		tow.craneTowConnectMaxDistanceOffset = 0.5f;
		tow.autoCraneRotationMaxDistance = 3;
	}

	// ---------------------------------------------------------------- the towed car

	static TowBehaviorConnectItem BuildTowedCar()
	{
		GameObject go = new GameObject("SportCar");
		go.layer = LayerMask.NameToLayer("TowTruckConnect");
		Transform t = go.transform;
		t.position = CarStart;
		t.eulerAngles = new Vector3(0, CarStartYaw, 0);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		go.AddComponent<physicStop>();
		// the area ahead of the car the truck must be inside to hook it
		BoxCollider area = go.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.center = new Vector3(0, 1, 6.5f);
		area.size = new Vector3(4, 2, 8);

		TowBehaviorConnectItem item = go.AddComponent<TowBehaviorConnectItem>();
		item.parkingType = ParkingTargetType.SportCar;
		item.connectRigidBody = body;
		item.connectRigidBodyTransform = Build.Obj("connectRigidBodyTransform", t).transform;
		Box("TruckBodyCollider", t, Vector3.zero, new Vector3(0, 0.9f, 0), new Vector3(1.9f, 1.2f, 4.2f), false);
		item.centerPivot = Build.Obj("centerPivot", t, new Vector3(0, 0.6f, 0)).transform;
		item.connectTargetPoint = Build.Obj("connectTargetPoint", t, new Vector3(0, 0.8f, 2.3f)).transform;
		item.craneAdjustTriggerCollider1 = Build.Obj("craneAdjustTriggerCollider1", t, new Vector3(0, 0.8f, 2.6f)).transform;
		item.arrowPosition = Build.Obj("arrowPosition", t, new Vector3(0, 2.2f, 0)).transform;
		item.craneRotationRootHingeJointAxis = new Vector3(0, 1, 0);
		item.targetRotation = new Vector3(10, 0, 0);
		item.supportMoveUpDuration = 0.5f;
		item.supportMoveDownDuration = 0.5f;

		List<wheelbang> meshes = new List<wheelbang>();
		Transform wheels = item.connectRigidBodyTransform;
		item.driverWheels = new WheelCollider[] {
			Wheel("driverWheelL", wheels, new Vector3(-0.8f, 0.35f, 1.3f), 0.35f, meshes),
			Wheel("driverWheelR", wheels, new Vector3(0.8f, 0.35f, 1.3f), 0.35f, meshes) };
		item.drivenWheels = new WheelCollider[] {
			Wheel("drivenWheelL", wheels, new Vector3(-0.8f, 0.35f, -1.3f), 0.35f, meshes),
			Wheel("drivenWheelR", wheels, new Vector3(0.8f, 0.35f, -1.3f), 0.35f, meshes) };
		item.driverWheelRadiu = 0.35f;
		item.drivenWheelRadiu = 0.35f;
		item.wheelRadiuAdjustOffset = 0.05f;
		item.driverBrakeBrakeTorque = 100;
		item.driverNormalBrakeTorque = 2;
		item.drivenBrakeBrakeTorque = 60;
		item.drivenNormalBrakeTorque = 1;
		return item;
	}

	// ---------------------------------------------------------------- bays and obstacles

	// a bay of three trigger cubes: cube1 ahead, cube2 behind (spacing from the centre), cube3 in the middle
	static StopStage BuildBay(string name, Vector3 position, ParkingTargetType type, float spacing)
	{
		GameObject go = Build.Obj(name, null, position);
		Transform t = go.transform;
		StopStage stage = go.AddComponent<StopStage>();
		stage.parkingStopStageType = type;
		stage.targetHeight = 0;
		stage.cube1 = Cube("cube1", t, new Vector3(0, 0.75f, spacing), stage);
		stage.cube2 = Cube("cube2", t, new Vector3(0, 0.75f, -spacing), stage);
		stage.cube3 = Cube("cube3", t, new Vector3(0, 0.75f, 0), stage);
		stage.parkingCamere = Build.Camera("parkingCamere", t, new Vector3(0, 10, -8));
		GameObject arrow = Lamp("stageArrow", t, new Vector3(0, 0.05f, 0));
		arrow.AddComponent<FlashControl>();
		stage.stageArrow = arrow.transform;
		GameObject frame = Lamp("lightFrameTransform", t, Vector3.zero);	// SetPosition lifts it to 0.05
		frame.AddComponent<SetPosition>().targetLocalPosition = new Vector3(0, 0.05f, 0);
		stage.lightFrameTransform = frame.transform;
		stage.normalScaleVector = new Vector3(1, 1, 1);
		stage.winOverScaleVector = new Vector3(1.2f, 1, 1.2f);
		string[] tips = System.Enum.GetNames(typeof(ParkingTargetType));
		stage.parkingTypeTip = new GameObject[tips.Length];
		for (int i = 0; i < tips.Length; i++)
			stage.parkingTypeTip[i] = Lamp("tip" + tips[i], t, new Vector3(0, 0.05f, -spacing - 1.2f));
		return stage;
	}

	static StopCube Cube(string name, Transform parent, Vector3 localPosition, StopStage stage)
	{
		BoxCollider box = Box(name, parent, localPosition, Vector3.zero, new Vector3(2.6f, 1.5f, 1f), true);
		box.gameObject.AddComponent<Renderer>();
		StopCube cube = box.gameObject.AddComponent<StopCube>();
		cube.parentStopState = stage;
		return cube;
	}

	static void BuildObstacles()
	{
		GameObject movable = Build.Obj("DongtaiBody", null, MovableObstacle);
		movable.AddComponent<Rigidbody>();
		movable.AddComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
		movable.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
		movable.AddComponent<DongtaiBody>().hitSound = Build.Sound("hitSound", movable.transform);
		movable.AddComponent<physicStop>();

		GameObject fixedBody = Build.Obj("JingtaiBody", null, FixedObstacle);
		fixedBody.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		fixedBody.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		fixedBody.AddComponent<JingtaiBody>().hitSound = Build.Sound("hitSound", fixedBody.transform);
	}

	// ---------------------------------------------------------------- HUD and menus

	class Hud
	{
		public GameMain main;
		public TaskArrowListControl taskArrowListControl;
		public MissionDirectionArrow missionDirectionArrow;
	}

	static ButtonDownControl DownControl(tk2dUIItem button)
	{
		ButtonDownControl control = button.gameObject.AddComponent<ButtonDownControl>();
		control.sprite = button.GetComponent<tk2dSprite>();
		control.downSpriteId = Build.SpriteId("button_down");
		control.upSpriteId = Build.SpriteId("button_up");
		return control;
	}

	// a fill circle with its outline flash
	static Image Circle(Transform parent, OutLineFlash[] flash)
	{
		GameObject go = Build.Obj("circleImage", parent);
		Image image = go.AddComponent<Image>();
		Outline outline = go.AddComponent<Outline>();
		OutLineFlash outLineFlash = go.AddComponent<OutLineFlash>();
		outLineFlash.targetImage = image;
		outLineFlash.outlineEffect = outline;
		outLineFlash.currentOutColor = new Color(1, 1, 0, 0);
		flash[0] = outLineFlash;
		return image;
	}

	static Hud BuildHud()
	{
		Hud hud = new Hud();
		Transform t = Build.Obj("HUD", null, HudPosition).transform;
		Camera uiCamera = Build.Camera("UIcamera", t, new Vector3(0, 0, -10));

		GameMain main = Build.Obj("GameMain", t).AddComponent<GameMain>();
		hud.main = main;
		main.tk2dmanagerTransform = t;
		main.CloseStagesDistance = 6;
		main.showInterstitialAdInLevelStart = false;
		main.bgmSound = Build.Sound("bgmSound", main.transform);

		TimeInfo time = Build.Obj("timeText", t, new Vector3(0, 3.2f, 0)).AddComponent<TimeInfo>();
		time.Timetext = new tk2dTextMesh[0];
		time.TimetextAll = Build.Text("TimetextAll", time.transform, Vector3.zero, "Time:00:00s");
		main.timeText = time;

		// driving buttons
		main.gasButton = Build.Button("gasButton", t, new Vector3(5.5f, -2.6f, 0));
		main.gasButtonDownControl = DownControl(main.gasButton);
		main.gasButtonMaterial = new Material();
		main.brakeButton = Build.Button("brakeButton", t, new Vector3(4.2f, -2.6f, 0));
		main.brakeButtonDownControl = DownControl(main.brakeButton);
		main.brakeButtonMaterial = new Material();
		// one gear button cycling reverse (0, shown pressed), drive (1, the start gear), neutral (2)
		tk2dUIItem gear = Build.Button("shiftGearButton", t, new Vector3(5.5f, -1.2f, 0));
		main.shiftGearButtonList = new List<tk2dUIItem> { gear };
		main.shiftGearMotorList = new List<int> { -1, 1, 0 };
		main.shiftGearButtonStateCount = 3;
		main.shiftGearButtonDownControl = DownControl(gear);
		main.shiftGearButtonMaterial = new Material();
		main.changeViewButton = Build.Button("changeViewButton", t, new Vector3(5.5f, 3f, 0));
		tk2dUIItem stop = Build.Button("stopButton", t, new Vector3(-5.8f, 3f, 0));
		main.stopButton = stop.gameObject.AddComponent<tk2dUIToggleButton>();
		main.stopButton.uiItem = stop;
		main.stopButton.IsOn = true;
		main.openOrCloseButton = Build.Button("openOrCloseButton", t, new Vector3(3f, -2.6f, 0));

		// the tow button stays; its pulsing arrow is what ScaleTool shows and hides
		main.upOrDownButton = Build.Button("upOrDownButton", t, new Vector3(3f, -1.2f, 0));
		ScaleTool pulse = Build.Add<ScaleTool>("upOrDownButtonScaleTool", main.upOrDownButton.transform, Vector3.zero);
		pulse.scaleInStart = false;
		pulse.targetScale = new Vector3(1.2f, 1.2f, 1);
		pulse.durationTime = 0.4f;
		main.upOrDownButtonScaleTool = pulse;
		main.upOrDownButtonImage = Build.Add<Image>("upOrDownButtonImage", pulse.transform, Vector3.zero);

		// steering dial
		PanCtrl pan = Build.Sprite("pan", t, new Vector3(-4.8f, -2.2f, 0)).gameObject.AddComponent<PanCtrl>();
		pan.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.4f, 2.4f, 1);
		pan.UIcamera = uiCamera;
		main.pan = pan;

		// circles, arrows
		OutLineFlash[] flash = new OutLineFlash[1];
		ParkingPercentState parking = Build.Obj("parkingPercentState", t, new Vector3(0, 1f, 0)).AddComponent<ParkingPercentState>();
		parking.circleImage = Circle(parking.transform, flash);
		main.parkingPercentState = parking;
		ConnectedPercentState connected = Build.Obj("connectedPercentState", t, new Vector3(0, 1f, 0)).AddComponent<ConnectedPercentState>();
		connected.circleImage = Circle(connected.transform, flash);
		main.connectedPercentState = connected;

		// the tow button's sprite flashes with the connect circle's outline
		FlashButtonSprite buttonFlash = main.upOrDownButton.gameObject.AddComponent<FlashButtonSprite>();
		buttonFlash.outLineFlash = flash[0];
		buttonFlash.buttonSprites = new tk2dSprite[] { main.upOrDownButton.GetComponent<tk2dSprite>() };
		buttonFlash.currentOutColor = new Color(1, 1, 1, 0.6f);
		buttonFlash.fadeOutAlpha = 0.6f;
		buttonFlash.flashFlag = true;

		TaskArrowListControl tasks = Build.Obj("taskArrowListControl", t, new Vector3(0, 2.4f, 0)).AddComponent<TaskArrowListControl>();
		tasks.arrow = Build.Sprite("arrow", tasks.transform, Vector3.zero).transform;
		tasks.viewLocalPositions = new Vector3[] {
			new Vector3(0, 2.4f, 0), new Vector3(0, 2.2f, 0), new Vector3(0, 2.6f, 0), new Vector3(0, 2f, 0) };
		hud.taskArrowListControl = tasks;
		MissionDirectionArrow mission = Build.Obj("missionDirectionArrow", t, new Vector3(-3f, 2.4f, 0)).AddComponent<MissionDirectionArrow>();
		mission.root = Build.Sprite("root", mission.transform, Vector3.zero).transform;
		mission.zAxis = true;
		mission.taskArrowListControl = tasks;
		hud.missionDirectionArrow = mission;
		main.missionDirectionArrow = mission;

		BuildStopMenu(main, t);
		BuildOverMenu(main, t);
		BuildWinMenu(main, t);
		return hud;
	}

	// the buttons every in-play menu shares, under its root; side buttons (more games, remove ads)
	// slide in on y from hideY to showY
	static Dictionary<string, tk2dUIItem> MenuButtons(Transform root, string[] names)
	{
		Dictionary<string, tk2dUIItem> buttons = new Dictionary<string, tk2dUIItem>();
		for (int i = 0; i < names.Length; i++)
			buttons[names[i]] = Build.Button(names[i], root, new Vector3(0, 1.6f - 0.8f * i, 0));
		buttons["moreGames"] = Build.Button("moreGames", root, new Vector3(-4f, -2.8f, 0));
		buttons["removeAds"] = Build.Button("removeAds", root, new Vector3(4f, -2.8f, 0));
		buttons["shareFaceBook"] = Build.Button("shareFaceBook", root, new Vector3(-0.6f, -2.6f, 0));
		buttons["shareTwitter"] = Build.Button("shareTwitter", root, new Vector3(0.6f, -2.6f, 0));
		return buttons;
	}

	static Transform[] ButtonList(Dictionary<string, tk2dUIItem> buttons, string[] names)
	{
		Transform[] list = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++)
			list[i] = buttons[names[i]].transform;
		return list;
	}

	static void BuildStopMenu(GameMain main, Transform hud)
	{
		GameObject go = Build.Obj("stopMenu", hud, new Vector3(0, 0, -1));
		StopMenu menu = go.AddComponent<StopMenu>();
		menu.root = Build.Obj("root", go.transform, new Vector3(0, 8, 0)).transform;
		string[] names = { "continueButton", "retryButton", "chooseButton", "menuButton" };
		Dictionary<string, tk2dUIItem> b = MenuButtons(menu.root, names);
		menu.continueButton = b["continueButton"];
		menu.retryButton = b["retryButton"];
		menu.chooseButton = b["chooseButton"];
		menu.menuButton = b["menuButton"];
		menu.moreGames = b["moreGames"];
		menu.removeAds = b["removeAds"];
		menu.shareFaceBook = b["shareFaceBook"];
		menu.shareTwitter = b["shareTwitter"];
		menu.stopButton = main.stopButton;
		menu.removeAdsAdjustTransforms = new Transform[] { menu.moreGames.transform };
		menu.removeAdsAdjustOffsets = new Vector3[] { new Vector3(2f, 0, 0) };
		menu.buttonList = ButtonList(b, names);
		menu.buttonOffset = new Vector3(0, -0.8f, 0);
		menu.hideXPosition = -5;
		menu.showXPosition = -2.8f;
		menu.hidePosition = new Vector3(0, 8, 0);
		menu.showInitPosition = new Vector3(0, 8, 0);
		menu.showPosition = Vector3.zero;
		menu.easeType = Holoville.HOTween.EaseType.EaseOutBack;
		menu.backdropSprite = Build.Sprite("backdropSprite", go.transform, new Vector3(0, 0, 0.5f));
		menu.showColor = new Color(0, 0, 0, 0.6f);
		menu.hideColor = new Color(0, 0, 0, 0);
		main.stopMenu = menu;
		go.SetActive(false);
	}

	static void BuildOverMenu(GameMain main, Transform hud)
	{
		GameObject go = Build.Obj("overMenu", hud, new Vector3(0, 0, -1));
		GameOverMenu menu = go.AddComponent<GameOverMenu>();
		menu.root = Build.Obj("root", go.transform, new Vector3(0, 8, 0)).transform;
		string[] names = { "retryButton", "chooseButton", "menuButton" };
		Dictionary<string, tk2dUIItem> b = MenuButtons(menu.root, names);
		menu.retryButton = b["retryButton"];
		menu.chooseButton = b["chooseButton"];
		menu.menuButton = b["menuButton"];
		menu.moreGames = b["moreGames"];
		menu.removeAds = b["removeAds"];
		menu.shareFaceBook = b["shareFaceBook"];
		menu.shareTwitter = b["shareTwitter"];
		menu.gameOverSound = Build.Sound("gameOverSound", go.transform);
		menu.removeAdsAdjustTransforms = new Transform[] { menu.moreGames.transform };
		menu.removeAdsAdjustOffsets = new Vector3[] { new Vector3(2f, 0, 0) };
		menu.buttonList = ButtonList(b, names);
		menu.buttonOffset = new Vector3(0, -0.8f, 0);
		menu.hideXPosition = -5;
		menu.showXPosition = -2.8f;
		menu.hidePosition = new Vector3(0, 8, 0);
		menu.showInitPosition = new Vector3(0, 8, 0);
		menu.showPosition = Vector3.zero;
		menu.easeType = Holoville.HOTween.EaseType.EaseOutBack;
		menu.backdropSprite = Build.Sprite("backdropSprite", go.transform, new Vector3(0, 0, 0.5f));
		menu.showColor = new Color(0, 0, 0, 0.6f);
		menu.hideColor = new Color(0, 0, 0, 0);
		main.overMenu = menu;
		go.SetActive(false);
	}

	// hidden by GameMain.Awake, shown (and started) a second after the win
	static void BuildWinMenu(GameMain main, Transform hud)
	{
		GameObject go = Build.Obj("winMenu", hud, new Vector3(0, 0, -1));
		GameWinMenu menu = go.AddComponent<GameWinMenu>();
		Transform root = Build.Obj("root", go.transform).transform;
		string[] names = { "nextButton", "retryButton", "chooseButton", "menuButton" };
		Dictionary<string, tk2dUIItem> b = MenuButtons(root, names);
		menu.nextButton = b["nextButton"];
		menu.retryButton = b["retryButton"];
		menu.chooseButton = b["chooseButton"];
		menu.menuButton = b["menuButton"];
		menu.moreGames = b["moreGames"];
		menu.removeAds = b["removeAds"];
		menu.shareFaceBook = b["shareFaceBook"];
		menu.shareTwitter = b["shareTwitter"];
		menu.rateButton = Build.Button("rateButton", root, new Vector3(0, -3.3f, 0));
		menu.s1 = Build.Sprite("s1", root, new Vector3(-1.2f, 2.6f, 0)).gameObject;
		menu.s2 = Build.Sprite("s2", root, new Vector3(0, 2.8f, 0)).gameObject;
		menu.s3 = Build.Sprite("s3", root, new Vector3(1.2f, 2.6f, 0)).gameObject;
		menu.s1.GetComponent<tk2dSprite>().SetSprite(Build.SpriteId("star_light"));
		menu.s2.GetComponent<tk2dSprite>().SetSprite(Build.SpriteId("star_light"));
		menu.s3.GetComponent<tk2dSprite>().SetSprite(Build.SpriteId("star_light"));
		menu.starSound = Build.Sound("starSound", go.transform);
		menu.winSound = Build.Sound("winSound", go.transform);
		menu.removeAdsAdjustTransforms = new Transform[] { menu.moreGames.transform };
		menu.removeAdsAdjustOffsets = new Vector3[] { new Vector3(2f, 0, 0) };
		menu.buttonList = ButtonList(b, names);
		menu.buttonOffset = new Vector3(0, -0.8f, 0);
		menu.hideXPosition = -5;
		menu.showXPosition = -2.8f;
		menu.easeType = Holoville.HOTween.EaseType.EaseOutBack;
		main.winMenu = go;
	}
}
