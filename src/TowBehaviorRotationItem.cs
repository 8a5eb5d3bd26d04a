/*
 * Turns itemRoot about one local axis between two angle limits; hydraulic and line items follow it
 * when linked. BeginAction sets the direction and clamps and applies the current angle. After
 * that, Update or FixedUpdate (per updateType) steps while actionDirection is nonzero. Each step
 * adds speed × direction × frame time in degrees, clamps to actionLimit and writes the Euler
 * angles to localRotation. At a limit it calls EndAction, which stops the motion and fires the
 * callback once.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TowBehaviorRotationItem : MonoBehaviour
{
	public Transform itemRoot;
	
	[HideInInspector]
	public int actionDirection; // 0: none, 1: push, -1: shrink
	
	public float actionSpeed = 0f;
	public Vector3 actionCurrentValue;
	/// <summary>
	/// Angle bounds in degrees: x is the lower and y the upper.
	/// </summary>
	public Vector2 actionLimit = Vector2.zero;
	public bool xAxis;
	public bool yAxis;
	public bool zAxis;
	
	public Action<GameObject> endActionCallBack = null;
	public int oldActionDirection = 1;
	public UpdateType updateType = UpdateType.Fixed;

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (updateType == UpdateType.Normal)
		{
			 if (actionDirection != 0)
			{
				StepAction(actionDirection);
			}	
		}
	}

	void FixedUpdate ()
	{
		if (updateType == UpdateType.Fixed)
		{
			if (actionDirection != 0)
			{
				StepActionFixed(actionDirection);
			}
		}
	}

	/// <summary>
	/// Example: speed 30, action 1 and a 0.02 s step turn 0.6 degrees. The float parameter accepts
	/// fractional rates.
	/// </summary>
	public void StepActionFixed(float action)
	{
		if (GameData.isStop || GameData.isGameOver)
		{
			return;
		}
		
		if (xAxis)
		{
			actionCurrentValue.x += actionSpeed * action * Time.fixedDeltaTime;
			actionCurrentValue.x = Mathf.Clamp(actionCurrentValue.x, actionLimit.x, actionLimit.y);
			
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
		
		// No zero check comes first, so a call with action 0 still reapplies the current angles.
		itemRoot.localRotation = Quaternion.Euler(actionCurrentValue);
	}
	public void StepAction(float action)
	{
		if (GameData.isStop || GameData.isGameOver)
		{
			return;
		}
		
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
		
		itemRoot.localRotation = Quaternion.Euler(actionCurrentValue);
	}
	
	public void Init()
	{
		// Quaternion.eulerAngles reports each angle from 0 to 360, so a tilt of -10 reads as 350.
		// The value goes through RepeatVectorBy180 before it is compared with actionLimit.
		actionCurrentValue = itemRoot.localRotation.eulerAngles;
		actionCurrentValue = actionCurrentValue.RepeatVectorBy180();
	}
	
	/// <summary>
	/// Clamping here pulls an angle read outside the limits back inside and applies it at once, so
	/// the first step starts in range.
	/// </summary>
	public void BeginAction(int targetDirect, System.Action<GameObject> callBack)
	{
		endActionCallBack = callBack;
		
		actionDirection = targetDirect;
		oldActionDirection = actionDirection;
		
		if (xAxis)
		{
			actionCurrentValue.x = Mathf.Clamp(actionCurrentValue.x, actionLimit.x, actionLimit.y);
		}
		else if (yAxis)
		{
			actionCurrentValue.y = Mathf.Clamp(actionCurrentValue.y, actionLimit.x, actionLimit.y);
		}
		else if (zAxis)
		{
			actionCurrentValue.z = Mathf.Clamp(actionCurrentValue.z, actionLimit.x, actionLimit.y);
		}
		
		itemRoot.localRotation = Quaternion.Euler(actionCurrentValue);
	}
	
	public void EndAction()
	{
		actionDirection = 0;
		
		if (endActionCallBack != null)
		{
			// Cleared before firing, so each BeginAction callback runs at most once and one that
			// the callback itself sets is kept.
			System.Action<GameObject> callBack = endActionCallBack;
			endActionCallBack = null;
			callBack(gameObject);
		}	
	}
	
	public void RebackMiddlePosition()
	{
		// Example: limits (-30, 50) give a middle of 10. A value above 11 steps with -1 and one
		// below 9 with +1; inside that band action stays 0.
		float middleValue = (actionLimit.y + actionLimit.x) * 0.5f;
		
		int action = 0;
		
		if (GetCurrentValue() > middleValue + 1f)
		{
			action = -1;
		}
		else if (GetCurrentValue() < middleValue - 1)
		{
			action = 1;
		}
		
		StepAction(action);
	}
	
	public float GetCurrentValuePercent()
	{
		// Example: limits (-30, 50) and a value of 10 give 40 / 80 = 0.5; Clamp01 keeps the result
		// between 0 and 1.
		return Mathf.Clamp01((GetCurrentValue() - actionLimit.x) / (actionLimit.y - actionLimit.x));
	}
	
	/// <summary>
	/// Uses the same axis priority as stepping and falls back to z when no flag is set.
	/// </summary>
	public float GetCurrentValue()
	{
		if (xAxis)
		{
			return actionCurrentValue.x;
		}
		else if (yAxis)
		{
			return actionCurrentValue.y;
		}
		
		return actionCurrentValue.z;
	}
}
