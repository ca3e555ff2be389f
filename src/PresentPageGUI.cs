/*
 * Controls paging in the present list. The current page, counted from 1, and the last page,
 * derived from the manager's total present count, decide which arrows accept presses and which of
 * the three number icons are lit. The icons form a sliding window of page numbers, kept only in
 * each icon's sprite name, which the number handlers parse back into an int. _manager must be set,
 * and Awake must have run, before setPageGUI, procReceive or any button handler is used.
 */
using UnityEngine;

// プレゼント画面でのページの切り替えを制御する管理クラス
// NGUIを使っている前提で記述
public class PresentPageGUI : MonoBehaviourEx
{
	// ページアイコンスプライト名称
	private const string PAGE_ICON_SPRITE_BASE_NAME = "btn_number_0";
	
	// プレゼント管理クラス
	private PresentSceneManager	manager;
	public PresentSceneManager _manager
	{
		private get
		{
			return manager;
		}
		set
		{
			manager = value;
		}
	} // _manager
	
	
	// ページ切り替えボタン左
	private BoxCollider			buttonPageSwitchLeft;
	/// <summary>
	/// The BoxCollider on this sprite's object, cached in Awake, is what allows or blocks presses
	/// on the arrow.
	/// </summary>
	public	UISprite			spritePageSwitchLeft;
	
	// ページ切り替えボタン右
	private BoxCollider			buttonPageSwitchRight;
	public	UISprite			spritePageSwitchRight;

	// ページアイコン
	public  GameObject[]		objectPageIcon;
	/// <summary>
	/// Filled in Awake with one UISprite per icon object, in the same order; the paging code
	/// indexes icons 0 to 2, so at least three are needed.
	/// </summary>
	private UISprite[]			spritePageIcon;
	
	// 現在表示しているページNo
	private int					showPageNo;
	public	int					_showPageNo
	{
		get
		{
			return showPageNo;
		}
		private set
		{
			showPageNo = value;
		}
	}
	
	// 全体のページ数
	private int					endPageNo;
	public	int					_endPageNo
	{
		get
		{
			return endPageNo;
		}
		private set
		{
			endPageNo = value;
		}
	}

	private Vector3				tempVec3;
	
	// ----------------------------------------------------
	
	// ページアイコンActive時サイズ
	private readonly Vector3 PAGE_ICON_ACTIVE_SCALE	= new Vector3(1.2f, 1.2f, 1.0f);
	
	// ページアイコンInvakid時サイズ
	private readonly Vector3 PAGE_ICON_INVAKID_SCALE = new Vector3(0.9f, 0.9f, 1.0f);
	
	// ページアイコン色(GUI非表示中)
	private readonly Color DISABLE_COLOR	= new Color(0.7f, 0.7f, 0.7f, 1.0f);
	/// <summary>
	/// Dimmed icons use the opaque grey above, while dimmed arrows use this translucent grey.
	/// </summary>
	private readonly Color DISABLE_ALPHA	= new Color(0.7f, 0.7f, 0.7f, 0.4f);

	// ----------------------------------------------------
	
	// 初期化
	private void Awake()
	{
		// Caches the icon sprites and arrow colliders, then rewinds and stops the position tweens
		// on each arrow's parent, before init dims everything.
		spritePageIcon = new UISprite[objectPageIcon.Length];
		for (int i = 0; i < objectPageIcon.Length; i++)
		{
			spritePageIcon[i] = objectPageIcon[i].GetComponent("UISprite") as UISprite;			
		} // for(i)
		
		GameObject tempObj;
		tempObj = spritePageSwitchLeft.transform.gameObject;
		buttonPageSwitchLeft = tempObj.GetComponent("BoxCollider") as BoxCollider;
		
		//======================================
		
		tempObj = spritePageSwitchRight.transform.gameObject;
		buttonPageSwitchRight = tempObj.GetComponent("BoxCollider") as BoxCollider;
		
		//------------------------------------------
		// 矢印押下時の演出をリセット
		
		// 矢印強調演出のTweenPositionオブジェクトを取得
		tempObj = buttonPageSwitchLeft.transform.parent.gameObject;
		TweenPosition tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        tempTween.Reset();
        tempTween.enabled = false;
		
		//-----------------------------------------------------------------
		
		tempObj = buttonPageSwitchRight.transform.parent.gameObject;
		tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        tempTween.Reset();
        tempTween.enabled = false;
		
		//-------------------------------------------
		
		init();
	} // Awake()
	
	//-------------------------
	
