/*
 * Shows a loading overlay, loads a scene and animates a segmented progress bar. The static
 * LoadScene either loads directly or instantiates the Resources prefab, configures it and keeps it
 * alive across the scene change. Update then runs a staged countdown: loadingDelay, then
 * loadingDelayAfterShowAds (which triggers the actual load), then loadingDelayAfter. After that it
 * tracks async progress, or fakes progress over normalLoadingTime when there is no AsyncOperation.
 * On completion the callback fires once, and the overlay destroys itself after
 * loadingDestroyInterval of unscaled time.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	public tk2dSprite loadingBackdrop;
	public PropertyAccessor[] maskers;//所有的进度条
	public Vector2[] maskerLocalPositionLimit;//进度条的范围
	public tk2dTextMesh percentText;	
	
	public float normalLoadingTime = 1.0f;

	public LoadingType loadingType = LoadingType.Async;

	public float loadingProcessPercent = 0;

	public string loadingTargetScene;

	public AsyncOperation loadingAsyncOperation;

	public bool loadingComplete = false;
	public float loadingDestroyInterval = 0.1f;
	public float loadingDelay = 0.5f;
	public bool showInistialAdIntheEndofDelay = true;
	public float loadingDelayAfter = 0.25f;

	public float loadingDelayAfterShowAds = 0.75f;

    public bool reverserDirection = false;//进度条方向是否反向
    public System.Action completeCallBack;

    //第二块

    public Vector3 text3dTargetUpPosition;
    public float text3dPositionTweenTime;
    public float text3dPositionTweenTimeDelay;

    public float text3dScaleTweenTime;
    public float text3dScaleTweenTimeDelay;
    public Vector3 text3dTargetScaleOffset;
    public tk2dSprite text3d;

    public Vector3 textParkingTargetUpPosition;
    public float textParkingPositionTweenTime;
    public float textParkingPositionTweenTimeDelay;

    public float textParkingScaleTweenTime;
    public float textParkingScaleTweenTimeDelay;
    public Vector3 textParkingTargetScaleOffset;
    public tk2dSprite textParking;

    public Vector3 textExtendedTargetUpPosition;
    public float textExtendedPositionTweenTime;
    public float textExtendedPositionTweenTimeDelay;

    public float textExtendedScaleTweenTime;
    public float textExtendedScaleTweenTimeDelay;
    public Vector3 textExtendedTargetScaleOffset;
    public tk2dSprite textExtended;

    public float wheelScaleTweenTimeDelay;
    public float wheelScaleTweenTime;
    public Vector3 wheelTargetScaleOffset;
    public tk2dSprite[] wheel;


    public static void LoadScene(string loadingTargetSceneValue, LoadingType loadingTypeValue = LoadingType.Async, System.Action callback = null, float showLoadingDelay = 0f, bool showInterstialAd = false)
	{
        // TimeManager.scale is reset to 1 before any load starts.
        TimeManager.scale = 1.0f;
		// Only a Normal load without the ad flag skips the overlay entirely; every other
		// combination goes through the prefab.
		if(loadingTypeValue==LoadingType.Normal&&!showInterstialAd)
		{
			Application.LoadLevel(loadingTargetSceneValue);
		}
		else
		{
			// The cast assumes Resources.Load finds a GameObject at this path.
			GameObject loadingGameObject  = (GameObject)Instantiate(Resources.Load("Prefab/Loading"));
			Loading loading = loadingGameObject.GetComponent<Loading>();
            loading.completeCallBack = callback;
			// When this flag is false, LoadTargetScene zeroes both post-delay timers; when true,
			// they stay and Update waits them out.
			loading.showInistialAdIntheEndofDelay = showInterstialAd;
			loading.loadingDelay = showLoadingDelay;
			loading.loadingTargetScene = loadingTargetSceneValue;
			loading.loadingType = loadingTypeValue;
			loading.loadingProcessPercent = 0f;
			loading.loadingComplete = false;

            // The overlay must survive the scene switch so that its Update can keep tracking
            // progress and destroy it afterwards.
            DontDestroyOnLoad(loading.gameObject);
			// With a positive delay, nothing starts here; Update calls LoadTargetScene once
			// loadingDelay reaches zero.
			if(loading.loadingDelay<=0f)
			{
				loading.Load(loadingTargetSceneValue,loadingTypeValue);
			}
			else
			{

			}
		}
	}

	/// <summary>
	/// The parameters are ignored; the load uses the fields that LoadScene set.
	/// </summary>
	public void Load(string loadingTargetSceneValue , LoadingType loadingTypeValue = LoadingType.Async)
	{
		if(loadingDelay>0){
		}
		else
		{
			LoadTargetScene();
		}
	}

	private void LoadTargetScene()
	{
		Debug.Log("LoadTargetScene"+Time.unscaledTime);
		// With the flag set, nothing loads here. Update then counts down loadingDelayAfterShowAds
		// (default 0.75 s) before calling LoadTargetSceneAfterShowAd.
		if(showInistialAdIntheEndofDelay)
		{
		}
		else
		{
			// Zeroing both timers sends Update straight to progress tracking on the next frame.
			loadingDelayAfter = 0f;
			loadingDelayAfterShowAds = 0f;
			LoadTargetSceneAfterShowAd();
		}
	}
	
	private void LoadTargetSceneAfterShowAd()
    {
        Debug.Log("LoadTargetSceneAfterShowAd" + Time.unscaledTime);
        // Normal and Additive loads are synchronous and leave loadingAsyncOperation null, so
        // Update fakes their progress.
        if (loadingType==LoadingType.Normal)
		{
			Application.LoadLevel(loadingTargetScene);
		}
		else if(loadingType==LoadingType.Async)
		{
			loadingAsyncOperation = Application.LoadLevelAsync(loadingTargetScene);
		}
		else if(loadingType==LoadingType.Additive)
		{
			Application.LoadLevelAdditive(loadingTargetScene);
		}
		else if(loadingType==LoadingType.AdditiveAsync)
		{
			loadingAsyncOperation = Application.LoadLevelAdditiveAsync(loadingTargetScene);
		}
	}

    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
		if(loadingComplete)
		{
			// Unscaled time lets the destroy countdown run even when Time.timeScale is 0. The
			// earlier delays use scaled Time.deltaTime and would stall at timeScale 0.
			loadingDestroyInterval -= Time.unscaledDeltaTime;
			if(loadingDestroyInterval<0)
			{
				DestroyLoadingPage();
			}
		}
		else
		{
			// Only one timer counts down per frame, in this order: loadingDelay, then
			// loadingDelayAfterShowAds, then loadingDelayAfter.
			if(loadingDelay>0 || loadingDelayAfter > 0 || loadingDelayAfterShowAds > 0)
			{
				if(loadingDelay>0f)
				{
					loadingDelay -= Time.deltaTime;
					if(loadingDelay<=0f)
					{
						LoadTargetScene();
					}
				}
				else if(loadingDelayAfterShowAds>0)
				{
					loadingDelayAfterShowAds -= Time.deltaTime;
					if(loadingDelayAfterShowAds <= 0f)
					{
						LoadTargetSceneAfterShowAd();
					}
				}
				else if(loadingDelayAfter>0)
				{
					// This stage only waits. When it reaches zero, the next frame enters progress
					// tracking.
					loadingDelayAfter -= Time.deltaTime;
				}
			}
			else
			{
				if(loadingType == LoadingType.Async || loadingType == LoadingType.AdditiveAsync  )
				{
					if( null != loadingAsyncOperation)
					{
						loadingProcessPercent = loadingAsyncOperation.progress;
						if( loadingAsyncOperation.isDone)
						{
							LoadingOperationComplete();
						}
					}
					else
					{
						// Example: with normalLoadingTime 1 at 60 fps, each frame adds about
						// 0.0167, so completion comes after about one second.
						loadingProcessPercent += (1f/normalLoadingTime) * Time.deltaTime;
						if(loadingProcessPercent >= 1f)
						{
							LoadingOperationComplete();
						}
					}
				}
				else
				{
					loadingProcessPercent += (1f/normalLoadingTime) * Time.deltaTime;
					if(loadingProcessPercent >= 1f)
					{
						LoadingOperationComplete();
					}
				}
			
			}
			
			// This runs on every unfinished frame, including during the delays, so the bar shows
			// 0% until progress starts.
			FreshPosition(loadingProcessPercent);
		
		}
	}
	
	public void DestroyLoadingPage()
	{
		Destroy(gameObject);
	}
	
	private void LoadingOperationComplete()
	{
		// Progress is pinned to 1 because completion is reached before FreshPosition runs in the
		// same frame, so that frame draws a full bar.
		loadingProcessPercent = 1f;
		// This guard makes completeCallBack fire at most once.
		if(loadingComplete)
		{
			
		}
		else{
			loadingComplete = true;
            if (null != completeCallBack)
            {
                completeCallBack();
            }
		}
	}
	
	private void FreshPosition(float percentValue)
	{//刷新百分比和进度条
		
		//显示百分比
		if(percentText != null)
        {
			// The value is floored, so 0.996 shows "99%".
			percentText.text = Mathf.FloorToInt(percentValue*100f) + "%";
		}
		
		
		if(reverserDirection)//判断和给进度条方向赋确切值
  		{
			percentValue = 1f-percentValue;
		}
		
		//计算进度 以及显示进度条
		float totalLength = 0f;
		float jindu1 = 0;
		// totalLength is the sum of every segment's span (y - x).
		for (int i = 0; i < maskerLocalPositionLimit.Length ; i++) {
			totalLength += maskerLocalPositionLimit [i].y - maskerLocalPositionLimit [i].x;
		}
		
		jindu1 = totalLength * percentValue;//计算当前进度值
		
		// Segments fill in order. Example: segments (0,100) and (0,50) at 0.8 give a total of 150
		// and progress 120. The first segment goes to 100 and the remaining 20 puts the second at
		// 20. Segments after the break keep their previous position.
		for (int j = 0; j < maskerLocalPositionLimit.Length && j < maskers.Length; j++) {
			if (jindu1 > maskerLocalPositionLimit [j].y - maskerLocalPositionLimit [j].x) {
				maskers [j].XLocalPosition = maskerLocalPositionLimit [j].y;
				jindu1 -= maskerLocalPositionLimit [j].y - maskerLocalPositionLimit [j].x;
			} else {
				maskers [j].XLocalPosition = maskerLocalPositionLimit [j].x + jindu1;
				break;//如果小于当前刻度 则设置好进度条停在此处 并且跳出循环
			}
		}

	}
}
