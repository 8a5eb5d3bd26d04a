/*
 * Drives a wheel-collider vehicle in a parking game, together with its beacon lamps, exhaust,
 * engine sound, camera views and tow actions. Update turns motorDir and the target steering angle
 * into wheel torque and steer each frame, then derives the lamps, exhaust and sound from the
 * stored torque, brake and steer values. Tow actions go through towBehavior with finish callbacks,
 * which restore the camera, set steering limits and ask GameMain to check for a win. Init must run
 * first: it records the steering baseline the callbacks restore, and it schedules the opening tow
 * sequence.
 */
using UnityEngine;

/// <summary>
/// 小车类，所有跟小车相关的信息及函数都写在这个类里面
/// </summary>
public class Car : MonoBehaviour
{
	/// <summary>
	/// game main 实例
	/// </summary>
	public GameMain gameMainInstance;
	
	/// <summary>
	/// task bar 控制脚本
	/// </summary>
	public TaskArrowListControl taskArrowListControl;

	/// <summary>
	/// tow 脚本
	/// </summary>
	public TowBehaviorControl towBehavior;

	/// <summary>
	/// 当前停车阶段
	/// </summary>
	public StopStage currentStopStage;
	
	/// <summary>
	/// 当前小车自身角度的Y值
	/// </summary>
	public float currentRotation;
	
	/// <summary>
	/// 当前小车自身角度
	/// </summary>
	public Vector3 currentEulerAngles;

	#region wheel
	public bool FoldFlag_BeginFlag_Wheels;
	/// <summary>
	/// 车轮对象
	/// </summary>
	public WheelCollider[] steerWheels;

	/// <summary>
	/// 刹车轮
	/// </summary>
	public WheelCollider[] brakeWheels;

	/// <summary>
	/// 移动的车轮
	/// </summary>
	public WheelCollider[] motorWheels;

	/// <summary>
	/// 轮碰撞，特效
	/// </summary>
	public wheelbang[] wheelbangs;
	public bool FoldFlag_EndFlag_Wheels;
	#endregion
	
	#region light
	/// <summary>
	/// 车右边的光源的灯光组件
	/// </summary>
	public Light rightLight;
	
	/// <summary>
	/// 车左边的光源的灯光组件
	/// </summary>
	public Light leftLight;
	#endregion
	
	#region car control
	public bool FoldFlag_BeginFlag_Controls;
	/// <summary>
	/// 自动连接tow
	/// </summary>
	public bool autoConnectTow = true;
	
	/// <summary>
	/// 车的最大可转的角度
	/// </summary>
	public float maxSteer = 30;
	
	/// <summary>
	/// tow后车的最大可转的角度
	/// </summary>
	public float connectedSteer = 10;
	
	/// <summary>
	/// 原最大可转角度
	/// </summary>
	public float tempSteer;
	
	/// <summary>
	/// 当前车的前轮对应的角度
	/// </summary>
	public float currentSteerAngle;
	/// <summary>
	/// 车的前轮目标角度
	/// </summary>
	public float targetSteeringAngle;
	
	/// <summary>
	/// 车的转向速度
	/// </summary>
	public float steeringSpeed = 10.0f;
	
	/// <summary>
	/// 原转向速度
	/// </summary>
	public float tempSteeringSpeed = 30.0f;
	
	/// <summary>
	/// Tow后的转向速度
	/// </summary>
	public float connectedSteeringSpeed = 30.0f;
	
	/// <summary>
	/// 当前车的电机的功率
	/// </summary>
	public float currentMotorTorque;

	/// <summary>
	/// 车的最大功率
	/// </summary>
	public float maxMoto = 10;

	/// <summary>
	/// 车前进或者后退, int
	/// </summary>
	public int motorDir = 0;

	/// <summary>
	/// 当前车的刹车力度
	/// </summary>
	public float nowCarBreakToque;

	/// <summary>
	/// 制动卡车的制动力度
	/// </summary>
	public float brakeCarBrakeToque = 100;

