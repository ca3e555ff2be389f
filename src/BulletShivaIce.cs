/*
 * Ice shard: it appears at a jittered spot and stays still until onStartMove gives it a 30-frame
 * life and a velocity opposite to its facing. Walls touched during flight are only remembered.
 * When the life runs out the shard stops, then either damages the last wall touched or plays its
 * dead animation.
 */
using UnityEngine;

public class BulletShivaIce : EnemyBullet
{
	const	int	c_LifeCount	= 30;
//	===========================================================
	int		m_LifeCount;
	bool	m_IsHit;
	GameObject	m_HitTarget;
//	===========================================================
	public void	setParam			( Vector3 start_pos, int pow, int speed )
	{
		// Jitter: x shifts by -50 to 150 and y by -100 to 200.
		start_pos.x	+= Random.Range( -50f, 150f );
		start_pos.y	+= Random.Range( -100f, 200f );

		base.setParam( start_pos, pow, speed );
		// Overrides the leftward force from the base setParam so the shard waits in place.
		m_Force			= Vector3.zero;
		m_IsHit			= false;
		m_LifeCount		= 0;
		m_HitTarget		= null;

		m_SpriteAnimation.PlayDefault();
		return;
	}
//	-----------------------------------------------------------
	protected override BaseObject.STATE	proc				()
	{
		// A life count of 0 means the shard has not started or has already ended; PAUSE freezes
		// the count.
		if ( m_State != BaseObject.STATE.PAUSE
		&&	 m_LifeCount > 0 ) {
			m_LifeCount --;
			if ( m_LifeCount == 0 ) {
				m_Force		= Vector3.zero;
				if ( m_IsHit ) {
					procHitToWall( m_HitTarget );
				} else {
					m_SpriteAnimation.Play( m_DeadAnimationName );
				}
			}
		}

		return( base.proc() );
	}
//	-----------------------------------------------------------
	protected override void	OnTriggerEnter				( Collider col )
	{
		GameObject	obj	= col.gameObject;

		if ( obj.layer == LayerMask.NameToLayer( "wallForBullet" ) ) {
			// Unlike the base class, a hit is not applied at once; only the last wall touched is
			// kept, for when the life ends.
			m_HitTarget	= obj;
			m_IsHit	= true;
		}
		return;
	}
//	===========================================================
	void	onStartMove					()
	{
		m_LifeCount		= c_LifeCount;
		float	rz	= transform.localRotation.eulerAngles.z;
		// Velocity is opposite to the facing. For example, rz 0 gives (-speed, 0) and rz 90 gives
		// (0, -speed).
		m_Force.y	= Mathf.Sin( rz * Mathf.Deg2Rad ) * -m_Speed;
		m_Force.x	= Mathf.Cos( rz * Mathf.Deg2Rad ) * -m_Speed;
		return;
	}
}
