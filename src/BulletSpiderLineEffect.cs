/*
 * Visual for a spider-line hold. startEffect plays the sprite animation once per run, and onPause
 * freezes or resumes both animation systems. onStartFadeOut plays the Unity clip. onFinishEffect
 * hides the object and sends onFinishRestrict to m_EffectTarget, which must handle that message.
 */
using UnityEngine;

public class BulletSpiderLineEffect : MonoBehaviourEx
{
	exSpriteAnimation	m_SpriteAnimation;
	Animation			m_UnityAnimation;
	bool				m_IsProc;
	public	GameObject	m_EffectTarget;
//	===========================================================
	void	Awake				( )
	{
		m_SpriteAnimation	= GetComponent<exSpriteAnimation>();
		m_UnityAnimation	= GetComponent<Animation>();
		m_IsProc			= false;
		return;
	}
	//	-----------------------------------------------------------
	public void	startEffect			( )
	{
		// Repeat calls are ignored until onFinishEffect clears the flag.
		if ( !m_IsProc ) {
			m_IsProc		= true;
			m_SpriteAnimation.PlayDefault();
		}
		return;
	}
	//	-----------------------------------------------------------
	public void	onPause				( bool is_pause )
	{
		if ( is_pause ) {
			m_SpriteAnimation.Pause();
		} else {
			m_SpriteAnimation.Resume();
		}

		foreach( AnimationState	state in m_UnityAnimation ) {
			// A speed of 0 freezes every Unity clip state, and 1 restores normal speed.
			state.speed	= is_pause ? 0 : 1;
		}
		return;
	}
	//	-----------------------------------------------------------
	void	onStartFadeOut				( )
	{
		m_UnityAnimation.Play();
		return;
	}
	//	-----------------------------------------------------------
	void	onFinishEffect				( )
	{
		m_IsProc		= false;
		NGUITools.SetActiveSelf( gameObject, false );
		m_EffectTarget.SendMessage( "onFinishRestrict" );
		return;
	}
}
