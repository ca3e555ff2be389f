/*
 * Shared state machine for spell objects. proc runs procWait for WAIT, procPlay for PLAY and sets
 * isKilled for DEAD, while subclasses ask for the next state through setNextState. onPause also
 * freezes sprite animation and the particle emitter.
 */
using UnityEngine;

public abstract class MagicBase : BaseObject
{
	protected Vector3			m_TargetPos;		// ブレ回避するためにターゲットポジションを固定
	public    int				m_Pow;				// パワー
	protected int				m_Delay;			// 攻撃遅延
	private   ParticleEmitter	m_ParticleEmitter;	// パーティクルエミッター



	protected override void Awake()
	{
		base.Awake();

		m_TargetPos			= Vector3.zero;
		m_Pow				= 0;
		m_Delay				= 0;

		m_ParticleEmitter	= gameObject.GetComponent<ParticleEmitter>();
	}

	protected void setNextState(STATE next_state)
	{
		// Only the pending state is set here; proc still chooses its step from m_State.
		m_NextState = next_state;
	}

	protected override BaseObject.STATE proc()
	{
		switch(m_State){
		case STATE.WAIT:
			procWait();
			break;
		case STATE.PLAY:
			procPlay();
			break;
		case STATE.DEAD:
			isKilled = true;
			break;
		}

		// Returns the state it ran on, not the pending one.
		return m_State;
	}

	/// <summary>
	/// 準備処理
	/// </summary>
	protected virtual void procWait(){}

	/// <summary>
	/// 再生処理
	/// </summary>
	protected virtual void procPlay()
	{
		// In the default PLAY step m_Force is applied on every call, for subclasses that keep this
		// procPlay.
		addForce(m_Force);
	}

	/// <summary>
	/// ポーズ中の処理
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is_pause.</param>
	public override void onPause(bool is_pause)
	{
		setPause(is_pause);
		setPauseAnimationClip(is_pause);
		if(m_SpriteAnimation != null){
			if(is_pause){
				m_SpriteAnimation.Pause();
			}else{
				m_SpriteAnimation.Resume();
			}
		}
		if(m_ParticleEmitter != null){
			m_ParticleEmitter.enabled = !is_pause;
		}
	}

}
