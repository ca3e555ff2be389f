/*
 * Shared behaviour for boss enemies on top of Enemy's state machine. In PLAY a countdown runs;
 * when it expires one free move is spent, a new heading is chosen (mostly leftward), and PLAY is
 * set again. Damage taken while attacking is summed; when an attack ends with enough of it summed,
 * the boss is pushed back toward the right border instead of attacking again. procWeakKnockBack
 * plays that push out a step per frame, called from doWait or a subclass's doPlay. Magic hits
 * become addDamageFromMagics unless the state is DEAD, DELETE or NON.
 */
using System;
using UnityEngine;

public class Boss : Enemy
{
protected enum	DIRECTION {
	LEFT			= 0,
	LEFT_UP,
	UP,
	RIGHT_UP,
	RIGHT,
	RIGHT_DOWN,
	DOWN,
	LEFT_DOWN,
}
//	===========================================================
	protected const	int		c_PlayingCount				= 360;
	/// <summary>
	/// Free moves per refill. doPlay spends one per expired countdown and only picks a random
	/// heading while some remain, so the moves alternate between one random heading and one plain
	/// LEFT before doBeforePlay refills the count.
	/// </summary>
	protected const	int		c_FreeMoveCountMax			= 2;
	/// <summary>
	/// Compared against GameCtrl.FIXED_DECIMAL in onAttackEnd, so it acts as a fixed-point fraction
	/// of max HP.
	/// </summary>
	protected const	int		c_AccumulationDamageRate	= 100;

