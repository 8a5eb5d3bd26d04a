/*
 * Stretches itemRoot and aims it from its own position to targetConnect. This runs each frame
 * while no rotation item is linked, or while the linked one is moving. The active axis of the
 * scale becomes the distance divided by unitLenght, and that local axis points at the target. Init
 * must copy the current scale first so the other two axes keep it.
 */
using UnityEngine;

public class TowBehaviorLineItem : MonoBehaviour
{

	public Transform itemRoot;
	public Transform targetConnect;
	public float unitLenght;
	public TowBehaviorRotationItem targetRotationItem;

	[HideInInspector]
	public int actionDirection; // 0: none, 1: push, -1: shrink
	public Vector3 actionCurrentValue;
	public bool xAxis;
	public bool yAxis;
	public bool zAxis;
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (targetRotationItem == null || (targetRotationItem != null && targetRotationItem.actionDirection != 0))
		{
			if (xAxis)
			{
				// Example: a distance of 3 with unitLenght 0.5 gives a scale of 6 on x.
				actionCurrentValue.x = (targetConnect.position - itemRoot.position).magnitude / unitLenght;
				// With actionDirection 1 the axis points toward the target, and with -1 away from
				// it.
				itemRoot.right = (targetConnect.position - itemRoot.position) * actionDirection;
			}
			else if (yAxis)
			{
				actionCurrentValue.y = (targetConnect.position - itemRoot.position).magnitude / unitLenght;
				itemRoot.up = (targetConnect.position - itemRoot.position) * actionDirection;
			}
			else if (zAxis)
			{
				actionCurrentValue.z = (targetConnect.position - itemRoot.position).magnitude / unitLenght;
				itemRoot.forward = (targetConnect.position - itemRoot.position) * actionDirection;
			}

			itemRoot.localScale = actionCurrentValue;
		}
	}

	public void Init()
	{
		actionCurrentValue = itemRoot.localScale;
	}
}
