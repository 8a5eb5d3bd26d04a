/*
 * Runs the level-complete panel. Start hooks up the buttons, pops in one to three stars according
 * to GameData.gameTime against the three win thresholds, and saves the best grade to PlayerPrefs.
 * It leaves a countdown in totalDelayTime for the time the stars need. Update runs that countdown,
 * then hands off to the level-complete handler, whose callback calls ShowButton to bring in the
 * buttons and the win sound. hasShowButton makes sure that last step happens once.
 */
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DG.Tweening;
using WelbeVel.Rateme;

public class GameWinMenu : MenuButtonPosition
{

	public GameObject s1;
	public GameObject s2;
	public GameObject s3;
	public AudioSource starSound;
	public AudioSource winSound;
	public tk2dUIItem menuButton;
	public tk2dUIItem nextButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem moreGames;
	public tk2dUIItem removeAds;

	public Transform[] removeAdsAdjustTransforms;
	public Vector3[] removeAdsAdjustOffsets;

	public tk2dUIItem shareFaceBook;
	public tk2dUIItem shareTwitter;
	public tk2dUIItem rateButton;

	public float showXPosition;
	public float hideXPosition = 2;
	public float tweenButtonTime = 0.2f;
	public float tweenButtonDelayTime = 0.1f;
	public float tweenStarTime = 0.2f;
	/// <summary>
	/// Gap between star pop-ins; it is added once more after the last star to set how long Update
	/// waits before the buttons.
	/// </summary>
	public float twwenStarDelayTime = 0.8f;
	/// <summary>
	/// Starts at -1, so the first star's delay is -1 + twwenStarDelayTime; after Start, Update
	/// counts this value down.
	/// </summary>
	public float totalDelayTime = -1f;
	public EaseType easeType;
	/// <summary>
	/// Set once in ShowButton; it stops both the Update countdown and any later ShowButton call.
	/// </summary>
	public bool hasShowButton;
	public bool hasShowAd;

	/// <summary>
	/// Thresholds are checked from winGold down, so the highest one gameTime reaches decides the
	/// stars; with winGold 30, winGilver 20 and winCopper 10, a gameTime of 25 gives 2. The stored
	/// grade is only replaced by a higher one, and because the default is -1, a 0-star finish is
	/// still written.
	/// </summary>
	private void SaveGrade()
	{
		int gradeCount = 0;
		if (GameData.gameTime >= GameData.winGold)
		{
			gradeCount = 3;
		}
		else if (GameData.gameTime >= GameData.winGilver)
		{
			gradeCount = 2;
		}
		else if (GameData.gameTime >= GameData.winCopper)
		{
			gradeCount = 1;
		}
		else
		{
			gradeCount = 0;
		}

		// Debug runs keep grades under their own key prefix; LevelButtonControl reads the same
		// keys to draw stars and locks.
		if (GameData.isDebugVersioin)
		{
			if (gradeCount > PlayerPrefs.GetInt("DebugLevel" + GameData.currentLevel, -1))
			{
				PlayerPrefs.SetInt("DebugLevel" + GameData.currentLevel, gradeCount);
			}
		}
		else
		{
			if (gradeCount > PlayerPrefs.GetInt("Level" + GameData.currentLevel, -1))
			{
				PlayerPrefs.SetInt("Level" + GameData.currentLevel, gradeCount);
			}
		}
	}

	private void Start()
	{
		transform.localScale = Vector3.one;
		// OnPageChangeButtonItemClick is subscribed before each navigation handler, so it runs
		// first on a click.
		nextButton.OnClick += OnPageChangeButtonItemClick;
		nextButton.OnClick += OnNextLevel;

		chooseButton.OnClick += OnPageChangeButtonItemClick;
		chooseButton.OnClick += GameData.LoadChooseLevelWithShowAds;

		retryButton.OnClick += OnPageChangeButtonItemClick;
		retryButton.OnClick += GameData.TryAgain;

		menuButton.OnClick += OnPageChangeButtonItemClick;
		menuButton.OnClick += GameData.LoadStartSurfaceWithShowAds;

		moreGames.OnClick += GameData.MoreGames;
		removeAds.OnClick += GameData.OnRemoveAds;

		shareFaceBook.OnClick += GameData.ShareFaceBook;
		shareTwitter.OnClick += GameData.ShareTwitter;

		// Stars and buttons start collapsed; only the stars earned are tweened here, and the
		// buttons wait for ShowButton.
		s1.transform.localScale = new Vector3(0, 0, 1);
		s2.transform.localScale = new Vector3(0, 0, 1);
		s3.transform.localScale = new Vector3(0, 0, 1);

		nextButton.transform.localScale = new Vector3(0, 0, 1);
		retryButton.transform.localScale = new Vector3(0, 0, 1);
		chooseButton.transform.localScale = new Vector3(0, 0, 1);
		menuButton.transform.localScale = new Vector3(0, 0, 1);
		shareFaceBook.transform.localScale = new Vector3(0, 0, 1);
		shareTwitter.transform.localScale = new Vector3(0, 0, 1);

		// With a star gap of 0.8, three stars get delays of -0.2, 0.6 and 1.4 and the countdown
		// ends at 2.2. Two stars end it at 1.4 and one star at 0.6; with no star it is reset to 0
		// and ends at 0.8.
		if (GameData.gameTime >= GameData.winGold)
		{
			totalDelayTime += twwenStarDelayTime;
			// Each star's OnPlay callback plays the star sound at a higher pitch than the star
			// before it.
			HOTween.To(s1.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play1).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
			totalDelayTime += twwenStarDelayTime;
			HOTween.To(s2.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play2).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));

