/*
 * Pause menu that stops play and animates its controls in and out. Show initializes on its first
 * call, wiring click handlers and parking the menu hidden, then, unless the game is already
 * paused, sets TimeManager.scale to 0 and GameData.isStop and runs ShowButton's staggered tweens.
 * Hide runs HideButton, whose final backdrop tween completes into EndHide, which clears the pause
 * flag, deactivates the menu and sets TimeManager.scale back to 1. Every tween uses
 * time-scale-independent updates, so it plays regardless of Unity's Time.timeScale.
 */
using UnityEngine;
using Holoville.HOTween;

public class StopMenu : MenuButtonPosition {
	public tk2dUIItem continueButton;
	public tk2dUIToggleButton stopButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem menuButton;
	public tk2dUIItem moreGames;
	public tk2dUIItem removeAds;
	public Transform[] removeAdsAdjustTransforms;
	public Vector3[] removeAdsAdjustOffsets;
	public tk2dUIItem shareFaceBook;
	public tk2dUIItem shareTwitter;
	
	public float hideXPosition = 2;
	public float showXPosition;
	
	/// <summary>
	/// Cleared by the first Show after it runs Init, so the click handlers are subscribed exactly
	/// once.
	/// </summary>
	private bool initFlag = true;
	
	public Transform root;

	public Vector3 hidePosition;
	public Vector3 showPosition;
	public Vector3 showInitPosition;
	public float totalDelayTime;
	public EaseType easeType;
	//duration
	public float tweenMenuTime = 0.3f;
	public float tweenButtonTime = 0.2f;
	public float tweenButtonDelayTime = 0.2f;
	
	public tk2dSprite backdropSprite;
	public Color showColor;
	public Color hideColor;
	
	public float tweenColorDuration = 0.2f;
	public float tweenColorHideDelay = 0.2f;
	
	void Init(){
		ZallalinSDKManager.GetInstance().stopMenu = this;
		
		continueButton.OnClick += ContinueGame;
		chooseButton.OnClick += GameData.LoadChooseLevelWithShowAds;
		retryButton.OnClick += GameData.TryAgain;
		menuButton.OnClick += GameData.LoadStartSurfaceWithShowAds;
		moreGames.OnClick += GameData.MoreGames;
		removeAds.OnClick += GameData.OnRemoveAds;
		shareFaceBook.OnClick += GameData.ShareFaceBook;
		shareTwitter.OnClick += GameData.ShareTwitter;

		// hideXPosition and showXPosition are applied to the local y coordinate of these two
		// buttons; they start at the hidden value so ShowButton can slide them in.
		moreGames.transform.localPosition = new Vector3(moreGames.transform.localPosition.x,hideXPosition,moreGames.transform.localPosition.z);
		removeAds.transform.localPosition = new Vector3(removeAds.transform.localPosition.x,hideXPosition,removeAds.transform.localPosition.z);
		
		transform.localScale = new Vector3(0,0,1);
		
		// Init leaves the menu inactive; Show reactivates it further down once the pause check
		// passes.
		gameObject.SetActive(false);
	}
	
	public void Show () {
		if(initFlag){
			Init();
			initFlag = false;
		}

		
		// A repeated Show while already paused does nothing beyond the one-time Init.
		if(GameData.isStop){
			return;
		}
		
		transform.localScale = Vector3.one;
		
		TimeManager.scale = 0;
		GameData.isStop = true;
		
		gameObject.SetActive(true);
		
		ShowButton();
	}

	/// <summary>
	/// Continue does not hide the menu itself; it only flips stopButton's toggle state.
	/// </summary>
	void ContinueGame(){
		stopButton.IsOn = !stopButton.IsOn;
	}


