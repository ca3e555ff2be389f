/*
 * Runs a table-driven scene script frame by frame. Update drives a phase machine, and in PLAY it
 * calls playScript, which reads CDb rows from m_ScPtr until a row other than codes 0, 200 or 300
 * ends the loop. Update maps that result to showing or hiding the window, typewriter text, a
 * transition or finish. setUp must run first: it loads the table, and initScriptMember resets
 * state and enters PLAY. The text phase reveals one more character per frame and blocks reading
 * until onTouch, fades run through iTween and return to PLAY via onFinishTransition, and unknown
 * codes go to the scene manager's onUserParse.
 */
using UnityEngine;
using System.Collections;

public class ScriptCtrl : MonoBehaviourEx {
	
	//===============================================================
	//
	// 定数関連
	//
	//===============================================================
	public GameObject			m_BackGround;	// 背景
	public GameObject			m_PortRait;		// 立ち絵
	public GameObject			m_MessageBox;	// メッセージボックス
	public GameObject			m_MessageLabel;	// メッセージラベル
	public GameObject			m_Transition;	// トランジション

	//===============================================================
	//
	// メンバ関連
	//
	//===============================================================
	// スクリプトフェーズ
	public enum SCRIPT_PHASE {
		INIT = 0,	// 初期化
		PLAY,		// スクリプト実行
		TEXT,		// テキスト表示
		ANIMAION,	// アニメーション
		WAIT,		// 動作待ち
		FINISH		// 完了
	};
	
	// スクリプトの動作
	public enum SCRIPT_STATE {
		NONE = 0,
		PLAY,
		WAIT,
		TEXT,
		SHOW_WINDOW,
		HIDE_WINDOW,
		ANIMATION,
		END = 7,
		ERR = -999,
	};
	
	// シーケンスフェーズ
	private SCRIPT_PHASE		m_ScPhase = SCRIPT_PHASE.INIT;
	// 指定したスクリプトテーブル
	private BaseSceneManager	m_SceneManager = null;
	private CDb					m_DBScript = null;
	private int					m_ScPtr;			// スクリプト用ポインタ
	/// <summary>
	/// Decremented once per playScript call; rows are read only when it is zero and m_ScIsLock is
	/// false.
	/// </summary>
	private int					m_ScWait;			// スクリプト用ウェイト(1/60[sec])
	private bool				m_ScIsSkip;			// スキップ中かどうか
	private SCRIPT_STATE		m_ScState;			// シーケンスの状態
	private SCRIPT_STATE		m_ScRet;			// シーケンスの状態
	private bool				m_ScIsNext;			// 次に進むかどうか
	/// <summary>
	/// Set by playText once the whole text is shown, and cleared by onTouch.
	/// </summary>
	private bool				m_ScIsLock;			// 進行ロック
	private bool				m_ScIsBreak;		// ループ脱出フラグ
	private bool				m_ScIsWindowVisible;// ウィンドウが表示されているかどうか
	private string				m_ScText;			// 表示するテキスト
	private TRANSITION_TYPE		m_ScTransigionType;	// トランジションタイプ
	private float				m_ScTransitionCnt;	// トランジション時間
	private int					m_ScTextPtr;		// テキスト表示へのポインタ
	
	void Awake ()
	{
		m_ScPhase = SCRIPT_PHASE.INIT;
	}
	
	void Start ()
	{

	}

