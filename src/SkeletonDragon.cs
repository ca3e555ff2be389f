/*
 * Boss that alternates between moving, summoning at the shooter border and attacking with a
 * fireball or a body tackle chosen at random. Tackles run on sprite-animation events:
 * onTackleStart pushes it left at c_TackeSpeed, a wall hit during the attack reverses the force,
 * and onTackleEnd clears it and returns to play. After a summon a roll sends it back to play or
 * into attack. Collisions are ignored outside play and attack, and during death it drifts right.
 */
using UnityEngine;

//-------------------------------------------
// スケルトンドラゴンクラス
//-------------------------------------------
public class SkeletonDragon : Boss
{
	enum ATTACK_TYPE
	{
		FIRE_BALL,			// ファイアーボール
		BODY_TACKLE,		// 体当たり
	}

	private const string	c_AttackAnimeName = "SkeletonDragonAttack";	// 攻撃アニメ名
	private const string	c_DeadAnimeName = "SkeletonDragonDead";		// 撃破アニメ名
	private const string	c_SummonAnimeName = "SkeletonDragonSummon";	// 増援アニメ名
	private const string	c_TackleAnimeName = "SkeletonDragonTackle";	// 体当たりアニメ名

	private const int		c_ShotSpeed = 10;					// 弾速
	private const float		c_TackeSpeed = -30.0f;				// 体当たり時の移動スピード(負の数で値を入れてください)
	private const int		c_ChangeWaitRate = 5000;			// 攻撃待機⇔プレイに変化する確率（5000/10000）

	// フィールド

	private ATTACK_TYPE		m_AttackType;							// 攻撃種類
	private bool			m_NowTackle;							// 体当たり中か

	//-------------------------------------------
	// ゲッター/セッター
	//-------------------------------------------

	//-------------------------------------------
	// メソッド
	//-------------------------------------------

	// 入場開始
	public override void moveStart()
	{
		base.moveStart();

		m_FieldBorderLeft = -330.0f;
	}

	// プレイ直前の処理
	protected override void doBeforePlay()
	{
		base.doBeforePlay();
	}

	// 攻撃開始直前の処理
	protected override void doBeforeAttack()
	{
		base.doBeforeAttack();

		// A roll below c_ChangeWaitRate casts 1 to BODY_TACKLE, otherwise 0 picks FIRE_BALL;
		// m_NowTackle stays false until the tackle animation fires onTackleStart.
		m_AttackType = ( ATTACK_TYPE )( UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ? 1 : 0 );
		m_NowTackle = false;
		// 体当たりのときはノックバックを受けなくします
		m_IsNoAffectKnockBack = ( m_AttackType == ATTACK_TYPE.BODY_TACKLE );
	}

