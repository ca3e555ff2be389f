using UnityEngine;

/// <summary>
/// Waits for the onStartMove animation event, then flies left with the inspector-chosen clip.
/// </summary>
public class BulletFeather : EnemyBullet {


	//################################################
	// params.
	//################################################
	public string	m_MoveAnimationName;	// 移動アニメーションネーム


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

		// The default clip must call onStartMove, or the feather stays put.
		m_SpriteAnimation.PlayDefault();
	}


	//------------
	// message.
	//------------

	private void onStartMove() {

		// 移動開始
		m_Force.x = -m_Speed;
		m_SpriteAnimation.Play(m_MoveAnimationName);
	}

}