	void Update ()
	{
		switch (m_ScPhase) {
		// 初期化
		case SCRIPT_PHASE.INIT:
			break;
		// スクリプトを進行させる
		case SCRIPT_PHASE.PLAY:
			playScript();
			if(m_ScRet == SCRIPT_STATE.ANIMATION) {
				setNextPhase(SCRIPT_PHASE.ANIMAION);
			}
			else if(m_ScRet == SCRIPT_STATE.TEXT) {
				setNextPhase(SCRIPT_PHASE.TEXT);
			}
			else if(m_ScRet == SCRIPT_STATE.SHOW_WINDOW) {
				m_MessageBox.GetComponent<UISprite>().alpha = 1.0f;
				m_MessageLabel.GetComponent<UILabel>().alpha = 1.0f;
			}
			else if(m_ScRet == SCRIPT_STATE.HIDE_WINDOW) {
				m_MessageBox.GetComponent<UISprite>().alpha = 0.0f;
				m_MessageLabel.GetComponent<UILabel>().alpha = 0.0f;
			}
			else if(m_ScRet == SCRIPT_STATE.END) {
				// スクリプトの終了
				setNextPhase(SCRIPT_PHASE.FINISH);
			}
			break;
		// テキスト表示
		case SCRIPT_PHASE.TEXT:
			playText();
			break;
		// アニメーション
		case SCRIPT_PHASE.ANIMAION:
			// The type is reset to NONE right after the call, so a transition starts only once;
			// fades return WAIT, instant ones PLAY.
			if(m_ScTransigionType != TRANSITION_TYPE.NONE) {
				SCRIPT_PHASE next = playTransition(m_ScTransigionType, m_ScTransitionCnt);
				m_ScTransigionType = TRANSITION_TYPE.NONE;
				setNextPhase(next);
			}
			break;
		// 待機
		case SCRIPT_PHASE.WAIT:
			break;
		// 終了
		case SCRIPT_PHASE.FINISH:
			// The phase leaves FINISH only when a scene manager is set.
			if(m_SceneManager) {
				m_SceneManager.SendMessage("onScriptFinish", SendMessageOptions.DontRequireReceiver);
				setNextPhase(SCRIPT_PHASE.INIT);
			}
			break;
		}
	}
	
	/**
	 * 指定したスクリプトを実行する準備をします。
	 */
	public void setUp(string db_name, BaseSceneManager scene_manager)
	{
		// 既に使用されていたら解放する
		if(m_DBScript != null) {
			// Releasing the previous table lets setUp be called again for another script.
			m_DBScript.release();
			m_DBScript = null;
		}
		// スクリプトファイル設定
		m_DBScript = new CDb(db_name);
		m_SceneManager = scene_manager;
		// スクリプトメンバの初期化
		initScriptMember();
	}
	
	/**
	 * スクリプトメンバーを初期化する
	 */
	public void initScriptMember()
	{
		m_ScIsSkip = false;
		// Starts reading at row 0 with the window hidden, no wait and no lock.
		m_ScPtr = 0;
		m_ScWait = 0;
		m_ScState = SCRIPT_STATE.NONE;
		m_ScRet = SCRIPT_STATE.NONE;
		m_ScIsNext = true;
		m_ScIsLock = false;
		m_ScIsBreak = false;
		m_ScIsWindowVisible = false;
		m_ScText = string.Empty;
		m_ScTransigionType = TRANSITION_TYPE.NONE;
		m_ScTransitionCnt = 0.0f;
		m_ScTextPtr = 0;
		// フェーズを進める
		setNextPhase(SCRIPT_PHASE.PLAY);
	}
	