	// 撃破直前の処理
	protected override void doBeforeDead()
	{
		base.doBeforeDead();

		// アニメーション再生
		m_SpriteAnimation.Play( c_DeadAnimeName );
		m_IsDeadMotion = true;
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
			m_SpriteAnimation.Play( m_AttackType == ATTACK_TYPE.FIRE_BALL ? c_AttackAnimeName : c_TackleAnimeName );
		}else{
			// 体当たり中は力を加えて移動する
			if(m_NowTackle == true){
				// The stored force is applied on each call: -30 x while charging and +5 x after a
				// wall hit.
				addForce( m_Force );
				return;
			}
		}
	}

	// 撃破
	protected override void doDead()
	{
		// 撃破モーション中は右へ移動していく
		if( m_IsDeadMotion == true ){
			Vector3	pos = transform.localPosition;
			// 1.5 per call, so 100 calls move it 150 units to the right.
			pos.x += 1.5f;
			transform.localPosition = pos;
		}
	}

	// 増援
	private void doSummon()
	{
		// 召喚アニメ再生
		m_SpriteAnimation.Play( c_SummonAnimeName );
		// 待機させる
		setNextState( STATE.WAIT );
	}

	// 当たり判定ISTRIGGERです。
	protected override void OnTriggerEnter( Collider col )
	{
		// プレイ中と攻撃中以外押し判定ではじく
		if( m_State != STATE.PLAY
		&&	m_State != STATE.ATTACK ){
			// Waiting, dead and all other states skip borders, walls and bullets alike, so bullets
			// cannot hit during a summon wait.
			return;
		}


		GameObject	obj = col.gameObject;

		if( obj.layer == LayerMask.NameToLayer( "shooterBorder" ) ){
			// プレイ中なら増援召還状態に移行する
			if( m_State == STATE.PLAY
			&&	m_WeakKnockBack <= 0.0f
			&&	m_IsNowStateChanged == false ){
				// A summon needs play, no weak knockback left, and m_IsNowStateChanged false.
				doSummon();
			}
		}
		// 体当たり中かチェック
		if(m_State == STATE.ATTACK){
			// 障害物にぶつかったら攻撃モーション
			if(m_NowTackle == true){
				if(obj.layer == LayerMask.NameToLayer( "wall" )){
					// The wall becomes the attack target before the shared attack handling runs,
					// then the force is reversed.
					m_AttackTarget=obj;
					onAttack();
					onTackleHit();
				}
			}
		}



		if( obj.layer == LayerMask.NameToLayer( "bullet" ) ){
			// プレイヤー弾とぶつかった処理
			procHitBullet( obj );
		}

	}

	// 火炎魔法のヒット判定通知
	public override void onAffectFireMagic( FireBallBarn fire_ball )
	{
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){

			base.onAffectFireMagic( fire_ball );

			// 弱ノックバック
			doWeakMagicKnockBack();
		}
	}

	// 飛燕の矢と当たった処理
	public override void onFinishAffectWindMagic( Wind wind )
	{
		m_InBacume = false;

		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){
			// Half of the wind's power is dealt once its effect ends, and only while the boss is
			// alive.
			addDamageFromMagics( wind.m_Pow / 2 );
		}
	}

	// ダンジョン召喚終了通知
	protected override void onFinishSummonFollowes()
	{
		// 確率でプレイか攻撃に戻す
		if( UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ){
			setNextState( STATE.PLAY );
		} else {
			// 待機アニメ再生
			m_SpriteAnimation.PlayDefault();
			// 通常攻撃状態に戻す
			setNextState( STATE.ATTACK );
		}
	}

	//------------------------------
	// スプライトコンポーネント
	//------------------------------

	// 弾発射
	private void onShotBullet()
	{
		Vector3 pos = getShotPos();

		string name = GameCtrl.Instance.m_DBGameObj.getStr( m_Data.m_BulletIdx, GAME_OBJ.FNAME );
		GameObject	obj = ObjectManager.createGameObject( name );
		obj.GetComponent< BulletDragonFire >().setParam( pos, m_Data.m_Atk, c_ShotSpeed );

		// SEを鳴らす
		GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
	}

	// 体当たり開始処理
	private void onTackleStart()
	{
		m_SpriteAnimation.Stop();
		m_NowTackle=true;
		// Stopping the sprite animation holds the current pose while the force carries the boss.
		m_Force=new Vector3(c_TackeSpeed,0,0);
	}
	// 体当たり当たった
	private void onTackleHit()
	{
		// Resumes the tackle clip at frame 32 while the +5 x force pushes the boss back from the
		// wall.
		m_SpriteAnimation.Play(c_TackleAnimeName,32);
		m_Force=new Vector3(5,0,0);
	}

	// 体当たり終了処理
	private void onTackleEnd()
	{
		m_Force=Vector3.zero;
		m_NowTackle=false;
		m_IsNoAffectKnockBack = false;	// ノックバック受けます
		// Clearing m_NowTackle first stops doAttack from applying force before the state changes.
		setNextState( STATE.PLAY );
	}

}