			totalDelayTime += twwenStarDelayTime;
			HOTween.To(s3.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play3).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		}
		else if (GameData.gameTime >= GameData.winGilver)
		{
			totalDelayTime += twwenStarDelayTime;
			HOTween.To(s1.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play1).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
			totalDelayTime += twwenStarDelayTime;
			HOTween.To(s2.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play2).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		}
		else if (GameData.gameTime >= GameData.winCopper)
		{
			totalDelayTime += twwenStarDelayTime;
			HOTween.To(s1.transform, tweenStarTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).OnPlay(Play1).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		}
		else
		{
			totalDelayTime = 0f;
		}

		// Update only counts down while this is above zero, so if the Inspector values leave it at
		// or below zero, Update never brings in the buttons.
		totalDelayTime += twwenStarDelayTime;

		SaveGrade();

		ZallalinSDKManager.GetInstance().winMenu = this;
	}
	/// <summary>
	/// Counts the remaining delay down in scaled frame time. On the frame it reaches zero, it
	/// schedules the level-complete call for half a second later. The value is then no longer
	/// positive, so the call is scheduled only once.
	/// </summary>
	void Update()
	{
		if (totalDelayTime > 0f && !hasShowButton)
		{
			totalDelayTime -= Time.deltaTime;
			if (totalDelayTime <= 0f)
			{
				DOVirtual.DelayedCall(0.5f, () => {
					RatemeLevelHandler.GetInstance().CompleteLevel(GameData.currentLevel.ToString(), () => {
						ShowButton();
					});
				});
			}
		}
	}

	public void ShowButton()
	{
		if (hasShowButton)
		{
			return;
		}

		hasShowButton = true;

		// Local timeline that shadows the field; with tweenButtonDelayTime 0.1, next starts at 0,
		// retry at 0.1, choose at 0.2, menu at 0.3, both share buttons at 0.4, and more-games with
		// remove-ads at 0.5.
		float totalDelayTime = 0f;

		HOTween.To(nextButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		HOTween.To(retryButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		HOTween.To(chooseButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		menuButton.transform.localScale = Vector3.zero;
		HOTween.To(menuButton.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		HOTween.To(shareFaceBook.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(shareTwitter.transform, tweenButtonTime, new TweenParms().Prop("localScale", Vector3.one).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		totalDelayTime += tweenButtonDelayTime;

		Vector3 oldLocalPositionMore = moreGames.transform.localPosition;
		oldLocalPositionMore.y = showXPosition;
		HOTween.To(moreGames.transform, tweenButtonTime, new TweenParms().Prop("localPosition", oldLocalPositionMore).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));

		Vector3 oldLocalPositionRemove = removeAds.transform.localPosition;
		oldLocalPositionRemove.y = showXPosition;
		HOTween.To(removeAds.transform, tweenButtonTime, new TweenParms().Prop("localPosition", oldLocalPositionRemove).Ease(easeType).Delay(totalDelayTime).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));

		// The win sound follows the background-music switch and volume, not the sound-effect ones.
		if (GameData.isOnBgm)
		{
			winSound.volume = GameData.bgmValue;
			winSound.Play();
		}
	}

	/// <summary>
	/// The next button's component is disabled before the level index changes.
	/// </summary>
	public void OnNextLevel()
	{
		nextButton.enabled = false;

		GameData.currentLevel++;
		// Past the last level the player goes to level choice, and currentLevel stays one above
		// totalLevel.
		if (GameData.currentLevel > GameData.totalLevel)
		{
			GameData.LoadChooseLevelWithShowAds();
			return;
		}

		GameData.Reset();
		GameData.LoadLevel();
	}

	/// <summary>
	/// Stop before Play restarts the shared star clip, so a new star cuts off the previous star's
	/// sound; Play1 to Play3 differ only in pitch.
	/// </summary>
	public void Play1()
	{
		if (GameData.isOnSound)
		{
			starSound.pitch = 1.0f;
			starSound.volume = GameData.soundValue;
			starSound.Stop();
			starSound.Play();
		}
	}

	public void Play2()
	{
		if (GameData.isOnSound)
		{
			starSound.pitch = 1.2f;
			starSound.volume = GameData.soundValue;
			starSound.Stop();
			starSound.Play();
		}
	}

	public void Play3()
	{
		if (GameData.isOnSound)
		{
			starSound.pitch = 1.6f;
			starSound.volume = GameData.soundValue;
			starSound.Stop();
			starSound.Play();
		}
	}

	/// <summary>
	/// Each call shifts the listed transforms again; the offsets array must be at least as long as
	/// the transforms array.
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

	[ContextMenu("SetButtonPosition")]
	public override void SetButtonPosition()
	{
		base.SetButtonPosition();
	}

	/// <summary>
	/// Sets hasShowAd on the first page-changing click; later clicks leave it true.
	/// </summary>
	public void OnPageChangeButtonItemClick()
	{
		if (!hasShowAd)
		{
			hasShowAd = true;
		}
	}

}
