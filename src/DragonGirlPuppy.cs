/*
 * A flying pet enemy that plays an entrance animation, waits, is switched to play by an animation
 * event, and is deleted once it has moved past x 1000. Its speed arrives through setData, which
 * must run before it can move.
 */
using UnityEngine;

//-------------------------------------------
// ドラゴンガールのペットクラス
//-------------------------------------------
public class DragonGirlPuppy : Enemy
{
	private const string c_AppearAnimationName = "DragonGirlPuppyAppear";		// 登場アニメ名
	private const string c_EscapeAnimationName = "DragonGirlPuppy";				// 逃走アニメ名

	//-------------------------------------------
	// ゲッター/セッター
	//-------------------------------------------

	//-------------------------------------------
	// メソッド
	//-------------------------------------------

	//　入場開始
	public override void moveStart()
	{
		// フィールドを画面外へ
		m_FieldBorderRight = 2000.0f;

		// 登場アニメーション再生
		m_UnityAnimation.Play( c_AppearAnimationName );
	}

	// プレイ
	protected override void doPlay()
	{
		// 画面外まで逃げたら削除する
		if( transform.localPosition.x > 1000.0f ){
			setNextState( STATE.DELETE );
		}
	}

	// 敵データ設定
	public void setData( int speed )
	{
		// Only the speed comes from the caller; every other EnemyData argument is a fixed literal.
		m_Data = new EnemyData( 0, 0, 1, speed, 0, 0, 0, 0, false );
		m_IsFlightType = true;
		m_IsExtraEnemy = false;

		// ノックバックをはじく
		m_KnockBackRegistRate = 0;

		// The x force is the speed itself, and m_BaseForce keeps its own copy of that starting
		// force.
		m_Force.x = m_Data.m_Speed;
		m_BaseForce = m_Force;
		// 待機状態開始
		setNextState( STATE.WAIT );
	}

	//------------------------------
	// スプライトコンポーネント
	//------------------------------
	// 逃走開始
	private void onStartEscape()
	{
		// プレイ状態に
		setNextState( STATE.PLAY );
	}

	// 逃走前のモーション開始
	private void onStartBeforeEscapeMotion()
	{
		// 逃走アニメーション開始
		m_UnityAnimation.Play( c_EscapeAnimationName );
	}
}
