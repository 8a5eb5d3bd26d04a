using UnityEngine;

/// <summary>
/// Shows a control button pressed (downSpriteId) while buttonDownFlag is set, else up (upSpriteId).
/// </summary>
public class ButtonDownControl : MonoBehaviour {

	public bool buttonDownFlag;

	public tk2dSprite sprite;
	public int downSpriteId;
	public int upSpriteId;

	void Update () {
		sprite.SetSprite(buttonDownFlag ? downSpriteId : upSpriteId);
	}
}