	public void ShowButton () {
		float actionTime = 0;

		backdropSprite.color = hideColor;
		// Each target's running tweens are killed before a new one starts, so a Show issued during
		// an unfinished show or hide does not leave two tweens driving the same property.
		HOTween.Kill(backdropSprite);
		HOTween.To(backdropSprite,tweenColorDuration,new TweenParms()
			.Prop("color",showColor)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		

		HOTween.Kill(root.transform);
		
		// actionTime includes the color fade's length even though the menu slide below has no
		// delay and plays alongside the fade.
		actionTime += tweenColorDuration;
		root.transform.localPosition = showInitPosition;
		HOTween.To(root.transform,tweenMenuTime,new TweenParms()
			.Prop("localPosition",showPosition)
			.Ease(easeType)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenMenuTime;
		
		// With the defaults (fade 0.2, slide 0.3, step 0.2) the delays come out as 0.5 s for
		// continue, 0.7 retry, 0.9 choose, 1.1 menu, 1.3 for both share buttons and 1.5 for
		// moreGames and removeAds.
		HOTween.Kill(continueButton.transform);
		continueButton.transform.localScale = Vector3.zero;
		HOTween.To(continueButton.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenButtonDelayTime;
		
		HOTween.Kill(retryButton.transform);
		retryButton.transform.localScale = Vector3.zero;
		HOTween.To(retryButton.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenButtonDelayTime;
		
		HOTween.Kill(chooseButton.transform);
		chooseButton.transform.localScale = Vector3.zero;
		HOTween.To(chooseButton.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenButtonDelayTime;
		
		HOTween.Kill(menuButton.transform);
		menuButton.transform.localScale = Vector3.zero;
		HOTween.To(menuButton.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenButtonDelayTime;
		
		HOTween.Kill(shareFaceBook.transform);
		shareFaceBook.transform.localScale = Vector3.zero;
		HOTween.To(shareFaceBook.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		
		// No step is added after the Facebook button, so the Twitter button starts at the same
		// moment.
		HOTween.Kill(shareTwitter.transform);
		shareTwitter.transform.localScale = Vector3.zero;
		HOTween.To(shareTwitter.transform,tweenButtonTime,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		actionTime += tweenButtonDelayTime;
				
		// These two buttons slide their local y to showXPosition instead of scaling, sharing one
		// delay.
		HOTween.Kill(moreGames.transform);
		Vector3 buttonPosition = moreGames.transform.localPosition;
		buttonPosition.y = showXPosition;
		HOTween.To(moreGames.transform,tweenButtonTime,new TweenParms()
			.Prop("localPosition",buttonPosition)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);

		HOTween.Kill(removeAds.transform);
		buttonPosition = removeAds.transform.localPosition;
		buttonPosition.y = showXPosition;
		HOTween.To(removeAds.transform,tweenButtonTime,new TweenParms()
			.Prop("localPosition",buttonPosition)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
	}

	/// <summary>
	/// The menu slide and the two side buttons all start at once; the backdrop fade waits
	/// tweenMenuTime, so with the defaults EndHide fires at 0.3 + 0.2 = 0.5 s.
	/// </summary>
	public void HideButton(){
		float actionTime = 0;
		HOTween.Kill(root.transform);
		HOTween.To(root.transform,tweenMenuTime,new TweenParms()
			.Prop("localPosition",hidePosition)
			.Ease(easeType)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);

		Vector3 buttonPosition = moreGames.transform.localPosition;
		buttonPosition.y = hideXPosition;
		HOTween.Kill(moreGames.transform);
		HOTween.To(moreGames.transform,tweenButtonTime,new TweenParms()
			.Prop("localPosition",buttonPosition)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		
		buttonPosition = removeAds.transform.localPosition;
		buttonPosition.y = hideXPosition;
		HOTween.Kill(removeAds.transform);
		HOTween.To(removeAds.transform,tweenButtonTime,new TweenParms()
			.Prop("localPosition",buttonPosition)
			.Ease(easeType)
			.Delay(actionTime)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		
		actionTime += tweenMenuTime;
		
		HOTween.Kill(backdropSprite.transform);
		HOTween.To(backdropSprite,tweenColorDuration,new TweenParms()
			.Prop("color",hideColor)
			.Delay(actionTime)
			.OnComplete(EndHide)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			);
		
	}
	
	/// <summary>
	/// Reached only through the backdrop tween's completion, so the pause stays in force until the
	/// hide animation has finished.
	/// </summary>
	public void EndHide(){
		GameData.isStop = false;
		gameObject.SetActive(false);
		transform.localScale = Vector3.zero;
		TimeManager.scale = 1;
		GameData.isStop = false;
	}
	
	public void Hide () {
		HideButton();
	}
	
	/// <summary>
	/// removeAdsAdjustOffsets is read at the same index as each transform and must be at least as
	/// long; each call adds the offsets again, so repeated calls keep shifting them.
	/// </summary>
	public void HideRemoveAdsButton () {
		removeAds.gameObject.SetActive(false);
		for(int i=0;i<removeAdsAdjustTransforms.Length;i++){
			removeAdsAdjustTransforms[i].localPosition += removeAdsAdjustOffsets[i];
		}
	}
	
	[ContextMenu("SetButtonPosition")]
	public override void SetButtonPosition(){
		base.SetButtonPosition();
	}
}
