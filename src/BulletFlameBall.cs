using UnityEngine;

/// <summary>
/// Also plays the Unity animation, which together with the sprite clip may raise onStartMove.
/// </summary>
public class BulletFlameBall : EnemyBullet {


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

		base.setParam (start_pos, pow, speed);

		// 移動はアニメーションイベント待ちのため、移動キャンセル
		m_Force = Vector3.zero;

		m_SpriteAnimation.PlayDefault();
		// m_UnityAnimation comes from GetComponent in Awake; this line throws if the object has no
		// Animation component.
		m_UnityAnimation.Play();
	}

	
	//------------
	// message.
	//------------
	
	/// <summary>
	/// Ons the start move.
	/// </summary>
	public void onStartMove() {

		// 移動開始
		m_Force.x = -m_Speed;
		m_SpriteAnimation.Play(m_MoveAnimationName);
	}

}