	/// <summary>
	/// 正常小车的制动力度
	/// </summary>
	public float normalCarBreakToque = 10;

	/// <summary>
	/// 车的发动机声音
	/// </summary>
	public AudioSource motoSound;
	public bool FoldFlag_EndFlag_Controls;
	#endregion

	#region exhaust & camera
	public bool FoldFlag_BeginFlag_CameraAndExhausts;
	//颜色
	public int trafficLightState = 0;
	public GameObject[] lightBlue;
	public GameObject[] lightRed;
	public Color blueColor;
	public Color redColor;
	public Color darkColor;
	public GameObject[] redHalos;
	public GameObject[] blueHalos;

	/// <summary>
	/// 车的质心
	/// </summary>
	public Vector3 rigidbodyCenter;

	/// <summary>
	/// 时间刻度
	/// </summary>
	public float leftTime;
	/// <summary>
	/// Length in seconds of one full red-then-blue beacon cycle.
	/// </summary>
	public float flashInterval;
	public AudioSource door;

	/// <summary>
	/// 车的排气管效果相关类型
	/// </summary>
	public int exhaustType = 1;

	/// <summary>
	/// 时间
	/// </summary>
	public float m_time;

	/// <summary>
	/// 是否进入开停车位界面
	/// </summary>
	public bool inParkingMode;

	/// <summary>
	/// 玻璃相机
	/// </summary>
	public Camera[] glassCameras;

	/// <summary>
	/// 车的排气管
	/// </summary>
	public ParticleEmitter[] exhausts;

	/// <summary>
	/// 车的排气管粒子数量
	/// </summary>
	public float particleCount;
	
	/// <summary>
	/// 排气管最大粒子数量
	/// </summary>
	public		float		maxParticleCount = 100;
	
	/// <summary>
	/// 车油门限制时间
	/// </summary>
	public float gasTime;

	/// <summary>
	/// gas time
	/// </summary>
	public float gastLimitTime = 2;

	/// <summary>
	/// car start up sound
	/// </summary>
	public AudioSource carStart;

	/// <summary>
	/// 相机脚本
	/// </summary>
	public SmoothFollow cameraFollow;

	/// <summary>
	/// Gates CheckBackwardOrForwardCamera; when false, driving direction never switches the view.
	/// </summary>
	public bool checkBackCameraView;
	/// <summary>
	/// 当前小车的速度大于这个速度的时候, 会变换从后方的摄像机直接变换前方的条件
	/// 注意，在变换的摄像机的时候，新的摄像机要求和旧的摄像机离的比较近，不然会有很大的偏差，所以可以用自定义
	/// 动画曲线使得车慢慢移动到新的摄像机旁边才更换摄像机
	/// </summary>
	public float adjustCameraViewMinSpeed;

	/// <summary>
	/// 需要变换到后视摄像机的名字
	/// </summary>
	public string backwardCameraViewName;
	/// <summary>
	/// 需要变换到前视摄像机的名字
	/// </summary>
	public string forwardCameraViewName;
	
	/// <summary>
	/// 需要变换到动作的摄像机的名字
	/// </summary>
	public string actionCameraViewName;

	/// <summary>
	/// 相机是第一视角需要变换的名字
	/// </summary>
	public string firstCameraViewName;

	/// <summary>
	/// tow后前缀
	/// </summary>
	public string connectedCameraViewHead = "Connected";

	/// <summary>
	/// 摄像机展示顺序的名字列表
	/// </summary>
	public string[] cameraLoopViewNames;

	/// <summary>
	/// 摄像机跟随的位置
	/// </summary>
	public Transform cameraFollowTargetPoint;

	/// <summary>
	/// 现在摄像机的索引，在cameraLoopViewNames里面索引
	/// </summary>
	public int cameraViewIndex = 0;

	/// <summary>
	/// 断开相机的目标点
	/// </summary>
	public Transform godCameraDisonnectedTargetPoint;
	
