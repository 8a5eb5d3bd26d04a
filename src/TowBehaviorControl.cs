/*
 * Drives a tow crane mounted on a car. It unfolds and folds the crane arms, raises and lowers
 * them, and hooks a nearby connect item to the car with a physics hinge. Each public action
 * (OpenTow, CloseTow, TowUp, TowDown) checks the state flags, sets limits and speeds on the arm
 * parts and starts the first part. Each part reports completion to the matching On...Finish
 * handler, which starts the next part until the chain ends, sets the flags and calls the stored
 * callback. Update runs every frame: it pins or frees the hinge while the car reverses straight,
 * loops the action sound, steers the rotation root toward the nearest connect item and drives the
 * connection percent display. Init must run first, because Update loops over the sceneConnectItems
 * array that Init fills.
 */
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// The range fields are split by action. In craneSupportRootLimitRange and
/// craneSupportRootActionSpeed, x feeds opening and closing and y feeds raising and lowering.
/// craneSupportChildLimitRange uses x..y for opening and closing and y..z for raising and lowering.
/// craneRotationRootLimit.y sets the symmetric swing after opening, and x is the angle the root
/// returns to on closing. inActionTime blocks any new action until the running chain finishes.
/// </summary>
public class TowBehaviorControl : MonoBehaviour 
{
	/// <summary>
	/// 目标的车子
	/// </summary>
	public Car carTarget;
	/// <summary>
	/// 小车直行最大允许角度
	/// </summary>
	public float carStraightMaxSteer = 2;
	/// <summary>
	/// 吊车直行最大允许角度
	/// </summary>
	public float hingeJointStraightMaxSteer = 5;
	/// <summary>
	/// 吊车回拖连接的最大速度
	/// </summary>
	public float maxTowbackConnectSpeed = 2;
	/// <summary>
	/// 自动调整旋转时允许的最小角度偏差
	/// </summary>
	public float minAdjustRotationAngleOffset = 0.2f;
	/// <summary>
	/// 小车当前转弯的幅度
	/// </summary>
	public float carCurrentSteer = 0;
	/// <summary>
	/// 吊车当前转弯的幅度
	/// </summary>
	public float currentHingeJointStraightSteer = 0;
	/// <summary>
	/// 限制吊车旋转的标志
	/// </summary>
	public bool saveHingeJoinAngleFlag = false;
	/// <summary>
	/// 缓存旋转角度的区域
	/// </summary>
	public Vector2 hingejointAnglelimit;
	/// <summary>
	/// 吊车持支架旋转控制器
	/// </summary>
	public TowBehaviorRotationItem craneSupportRoot;
	/// <summary>
	/// 吊车持支架旋转的范围
	/// </summary>
	public Vector2 craneSupportRootLimitRange;
	/// <summary>
	/// 吊车持支架的旋转速度
	/// </summary>
	public Vector2 craneSupportRootActionSpeed;
	/// <summary>
	/// 吊车持支架控制器缩放封装线条
	/// </summary>
	public TowBehaviorLineItem CraneRotationRootLine;
	/// <summary>
	/// 吊车持支架的液压杆
	/// </summary>
	public TowBehaviorHydraulicItem craneSupportRootHydraulic;
	/// <summary>
	/// 吊车固定吊车旋转的支杆
	/// </summary>
	public TowBehaviorRotationItem CraneSupportChild;
	/// <summary>
	/// 吊车固定吊车旋转的支杆范围
	/// </summary>
	public Vector3 craneSupportChildLimitRange;
	/// <summary>
	/// 吊车固定吊车旋转支杆的速度
	/// </summary>
	public Vector2 craneSupportChildActionSpeed;
	/// <summary>
	/// 吊车固定液压杆
	/// </summary>
	public TowBehaviorHydraulicItem craneSupportChildHydraulic;
	/// <summary>
	/// 吊车旋转主体
	/// </summary>
	public TowBehaviorRotationItem CraneRotationRoot;
	/// <summary>
	/// 吊车旋转主体的本地目标位置
	/// </summary>
	public Vector3 craneRotationRootTargetLocalPosition;
	/// <summary>
	/// 吊车旋转物体的角度范围
	/// </summary>
	public Vector2 craneRotationRootLimit;
	/// <summary>
	/// 吊车旋转支杆
	/// </summary>
	public TowBehaviorRotationItem[] CraneRotationChilds;
	/// <summary>
	/// 吊车当前的靠近拼件的百分比
	/// </summary>
	public float currentConnectPercent = 0;
	/// <summary>
	/// 吊车的旋转方向标志
	/// </summary>
	public Transform craneRotationRootTargetDirection;
	/// <summary>
	/// 吊车主体自动调整角度使用的变量缓存
	/// </summary>
	public float tempYRotation;
	/// <summary>
	/// 吊车连接时候距离容忍阀值
	/// </summary>
	public float craneTowConnectMaxDistanceOffset;
	/// <summary>
	/// 吊车自动调整角度的标志，放到吊车的时候生效，与基座是否上升无关
	/// </summary>
	public bool autoAdjustRotationFlag = false;
	/// <summary>
	/// 当前吊车正在自动调整角度
	/// </summary>
	public bool inAutoAdjustRotationFlag = false;
	/// <summary>
	/// 最接近的吊装处的距离阀值
	/// </summary>
	public float autoCraneRotationProximateMinDistance;
	// 最大允许自动旋转到接近拼块的最大距离
	public float autoCraneRotationMaxDistance = 2;
	/// <summary>
	/// 自动旋转的时候的距离向量缓存
	/// </summary>
	public Vector3 autoCraneRotationCurrentDistanceVector;
	/// <summary>
	/// 自动旋转时候的距离幅度缓存
	/// </summary>
	public float autoCraneRotationCurrentDistance;
	/// <summary>
	/// 自动调整层级吊车铰接头调整的时间
	/// </summary>
	public float autoCraneRotationChildHingeJointAdjustTime = 1;
	/// <summary>
	/// 自动调整铰接旋转接头的位置
	/// </summary>
	public Transform autoCraneRotationChildHingeJointTransform;
	/// <summary>
	/// 吊车铰接头的位置偏差
	/// </summary>
	public Vector3 autoCraneRotationChildHingeJointTransformOffset;
	/// <summary>
	/// 吊装中的标记，用于阻止吊装完毕继续旋转
	/// </summary>
	public bool inAdjusting;
	/// <summary>
	/// 吊车旋转主体的铰接
	/// </summary>
	public HingeJoint craneRotationRootHingeJoint;
	/// <summary>
	/// 吊车旋转主体的铰接角度
	/// </summary>
	public float craneRotationRootHingeJointAngle;
	/// <summary>
	/// 吊车铰接点的本地位移
	/// </summary>
	public Vector3 craneRotationRootHingeJointLocalPosition;
	/// <summary>
	/// 吊车铰接点的原始父级
	/// </summary>
	public Transform craneRotationRootHingeJointOldParent;
	/// <summary>
	/// 吊车铰接点的铰接轴
	/// </summary>
	public Vector3 craneRotationRootHingeJointAxis;
	/// <summary>
	/// 吊车铰接点的铰接锚点
	/// </summary>
	public Vector3 craneRotationRootHingeJointAnchor;
	/// <summary>
	/// 距离吊车调整区域的触发器
	/// </summary>
	public Transform targetTriggerCollier;
	/// <summary>
	/// 当前目标吊车铰接件
	/// </summary>
	public TowBehaviorConnectItem currentTargetConnectItem;
	/// <summary>
	/// 最接近自动旋转的铰接点
	/// </summary>
	public TowBehaviorConnectItem currentProximateConnectItem;
	/// <summary>
	/// 当前已经连接的铰接件
	/// </summary>
	public TowBehaviorConnectItem currentConnectedItem;
	/// <summary>
	/// 场景内的所有可连接铰接项目
	/// </summary>
	public TowBehaviorConnectItem[] sceneConnectItems;
	/// <summary>
	/// 场景内的所有连接箭头指向，用于吊装时候的提示需要
	/// </summary>
	public ConnectArrow[] sceneConnectArrow;
	/// <summary>
	/// 吊车动作音效
	/// </summary>
	public AudioSource actionSound;
	/// <summary>
	/// 在动作时间中的标识
	/// </summary>
	public bool inActionTime = false;
	/// <summary>
	/// 吊车正在上升
	/// </summary>
	public bool inActionUPing = false;
	/// <summary>
	/// 吊车的主体是否处于张开状态
	/// </summary>
	public bool inOpenState = false;
	// 吊车主体张开结束后触发
	public Action OnOpenActionFinishAction;
	/// <summary>
	/// 吊车的主体是否处于关闭状态
	/// </summary>
	public bool inCloseState = true;
	// 吊车主体收起后触发
	public Action OnCloseActionFinishAction;
	/// <summary>
	/// 吊车是否处于拾起状态
	/// </summary>
	public bool inUpState = false;
	// 吊车主体提升动作完成的时候触发
	public Action OnUpActionFinishAction;
	/// <summary>
	/// 吊车是否处于下降状态
	/// </summary>
	public bool inDownState = true;
	// 吊车主体下降动作完成的时候触发
	public Action OnDownActionFinishAction;
	/// <summary>
	/// 吊车的动作次数计数器，主要供动作回调使用
	/// </summary>
	public int finishCount = 0;

