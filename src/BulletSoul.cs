/*
 * Enemy bullet that travels straight left at its speed, with both its sprite animation and its
 * Unity animation started at setup.
 */
using UnityEngine;

public class BulletSoul : EnemyBullet
{
	public void	setParam			( Vector3 start_pos, int pow, int speed )
	{
		base.setParam( start_pos, pow, speed );
		m_Force.x		= -m_Speed;
		m_SpriteAnimation.PlayDefault();

		m_UnityAnimation.Play();
		return;
	}
}
