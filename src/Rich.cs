/*
 * Boss that shoots either a volley from its soul objects or a single blade bullet, blinks into a
 * state that ignores hits, and summons reinforcements. In play it counts down an attack delay
 * inside the field, then rolls on each call to start an attack; after a summon it returns to play
 * and arms a 300-count summon timer that runs only while waiting. m_IsSoulsAppeared gates the soul
 * volley: firing clears it and the onFinishSoulAppear event sets it again. Death activates a
 * separate dead sprite and fades the souls out.
 */
using UnityEngine;

//-------------------------------------------
// リッチクラス
//-------------------------------------------
public class Rich : Boss
{
	private const string	c_AttackAnimeName = "RichAttack";	// 攻撃アニメ名
	private const string	c_DeadAnimeName = "RichDead";		// 撃破アニメ名
	private const string	c_SummonAnimeName = "RichSummon";	// 増援アニメ名
	private const string	c_SmokePrefabName = "Prefabs/RichSmoke";		// 煙のプレハブ名
	private const int	c_SmokeNumMax = 5;										// 煙一括表示最大数
	private const int	c_SummonWaitCount = 300;								// 召喚待機フレーム数
	private const int	c_AttackWaitCountDef = 60;								// 攻撃待機初期フレーム数
	private const int		c_ChangeWaitRate = 5000;							// 攻撃待機⇔プレイに変化する確率（5000/10000）
	private const int		c_ShotSpeed = 10;									// 弾速

	private int	m_SummonWaitCount;	// 召喚待機
	private int	m_AttackWaitCount;	// 攻撃待機

	public	GameObject	m_DeadSprite;
	public	GameObject[]	m_Souls;	// ソウル

	private bool	m_IsSoulsAppeared;	// ソウルが出現済みか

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

