/*
 * Orbiting minion of DragonGirl, built on Boss. In follow mode it steers each frame toward
 * parent.getFollowPos(m_OrbitIdx) with eight-way moves; otherwise it uses Boss's timed free
 * movement. Either way a 180-frame countdown triggers ATTACK. Message handlers fire shots and
 * switch follow mode on or off. If the parent is gone it drops the link and moves freely. On death
 * it reports its index to the parent and plays a drop-down clip.
 */
using UnityEngine;

public class DGOrbit : Boss
{
	const	string			c_AttackAnimeName		= "DGOrbitAttack";
	const	string			c_DeadAnimeName			= "DGOrbitDead";
	const	string			c_DropDownAnimationName	= "DGOrbitDropDown";
	const	string			c_BombEffectPrefab		= "Prefabs/SkeltonTankBomb";

	const	int				c_ShotSpeed				= 10;
	const	int				c_AttackWaitCountDef	= 180;
	const	int				c_ChangeWaitRate		= 5000;
//	===========================================================
	DragonGirl				m_ParentObj;
	int						m_OrbitIdx;
	int						m_AttackWaitCount;
	bool					m_IsFollowMode;
//	===========================================================
	public override void	moveStart				( )
	{
		base.moveStart();
		m_FieldBorderLeft	= -200;
		m_FieldBorderTop	= 0;
		return;
	}
	//	-----------------------------------------------------------
	protected override 	void doBeforePlay	( )
	{
		base.doBeforePlay();
		// The attack countdown restarts each time PLAY begins.
		m_AttackWaitCount		= c_AttackWaitCountDef;
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doBeforeAttack	( )
	{
		base.doBeforeAttack();
		return;
	}
	//	-----------------------------------------------------------
	protected override void doBeforeDead( )
	{
		base.doBeforeDead();
		m_SpriteAnimation.Play( c_DeadAnimeName );

		GameObject		obj		= ObjectManager.createGameObject( c_BombEffectPrefab );
		Vector3			pos		= transform.localPosition;
		SkeltonTankBomb	bomb	= obj.GetComponent<SkeltonTankBomb>();
		// The bomb effect sits at the sprite's drawn height and one unit nearer on z.
		bomb.setParam( pos.x, pos.y + m_Sprite.offset.y, pos.z - 1.0f, 0 );
	}
	//	-----------------------------------------------------------
	protected override void doPlay	( )
	{
		// While knockback is active it replaces both movement and the attack countdown.
		if ( procWeakKnockBack() ) {
		} else {
			if ( m_IsFollowMode ) {
				moveFollowToParent();
			} else {
				base.doPlay();
			}

			if ( m_AttackWaitCount > 0 ) {
				m_AttackWaitCount --;
			} else {
				// Counting down from 180, ATTACK is set on the 181st frame of play that has no
				// knockback.
				setNextState( STATE.ATTACK );
				m_AttackWaitCount	= c_AttackWaitCountDef;
			}
		}
	return;
	}
	//	-----------------------------------------------------------
	protected override void	doAttack( bool now_attack )
	{
		if ( now_attack ) {
			m_SpriteAnimation.Play( c_AttackAnimeName );
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doDead( )
	{
		return;
	}
	//	===========================================================
	public void			setData					(	int	enemy_id, int type, int hp, int speed, int atk, int atk_speed, 
													int bullet_idx, int summon_idx, bool is_flight_type, int knock_back_rate
													, bool is_boss, bool is_extra, int orbit_idx, DragonGirl parent )
	{
		base.setData( enemy_id, type, hp, speed, atk, atk_speed, bullet_idx, summon_idx, is_flight_type, knock_back_rate, is_boss, is_extra );
		m_OrbitIdx		= orbit_idx;
		m_ParentObj		= parent;
		// A new orbit starts out following its parent.
		m_IsFollowMode	= true;
		return;
	}
	//	-----------------------------------------------------------
	public bool		getNowFollowMode		( )
	{
		return m_IsFollowMode;
	}
	//	-----------------------------------------------------------
	void			moveFollowToParent		( )
	{
		// Parent killed (or already dropped, when the attack clip's onStartFollowMode comes after):
		// drop it and switch to free movement; the move resumes next frame.
		if ( m_IsFollowMode && ( m_ParentObj == null || m_ParentObj.isKilled ) ) {
			m_ParentObj		= null;
			m_IsFollowMode	= false;
		} else {
			// Moves snap to whichever directions are needed to close the offset.
			Vector3		parent_pos	= m_ParentObj.getFollowPos( m_OrbitIdx );
			Vector3		pos			= transform.localPosition;

			int			dir_x		= 0;
			float		offset_x	= pos.x - parent_pos.x;
			float		offset_y	= pos.y - parent_pos.y;

			// Dead zone of 10 units per axis. For example, an offset of (25, -5) gives LEFT only,
			// and (25, 15) gives LEFT and then LEFT_DOWN. The later changeDirection call replaces
			// the force set by the earlier one. Inside both zones the previous force is kept.
			float		add_ofs		= 10;
			if ( offset_x > add_ofs ) {
				dir_x		= -1;
				changeDirection( DIRECTION.LEFT );
			} else if ( offset_x < -add_ofs ) {
				dir_x		= 1;
				changeDirection( DIRECTION.RIGHT );
			}
			if ( offset_y > add_ofs ) {
				if ( dir_x == -1 ) {
					changeDirection( DIRECTION.LEFT_DOWN );
				} else if ( dir_x == 1 ) {
					changeDirection( DIRECTION.RIGHT_DOWN );
				} else {
					changeDirection( DIRECTION.DOWN );
				}
			} else if ( offset_y < -add_ofs ) {
				if ( dir_x == -1 ) {
					changeDirection( DIRECTION.LEFT_UP );
				} else if ( dir_x == 1 ) {
					changeDirection( DIRECTION.RIGHT_UP );
				} else {
					changeDirection( DIRECTION.UP );
				}
			}
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void onAttackEnd	( )
	{
		// Unlike Boss, there is no knockback check: every attack ends back in PLAY.
		setNextState( STATE.PLAY );
	}
	//	-----------------------------------------------------------
	void			onShotBullet			( )
	{
		// The bullet prefab is looked up by the bullet index in the game object table.
		string		prefab_name	= GameCtrl.Instance.m_DBGameObj.getStr( m_Data.m_BulletIdx, GAME_OBJ.FNAME );

		GameObject	obj		= ObjectManager.createGameObject( prefab_name );
		obj.GetComponent<EnemyBullet>().setParam( getShotPos(), m_Data.m_Atk, c_ShotSpeed );
		GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
		return;
	}
	//	-----------------------------------------------------------
	void	onStartAutonomyMode			( )
	{
		m_IsFollowMode		= false;
		return;
	}
	//	-----------------------------------------------------------
	void	onStartFollowMode			( )
	{
		m_IsFollowMode		= true;
		return;
	}
	//	-----------------------------------------------------------
	void	onDead						( )
	{
		if ( m_ParentObj != null ) {
			// The parent learns which orbit slot was destroyed; once the link has been dropped, no
			// report is sent.
			m_ParentObj.SendMessage( "onDestoryedOrbit", m_OrbitIdx );
		}
		m_UnityAnimation.Play( c_DropDownAnimationName );
		return;
	}
	//	-----------------------------------------------------------
	void	onPowerUp						( )
	{
		// Doubled speed only takes effect at the next changeDirection, which rereads
		// m_Data.m_Speed.
		m_Data.m_Atk		*= 2;
		m_Data.m_Speed		*= 2;
		m_Data.m_Hp			= m_Data.m_MaxHp;
		return;
	}
}