	/// <summary>
	/// 开启相机的跟随位置
	/// </summary>
	public Transform godCameraConnectedTargetPoint;
	
	/// <summary>
	/// 现在停车相机类
	/// </summary>
	public Camera currentParkingCamera;
	
	/// <summary>
	/// 播放汽车启动音
	/// </summary>
	public bool playCarStartUpSound = true;
	public bool FoldFlag_EndFlag_CameraAndExhausts;
	#endregion

	/// <summary>
	/// car 实例
	/// </summary>
	private static Car instance;

	/// <summary>
	/// 取得Car
	/// </summary>
	public static Car GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Awake
	/// </summary>
	void Awake ()
	{
		// GetInstance returns null until this runs, and a later Car's Awake replaces the stored
		// reference.
		instance = this;
		// The name matters: DongtaiBody compares collision.gameObject.name with "Car".
		gameObject.name = "Car";
	}

	/// <summary>
	/// 初始化停车top及相关的东西
	/// </summary>
	public void Init()
	{
		//tempsteer值存储最大角度值，用来和联结挂上后的角度值作比较
		tempSteer = maxSteer;
		//tempsteering存储小车转向速度，用来与当车联结挂车上后小车转向速度作比较；
		tempSteeringSpeed = steeringSpeed;

		// Blue, dim red and black are the beacon emission colours; black serves as the off state.
		blueColor = new Color (0, 0, 1, 1);
		redColor = new Color (0.5f, 0, 0, 1);
		darkColor = new Color (0, 0, 0, 1);

		// With zero torque and the normal brake value, the brake lamps in Update stay off, because
		// they light only at brakeCarBrakeToque.
		SetMotorTorque (0);
		SetBrakeTorque (normalCarBreakToque);
		
		//设置时间间隔
		leftTime = flashInterval;
		
		//获取小车当前自身的角度
		currentEulerAngles = this.transform.eulerAngles;
		//当前Y角度
		currentRotation = currentEulerAngles.y;

		towBehavior.Init ();
		
		ToggleActionCameraView (false);
		// The index is wrapped modulo the view-name count, so with three loop names this selects
		// index 0.
		SetCameraView (3);
		
		gameMainInstance.ToggleControlButtonEnable (false);
		
		// Starts the tow sequence after a short delay. Because autoConnectTow is true,
		// OpenTowFinish chains straight into TowUp.
		Invoke ("OpenTow", 0.2f);
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update ()
	{
		// 刷新电机力度
		if ((motorDir < 0) && (towBehavior.currentConnectedItem != null))
		{
			// When reversing with something connected, torque is scaled by the cosine of the hinge
			// angle, clamped to 0..1. A 60° hinge with maxMoto 10 gives 0.5 × 10 × −1 = −5, and at
			// 90° or more reverse drive drops to zero.
			SetMotorTorque (Mathf.Clamp (Mathf.Cos (towBehavior.GetHingeJointAngle () * Mathf.Deg2Rad), 0.0f, 1) * maxMoto * motorDir);
		} 
		else
		{
			SetMotorTorque (motorDir * maxMoto);
		}

		// 刷新当前车的角度
		currentSteerAngle = Mathf.MoveTowards (currentSteerAngle, targetSteeringAngle, steeringSpeed * Time.deltaTime);
		if (Mathf.Abs (targetSteeringAngle) < 1) {
			targetSteeringAngle = 0;
		}
		
		// After the snap above, this holds only when the target is exactly zero. The yaw recorded
		// while turning is then written back, so the body keeps its heading when driving straight.
		if (Mathf.Abs (targetSteeringAngle) < 0.5f)
		{
			currentEulerAngles = this.transform.eulerAngles;
			currentEulerAngles.y = currentRotation;
			this.transform.eulerAngles = currentEulerAngles;
		}
		else
		{
			currentEulerAngles = this.transform.eulerAngles;
			currentRotation = currentEulerAngles.y;
		}
		 
		for (int i = 0; i < steerWheels.Length; i++)
		{
			steerWheels[i].steerAngle = currentSteerAngle;
		}

		// Re-applied every frame, so edits to rigidbodyCenter take effect at once.
		GetComponent<Rigidbody>().centerOfMass = rigidbodyCenter;

		//设置小车的指挥信号灯的颜色，使其闪烁
		leftTime -= Time.deltaTime;
		// The beacon cycle lasts flashInterval: once it runs out, the red phase starts and the
		// timer resets; in the second half of each cycle, blue shows. During the red phase the blue
		// lamps are dark and the red lamps glow red.
		if (leftTime < 0) {
			for (int i=0; i < lightBlue.Length; ++i) {
				//设置每一个小额车的车灯为暗色，角红外灯为红色
				lightBlue[i].GetComponent<Renderer>().material.SetColor("_Emission",darkColor);
			}
			for (int i=0; i < lightRed.Length; ++i) {
				lightRed[i].GetComponent<Renderer>().material.SetColor("_Emission",redColor);
			}	
			// With flashInterval 1, red holds for the first 0.5 s after this reset and blue for
			// the next 0.5 s.
			leftTime = flashInterval;
			for (int i=0; i < redHalos.Length; ++i) {
				redHalos [i].SetActive (true);
			}
			for (int i=0; i < blueHalos.Length; ++i) {
				blueHalos [i].SetActive (false);
			}
		} else if (leftTime < flashInterval / 2) {
			for (int i=0; i < lightBlue.Length; ++i) {
				lightBlue[i].GetComponent<Renderer>().material.SetColor("_Emission",blueColor);
			}
			for (int i=0; i < lightRed.Length; ++i) {
				lightRed[i].GetComponent<Renderer>().material.SetColor("_Emission",darkColor);
			}
			for (int i=0; i < redHalos.Length; ++i) {
				redHalos [i].SetActive (false);
			}
			for (int i=0; i < blueHalos.Length; ++i) {
				blueHalos [i].SetActive (true);
			}
		}

		// Below y −10 the game-over flag is set, and it is set again on every frame the car stays
		// there.
		if (this.transform.position.y < -10.0f) {
			GameData.isGameOver = true;
		}

		// Torque under 1 also covers every reverse torque, so only forward drive gets the exhaust
		// burst. Here the timer resets and emission idles at half.
		if (currentMotorTorque < 1) {
			gasTime = gastLimitTime;
			particleCount = maxParticleCount/2;
		} else {
			gasTime -= Time.deltaTime;

			if(exhaustType == 1)
			{
				if(gasTime > 0)
				{
					// Emission falls linearly from full to half over gastLimitTime. With
					// maxParticleCount 100, a limit of 2 and gasTime 1, this gives (0.5 + 1) × 50
					// = 75.
					particleCount = (gasTime / gastLimitTime + 1) * (maxParticleCount/2);
				}
				else
				{
					particleCount = maxParticleCount/2;
				}
			}
			else
			{
				if(gasTime > 0)
				{
					particleCount = (gasTime / gastLimitTime + 1) * maxParticleCount/2 ;
				}
				else
				{
					particleCount = maxParticleCount/2;
				}
			}
		}

		// Equal min and max emission gives each exhaust a fixed rate.
		for (int i=0; i < exhausts.Length; ++i) {
			exhausts[i].maxEmission = particleCount;
			exhausts[i].minEmission = particleCount;
		}

		// 当刹车或者车头转向的时候，示位灯也要亮
		if (leftLight != null)
		{
			// Exact comparison: the lamps light only when SetBrakeTorque last stored the heavy
			// brake value.
			if (nowCarBreakToque == brakeCarBrakeToque)
			{
				leftLight.enabled = true;
				rightLight.enabled = true;
			}
			else
			{
				leftLight.enabled = false;
				rightLight.enabled = false;
			}
			
			// While driving forward with the wheels past 5°, only the lamp on the turning side is
			// lit, overriding the brake state.
			if (currentMotorTorque > 0)
			{
				if (currentSteerAngle > 5)
				{
					rightLight.enabled = true;
					leftLight.enabled = false;
				}
				
				if (currentSteerAngle < -5)
				{
					rightLight.enabled = false;
					leftLight.enabled = true;
				}
			}
		}
		
		//当车处于静止时，引擎声音渐渐变小
		if (currentMotorTorque == 0)
		{
			// Fades by 0.01 per frame, so the rate depends on frame rate; volume 1 reaches silence
			// in about 100 frames.
			if (motoSound.pitch > 0.5f)
			{
				motoSound.pitch -= 0.01f;
			}
			if (motoSound.volume > 0.01f)
			{
				motoSound.volume -= 0.01f;
			}
			else
			{
				motoSound.volume = 0f;
			}
		} 
		else
		{
			if (motoSound.pitch < 0.95f)
			{
				motoSound.pitch += 0.01f;
			}
			// Rises toward GameData.soundValue in 0.01 steps and can overshoot it by less than one
			// step.
			if (motoSound.volume < GameData.soundValue)
			{
				motoSound.volume += 0.01f;
			}
		}

		CheckBackwardOrForwardCamera ();
	}

	/// <summary>
	/// Acts only while a target parking stop list exists. It switches between the forward and
	/// backward views once speed reaches adjustCameraViewMinSpeed and the current view faces
	/// against motorDir; other views are left alone.
	/// </summary>
	public void CheckBackwardOrForwardCamera()
	{
		if (!checkBackCameraView) {
			return;
		}

		if (gameMainInstance.parkingPercentState.targetParkingStopStages != null) {
			if (motorDir < 0)
			{
				if (GetComponent<Rigidbody>().velocity.magnitude >= adjustCameraViewMinSpeed && cameraFollow.cameraName == forwardCameraViewName)
				{
					cameraFollow.ChangeCameraByName (backwardCameraViewName);
				}
			}
			
			if (motorDir > 0)
			{
				if (GetComponent<Rigidbody>().velocity.magnitude >= adjustCameraViewMinSpeed && cameraFollow.cameraName == backwardCameraViewName)
				{
					cameraFollow.ChangeCameraByName (forwardCameraViewName);
				}
			}
		}
	}

	/// <summary>
	/// 播放开门音效
	/// </summary>
	public void PlayDoorEffect()
	{
		// Stopping first makes the clip restart from its beginning even if it is already playing.
		door.Stop ();
		door.Play ();
	}
	
	/// <summary>
	/// 设置玻璃摄像头是否是活动的
	/// </summary>
	public void SetGlassCameraEnable(bool isEnabled)
	{
		for (int i = 0;i < glassCameras.Length;i ++)
		{
			glassCameras[i].enabled = isEnabled;
		}
	}

	/// <summary>
	/// 设置车轮的转向角度值，立即转到设置的方向
	/// </summary>
	public void SetSteerAngle(float steeringAngle)
	{
		// Setting both values leaves Update nothing to ease, so the wheels snap; SteerAngle sets
		// only the target and turns gradually.
		currentSteerAngle = steeringAngle;
		targetSteeringAngle = steeringAngle;
	}

	/// <summary>
	/// 设置小车的前轮的转角
	/// </summary>
	public void SteerAngle(float steeringAngle)
	{
		targetSteeringAngle = steeringAngle;
	}

	// 设置电机方向
	public void SetMotorDirection(int dir)
	{
		motorDir = dir;
		
		// Forward and zero take effect at once. A negative direction waits for Update, which works
		// out the hinge-scaled reverse torque.
		if (dir >= 0)
		{
			SetMotorTorque (maxMoto * dir);
		}
	}

	/// <summary>
	/// 设置小车的电机力度
	/// </summary>
	public void SetMotorTorque(float targetValue)
	{
		for (int i = 0; i < motorWheels.Length; i++)
		{
			motorWheels[i].motorTorque = targetValue;
		}
		// Lamps, exhaust and engine sound read this stored value, not the wheels.
		currentMotorTorque = targetValue;
	}
	
	/// <summary>
	/// 设置小车的刹车制动力度
	/// </summary>
	public void SetBrakeTorque(float targetValue)
	{
		for (int i = 0; i < brakeWheels.Length; i++)
		{
			brakeWheels[i].brakeTorque = targetValue;
		}
		nowCarBreakToque = targetValue;
	}

	/// <summary>
	/// 播放汽车启动的音乐
	/// </summary>
	public void PlayCarStartUpSound()
	{
		// Schedules FinishCarStart after two-thirds of the clip, for example 2 s for a 3 s clip,
		// or after 1 s when there is no source.
		if (playCarStartUpSound) {
			if (carStart != null) {
				carStart.mute = !GameData.isOnSound;
				carStart.volume = GameData.soundValue;
				carStart.Play();
				Invoke ("FinishCarStart", carStart.clip.length *2 /3);
			} else {
				Invoke ("FinishCarStart", 1.0f);
			}
		}
	}

	/// <summary>
	/// 打开小车尾及tow
	/// </summary>
	public void OpenTow()
	{
		// Ignored while an animation runs or the tow is already open, so repeated presses don't
		// restart it.
		if (towBehavior.inActionTime || towBehavior.inOpenState) {
			return;
		}
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		ToggleActionCameraView (true);

		towBehavior.OpenTow (OpenTowFinish);
	}

	// open tow完成
	public void OpenTowFinish()
	{
		// The flag is consumed once: only the first opening chains into TowUp, and later ones just
		// restore the camera.
		if (autoConnectTow) {
			autoConnectTow = false;
			TowUp ();
		} else {
			ToggleActionCameraView (false);
		}
	}
	
	/// <summary>
	/// 关闭tow
	/// </summary>
	public void CloseTow()
	{
		if (towBehavior.inActionTime || towBehavior.inCloseState) {
			return;
		}
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		ToggleActionCameraView (true);

		towBehavior.CloseTow (CloseTowFinish);
	}

	// close 动画完成
	public void CloseTowFinish()
	{
		// The stage is marked complete before the win check reads it.
		if (currentStopStage != null) {
			currentStopStage.SetComplete ();
		}
		
		ToggleActionCameraView (false);
		gameMainInstance.CheckGameWin ();
	}

	// TowUp 动作
	public void TowUp()
	{
		// Lifting is refused while the tow is closed or already up.
		if (towBehavior.inActionTime || towBehavior.inUpState || towBehavior.inCloseState) {
			return;
		}

		GetComponent<Rigidbody>().velocity = Vector3.zero;
		ToggleActionCameraView (true);
		towBehavior.TowUp (OnUpActionFinish);
	}

	// towup完成
	public void OnUpActionFinish()
	{
		ToggleActionCameraView (false);
		
		// When connected, the steering limits drop and the view switches to its prefixed variant,
		// for example "Back" becoming "ConnectedBack".
		if (towBehavior.currentConnectedItem != null) {
			maxSteer = connectedSteer;
			steeringSpeed = connectedSteeringSpeed;
			if(!cameraFollow.cameraName.StartsWith(connectedCameraViewHead))
			{
				cameraFollow.ChangeCameraByName(connectedCameraViewHead + cameraFollow.cameraName);
			}
		} else {
			maxSteer = tempSteer;
			steeringSpeed = tempSteeringSpeed;
		}
	}

	/// <summary>
	/// tow down
	/// </summary>
	public void TowDown()
	{
		if (towBehavior.inActionTime || towBehavior.inDownState || towBehavior.inCloseState) {
			return;
		}
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		ToggleActionCameraView (true);
		
		// The connected item is marked complete before lowering, but only when it has a stop
		// stage.
		if (towBehavior.currentConnectedItem != null && towBehavior.currentConnectedItem.currentStopSage != null) {
			towBehavior.currentConnectedItem.ISComplete = true;
		}

		towBehavior.TowDown (OnDownActionFinish);
	}

	/// <summary>
	/// tow down action 完成
	/// </summary>
	public void OnDownActionFinish()
	{
		if (cameraFollow.cameraName.StartsWith(connectedCameraViewHead)) {
			// Strips the prefix, so "ConnectedBack" returns to "Back".
			cameraFollow.ChangeCameraByName(cameraFollow.cameraName.Substring (connectedCameraViewHead.Length));
		}
		
		if (currentStopStage != null) {
			currentStopStage.SetComplete ();
		}
		
		ToggleActionCameraView(false);
		gameMainInstance.CheckGameWin ();
		// Lowering always restores the baseline recorded in Init.
		maxSteer = tempSteer;
		steeringSpeed = tempSteeringSpeed;
	}

	/// <summary>
	/// 设置摄像机是否转换到动作摄像机
	/// </summary>
	public void ToggleActionCameraView(bool actionViewFlag)
	{
		// Controls are disabled for exactly as long as the action view is shown.
		gameMainInstance.ToggleControlButtonEnable (!actionViewFlag);
		
		if (actionViewFlag) {
			cameraFollow.ChangeCameraByName (actionCameraViewName);
		} else {
			// A parking camera takes precedence. Otherwise the loop view resumes, stepping past
			// the action view if that is the current loop entry.
			if (currentParkingCamera != null) {
				currentParkingCamera.enabled = true;
			} else {
				if (cameraLoopViewNames [cameraViewIndex] == actionCameraViewName) {
				
					NextCameraView (1);
				} else {
				
					NextCameraView (0);
				}
			}
		}
	}

	/// <summary>
	/// 到下一个摄像机视野
	/// </summary>
	public void NextCameraView(int nextStep = 1)
	{
		// With a parking camera set, this only disables it and leaves the index unchanged. Forward
		// steps are also refused during a tow animation, while step 0 still re-applies the current
		// view.
		if (currentParkingCamera != null || (towBehavior.inActionTime && nextStep != 0)) {

			if(currentParkingCamera != null)
			{
				currentParkingCamera.enabled = false;
			}

			return ;
		}

		// Steps are limited to 0 or 1, so −1 becomes 0.
		nextStep = Mathf.Clamp (nextStep, 0, 1);
		cameraViewIndex += nextStep;

		SetCameraView (cameraViewIndex);
	}

	// 设置摄像机的视野
	public void SetCameraView(int targetCameraView)
	{
		cameraViewIndex = targetCameraView;
		// With four names, index 4 wraps to 0. An empty list would throw, because integer modulo
		// by zero fails.
		cameraViewIndex %= cameraLoopViewNames.Length;
		taskArrowListControl.SetPosition(cameraViewIndex);

		// A name the follower rejects is skipped by advancing one step.
		if (!cameraFollow.ChangeCameraByName(cameraLoopViewNames[cameraViewIndex])) {
			NextCameraView();
		} else if (cameraFollow.cameraName == firstCameraViewName) {
			// The first-person view needs an explicit UpdateCamera(true) after switching.
			cameraFollow.UpdateCamera(true);
		} else if (towBehavior.currentConnectedItem != null && !cameraFollow.cameraName.StartsWith(connectedCameraViewHead)) {
			cameraFollow.ChangeCameraByName(connectedCameraViewHead + cameraFollow.cameraName);
		}
	}

	/// <summary>
	/// 设置进入停车界面
	/// </summary>
	public void SetParkingView(Camera parkingCamera = null)
	{
		// Passing null clears the parking camera, so NextCameraView(0) re-applies the current loop
		// view.
		currentParkingCamera = parkingCamera;
		NextCameraView (0);
	}
}