		// The top border shrinks by 100, the left border is fixed at -230, and the souls start out
		// as available.
		m_FieldBorderTop -= 100.0f;
		m_FieldBorderLeft = -230.0f;
		m_IsSoulsAppeared = true;
	}

	// プレイ直前の処理
	protected override void doBeforePlay()
	{
		base.doBeforePlay();
		m_AttackWaitCount = c_AttackWaitCountDef;
	}

	// 攻撃開始直前の処理
	protected override void doBeforeAttack()
	{
		base.doBeforeAttack();

		m_SpriteAnimation.PlayDefault();
	}

	// 撃破直前の処理
	protected override void doBeforeDead()
	{
		base.doBeforeDead();

		// 撃破用スプライトを有効にしてアニメーションさせる
		NGUITools.SetActive( m_DeadSprite, true );
		m_DeadSprite.SendMessage( "onStartAnimation" );

		m_SpriteAnimation.Play( c_DeadAnimeName );
		// ソウルをフェードアウトさせる
		foreach( GameObject soul in m_Souls ){
			soul.SendMessage( "onStartHide" );
		}

		m_IsDeadMotion = true;
	}

	// 待機
	protected override void doWait()
	{
		// ノックバック中なら処理しない
		if( procWeakKnockBack() == false ){
			// タイマー処理のみ
			if( m_SummonWaitCount > 0 ){
				// Counts down only while positive; with 300 loaded by onFinishSummonFollowes, the
				// 300th call during wait runs doSummon, which sets the wait state again.
				m_SummonWaitCount--;
				if( m_SummonWaitCount <= 0 ){
                     doSummon();
					// 必ず召喚開始できるので、状態は保持するんですぜ☆(^~^)
				}
			}
		}
	}

	// プレイ
	protected override void doPlay()
	{
		// ノックバック中なら行動しない
		if( procWeakKnockBack() == false ){
			base.doPlay();

			// フィールド外なら処理ＰＡＳＳする☆（＾～＾）
			if( isInField() ){
				// doBeforePlay loads 60, so the first 60 in-field calls only count down; each
				// later call rolls, and a miss reloads 60.
				if( m_AttackWaitCount > 0 ){
					m_AttackWaitCount--;
				} else {
					// 確率で攻撃を開始する☆
					if( UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ){
						// 攻撃を開始するようにしてやるぜ☆（＾～＾）
						setNextState( STATE.ATTACK );
					} else {
						// Example: a missed roll means 60 more in-field calls before the next
						// roll.
						m_AttackWaitCount = c_AttackWaitCountDef;
					}
				}
			}
		}
	}

	// 攻撃
	protected override void doAttack( bool now_attack )
	{
		if( now_attack == true ){
			// アニメーション再生
			m_SpriteAnimation.Play( c_AttackAnimeName );
		}
	}

	// 撃破
	protected override void doDead()
	{
		if( m_IsDeadMotion == true ){
		}
	}

	// 召喚
	private void doSummon()
	{
		// 召喚アニメ再生
		m_SpriteAnimation.Play( c_SummonAnimeName );
		// 待機させる
		setNextState( STATE.WAIT );
	}

    // ポーズ
    public override void onPause( bool is_pause )
    {
        base.onPause( is_pause );

    }

	// 当たり判定ISTRIGGERです。
	protected override void OnTriggerEnter( Collider col )
	{
		// 死んでいたらなにもしない
		if( m_State == STATE.DEAD || m_State == STATE.DELETE ){
			return;
		}

		GameObject	obj = col.gameObject;

		if( obj.layer == LayerMask.NameToLayer( "shooterBorder" ) ){
			// プレイ中なら増援召還状態に移行する
			if( m_State == STATE.PLAY
			&&	m_WeakKnockBack <= 0.0f
			&&	m_IsNowStateChanged == false ){
				// A summon starts only from play, with no weak knockback left and while
				// m_IsNowStateChanged is false.
				doSummon();
			}
		}

		// 無敵状態なら、当たり判定は無視する
		if( m_IsInvisible == false ){
			// While m_IsInvisible is set by onStartBlink, magic circles and player bullets pass
			// through with no effect.
			if( obj.layer == LayerMask.NameToLayer( "MagicTarget" ) ){
				// 魔法陣とぶつかった処理
				procIntoMagicTarget( obj );
			}
			if( obj.layer == LayerMask.NameToLayer( "bullet" ) ){
				// プレイヤー弾とぶつかった処理
				procHitBullet( obj );
			}
		}
	}

	// 火炎魔法のヒット判定通知
	public override void onAffectFireMagic( FireBallBarn fire_ball )
	{
		// Fire magic is also ignored while blinking.
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE && m_IsInvisible == false ){
			base.onAffectFireMagic( fire_ball );

			doWeakMagicKnockBack();
		}
	}


	// ダンジョン召喚終了通知
	protected override void onFinishSummonFollowes()
	{
		// 次回の召喚待機時間を再設定
		m_SummonWaitCount = c_SummonWaitCount;
		// 待機状態に戻してやるぜ☆（＾～＾）
		setNextState( STATE.PLAY );
	}

	//------------------------------
	// スプライトコンポーネント
	//------------------------------

	// 弾発射★
	private void onShot()
	{
		// ソウルが出現中かどうか☆（＾～＾）

		if( m_IsSoulsAppeared == true
		&&	UnityEngine.Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ){
			// 名前を取得しろだぜ☆（＾～＾）
			string	name = GameCtrl.Instance.m_DBGameObj.getStr( GAME_OBJ.SOUL, GAME_OBJ.FNAME );
			// The soul volley needs the souls to be back and a roll below c_ChangeWaitRate;
			// otherwise a single blade bullet is fired from the shot position.
			Vector3	pos = Vector3.zero;
			// ソウルぜ☆
			foreach( GameObject soul in m_Souls ){
				soul.SendMessage( "onStartSoulAppear" );
				// 自分とソウルを足したのが弾の位置だぜ☆（＾～＾）
				pos = transform.localPosition + soul.transform.localPosition;
				GameObject	bullet = ObjectManager.createGameObject( name );
				bullet.GetComponent< BulletSoul >().setParam( pos, m_Data.m_Atk, c_ShotSpeed );
			}
			// ソウルが未出現にするぜ☆
			m_IsSoulsAppeared = false;

		} else {
			// 通常弾を撃つぜ★（＾～＾）☆
			Vector3 pos = getShotPos();

			string name = GameCtrl.Instance.m_DBGameObj.getStr( m_Data.m_BulletIdx, GAME_OBJ.FNAME );
			GameObject	bullet = ObjectManager.createGameObject( name );
			bullet.GetComponent< BulletBlade >().setParam( pos, m_Data.m_Atk, c_ShotSpeed );
		}

		// SEを鳴らす
		GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
	}

	// 明滅開始
	private void onStartBlink()
	{
		// Blinking makes the boss ignore hits and knockback until onEndBlink clears both flags.
		m_IsInvisible = true;
		// ノックバックを受けなくする
		m_IsNoAffectKnockBack = true;
		m_UnityAnimation.Play( "Blink" );
	}
	// 明滅終了
	private void onEndBlink()
	{
		m_IsInvisible = false;
		// ノックバックを受けるようにする
		m_IsNoAffectKnockBack = false;
	}

	// ソウル出現完了
	private void onFinishSoulAppear()
	{
		m_IsSoulsAppeared = true;
	}


	// 煙の表示
	private void onShowSmoke()
	{
		// Example: a 200 by 160 sprite gives rateW 100 and rateH 120.
		float	rateW = m_Sprite.width / 2.0f;
		float	rateH = m_Sprite.height / 2.0f + 40.0f;

		Vector3	pos = transform.localPosition;

		// Each puff adds rateW and rateH to a random offset in [-rate, rate], so with rateW 100
		// its x lands 0 to 200 right of the boss; start waits are 0, 5, 10, 15 and 20, and every
		// puff sits at z minus 1.
		for( int i=0;i < c_SmokeNumMax;i++ ){
			float	posX = UnityEngine.Random.Range( -rateW, rateW );
			float	posY = UnityEngine.Random.Range( -rateH, rateH );
			int	waitCount = i * 5;
			GameObject	smoke = this.ObjectManager.createGameObject( c_SmokePrefabName );
			smoke.GetComponent< SuccubsSmoke >().setParam( pos.x + posX + rateW, pos.y + posY + rateH, pos.z - 1.0f ,waitCount);
		}
	}
}