	/// <summary>
	/// 吊车初始化函数，对控制器进行参数的设置赋值
	/// </summary>
	public void Init()
	{
		// 将铰接标志转为关，防止各个方向铰接失灵
		saveHingeJoinAngleFlag = false;
		// 初始化动画设置
		DOTween.Init(false,true, LogBehaviour.ErrorsOnly);
		/// 获取吊车场景内所有铰接项目，并赋值给铰接件
		sceneConnectItems = FindObjectsOfType<TowBehaviorConnectItem>();
		/// 设置所有铰接项目的拖车吊车控制器为当前控制器
		for( int i=0;i<sceneConnectItems.Length; i++)
		{
			// Every connect item in the scene is pointed back at this controller;
			// FindObjectsOfType only returns active objects, so inactive items are not linked.
			sceneConnectItems[i].towBehavior = this;
		}
		// 获取场景内所有的箭头指向
		sceneConnectArrow = FindObjectsOfType<ConnectArrow>();
		// 遍历所有箭头，对其进行归位
		for( int i=0;i<sceneConnectArrow.Length; i++)
		{
			// For each arrow, find the connect item whose arrowPosition lies nearest to it.
			float distance = float.MaxValue;
			float minDistance = float.MaxValue;
			int nearIndex = -1;
			for(int j=0; j<sceneConnectItems.Length; j++)
			{
				distance =( (sceneConnectItems[j].arrowPosition.position) - (sceneConnectArrow[i].transform.position)).magnitude;
				if(distance<minDistance)
				{
					minDistance = distance;
					nearIndex = j;
				}

			}
			// With no connect items nearIndex stays -1 and the arrow is left where it is; on ties
			// the first item found wins, because the comparison is strict.
			if(nearIndex!=-1)
			{
				// Reparenting and zeroing the local position snaps the arrow onto that item's
				// arrowPosition, so it moves with the item from now on.
				sceneConnectArrow[i].transform.parent = (sceneConnectItems[nearIndex].arrowPosition);
				sceneConnectArrow[i].transform.localPosition = (Vector3.zero);
				sceneConnectArrow[i].TweenConnectArrow();
			}
		}
		// 初始化吊车主体的自动调整角度为否
		autoAdjustRotationFlag = false;

		// 初始化吊车持支架参数
		craneSupportRoot.Init();
		// 初始化吊车持支架中的线条
		CraneRotationRootLine.Init();
		// 初始化吊车持支架的液压杆
		craneSupportRootHydraulic.Init();
		// 初始化吊车固定吊车旋转的支杆
		CraneSupportChild.Init();
		// 初始化吊车固定液压杆
		craneSupportChildHydraulic.Init();
		// 初始化吊车旋转主体
		CraneRotationRoot.Init();
		// 初始化吊车旋转支杆
		for(int i=0;i<CraneRotationChilds.Length;i++)
		{
			CraneRotationChilds[i].Init();
		}
	}
	/// <summary>
	/// 吊车关联的物理计算
	/// 将吊车的铰接设置为不超过角度的锁定状态，允许在弯道的时候前后调转的角度
	/// </summary>
	void Update () 
	{
		// 铰接点存在的时候需要检测铰接的角度是否正确，比如小车直行的时候是否正确锁定
		if(currentConnectedItem!=null && craneRotationRootHingeJoint!=null)
		{
			// 获取当前汽车与铰接点的角度
			carCurrentSteer = Mathf.Abs(carTarget.currentSteerAngle);
			// 获取吊车上的铰接角度
			currentHingeJointStraightSteer = Mathf.Abs(GetHingeJointAngle());
			// 如果当前铰接角度允许锁定的标志处于允许状态下
			if(saveHingeJoinAngleFlag)
			{
				// 如果当前处于非直行状态下，铰接限制则解除
				if( carTarget.motorDir>=0 || carCurrentSteer>=carStraightMaxSteer || currentHingeJointStraightSteer>=hingeJointStraightMaxSteer)
				{
					// Unlock. The limits saved at lock time are restored first, and only then is
					// the cache overwritten with the current angle; doing these in the other order
					// would restore the pinned angle instead of the original range.
					var jointLimits = craneRotationRootHingeJoint.limits;
					jointLimits.min = hingejointAnglelimit.x;
					jointLimits.max = hingejointAnglelimit.y;
					craneRotationRootHingeJoint.limits = jointLimits;
					hingejointAnglelimit.x = craneRotationRootHingeJoint.angle;
					hingejointAnglelimit.y = craneRotationRootHingeJoint.angle;
					saveHingeJoinAngleFlag = false;
				}
			}
			else
			{
				// Lock only when all three hold: reversing (motorDir below zero), nearly straight
				// steering, and a nearly aligned hinge. With the defaults that means steer under 2
				// and hinge angle under 5. The current limits are saved into hingejointAnglelimit,
				// then min and max are both set to the present angle so the towed item cannot
				// swing.
				if( carTarget.motorDir<0 && carCurrentSteer<carStraightMaxSteer  && currentHingeJointStraightSteer < hingeJointStraightMaxSteer)
				{
					var jointLimits = craneRotationRootHingeJoint.limits;
					hingejointAnglelimit.x = jointLimits.min;
					hingejointAnglelimit.y = jointLimits.max;
					jointLimits.min = craneRotationRootHingeJoint.angle;
					jointLimits.max = craneRotationRootHingeJoint.angle;
					craneRotationRootHingeJoint.limits = jointLimits;
					saveHingeJoinAngleFlag = true;
				}
			}
		}
		// 如果是动作过程中，播放吊车动作音效
		if(inActionTime)
		{
			// Called every frame while an action runs; the sound is only started when it is not
			// already playing.
			PlayActionSound();
		}
		else
		{
			StopActionSound();
		}

		// 如果满足吊装的条件的情况下，对最接近的方向角度进行旋转吻合操作
		if(inOpenState && inDownState && !inActionTime || carTarget.autoConnectTow)
		{
			/// 计算目标旋转方向
			currentProximateConnectItem = null;
			// && binds tighter than ||, so this block runs when the crane is open, down and idle,
			// or whenever carTarget.autoConnectTow is set. Both results are cleared each frame, so
			// an item out of range is never kept.
			currentTargetConnectItem = null;
			/// 遍历找到距离当前汽车角度最近的方向
			autoCraneRotationProximateMinDistance = float.MaxValue;
			// currentProximateConnectItem ends up as the nearest item in range, and
			// currentTargetConnectItem is that item when it is within
			// craneTowConnectMaxDistanceOffset.
			for(int i=0; i<sceneConnectItems.Length;i++)
			{
				/// 找到两个物体之间的方向向量
				autoCraneRotationCurrentDistanceVector = ((sceneConnectItems[i].connectTargetPoint.position) - (autoCraneRotationChildHingeJointTransform.position));
				/// 找到两个物体之间的距离值
				autoCraneRotationCurrentDistance = autoCraneRotationCurrentDistanceVector.magnitude;
				if( autoCraneRotationCurrentDistance < autoCraneRotationMaxDistance )
				{
					if( autoCraneRotationCurrentDistance < autoCraneRotationProximateMinDistance )
					{
						currentProximateConnectItem = sceneConnectItems[i];
						autoCraneRotationProximateMinDistance = autoCraneRotationCurrentDistance;
						// If an earlier item was already within the offset, any nearer item found
						// later is within it too. So the target is either null or the same item as
						// the proximate one.
						if( autoCraneRotationCurrentDistance<=craneTowConnectMaxDistanceOffset)
						{
							currentTargetConnectItem = sceneConnectItems[i];
						}
					}
				}
			}

			// 如果當前靠近的連接項目存在
			if(currentProximateConnectItem!=null && autoAdjustRotationFlag )
			{

				/// 计算角度差值向量
				targetTriggerCollier = currentProximateConnectItem.craneAdjustTriggerCollider1;
				// Of the item's two adjust triggers, the one nearer to
				// craneRotationRootTargetDirection becomes targetTriggerCollier. The second
				// trigger is optional, and this vector only serves the comparison.
				autoCraneRotationCurrentDistanceVector = ((currentProximateConnectItem.craneAdjustTriggerCollider1.position) - (craneRotationRootTargetDirection.position));
				if(currentProximateConnectItem.craneAdjustTriggerCollider2!=null)
				{
					if( autoCraneRotationCurrentDistanceVector.magnitude > ((currentProximateConnectItem.craneAdjustTriggerCollider2.position) - (craneRotationRootTargetDirection.position)).magnitude )
					{
						autoCraneRotationCurrentDistanceVector = ((currentProximateConnectItem.craneAdjustTriggerCollider2.position) - (craneRotationRootTargetDirection.position));
						targetTriggerCollier = currentProximateConnectItem.craneAdjustTriggerCollider2;
					}
				}

				/// 将吊车基底对准方向
				tempYRotation = targetTriggerCollier.rotation.eulerAngles.y - CraneRotationRoot.transform.rotation.eulerAngles.y;
				/// 释放的角度向量区间
				tempYRotation = Mathf.Repeat(tempYRotation + 180f,360)-180f;
				// Repeat wraps the yaw difference into -180..180 so the root turns the short way.
				// For example, target yaw 350 and root yaw 10 give 340, which wraps to -20, so the
				// root steps by -0.3. Inside plus or minus minAdjustRotationAngleOffset it stops
				// stepping.
				if(tempYRotation>minAdjustRotationAngleOffset)
				{
					inAutoAdjustRotationFlag = true;
					CraneRotationRoot.StepAction(0.3f);
				}
				else if(tempYRotation < -minAdjustRotationAngleOffset)
				{
					CraneRotationRoot.StepAction(-0.3f);
					inAutoAdjustRotationFlag = true;
				}
				else
				{
					inAutoAdjustRotationFlag = false;
				}
				// 修改吊装的百分比

				if(currentTargetConnectItem!=null && !currentTargetConnectItem.ISComplete )
				{
					// Maps the distance to 0..1 over the band from
					// craneTowConnectMaxDistanceOffset to autoCraneRotationMaxDistance; with 0.5
					// and 2, a distance of 1.25 gives 0.5. A target exists here only when the
					// distance is at most the offset, so the clamp yields 0 and the display
					// receives 1.
					currentConnectPercent = Mathf.Clamp01((autoCraneRotationProximateMinDistance - craneTowConnectMaxDistanceOffset) / (autoCraneRotationMaxDistance - craneTowConnectMaxDistanceOffset));
					carTarget.gameMainInstance.connectedPercentState.SetPercent(1-currentConnectPercent);
				}
				else if(currentProximateConnectItem.ISComplete)
				{
					// A completed item hides the display, while an item in range but not yet
					// within the offset shows 0.
					carTarget.gameMainInstance.connectedPercentState.Hide();
				}
				else
				{

					carTarget.gameMainInstance.connectedPercentState.SetPercent(0);
				}
			}
			// 否则 对基座的角度进行归位
			else
			{
				// With nothing in range, or with auto adjust off, the root is sent back to its
				// middle position.
				CraneRotationRoot.RebackMiddlePosition();
				carTarget.gameMainInstance.connectedPercentState.Hide();
			}
		}
		else
		{
			// Outside the alignment conditions the percent display stays hidden.
			carTarget.gameMainInstance.connectedPercentState.Hide();
		}
	}
	/// <summary>
	/// 张开吊车的固定支架
	/// </summary>
	public void OpenTow(Action callBack = null)
	{
		// A call made during any action, or when the crane is already open, is ignored and its
		// callback is dropped.
		if(inActionTime)
		{
			return;
		}
		if(inOpenState)
		{
			return;
		}
		OnOpenActionFinishAction = callBack;
		inActionTime = true;
		// 开始动作

		// 吊车支杆动作
		CraneSupportChild.actionLimit.x = craneSupportChildLimitRange.x;
		CraneSupportChild.actionLimit.y = craneSupportChildLimitRange.y;
		CraneSupportChild.actionSpeed = craneSupportChildActionSpeed.x;

		// 吊车持支架动作
		craneSupportRoot.actionLimit.x = craneSupportRootLimitRange.x;
		craneSupportRoot.actionSpeed = craneSupportRootActionSpeed.x;
		// Only the support root starts here. OnOpenActionFinish then starts the support child and
		// after it the child hydraulic, each in turn.
		craneSupportRoot.BeginAction(1,OnOpenActionFinish);

	}
	/// <summary>
	/// 张开吊车支架动作结束时，触发函数
	/// </summary>
	/// <param name="actionObject">动作结束时，所属的动作物体</param>
	public void OnOpenActionFinish(GameObject actionObject)
	{
		// Dispatches on which part finished; each branch starts the next part with this same
		// handler.
		if(actionObject == craneSupportRoot.gameObject)
		{
			// 吊车支杆动作
			CraneSupportChild.BeginAction(1,OnOpenActionFinish);
		}
		else if(actionObject == CraneSupportChild.gameObject)
		{
			// 吊车支杆液压杆动作
			craneSupportChildHydraulic.BeginAction(1,OnOpenActionFinish);
		}
		else if(actionObject == craneSupportChildHydraulic.gameObject)
		{
			// 吊车主杆动作
            CraneRotationRoot.actionLimit.x = -craneRotationRootLimit.y;
            // The rotation root gets a symmetric range from minus to plus
            // craneRotationRootLimit.y, so 60 gives -60..60.
            CraneRotationRoot.actionLimit.y = craneRotationRootLimit.y;
			inActionTime = false;
			inOpenState = true;

			// 并将上升动作复位
			inCloseState = false;
			// Opening leaves the crane down and not up, which is the state TowUp accepts and the
			// state Update's alignment check looks for.
			inUpState = false;
			inDownState = true;

			if(OnOpenActionFinishAction!=null)
			{
				OnOpenActionFinishAction();
			}
			// 吊车所有动作结束

		}
	}
	/// <summary>
	/// 结束吊车的固定支架
	/// </summary>
	public void CloseTow(Action callBack = null)
	{
		// Closing is refused while the crane is raised, so it must be lowered first.
		if(inActionTime ||inUpState )
		{
			return;
		}
		if(inCloseState)
		{
			return;
		}
		inActionTime = true;
		OnCloseActionFinishAction = callBack;
		// 开始动作
		craneSupportRoot.actionLimit.x = craneSupportRootLimitRange.x;
		craneSupportRoot.actionSpeed = craneSupportRootActionSpeed.x;

		// 吊车支杆动作
		CraneSupportChild.actionLimit.x = craneSupportChildLimitRange.x;
		CraneSupportChild.actionLimit.y = craneSupportChildLimitRange.y;
		CraneSupportChild.actionSpeed = craneSupportChildActionSpeed.x;

		// Closing starts with all rotation children moving -1. The chain then runs in the reverse
		// order of opening: children, rotation root, child hydraulic, support child, support root.
		for(int i=0;i<CraneRotationChilds.Length;i++)
		{
			CraneRotationChilds[i].BeginAction(-1,OnCloseActionFinish);
		}
	}
	/// <summary>
	/// 收回吊车支架动作结束时，触发函数
	/// </summary>
	/// <param name="actionObject">动作结束时，所属的动作物体</param>
	public void OnCloseActionFinish(GameObject actionObject)
	{
		// The support root finishing is the last step of closing.
		if(actionObject == craneSupportRoot.gameObject)
		{
			//收回吊车支架动作
			inActionTime = false;
			inOpenState = false;
			// 判断吊车支架是否已经完成旋转
			inCloseState = true;

			// 收回时，自动将下面的动作标记复位
			inUpState= true;
			// After closing, the flags read up and not down. TowUp and TowDown still refuse
			// because of inCloseState until OpenTow resets them.
			inDownState= false;
			if(OnCloseActionFinishAction!=null)
			{
				OnCloseActionFinishAction();
			}
			// 吊车所有动作结束

		}
		else if(actionObject == CraneSupportChild.gameObject)
		{
			// 吊车持支架收回
			craneSupportRoot.BeginAction(1,OnCloseActionFinish);
		}
		// 吊车支杆液压杆动作
		else if(actionObject == craneSupportChildHydraulic.gameObject)
		{
			CraneSupportChild.BeginAction(-1,OnCloseActionFinish);
		}
		// 吊车旋转主体收回
		else if(actionObject == CraneRotationRoot.gameObject)
		{
			craneSupportChildHydraulic.BeginAction(-1,OnCloseActionFinish);
		}
		else
		{
			// Each child's completion recounts the children whose actionDirection is 0, so only
			// the last one to stop moves the chain on.
			finishCount = 0;
			// 吊车主体回收
			for( int i = 0; i < CraneRotationChilds.Length; i++)
			{
				if(CraneRotationChilds[i].actionDirection==0 )
				{
					finishCount++;
				}
			}
			if(finishCount == CraneRotationChilds.Length)
			{
				// The root moves toward craneRotationRootLimit.x from whichever side it is on.
				// Above half it runs -1 with that value as its lower bound; otherwise it runs +1
				// with it as its upper bound.
				if(CraneRotationRoot.GetCurrentValuePercent() > 0.5f)
				{
					CraneRotationRoot.actionLimit.x = craneRotationRootLimit.x;
					CraneRotationRoot.BeginAction(-1, OnCloseActionFinish);
				}
				else
				{

					CraneRotationRoot.actionLimit.y = craneRotationRootLimit.x;
					CraneRotationRoot.BeginAction(1, OnCloseActionFinish);
				}
			}
		}
	}
	/// <summary>
	/// 上升吊车支架
	/// </summary>
	public void TowUp(Action callBack = null)
	{
		// Raising needs the crane open, idle and not already up.
		if(inActionTime ||inCloseState )
		{
			return;
		}
		if( inUpState )
		{
			return;
		}
		// inActionUPing stays true until OnUpActionFinish completes the raise.
		inActionUPing = true;
		inActionTime = true;
		OnUpActionFinishAction = callBack;
		// 开始动作
		craneSupportRoot.actionLimit.x = craneSupportRootLimitRange.y;
		craneSupportRoot.actionSpeed = craneSupportRootActionSpeed.y;

		// 吊车支杆动作
		CraneSupportChild.actionLimit.x = craneSupportChildLimitRange.y;
		CraneSupportChild.actionLimit.y = craneSupportChildLimitRange.z;
		// Raising uses the y..z band of the support child range and the y speeds, unlike the x
		// values used when opening.
		CraneSupportChild.actionSpeed = craneSupportChildActionSpeed.y;
		// 如果处于铰接状态下
		OnAdjustConnectTowItem();
	}
	/// <summary>
	/// 提升吊车支架动作结束时，触发函数
	/// </summary>
	/// <param name="actionObject">动作结束时，所属的动作物体</param>
	public void OnUpActionFinish(GameObject actionObject)
	{
		/// 检测完成的动作物体是大铁弯的情况
		if(actionObject == CraneSupportChild.gameObject)
		{
			// 检测改动作物体是否已经达到了结束要求，是的话则复位所有标志位
			if(craneSupportRoot.actionDirection == 0)
			{
				// The support child and support root run at the same time; whichever finishes
				// second sees the other's actionDirection at 0 and completes the raise.
				inActionTime = false;
				inUpState = true;
				inDownState = false;
				inActionUPing = false;
				if(OnUpActionFinishAction!=null)
				{
					OnUpActionFinishAction();
				}

			}
		}
		/// 如果完成动作的物体是上升基座器
		/// 基座上升的时候是需要判断进行铰接件咬合动作的
		else if(actionObject == craneSupportRoot.gameObject)
		{
			// 检测改动作物体是否已经达到了结束要求，是的话则复位所有标志位
			if(CraneSupportChild.actionDirection == 0)
			{
				// This mirrors the branch above for the case where the support root stops last.
				inActionTime = false;
				inUpState = true;
				inDownState = false;
				inActionUPing = false;
				if(OnUpActionFinishAction!=null)
				{
					OnUpActionFinishAction();
				}
			}
		}
		/// 否则是完成动作的物体为挡住其他吊车摇臂的拦杆
		else
		{
			// 检测所有吊车动作是否结束
			finishCount = 0;
			for( int i = 0; i < CraneRotationChilds.Length; i++)
			{
				if(CraneRotationChilds[i].actionDirection==0 )
				{
					finishCount++;
				}
			}
			/// 如果所有的动作机构都达到了动作结束的标志位时候，才认为该动作已经完全完成
			if(finishCount == CraneRotationChilds.Length)
			{
				// Once all children are up, the target is hooked before the support parts move;
				// then the support child (+1) and the support root (-1) start together.
				if(currentTargetConnectItem!=null)
				{
					OnConnectTowItem();
				}
				CraneSupportChild.BeginAction(1,OnUpActionFinish);
				craneSupportRoot.BeginAction(-1,OnUpActionFinish);
			}
		}
	}