	/**
	 * スクリプトを読み込んで実行します。
	 */
	public SCRIPT_STATE playScript()
	{
		// While a wait or lock blocks reading, the last result is returned again, so Update
		// repeats its action for it.
		// シーケンスの動作決定
		m_ScRet = m_ScState;
		
		// スキップ中の場合、ウェイトをゼロにする
		if(m_ScIsSkip && m_ScWait != 0) {
			// onTouch sets the skip flag, so a pending wait is dropped and the next row is read in
			// this call.
			m_ScWait = 0;
			m_ScIsSkip = false;
		}
		
		// ウェイト値が残っていたらスクリプトのロードはブロックする
		if(m_ScWait > 0) {
			// Example: with m_ScWait 2, one call lowers it to 1 and returns the previous result;
			// the next lowers it to 0 and reads rows in the same call.
			m_ScWait--;
		}
		
		// スクリプトポインタを進めるかのフラグはデフォルトでは進めるように
		m_ScIsNext = true;
		
		// スクリプトのウェイト値が 0 の場合、次の行動があるまで繰り返す
		if((m_ScWait == 0) && (m_ScIsLock == false)) {
			// 次の行動指定があるまでブロック
			m_ScIsBreak = false;
			m_ScRet = SCRIPT_STATE.NONE;
			int data_length = m_DBScript.count;
			
			// Each pass reads one row; codes 0, 200 and 300 clear m_ScIsBreak to continue with the
			// next row, and any other code ends the loop with its result in m_ScRet.
			while (m_ScIsBreak == false) {
				// スクリプトの最終行を超えないようにする
				if(m_ScPtr >= data_length) {
					Logger.log("スクリプトデータが途切れました！[ " + m_ScPtr + " ]( " + m_DBScript.count + " )", Logger.TYPE.ERROR);
					// Running past the last row returns NONE, which Update ignores, so it stays in
					// PLAY.
					break;
				}
				// 行動が決まるまでループを継続していくので最初はループを続行するように
				m_ScIsBreak = true;
				m_ScIsNext = true;
				
				// スクリプト行のデータ読み込み
				int script_code = m_DBScript.getInt(m_ScPtr, SCRIPT.COM);	// スクリプトコード
				int first_args = m_DBScript.getInt(m_ScPtr, SCRIPT.ARG_1);		// 引数1
				int second_args = m_DBScript.getInt(m_ScPtr, SCRIPT.ARG_2);	// 引数2
				Logger.log("[ " + script_code + " ]( " + first_args + " )( " + second_args + " ): ");
				
				// 各行動コード処理
				if(script_code == 0) {	// 行動コード: データなし
					m_ScIsBreak = false;
					Logger.log("[ " + script_code + " ]: 無し");
				}
				// テキスト表示
				else if (script_code == 100) {
					// ウィンドウが表示されていない場合は表示させるのを優先する
					if(!m_ScIsWindowVisible) {
						m_ScRet = SCRIPT_STATE.SHOW_WINDOW;
						m_ScIsWindowVisible = true;
						// Not advancing makes the next read return to this row, now with the
						// window visible, so the text follows the window opening.
						m_ScIsNext = false;
						Logger.log("[ " + script_code + " ]: テキスト表示: ウィンドウ表示実施");
					}
					// ウィンドウが表示されているならテキストを表示
					else {
						// 前準備
						m_ScText = m_DBScript.getStr(m_ScPtr, SCRIPT.TEXT);
						// テキスト表示の後のウェイト時間確保
						if(script_code == 100) {
							// The first argument becomes the wait before the next row is read.
							m_ScWait = first_args;
						}
						m_ScTextPtr = 0;
						m_ScRet = SCRIPT_STATE.TEXT;
						Logger.log("[ " + script_code + " ]: テキスト表示: " + m_ScText);
					}
				}
				// ウィンドウ表示コマンド
				else if(script_code == 400) {
					// Only 1 shows the window; any other value hides it.
					m_ScIsWindowVisible = (first_args == 1) ? true : false;
					m_ScText = string.Empty;
					m_ScRet = m_ScIsWindowVisible ? SCRIPT_STATE.SHOW_WINDOW : SCRIPT_STATE.HIDE_WINDOW;
					Logger.log("[ " + script_code + " ]: テキストボックス表示: " + m_ScIsWindowVisible);
				}
				// ポートレイト表示コマンド
				else if(script_code == 200) {
					string texture_name = m_DBScript.getStr(m_ScPtr, SCRIPT.TEXT);
					// ファイル名が存在している場合、テクスチャ差し替えを実施
					if(!string.IsNullOrEmpty(texture_name) && !texture_name.Equals(string.Empty)) {
						Vector3 pos = m_PortRait.transform.localPosition;
						// The row's two arguments give the portrait's x and y; they are assigned
						// after loadTexture has swapped the sprite.
						pos.x = first_args;
						pos.y = second_args;
						loadTexture(m_PortRait, texture_name);
						m_PortRait.transform.localPosition = pos;
					} else {
						// An empty name hides the portrait through loadTexture.
						loadTexture(m_PortRait, string.Empty);
					}
					m_ScIsBreak = false;
					Logger.log("[ " + script_code + " ]: ポートレイト : " + texture_name);
				}
				// 背景コマンド
				else if(script_code == 300) {
					string texture_name = m_DBScript.getStr(m_ScPtr, SCRIPT.TEXT);
					// Only a first argument of 1 shows the named background; other values hide it.
					loadTexture(m_BackGround, (first_args == 1) ? texture_name : string.Empty);
					m_ScIsBreak = false;
					Logger.log("[ " + script_code + " ]: 背景 : " + texture_name);
				}
				// トランジション
				else if(script_code == 500) {
					// The first argument is cast straight to TRANSITION_TYPE, e.g. 2 is FADE_IN
					// and 3 FADE_OUT; the second is a duration in milliseconds that setFade
					// divides by 1000.
					m_ScTransigionType = (TRANSITION_TYPE)first_args;
					m_ScTransitionCnt = second_args;
					m_ScRet = SCRIPT_STATE.ANIMATION;
					Logger.log("[ " + script_code + " ]: トランジション : " + m_ScTransigionType + " / " + m_ScTransitionCnt);
				}
				// スクリプトのコールバック
				else if(script_code == 9999) {
					// An open window is hidden first without advancing, so this row is read again
					// and then clears the screen and returns END.
					if(m_ScIsWindowVisible) {
						m_ScIsWindowVisible = false;
						m_ScRet = SCRIPT_STATE.HIDE_WINDOW;
						m_ScIsNext = false;
					} else {
						// 終了
						m_ScText = string.Empty;
						loadTexture(m_PortRait, string.Empty);
						loadTexture(m_BackGround, string.Empty);
						m_ScRet = SCRIPT_STATE.END;
						Logger.log("[ " + script_code + " ]: 終了");
					}
				}
				// 規定外処理はリスナーへ
				else {
					// Unknown codes are passed to the scene manager with the row's text, and the
					// pointer still advances past them.
					if(m_SceneManager != null) {
						string script_text = m_DBScript.getStr(m_ScPtr, SCRIPT.TEXT);
						m_SceneManager.onUserParse(script_code, first_args, second_args, script_text);
					}
					Logger.log("[ " + script_code + " ]: リスナーへ");
				}
				
				// スクリプトポインタを進めるか
				if (m_ScIsNext) m_ScPtr++;
			}
		}
		m_ScIsSkip = false;
		// Kept so a later blocked call returns the same result.
		m_ScState = m_ScRet;
		
		return m_ScRet;
	}
	
