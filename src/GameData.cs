using UnityEngine;

/// <summary>
/// 游戏数据基本单例
/// </summary>
public class GameData : MonoBehaviour
{
	/// <summary>
	/// 声音开启状态
	/// </summary>
	public static bool isOnSound = true;

	/// <summary>
	/// 音乐开启状态
	/// </summary>
	public static bool isOnBgm = true;
	
	/// <summary>
	/// 声音值
	/// </summary>
	public static float soundValue = 1f;

	/// <summary>
	/// 背景音乐音量
	/// </summary>
	public static float bgmValue = 1f;

	/// <summary>
	/// 是否PC端
	/// </summary>
	private static bool _isPc = false;
	
	/// <summary>
	/// 检查平台
	/// </summary>
	private static bool _checkPlatform = true;
	
	/// <summary>
	/// 游戏暂停
	/// </summary>
	public static bool isStop = false;
	
	/// <summary>
	/// 游戏时间
	/// </summary>
	public static float gameTime = 30;

	/// <summary>
	/// 游戏初始时间
	/// </summary>
	public static float gameInitTime = 60;
	
	/// <summary>
	/// 游戏结束
	/// </summary>
	public static bool isGameOver = false;
	
	/// <summary>
	/// 游戏是否胜利
	/// </summary>
	public static bool isWin = false;
	
	/// <summary>
	/// 获取金子
	/// </summary>
	public static int winGold = 20;

	/// <summary>
	/// 获取银子
	/// </summary>
	public static int winGilver = 10;
	
	/// <summary>
	/// 铜
	/// </summary>
	public static int winCopper = 5;

	/// <summary>
	/// 当前等级
	/// </summary>
	public static int currentLevel = 1;

	/// <summary>
	/// 总关卡数量
	/// </summary>
	public static int totalLevel = 40;

	/// <summary>
	/// 是否是英文版
	/// </summary>
	public static bool isEnglisgVersion = false;

	/// <summary>
	/// 操作时间需要扣除
	/// </summary>
	public static float actionTimeAdded = 10f;

	/// <summary>
	/// 游戏刻度时间列表
	/// </summary>
	public static float[] gameTimeArray =
	{
		60,
		60,
		60,
		60,
		60,
		120,
		120,
		120,
		120,
		120,
		180,
		180,
		180,
		180,
		180,
		250,
		250,
		250,
		250,
		280
	};

	/// <summary>
	/// 游戏获取金子时间
	/// </summary>
	public static int[] gameWinGoldTimeArrary =
	{
		40,
		40,
		40,
		40,
		40,
		50,
		50,
		50,
		50,
		50,
		65,
		65,
		65,
		65,
		65,
		80,
		80,
		80,
		80,
		80
	};

	/// <summary>
	/// 游戏获取银子时间
	/// </summary>
	public static int[] gameWinGilverTimeArray =
	{
		20,
		20,
		20,
		20,
		20,
		35,
		35,
		35,
		35,
		35,
		50,
		50,
		50,
		50,
		50,
		65,
		65,
		65,
		65,
		65
	};

	/// <summary>
	/// 游戏获取铜
	/// </summary>
	public static int[] gameWinCopperTimeArray =
	{
		10,
		10,
		10,
		10,
		10,
		20,
		20,
		20,
		20,
		20,
		30,
		30,
		30,
		30,
		30,
		40,
		40,
		40,
		40,
		40
	};

	/// <summary>
	/// 浮点数比较精度
	/// </summary>
	public static float floatPrecision = 0.01f;

