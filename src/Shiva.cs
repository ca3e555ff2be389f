/*
 * Boss that attacks either at close range or, when it has no attack target, by firing an ice
 * bullet from above. A 600-count timer runs down while it plays inside the field and forces an
 * attack at zero. Death is staged by sprite-animation events that show explosion sprites, fade the
 * dead sprite and aura, play a shrink animation, show ice and smoke particles, and finally mark
 * the boss killed.
 */
using UnityEngine;

//-------------------------------------------
// シヴァクラス
//-------------------------------------------
public class Shiva : Boss
{
	private const string	c_AttackAnimeName = "ShivaAttack";	// 攻撃アニメ名
	private const string	c_ShotAnimeName = "ShivaShot";		// 撃つアニメ名
	private const string	c_DeadAnimeName = "ShivaDead";		// 撃破アニメ名
	private const string	c_SmallAnimeName = "ShivaSmall";	// 小さくなるアニメ名
	private const int		c_ShotSpeed = 20;					// 弾速
	private const int		c_AttackWaitCount = 10 * 60;		// 強制攻撃になるまでの待機時間

	public	GameObject	m_DeadSprite;	// 撃破時用スプライト
	public	GameObject[]	m_DeadEffectSprite;			// 撃破時用爆発スプライト
	public	GameObject[]	m_DeadEffectParticle;		// 撃破時用煙用パーティクル
	public	GameObject	m_DeadIceSprite;				// 撃破時用アイススプライト

	public	GameObject	m_ShotEffect;		// 弾発射時用スプライト
	public	GameObject	m_AttackEffect;		// 攻撃時用スプライト
	public	GameObject	m_AuraEffect;		// オーラ用スプライト

	private bool			m_IsShotAttack;			// 弾発射で攻撃するかどうか
	private int				m_WaitAttackCount;		// 強制攻撃になるまでの待機時間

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

