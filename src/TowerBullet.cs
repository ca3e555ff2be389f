/*
 * A tower shot. setParam aims it from start to target, stores the velocity in m_ReserveForce and
 * delays it by now_shot*10 frames. When the delay reaches zero doPlay starts the default clip.
 * onFinishFlash then plays the launch clip and applies the velocity, and onFinishLaunch switches
 * to the move clip. Clip and explosion prefab names end with m_BulletColor. Any damage spawns an
 * explosion and kills the shot.
 */
using UnityEngine;

public class TowerBullet : BulletBase
{
	const	string	c_ExplodePrefabName= "Prefabs/Bullet/BulletTowerExplode";
	const	string	c_BulletLaunch2AnimeName		= "TowerBulletLaunch";
	const	string	c_BulletMoveAnimeName			= "TowerBulletMove";

	const	int		c_DelayDef		= 10;
//	===========================================================
	int			m_ExplodeRange;
	public	string	m_BulletColor;
	Vector3		m_ReserveForce;
	int			m_Delay;
//	===========================================================
	public void	setParam			(	Vector3 start_pos, Vector3 target_pos, int speed, int pow, int max_shot, int explode_range, int now_shot	)
	{
		float angle_space	= 0;
		float angle_offset	= 0;

		Transform	trans	= transform;
		Vector3		angle	= trans.eulerAngles;

		// Both points take the bullet's own depth, so the aim angle is computed in the x-y plane.
		start_pos.z			= trans.localPosition.z;
		target_pos.z		= start_pos.z;
		setLocalPos( start_pos.x, start_pos.y, start_pos.z );
		m_Hp			= 1;
		m_Speed			= speed;
		m_Pow			= pow;
		m_ExplodeRange	= explode_range;

		float rot_z		= GameCtrl.getAngleInZ( start_pos, target_pos) + angle_offset - ( now_shot * angle_space );
		angle			= new Vector3( angle.x, angle.y, rot_z );
		float	sin_rz	= Mathf.Sin( angle.z * Mathf.Deg2Rad );
		float	cos_rz	= Mathf.Cos( angle.z * Mathf.Deg2Rad );
		Vector3	force	= new Vector3( cos_rz, sin_rz, start_pos.z );
		// Only x and y are used. For example, at 180 degrees with speed 8 the velocity is (-8, 0,
		// 0). It waits in m_ReserveForce until onFinishFlash.
		m_ReserveForce	= new Vector3( force.x * m_Speed, force.y * m_Speed, 0 );
		trans.eulerAngles	= angle;

		// Shots in a volley are staggered. For example, now_shot 2 waits 20 frames, and shot 0
		// starts at once.
		m_Delay				= now_shot * c_DelayDef;
		return;
	}
//	-----------------------------------------------------------
	public override void	addDamage			( int damage )
	{
		base.addDamage(damage);
		Vector3				pos		= transform.localPosition;
		GameObject			obj		= ObjectManager.createGameObject( c_ExplodePrefabName + m_BulletColor );
		BulletTowerExplode	exp		= obj.GetComponent<BulletTowerExplode>();
		// The explosion has half the shot's power and scales its collider by the explode range on
		// both axes.
		exp.setParam( pos, m_Pow / 2, m_ExplodeRange, m_ExplodeRange );
		isKilled		= true;
		return;
	}
	//	-----------------------------------------------------------
	protected override void		doPlay	( )
	{
		// The delay keeps decreasing past zero, so the default clip starts only once.
		if ( m_Delay == 0 ) {
			m_SpriteAnimation.PlayDefault();
		}
		m_Delay --;
		return;
	}
	//	-----------------------------------------------------------
	protected virtual void		OnTriggerEnter		( Collider col )
	{
		if ( col.gameObject.layer == LayerMask.NameToLayer( "bulletLimit" ) ) {
			// Past the limit line the shot keeps flying but deals no damage, knockback or critical
			// hits.
			m_Pow			= 0;
			m_KnockBackRange= 0;
			m_CriticalRate	= 0;
		}
		if ( col.gameObject.layer == LayerMask.NameToLayer( "background" ) ) {
			// Touching the background layer removes the shot.
			isKilled		= true;
		}
		return;
	}
	//	-----------------------------------------------------------
	void		onFinishFlash				( )
	{
		m_SpriteAnimation.Play( c_BulletLaunch2AnimeName + m_BulletColor );
		m_Force		= m_ReserveForce;
		return;
	}
	//	-----------------------------------------------------------
	void		onFinishLaunch				( )
	{
		m_SpriteAnimation.Play( c_BulletMoveAnimeName + m_BulletColor );
		return;
	}
}
