using UnityEngine;

/// <summary>
/// Heart projectile that may weaken the player from an animation event, by chance, with a
/// per-instance count.
/// </summary>
public class BulletHeart : EnemyBullet {


	//################################################
	// define.
	//################################################
	private const int	c_WeakeningRate = 3000; // 消去率補正値


	//################################################
	// params.
	//################################################
	private int		m_WeakeningCount;		// 腐食させるカウント


	/// <summary>
	/// Sets the parameter.
	/// </summary>
	/// <param name="start_pos">Start position.</param>
	/// <param name="pow">Pow.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="weakening_count">Weakening count.</param>
	public void setParam(Vector3 start_pos, int pow, int speed, int weakening_count) {

		// The count is stored after the base setup, so it applies to the next weakening event.
		setParam(start_pos, pow, speed);
		m_WeakeningCount = weakening_count;
	}


	//------------
	// message.
	//------------
	
	/// <summary>
	/// Ons the start weakening player.
	/// </summary>
	private void onStartWeakeningPlayer() {

		// 消去確立
		if (Random.Range (0, GameCtrl.m_RateMax) < c_WeakeningRate) {
			// Chance is c_WeakeningRate out of GameCtrl.m_RateMax; with a max of 10000 that would
			// be 30 percent.
			ObjectManager.m_ParentSceneManager.SendMessage ("onWeakeningPlayer", m_WeakeningCount);
		}
	}


	/// <summary>
	/// Ons the finish weakening player.
	/// </summary>
	private void onFinishWeakeningPlayer() {

		m_UnityAnimation.Play ("Hide");
	}
}
