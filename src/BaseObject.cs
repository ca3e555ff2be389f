using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for game objects with a queued state machine; Update runs proc, advances the counter, then
/// applies at most one queued state.
/// </summary>
public abstract class BaseObject : MonoBehaviourEx {


	//################################################
	// define & enum.
	//################################################
	public enum STATE {
		NONE,
		WAIT,
		PLAY,
		ATTACK,
		PAUSE,
		DEAD,
		DELETE,
		NON,	// ダメージを受けない（Boss, Dragon）
		DBG,	// デバッグ
	};
	

	//################################################
	// params.
	//################################################
	[HideInInspector]
	public int 				m_ListIdx;		// 管轄しているオブジェクトマネージャに格納されているリストのインデックス
	public STATE			m_State;		// ステータス
	public STATE			m_PrevState;	// 直前のステータス

	protected int			m_Counter;		// 状態更新カウンタ

	protected Vector3		m_Force;		// 移動用ベクター

	protected List<STATE>	_NextState = new List<STATE>();
	protected virtual STATE 		m_NextState {
		// Reading returns the head of the queue and writing appends, so several assignments in one
		// frame are applied one per transition.
		get { return this._NextState.Count > 0 ? this._NextState[0] : STATE.NONE; } 
		set { this._NextState.Add(value); } 
	}	

	protected exSprite				m_Sprite;					// スプライト
	protected exSpriteAnimation		m_SpriteAnimation;			// スプライトアニメーション
	protected Animation				m_UnityAnimation;			// ユニティアニメーション

	protected bool					m_IsNowStateChanged;		// 状態遷移中か
	public bool						isKilled { get; set; }		// 削除判定
	private List<float>			m_UnityAnimationStateSpeedHolder;	// ユニティアニメーションのそれぞれの再生スピードを保持

	[HideInInspector]
	public ObjectManager	ObjectManager;			// 関连付けられているオブジェクトマネージャ
	//################################################
	// functions.
	//################################################

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake() {

		// init.
		m_ListIdx = -1;
		m_State = STATE.NONE;
		m_PrevState = m_State;
		// This queues NONE, so the first transition after Awake sets the state to NONE again.
		m_NextState = m_State;

		m_Force = Vector3.zero;

		m_IsNowStateChanged = false;

		m_UnityAnimationStateSpeedHolder = new List<float>();

		m_Sprite = GetComponent<exSprite>();
		m_SpriteAnimation = GetComponent<exSpriteAnimation>();
		m_UnityAnimation = GetComponent<Animation>();

		isKilled = false;
		m_Counter = 0;
	}
	
	/// <summary>
	/// Proc this instance.
	/// </summary>
	/// <returns>The proc.</returns>
	protected abstract STATE proc(); 


	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {

		proc();	
		// The counter wraps to 24 bits: 0xFFFFFF plus 1 gives 0, keeping it non-negative.
		m_Counter = (m_Counter + 1) & 0x00ffffff;
		onStateChange();	
	}

	
	/// <summary>
	/// Ons the pause.
	/// </summary>
	/// <param name="is_pause">Is pause.</param>
	public abstract void onPause(bool is_pause);


	/// <summary>
	/// Sets the pause.
	/// </summary>
	/// <param name="is_pause">Is pause.</param>
	protected void setPause(bool is_pause) {

		// Pausing twice must not overwrite m_PrevState with PAUSE, or resuming would stay paused.
		if ( is_pause && m_State != STATE.PAUSE) {

			m_PrevState = m_State;
			m_State = STATE.PAUSE;
		}

		if ( !is_pause && m_State == STATE.PAUSE) {

			m_State = m_PrevState;
			m_PrevState = STATE.NONE;
		}

	}

	/// <summary>
	/// Sets the local position 
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public void setLocalPos(float x, float y, float z) {

		Vector3 pos = new Vector3(x, y, z);
		gameObject.transform.localPosition = pos;
	}

	/// <summary>
	/// Adds the force.
	/// </summary>
	/// <param name="force">Force.</param>
	protected void addForce(Vector3 force) {

		transform.localPosition += force;

	}

	/// <summary>
	/// Sets the pause animation clip.
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is pause.</param>
	protected void setPauseAnimationClip(bool is_pause) {

		if( m_UnityAnimation != null ) {

			// Speeds are captured only on the first pause; later pauses reuse the stored values,
			// so they must not change between pauses.
			bool holder_full = (m_UnityAnimationStateSpeedHolder.Count == m_UnityAnimation.GetClipCount());
			int  count = 0;
			foreach( AnimationState state in m_UnityAnimation ) {
				
				// ポーズ開始してきた場合は、現在の速度を保持
				if( !holder_full && is_pause ) {
					m_UnityAnimationStateSpeedHolder.Add(state.speed);
				}

				// Resuming indexes the holder by clip order; resuming before any pause would read
				// an empty list and throw.
				state.speed = (is_pause) ? 0f : m_UnityAnimationStateSpeedHolder[count++];
			};
		}
	}


	//------------
	// protected.
	//------------
	
	/// <summary>
	/// Ons the state change.
	/// </summary>
	protected virtual void onStateChange() {

		if( m_State == STATE.PAUSE ) {
			return;
		}
		// After a transition the next frame is skipped, so queued states apply every other frame
		// at most.
		if( _NextState.Count > 0 && !m_IsNowStateChanged ) {

			m_PrevState = m_State;
			m_State = m_NextState;
			_NextState.RemoveAt(0);
			m_IsNowStateChanged = true;
		} else {
			m_IsNowStateChanged = false;
		}

	}


}
