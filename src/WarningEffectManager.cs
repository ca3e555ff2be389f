/*
 * Drives the warning animation on the attached Animation. onInit finds the component and poses the
 * clip at its first frame, onStartAnimation plays it, and onPause freezes or resumes every state.
 * onInit must run first, since the other two use the component it caches.
 */
using UnityEngine;


//!	ウォーニングエフェクトのアニメーション
/*! @ingroup StageScene
 */
public class WarningEffectManager : MonoBehaviourEx
{
  private Animation m_UnityAnimation;

  //=========================================================================//
  // public 関数.                                                            //
  //=========================================================================//

  //=============================
  // ! アニメーションを先頭の状態に初期化する
  //=============================
	public void onInit()
  {
    if( m_UnityAnimation == null )
    {
      m_UnityAnimation = GetComponent<Animation>();
    }
    
    onPause( false );
    
    // Enabling the state, setting time 0, sampling and disabling it again poses the object at the
    // first frame of Warning_2 without starting playback.
    AnimationState    unity_animation_state = m_UnityAnimation[ "Warning_2" ];
    unity_animation_state.enabled           = true;
    unity_animation_state.time              = 0.0f;
    m_UnityAnimation.Sample();
    unity_animation_state.enabled           = false;
  }

	//=============================
	/*!	アニメーションを再生する
	@param	な	し
	@retval	な	し
	*/
	//=============================
	public void onStartAnimation()
  {
    m_UnityAnimation.Play();
  }

	//=============================
	/*!	ポーズ時の処理
  @param	is_pause
	@retval	な	し
	*/
	//=============================
	public void onPause( bool is_pause )
  {
    foreach( AnimationState state in m_UnityAnimation )
    {
      // Speed 0 holds each state where it is, and 1 resumes the normal rate.
      state.speed = is_pause ? 0 : 1;
    }
  }
}