		// 見た目に合わせてフィールドを狭くする
		m_FieldBorderTop -= 150.0f;
		m_FieldBorderRight -= 100.0f;
	}

	// プレイ直前の処理
	protected override void doBeforePlay()
	{
		base.doBeforePlay();

		// 初回時用で強制攻撃になるまでの待機時間が０以下だったら設定する
		if( m_WaitAttackCount <= 0 ){
			// A positive count left from an earlier play is kept, so 600 is loaded only on the
			// first play and after a forced attack has used it up.
			m_WaitAttackCount = c_AttackWaitCount;
		}
	}

	// 攻撃開始直前の処理
	protected override void doBeforeAttack()
	{
		base.doBeforeAttack();

		// 攻撃対象がいなかったら弾発射で攻撃する
		m_IsShotAttack = ( m_AttackTarget == null );
	}

	// 撃破直前の処理
	protected override void doBeforeDead()
	{
		base.doBeforeDead();

		// 撃破用スプライトを有効にしてアニメーションさせる
		NGUITools.SetActive( m_DeadSprite, true );

		// アニメーション再生
		m_SpriteAnimation.Play( c_DeadAnimeName );

		// 撃破時はアニメーションのこと
		m_IsDeadMotion = true;
	}

	// プレイ
	protected override void doPlay()
	{
		// ノックバック中なら行動しない
		if( procWeakKnockBack() == false ){
			base.doPlay();

			// 強制攻撃になる時間を減らす
			// フィールドに入ってる時だけ★
			if( m_WaitAttackCount > 0 && isInField()==true ){
				// Example: entering the field with 600 left, the 600th in-field play call reaches
				// 0 and switches to attack.
				m_WaitAttackCount--;
				// 強制攻撃状態にする
				if( m_WaitAttackCount <= 0 ){
					setNextState( STATE.ATTACK );
				}
			}
		}
	}

	// 攻撃
	protected override void doAttack( bool now_attack )
	{
		if( now_attack == true ){
			if( m_IsShotAttack == true ){
				// 弾発射とき
				// 弾発射時用スプライト再生
				NGUITools.SetActive( m_ShotEffect, true );
				m_ShotEffect.SendMessage( "onStartAnimation" );
				// アニメーション再生
				m_SpriteAnimation.Play( c_ShotAnimeName );
			} else {
				// アニメーション再生
				m_SpriteAnimation.Play( c_AttackAnimeName );
			}

			// SEを鳴らす
			GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
		}
	}

	// 撃破
	protected override void doDead()
	{
		// なにもしない
		// 撃破時は他のアニメーションが再生されているので空にしておくこと！
	}

	// 炎魔法のヒット判定通知
	public override void onAffectFireMagic( FireBallBarn fire_ball )
	{
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){
			// ダメージ処理
			base.onAffectFireMagic( fire_ball );
			// 弱ノックバック
			doWeakMagicKnockBack();
		}
	}

	// 飛燕の矢のヒット判定通知
	public override void onAffectWindMagic( Wind wind )
	{
		// Unlike fire, wind bypasses the base handler and deals its full power as damage directly.
		if( m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.NONE ){
			// 受けていないっていうことにして直接ダメージを与えます
			addDamageFromMagics( wind.m_Pow );
			// 弱ノックバック
			doWeakMagicKnockBack();
		}
	}

	// 攻撃
	protected override void onAttack( )
	{
		base.onAttack();

		// 攻撃用スプライト再生
		NGUITools.SetActive( m_AttackEffect, true );
		// Every attack also plays the attack effect sprite after the base attack handling.
		m_AttackEffect.SendMessage( "onStartAnimation" );


	}


	//------------------------------
	// スプライトコンポーネント
	//------------------------------

	// 発射開始一度だけ実行
	private void onStartShot()
	{
		// 弾発射用スプライト再生
		NGUITools.SetActive( m_ShotEffect, true );
		m_ShotEffect.SendMessage( "onStartAnimation" );
	}

	// 弾発射
	private void onFireBullet()
	{
		// 自分の上に出す
		Vector3 pos = getShotPos();
		// Only x and y are overwritten, so the bullet starts at (0, 320) with the shot position's
		// z.
		pos.x = 0.0f;
		pos.y = 320.0f;

		string name = GameCtrl.Instance.m_DBGameObj.getStr( m_Data.m_BulletIdx, GAME_OBJ.FNAME );
		GameObject obj = ObjectManager.createGameObject( name );
		obj.GetComponent< BulletShivaIce >().setParam( pos, m_Data.m_Atk, c_ShotSpeed );
	}


	// 爆発時
	private void onShowBombEffect( int idx )
	{
		// 爆発用スプライト表示
		NGUITools.SetActive( m_DeadEffectSprite[idx],true );
		// idx comes from the animation event and must be a valid index into m_DeadEffectSprite.
		m_DeadEffectSprite[idx].GetComponent< exSpriteAnimation >().PlayDefault();
	}

	// 撃破用スプライトを非表示
	private void onHideDeadSprite()
	{
		// ふわああぁああっとフェードアウトみせてやるぜ!!
		m_DeadSprite.SendMessage( "onStartFadeOut" );

		// オーラ用スプライト
		m_AuraEffect.SendMessage( "onStartHide" );
	}

	// ちっちゃくする移動開始
	private void onStartDrop()
	{
		m_UnityAnimation.Play( c_SmallAnimeName );
	}

	// アイス表示
	private void onShowDeadIce()
	{
		NGUITools.SetActive( m_DeadIceSprite, true );
		m_DeadIceSprite.SendMessage( "onStartSpriteAnimation" );
	}

	// アイスが当たったら煙出す処理
	private void onShowParticle()
	{
		// 煙出しますぜ☆（＾～＾
		foreach( GameObject particle in m_DeadEffectParticle ){
			NGUITools.SetActive( particle, true );
		}
	}


	// 撃破演出終了
	private void onDeadFinish()
	{
		// Setting isKilled is the last step of the death sequence.
		isKilled=true;
	}

}
