/*
 * Runs the game-over panel: the first Show hooks each button to its GameData handler, and every
 * Show then fades in the backdrop, slides the panel and pops in the buttons on a staggered
 * timeline. Show also sets the shared GameData flags isGameOver and isStop, plays the game-over
 * sound and requests interstitial ads. Hide collapses the panel and clears isStop.
 * HideRemoveAdsButton removes the remove-ads button and shifts other transforms into its space.
 */
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;

public class GameOverMenu : MenuButtonPosition
{
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem menuButton;
	public tk2dUIItem moreGames;
	public tk2dUIItem removeAds;

	/// <summary>
	/// Paired by index with removeAdsAdjustOffsets: when the remove-ads button is hidden, each
	/// transform here moves by the offset at the same index, so the offsets array needs at least as
	/// many entries.
	/// </summary>
	public Transform[] removeAdsAdjustTransforms;
	public Vector3[] removeAdsAdjustOffsets;

	public tk2dUIItem shareFaceBook;
	public tk2dUIItem shareTwitter;
	public AudioSource gameOverSound;

	public bool isOn;

	/// <summary>
	/// Used as the target y coordinate, not x, for the more-games and remove-ads buttons in
	/// ShowButton; hideXPosition is likewise their starting y, set in Init.
	/// </summary>
	public float showXPosition;
	public Transform root;
	public Vector3 hidePosition;
	public Vector3 showPosition;
	public Vector3 showInitPosition;

	public float hideXPosition = 2;
	public float tweenMenuTime = 0.3f;
	public float tweenButtonTime = 0.2f;
	public float tweenButtonDelayTime = 0.2f;
	public float totalDelayTime = 0f;

	public EaseType easeType;
	public tk2dSprite backdropSprite;
	public Color showColor;
	public Color hideColor;
	public float tweenColorDuration = 0.2f;
	public float tweenColorHideDelay = 0.2f;

	private bool initFlag = true;

	/// <summary>
	/// Runs only from the first Show, guarded by initFlag; running it again would subscribe every
	/// click handler a second time, so one click would call it twice.
	/// </summary>
	private void Init()
	{
		ZallalinSDKManager.GetInstance().overMenu = this;

		chooseButton.OnClick += GameData.LoadChooseLevelWithShowAds;

		retryButton.OnClick += GameData.TryAgain;

		menuButton.OnClick += GameData.LoadStartSurfaceWithShowAds;
		moreGames.OnClick += GameData.MoreGames;
		removeAds.OnClick += GameData.OnRemoveAds;

		shareFaceBook.OnClick += GameData.ShareFaceBook;
		shareTwitter.OnClick += GameData.ShareTwitter;

		// Only y changes, so these buttons start at hideXPosition and ShowButton can slide them to
		// showXPosition while keeping their x and z.
		moreGames.transform.localPosition = new Vector3(moreGames.transform.localPosition.x, hideXPosition, moreGames.transform.localPosition.z);
		removeAds.transform.localPosition = new Vector3(removeAds.transform.localPosition.x, hideXPosition, removeAds.transform.localPosition.z);

		// Show sets the scale back to one straight after Init returns.
		transform.localScale = new Vector3(1, 0, 1);
	}

	public void PlayGameOverSound()
	{
		if (GameData.isOnSound)
		{
			gameOverSound.volume = GameData.soundValue;
			gameOverSound.loop = false;
			gameOverSound.Play();

		}
	}

	public void Show()
	{
		// A second call while the panel is already on and the game is already over does nothing.
		// This keeps the interstitial, the sound and the tweens from playing twice.
		if ((isOn && GameData.isGameOver))
		{
			return;
		}
			// Any exception from the SDK interstitial call is logged and swallowed, so the rest of
			// Show still runs.
			try
			{
				Debug.Log("插入广告");
				ZallalinSDK.Instance().ShowInterstisialAdmob("");
			}catch{
				Debug.Log("插入广告 Error");
			}

		// Init must run before ShowButton because it puts the more-games and remove-ads buttons at
		// the hidden y that ShowButton tweens them from.
		if (initFlag)
		{
			initFlag = false;

			Init();
		}

		isOn = true;
		GameData.isGameOver = true;

		transform.localScale = Vector3.one;
		gameObject.SetActive(true);

		// Set here and cleared again in Hide.
		GameData.isStop = true;

		ShowButton();

		PlayGameOverSound();

		if (GameMain.GetInstance().showInterstitialAdInGameOver)
		{
			GameMain.GetInstance().ShowInterstitialAd();
		}
	}

	/// <summary>
	/// The local totalDelayTime shadows the field and builds a staggered timeline. With the field
	/// defaults (0.2 each), the backdrop fade and root slide start at once, retry at 0.4, choose at
	/// 0.6, menu at 0.8, both share buttons at 1.0, and after the doubled step more-games and
	/// remove-ads at 1.4.
	/// </summary>
	public void ShowButton()
	{
		float totalDelayTime = 0f;

		backdropSprite.color = hideColor;
		HOTween.To(backdropSprite, tweenColorDuration, new TweenParms().Prop("color", showColor));
		totalDelayTime += tweenColorDuration;

		root.transform.localPosition = showInitPosition;
		HOTween.To(root, tweenMenuTime, new TweenParms().Prop("localPosition", showPosition).Ease(easeType).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		// Each button is reset to zero scale before its tween, so every Show replays the pop-in
		// from nothing.
		retryButton.transform.localScale = Vector3.zero;
		HOTween.To(retryButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		chooseButton.transform.localScale = Vector3.zero;
		HOTween.To(chooseButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		menuButton.transform.localScale = Vector3.zero;
		HOTween.To(menuButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		shareFaceBook.transform.localScale = Vector3.zero;
		HOTween.To(shareFaceBook.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		shareTwitter.transform.localScale = Vector3.zero;
		HOTween.To(shareTwitter.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		totalDelayTime += tweenButtonDelayTime;
		// Only y is replaced, so the button slides vertically to showXPosition from wherever Init
		// or an earlier Show left it.
		Vector3 oldLocalPositionMore = moreGames.transform.localPosition;
		oldLocalPositionMore.y = showXPosition;
		HOTween.To(moreGames.transform, tweenButtonTime, new TweenParms().Prop("localPosition", oldLocalPositionMore).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));

		Vector3 oldLocalPositionRemove = removeAds.transform.localPosition;
		oldLocalPositionRemove.y = showXPosition;
		HOTween.To(removeAds.transform, tweenButtonTime, new TweenParms().Prop("localPosition", oldLocalPositionRemove).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));

	}

	/// <summary>
	/// Kill stops only tweens whose target is this panel's transform; the backdrop, root and button
	/// tweens from ShowButton target other objects. isOn stays true, so a later Show returns early
	/// while GameData.isGameOver is still true.
	/// </summary>
	public void Hide()
	{
		HOTween.Kill(transform);
		transform.localScale = new Vector3(0, 0, 1);
		GameData.isStop = false;
	}

	/// <summary>
	/// Each call shifts the listed transforms again, so a second call moves them twice.
	/// </summary>
	public void HideRemoveAdsButton()
	{
		removeAds.gameObject.SetActive(false);

		// 调整
		for (int i = 0; i < removeAdsAdjustTransforms.Length; i++)
		{
			removeAdsAdjustTransforms[i].localPosition += removeAdsAdjustOffsets[i];
		}
	}

	/// <summary>
	/// ContextMenu lets this placement run from the component's context menu in the Unity editor.
	/// </summary>
	[ContextMenu("SetButtonPosition")]
	public override void SetButtonPosition()
	{
		base.SetButtonPosition();
	}

}