	/// <summary>
	/// 调整吊车目标的位置
	/// </summary>
	public void OnAdjustConnectTowItem()
	{
		// With a target, the item is made kinematic and tweened into place, and the raise
		// continues only when the tween completes. With no target, the raise continues at once.
		if(currentTargetConnectItem!=null)
		{
			inAdjusting = true;
			/// 开始吊车的吻合 先设置目标为运动学模式，解除角度控制
			currentTargetConnectItem.connectRigidBody.isKinematic = true;

			/// 开始平滑调整
			autoCraneRotationChildHingeJointTransformOffset = (autoCraneRotationChildHingeJointTransform.position) - (currentTargetConnectItem.connectTargetPoint.position);
			currentTargetConnectItem.transform.DOMove(currentTargetConnectItem.transform.position + (autoCraneRotationChildHingeJointTransformOffset), autoCraneRotationChildHingeJointAdjustTime).OnComplete(OnAdjustConnectTowItemFinish);
		}
		else
		{
			OnAdjustConnectTowItemFinish();
		}
	}
	/// <summary>
	/// Starts every rotation child upward, with completions going to OnUpActionFinish; inAdjusting
	/// clears here even though the children are still moving.
	/// </summary>
	public void OnAdjustConnectTowItemFinish()
	{
		/// 开始上升调整
		for(int i=0;i<CraneRotationChilds.Length;i++)
		{
			CraneRotationChilds[i].BeginAction(1,OnUpActionFinish);
		}
		inAdjusting = false;
	}
	/// <summary>
	/// 连接吊车绑定的目标体
	/// </summary>
	public void OnConnectTowItem()
	{
		// 如果没有找到目标
		if(currentTargetConnectItem == null)
		{
			return;
		}

		// 铰接被吊物体	
		currentTargetConnectItem.rigidbody.isKinematic = true;
		// The item stays kinematic through the connect step and is only handed back to physics at
		// the end of OnConnectTowItemFinish.
		currentTargetConnectItem.BeginConnect(OnConnectTowItemFinish);
	}