	/**
	 * NGUIのUISpriteにテクスチャを表示します。
	 */
	void loadTexture(GameObject load_target, string texture_name)
	{
		// テクスチャ名が気の利いたのになっているか
		if(!string.IsNullOrEmpty(texture_name)) {
			// A named sprite activates the object and sizes it through MakePixelPerfect.
			if(!load_target.activeSelf) load_target.SetActive(true);
			UISprite dst = load_target.GetComponent<UISprite>();
			dst.spriteName = texture_name;
			dst.MakePixelPerfect();
		} else {
			UISprite dst = load_target.GetComponent<UISprite>();
			// An empty name sets the "black_dot" sprite and deactivates the object, which hides
			// portraits and backgrounds.
			dst.spriteName = "black_dot";
			dst.MakePixelPerfect();
			load_target.SetActive(false);
		}
	}
	
	/**
	 * スクリプトのフェーズを進行させます。
	 */
	void setNextPhase(SCRIPT_PHASE next_phase)
	{
		m_ScPhase = next_phase;
	}
	
	/**
	 * トランジションの種類一覧
	 */
	enum TRANSITION_TYPE {
		/// <summary>
		/// Values match the first argument of script code 500; NONE means no transition is pending.
		/// </summary>
		NONE = -1,
		MOMENT_OPEN = 0,// 一瞬で解除
		MOMENT_CLOSE,	// 一瞬で遮る
		FADE_IN,		// フェードイン
		FADE_OUT,		// フェードアウト
		MAX,			// 最大値
	};
	
