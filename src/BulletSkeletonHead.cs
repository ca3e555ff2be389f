/*
 * Skull bullet that flies straight left while its sprite offset rises along a sine arc, peaking at
 * 100 and returning to 0 near the wall. The base trigger handling still damages the wall. Once a
 * wall is touched the arc stops updating, so the offset stays where it was.
 */
using UnityEngine;

public class BulletSkeletonHead : EnemyBullet
{
	const	int		c_TopOfParabola		= 100;
//	===========================================================
	float	m_Radian;
	float	m_AddRadian;
	bool	m_IsProcParabola;
//	===========================================================
	public void	setParam			(	Vector3 start_pos, int pow, int speed	)
	{
		transform.localPosition	= start_pos;
		// The fields are set here directly, the same ones EnemyBullet.setParam sets, before the
		// arc step is computed.
		m_Hp			= 1;
		m_Speed			= speed;
		m_Pow			= pow;
		m_Force.x		= -m_Speed;
		m_Radian		= 0;
		// Step so that one arc of 180 degrees spans the flight to the wall at x = -370; e.g. start
		// x 630, speed 10 gives 100 frames, 1.8 degrees per frame.
		m_AddRadian		= 180.0f / ( ( start_pos.x - c_WallHitPosX ) / m_Speed ) * Mathf.Deg2Rad;
		m_IsProcParabola	= true;
		return;
	}
//	-----------------------------------------------------------
	protected override void doPlay		( )
	{
		if ( m_IsProcParabola ) {
			Vector2	ofs		= m_Sprite.offset;
			// Only the drawn sprite rises; the transform keeps to a straight line.
			ofs.y			= Mathf.Sin( m_Radian ) * c_TopOfParabola;
			m_Radian		+= m_AddRadian;
			m_Sprite.offset	= ofs;
		}
		return;
	}
//	-----------------------------------------------------------
	protected override void	OnTriggerEnter				( Collider col )
	{
		base.OnTriggerEnter(col);
		GameObject	obj	= col.gameObject;

		if ( obj.layer == LayerMask.NameToLayer( "wallForBullet" ) ) {
			m_IsProcParabola	= false;
		}
		return;
	}
}
