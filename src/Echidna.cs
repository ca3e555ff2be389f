using System;
using UnityEngine;

/// <summary>
/// Class for Echidna.2nd boss.
/// </summary>
public class Echidna :Boss {
	/// <summary> animation "EchidnaAttack"/// </summary>
	private const string c_AttackAnimeName		= "EchidnaAttack";
	/// <summary> animation "EchidnaAttack2"/// </summary>
	private const string c_AttackAnimeName2		= "EchidnaAttack2"; 
	/// <summary>
	/// animation "EchidnaDead"
	/// この敵のupdateDataActionの引数になっていますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_DeadAnimeName		= "EchidnaDead";  
	/// <summary>
	/// animation "EchidnaSummon"
	/// この敵のupdateDataActionの引数になっていますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_SummonAnimeName		= "EchidnaSummon";
	/// <summary>召喚する数</summary>
	private const int	c_SummonForceNum		= 3;
	/// <summary>script SummonForceNum</summary>
	private int m_SummonForceNum;
	/// <summary>攻撃エフェクト</summary>
	public GameObject[]	m_AttackEffect;

	/// <summary>アニメーション切り替え用の変数</summary>
	private string m_AttackAnimationName;
	/// <summary>is called after move parameter set </summary>
	public override void moveStart() {
		base.moveStart();
		// Starts at zero, so the first summon chain goes straight to an attack instead of
		// repeating.
		m_SummonForceNum	= 0;
	}

	/// <summary>attack直前な処理</summary>
	protected override void doBeforeAttack() {
		base.doBeforeAttack();
		// Chosen before the attack and shown on frame 0 so doAttack plays the same variant.
		m_AttackAnimationName = UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < 5000 ? c_AttackAnimeName : c_AttackAnimeName2;
		m_SpriteAnimation.Stop();
		m_SpriteAnimation.SetFrame(m_AttackAnimationName, 0);
	}
	
	/// <summary>dead直前な処理</summary>
	protected override void doBeforeDead() {
		base.doBeforeDead();
		m_SpriteAnimation.Play(c_DeadAnimeName);
	}
	
	/// <summary> Enchidnaのプレイ中処理</summary>
	protected override void doPlay() {
		if(procWeakKnockBack() == true) {
			return;
		}
		base.doPlay();
	}
	
	/// <summary>Enchidnaの攻撃時処理</summary>
	protected override void doAttack(bool now_attack) {
		if(now_attack == true) {
			m_SpriteAnimation.Play(m_AttackAnimationName);
			GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
		}
	}
	
	/// <summary>Enchidnaの死亡時処理</summary>
	protected override void doDead() {
	}

	/// <summary>
	/// 召喚開始
	/// </summary>
	private void doSummon() {
		m_SpriteAnimation.Play(c_SummonAnimeName);
		// WAIT holds the boss still while the summon animation runs; onFinishSummonFollowes picks
		// the next state.
		setNextState(STATE.WAIT);
	}

	/// <summary>
	/// 召喚からの攻撃用雑魚生成
	/// </summary>
	protected override void OnTriggerEnter(Collider col) {
		if(	(m_State != STATE.PLAY)
		&&	(m_State != STATE.ATTACK)	) { return; }
		
		GameObject other = col.gameObject;
		// Reaching the shooter border starts a summon, but not during knockback or a frame whose
		// state already changed.
		if(	(other.layer == LayerMask.NameToLayer("shooterBorder"))
		&&	(m_State == STATE.PLAY)
		&&	(m_WeakKnockBack <= 0.0f)
		&& !(m_IsNowStateChanged)) {
			doSummon();
		}
		
		base.OnTriggerEnter(col);
	}

	/// <summary>
	/// Raises the affect ice magic event.
	/// </summary>
	/// <param name="ice">Ice.</param>
	public override void onAffectIceMagic(Ice ice) {
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			base.onAffectIceMagic(ice);
			doWeakMagicKnockBack();
		}
	}

	/// <summary>attack終了 </summary>
	protected override void onAttackEnd() {
		// Once accumulated damage passes the threshold, the boss drops its target and is knocked
		// back instead of summoning again.
		if(m_AccumulationDamage >= m_Data.m_MaxHp*c_AccumulationDamageRate/GameCtrl.FIXED_DECIMAL) {
			m_AttackTarget			 = null;
			m_AccumulationDamage	 = 0;
			doWeakMagicKnockBack();
		}
		else {
			doSummon();
		}
	}

	/// <summary>召喚キャラ達の生成終了 </summary>
	protected override void onFinishSummonFollowes() {
		if(m_AttackTarget != null) {
			// Summons repeat until the counter reaches zero, then it is refilled to
			// c_SummonForceNum and the boss attacks, so each attack follows 3 extra summons.
			if(m_SummonForceNum > 0) {
				m_SummonForceNum--;
				doSummon();
			}
			else {
				m_SummonForceNum = c_SummonForceNum;
				setNextState(STATE.ATTACK);
			}
		}
		else {
			// With no target left the boss goes back to walking.
			setNextState(STATE.PLAY);
		}
	}

	/// <summary>
	/// Raises the show attack effect event.
	/// </summary>
	/// <param name="idx">Index.</param>
	private void onShowAttackEffect(int idx) {
		NGUITools.SetActiveSelf(m_AttackEffect[idx], true);
		m_AttackEffect[idx].GetComponent<exSpriteAnimation>().PlayDefault();
	}
}
