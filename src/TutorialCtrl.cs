/*
 * Shows tutorial steps from the db_tutorial table, indexed by the save data's tutorial number.
 * Each row sets the message text, the box, label and portrait positions, and an optional focus
 * frame with an arrow. onTutorialNext advances the number and then ends the tutorial, hides the
 * panel while sending a command, starting a wait or changing scene, or shows the next row at once,
 * and finally reports the new number through a command request. The owner polls waitCount while a
 * wait runs, and it reopens the panel when the count reaches zero unless paused. Notifications go
 * by SendMessage to the object set with setTutorialMessageReceiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialCtrl : MonoBehaviourEx {
	
	//===============================================================
	//
	// 定数関連
	//
	//===============================================================
	public GameObject	m_MessageBox;		// メッセージボックス	
	public GameObject	m_MessageLabel;		// テキスト
	public GameObject	m_Portrait;			// ポートレイト
	public GameObject	m_Forcus;			// フォーカス
	public GameObject	m_Arrow;			// 矢印
	
	//===============================================================
	//
	// メンバ関連
	//
	//===============================================================
	private CDb				m_DBTutorial;	// テーブル
	private GameObject		m_TutorialSendMessageReceiver;	// メッセージ送信先
	private bool			m_IsPause = false;
	private int				m_WaitCount = 0;
	
	/**
	 * 初期化
	 */
	public void init(int tutorial_no)
	{
		// A negative number leaves the table unset, and showTutorialPanel and onTutorialNext read
		// it, so they need init with 0 or more.
		if(tutorial_no > -1) {
			m_DBTutorial = new CDb("db_tutorial");
		}
		m_IsPause = false;
		m_WaitCount = 0;
	}
	
	public void setTutorialMessageReceiver(GameObject receiver)
	{
		m_TutorialSendMessageReceiver = receiver;
	}
	
	/**
	 * チュートリアルのオーナーへメッセージを送信する
	 * @param method_name 送信するメソッド名
	 * @param value 汎用的な引数
	 */
	public void sendTutorialMessage(string method_name, UnityEngine.Object value)
	{
		if(m_TutorialSendMessageReceiver != null) {
			// DontRequireReceiver lets the receiver implement only the messages it handles; with
			// no receiver set nothing is sent.
			m_TutorialSendMessageReceiver.SendMessage(method_name, value, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// カウントする。もし０になったら次へ進む
	/// </summary>
	/// <returns><c>true</c>, if count was waited, <c>false</c> otherwise.</returns>
	public bool waitCount()
	{
		// Returns false only on the call that brings the count to zero and reopens the panel;
		// paused or idle calls return true. Example: a count of 2 gives true, then false.
		if(false == m_IsPause) {
			if(m_WaitCount > 0) {
				m_WaitCount--;
				if(m_WaitCount == 0) {
					// 次へ進める
					showTutorialPanel();
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// チュートリアルパネルを表示する
	/// </summary>
	public void showTutorialPanel()
	{
		// チュートリアル番号
		int tutorial_no = GameCtrl.Instance.m_GameSaveData.m_TutorialNo;
		
		// UIMessageをアクティブに
		if(false == base.gameObject.activeSelf) {
			NGUITools.SetActiveSelf(base.gameObject, true);
		}
		
		// リスナーへ送信
		sendTutorialMessage("onShowTutorial", null);
		
		// テキストコンポーネント
		string str = m_DBTutorial.getStr(tutorial_no, TUTORIAL.TEXT);
		// ラベルのコンポーネント
		Vector3 messagebox_pos = m_MessageBox.transform.localPosition;
		Vector3 label_pos = m_MessageLabel.transform.localPosition;
		// テキスト設定
		m_MessageLabel.GetComponent<UILabel>().text = str;
		// 座標
		messagebox_pos.x = m_DBTutorial.getInt(tutorial_no, TUTORIAL.BOX_ANCHOR_X);
		messagebox_pos.y = m_DBTutorial.getInt(tutorial_no, TUTORIAL.BOX_ANCHOR_Y);
		// The label is offset from the box, so a box at (100, -200) puts the label at (-200,
		// -120).
		label_pos.x = messagebox_pos.x - 300;
		label_pos.y = messagebox_pos.y + 80;
		// 一旦唯一の掲示物をラベルとする
		m_MessageBox.transform.localPosition = messagebox_pos;
		m_MessageLabel.transform.localPosition = label_pos;
		
		// 立ち絵
		Vector3 portrait_pos = m_Portrait.transform.localPosition;
		// Only the portrait's x comes from the table; y keeps its current value.
		portrait_pos.x = m_DBTutorial.getInt(tutorial_no, TUTORIAL.PORTRAIT);
		m_Portrait.transform.localPosition = portrait_pos;
		
		// フォーカス
		if(m_DBTutorial.getInt(tutorial_no, TUTORIAL.IS_FORCUS) == 1) {
			int x = m_DBTutorial.getInt(tutorial_no, TUTORIAL.FORCUS_X);
			int y = m_DBTutorial.getInt(tutorial_no, TUTORIAL.FORCUS_Y);
			int sx = m_DBTutorial.getInt(tutorial_no, TUTORIAL.FORCUS_W);
			int sy = m_DBTutorial.getInt(tutorial_no, TUTORIAL.FORCUS_H);
			// パネルのコンポーネントを有効に
			NGUITools.SetActive(m_Forcus, true);
			Vector3 focus_pos = m_Forcus.transform.localPosition;
			Vector3 focus_scale = m_Forcus.transform.localScale;
			focus_pos.x = x;
			focus_pos.y = y;
			// Width and height are applied as the focus object's scale.
			focus_scale.x = sx;
			focus_scale.y = sy;
			m_Forcus.transform.localPosition = focus_pos;
			m_Forcus.transform.localScale = focus_scale;
			
			// 矢印の表示と設定
			m_Arrow.SetActive(true);
			focus_pos = m_Forcus.transform.localPosition;
			focus_scale = m_Forcus.transform.localScale;
			m_Arrow.transform.rotation = Quaternion.identity;
			// A focus above y 0 gets an unrotated arrow below it, otherwise a 180-degree arrow
			// above it; e.g. focus y 200, height 100, arrow height 40 gives arrow y 200 - (50 +
			// 20) = 130.
			if(focus_pos.y > 0) {
				focus_pos.y -= focus_scale.y * 0.5f + m_Arrow.transform.localScale.y * 0.5f;
			} else {
				m_Arrow.transform.Rotate(0,0,180.0f);
				focus_pos.y += focus_scale.y * 0.5f + m_Arrow.transform.localScale.y * 0.5f;
			}
			m_Arrow.transform.localPosition = focus_pos;
		} else {
			NGUITools.SetActive(m_Forcus, false);
			m_Arrow.SetActive(false);
		}
	}
	
	public void closeTutorialPanel(bool is_only_hide)
	{
		// リスナーへ送信
		sendTutorialMessage("onCloseTutorial", null);
		// Listeners are notified before the panel is deactivated.
		NGUITools.SetActiveSelf(base.gameObject, false);
	}

	public void onPause(bool is_pause)
	{
		m_IsPause = is_pause;
	}

	/**
	 * 次のチュートリアル表示に進めます。
	 */
	void onTutorialNext()
	{
		// Ignored while a network request is in progress, so the step does not advance then.
		if(!NetworkCtrl.Instance.m_IsConnecting) {
			GameCtrl game_ctrl = GameCtrl.Instance;
			GameSaveData game_save_data = game_ctrl.m_GameSaveData;
			int tutorial_no = game_save_data.m_TutorialNo; 
			
			// 今のデータを取得しておく
			string change_scene_name = m_DBTutorial.getStr(tutorial_no, TUTORIAL.SCENE);
			bool hide_panel = m_DBTutorial.getInt(tutorial_no, TUTORIAL.IS_BREAK) == 1;
			int wait_count = m_DBTutorial.getInt(tutorial_no, TUTORIAL.WAIT);
			string receiver_command = m_DBTutorial.getStr(tutorial_no, TUTORIAL.MESSAGE);
			
			// 次に進める
			game_save_data.m_TutorialNo ++;
			// Past the last row the tutorial ends: the number becomes -1, the receiver is cleared
			// and the table is released.
			if(game_save_data.m_TutorialNo >= m_DBTutorial.count) {
				// 終了処理
				game_save_data.m_TutorialNo = -1;
				m_TutorialSendMessageReceiver = null;
				closeTutorialPanel(false);
				m_DBTutorial.release();
				m_DBTutorial = null;
			}
			// 隠匿して次の把握が必要なタイミングなら
			else if(hide_panel) {
				closeTutorialPanel(true);
				// リセイブバーに命令を送る必要があったら
				if(false == string.IsNullOrEmpty(receiver_command)) {
					sendTutorialMessage(receiver_command, null);
				}
				// 指定秒数だけ待機
				if(wait_count > 0) {
					sendTutorialMessage("onWaitTutorial", null);
					m_WaitCount = wait_count;
				}
				// シーンを切り替える必要があったら
				if(!string.IsNullOrEmpty(change_scene_name)) {
					GameCtrl.SCENE target_scene = GameCtrl.Instance.getSceneIDFromName(change_scene_name);
					// Only scene ids greater than NOW are switched to.
					if((int)target_scene > (int)GameCtrl.SCENE.NOW) {
						GameCtrl.Instance.changeScene(target_scene);
					}
				}
			}
			// 次を表示
			else {
				showTutorialPanel();
			}
			
			// チュートリアル進行番号更新
			CommandManager.Command command = CommandManager.Command.TUTORIAL_NUMBER;
			Dictionary<string, string> param = new Dictionary<string, string>();
			// Sent on every path, including -1 when the tutorial ends.
			param.Add("tutorial_no", game_save_data.m_TutorialNo.ToString());
			game_ctrl.getCommandManager().startCommandRequest(command, param);
		}
	}
}
