/*
 * Slides a support part along one local axis at a set speed. When a rotation item is linked, it
 * instead keeps the part's two ends aimed at each other while that item turns. Each frame, Update
 * or FixedUpdate (whichever updateType picks) either re-aims the ends or calls StepAction or
 * StepActionFixed with actionDirection. A step moves actionCurrentValue on the first set axis
 * flag, clamps it to actionLimit and writes it to itemSupportRoot.localPosition. Reaching either
 * limit calls EndAction, which zeroes the direction and fires the callback; Init must run first so
 * stepping starts from the current position.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TowBehaviorHydraulicItem : MonoBehaviour
{
	#region Publish Variable
	public Transform itemSupportRoot;
	public Transform itemSupportTarget;
	/// <summary>
	/// When set, BeginAction and EndAction leave actionDirection alone, so this item never steps on
	/// its own. Frames only re-aim the ends, and only while this rotation item's actionDirection is
	/// nonzero.
	/// </summary>
	public TowBehaviorRotationItem itemSupportRotationTarget;

	[HideInInspector]
	public int actionDirection; // 0: none, 1: push, -1: shrink

	public float actionSpeed = 0f;
	public Vector3 actionCurrentValue;
	public Vector2 actionLimit = Vector2.zero;
	/// <summary>
	/// Only the first set flag in x, y, z order is used; with none set, a step changes no value but
	/// still writes the position.
	/// </summary>
	public bool xAxis;
	public bool yAxis;
	public bool zAxis;

	public Action<GameObject> endActionCallBack = null;
	public int oldActionDirection = 1;
	public UpdateType updateType = UpdateType.Fixed;

	#endregion

	#region Monobehaviour Functions

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (updateType == UpdateType.Normal)
		{
			if (itemSupportRotationTarget != null)
			{
				if (itemSupportRotationTarget.actionDirection != 0)
				{
					if (xAxis)
					{
						// Both ends face along the root-to-target line, so the arm stays straight
						// while the linked rotation item turns it.
						itemSupportTarget.right = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.right = (itemSupportTarget.position - itemSupportRoot.position);
					}
					else if (yAxis)
					{
						itemSupportTarget.up = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.up = (itemSupportTarget.position - itemSupportRoot.position);
					}
					else if (zAxis)
					{
						itemSupportTarget.forward = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.forward = (itemSupportTarget.position - itemSupportRoot.position);
					}
				}	
			}
			else
			{
				StepAction(actionDirection);
			}	
		}
	}
	
	void FixedUpdate ()
	{
		if (updateType == UpdateType.Fixed)
		{
			if (itemSupportRotationTarget != null)
			{
				if (itemSupportRotationTarget.actionDirection != 0)
				{
					if (xAxis)
					{
						itemSupportTarget.right = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.right = (itemSupportTarget.position - itemSupportRoot.position);
					}
					else if (yAxis)
					{
						itemSupportTarget.up = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.up = (itemSupportTarget.position - itemSupportRoot.position);
					}
					else if (zAxis)
					{
						itemSupportTarget.forward = (itemSupportTarget.position - itemSupportRoot.position);
						itemSupportRoot.forward = (itemSupportTarget.position - itemSupportRoot.position);
					}
				}	
			}
			else
			{
				StepActionFixed(actionDirection);
			}
		}
	}
	
	#endregion
	
	#region Core Functions
	
	/// <summary>
	/// Example: speed 2, action 1 and a 0.02 s step add 0.04 per call, so 0.99 with an upper limit
	/// of 1 becomes 1.03, clamps to 1 and ends the action. Nothing happens while the game is
	/// stopped or over, or when action is 0.
	/// </summary>
	public void StepActionFixed(int action)
	{
		if (GameData.isStop || GameData.isGameOver)
		{
			return;
		}
		
		if (action != 0)
		{
			if (xAxis)
			{
				actionCurrentValue.x += actionSpeed * action * Time.fixedDeltaTime;
				actionCurrentValue.x = Mathf.Clamp(actionCurrentValue.x, actionLimit.x, actionLimit.y);
			
				// The value was just clamped, so a match with either bound means a limit was
				// reached; pushing further into a bound ends the action in that same call.
				if (actionCurrentValue.x.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.x.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
			else if (yAxis)
			{
				actionCurrentValue.y += actionSpeed * action * Time.fixedDeltaTime;
				actionCurrentValue.y = Mathf.Clamp(actionCurrentValue.y, actionLimit.x, actionLimit.y);
			
				if (actionCurrentValue.y.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.y.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
			else if (zAxis)
			{
				actionCurrentValue.z += actionSpeed * action * Time.fixedDeltaTime;
				actionCurrentValue.z = Mathf.Clamp(actionCurrentValue.z, actionLimit.x, actionLimit.y);
			
				if (actionCurrentValue.z.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.z.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
		
			// The whole vector is written, so the two unused axes keep the values Init read.
			itemSupportRoot.localPosition = actionCurrentValue;
		}
	}
	public void StepAction(int action)
	{
		if (GameData.isStop || GameData.isGameOver)
		{
			return;
		}
		
		if (action != 0)
		{
			if (xAxis)
			{
				actionCurrentValue.x += actionSpeed * action * Time.deltaTime;
				actionCurrentValue.x = Mathf.Clamp(actionCurrentValue.x, actionLimit.x, actionLimit.y);
			
				if (actionCurrentValue.x.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.x.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
			else if (yAxis)
			{
				actionCurrentValue.y += actionSpeed * action * Time.deltaTime;
				actionCurrentValue.y = Mathf.Clamp(actionCurrentValue.y, actionLimit.x, actionLimit.y);
			
				if (actionCurrentValue.y.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.y.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
			else if (zAxis)
			{
				actionCurrentValue.z += actionSpeed * action * Time.deltaTime;
				actionCurrentValue.z = Mathf.Clamp(actionCurrentValue.z, actionLimit.x, actionLimit.y);
			
				if (actionCurrentValue.z.FloatEqule(actionLimit.x) ||
				    actionCurrentValue.z.FloatEqule(actionLimit.y))
				{
					EndAction();
				}
			}
		
			itemSupportRoot.localPosition = actionCurrentValue;
		}
	}
	
	/// <summary>
	/// If this is skipped, the first step replaces the position with whatever actionCurrentValue
	/// held, such as zero or an inspector value.
	/// </summary>
	public void Init()
	{
		actionCurrentValue = itemSupportRoot.localPosition;
	}
	
	public void BeginAction(int targetDirect, System.Action<GameObject> callBack = null)
	{
		endActionCallBack = callBack;
		
		if (itemSupportRotationTarget == null)
		{
			actionDirection = targetDirect;
			oldActionDirection = actionDirection;
		}
	}
	
	/// <summary>
	/// With a rotation item linked this does nothing; the callback is not cleared here and stays
	/// set until the next BeginAction.
	/// </summary>
	public void EndAction()
	{
		if (itemSupportRotationTarget == null)
		{
			actionDirection = 0;
			
			if (endActionCallBack != null)
			{
				endActionCallBack(gameObject);
			}	
		}
	}
	#endregion
}
