/*
 * Runs one level of the tow-truck game. It wires the tk2d buttons and the keyboard to the shared
 * Car, loads the level's time limit and reward thresholds through GameData, and splits the scene's
 * StopStage objects into a single tow-target stage and a mission list. Each frame Update counts
 * down GameData.gameTime, applies steering, and chooses between the parking-progress bar and the
 * direction arrows. The GameData static flags isStop, isWin and isGameOver are the shared state:
 * GameWin sets them, Update reads them, and the Game Over or win menus follow after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Rateme;

/// <summary>
/// 游戏主要入口
/// </summary>
public class GameMain : MonoBehaviour
{
	/// <summary>
	/// 汽车对象指针
	/// </summary>
	public Car carTarget;

	/// <summary>
	/// 游戏显示模块化对象
	/// </summary>
	public TimeInfo timeText;

	/// <summary>
	/// 背景音乐描述
	/// </summary>
	public AudioSource bgmSound;

	//CarControl
	public bool FoldFlag_BeginFlag_CarControl;

	/// <summary>
	/// 油门按下状态
	/// </summary>
	public bool gasDownState;

	/// <summary>
	/// 刹车按下状态
	/// </summary>
	public bool brakeDownState;

	public tk2dUIItem gasButton;

	/// <summary>
	/// Its buttonDownFlag follows gasDownState and is set in OnGasDown and OnGasUp.
	/// </summary>
	public ButtonDownControl gasButtonDownControl;

	/// <summary>
	/// Tinted buttonDownColor while the gas button is held and buttonUpColor after release; Start
	/// puts it in the up color.
	/// </summary>
	public Material gasButtonMaterial;

	public tk2dUIItem brakeButton;

	public ButtonDownControl brakeButtonDownControl;

	public Material brakeButtonMaterial;

	/// <summary>
	/// 档位列表
	/// </summary>
	public List<tk2dUIItem> shiftGearButtonList;

	/// <summary>
	/// 档位列表对应状态
	/// </summary>
	public List<int> shiftGearMotorList;

	/// <summary>
	/// SetShiftGear sets buttonDownFlag true only for gear index 0.
	/// </summary>
	public ButtonDownControl shiftGearButtonDownControl;

	public Material shiftGearButtonMaterial;

	public tk2dUIItem changeViewButton;

	public tk2dUIToggleButton stopButton;

	public tk2dUIItem openOrCloseButton;

	/// <summary>
	/// 升降按钮箭头
	/// </summary>
	public Image upOrDownButtonImage;

	/// <summary>
	/// Its inTweenFlag is read as whether the up/down tow button is active; ToggleTowButtonEnable
	/// compares against it and Update ends the scale once neither progress bar is full.
	/// </summary>
	public ScaleTool upOrDownButtonScaleTool;

	public tk2dUIItem upOrDownButton;

	/// <summary>
	/// Update divides its angle by 350 and scales by maxSteer, so an angle of 175 steers at half of
	/// maxSteer, negated.
	/// </summary>
	public PanCtrl pan;

	public bool FoldFlag_EndFlag_CarControl;

	public bool FoldFlag_BeginFlag_Menus;

	/// <summary>
	/// UI
	/// </summary>
	public Transform tk2dmanagerTransform;

	/// <summary>
	/// 胜利菜单
	/// </summary>
	public GameObject winMenu;

	/// <summary>
	/// 停止菜单
	/// </summary>
	public StopMenu stopMenu;

	/// <summary>
	/// 游戏结束菜单
	/// </summary>
	public GameOverMenu overMenu;

	public bool FoldFlag_EndFlag_Menus;

	public bool FoldFlag_BeginFlag_MissionInfo;

	/// <summary>
	/// 任务列表
	/// </summary>
	public TaskArrowListControl taskArrowListControl;

	/// <summary>
	/// 任务箭头控制器
	/// </summary>
	public MissionDirectionArrow missionDirectionArrow;

	/// <summary>
	/// 停车进度状态
	/// </summary>
	public ParkingPercentState parkingPercentState;

	/// <summary>
	/// 连接进度状态
	/// </summary>
	public ConnectedPercentState connectedPercentState;

	/// <summary>
	/// 完成的百分比
	/// </summary>
	public float percent;

	/// <summary>
	/// 停车场地数组
	/// </summary>
	public StopStage[] parkingStages;

	/// <summary>
	/// 移动的停车对象
	/// </summary>
	public StopStage towTargetParkingStages;

	/// <summary>
	/// 停车站点距离最但设置
	/// </summary>
	public float CloseStagesDistance;

	/// <summary>
	/// 当前停车站点距离
	/// </summary>
	public float currentStagesDistance;

	/// <summary>
	/// 当前完成数量
	/// </summary>
	public int currentCompleteCount;

	/// <summary>
	/// Set when the motor sound first starts in OnGasDown and not cleared in this class, so later
	/// gas presses don't restart the sound.
	/// </summary>
	private bool isMotoSoundPlaying;
	
	public bool FoldFlag_EndFlag_MissionInfo;

	public bool FoldFlag_BeginFlag_Ads;

	public bool showInterstitialAdInLevelStart;
	public bool FoldFlag_EndFlag_Ads;

	#region 字段定义区

	/// <summary>
	/// Full alpha while a button is held; the up color below drops alpha to 0.6.
	/// </summary>
	public Color buttonDownColor = new Color(1, 1, 1, 1);

	public Color buttonUpColor = new Color(1, 1, 1, 0.6f);

	#endregion

	/// <summary>
	/// When true each gear click cycles through 0..shiftGearButtonStateCount-1; when false the
	/// clicked button's list index becomes the gear.
	/// </summary>
	public bool loopGearState = true;

	/// <summary>
	/// 档位的状态
	/// </summary>
	public int shiftGearButtonCurrentState = 1;

	/// <summary>
	/// 按钮状态数量
	/// </summary>
	public int shiftGearButtonStateCount = 3;

	/// <summary>
	/// 显示胜利菜单延时时间
	/// </summary>
	public float showWinMenuDelayTime = 1f;

	/// <summary>
	/// 显示胜利菜单延时剩余时间
	/// </summary>
	public float showWinMenuDelayTimeLeft = 1f;

	/// <summary>
	/// 游戏胜利时显示插页广告
	/// </summary>
	public bool showInterstitialAdInGameWin = true;

	/// <summary>
	/// 游戏结束时显示插页广告
	/// </summary>
	public bool showInterstitialAdInGameOver = true;

	/// <summary>
	/// 游戏主要入口
	/// </summary>
	private static GameMain instance = null;
	
	/// <summary>
	/// 游戏主要类单例获取
	/// </summary>
	public static GameMain GetInstance()
	{
		// Null until some GameMain runs Awake; after that it is the most recently awoken one.
		return instance;
	}

	/// <summary>
	/// 游戏主要类单例初始化
	/// </summary>
	void Awake()
	{
		// Unity runs Awake before any Start, so scripts calling GetInstance from Start get this
		// object.
		instance = this;
		if (showInterstitialAdInLevelStart)
		{
			ShowInterstitialAd();
		}

		if (winMenu != null)
		{
			winMenu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 显示插页广告
	/// </summary>
	public void ShowInterstitialAd()
	{
		ZallalinSDKManager.InstantiateInterstitialAds();
	}

	/// <summary>
	/// 游戏主要类初始化
	/// </summary>
	void Start()
	{
		// Any exception from the ad call is caught and only logged, so a failing ad can't stop the
		// rest of Start.
		try
		{
			Debug.Log("广告开始");
			ZallalinSDK.Instance().ShowInterstisialAdmob();
		}
		catch
		{
			Debug.Log("广告开始 Error");
		}


		GoogleAnalyticsV4.instance.LogEvent("Level", GameData.currentLevel.ToString(), "GamePlay", 0);
		carTarget = Car.GetInstance();

		gasButton.OnUpUIItem += OnGasUp;
		gasButton.OnDownUIItem += OnGasDown;

		brakeButton.OnUpUIItem += OnBreakUp;
		brakeButton.OnDownUIItem += OnBreakDown;

		changeViewButton.OnClickUIItem += ChangeView;
		for (int i = 0; i < shiftGearButtonList.Count; i++)
		{
			shiftGearButtonList[i].OnClickUIItem += OnChangeGears;
			shiftGearButtonList[i].OnDownUIItem += OnButtonDown;
			shiftGearButtonList[i].OnUpUIItem += OnButtonUp;
		}

		// The game starts in gear index 1; OnGasDown maps the gear index to a motor direction
		// through shiftGearMotorList.
		SetShiftGear(1);
		stopButton.OnToggle += StopGame;
		gasButtonMaterial.color = buttonUpColor;
		brakeButtonMaterial.color = buttonUpColor;
		shiftGearButtonMaterial.color = buttonUpColor;

		carTarget.gameMainInstance = this;
		carTarget.Init();

		if (GameData.isOnBgm)
		{
			bgmSound.volume = GameData.bgmValue;
			bgmSound.loop = true;
			bgmSound.Play();
		}
		
		// A scene named "Level12" gives Substring(5) = "12", so currentLevel becomes 12; int.Parse
		// throws if those characters aren't a number. A "City" scene keeps the level already in
		// GameData, and any other scene uses totalLevel.
		if (Application.loadedLevelName.Contains("Level"))
		{
			GameData.currentLevel = int.Parse(Application.loadedLevelName.Substring(5));
		}
		else if(!Application.loadedLevelName.Contains("City"))
		{
			GameData.currentLevel = GameData.totalLevel;
		}

		openOrCloseButton.OnClickUIItem += OnButtonClick;
		upOrDownButton.OnClickUIItem += OnButtonClick;
		// The up/down tow button starts in its ended scale and the open/close button starts
		// hidden, though both click handlers are wired above.
		upOrDownButtonScaleTool.inTweenFlag = true;
		upOrDownButtonScaleTool.EndScale();
		openOrCloseButton.gameObject.SetActive(false);

		// These come from the time manager, which GameData creates on first use, so they need
		// currentLevel to have been set just above.
		GameData.gameTime = GameData.GetGameTime(GameData.currentLevel);
		GameData.winGold = GameData.GetGameWinGoldTime(GameData.currentLevel);
		GameData.winGilver = GameData.GetGameWinGilverTime(GameData.currentLevel);
		GameData.winCopper = GameData.GetGameWinCopperTime(GameData.currentLevel);

		// Clears isGameOver, isStop and isWin left over from a previous run, so Update neither
		// shows a menu nor freezes the clock on the first frame.
		GameData.Reset();
		TimeReduceControl.InitResources();
		parkingStages = FindObjectsOfType<StopStage>();
		// parkingPercentState gets the full array, tow stage included, before the tow stage is
		// split off below.
		parkingPercentState.parkingStopStages = parkingStages;
		parkingPercentState.carTarget = carTarget;
		connectedPercentState.carTarget = carTarget;
		// The stages are copied into a list so that the tow stage can be removed without changing
		// the array parkingPercentState holds.
		List<StopStage> tempParkingStageList = new List<StopStage>();
		tempParkingStageList.AddRange(parkingStages);
		for (int i = 0; i < tempParkingStageList.Count; i++)
		{
			// Only the first TowTruck stage becomes the tow target; the rest stay in
			// the mission list.
			if (tempParkingStageList[i].parkingStopStageType == ParkingTargetType.TowTruck)
			{
				towTargetParkingStages = tempParkingStageList[i];
				tempParkingStageList.RemoveAt(i);
				break;
			}
		}

		// From here parkingStages holds only the mission stages; CheckMissionComplete and
		// GetCloseParkingStage use this trimmed array.
		parkingStages = tempParkingStageList.ToArray();

		// The task list comes from the car and may be null, hence the guards here and in the
		// show/hide methods.
		taskArrowListControl = carTarget.taskArrowListControl;
		if (taskArrowListControl != null)
		{
			taskArrowListControl.missionList = parkingStages;
			taskArrowListControl.towTargetParkingStages = towTargetParkingStages;
			taskArrowListControl.connectedVehicles = carTarget.towBehavior.sceneConnectItems;
			taskArrowListControl.carTarget = this.carTarget;
		}

		// 如果关闭的停靠点相对于TOW本体的距离小于紧闭的距离，则直接停靠
		for (int i = 0; i < parkingStages.Length; i++)
		{
			if (parkingStages[i].parkingStopStageType != ParkingTargetType.TowTruck)
			{
				// towTargetParkingStages is used without a null check, so every level needs one
				// TowTruck stage.
				currentStagesDistance = (towTargetParkingStages.transform.position - parkingStages[i].transform.position)
				                        .magnitude;
				if (currentStagesDistance < CloseStagesDistance)
				{
					// With CloseStagesDistance 5, a stage 3 units from the tow target loses its
					// camera and is linked to the tow stage; Update checks this link through
					// towParkingStopStage.
					parkingStages[i].parkingCamere.enabled = false;
					parkingStages[i].parkingCamere = null;
					parkingStages[i].towParkingStopStage = towTargetParkingStages;
				}
			}
		}
	}

	/// <summary>
	/// 获取最近的停车区域
	/// </summary>
	public StopStage GetCloseParkingStage(Vector3 targetPosition, bool isPlayerCar = false)
	{
		// The nearest qualifying stage wins. With isPlayerCar true every stage qualifies; with
		// false only TowTruck stages do. If none qualify, index 0 is returned, and an empty array
		// throws.
		float tempConnectDis = float.MaxValue;
		float tempConnectDisLast = float.MaxValue;
		int tempConnectIndex = 0;
		for (int i = 0; i < parkingStages.Length; i++)
		{
			if ((isPlayerCar && parkingStages[i].parkingStopStageType == ParkingTargetType.TowTruck)
			    || (isPlayerCar ||
			        parkingStages[i].parkingStopStageType == ParkingTargetType.TowTruck))
			{
				tempConnectDis = (parkingStages[i].transform.position - targetPosition).magnitude;
				if (tempConnectDis < tempConnectDisLast)
				{
					tempConnectIndex = i;
					tempConnectDisLast = tempConnectDis;
				}
			}
		}

		return parkingStages[tempConnectIndex];
	}

	#region 方法定义区

	/// <summary>
	/// 停止
	/// </summary>
	private void StopGame(tk2dUIToggleButton toggle)
	{
		// The menu shows when the toggle is off and hides when it is on.
		if (!stopButton.IsOn)
		{
			stopMenu.Show();
		}
		else
		{
			stopMenu.Hide();
		}
	}

	/// <summary>
	/// 视角转换
	/// </summary>
	private void ChangeView(tk2dUIItem evt)
	{
		carTarget.NextCameraView(1);
	}

	/// <summary>
	/// 设置换挡状态
	/// </summary>
	/// <param name="index">索引</param>
	void SetShiftGear(int index)
	{
		// Only stores the index and sets the gear button's down flag; the motor direction is
		// applied on the next gas press.
		shiftGearButtonCurrentState = index;
		if (shiftGearButtonCurrentState == 0)
		{
			shiftGearButtonDownControl.buttonDownFlag = true;
		}
		else
		{
			shiftGearButtonDownControl.buttonDownFlag = false;
		}
	}

	/// <summary>
	/// 按钮按下
	/// </summary>
	public void OnButtonDown(tk2dUIItem evt)
	{
		if (shiftGearButtonList.Contains(evt))
		{
			shiftGearButtonMaterial.color = buttonDownColor;
		}
	}

	/// <summary>
	/// 按钮按起
	/// </summary>
	public void OnButtonUp(tk2dUIItem evt)
	{
		if (shiftGearButtonList.Contains(evt))
		{
			shiftGearButtonMaterial.color = buttonUpColor;
		}
	}

	/// <summary>
	/// 更换档位
	/// </summary>
	private void OnChangeGears(tk2dUIItem evt)
	{
		// Clicks from buttons outside shiftGearButtonList are ignored.
		if (shiftGearButtonList.Contains(evt))
		{
			if (loopGearState)
			{
				// With 3 states, a click in state 2 gives 3 % 3 = 0, wrapping back to the first
				// gear.
				shiftGearButtonCurrentState++;
				shiftGearButtonCurrentState = shiftGearButtonCurrentState % shiftGearButtonStateCount;
			}
			else
			{
				shiftGearButtonCurrentState = shiftGearButtonList.IndexOf(evt);
			}

			SetShiftGear(shiftGearButtonCurrentState);
		}
	}

	private void OnGasDown(tk2dUIItem source)
	{
		// Gas input is ignored while the tow is mid-action.
		if (carTarget.towBehavior.inActionTime)
		{
			return;
		}

		gasButtonMaterial.color = buttonDownColor;
		// shiftGearMotorList needs an entry for every gear index, or this lookup throws.
		carTarget.SetMotorDirection(shiftGearMotorList[shiftGearButtonCurrentState]);
		carTarget.SetBrakeTorque(0);

		// 如果摩托车声音没有播放 则播放摩托车声音
		if (!isMotoSoundPlaying)
		{
			carTarget.motoSound.Play();
			isMotoSoundPlaying = true;
		}

		gasDownState = true;
		gasButtonDownControl.buttonDownFlag = gasDownState;
	}

	private void OnGasUp(tk2dUIItem source)
	{
		// The car keeps the brake torque if the brake is still held and otherwise gets the normal
		// torque; the motor direction drops to 0.
		gasDownState = false;
		gasButtonDownControl.buttonDownFlag = gasDownState;
		if (brakeDownState)
		{
			carTarget.SetBrakeTorque(carTarget.brakeCarBrakeToque);
		}
		else
		{
			carTarget.SetBrakeTorque(carTarget.normalCarBreakToque);
		}

		gasButtonMaterial.color = buttonUpColor;
		carTarget.SetMotorDirection(0);
	}

	private void OnBreakDown(tk2dUIItem source)
	{
		brakeDownState = true;
		brakeButtonDownControl.buttonDownFlag = brakeDownState;
		carTarget.SetBrakeTorque(carTarget.brakeCarBrakeToque);
		carTarget.SetBrakeTorque(carTarget.brakeCarBrakeToque);
		brakeButtonMaterial.color = buttonDownColor;
	}

	private void OnBreakUp(tk2dUIItem source)
	{
		// While the gas is still held the brake torque goes to zero, so the car keeps driving.
		brakeDownState = false;
		brakeButtonDownControl.buttonDownFlag = brakeDownState;
		if (gasDownState)
		{
			carTarget.SetBrakeTorque(0);
		}
		else
		{
			carTarget.SetBrakeTorque(carTarget.normalCarBreakToque);
		}

		brakeButtonMaterial.color = buttonUpColor;
	}

	void Update()
	{
		// The isOn check keeps Show from running every frame. A timer that reaches zero opens the
		// menu without setting isGameOver.
		if (GameData.isGameOver || GameData.gameTime <= 0)
		{
			if (!overMenu.isOn)
			{
				overMenu.Show();
			}
		}

		if (GameData.isGameOver)
		{
			bgmSound.Stop();
		}

		if (GameData.isWin)
		{
			bgmSound.Stop();
			// GameWin sets this timer to showWinMenuDelayTime. Once it drops to 0 or below, the
			// outer check fails, so InstantiateWinMenu runs once per win.
			if (showWinMenuDelayTimeLeft > 0)
			{
				showWinMenuDelayTimeLeft -= Time.deltaTime;
				if (showWinMenuDelayTimeLeft <= 0)
				{
					InstantiateWinMenu();
				}
			}
		}

		if (!GameData.isStop)
		{
			// The isStop flag set by GameWin freezes the countdown. The cast truncates, so 12.7
			// shows as 12, and a value below -1 is clamped to 0 for display.
			GameData.gameTime -= Time.deltaTime;

			int tempTime = (int) GameData.gameTime;
			if (tempTime < 0)
			{
				tempTime = 0;
			}

			timeText.FreshTime(tempTime);
			// 展示目标任务状态
			parkingPercentState.FreshMissionState();
		}


		// Touch steering is applied every frame; on PC, CheckPcControl then sets the steering
		// again from the keyboard axis.
		carTarget.SteerAngle(-(pan.angle / 350) * carTarget.maxSteer);
		if (GameData.isPC)
		{
			CheckPcControl();
		}


		if (GameData.isGameOver)
		{
			parkingPercentState.Hide();
		}

		// Progress and arrow state are only updated outside tow actions and before a win.
		if (!carTarget.towBehavior.inActionTime && !GameData.isWin)
		{
			if (carTarget.towBehavior.currentConnectedItem != null)
			{
				// This branch runs when the towed vehicle's stage is linked to the stage the truck
				// is in.
				if (carTarget.towBehavior.currentConnectedItem.currentStopSage != null
				    && carTarget.towBehavior.currentConnectedItem.currentStopSage.towParkingStopStage ==
				    carTarget.currentStopStage)
				{
					// 大车持有被连接的小车 
					CheckParkingTargetState(true); // 开启连接状态
					if (carTarget.currentStopStage != null && parkingPercentState.leftCount == 1)
					{
						// With only one mission left, the bar shows the average of both stages,
						// for example 0.8 and 0.6 giving 0.7.
						percent = carTarget.towBehavior.currentConnectedItem.currentStopSage.Percent;
						percent = (percent + carTarget.currentStopStage.Percent) / 2f;
						parkingPercentState.SetParkingConnectItemFlag(true); // 是否需要显示临身欧的东西
						SetNearTargetState(percent);
					}
					else if (carTarget.currentStopStage == null)
					{
						percent = carTarget.towBehavior.currentConnectedItem.currentStopSage.Percent;
						parkingPercentState.SetParkingConnectItemFlag(false); // 是否需要显示临身欧的东西
						SetNearTargetState(percent);
					}
				}
				else
				{
					CheckParkingTargetState(true);
				}
			}
			else
			{
				// This call also recounts currentCompleteCount. Once every mission is done, the
				// bar shows the progress of the truck's own unfinished stage; otherwise the arrows
				// point to the targets.
				if (CheckMissionComplete())
				{
					if (carTarget.currentStopStage != null && !carTarget.currentStopStage.ISComplete)
					{
						percent = carTarget.currentStopStage.Percent;
						SetNearTargetState(percent);
					}
					else
					{
						CheckParkingTargetState();
					}
				}
				else
				{
					SetFarTargetState();
				}
			}
		}

		if (upOrDownButtonScaleTool.inTweenFlag)
		{
			// The tow button's scale is ended as soon as neither progress bar reports full.
			if (!parkingPercentState.FillFull() && !connectedPercentState.FillFull())
			{
				upOrDownButtonScaleTool.EndScale();
			}
		}
	}

	/// <summary>
	/// 切换状态
	/// </summary>
	/// <param name="connectFlag">是否在连接状态中</param>
	public void CheckParkingTargetState(bool connectFlag = false)
	{
		// The bar is shown at 0 when the progress state asks for it; otherwise the arrows are
		// shown.
		if (parkingPercentState.CheckShowPercent(connectFlag))
		{
			SetNearTargetState(0);
		}
		else
		{
			SetFarTargetState();
		}
	}

	/// <summary>
	/// 展示近的状态
	/// </summary>
	public void SetNearTargetState(float percentValue)
	{
		parkingPercentState.SetPercent(percentValue);
		if (missionDirectionArrow != null)
		{
			missionDirectionArrow.Hide();
		}

		if (taskArrowListControl != null)
		{
			taskArrowListControl.Hide();
		}
	}

	/// <summary>
	/// 展示远的状态
	/// </summary>
	public void SetFarTargetState()
	{
		// The bar is hidden on every call, but the arrows are skipped during tow actions, and the
		// task list only shows once the connection bar is hidden.
		parkingPercentState.Hide();

		if (carTarget.towBehavior.inActionTime)
		{
			// 当还在操作中就不显示箭头
			return;
		}

		if (missionDirectionArrow != null)
		{
			missionDirectionArrow.Show();
		}

		if (taskArrowListControl != null && connectedPercentState.inHideState)
		{
			taskArrowListControl.Show();
		}
	}

	/// <summary>
	/// 检查电脑平台的控制
	/// </summary>
	public void CheckPcControl()
	{
		carTarget.SteerAngle(Input.GetAxis("Horizontal") * carTarget.maxSteer);

		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
		{
			// The gear is chosen by its motor value of 1; if the list has no 1, IndexOf returns -1
			// and the lookup in OnGasDown throws.
			SetShiftGear(shiftGearMotorList.IndexOf(1)); // 档位
			OnGasDown(gasButton);
		}

		if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
		{
			OnGasUp(gasButton);
		}

		if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
		{
			SetShiftGear(shiftGearMotorList.IndexOf(-1)); // 档位
			OnGasDown(gasButton);
		}

		if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
		{
			OnGasUp(gasButton);
		}

		// Either Shift key works as the brake button.
		if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			OnBreakDown(brakeButton);
		}

		if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
		{
			OnBreakUp(brakeButton);
		}
	}

	/// <summary>
	/// 检查移动停车目标是否完成
	/// </summary>
	public bool CheckTowParkingComplete()
	{
		// towTargetParkingStages must be set, which Start does only when the scene has a TowTruck
		// stage.
		return towTargetParkingStages.ISComplete;
	}

	/// <summary>
	/// 检查任务数量
	/// </summary>
	/// <param name="isComplete">是否完成</param>
	/// <returns>剩余数量</returns>
	public int CheckMissionLeftCount(out bool isComplete)
	{
		isComplete = CheckMissionComplete();
		// isComplete is computed first, so the count is fresh; 5 stages with 3 complete leaves 2.
		return parkingStages.Length - Mathf.Clamp(currentCompleteCount, 0, parkingStages.Length);
	}

	/// <summary>
	/// 检查任务是否完成
	/// </summary>
	public bool CheckMissionComplete()
	{
		// An empty mission array gives 0 == 0, which counts as complete.
		currentCompleteCount = 0;
		for (int i = 0; i < parkingStages.Length; i++)
		{
			if (parkingStages[i].ISComplete)
			{
				currentCompleteCount++;
			}
		}

		if (currentCompleteCount == parkingStages.Length)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 检查游戏是否结束
	/// </summary>
	public void CheckGameWin()
	{
		if (!GameData.isWin)
		{
			// Because of short-circuiting, the tow stage is checked only once every mission stage
			// is complete.
			if (CheckMissionComplete() && CheckTowParkingComplete())
			{
				GameWin();
			}
		}
	}

	/// <summary>
	/// 游戏胜利
	/// </summary>
	public void GameWin()
	{
		Debug.Log("Gamewin 1");
		if (GameData.isWin)
		{
			return;
		}

		Debug.Log("Gamewin 2");
		// Stopping the game freezes the timer in Update, the controls are disabled, and the win
		// menu delay restarts.
		GameData.isStop = true;
		GameData.isWin = true;
		ToggleControlButtonEnable(false);
		showWinMenuDelayTimeLeft = showWinMenuDelayTime;
	}

	/// <summary>
	/// 初始化游戏胜利菜单
	/// </summary>
	public void InstantiateWinMenu()
	{
		try
		{
			Debug.Log("广告开始");
			ZallalinSDK.Instance().ShowInterstisialAdmob();
		}
		catch
		{
			Debug.Log("广告开始 Error");
		}

		// This second request is made only when showInterstitialAdInGameWin is set; the first one,
		// in the try block, is made on every call.
		if (showInterstitialAdInGameWin)
		{
			ShowInterstitialAd();
		}

		winMenu.gameObject.SetActive(true);
	}

	/// <summary>
	/// 设置控制按钮可用状态
	/// </summary>
	public void ToggleControlButtonEnable(bool flagValue)
	{
		// Only gas, brake, pause and gear buttons are affected; the tow buttons keep their state.
		gasButton.enabled = flagValue;
		brakeButton.enabled = flagValue;
		stopButton.enabled = flagValue;
		for (int i = 0; i < shiftGearButtonList.Count; i++)
		{
			shiftGearButtonList[i].enabled = flagValue;
		}
	}

	/// <summary>
	/// 设置拖车按单可用状态
	/// </summary>
	public void ToggleTowButtonEnable(bool flagValue)
	{
		// A request matching the current inTweenFlag does nothing. Enabling also clicks
		// upOrDownButton, raising or lowering the tow right away.
		if (flagValue == upOrDownButtonScaleTool.inTweenFlag)
		{
			return;
		}

		if (flagValue)
		{
			upOrDownButtonScaleTool.BeginScale();
			OnButtonClick(upOrDownButton);
		}
		else
		{
			upOrDownButtonScaleTool.EndScale();
		}
	}

	public void OnButtonClick(tk2dUIItem evt)
	{
		// Each button toggles: open/close follows inOpenState, up/down follows inUpState, and an
		// up/down click then hides the tow button and both progress bars.
		if (evt == openOrCloseButton)
		{
			if (carTarget.towBehavior.inOpenState)
			{
				carTarget.CloseTow();
			}
			else
			{
				carTarget.OpenTow();
			}
		}
		else if (evt == upOrDownButton)
		{
			if (carTarget.towBehavior.inUpState)
			{
				carTarget.TowDown();
			}
			else
			{
				carTarget.TowUp();
			}

			ToggleTowButtonEnable(false);
			parkingPercentState.Hide();
			connectedPercentState.Hide();
		}
	}

	#region 测试代码区

	/// <summary>
	/// 测试添加一个解锁的关卡
	/// </summary>
	[ContextMenu("AddLevelId")]
	public void AddLevelId()
	{
		// Runs from the Inspector context menu; a random id makes each call count as a different
		// completed level.
		RatemeLevelHandler.GetInstance().CompleteLevel(Random.Range(int.MinValue, int.MaxValue).ToString(),
			() => { MessageBox.ShowTip("Show Button", "OK", null); });
	}

	#endregion

	#endregion
}