	// Use this for initialization
	private void Start()
	{
		// Start runs after Awake, before the first frame; these stay 1 until a redraw or
		// procReceive recomputes the end page.
		_showPageNo = 1;
		_endPageNo = 1;
	} // Start()

	//-------------------------
	
	// Update is called once per frame
	private void Update()
	{
	} // Update()

	//-------------------------
	
	// 初期化に使用する処理を記述
	public void init()
	{
		// ページアイコンスプライトを初期化
		for (int i = 0; i < objectPageIcon.Length; i++)
		{
			// The icons get the base name plus 1, 2 and 3, which undoes any window shifted by
			// setPageGUI.
			spritePageIcon[i].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (i + 1);
			spritePageIcon[i].color = DISABLE_COLOR;
			// Scale is always applied to the icon's parent, not to the icon object itself.
			objectPageIcon[i].transform.parent.transform.localScale = PAGE_ICON_INVAKID_SCALE;	
		} // for(i)
		
		buttonPageSwitchLeft.enabled = false;
		spritePageSwitchLeft.color = DISABLE_ALPHA;
		buttonPageSwitchRight.enabled = false;
		spritePageSwitchRight.color = DISABLE_ALPHA;
	} // init()

	//-------------------------
	
	// 他画面遷移中など、このUIに干渉させたくない時に呼ぶ
	// 見た目のGUI状態を一端消して、タッチを無効にする
	public void offPageGUI()
	{
		// Unlike init, the sprite names are kept, and the arrow tweens are stopped without being
		// rewound.
		for (int i = 0; i < objectPageIcon.Length; i++)
		{
			spritePageIcon[i].color = DISABLE_COLOR;
			objectPageIcon[i].transform.parent.transform.localScale = PAGE_ICON_INVAKID_SCALE;	
		} // for
		
		buttonPageSwitchLeft.enabled = false;
		spritePageSwitchLeft.color = DISABLE_ALPHA;
		buttonPageSwitchRight.enabled = false;
		spritePageSwitchRight.color = DISABLE_ALPHA;
		
		//------------------------------------------
		// 矢印押下時の演出をリセット
		
		// 矢印強調演出のTweenPositionオブジェクトを取得
		GameObject tempObj = buttonPageSwitchLeft.transform.parent.gameObject;
		TweenPosition tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        tempTween.enabled = false;
		
		//-----------------------------------------------------------------
		
		tempObj = buttonPageSwitchRight.transform.parent.gameObject;
		tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;

        tempTween.enabled = false;

	} // offPageGUI()

	//-------------------------

