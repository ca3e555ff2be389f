/*
 * Boss that alternates between moving, summoning reinforcements and attacking with either a
 * fireball or a body tackle. Touching the shooter border while playing triggers a summon, and when
 * the followers are done a random roll sends it back to play or straight into attack. The tackle
 * is driven by sprite-animation events: onTackleStart sets a leftward force, hitting a wall
 * reverses it, and onTackleEnd clears it and returns to play. doGround sinks the sprite offset
 * during attacks and summons and restores it otherwise.
 */
using UnityEngine;

//-------------------------------------------
// グリフォンクラス
//-------------------------------------------
public class Griffon : Boss
{
	enum ATTACK_TYPE
	{
		FIRE_BALL,			// ファイアーボール
		BODY_TACKLE,		// 体当たり
	}

	private const string	c_AttackAnimeName = "GriffonAttack";	// 攻撃アニメ名
	private const string	c_DeadAnimeName = "GriffonDead";		// 撃破アニメ名
	private const string	c_SummonAnimeName = "GriffonSummon";	// 増援アニメ名
	private const string	c_TackleAnimeName = "GriffonTackle";	// 体当たりアニメ名
    private const string    c_TackeRotateAnimeName = "GriffonRotate";

	private const int		c_ShotSpeed = 10;						// 弾速
	private const int		c_ChangeWaitRate = 5000;				// 攻撃待機⇔プレイに変化する確率（5000/10000）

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
		doGround( false );
	}

	// 攻撃開始直前の処理
	protected override void doBeforeAttack()
	{
		base.doBeforeAttack();

		// A roll below c_ChangeWaitRate casts 1 to BODY_TACKLE; any other roll casts 0 to
		// FIRE_BALL. A tackle also makes the boss ignore knockback until onTackleEnd clears the
		// flag.
		m_AttackType = ( ATTACK_TYPE )( UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ? 1 : 0 );
		m_NowTackle = false;
		m_IsNoAffectKnockBack = ( m_AttackType == ATTACK_TYPE.BODY_TACKLE );
	}
    
	// 撃破直前の処理
	protected override void doBeforeDead()
	{
		doGround( false );
		base.doBeforeDead();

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
			// The sprite stays sunk for the whole attack; onTackleEnd or the next doBeforePlay
			// lifts it again.
			doGround( true );
		} else {
			// 体当たり中は力を加えて移動する
			if(m_NowTackle == true){
				// While tackling, the stored force is applied on every call: -10 x until a wall is
				// hit, then +5 x from onTackleHit.
				addForce( m_Force );
				return;
			} 
		}
	}

	// 撃破
	protected override void doDead()
	{
		// アニメーションが終わるまで地面に埋まって下に下がっていく
		if( m_IsDeadMotion == true ){
			Vector2	offset = m_Sprite.offset;
			// Each call lowers the offset by 3, so after 20 calls the sprite sits 60 units below
			// its resting offset of 0.
			offset.y -= 3.0f;
			m_Sprite.offset = offset;
			m_Sprite.Commit();
		}
	}

	// 増援(召喚開始)
	private void doSummon()
	{
		doGround( true );
		// 召喚アニメ再生
		m_SpriteAnimation.Play( c_SummonAnimeName );
		// 待機させる
		setNextState( STATE.WAIT );
	}

	// 地震の地面オン/オフ
	private void doGround( bool is_on )
	{
		// 地面オフセットを変更してみせる
		Vector2 offset = m_Sprite.offset;
		if( is_on == true ){
			offset.y = -55.0f;
		} else {
			offset.y = 0.0f;
		}
		m_Sprite.offset = offset;
		m_Sprite.Commit();
	}

	// 当たり判定ISTRIGGERです。
	protected override void OnTriggerEnter( Collider col )
	{
		// 死んでいたらなにもしない
		if( m_State == STATE.DEAD || m_State == STATE.DELETE ){
			return;
		}

		GameObject	obj = col.gameObject;

		// A summon starts only from play, with no weak knockback left and while
		// m_IsNowStateChanged is false, so repeated border contacts do not restart it.
		if( obj.layer == LayerMask.NameToLayer( "shooterBorder" ) ){
			// プレイ中なら増援召還状態に移行する
			if( m_State == STATE.PLAY
			&&	m_WeakKnockBack <= 0.0f
			&&	m_IsNowStateChanged == false ){
				doSummon();
			}
		}

		// 体当たり中かチェック
		if(m_State == STATE.ATTACK){
			// 障害物にぶつかったら攻撃モーション
			if(m_NowTackle == true){
				// A wall hit during a tackle records the wall as the attack target, runs the
				// shared attack handling and then switches the force to push back.
				if(obj.layer == LayerMask.NameToLayer( "wall" )){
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
		doGround( false );
		// A roll below c_ChangeWaitRate returns to play; otherwise the default animation is
		// restored and an attack starts at once.
		if( UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ){
			setNextState( STATE.PLAY );
		} else {
			m_SpriteAnimation.PlayDefault();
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
		GameObject obj = ObjectManager.createGameObject( name );
		obj.GetComponent< EnemyBullet >().setParam( pos, m_Data.m_Atk, c_ShotSpeed );

		// SEを鳴らす
		GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
	}


	// 体当たり開始処理
	private void onTackleStart()
	{
		m_SpriteAnimation.Stop();
		m_NowTackle=true;
		m_Force=new Vector3(-10,0,0);
	}
	// 体当たり当たった
	private void onTackleHit()
	{
		// Plays the tackle clip from frame 29 and flips the force to +5 x so the boss bounces back
		// from the wall.
		m_SpriteAnimation.Play(c_TackleAnimeName,29);
		m_Force=new Vector3(5,0,0);
	}

    private void onStartRotate()
    {
        m_UnityAnimation.Play( c_TackeRotateAnimeName );
    }

	// 体当たり終了処理
	private void onTackleEnd()
	{
		m_Force=Vector3.zero;
		m_NowTackle=false;
		doGround( false );
        m_IsNoAffectKnockBack = false;
		setNextState( STATE.PLAY );
	}

}
