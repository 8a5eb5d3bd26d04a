/*
 * Drives the start screen. On Start it registers itself with the SDK manager, loads language and
 * audio preferences into GameData, wires the menu buttons to GameData actions and initialises the
 * settings panel. The Escape key quits through GameData.Quit.
 */
using UnityEngine;

public class StartSurfaceControl : MonoBehaviour
{
	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_shareFacebook;
	public tk2dUIItem b_ShareTwitter;
	public tk2dUIItem b_Help;
	public tk2dUIItem b_Setting;
    public SettingControl setting;
    public ZallalinAdMob admobInstitialAd;

	void Start()
	{
		ZallalinSDKManager.GetInstance().startSurfaceControl = this;
		
		// This must run before setting.Init, which reads isOnSound, isOnBgm and bgmValue from
		// GameData.
		ReadPlayerPrefs();
		b_StartGame.OnClick += StartGame;
		b_MoreGame.OnClick += GameData.MoreGames;
		b_shareFacebook.OnClick += GameData.ShareFaceBook;
		b_ShareTwitter.OnClick += GameData.ShareTwitter;
		b_Help.OnClick += GameData.OnHelp;
        
		setting.Init();
		b_Setting.OnClick += setting.Toggle;
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
            GameData.Quit();
		}
	}

	private void StartGame()
	{
        GameData.LoadChooseLevel();
	}
	
	private void ReadPlayerPrefs()
	{
		if(Application.systemLanguage == SystemLanguage.English)
		{
			GameData.isEnglisgVersion = true;
		}
		else
		{
			GameData.isEnglisgVersion = true;
		}
		
		// The default 2.0 makes a first run treat sound as on. The 1.001 threshold decodes
		// SettingControl's plus-one encoding. Only the on/off state is restored; soundValue is
		// reset to 1.
		float tmpSoundValue = PlayerPrefs.GetFloat("SoundValue", 2.0f);
		if(tmpSoundValue > 1.001f)
		{
			GameData.isOnSound = true;
		}
		else
		{
			GameData.isOnSound =false;
		}
		GameData.soundValue = 1;

		float tmpBgmValue = PlayerPrefs.GetFloat("BgmValue", 2.0f);
		// The music setting uses the same decoding: the default 2.0 means on. bgmValue is reset to
		// 1 afterwards.
		if(tmpBgmValue > 1.001f)
		{
			GameData.isOnBgm = true;
		}
		else
		{
			GameData.isOnBgm =false;
		}
		GameData.bgmValue = 1f;
	}
}
