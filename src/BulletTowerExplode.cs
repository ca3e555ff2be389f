/*
 * Explosion area spawned by TowerBullet. It takes no damage and has no trigger response of its
 * own. It scales its box collider per axis and is killed when onFinishExplode arrives.
 */
using UnityEngine;

public class BulletTowerExplode : BulletBase
{
//	===========================================================
	public override void	addDamage			( int damage )
	{
		return;
	}
//	-----------------------------------------------------------
	public void	setParam			( Vector3 pos, int pow, int size_x, int size_y )
	{
		BoxCollider	coll	= gameObject.GetComponent<BoxCollider>();
		Vector3		size	= coll.size;
		// Sizes are fixed-point against GameCtrl.FIXED_DECIMAL, so a size equal to it keeps the
		// prefab's collider size.
		size.x	= size.x * size_x / GameCtrl.FIXED_DECIMAL;
		size.y	= size.y * size_y / GameCtrl.FIXED_DECIMAL;
		coll.size			= size;

		m_Pow				= pow;
		transform.localPosition	= pos;
		m_SpriteAnimation.PlayDefault();
		return;
	}
//	-----------------------------------------------------------
	protected override void		OnTriggerEnter		( Collider col )
	{
		return;
	}
//	-----------------------------------------------------------
	void	onFinishExplode				( )
	{
		isKilled		= true;
		return;
	}
}
