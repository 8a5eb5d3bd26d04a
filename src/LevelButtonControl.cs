/*
 * Draws one level-select button: it reads the saved grade for its level from PlayerPrefs, lights
 * that many stars, shows the level digits, and locks the button unless it is level 1 or the
 * previous level has at least one star. Debug builds unlock every button.
 */
using UnityEngine;

public class LevelButtonControl : MonoBehaviour {

	public tk2dUIItem button;
	public int level = -1;

	/// <summary>
	/// -1 means no saved record; 0 to 3 are saved star counts.
	/// </summary>
	public int grade = -1;

	public bool lockFlag = false;

	public tk2dSprite[] levelNum;
	public string levelNumIdFormatHead;

	public tk2dSprite lockLevel;
	public int lightStartId;
	public int darkStarId;

	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;

	void Start () {
		SetGrade(level);

		if(GameData.isDebugVersioin){
			SetUnlock();
		}
	}

	/// <summary>
	/// Hides the digits and shows the lock; a locked button cannot be chosen.
	/// </summary>
	public void SetLock()
	{
		lockFlag = true;
		lockLevel.transform.localScale = Vector3.one;
		for (int i = 0; i < levelNum.Length; i++)
		{
			levelNum[i].scale = Vector3.zero;
		}
	}

	public void SetUnlock()
	{
		lockFlag = false;
		lockLevel.transform.localScale = Vector3.zero;
		SetLevelNumText();
	}

	public void SetLevelNumText(){
		if(level < 10){
			levelNum[0].SetSprite(levelNum[0].GetSpriteIdByName(levelNumIdFormatHead + level.ToString()));
		}else{
			// For level 12, levelNum[0] gets the sprite for 2 and levelNum[1] the sprite for 1, so
			// index 0 holds the ones digit.
			levelNum[0].SetSprite(levelNum[0].GetSpriteIdByName(levelNumIdFormatHead + (level % 10).ToString()));
			levelNum[1].SetSprite(levelNum[1].GetSpriteIdByName(levelNumIdFormatHead + (level / 10).ToString()));
		}

		for (int i = 0; i < levelNum.Length; i++)
		{
			levelNum[i].scale = Vector3.one;
		}
	}

	public void SetGrade(int targetLevel)
	{
		if (GameData.isDebugVersioin)
		{
			grade = PlayerPrefs.GetInt("DebugLevel" + level.ToString(), -1);
		}
		else
		{
			grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
		}

		// Unlocked first; only the no-record case below may lock it again.
		SetUnlock();
		switch (grade)
		{
			case -1:
				star1.SetSprite(darkStarId);
				star2.SetSprite(darkStarId);
				star3.SetSprite(darkStarId);
				// Unlocks when this is level 1 or the previous level has at least one star. A
				// 0-star record does not count, and the plain Level key is read even in debug
				// builds.
				if (targetLevel == 1 || PlayerPrefs.GetInt("Level" + (targetLevel - 1).ToString(), -1) > 0)
				{
				}
				else
				{
					SetLock();
				}
				break;
			case 0:
				star1.SetSprite(darkStarId);
				star2.SetSprite(darkStarId);
				star3.SetSprite(darkStarId);
				break;
			case 1:
				star1.SetSprite(lightStartId);
				star2.SetSprite(darkStarId);
				star3.SetSprite(darkStarId);
				break;
			case 2:
				star1.SetSprite(lightStartId);
				star2.SetSprite(lightStartId);
				star3.SetSprite(darkStarId);
				break;
			case 3:
				star1.SetSprite(lightStartId);
				star2.SetSprite(lightStartId);
				star3.SetSprite(lightStartId);
				break;
		}
	}
}
