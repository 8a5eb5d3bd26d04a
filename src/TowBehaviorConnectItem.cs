/*
 * Manages the hitch between a tow vehicle and a towed unit. On connect, Update swings the connect
 * transform's local x angle from 0 toward targetRotation.x and then fires the stored callback
 * once; on disconnect, it swings the angle back to 0. OnConnect and OnDisconnect switch between a
 * kinematic, braked state and a free, normally braked one. The trigger callbacks track colliders
 * of the tow vehicle's root rigidbody, capping its speed on entry and holding its
 * autoAdjustRotationFlag on while any collider stays inside. Setting ISComplete to true completes
 * the nearest parking stage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 救援车和拖车连接处需要挂载的组件
/// </summary>
public class TowBehaviorConnectItem : MonoBehaviour
{
	//停车的位置，用来计算金钱的
	public ParkingTargetType parkingType;

	//确定车辆的方位
	public Transform centerPivot;

	//长度修正,这是指从trigger到carppvActor建立连接的时候触发器的位置
	public float lengthOffset;

	//两个车轮之间的夹角
	public float currentTowAngle;

	//根据夹角眯起轮胎的系数
	public float wheelRadiuAdjustAngleOffset = 5f;

	//计算出来的系数
	public float wheelRadiuAdjustOffset;

	//刹车信息
	public float driverBrakeBrakeTorque;
	public float driverNormalBrakeTorque;
	public float driverWheelRadiu;
	public WheelCollider[] driverWheels;
	public float drivenBrakeBrakeTorque;
	public float drivenNormalBrakeTorque;
	public float drivenWheelRadiu;
	//拖车的轮子
	public WheelCollider[] drivenWheels;


	//支撑架信息
	/// <summary>
	/// 组件根节点的Rigidbody
	/// </summary>
	public Rigidbody connectRigidBody;

	/// <summary>
	/// 可连接的节点transform
	/// </summary>
	public Transform connectRigidBodyTransform;

	//哪个点距离目标位置最近的
	public Transform connectTargetPoint;

	/// <summary>
	/// 组件的box碰撞器
	/// </summary>
	public Transform[] supportBoxColliders;

	/// <summary>
	/// 升起目标高度
	/// </summary>
	public float targetHeight;

	/// <summary>
	/// 支撑架和连接挂钩的高度（远离连接车方向）
	/// </summary>
	public float connectTargetForward;

	public float supportMoveUpDuration = 1f;

	/// <summary>
	/// 支撑架和连接挂钩的高度（靠近连接车方向）
	/// </summary>
	public float disconnectTargetForward;

	public float supportMoveDownDuration = 1f;



	//转动的轴向和发力点
	public Vector3 craneRotationRootHingeJointAxis;
	public Vector3 craneRotationRootHingeJointAnchor1;
	public Vector3 craneRotationRootHingeJointAnchor2;
	//转动的角度
	public Vector3 targetRotation;
	public Vector3 currentRotation;

	public StopStage currentStopSage;

	//用来获取当前连接车的行为控制器
	public TowBehaviorControl towBehavior;

	//检测触发碰撞的列表
	public List<Collider> triggerInColliderList = new List<Collider>();

	//用来控制trigger的trigger
	public Transform craneAdjustTriggerCollider1;
	public Transform craneAdjustTriggerCollider2;

	public Transform arrowPosition;

	public wheelbang[] wheelBings;

	[SerializeField]
	private bool _iSComplete;

	public bool ISComplete
	{
		set
		{
			this._iSComplete = value;
			// Only a true value reaches the stage; setting false just stores the flag.
			if (this._iSComplete)
			{
				// The stage is looked up once and cached, so later completions reuse the same
				// stage even if the item has moved.
				if (this.currentStopSage == null)
					this.currentStopSage = GameMain.GetInstance().GetCloseParkingStage(this.transform.position, false);
				this.currentStopSage.SetComplete();
			}
		}
		get
		{
			return this._iSComplete;
		}
	}

	// Use this for initialization
	void Start () 
	{
		wheelBings = gameObject.GetComponentsInChildren<wheelbang>();
		for (int i = 0; i < wheelBings.Length; i++ )
		{
			// Each child wheelbang is pointed at this item's rigidbody and marked as connected.
			wheelBings[i].connectRigidBody = connectRigidBody;
			wheelBings[i].connectedWheel = true;
		}
		// The item starts in the disconnected state: its own rigidbody is kinematic and the wheels
		// carry their braking torques.
		OnDisconnect();
		if (craneAdjustTriggerCollider2 != null)
		{
			craneAdjustTriggerCollider2.gameObject.SetActive(false);
			// The second adjust trigger is hidden and its reference is cleared, so only the first
			// trigger is used after startup.
			craneAdjustTriggerCollider2 = null;
		}

	}

	// Update is called once per frame
	void Update () 
	{
		// This runs only when this item is the tow controller's current connection and has exactly
		// two driven wheels.
		if(drivenWheels.Length == 2 && towBehavior.currentConnectedItem == this)
		{
			currentTowAngle = Vector3.Angle(-craneAdjustTriggerCollider1.forward, towBehavior.transform.right);
			// The angle is measured against 90 degrees with a dead band. With an offset of 5, an
			// angle of 97 enlarges wheel 0, an angle of 83 enlarges wheel 1, and angles from 85 to
			// 95 leave both wheels at the base radius.
			if(currentTowAngle > 90 + wheelRadiuAdjustAngleOffset)
			{
				drivenWheels[0].radius = drivenWheelRadiu + wheelRadiuAdjustOffset;
				drivenWheels[1].radius = drivenWheelRadiu;
			}
			else if(currentTowAngle <  90 - wheelRadiuAdjustAngleOffset)
			{
				drivenWheels[0].radius = drivenWheelRadiu;	
				drivenWheels[1].radius = drivenWheelRadiu + wheelRadiuAdjustOffset;
			}
			else
			{
				drivenWheels[0].radius = drivenWheelRadiu;
				drivenWheels[1].radius = drivenWheelRadiu;
			}
		}

		if(finishiBeginConnectCallBack != null)
		{
			// The angle grows linearly. For a target of 30 with a duration of 1 and a frame time
			// of 0.02, it rises by 0.6 per frame and arrives after about 50 frames; the last step
			// can pass the target slightly.
			currentRotation.x += (targetRotation.x / supportMoveUpDuration) * Time.deltaTime;
			connectRigidBodyTransform.localRotation = Quaternion.Euler(currentRotation);
			// The sign of the target picks the stop test, so both upward and downward swings end.
			if(targetRotation.x >= 0)
			{
				if(currentRotation.x >= targetRotation.x)
				{
					FinishConnect();
				}
			}
			else
			{
				if(currentRotation.x <= targetRotation.x)
				{
					FinishConnect();
				}
			}
		}

		if(finishiBeginDisConnectCallBack != null)
		{
			// This winds back from wherever the connect swing left the angle, at the target
			// divided by supportMoveDownDuration per second, until the angle crosses 0.
			currentRotation.x -= (targetRotation.x / supportMoveDownDuration) * Time.deltaTime;
			connectRigidBodyTransform.localRotation = Quaternion.Euler(currentRotation);
			if(targetRotation.x >= 0)
			{
				if(currentRotation.x <= 0)
				{
					FinishDisconnect();
				}
			}
			else
			{
				if(currentRotation.x >= 0)
				{
					FinishDisconnect();
				}
			}
		}
	}


	private Action finishiBeginConnectCallBack;
	public void BeginConnect(Action callback)
	{
		arrowPosition.gameObject.SetActive(false);
		// The y and z angles are frozen at their current values, so only x animates; x restarts
		// from 0.
		targetRotation.y = connectRigidBodyTransform.localRotation.eulerAngles.y;
	    targetRotation.z = connectRigidBodyTransform.localRotation.eulerAngles.z; 
		currentRotation = targetRotation;
		currentRotation.x = 0;
		// A non-null callback is what makes Update animate, so a second call replaces the first
		// callback unfired.
		finishiBeginConnectCallBack = callback;
	}

	public void FinishConnect()
	{
	    // The null check and the reset afterward make the callback fire at most once per begin
	    // call.
	    if (finishiBeginConnectCallBack == null) return;
	    finishiBeginConnectCallBack();
	    finishiBeginConnectCallBack = null;
	}

	public void OnConnect()
	{
		// The item stops being kinematic so physics can drive it while it is towed.
		connectRigidBody.isKinematic = false;
		SetDriverWheelBrakeTorque(driverNormalBrakeTorque);
		SetDrivenWheelBrakeTorque(drivenNormalBrakeTorque);
	}

	//限定target值在0-360范围内
	public Vector3 	Repeated360(Vector3 target)
	{
		target.x = Mathf.Repeat(target.x, 360);
		target.y = Mathf.Repeat(target.y, 360);
		target.z = Mathf.Repeat(target.z, 360);
		return target;
	}

	private Action finishiBeginDisConnectCallBack;
	public void BegineDisconnect(Action callback)
	{
		finishiBeginDisConnectCallBack = callback;
		// The tween moves the connect transform along its local forward axis over the down
		// duration, while Update runs the angle back.
		connectRigidBodyTransform.DOLocalMove(Vector3.forward * disconnectTargetForward, supportMoveDownDuration);
	}

	public void FinishDisconnect()
	{
	    if (finishiBeginDisConnectCallBack == null) return;
	    finishiBeginDisConnectCallBack();
	    finishiBeginDisConnectCallBack = null;
	}

	public void OnDisconnect()
	{
		// The rigidbody fetched here is this object's own, not connectRigidBody.
		GetComponent<Rigidbody>().isKinematic = true;
		SetDriverWheelBrakeTorque(driverBrakeBrakeTorque);
		SetDrivenWheelBrakeTorque(drivenBrakeBrakeTorque);
	}

	public void SetDriverWheelBrakeTorque(float targetValue)
	{
		for (int i = 0; i < driverWheels.Length; i++)
			driverWheels[i].brakeTorque = targetValue;
	}

	public void SetDrivenWheelBrakeTorque(float targetValue)
	{
		for (int i = 0; i < drivenWheels.Length; i++)
			drivenWheels[i].brakeTorque = targetValue;
	}

	/// <summary>
	/// 当进入trigger测试部分的时候，执行车辆贴合的操作
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerEnter(Collider other)
	{
		// Colliders are matched by root rigidbody, so any collider on the tow vehicle counts and
		// colliders on other objects are ignored.
		if(towBehavior != null && other.transform.root.rigidbody == towBehavior.transform.root.rigidbody)
		{
			// Entry speed is capped by rescaling the velocity and keeping its direction.
			if(towBehavior.transform.root.rigidbody.velocity.magnitude > towBehavior.maxTowbackConnectSpeed)
			{
				towBehavior.transform.root.rigidbody.velocity = 
					towBehavior.transform.root.rigidbody.velocity.normalized * towBehavior.maxTowbackConnectSpeed;
			}
           

			// The containment check keeps each collider in the list once, so the exit count stays
			// correct.
			if(!triggerInColliderList.Contains(other))
				triggerInColliderList.Add(other);
			towBehavior.autoAdjustRotationFlag = true;
		}
	}
	/// <summary>
	/// 当离开trigger测试区域的时候，取消车辆贴合操作
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerExit(Collider other)
	{
		if(towBehavior != null && other.transform.root.rigidbody == towBehavior.transform.root.rigidbody)
		{
			if(triggerInColliderList.Contains(other))
				triggerInColliderList.Remove(other);
			// The flag is cleared only when the last of the vehicle's colliders has left.
			if(triggerInColliderList.Count == 0)
			{
				towBehavior.autoAdjustRotationFlag = false;
			}
		}
	}
}