	/// <summary>
	/// Distance pushed per frame during weak knockback, and also the amount taken off
	/// m_WeakKnockBack each frame.
	/// </summary>
	protected const	float	c_DecreaseWKB				= 20;
//	===========================================================
	protected	bool		m_IsDeadMotion;
	/// <summary>
	/// Remaining knockback distance; any positive value makes procWeakKnockBack take over movement.
	/// </summary>
	protected	float		m_WeakKnockBack;
	/// <summary>
	/// Frames left before the next heading change; only refilled by doBeforePlay when it has run
	/// out.
	/// </summary>
	protected	int			m_PlayingCount;
	int						m_FreeMoveCount;
//	===========================================================
//	===========================================================
	protected override void		doBeforePlay		( )
	{
		base.doBeforePlay();
		if ( m_PlayingCount <= 0 ) {
			// Random.Range with floats includes both ends, so the countdown falls between 180 and
			// 360 frames.
			m_PlayingCount		= (int)( c_PlayingCount * UnityEngine.Random.Range( 0.5f, 1f ) );
		}
		if ( m_FreeMoveCount <= 0 ) {
			m_FreeMoveCount		= c_FreeMoveCountMax;
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doWait				( )
	{
		procWeakKnockBack();
		return;
	}
	//	-----------------------------------------------------------
	protected override void doPlay( )
	{
		if ( m_PlayingCount > 0 ) {
			m_PlayingCount--;
			if ( m_PlayingCount <= 0 ) {
				// Spend the move first: when this reaches 0, the heading below stays LEFT.
				m_FreeMoveCount --;

			//	================================	change direction
				DIRECTION		direct		= DIRECTION.LEFT;
				if ( m_FreeMoveCount > 0 ) {
					// Two rolls against GameCtrl.m_RateMax. A first roll under 7000 picks a
					// leftward heading; a second roll then splits it into LEFT below 500, LEFT_UP
					// below 4750, and LEFT_DOWN otherwise.
					int		rand		= UnityEngine.Random.Range( 0, GameCtrl.m_RateMax );
					if ( rand < 7000 ) {
						rand		= UnityEngine.Random.Range( 0, GameCtrl.m_RateMax );
						if ( rand < 500 ) {
							direct		= DIRECTION.LEFT;
						} else if ( rand < 4750 ) {
							direct		= DIRECTION.LEFT_UP;
						} else {
							direct		= DIRECTION.LEFT_DOWN;
						}
					} else {
						// The integer Random.Range excludes its upper bound, so this yields UP,
						// RIGHT_UP, RIGHT or RIGHT_DOWN, never DOWN.
						direct		= (DIRECTION)UnityEngine.Random.Range( (int)DIRECTION.UP, (int)DIRECTION.DOWN );
					}
				}
				changeDirection( direct );
			//	================================
				setNextState( STATE.PLAY );
			}
		}
		return;
	}
	//	-----------------------------------------------------------
	protected override void	doDamage	( )
	{
		// Only hits taken mid-attack count toward the knockback threshold that onAttackEnd checks.
		if ( m_State == STATE.ATTACK ) {
			m_AccumulationDamage	+= m_Damage;
		}
		return;
	}
	//	-----------------------------------------------------------
	protected virtual void		doWeakMagicKnockBack	( )
	{
		if ( m_Data.m_Hp > 0 ) {
			Vector3		pos		= gameObject.transform.localPosition;
			float		right	= m_FieldBorderRight - 10;
			if ( pos.x < right ) {
				m_WeakKnockBack	= right - pos.x;
			}
			// Clearing the target means the boss holds no attack target when it returns to PLAY.
			m_AttackTarget		= null;

			setNextState( STATE.PLAY );
		}
		return;
	}
	//	-----------------------------------------------------------
	protected virtual bool		procWeakKnockBack	( )
	{
		bool		is_wkb	= false;
		if ( m_WeakKnockBack > 0 ) {
			// The last step can overshoot. For example, 150 becomes 130, then 110 and so on down
			// to 10, then -10, which ends the knockback.
			m_WeakKnockBack	-= c_DecreaseWKB;
			Vector3		for_back	= new Vector3( c_DecreaseWKB, 0, 0 );
			// Cancels the regular movement force and pushes 20 along +x in its place for this
			// frame.
			addForce( -m_Force );
			addForce( for_back );
			is_wkb	= true;
		}
		return( is_wkb );
	}
	//	-----------------------------------------------------------
	protected	void		changeDirection		( DIRECTION direct )
	{
		float		x		= m_BaseForce.x;
		float		y		= m_BaseForce.y;
		switch ( direct ) {
		case DIRECTION.LEFT:	x = -m_Data.m_Speed;	y = 0;		break;
		case DIRECTION.LEFT_UP:	{
			// Diagonals scale the 45-degree vector by speed and choose the signs per quadrant.
			Vector2		xy		= getVectorFromAngle( 45 );
			x				= xy.x * -m_Data.m_Speed;
			y				= xy.y * m_Data.m_Speed;
		}	break;
		case DIRECTION.UP:		x = 0;					y = m_Data.m_Speed;	break;
		case DIRECTION.RIGHT_UP:	{
			Vector2		xy		= getVectorFromAngle( 45 );
			x				= xy.x * m_Data.m_Speed;
			y				= xy.y * m_Data.m_Speed;
		}	break;
		case DIRECTION.RIGHT:	x = m_Data.m_Speed;		y = 0;		break;
		case DIRECTION.RIGHT_DOWN:	{
			Vector2		xy		= getVectorFromAngle( 45 );
			x				= xy.x * m_Data.m_Speed;
			y				= xy.y * -m_Data.m_Speed;
		}	break;
		case DIRECTION.DOWN:	x = 0;					y = -m_Data.m_Speed;	break;
		case DIRECTION.LEFT_DOWN:	{
			Vector2		xy		= getVectorFromAngle( 45 );
			x				= xy.x * -m_Data.m_Speed;
			y				= xy.y * -m_Data.m_Speed;
		}	break;
		}
		m_BaseForce		= new Vector3( x, y, 0 );
		// m_Force is reset to the new base, dropping any per-frame change made to it earlier.
		m_Force			= m_BaseForce;
		return;
	}
//	-----------------------------------------------------------
	public override void onAffectFireMagic		( FireBallBarn fire_ball )
	{
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			addDamageFromMagics( fire_ball.m_Pow );
		}
		return;
	}
	//	-----------------------------------------------------------
	public override void onAffectIceMagic		( Ice ice )
	{
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			addDamageFromMagics( ice.m_Pow );
		}
		return;
	}
	//	-----------------------------------------------------------
	public override void onAffectWindMagic		( Wind wind )
	{
		// Wind contact only clears m_InBacume; the damage comes when the wind finishes.
		m_InBacume			= false;
		return;
	}
	//	-----------------------------------------------------------
	public override void onFinishAffectWindMagic( Wind wind )
	{
		m_InBacume			= false;
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			addDamageFromMagics( wind.m_Pow );
		}
		return;
	}
	//	-----------------------------------------------------------
	public override void	onAffectMagicBomb		( MagicBombFlash magic_bomb )
	{
		if ( m_State != STATE.DEAD
		&&	 m_State != STATE.DELETE
		&&	 m_State != STATE.NON ) {
			// Bosses take a tenth of a magic bomb's power.
			addDamageFromMagics( magic_bomb.m_Pow / 10	);
		}
		return;
	}
	//	-----------------------------------------------------------
	virtual protected void	onSummonFollowers		( )
	{
		// The summon index goes to the scene manager, which may have no handler for it.
		ObjectManager.m_ParentSceneManager.SendMessage( "onSummonEnemy", m_Data.m_SummonIdx, SendMessageOptions.DontRequireReceiver );
	}
	//	-----------------------------------------------------------
	protected override void onAttackEnd	( )
	{
		// Enough damage taken during the attack turns it into a knockback and resets the sum;
		// otherwise the boss attacks again at once.
		if ( m_AccumulationDamage >= ( m_Data.m_MaxHp * c_AccumulationDamageRate / GameCtrl.FIXED_DECIMAL ) ) {
			m_AttackTarget		= null;
			m_AccumulationDamage= 0;
			doWeakMagicKnockBack();
		} else {
			setNextState( STATE.ATTACK );
		}
	}
	//	-----------------------------------------------------------
	virtual protected void	onFinishSummonFollowes	( )
	{
		setNextState( STATE.PLAY );
	}
	//	-----------------------------------------------------------
	virtual protected void	onStopDeadMotion		( )
	{
		// Clearing this flag ends any death drift that doDead applies in a subclass.
		m_IsDeadMotion		= false;
		return;
	}
}
