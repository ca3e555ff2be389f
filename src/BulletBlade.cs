using UnityEngine;

/// <summary>
/// Blade stays in place until its animation fires onStartMove, then moves left at m_Speed.
/// </summary>
public class BulletBlade : EnemyBullet {


	//################################################
	// define.
	//################################################
	private	const	string	c_MoveAnimationName = "RichEffectMove";		// 移動アニメーションネーム


	/// <summary>
	/// Sets the parameter.
	/// </summary>
	/// <param name="start_pos">Start position.</param>
	/// <param name="pow">Pow.</param>
	/// <param name="speed">Speed.</param>
	public void setParam (Vector3 start_pos, int pow, int speed) {

		// 継承先は、super.setParamのあと、それぞれのオブジェクトを処理
		base.setParam (start_pos, pow, speed);

		// 移動はアニメーションイベント待ちのため、移動キャンセル
		m_Force = Vector3.zero;

		// The default clip is expected to raise the onStartMove event; without it the blade never
		// moves.
		m_SpriteAnimation.PlayDefault();
	}


	//------------
	// message.
	//------------

	private void onStartMove() {

		// 移動開始
		m_Force.x = -m_Speed;
		m_SpriteAnimation.Play(c_MoveAnimationName);
	}

}
