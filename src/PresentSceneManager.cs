/*
 * Drives the present list screen through a phase machine in Update. NONE waits for a scene change
 * to end, INIT sends the save data as JSON to PresentManager, CONNECT waits for the reply and
 * fills the page, MAIN idles until a record button or the get-all button starts a receive request,
 * and RECEIVE applies the reply to the records and to presentList. A pool of MAX_NUM_RECORD record
 * objects is made in start() and refilled by listUp() for the page that PresentPageGUI reports.
 * init() must run before start(), since it allocates the arrays that start() fills; on resume
 * init() calls start() itself. closeReceiveDialog shrinks and hides the receive dialog, and leaves
 * the scene after a get-all.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class PresentSceneManager : BaseSceneManager {
	// Consts.
	public const int MAX_NUM_RECORD = 10;
	public const int MAX_NUM_PAGE   = 9;
	
	// Inspector.	
	public GameObject receiveDialog;
	public GameObject playerState;
	public Transform  presentRecordParent;
	public GameObject presentRecord;
	public UIButton   presentGetAllButton;

	// Private.
	private GameObject[]    objectPresentRecordList = null;
	private PresentRecord[] scriptPresentRecordList = null;
	private UIDraggablePanel draggablePanel = null;
	private PresentManager networkPresentManager  = null;
	private PresentPageGUI pageOperationGUI = null;

	// Private.	
	private List<PresentData>    presentList   = null; // 元データ.	
	private List<PresentMessage> messageList   = null;
	
	
	/// <summary>
	/// Total present count; listUp uses it to size the last page. It is taken from
	/// ctrl._numPresents and set to 0 after a get-all.
	/// </summary>
	private int allNumPresent;
	public int _allNumPresent
	{
		get { return this.allNumPresent; }
		private set { this.allNumPresent = value; }
	}
	
	/// <summary>
	/// Count of presents not yet received; it decides whether the get-all button is shown.
	/// </summary>
	private int currentNumPresent;
	public  int _currentNumPresent
	{
		get { return this.currentNumPresent; }
		private set { this.currentNumPresent = value; }
	}
	
	/// <summary>
	/// Set by onPresentGetAllButton. It selects the get-all branch in RECEIVE and makes
	/// closeReceiveDialog change scene.
	/// </summary>
	private bool isAllPresentReceive = false;
	/// <summary>
	/// Record whose button started a single receive; the RECEIVE phase marks only this record.
	/// </summary>
	private PresentRecord currentPresentRecord = null;
	
	/// <summary>
	/// Clip range saved once in init and restored by listUp on every page change.
	/// </summary>
	private Vector4 draggablePanelclipRange = Vector4.zero;
	
	// Temporary.
	private Vector3 tempVec3 = Vector3.zero;
	
	// デバッグ用.
	private int debugAddCoin    = 0;
	private int debugAddCrystal = 0;
	
	// Method.
	private void Awake()
	{
		// 他所でも呼び出されている可能性があるので入れています.
		this.onAwake();
		
		// init only allocates and finds components; the records themselves are made later in
		// Start, after createCacheScene.
		this.init(false);
	}
	
	private void Start()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		
		// シーンを生成.
		ctrl.createCacheScene(GameCtrl.SCENE.PRESENT, this.gameObject, false);
		
		this.start();
	}
	
	private void OnDestroy()
	{
		// ダイアログ生成分を破棄.
		for(int i=0; i<PresentSceneManager.MAX_NUM_RECORD; ++i) {
			// Expects the arrays to be filled by start; each pooled record is destroyed.
			Object.Destroy(this.objectPresentRecordList[i]);
		}
	}
	
	protected override void Update()
	{
		base.Update();

		GameCtrl ctrl = GameCtrl.Instance;

		// シーン処理.
		PHASE eNowPhase = (PHASE)this.m_CurrentPhase;
		switch(eNowPhase) {
		case PHASE.NONE:
				// 通信失敗時のダイアログなどが表示されている間.
				if(!ctrl.isSceneChanging()) {
					// Waits until any scene change has finished before the first request is sent.
					this.changePhase(PHASE.INIT);
				}
				break;
		case PHASE.INIT:
				{
					string strJson = Json.Serialize(ctrl.m_GameSaveData.getGameDataDic());
					// Passes null for the id list, where the receive calls pass the ids to
					// receive, so this request only refreshes the list.
					this.networkPresentManager.startUpdatePresent(ctrl.m_GameSaveData.getGameData(), strJson, null);
					this.changePhase(PHASE.CONNECT);
				}
				break;
		case PHASE.CONNECT:
				// Polled each frame; the phase stays CONNECT until isUpdatePresentSuccess returns
				// true.
				if(this.networkPresentManager.isUpdatePresentSuccess()) {
					// 取得したばかりの最新のプレゼントリストを取得.
					this.presentList = this.networkPresentManager.getPresentList();
					
					// 自分が受け取ってないプレゼントの数(元数).
					this._currentNumPresent = ctrl._numPresents;
					
					// プレゼントの総数(元数).
					this._allNumPresent     = ctrl._numPresents; // 全取得前は同じ.
					
					// プレゼントを受け取ったか否かの情報もセットしています.
					this.pageOperationGUI.setPageGUI();
					// setPageGUI runs first because listUp reads _showPageNo and _endPageNo from
					// it.
					this.listUp();
					
					// 受け取るプレゼントがあれば「すべてうけとる」ボタンを表示.
					if(this._currentNumPresent > 0) {
						this.presentGetAllButton.gameObject.SetActive(true);
					}
					
					// モード変更.
					this.changePhase(PHASE.MAIN);
				}
				break;
		case PHASE.RECEIVE:
				if(this.networkPresentManager.isUpdatePresentSuccess()) {
					this.receiveDialog.transform.parent.gameObject.SetActive(true);
					
					// プレゼントを受け取ったので、NEW状態を解除.
					ctrl._isNewPresents = false;

					// プレイヤー情報を表示.
					this.setPlayerInfo();
					
					// A get-all clears every count, every record and every list entry, so nothing
					// is shown afterwards.
					if(this.isAllPresentReceive) {
						// 「プレゼントを受け取る」ではなく、「すべて受け取る」が押されたケース.

						// プレゼントがなくなったので、０に.
						this._currentNumPresent = 0;
						this._allNumPresent     = 0;
						
						// 受け取り済みに.
						for(int i=0; i<PresentSceneManager.MAX_NUM_RECORD; ++i) {
							// Covers all MAX_NUM_RECORD slots, hidden ones included.
							this.scriptPresentRecordList[i].receive();
						}

						// Local entries are marked too, so any later listUp shows them as
						// received.
						for(int i=0; i<this.presentList.Count; ++i) {
							PresentData data = this.presentList[i];
							if(!data.IsReceive) {
								data.IsReceive = true;
							}
						}

						// ページ送り非表示.
						this.pageOperationGUI.offPageGUI();
					}
					else {
						// 自分が受け取ってないプレゼントの数を-1.
						this._currentNumPresent--;
						
						// 受け取り済みに.
						this.currentPresentRecord.receive();
						
						// リストの中の該当するプレゼントを、受け取り済みに更新.
						foreach(PresentData data in this.presentList) {
							// The list entry with the record's id is marked.
							if(this.currentPresentRecord._id == data.Id) {
								data.IsReceive = true;
								break;
							}
						}
					}
					
					// プレゼントが全部なくなったら、「すべて受け取る」ボタンを非表示.
					if(this._currentNumPresent > 0) {
						// For example, a single receive with one present left brings the count to
						// 0 and hides the button.
						this.presentGetAllButton.gameObject.SetActive(true);
					}
					else {
						this.presentGetAllButton.gameObject.SetActive(false);
					}
					
					// モード変更.
					this.changePhase(PHASE.MAIN);
				}
				break;
		case PHASE.MAIN:
				break;
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus = falseの時 : 再起動した時.
		// pauseStatus = trueの時  : アプリを一時停止する時.
		if(pauseStatus) {
		}
		else {
			// Only from MAIN, so a request that is still running is not started again.
			if(this.m_CurrentPhase == (int)PHASE.MAIN) {
				// 更新日が違うかもしれないので
				// 新しく通信やり直し
				this.changePhase(PHASE.INIT);
			}
		}	
	}
	
	public override void onSuspend()
	{
		base.onSuspend();

		// onResume makes the records again, so this visit's ones go now.
		this.OnDestroy();
	}
	
	public override void onResume()
	{
		base.onResume();

		// init(true) allocates new arrays and calls start, which builds a new set of records.
		this.init(true);
	}
	
	private void init(bool in_isResume)
	{
		// フェーズ.
		this.changePhase(PHASE.NONE);
		
		// レコードリスト初期化.
		this.objectPresentRecordList = new GameObject[PresentSceneManager.MAX_NUM_RECORD];
		this.scriptPresentRecordList = new PresentRecord[PresentSceneManager.MAX_NUM_RECORD];
		
		// 「すべて受け取る」ボタンを非表示.
		this.presentGetAllButton.gameObject.SetActive(false);

		// ドラッグパネルの実体を取得.
		GameObject parentObj = this.presentRecordParent.gameObject;
		this.draggablePanel  = parentObj.GetComponent<UIDraggablePanel>();
		
		this.networkPresentManager  = this.GetComponent<PresentManager>();
		this.pageOperationGUI       = this.GetComponent<PresentPageGUI>();
		// Gives PresentPageGUI a reference back to this manager.
		this.pageOperationGUI._manager = this;

		// クリップレンジ保存.
		UIPanel panel = this.draggablePanel.gameObject.GetComponent<UIPanel>();
		// The clip range is read here, before any scrolling, so listUp can restore it.
		this.draggablePanelclipRange = panel.clipRange;
		
		this.debugAddCoin    = 0;
		this.debugAddCrystal = 0;
		
		this.isAllPresentReceive = false;
		
		// リジューム時のみ.
		if(in_isResume) {
			// On resume Unity does not call Start again, so the records are built here.
			this.start();
		}
	}
	
	private void start()
	{
		// レコードを作成して格納しておく.
		for(int i=0; i<PresentSceneManager.MAX_NUM_RECORD; ++i) {
			// Each record is created hidden; listUp later activates it and passes
			// presentRecordParent to setInfo.
			this.objectPresentRecordList[i] = Instantiate(this.presentRecord) as GameObject;
			
			// プレゼント受け取り位準情報格納.
			this.scriptPresentRecordList[i] = this.objectPresentRecordList[i].GetComponent<PresentRecord>();
			this.scriptPresentRecordList[i]._manager = this;
			
			// 一時的に非表示にしておく.
			this.objectPresentRecordList[i].SetActive(false);
		}
		
		// プレイヤー情報.
		this.setPlayerInfo();
	}
	
	private void setPlayerInfo()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		GameObject obj;
		int val;
		
		// 所持ゴールド.
		int maxGold = ctrl.getNumDefine(GAME_DEFINE.GOLD_MAX);
		// Looks up playerState/Coin/Num; Crystal below uses the same path shape.
		obj = this.playerState.transform.FindChild("Coin").gameObject;
		obj = obj.transform.FindChild("Num").gameObject;
		val = ctrl.m_GameSaveData.getGold(GameSaveData.MONEY_TYPE.ALL, false);
		// Only the shown value is capped at GOLD_MAX; the saved gold stays as it is.
		if(val > maxGold) {
			val = maxGold;
		}
		obj.GetComponent<UILabel>().text = val.ToString();
		
		// 所持クリスタル.
		int maxCrystal = ctrl.getNumDefine(GAME_DEFINE.CRYSTAL_MAX);
		obj = this.playerState.transform.FindChild("Crystal").gameObject;
		obj = obj.transform.FindChild("Num").gameObject;
		val = ctrl.m_GameSaveData.getCrystal(GameSaveData.MONEY_TYPE.ALL);
		if(val > maxCrystal) {
			val = maxCrystal;
		}
		obj.GetComponent<UILabel>().text = val.ToString();
	}

	public void listUp()
	{	
		// With no presents or no list, the else branch hides and detaches every record.
		if(this._allNumPresent > 0 && this.presentList != null) {
			// リストアップ.
			int endRecordNo;
			int pageNo = this.pageOperationGUI._showPageNo;
			// Number of records on this page. For example, 23 presents give 3 pages: pages 1 and 2
			// show 10 each and page 3 shows 23 % 10 = 3; with 30 presents the remainder is 0, so
			// the last page shows 10.
			if(this.pageOperationGUI._endPageNo <= 1) {
				// ページが1つ：全件
				endRecordNo = this._allNumPresent;
			}
			else {
				if(pageNo < this.pageOperationGUI._endPageNo) {
					// 途中のページ：10件
					endRecordNo = PresentSceneManager.MAX_NUM_RECORD;
				}
				else {
					// 最終ページ：余り
					int remain = this._allNumPresent % PresentSceneManager.MAX_NUM_RECORD;
					endRecordNo = (remain == 0) ? PresentSceneManager.MAX_NUM_RECORD : remain; 
				}
			}
			
			// 情報を設定しておく.
			for(int i=0; i<endRecordNo; ++i) {
				// indexの計算とそれに基づく、プレゼント情報の取得
				int index = (((pageNo - 1) * PresentSceneManager.MAX_NUM_RECORD) + i);
				PresentData data = this.presentList[index];
				
				this.objectPresentRecordList[i].SetActive(true);
				this.scriptPresentRecordList[i]._index = index;
				
				// 金か石か.
				if(data.Type == (int)PresentRecord.PresentType.COIN) {
					this.scriptPresentRecordList[i]._presentType = PresentRecord.PresentType.COIN;
				}
				else if(data.Type == (int)PresentRecord.PresentType.CRYSTAL) {
					this.scriptPresentRecordList[i]._presentType = PresentRecord.PresentType.CRYSTAL;
				}
				
				// メッセージ.
				string message = this.networkPresentManager.getMessage(data.MessageIndex);
				this.scriptPresentRecordList[i]._id = data.Id;
				this.scriptPresentRecordList[i]._isReceive = data.IsReceive;
				this.scriptPresentRecordList[i]._num       = data.Value;
				this.scriptPresentRecordList[i]._timeLimit = data.TimeLimit;
				this.scriptPresentRecordList[i]._message   = message;
				this.scriptPresentRecordList[i]._receivedDate = data.Date;

				// レコードの中身を変更して、位置などをセット.
				this.scriptPresentRecordList[i].setInfo(this.presentRecordParent, pageNo);
			}
			
			// 残りを、非表示.
			for(int i=endRecordNo; i<PresentSceneManager.MAX_NUM_RECORD; ++i) {
				this.objectPresentRecordList[i].SetActive(false);
				
				// 親子関係を消しておく.
				this.objectPresentRecordList[i].transform.parent = null;
			}
			
			// ドラッグパネル表示・非表示.
			if(endRecordNo < 3) {
				this.draggablePanel.enabled = false;
			}
			else {
				this.draggablePanel.enabled = true;
			}
			
			// ドラッグした時の名残を残さない.
			// いくら位置を戻しても、SpringPanelの中で、保存したスコープから
			// 起動前位置に戻そうとしてしまうので、止めておく.
			GameObject powner = this.draggablePanel.gameObject;
			SpringPanel spring = powner.GetComponent<SpringPanel>();
			if(spring != null) {
				spring.enabled = false;
			}

			// クリップレンジ復元.
			UIPanel panel = powner.GetComponent<UIPanel>();
			// Restores the clip range saved in init, undoing any scroll offset left by dragging.
			panel.clipRange = this.draggablePanelclipRange;
			
			// ページめくった時に前のスクロールが継続してしまうので、
			// スクロール0に戻す処理.
			this.tempVec3 = this.draggablePanel.transform.localPosition;
			// Only y is reset, so the new page starts at the top.
			this.tempVec3.y = 0;
			this.draggablePanel.transform.localPosition = this.tempVec3;
		}
		else {
			// 非表示にしておく.
			for(int i=0; i<PresentSceneManager.MAX_NUM_RECORD; ++i) {
				this.objectPresentRecordList[i].SetActive(false);
				this.objectPresentRecordList[i].transform.parent = null;
			}
		}
	}
	
	private void onBackButton()
	{
		this.procBack();
	}
	
	private System.Collections.IEnumerator closeReceiveDialog()
	{

		// Shrinks all axes by 0.2 each frame; from scale 1 the dialog is gone after about five
		// frames.
		do {
			// 縮小しダイアログを消す.
			this.tempVec3   = this.receiveDialog.transform.localScale;
			this.tempVec3.x -= 0.2f;
			this.tempVec3.y -= 0.2f;
			this.tempVec3.z -= 0.2f;
			this.receiveDialog.transform.localScale = tempVec3;
			yield return null; // 1フレーム待つ.
		} while(this.tempVec3.x > 0);

		// 大きさを戻す.
		this.tempVec3 = Vector3.one;
		receiveDialog.transform.localScale = this.tempVec3;

		// スケールトゥイーンを再起動させておく.
		TweenScale tweenScale = this.receiveDialog.GetComponent<TweenScale>();
		// Rearms the scale tween so the dialog animates again the next time it is shown.
		tweenScale.Reset();
		tweenScale.enabled = true;

		// ダイアログを非表示.
		this.receiveDialog.transform.parent.gameObject.SetActive(false);

		// 「すべて受け取る」を押して、「すべて受け取り」が完了したら、
		// シーン移動.
		if(this.isAllPresentReceive) {
			// 前のシーンへ戻る.
			GameCtrl ctrl = GameCtrl.Instance;
			// Same destination rule as procBack: return to STATUS if the player came from there,
			// otherwise go to TITLE.
			if(ctrl.getPrevSceneID() == GameCtrl.SCENE.STATUS) {
				ctrl.changeScene(GameCtrl.SCENE.STATUS);
			}
			else {
				ctrl.changeScene(GameCtrl.SCENE.TITLE);
			}
		}
	}

	private void onReceiveDialogOkButton()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		ctrl.playSe(SOUND.SE_OK);
		// The OK and close buttons share the same closing coroutine and differ only in sound.
		base.StartCoroutine("closeReceiveDialog");
	}
	
	private void onReceiveDialogCloseButton()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		ctrl.playSe(SOUND.SE_CANCEL);
		base.StartCoroutine("closeReceiveDialog");
	}
	
	private void  procBack()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		ctrl.playSe(SOUND.SE_CANCEL);

		// 受け取りダイアログを表示中でなければ.
		if(!NGUITools.GetActive(this.receiveDialog.transform.parent.gameObject)) {
			// 前のシーンへ戻る.
			if(ctrl.getPrevSceneID() == GameCtrl.SCENE.STATUS) {
				ctrl.changeScene(GameCtrl.SCENE.STATUS);
			}
			else {
				ctrl.changeScene(GameCtrl.SCENE.TITLE);
			}
		}
	}
	
	// 一括受け取り.
	private void onPresentGetAllButton()
	{
		GameCtrl ctrl = GameCtrl.Instance;
		ctrl.playSe(SOUND.SE_OK);

		// 待機状態ならば.
		if(this.m_CurrentPhase == (int)PHASE.MAIN) {
			// 全部受け取りフラグON.
			// 表示先を変更するため.
			this.isAllPresentReceive = true;
			
			// リストの情報(受け取り状態)更新.
			List<string> receiveIdList = new List<string>();
			// Collects the ids of every unreceived present across all pages, not only the page
			// shown.
			for(int i=0; i<this.presentList.Count; ++i) {
				PresentData data = this.presentList[i];
				if(!data.IsReceive) {
					data.IsReceive = false;
					receiveIdList.Add(data.Id);
				}
			}

			string strJson = Json.Serialize(ctrl.m_GameSaveData.getGameDataDic());
			this.networkPresentManager.startUpdatePresent(ctrl.m_GameSaveData.getGameData(), strJson, receiveIdList);
			
			// RECEIVE waits for the reply and then marks everything as received.
			this.changePhase(PHASE.RECEIVE);
		}
	}
	
	// リストアイテムのボタンを押すと、呼ばれる.
	public void onPresentGetButtonIndex(PresentRecord record)
	{
		GameCtrl ctrl = GameCtrl.Instance;
		
		// 待機状態ならば.
		if(this.m_CurrentPhase == (int)PHASE.MAIN) {
			// ボタンを押したレコードを取得しておく.
			this.currentPresentRecord = record;

			// 1件分.
			List<string> receiveIdList = new List<string>();
			receiveIdList.Add(record._id);
			
			string strJson = Json.Serialize(ctrl.m_GameSaveData.getGameDataDic());
			this.networkPresentManager.startUpdatePresent(ctrl.m_GameSaveData.getGameData(), strJson, receiveIdList);			
			this.changePhase(PHASE.RECEIVE);
		}
	}
	
	// Pageのはじき・めくり.
	public void onSwitchPage()
	{
		// 該当リストアップ.
		this.listUp();
	}
	
	// デバッグ用、ダミー作成
	private void createDummyPresentList(int in_numRecord)
	{
	}
	
	// Enum.
	private enum PHASE {
		NONE,
		INIT,
		CONNECT,
		RECEIVE,
		SAVE_WAIT,
		MAIN,
		MAX
	};
}
