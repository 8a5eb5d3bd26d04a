/*
 * A swipeable help pager. Pressing movePageButton starts a drag. While the press is held, Update
 * moves pagesParent by the pointer's horizontal world-space movement, works out the nearest page
 * and relights the dots. On release, a short press with a large enough horizontal offset changes
 * the page by one. FreshPage then tweens the pages to x = -pageInterval * currentPage. The fields
 * isTouch, isTweenPages and currentPage are shared across these steps.
 */
using UnityEngine;
using DG.Tweening;

public class HelpControl : MonoBehaviour
{

	public Camera UICamera;
	public tk2dSprite[] dots;
	public int dotsLightSpriteId;
	public int dotsDarkSpriteId;
	public Transform[] helpPages;    //页面
	public Transform pagesParent;    //页面的父物体
	public float pageInterval = 3.5f; //切换页面时，两个页面之间的距离
	public float tweenPageTime = 0f;
	public Ease easeType = Ease.OutBack;
	public int currentPage;

	public Vector3 beginPosition;  //鼠标按下时屏幕坐标对应的世界坐标
	public Vector3 currentPosition; //鼠标当前屏幕坐标对应的世界坐标
	public Vector3 prePosition; //鼠标上一帧的屏幕坐标对应的世界坐标

	public Vector3 pagesParentTargetPosition;    //滑动和点击的时候，页面父物体应该到达的目标位置
	public bool isTouch = false;
	public bool isTweenPages = false; //当前时刻是否混动页面

	public float deltaTime = 0.05f;  //鼠标点击的时间
	public float clickMaxOffset;    //点击小于此坐标偏移时，认定为点击
	public float movePageMaxDeltaTime;  //滑动小于此事件，认定为滑动
	public float movePageMinXOffset;  //滑动小于此坐标偏移时，不认定为滑动

	public int oldCurrentPage;

	public tk2dUIItem b_Goback;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_RemoveAds;
	public tk2dUIItem movePageButton;

	public bool swopMoreGameWithRemoveAds = true;

	public AudioSource bgMusic;

	/// <summary>
	/// DOTween is initialised before FreshPage(true) starts the first page tween.
	/// </summary>
	void Start()
	{
		ZallalinSDKManager.GetInstance().helpControl = this;

		DOTween.Init(true, true, LogBehaviour.ErrorsOnly);

		bgMusic.mute = !GameData.isOnBgm;
		bgMusic.volume = GameData.bgmValue;
		bgMusic.Play();

		FreshPage(true);

		b_Goback.OnClick += GameData.LoadStartSurface;
		b_MoreGame.OnClick += GameData.MoreGames;
		b_RemoveAds.OnClick += GameData.OnRemoveAds;

		movePageButton.OnDownUIItem += BeginMovePage;
		movePageButton.OnReleaseUIItem += EndMovePage;
	}

	/// <summary>
	/// Kills any running page tween so it does not fight the drag; the target starts from the
	/// current position, and deltaTime restarts to time this press.
	/// </summary>
	public void BeginMovePage(tk2dUIItem evt)
	{
		pagesParent.DOKill();
		oldCurrentPage = currentPage;
		pagesParentTargetPosition = pagesParent.position;
		beginPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
		prePosition = beginPosition;
		isTouch = true;
		deltaTime = 0f;
	}

	public void EndMovePage(tk2dUIItem evt)
	{
		isTouch = false;
		// A release counts as a swipe only if the press was short and dragging did not already
		// reach another page; otherwise the page picked while dragging stands, and FreshPage snaps
		// to it.
		if (deltaTime <= movePageMaxDeltaTime && oldCurrentPage == currentPage)
		{
			//--------------------滑动时---------------
			currentPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
			float offsetX = (currentPosition - beginPosition).x;
			if (offsetX > movePageMinXOffset)     //向右滑动
			{
				// A swipe to the right goes back one page; FreshPage clamps, so a swipe right on
				// page 0 stays on page 0.
				currentPage--;
			}
			else if (offsetX < -movePageMinXOffset)       //向左滑动
			{
				currentPage++;
			}
		}
		else
		{
			//------------------按着不动或者拖动时--------
		}
		FreshPage();
	}

	void Update()
	{
		// 按着时
		if (isTouch)
		{
			currentPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
			// Only the x movement since the last frame is applied, so the pages follow the pointer
			// horizontally.
			pagesParentTargetPosition.x += (currentPosition - prePosition).x;
			pagesParent.position = pagesParentTargetPosition;
			prePosition = currentPosition;
			currentPage = GetCurrentPage();
			FreshDots();


			deltaTime += Time.deltaTime;
		}

		if (isTweenPages)
		{
			FreshDots();
		}
	}

	/// <summary>
	/// 获取当前鼠标所属的面数
	/// </summary>
	private int GetCurrentPage()
	{
		if (pagesParent.localPosition.x > 0)
		{
			return 0;
		}
		// Rounds to the nearest page: with pageInterval 3.5 and x = -5.5, 5.5 / 3.5 truncates to
		// 1, and since 1 * 3.5 + 1.75 = 5.25 < 5.5, the result is page 2. Any positive x means
		// page 0.
		int currentPageTemp = (int)(Mathf.Abs(pagesParent.localPosition.x) / pageInterval);
		if (((currentPageTemp * pageInterval) + (pageInterval * 0.5f)) < Mathf.Abs(pagesParent.localPosition.x))
		{
			currentPageTemp++;

		}
		return Mathf.Clamp(currentPageTemp, 0, helpPages.Length - 1);
	}

	/// <summary>
	/// 调整页面位置
	/// </summary>
	/// <param name="withOutTween">If set to <c>true</c> moves without tween time.</param>
	public void FreshPage(bool withOutTween = false)
	{
		currentPage = Mathf.Clamp(currentPage, 0, helpPages.Length - 1);
		if (withOutTween)
		{
			// A zero-length tween places the pages at once and leaves isTweenPages false.
			pagesParent.DOMoveX(-pageInterval * currentPage, 0).SetEase(easeType).OnComplete(EndFreshPage);
		}
		else
		{
			// While this is true, Update refreshes the dots each frame until EndFreshPage clears
			// it on completion.
			isTweenPages = true;
			pagesParent.DOMoveX(-pageInterval * currentPage, tweenPageTime).SetEase(easeType).OnComplete(EndFreshPage);
		}
	}

	public void EndFreshPage()
	{
		isTweenPages = false;
	}

	private void FreshDots()
	{
		// Dot i is lit only when it equals currentPage, so the dots must be in page order.
		for (int i = 0; i < dots.Length; i++)
		{
			if (currentPage != i)
			{
				dots[i].SetSprite(dotsDarkSpriteId);
			}
			else
			{
				dots[i].SetSprite(dotsLightSpriteId);
			}

		}
	}

	public void HideRemoveAdsButton()
	{
		b_RemoveAds.gameObject.SetActive(false);
		// The more-games button takes over the hidden button's world position.
		if (swopMoreGameWithRemoveAds)
		{
			b_MoreGame.transform.position = b_RemoveAds.transform.position;
		}
	}
}
