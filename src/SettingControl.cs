/*
 * A settings panel with sound and music toggle buttons that slides in and out using DOTween. Init
 * must be called once before use; StartSurfaceControl does this after loading preferences. Init
 * wires the buttons, syncs their visuals and the music source with GameData, starts playback and
 * snaps the panel hidden. Each toggle updates GameData, shows only the on or off button of its
 * pair and saves to PlayerPrefs. Show and Hide check inShowState and inTweeningState so that only
 * one slide runs at a time; their completion callbacks set the final state.
 */
using UnityEngine;
using DG.Tweening;

public class SettingControl : MonoBehaviour 
{
	public Transform root;
	public tk2dUIItem soundOn;
	public tk2dUIItem soundOff;
	public tk2dUIItem BgmOn;
	public tk2dUIItem BgmOff;
	public AudioSource bgMusic;
	public Vector3 showInitPosition;
	public Vector3 showPosition;
	public Vector3 hidePosition;
	public bool inTweeningState;
	public bool inShowState;

	public float tweenMenuDuration = 0.5f;
	public float tweenButtonDuration = 0.2f;
	public Ease showEaseType = Ease.OutBack;
	public Ease hideEaseType = Ease.InBack;

	public void Init()
	{
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);
		
		// Clicking the visible "on" button switches that feature off, and clicking the "off"
		// button switches it on.
		soundOn.OnClick += SetSoundStateOff;
		soundOff.OnClick += SetSoundStateOn;
		BgmOn.OnClick += SetBGMStateOff;
		BgmOff.OnClick += SetBGMStateOn;
		// true refreshes the sound pair; false refreshes the music pair and the music source's
		// mute and volume.
		SetPointer (true);
		SetPointer (false);

		bgMusic.mute = !GameData.isOnBgm;
		bgMusic.volume = GameData.bgmValue;
		bgMusic.Play();
		// EndHide sets both flags false and places root at hidePosition without a tween.
		EndHide();
	}

    private void SetPointer(bool isSound)
    {//设置播放声音按钮状态
        if (isSound)
        {
            if (GameData.isOnSound)
            {
                // Scale zero hides the button for the state that is not current.
                soundOn.transform.localScale = Vector3.one;
                soundOff.transform.localScale = Vector3.zero;
            }
            else
            {
                soundOn.transform.localScale = Vector3.zero;
                soundOff.transform.localScale = Vector3.one;
            }
        }
        else
        {
            if(GameData.isOnBgm)
            {
                BgmOn.transform.localScale = Vector3.one;
                BgmOff.transform.localScale = Vector3.zero;
            }
            else
            {
                BgmOn.transform.localScale = Vector3.zero;
                BgmOff.transform.localScale = Vector3.one;
            }

            //这个要放在这里避免点击两次  不然按下第一个按键还没有改变状态还是会弹出music
            bgMusic.mute = !GameData.isOnBgm;
            bgMusic.volume = GameData.bgmValue;
        }
	}

	private void SaveBgmSetting()
	{
		if (GameData.isOnBgm)
		{
			// The stored value is the volume plus 1 when on and the plain volume when off.
			// StartSurfaceControl reads anything above 1.001 as on. With volume 1, on stores 2.0
			// and off stores 1.0.
			PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue + 1.0f);
		}
		else
		{
			PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue);
		}
	}

	private void SaveSoundSetting()
	{
		if(GameData.isOnSound)
		{
			PlayerPrefs.SetFloat("SoundValue", GameData.soundValue + 1.0f);
		}
		else
		{
			PlayerPrefs.SetFloat("SoundValue", GameData.soundValue);
		}
	}

	private void SetSoundStateOn()
    {
        // GameData is updated first so SetPointer and SaveSoundSetting read the new state.
        GameData.SetSound(true);
        SetPointer(true);
		SaveSoundSetting();
    }
    private void SetSoundStateOff()
    {
        GameData.SetSound(false);
        SetPointer(true);
		SaveSoundSetting();
    }

	private void SetBGMStateOn()
	{
        GameData.isOnBgm = true;

        // Muting happens immediately; SetPointer applies the same mute again together with the
        // volume.
        bgMusic.mute = !GameData.isOnBgm;
        SetPointer(false);
        SaveBgmSetting();
	}

	private void SetBGMStateOff()
	{
        GameData.isOnBgm = false;
        bgMusic.mute = !GameData.isOnBgm;
        SetPointer(false);
        SaveBgmSetting();
	}

	public void Toggle()
	{
		// Clicks are ignored while a slide is running.
		if(inTweeningState)
			return;
		
		if(inShowState)
		{
			Hide();
			return;
		}
		
		Show();
	}

	public void Show()
	{
		if(inShowState || inTweeningState)
			return;

		inTweeningState = true;

		// The running tween on root is killed without being completed, so its OnComplete does not
		// fire.
		root.DOKill(false);
		// Every show starts from showInitPosition.
		root.localPosition = showInitPosition;
		root.DOLocalMove(showPosition,tweenMenuDuration,false).SetEase(showEaseType).OnComplete( EndShow);
	}

	public void EndShow() {
		inShowState = true;
		inTweeningState = false;
	}

	public void Hide()
	{
		if(!inShowState || inTweeningState)
			return;
		
		inTweeningState = true;
		
		root.DOKill(false);
		// The slide waits tweenButtonDuration first. With the defaults, EndHide runs 0.2 + 0.5 =
		// 0.7 s after Hide.
		root.DOLocalMove(hidePosition,tweenMenuDuration,false).SetEase(hideEaseType).SetDelay(tweenButtonDuration).OnComplete( EndHide);
	}

	public void EndHide() {
		inShowState = false;
		inTweeningState = false;
		
		root.localPosition = hidePosition;
	}

	#region editor
	/// <summary>
	/// Editor helpers: each Get copies root's current local position into the field, and each Set
	/// moves root to the stored field.
	/// </summary>
	[ContextMenu("GetShowPosition")]
	public void GetShowPosition()
	{
		showPosition = root.localPosition;
	}
	
	[ContextMenu("SetShowPosition")]
	public void SetShowPosition()
	{
		root.localPosition = showPosition;
	}
	
	[ContextMenu("GetShowInitPosition")]
	public void GetShowInitPosition()
	{
		showInitPosition = root.localPosition;
	}
	
	[ContextMenu("SetShowInitPosition")]
	public void SetShowInitPosition()
	{
		root.localPosition = showInitPosition;
	}

	[ContextMenu("GetHidePosition")]
	public void GetHidePosition()
	{
		hidePosition = root.localPosition;
	}
	
	[ContextMenu("SetHidePosition")]
	public void SetHidePosition()
	{
		root.localPosition = hidePosition;
	}
	#endregion
}
