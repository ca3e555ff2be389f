using UnityEngine;


/// <summary>
/// Stationary until the animation event onStartMove; the move clip name is set in the inspector.
/// </summary>
public class BulletDragonFire : EnemyBullet {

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

		// Movement starts only from the default clip's onStartMove event.
		m_SpriteAnimation.PlayDefault();
	}


	//------------
	// message.
	//------------
	
	/// <summary>
	/// Ons the start move.
	/// </summary>
	private void onStartMove() {
		
		// 移動開始
		m_Force.x = -m_Speed;
		//each動画のプレイアニュメーション指定
		m_SpriteAnimation.Play(m_MoveAnimationName);
	}

}
