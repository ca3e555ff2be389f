/*
 * Runs a summoning boss on top of Boss. While playing, touching the shooterBorder layer starts the
 * summon animation and moves it to WAIT, and doWait sends it back to PLAY unless a weak knockback
 * is in progress. Fire and ice magic both add a weak knockback, and a knockback still pending when
 * an attack begins cancels that attack back to play. On death it may ask the scene manager to
 * summon an enemy, and once the death motion flag is set it drifts right on each doDead call.
 */
using System;
using UnityEngine;

/// <summary>
/// Class for GoblineR.1st boss.
/// </summary>
public class GoblineR :Boss {
	/// <summary> animation "GoblineRAttack"/// </summary>
	private const string c_AttackAnimeName		= "GoblineRAttack";
	/// <summary>
	/// animation "GoblineRDead"
	/// GoblineRのupdateDataActionの引数として使用していますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_DeadAnimeName		= "GoblineRDead";
	/// <summary>
	/// animation "GoblineRSummon"
	/// GoblineRのupdateDataActionの引数として使用していますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_SummonAnimeName		= "GoblineRSummon";
	
	/// <summary>attack直前な処理</summary>
	protected override void doBeforeAttack() {
		base.doBeforeAttack();
		// Returning to PLAY instead of freezing the attack pose leaves the knockback to be handled
		// by doPlay.
		if(m_WeakKnockBack > 0.0f) {	// 攻撃直前に氷魔法を受けるとアニメーションの関連上ここにくるので
			setNextState(STATE.PLAY);
		}
		else {
			m_SpriteAnimation.Stop();
			m_SpriteAnimation.SetFrame(c_AttackAnimeName, 0);
		}
	}
	
	/// <summary>dead直前な処理</summary>
	protected override void doBeforeDead() {
		base.doBeforeDead();
		m_SpriteAnimation.Play(c_DeadAnimeName);
		// Both must hold, a roll under 5000 and data id 12; DontRequireReceiver makes a missing
		// receiver no error.
		if(	(UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < 5000)
		&&	(m_Data.m_Id == 12)															) {
			ObjectManager.m_ParentSceneManager.SendMessage("onSummonEnemy", 5, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary> gobrinのウエイト処理</summary>
	protected override void doWait() {
		if(procWeakKnockBack() == true) { return; }
		setNextState(STATE.PLAY);
	}

	/// <summary>GoblinRのプレイ中処理</summary>
	protected override void doPlay() {
		if(procWeakKnockBack() == true) {
			return;
		}
		base.doPlay();
	}
	
	/// <summary>GoblinRの攻撃時処理</summary>
	protected override void doAttack(bool now_attack) {
		if(now_attack == true) {
			m_SpriteAnimation.Play(c_AttackAnimeName);
			GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
		}
	}
	
	/// <summary>GoblinRの死亡時処理</summary>
	protected override void doDead() {
		if(	m_IsDeadMotion == false)																{ return; }
		
		// Moves 1.5 local units right per doDead call, so 10 calls shift it 15 units.
		Vector3 pos = transform.localPosition;
		pos.x += 1.5f;
		transform.localPosition = pos;
	}
	
	/// <summary>召喚からの攻撃用雑魚生成</summary>
	protected override void OnTriggerEnter(Collider col) {
		GameObject other = col.gameObject;
		// Skipped while a weak knockback is active or m_IsNowStateChanged is set.
		if(	(m_State == STATE.PLAY)
		&&	(other.layer == LayerMask.NameToLayer("shooterBorder"))
		&&	(m_WeakKnockBack <= 0.0f)
		&& !(m_IsNowStateChanged)	) {
			m_SpriteAnimation.Play(c_SummonAnimeName);
			setNextState(STATE.WAIT);
		}

		// base.OnTriggerEnter runs for every collision, whether or not a summon started.
		base.OnTriggerEnter(col);
	}
	
	/// <summary>
	/// Raises the affect fire magic event.
	/// </summary>
	/// <param name="fire_ball">Fire ball.</param>
	public override void onAffectFireMagic(FireBallBarn fire_ball) {
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			base.onAffectFireMagic(fire_ball);
			doWeakMagicKnockBack();
		}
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
}
