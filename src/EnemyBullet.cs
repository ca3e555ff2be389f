/*
 * Base for enemy projectiles. setParam places the bullet, gives it 1 HP and sets a leftward speed.
 * When it touches the wallForBullet layer it damages the wall's parent and stops. It then plays
 * its dead animation if one is named, to be killed on onAnimationFinish, or is killed at once.
 */
using UnityEngine;

public class EnemyBullet : BulletBase
{
	/// <summary>
	/// Wall line; BulletSkeletonHead times its arc to end there.
	/// </summary>
	protected const int					c_WallHitPosX	= -370;
//	===========================================================
	public string			m_DeadAnimationName	= string.Empty;
	//	===========================================================
	public void setParam(Vector3 start_pos, int pow, int speed)
	{
		transform.localPosition	= start_pos;
		m_Hp			= 1;
		m_Speed			= speed;
		m_Pow			= pow;
		m_Force.x		= -m_Speed;
	}
//	-----------------------------------------------------------
	protected void			procHitToWall		( GameObject target )
	{
		// The damage goes to the parent of the wall collider. Plain SendMessage requires a
		// receiver, so that parent must handle onAddDamage.
		target.transform.parent.gameObject.SendMessage( "onAddDamage", m_Pow );
		m_Force			= Vector3.zero;

		if ( !string.IsNullOrEmpty( m_DeadAnimationName ) ) {
			m_SpriteAnimation.Play( m_DeadAnimationName );
		} else {
			isKilled		= true;
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void OnTriggerEnter(Collider col)
	{
		base.OnTriggerEnter(col);

		GameObject obj = col.gameObject;

		if (obj.layer == LayerMask.NameToLayer("wallForBullet"))
		{
			procHitToWall( obj );
		}
		return;
	}
	//	===========================================================
	void			onAnimationFinish	( )
	{
		// Ends the bullet once its dead animation completes.
		isKilled		= true;
		return;
	}
}
