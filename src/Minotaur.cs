/*
 * Boss whose attack pose is frozen on its first frame until the attack moment, when the attack
 * animation and sound play. Touching the shooter border while playing starts a summon and a wait,
 * fire and ice magic add a weak knockback on top of the base damage, and knockback suspends its
 * play logic.
 */
using UnityEngine;

//-------------------------------------------
// ミノタウロスクラス
//-------------------------------------------
public class Minotaur : Boss
{
	private const string	c_AttackAnimeName = "MinotaurAttack";	// 攻撃アニメ名
	private const string	c_DeadAnimeName = "MinotaurDead";		// 撃破アニメ名
	private const string	c_SummonAnimeName = "MinotaurSummon";	// 増援アニメ名
    private const string    c_DownMotionName = "MinotaurDown";

	//-------------------------------------------
	// ゲッター/セッター
	//-------------------------------------------

	//-------------------------------------------
	// メソッド
	//-------------------------------------------

	// 攻撃開始直前の処理
	protected override void doBeforeAttack()
	{
		base.doBeforeAttack();

		// 再生はストップさせて開始の瞬間だけ再生させる
		m_SpriteAnimation.Stop();
		// Stopping and then setting frame 0 shows only the first attack frame until doAttack plays
		// the whole clip.
		m_SpriteAnimation.SetFrame( c_AttackAnimeName ,0);
	}

	// 撃破直前の処理
	protected override void doBeforeDead()
	{
		base.doBeforeDead();

		// アニメーション再生
		m_SpriteAnimation.Play( c_DeadAnimeName );
	}

	// プレイ
	protected override void doPlay()
	{
		// ノックバック中なら行動しない
		if( procWeakKnockBack() == false ){
			base.doPlay();
		}
	}

	// 攻撃
	protected override void doAttack( bool now_attack )
	{
		if( now_attack == true ){
			// アニメーション再生
			m_SpriteAnimation.Play( c_AttackAnimeName );

			// SEを鳴らす
			GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
		}
	}


	// 当たり判定ISTRIGGERです。
	protected override void OnTriggerEnter( Collider col )
	{
		if( m_State == STATE.PLAY ){
			GameObject	obj = col.gameObject;
			if( obj.layer == LayerMask.NameToLayer( "shooterBorder" ) ){
				// プレイ中なら増援召還状態に移行する
				if( m_WeakKnockBack <= 0.0f && m_IsNowStateChanged == false ){
					// アニメーション再生
					m_SpriteAnimation.Play( c_SummonAnimeName );
					// 待機させる
					setNextState( STATE.WAIT );
				}
			}
		}
		// The base trigger handling runs for every collision, after the summon check.
		base.OnTriggerEnter( col );
	}


	// 火炎魔法のヒット判定通知
	public override void onAffectFireMagic( FireBallBarn fire_ball )
	{
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){
			base.onAffectFireMagic( fire_ball );

			// Knockback is added only while the boss is alive, after the base damage.
			doWeakMagicKnockBack();
		}
	}

	// 氷魔法のヒット判定通知
	public override void onAffectIceMagic( Ice ice )
	{
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){
			base.onAffectIceMagic( ice );

			doWeakMagicKnockBack();
		}
	}

    // 倒れるモーション開始
    private void onStartDownMotion()
    {
        m_UnityAnimation.Play( c_DownMotionName );
    }

}