	/// <summary>
	/// 是否是PC端
	/// </summary>
	public static bool isPC
	{
		get
		{
			if (_checkPlatform)
			{
				// The platform check runs once and caches its result in _isPc; later reads return
				// the cached value.
				if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
				    Application.platform == RuntimePlatform.WindowsPlayer
				    || Application.platform == RuntimePlatform.OSXWebPlayer ||
				    Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor
				    || Application.platform == RuntimePlatform.OSXPlayer)
				{
					_isPc = true;
				}
				else
				{
					_isPc = false;
				}
				// Clearing the flag here is what stops the platform list being re-evaluated on
				// every access.
				_checkPlatform = false;
			}
			
			return _isPc;
		}
	}

	/// <summary>
	/// 是否是调试模式
	/// </summary>
	public static bool isDebugVersioin
	{
		get
		{
			// Reading this property instantiates the TimeManager prefab if none exists yet.
			CheckTimeManager();
			return timeManager.debugVersion;
		}
	}

	/// <summary>
	/// 关卡计时器
	/// </summary>
	public static float gameLevelInterval;

	/// <summary>
	/// 游戏时间管理类
	/// </summary>
	public static LevelTimeManager timeManager;

	/// <summary>
	/// 检查时间管理器
	/// </summary>
	public static void CheckTimeManager()
	{
		if (timeManager == null)
		{
			// Loads the "TimeManager" prefab from Resources; the cast assumes the asset is a
			// GameObject with a LevelTimeManager component.
			timeManager =
				((GameObject) (Instantiate(Resources.Load("TimeManager")))).GetComponent<LevelTimeManager>();
			// Kept across scene loads so the per-level time tables survive moving from menus into
			// the City scene and back.
			DontDestroyOnLoad(timeManager.gameObject);
		}
	}

	/// <summary>
	/// 获取每个关卡的游戏时间
	/// </summary>
	/// <param name="level">关卡好</param>
	public static float GetGameTime(int level = 0)
	{
		CheckTimeManager();
		// The per-level values come from the LevelTimeManager instance, not from the static arrays
		// in this class.
		return timeManager.GetGameTime(level);
	}

	/// <summary>
	/// 获取通关的金币时间
	/// </summary>
	public static int GetGameWinGoldTime(int level = 0)
	{
		CheckTimeManager();

		return timeManager.GetGameWinGoldTime(level);
	}

	/// <summary>
	/// 获取通关银子时间
	/// </summary>
	public static int GetGameWinGilverTime(int level = 0)
	{
		CheckTimeManager();
		return timeManager.GetGameWinGilverTime(level);
	}

	/// <summary>
	/// 获取游戏通关铜奖励
	/// </summary>
	public static int GetGameWinCopperTime(int level = 0)
	{
		CheckTimeManager();
		return timeManager.GetGameWinCopperTime(level);
	}

	/// <summary>
	/// 游戏逻辑入口
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 重置
	/// </summary>
	public static void Reset()
	{
		isGameOver = false;
		isStop = false;
		isWin = false;
	}

	/// <summary>
	/// 设置声音
	/// </summary>
	public static void SetSound(bool isOn)
	{
		isOnSound = isOn;
		// Stores the flag before forwarding it to the tk2d audio manager, which must already
		// exist.
		tk2dUIAudioManager.Instance.SetSound(isOn);
	}


	/// <summary>
	/// 加载游戏关卡
	/// </summary>
	public static void LoadLevelAdditive()
	{
		// Scene names must follow "Level" + number, e.g. level 3 loads "Level3" on top of the
		// already loaded scene.
		Application.LoadLevelAdditive("Level" + currentLevel);
	}

	/// <summary>
	/// 直接加载关卡
	/// </summary>
	public static void LoadLevel()
	{
		// Loads the shared City scene asynchronously, then adds the current level scene through
		// the LoadLevelAdditive callback.
		Loading.LoadScene("City", LoadingType.Async, LoadLevelAdditive, 0.5f, true);
	}

	/// <summary>
	/// 更多游戏
	/// </summary>
	public static void MoreGames()
	{
		ZallalinSDKManager.MoreGames();
	}


	/// <summary>
	/// 评价
	/// </summary>
	public static void Rate()
	{
		Debug.Log("Rate");
	}

	/// <summary>
	/// 加载选择关卡
	/// </summary>
	public static void LoadChooseLevel()
	{
		Loading.LoadScene("ChooseLevel");
	}

	/// <summary>
	/// 加载带广告的选择关卡
	/// </summary>
	public static void LoadChooseLevelWithShowAds()
	{
		Loading.LoadScene("ChooseLevel", LoadingType.Normal, null, 0.5f, true);
	}

	/// <summary>
	/// 加载首页
	/// </summary>
	public static void LoadStartSurface()
	{
		Loading.LoadScene("StartSurface");
	}

	/// <summary>
	/// 加载带广告的首页
	/// </summary>
	public static void LoadStartSurfaceWithShowAds()
	{
		Loading.LoadScene("StartSurface", LoadingType.Normal, null, 0.5f, true);
	}

	/// <summary>
	/// 打开帮助
	/// </summary>
	public static void OnHelp()
	{
		Loading.LoadScene("Help");
	}

	/// <summary>
	/// 退出
	/// </summary>
	public static void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// 再试一次
	/// </summary>
	public static void TryAgain()
	{
		// Flags are cleared before reloading so the new level does not start already stopped, won
		// or over.
		Reset();
		LoadLevel();
	}

	/// <summary>
	/// 去除广告
	/// </summary>
	public static void OnRemoveAds()
	{
		Debug.Log("Remove Ads");
		ZallalinSDKManager.OnRemoveAds();
	}

	/// <summary>
	/// 分享FB
	/// </summary>
	public static void ShareFaceBook()
	{
		ZallalinSDKManager.ShareFaceBook();
	}

	/// <summary>
	/// 分享Twitter
	/// </summary>
	public static void ShareTwitter()
	{
		ZallalinSDKManager.ShareTwitter();
	}

	/// <summary>
	///  浮点数相等判断
	/// </summary>
	public static bool FloatEqule(float a, float b)
	{
		// Values differ by less than floatPrecision (0.01), e.g. 1.005 and 1.0 count as equal,
		// 1.02 and 1.0 do not.
		if (Mathf.Abs(a - b) < floatPrecision)
		{
			return true;
		}

		return false;
	}
}
