/*
 * Holds per-level time tables: a play time for each level and three integer thresholds labelled
 * gold, "Gilver" and copper. Level numbers are 1-based. Each getter subtracts one and clamps the
 * result, so level 0 or below reads the first entry and any level past the end reads the last.
 * Awake can rewrite the play-time table, then registers this instance in GameData.timeManager.
 * Update copies GameData's level and win, pause and over flags into the public fields every frame.
 * The Adjust methods run from the inspector context menu and add levelAdjustTime to one table in
 * place.
 */
using UnityEngine;

public class LevelTimeManager : MonoBehaviour
{

    public int currentLevel;

    //加时的那个方法要使用
    public float         levelAdjustTime;
    public float actionTimeAdded = 10f;

    public bool debugVersion = true;
    /// <summary>
    /// 40 entries, indexed by level minus one; the three threshold tables below also have 40
    /// entries each.
    /// </summary>
    public float[] gameTimeArray = {
		60f   , 60f  , 60f , 60f  , 60f   , 60f   , 60f    ,
		120f  , 120f , 120f, 120f , 120f  , 120f  , 120f   ,
		120f  , 180f , 180f, 180f , 180f  , 180f  , 180f   , 
		180f  , 180f , 180f, 180f , 250f  , 250f  , 250f   , 
		250f  , 250f , 250f, 250f , 250f  , 250f  , 250f   , 
		250f  , 250f , 280f, 280f , 280f
	};

    public int[] gameWinGoldTimeArray = {
		40   , 40   , 40   , 40   , 40   , 40   , 40    ,
		50   , 50   , 50   , 50   , 50   , 50   , 50    ,
		50   , 50   , 50   , 65   , 65   , 65   , 65    ,
		65   , 65   , 65   , 65   , 65   , 65   , 80    ,
		80   , 80   , 80   , 80   , 80   , 80   , 80    ,
		80   , 80   , 80   , 80   , 80
	};

    public int[] gameWinGilverTimeArray = {
		20   , 20   , 20   , 20   , 20   , 20   , 20    ,
		35   , 35   , 35   , 35   , 35   , 35   , 35    ,
		35   , 35   , 35   , 50   , 50   , 50   , 50    ,
		50   , 50   , 50   , 50   , 50   , 50   , 65    ,
		65   , 65   , 65   , 65   , 65   , 65   , 65    ,
		65   , 65   , 65   , 65   , 65
	};

    public int[] gameWinCopperTimeArrary = {
		10   , 10   , 10   , 10   , 10   , 10   , 10    ,
		20   , 20   , 20   , 20   , 20   , 20   , 20    ,
		20   , 20   , 20   , 30   , 30   , 30   , 30    ,
		30   , 30   , 30   , 30   , 30   , 30   , 40    ,
		40   , 40   , 40   , 40   , 40   , 40   , 40    ,
		40   , 40   , 40   , 40   , 40
	};

    public bool win;
    public bool pause;
    public bool over;

    /// <summary>
    /// Extra seconds added to every play time. With levelAdjustTime 0 and the default
    /// actionTimeAdded this is 10.
    /// </summary>
    public float actionTimeAddedGet { get { return levelAdjustTime + actionTimeAdded; } }

    public float GetGameTime(int level = 0)
    {
        // Example with the initializer values and debugVersion off: level 3 reads index 2, giving
        // 60 + 10 = 70. Level 50 clamps to index 39, giving 280 + 10 = 290.
        return gameTimeArray[Mathf.Clamp(level - 1, 0, gameTimeArray.Length - 1)] + actionTimeAddedGet;
    }

    public int GetGameWinGoldTime(int level = 0)
    {
        return gameWinGoldTimeArray[Mathf.Clamp(level - 1, 0, gameWinGoldTimeArray.Length - 1)];
    }

    public int GetGameWinGilverTime(int level = 0)
    {
        return gameWinGilverTimeArray[Mathf.Clamp(level - 1, 0, gameWinGilverTimeArray.Length - 1)];
    }

    public int GetGameWinCopperTime(int level = 0)
    {
        return gameWinCopperTimeArrary[Mathf.Clamp(level - 1, 0, gameWinCopperTimeArrary.Length - 1)];
    }

    public void Awake()
    {
        if(debugVersion)
        {
            // With the initializer values every entry becomes 280 * 2 = 560, so all levels get the
            // same time. The last entry is overwritten only on the final pass, so earlier entries
            // still read 280. This runs in Awake, before any getter uses the table.
            for (var i = 0; i < gameTimeArray.Length; i++)
            {
                gameTimeArray[i] = gameTimeArray[gameTimeArray.Length - 1] * 2;
            }
        }

        // Registering in Awake lets other components find this manager from their Start.
        GameData.timeManager = this;
    }



    void Update()
    {
        // This only mirrors GameData; writing these fields does not change GameData.
        currentLevel = GameData.currentLevel;
        win          = GameData.isWin;
        pause        = GameData.isStop;
        over         = GameData.isGameOver;
    }
    
    //加时的那个方法要使用

    [ContextMenu("gameTimeArray")]
    public void AdjustGameTimeArray()
    {
        for (var i = 0; i < gameTimeArray.Length; i++)
        {
            // The cast truncates toward zero, so 7.9 adds 7. Each invocation adds again.
            // GetGameTime also adds levelAdjustTime through actionTimeAddedGet, so after this runs
            // that amount appears both in the table and in the getter.
            gameTimeArray[i] += (int)levelAdjustTime;
        }
    }

    [ContextMenu("AdjustGoldTimeArray")]
    public void AdjustGoldTimeArray()
    {
        for (var i = 0; i < gameWinGoldTimeArray.Length; i++)
        {
            gameWinGoldTimeArray[i] += (int)levelAdjustTime;
        }
    }

    [ContextMenu("AdjustGilverTimeArray")]
    public void AdjustGilverTimeArray()
    {
        for (var i = 0; i < gameWinGilverTimeArray.Length; i++)
        {
            gameWinGilverTimeArray[i] += (int)levelAdjustTime;
        }
    }

    [ContextMenu("AdjustCopperTimeArray")]
    public void AdjustCopperTimeArray()
    {
        for (var i = 0; i < gameWinCopperTimeArrary.Length; i++)
        {
            gameWinCopperTimeArrary[i] += (int)levelAdjustTime;
        }
    }
}
