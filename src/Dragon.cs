/*
 * Dragon boss. Each attack is a fireball or a body tackle chosen at random, and knockback is
 * ignored during the tackle. Touching the shooterBorder layer in PLAY starts a summon, after which
 * it picks PLAY or ATTACK at random. A tackle runs onTackleStart, then per-frame force in
 * doAttack, then on hitting a wall onAttack and a rebound, then onTackleEnd back to PLAY. Ice also
 * knocks it back, wind does half damage, and on death it drifts right.
 */
using UnityEngine;

public class Dragon : Boss
{
	const	string					c_AttackAnimeName		= "DragonAttack";
	const	string					c_DeadAnimeName			= "DragonDead";
	const	string					c_SummonAnimeName		= "DragonSummon";
	const	string					c_TackleAnimeName		= "DragonTackle";

	const	int						c_ShotSpeed				= 10;
	const	float					c_TackeSpeed			= -30.0f;
	const	int						c_ChangeWaitRate		= 5000;
//	===========================================================
	ATTACK_TYPE						m_AttackType;
	bool							m_NowTackle;
	enum ATTACK_TYPE {
		FIRE_BALL,
		BODY_TACKLE,
	}
//	===========================================================
	public override void	moveStart				( )
	{
		base.moveStart();
		m_FieldBorderLeft	= -330;
		return;
	}
	//	-----------------------------------------------------------
	protected override 	void doBeforePlay	( )
	{
		base.doBeforePlay();
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doBeforeAttack	( )
	{
		base.doBeforeAttack();
		// A roll under 5000 out of GameCtrl.m_RateMax picks the tackle.
		m_AttackType	= (Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate)
						? ATTACK_TYPE.BODY_TACKLE
						: ATTACK_TYPE.FIRE_BALL;
		m_NowTackle		= false;
		// A tackling dragon ignores knockback until onTackleEnd clears this.
		m_IsNoAffectKnockBack	= ( m_AttackType == ATTACK_TYPE.BODY_TACKLE );
		return;
	}
	//	-----------------------------------------------------------
	protected override void doBeforeDead( )
	{
		base.doBeforeDead();
		m_SpriteAnimation.Play( c_DeadAnimeName );
		// Turns on the rightward drift in doDead until onStopDeadMotion turns it off.
		m_IsDeadMotion	= true;
	}
	//	-----------------------------------------------------------
	protected override void doPlay	( )
	{
		// Knockback replaces the Boss free movement while it lasts.
		if ( procWeakKnockBack() ) {
		} else {
			base.doPlay();
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doAttack( bool now_attack )
	{
		if ( now_attack ) {
			m_SpriteAnimation.Play( (m_AttackType == ATTACK_TYPE.FIRE_BALL) ? c_AttackAnimeName : c_TackleAnimeName );
		} else if ( m_NowTackle ) {
			// Between onTackleStart and onTackleEnd the current force is added every frame.
			addForce( m_Force );
			return;
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doDead( )
	{
		if ( m_IsDeadMotion ) {
			Vector3 pos	= transform.localPosition;
			// Drifts 1.5 units right per frame while the death motion lasts.
			pos.x += 1.5f;
			transform.localPosition	= pos;
		}
		return;
	}
	//	-----------------------------------------------------------
	void		doSummon				( )
	{
		m_SpriteAnimation.Play( c_SummonAnimeName );
		// Waiting runs Boss.doWait, so knockback still plays out during the summon.
		setNextState( STATE.WAIT );
		return;
	}
	//	-----------------------------------------------------------
	protected override void	OnTriggerEnter		( Collider col )
	{
		// Collisions matter only in PLAY or ATTACK.
		if ( m_State != STATE.PLAY
		&&	 m_State != STATE.ATTACK ) {
			return;
		}

		GameObject obj	= col.gameObject;

		// No summon during knockback or on the frame the state just changed, so the border touch
		// does not start one in those cases.
		if ( obj.layer == LayerMask.NameToLayer( "shooterBorder" )
		&&	 m_State == STATE.PLAY
		&&	 m_WeakKnockBack <= 0
		&&	 !m_IsNowStateChanged
			) {
			doSummon();
		}

		if ( m_State == STATE.ATTACK && m_NowTackle
		&&	obj.layer == LayerMask.NameToLayer( "wall" ) ) {
			// Hitting the wall during a tackle counts as an attack on that wall, followed by a
			// rebound.
			m_AttackTarget		= obj;
			onAttack();
			onTackleHit();
		}

		if ( obj.layer == LayerMask.NameToLayer( "bullet" ) ) {
			procHitBullet( obj );
		}
		return;
	}
//	-----------------------------------------------------------
	public override void	onAffectIceMagic		( Ice ice )
	{
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			// Ice applies Boss's damage first, then pushes the dragon back.
			base.onAffectIceMagic(ice);
			doWeakMagicKnockBack();
		}
		return;
	}
	//	-----------------------------------------------------------
	public override void onFinishAffectWindMagic( Wind wind )
	{
		m_InBacume			= false;
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			// Half of the wind's power, where Boss applies the full amount.
			addDamageFromMagics( wind.m_Pow / 2 );
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	onFinishSummonFollowes	( )
	{
		// The same 5000 roll chooses between resuming PLAY and going straight into ATTACK with the
		// default clip.
		if ( Random.Range( 0, GameCtrl.m_RateMax ) < c_ChangeWaitRate ) {
			setNextState( STATE.PLAY );
		} else {
			m_SpriteAnimation.PlayDefault();
			setNextState( STATE.ATTACK );
		}
	}
	//	-----------------------------------------------------------
	void			onShotBullet			( )
	{
		Vector3		pos		= getShotPos();
		string		prefab_name	= GameCtrl.Instance.m_DBGameObj.getStr( m_Data.m_BulletIdx, GAME_OBJ.FNAME );

		GameObject	obj		= ObjectManager.createGameObject( prefab_name );
		// The bullet prefab must carry a BulletDragonFire component.
		obj.GetComponent<BulletDragonFire>().setParam( pos, m_Data.m_Atk, c_ShotSpeed );
		GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
		return;
	}
	//	-----------------------------------------------------------
	void		onTackleStart			( )
	{
		// The animation is stopped, and the dragon moves left at 30 per frame until the wall is
		// hit.
		m_SpriteAnimation.Stop();
		m_NowTackle		= true;
		m_Force			= new Vector3( c_TackeSpeed, 0, 0 );
		return;
	}
	//	-----------------------------------------------------------
	void		onTackleHit				( )
	{
		m_SpriteAnimation.Play( c_TackleAnimeName, 32 );
		// After the hit it rebounds slowly to the right until onTackleEnd.
		m_Force			= new Vector3( 5, 0, 0 );
		return;
	}
	//	-----------------------------------------------------------
	void		onTackleEnd				( )
	{
		// Clears the tackle state and restores knockback before returning to PLAY.
		m_Force			= Vector3.zero;
		m_NowTackle		= false;
		m_IsNoAffectKnockBack	= false;
		setNextState( STATE.PLAY );
		return;
	}
}