	/**
	 * トランジション効果
	 */
	SCRIPT_PHASE playTransition(TRANSITION_TYPE type, float time)
	{
		// Fades leave the phase at WAIT until iTween calls onFinishTransition; instant types
		// return PLAY, and any other type returns WAIT without starting anything.
		SCRIPT_PHASE result = SCRIPT_PHASE.WAIT;
		
		switch(type) {
		// フェードイン
		case TRANSITION_TYPE.FADE_IN:
			setFade(1.0f, 0.0f, time, "onFinishTransition");
			break;
		// フェードアウト
		case TRANSITION_TYPE.FADE_OUT:
			setFade(0.0f, 1.0f, time, "onFinishTransition");
			break;
		// 一瞬で黒くする
		case TRANSITION_TYPE.MOMENT_CLOSE:
			m_Transition.GetComponent<UISprite>().alpha = 1.0f;
			result = SCRIPT_PHASE.PLAY;
			break;
		// 一瞬で黒を剥がす
		case TRANSITION_TYPE.MOMENT_OPEN:
			m_Transition.GetComponent<UISprite>().alpha = 0.0f;
			result = SCRIPT_PHASE.PLAY;
			break;
		}
		
		return result;
	}
	
	/**
	 * フェードを実施する
	 */
	void setFade(float from, float to, float time, string callback)
	{
		Hashtable param = new Hashtable();
		param.Add("from", from);
		param.Add("to", to);
		// Milliseconds to seconds, e.g. 500 becomes 0.5 for iTween.
		param.Add("time", time / 1000.0f);
		param.Add("easetype", iTween.EaseType.linear);
		// iTween calls onUpdateTransitionAlpha on this object with each interpolated value, then
		// the callback on completion.
		param.Add("onupdate", "onUpdateTransitionAlpha");
		param.Add("oncompletetarget", this.gameObject);
		param.Add("oncomplete", callback);
		iTween.ValueTo(this.gameObject, param);
	}
	
	/**
	 * テキスト表示を進行させる
	 */
	void playText()
	{
		// Called each TEXT frame: for "Hello" frames show "", "H", "He", "Hel", "Hell", then the
		// full text once the pointer reaches 5, and the lock then holds reading.
		if(m_ScTextPtr >= m_ScText.Length) {
			// 最後の文字が入るまで
			m_MessageLabel.GetComponent<UILabel>().text = m_ScText;
			m_ScIsLock = true;
		} else {
			// 中身を精査
			string clip_text = m_ScText.Substring(0, m_ScTextPtr);
			m_MessageLabel.GetComponent<UILabel>().text = clip_text;
			m_ScTextPtr++;
		}
	}
	
	/**
	 * スクリプトの動作中、指定の方法で動くメソッド
	 */
	void onTouch()
	{
		// Only acts while text is shown: a touch before the end reveals the rest at once, a touch
		// after it returns to PLAY; both set skip so playScript drops the row's wait.
		if(m_ScRet == SCRIPT_STATE.TEXT) {
			m_ScIsSkip = true;
			m_ScIsLock = false;
			if(m_ScTextPtr < m_ScText.Length) {
				m_ScTextPtr = m_ScText.Length;
			} else {
				setNextPhase(SCRIPT_PHASE.PLAY);
			}
		}
	}

	/**
	 * トランジションが終了したときに呼び出されるコールバック
	 */
	void onFinishTransition()
	{
		setNextPhase(SCRIPT_PHASE.PLAY);
	}

	/**
	 * トランジションの更新
	 */
	void onUpdateTransitionAlpha(float value) {
		// Receives each fade value from iTween and applies it as the cover sprite's alpha.
		m_Transition.GetComponent<UISprite>().alpha = value;
	}
}