	/// <summary>
	/// 铰接物体的动作结束函数
	/// </summary>
	public void OnConnectTowItemFinish()
	{
		if(currentTargetConnectItem==null)
		{
			return;
		}

		// The rotation root becomes a child of the item so it moves with it. The hinge is added to
		// the item and ties it to the car's rigidbody.
		currentConnectedItem = currentTargetConnectItem;
		currentConnectedItem.OnConnect();
		CraneRotationRoot.transform.SetParent(currentConnectedItem.transform);
		// 铰接被吊物体	
		craneRotationRootHingeJoint = currentConnectedItem.gameObject.AddComponent<HingeJoint>();
		//// 设置铰接的轴点为角度轴
		craneRotationRootHingeJoint.axis = currentTargetConnectItem.craneRotationRootHingeJointAxis;
		//// 设置铰接的锚点为角度锚点
		
		if(targetTriggerCollier == currentTargetConnectItem.craneAdjustTriggerCollider1)
		{
            // The anchor is the rotation root's position in the item's local space, with y forced
            // to 0. It is stored in whichever anchor slot matches the trigger chosen in Update.
            currentTargetConnectItem.craneRotationRootHingeJointAnchor1 = (currentConnectedItem.transform.InverseTransformPoint(CraneRotationRoot.transform.position));
			// 吊钩轨迹修复
			currentTargetConnectItem.craneRotationRootHingeJointAnchor1.y = 0;
            craneRotationRootHingeJoint.anchor = currentTargetConnectItem.craneRotationRootHingeJointAnchor1;
		}
		else
		{
            currentTargetConnectItem.craneRotationRootHingeJointAnchor2 = (currentConnectedItem.transform.InverseTransformPoint(CraneRotationRoot.transform.position));
			// 吊钩轨迹修复
			currentTargetConnectItem.craneRotationRootHingeJointAnchor2.y = 0;
            craneRotationRootHingeJoint.anchor = currentTargetConnectItem.craneRotationRootHingeJointAnchor2;
		}
		
		// 设置角度限制
		var jointLimits = craneRotationRootHingeJoint.limits;
		// Subtracting the current value expresses the root's action range relative to its present
		// pose: actionLimit -60..60 with a current value of 20 gives -80..40.
		jointLimits.min = (CraneRotationRoot.actionLimit.x- CraneRotationRoot.GetCurrentValue());
		jointLimits.max = (CraneRotationRoot.actionLimit.y- CraneRotationRoot.GetCurrentValue());
		craneRotationRootHingeJoint.limits = jointLimits;
		// 铰接点加入限制
		craneRotationRootHingeJoint.useLimits = true;
		// 铰接点的铰接主体定位
		craneRotationRootHingeJoint.connectedBody = carTarget.GetComponent<Rigidbody>();
		// 设置铰接目标物体为动力学模式
		currentConnectedItem.rigidbody.isKinematic = false;

	}
	/// <summary>
	/// 关闭吊车的升降支架
	/// </summary>
	public void TowDown(Action callBack = null)
	{
		// Lowering needs the crane open, idle and not already down.
		if(inActionTime||inCloseState )
		{
			return;
		}
		if(inDownState)
		{
			return;
		}
		inActionTime = true;
		OnDownActionFinishAction = callBack;
		// 吊车支杆动作
		CraneSupportChild.actionLimit.x = craneSupportChildLimitRange.y;
		CraneSupportChild.actionLimit.y = craneSupportChildLimitRange.z;
		CraneSupportChild.actionSpeed = craneSupportChildActionSpeed.y;

		// 吊车持支架动作
		craneSupportRoot.actionLimit.x = craneSupportRootLimitRange.y;
		craneSupportRoot.actionSpeed = craneSupportRootActionSpeed.y;
		// The support root (+1) and support child (-1) start together, and OnDownActionFinish
		// waits for both before moving the children.
		craneSupportRoot.BeginAction(1,OnDownActionFinish);
		// 吊车支杆动作
		CraneSupportChild.BeginAction(-1,OnDownActionFinish);

		// 释放被吊的物体(顺序优先)
		if(currentConnectedItem!=null)
		{
			// If an item is hooked, its disconnect starts and the joint is destroyed. The rotation
			// root then goes back under the child hydraulic at
			// craneRotationRootTargetLocalPosition and is reinitialised, all before the arms
			// finish moving.
			currentConnectedItem.BegineDisconnect(OnDisconectTowItem);
			Destroy(craneRotationRootHingeJoint);
			CraneRotationRoot.transform.SetParent( craneSupportChildHydraulic.transform);
			CraneRotationRoot.transform.localPosition = craneRotationRootTargetLocalPosition;
			CraneRotationRoot.Init();
		}
	}
	/// <summary>
	/// 下降吊车支架动作结束时，触发函数
	/// </summary>
	/// <param name="actionObject">动作结束时，所属的动作物体</param>
	public void OnDownActionFinish(GameObject actionObject)
	{
		if(actionObject == craneSupportRoot.gameObject)
		{
			// The children only start once the support child has stopped as well.
			if(CraneSupportChild.actionDirection == 0)
			{
				// 吊车主杆动作
				for(int i=0;i<CraneRotationChilds.Length;i++)
				{
					CraneRotationChilds[i].BeginAction(-1,OnDownActionFinish);
				}
			}
		}
		else if(actionObject == CraneSupportChild.gameObject)
		{
			// This mirrors the branch above for the case where the support child finishes last.
			if(craneSupportRoot.actionDirection == 0)
			{
				// 吊车主杆动作
				for(int i=0;i<CraneRotationChilds.Length;i++)
				{
					CraneRotationChilds[i].BeginAction(-1,OnDownActionFinish);
				}
			}
		}
		else
		{
			// 吊车主杆动作结束
			finishCount = 0;
			for(int i=0;i<CraneRotationChilds.Length;i++)
			{
				if(CraneRotationChilds[i].actionDirection==0)
				{
					finishCount++;
				}
			}
			// The down chain ends here only when nothing is still hooked; otherwise
			// OnDisconectTowItem finishes it.
			if(finishCount == CraneRotationChilds.Length && currentConnectedItem==null)
			{
				// 吊车所有动作结束
				OnDisconnectTowItemFinish();
			}
		}
	}
	/// <summary>
	/// 释放被吊车吊装的目标物体
	/// </summary>
	public void OnDisconectTowItem()
	{
		// 如果没有实际的装吊目标
		if(currentConnectedItem==null)
		{
			return;
		}
		// 将目标物体设置为可动力模式
		currentConnectedItem.rigidbody.isKinematic = false;
		// 通知目标物体已释放
		currentConnectedItem.OnDisconnect();
		// Finishing here resets the action and state flags without waiting for the arms to stop.
		OnDisconnectTowItemFinish();
	}
	/// <summary>
	/// 释放完成后的回调消息，用于解除引用和各物体的初始化
	/// </summary>
	public void OnDisconnectTowItemFinish()
	{
		// Both the disconnect callback and the arm chain can reach this method; the flag resets
		// are harmless to repeat.
		inActionTime = false;
		inUpState = false;
		inDownState = true;
		currentConnectedItem  = null;
		if(OnDownActionFinishAction!=null)
		{
			OnDownActionFinishAction();
			// Clearing the callback after calling it keeps it from running twice when both paths
			// arrive here.
			OnDownActionFinishAction = null;
		}
		/// 修复角度
		saveHingeJoinAngleFlag = false;
	}
	/// <summary>
	/// 获取铰接角度
	/// </summary>
	/// <returns>铰接角度</returns>
	public float GetHingeJointAngle()
	{
		// Gives the unsigned angle in degrees, 0 to 180, between the rotation root's down axis and
		// the car's forward axis; it is 0 when both point the same way.
		craneRotationRootHingeJointAngle = Vector3.Angle(-CraneRotationRoot.transform.up,carTarget.transform.forward);
		return craneRotationRootHingeJointAngle;
	}
	/// <summary>
	/// 播放吊车动作时候的音效
	/// </summary>
	public void PlayActionSound()
	{

		// Mute and volume are refreshed from GameData on every call, so setting changes take
		// effect while the sound plays.
		actionSound.mute = !GameData.isOnSound;
		actionSound.volume = GameData.soundValue;
		actionSound.loop = true;
		// Play is only called when the sound is stopped, so the loop is not restarted every frame.
		if(!actionSound.isPlaying)
		{
			actionSound.Play();
		}
	}
	public void StopActionSound()
	{
		// Called on every idle frame; Stop only runs when the sound is actually playing.
		if(actionSound.isPlaying)
		{
			actionSound.Stop();
		}
	}
}
