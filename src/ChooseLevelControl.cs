/*
 * Runs the level-select screen: pages of level buttons sit side by side, pageInterval apart, under
 * pagesParent. A press on any level button or the large move button starts a drag that moves the
 * parent with the pointer, with the dots tracking the nearest page. On release, a quick short drag
 * flips one page and anything else snaps to the nearest page, both through a DOTween move.
 * CreateLevelButtons rebuilds the buttons, and SetLevelsPosition numbers them and lays them out in
 * a grid per page.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// 选关界面的控制器
/// </summary>
public class ChooseLevelControl : MonoBehaviour
{
	#region level
	/// <summary>
	/// Page spacing in world units, used both for laying out pages and for snapping.
	/// </summary>
	public	float		pageInterval = 3.5f;
	public	int			elementHorzontalCount = 5;
	public	int			elementVerticalCount = 2;
	/// <summary>
	/// Sets how many buttons CreateLevelButtons makes per page, while SetLevelsPosition pages them
	/// by horizontal × vertical count.
	/// </summary>
	public	int			elementPageCount = 10;
	public	Vector3		initPosition;
	public	float		elementXOffset;
	public	float		elementYOffset;
	
	public	List<LevelButtonControl> levels = new List<LevelButtonControl>();

	public	List<GameObject> levelPrefabs;

	public	tk2dSprite[] dots;	// 小方块
	public	int dotsLightSpriteId;	// 亮方块ID
	public	int dotsDarkSpriteId;	// 暗方块ID
	public	Transform[] pages;
	public	Transform pagesParent;
	public	float tweenPageTime;
	public	Ease easeType = Ease.OutBack;
	public	int currentPage;
	public	Vector3 beginPosition;
	public	Vector3 currentPosition;
	public	Vector3 prePosition;
	public	Vector3 pagesParentTargetPosition;
	public 	bool isTouch;
	public	bool isTweenPages;	// 翻页中...
	public	float clickMaxOffset;
	/// <summary>
	/// Accumulates drag duration; BeginMovePage resets it to zero.
	/// </summary>
	public	float deltaTime = 0.05f;
	
	public	float movePageMaxDeltaTime;
	
	public	float movePageMinXOffset;
	
	public	int oldCurrentPage;
	#endregion
	#region BottomButton
	public	tk2dUIItem b_Goback;
	public	tk2dUIItem b_MoreGame;
	public	tk2dUIItem b_RemoveAds;
	public	bool swopMoreGameWithRemoveAds = true;	// 当是否显示去广告按钮变化的时候，是否就行moregame去广告的按钮切换
	public	tk2dUIItem movePageButton;	// 做一个大块按钮，用来切换界面
	#endregion
	public	AudioSource bgMusic;
	public	Camera UICamera;
	void Start ()
	{
		ZallalinSDKManager.GetInstance ().chooseLevelControl = this;
		
		// Must run before FreshPage creates the first tween.
		DOTween.Init(true, true, LogBehaviour.ErrorsOnly);

		bgMusic.mute = !GameData.isOnBgm;
		bgMusic.volume = GameData.bgmValue;
		bgMusic.Play ();
			
		// Zero-duration move, so the screen opens already on currentPage.
		FreshPage (true);

		b_Goback.OnClick += GameData.LoadStartSurface;
		b_MoreGame.OnClick += GameData.MoreGames;
		b_RemoveAds.OnClick += GameData.OnRemoveAds;
		for (int i = 0;i < levels.Count;i ++)
		{
			// Each level button also starts and ends drags, so swiping across buttons turns pages.
			levels[i].button.OnClickUIItem += OnLevelButtonClick;
			levels[i].button.OnDownUIItem += BeginMovePage;
			levels[i].button.OnReleaseUIItem += EndMovePage;
		}

		GameData.totalLevel = levels.Count;

		movePageButton.OnDownUIItem += BeginMovePage;
		movePageButton.OnReleaseUIItem += EndMovePage;
	}

	// 开始滑动界面
	public void BeginMovePage(tk2dUIItem evt)
	{
		// Stops any running page tween so the drag starts from the parent's current position.
		DOTween.Kill (pagesParent);
		oldCurrentPage = currentPage;
		pagesParentTargetPosition = pagesParent.position;
		//设置初始坐标位置，
		beginPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
		prePosition = beginPosition;
		isTouch = true;
		deltaTime = 0.0f;
	}

	// 结束滑动界面
	public void EndMovePage(tk2dUIItem evt)
	{
		isTouch = false;

		// 当时间不超过movePageMaxDeltaTime，以及翻页前和翻页后相同，才有用
		if (deltaTime <= movePageMaxDeltaTime && oldCurrentPage == currentPage) {

			currentPosition = UICamera.ScreenToWorldPoint (Input.mousePosition);

			float xOffset = (currentPosition - beginPosition).x;

			// A drag to the right goes to the previous page; FreshPage clamps the result, so
			// flicks past either end stay put.
			if (xOffset > movePageMinXOffset) {
				currentPage --;
			}
			else if (xOffset < -movePageMinXOffset) {
				currentPage ++;
			}

		}

		FreshPage (false);
	}

	void Update ()
	{
		// 手滑动界面
		if (isTouch) {
			//获取鼠标当前坐标位置
			currentPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
			//获取当前位置与上一个位置（首次为触碰位置）坐标的偏移差，偏移差
			pagesParentTargetPosition.x += (currentPosition - prePosition).x;

			// Only x follows the pointer, computed from per-frame deltas.
			pagesParent.position = pagesParentTargetPosition;
			prePosition = currentPosition;
			//设置亮的界面
			currentPage = GetCurrentPage ();
			FreshDots();

			deltaTime += Time.deltaTime;
		}
		
		// 翻页动画中...
		if (isTweenPages) {
			// During the tween, currentPage already holds the destination, so the dots show it.
			FreshDots();
		}
	}

	/// <summary>
	/// 取得当前的界面索引
	/// </summary>
	/// <returns></returns>
	private int GetCurrentPage()
	{
		if (pagesParent.localPosition.x > 0) {
			return 0;
		}

		// Rounds to the nearest page. With pageInterval 3.5 and x −5.5, 5.5 / 3.5 gives 1, and
		// since 1 × 3.5 + 1.75 = 5.25 is less than 5.5, the result is 2.
		int index = (int)(Mathf.Abs (pagesParent.localPosition.x) / pageInterval);

		if ((index * pageInterval + pageInterval * 0.5f) < Mathf.Abs (pagesParent.localPosition.x)) {
			index ++;
		}

		return Mathf.Clamp (index, 0, pages.Length - 1);
	}

	/// <summary>
	/// 刷新界面位置
	/// </summary>
	public void FreshPage(bool withOutTween = false)
	{
		currentPage = Mathf.Clamp (currentPage, 0, pages.Length - 1);
		if (withOutTween) {
			// Page k sits at x = −pageInterval × k; page 2 at 3.5 is −7.
			pagesParent.DOMoveX(- pageInterval * currentPage, 0).SetEase(easeType).OnComplete(EndFreshPage);
		} else {
			// Update keeps refreshing the dots until EndFreshPage clears this.
			isTweenPages = true;
			pagesParent.DOMoveX(- pageInterval * currentPage, tweenPageTime).SetEase(easeType).OnComplete(EndFreshPage);
		}
	}
	
	public void EndFreshPage()
	{
		isTweenPages = false;
	}

	// 刷新方块
	private void FreshDots()
	{
		for (int i = 0;i < dots.Length;i ++)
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

	// 单击每一个小关卡界面
	private void OnLevelButtonClick(tk2dUIItem evt)
	{
		int levelIndex = GetLevelButtonIndex (evt);
		// Unknown buttons (−1) and locked levels are ignored.
		if (levelIndex != -1 && !levels[levelIndex].lockFlag) {
			GameData.currentLevel = levels[levelIndex].level;
			GameData.LoadLevel();
		}
	}

	/// <summary>
	/// 取得关卡按钮的索引
	/// </summary>
	public int GetLevelButtonIndex(tk2dUIItem evt)
	{
		for (int i = 0;i < levels.Count;i ++)
		{
			if (evt == levels[i].button) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Creates the level buttons.
	/// </summary>
	public void CreateLevelButtons()
	{
		ClearLevels ();
		
		for (int i = 0;i < elementPageCount * pages.Length;i ++)
		{
			// The prefab index is (i+1)/10 clamped: i 0–8 use prefab 0, i 9–18 use prefab 1, and i
			// 19–28 use prefab 2.
			levels.Add(((GameObject)Instantiate (levelPrefabs[Mathf.Clamp ((i+1)/10 , 0, levelPrefabs.Count - 1)])).GetComponent<LevelButtonControl>());
		}

		SetLevelsPosition ();
	}

	/// <summary>
	/// Clears the levels.
	/// </summary>
	[ContextMenu("ClearLevels")]
	public void ClearLevels()
	{
		for (int i = 0;i < levels.Count;i ++)
		{
			Destroy (levels[i].gameObject);
		}
		levels.Clear ();
	}

	/// <summary>
	/// Sets the levels position.
	/// </summary>
	public void SetLevelsPosition()
	{
		Vector3 pos = Vector3.zero;
		int page = 0;
		int item = 0;
		for (int i = 0;i < levels.Count;i ++)
		{
			// Levels are numbered from 1 in list order.
			levels[i].level = i + 1;
			levels[i].name = "Level"+(i+1);
			// With a 5×2 grid, i 17 lands on page 1 at item 7, which is column 2, row 1.
			page = (i) / (elementHorzontalCount * elementVerticalCount);
			item = (i) % (elementHorzontalCount * elementVerticalCount);
			//页面坐标移动位置， 有多少页面 标号， 在X轴移动pageInterval
			pages[page].localPosition = Vector3.right * page * pageInterval;
			//设置碰撞对象的层级关系（往父节点移动）
			levels[i].transform.parent = pages[page];
			pos = initPosition;
			pos.x += elementXOffset * (item % elementHorzontalCount);
			pos.y += elementYOffset * (item / elementHorzontalCount);
			//设置本地偏移
			levels[i].transform.localPosition = pos;
			levels[i].SetLevelNumText();
		}
	}

	/// <summary>
	/// 设置去广告按钮使能
	/// </summary>
	public void HideRemoveAdsButton()
	{
		b_RemoveAds.gameObject.SetActive (false);
		if (swopMoreGameWithRemoveAds) {
			// MoreGame takes the hidden button's place.
			b_MoreGame.transform.position = b_RemoveAds.transform.position;
		}
	}
}
