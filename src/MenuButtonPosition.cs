using UnityEngine;

/// <summary>
/// 菜单按钮显示
/// </summary>
public class MenuButtonPosition : MonoBehaviour {

	/// <summary>
	/// 按钮偏移
	/// </summary>
	public Vector3 buttonOffset;

	/// <summary>
	/// 按钮列表
	/// </summary>
	public Transform[] buttonList;

	/// <summary>
	/// 设置按钮位置
	/// </summary>
	public virtual void SetButtonPosition()
	{
		Vector3 tempPosition = Vector3.zero;
		for(int i = 0; i<buttonList.Length; i++)
		{
			tempPosition = buttonList[i].localPosition;
			// All buttons share the first button's height, then step by buttonOffset, e.g. the
			// third sits 2 offsets from the first.
			tempPosition.y = buttonList[0].localPosition.y;
			tempPosition +=(buttonOffset*i);
			buttonList[i].localPosition = tempPosition;
		}
	}
}