	// プレゼントGUIの描画時に呼ぶ
	//　ページが1ページに軸を置いたGUIを呼び出す
	public void setPageGUI()
	{
		// Each redraw starts from the fully dimmed state, so only the branch below decides what is
		// lit. init also restores the names 1, 2 and 3, which the first-page branch and the short
		// last-page branch rely on.
		init();
		
		// (リアルタイムで 届いて更新が活用された場合、現在表示しているページ数を超える可能性が否めないので
		// 念のために表示処理前にも現在のページ数の値を調整しています)
		setEndPageNo();

		// 1ページ移行
		if (_showPageNo <= 1)
		{
			// /送ったデータが0なら、描画しない
			if (manager._allNumPresent > 0)
			{
				// On the first page, icon 1 is lit and enlarged only if there is at least one
				// present. Icon 2 and the right arrow follow once the count exceeds one page, and
				// icon 3 once it exceeds two pages; if MAX_NUM_RECORD were 5, 11 presents would
				// light all three.
				spritePageIcon[0].color = Color.white;
				objectPageIcon[0].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
				
				// 1ページに収まる
				if (manager._allNumPresent <= PresentSceneManager.MAX_NUM_RECORD)
				{
					
				}
				// 2ページ目が作れる
				else
				{
					spritePageIcon[1].color = Color.white;

					buttonPageSwitchRight.enabled = true;
					spritePageSwitchRight.color = Color.white;
					
					// 3ページ以上
					if (manager._allNumPresent > PresentSceneManager.MAX_NUM_RECORD * 2)
					{
						spritePageIcon[2].color = Color.white;
					}
				}
			}
		}
		// 終端ページ
		else if (_showPageNo >= _endPageNo)
		{
			// With an end page of 2 or less the window stays at 1 and 2 and the second icon is
			// enlarged. Otherwise it shifts to the last three pages, so end page 6 shows 4, 5 and
			// 6 with 6 enlarged.
			if (_endPageNo <= 2)
			{
				spritePageIcon[0].color = Color.white;
				spritePageIcon[1].color = Color.white;
				objectPageIcon[1].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
			}
			else
			{
				spritePageIcon[0].color = Color.white;
				spritePageIcon[1].color = Color.white;
				spritePageIcon[2].color = Color.white;
				spritePageIcon[0].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_endPageNo - 2);
				spritePageIcon[1].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_endPageNo - 1);
				spritePageIcon[2].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_endPageNo);
				objectPageIcon[2].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
			}
				
			buttonPageSwitchLeft.enabled = true;
			spritePageSwitchLeft.color = Color.white;
		}
		// 最大3個。残りは裏で回している
		else
		{
			spritePageIcon[0].color = Color.white;
			spritePageIcon[1].color = Color.white;
			spritePageIcon[2].color = Color.white;
			// A middle page is centered: page 4 shows 3, 4 and 5 with 4 enlarged, and both arrows
			// are enabled.
			spritePageIcon[0].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_showPageNo - 1);
			spritePageIcon[2].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_showPageNo + 1);
			spritePageIcon[1].spriteName = PAGE_ICON_SPRITE_BASE_NAME + (_showPageNo);
			objectPageIcon[1].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
					
			buttonPageSwitchLeft.enabled = true;
			spritePageSwitchLeft.color = Color.white;
			buttonPageSwitchRight.enabled = true;
			spritePageSwitchRight.color = Color.white;
		}
		
		//------------------------------------------
		// 矢印押下時の演出をリセット
		
		// 矢印強調演出のTweenPositionオブジェクトを取得
		GameObject tempObj = buttonPageSwitchLeft.transform.parent.gameObject;
		TweenPosition tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        // Each arrow tween is rewound, then runs only while its arrow accepts presses, so a
        // disabled arrow stays still.
        tempTween.Reset();
		
		// ボタンを押すことができる場合は有効化しておく
		if (buttonPageSwitchLeft.enabled) tempTween.enabled = true;
		else 							  tempTween.enabled = false;
		
		//-----------------------------------------------------------------
		
		tempObj = buttonPageSwitchRight.transform.parent.gameObject;
		tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        tempTween.Reset();
		
		// ボタンを押すことができる場合は有効化しておく
		if (buttonPageSwitchRight.enabled) tempTween.enabled = true;
		else 							   tempTween.enabled = false;
		
	} // setPageGUI()

	//-------------------------

	// 追加でデータを受信した後に、実行するとよいこと
	public void procReceive()
	{
		// The page count is the total divided by MAX_NUM_RECORD, rounded up and capped at
		// MAX_NUM_PAGE. If MAX_NUM_RECORD were 5, 10 presents would give 2 pages and 11 would give
		// 3.
		setEndPageNo();
		
		// The lower bound is applied last, so with no presents the end page becomes 0 and the
		// current page still ends at 1.
		if (_showPageNo > _endPageNo) _showPageNo = _endPageNo;
		if (_showPageNo < 1) _showPageNo = 1;
		
	} // procReceive()

	//-------------------------

	// 終端ページNoのセッティング
	private void setEndPageNo()
	{
		// 現在の合計で終了ページ数を導く
		_endPageNo = manager._allNumPresent / PresentSceneManager.MAX_NUM_RECORD + ((manager._allNumPresent % PresentSceneManager.MAX_NUM_RECORD == 0)? 0 : 1);
        // 10*9つを手にしても10ページ表記にはならない。9ページで終了。
		if(_endPageNo > PresentSceneManager.MAX_NUM_PAGE) _endPageNo = PresentSceneManager.MAX_NUM_PAGE;
	} // setEndPageNo()

	//-------------------------
	
	//--------------
	
	//「左矢印」ページ切り替えを押下
	private void onPageSwitchLeftButton()
	{
		// The sound plays on every press, even on page 1 where nothing changes. The manager is
		// notified only after _showPageNo and the icons are updated.
		GameCtrl.Instance.playSe(SOUND.SE_OK);
		
		if (_showPageNo > 1)
		{
			_showPageNo--;
			setPageGUI();
			
			manager.onSwitchPage();
		}

	} // onPageSwitchLeftButton()
	
	// 「右矢印」ページ切り替えを押下
	private void onPageSwitchRightButton()
	{
		// The end page is recomputed first, so presents received since the last redraw can extend
		// the range.
		setEndPageNo();
		GameCtrl.Instance.playSe(SOUND.SE_OK);
		
		if (_showPageNo < _endPageNo)
		{
			_showPageNo++;
			setPageGUI();
			
			manager.onSwitchPage();
		}
	} // onPageSwitchRightButton()
	
	//--------------
	
	// 「左ページNoアイコン」を押下
	private void onPageNumberLeftButton()
	{
		// The page number is read back by deleting the base name from the sprite name, so the base
		// name plus 3 parses to 3. This depends on the names written by init or setPageGUI.
		int pageNo = int.Parse(spritePageIcon[0].spriteName.Replace(PAGE_ICON_SPRITE_BASE_NAME, string.Empty));
		
		// 終端ページ以上のページを開こうとした時はしない
		if (_showPageNo != pageNo && pageNo <= _endPageNo)
		{
			objectPageIcon[0].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
			objectPageIcon[1].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			objectPageIcon[2].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			
			_showPageNo = pageNo;
				
			manager.onSwitchPage();
			
			// Only the scales and arrows change here; the three-number window is not re-centered
			// until the next setPageGUI.
			changeArrowState();
		}
	}// onPageNumberLeftButton()
	
	// 「中ページNoアイコン」を押下
	private void onPageNumberCenterButton()
	{
		int pageNo = int.Parse(spritePageIcon[1].spriteName.Replace(PAGE_ICON_SPRITE_BASE_NAME, string.Empty));
		
		// 終端ページ以上のページを開こうとした時はしない
		if (_showPageNo != pageNo && pageNo <= _endPageNo)
		{
			objectPageIcon[0].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			objectPageIcon[1].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
			objectPageIcon[2].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			
			_showPageNo = pageNo;
			
			manager.onSwitchPage();
			
			changeArrowState();
		}
	}// onPageNumberCenterButton()
	
	// 「右ページNoアイコン」を押下
	private void onPageNumberRightButton()
	{
		int pageNo = int.Parse(spritePageIcon[2].spriteName.Replace(PAGE_ICON_SPRITE_BASE_NAME, string.Empty));
		
		// 終端ページ以上のページを開こうとした時はしない
		if (_showPageNo != pageNo && pageNo <= _endPageNo)
		{
			objectPageIcon[0].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			objectPageIcon[1].transform.parent.localScale = PAGE_ICON_INVAKID_SCALE;
			objectPageIcon[2].transform.parent.localScale = PAGE_ICON_ACTIVE_SCALE;
			
			_showPageNo = pageNo;
			
			manager.onSwitchPage();
			
			changeArrowState();
		}
	}// onPageNumberRightButton()
	
	//--------------
	
	// 動き変更だけ
	private void changeArrowState()
	{
		// Mirrors the arrow part of setPageGUI without touching the icons. Both arrows are first
		// disabled; the first page then gets the right arrow, the last page the left one, and any
		// page in between gets both.
		buttonPageSwitchLeft.enabled = false;
		spritePageSwitchLeft.color = DISABLE_ALPHA;			
		buttonPageSwitchRight.enabled = false;
		spritePageSwitchRight.color = DISABLE_ALPHA;
			
		if (_showPageNo <= 1)
		{
			buttonPageSwitchRight.enabled = true;
			spritePageSwitchRight.color = Color.white;
		}
		else if (_showPageNo >= _endPageNo)
		{
			buttonPageSwitchLeft.enabled = true;
			spritePageSwitchLeft.color = Color.white;
		}
		else
		{
			buttonPageSwitchLeft.enabled = true;
			spritePageSwitchLeft.color = Color.white;
			buttonPageSwitchRight.enabled = true;
			spritePageSwitchRight.color = Color.white;
		}
		
		GameObject tempObj = buttonPageSwitchLeft.transform.parent.gameObject;
		TweenPosition tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        // As in setPageGUI, each tween is rewound and keeps running only on an enabled arrow.
        tempTween.Reset();
		
		// ボタンを押すことができる場合は有効化しておく
		if (buttonPageSwitchLeft.enabled) tempTween.enabled = true;
		else 							  tempTween.enabled = false;
			
		//-----------------------------------------------------------------
		
		tempObj = buttonPageSwitchRight.transform.parent.gameObject;
		tempTween = tempObj.GetComponent("TweenPosition") as TweenPosition;
		
        tempTween.Reset();
		
		// ボタンを押すことができる場合は有効化しておく
		if (buttonPageSwitchRight.enabled) tempTween.enabled = true;
		else 							   tempTween.enabled = false;
		
	} // changeArrowState()
	
	//------------------------
	
} // PresentPageGUI()
