/*
 * Needle sprite that replays its animation after a random wait. onStartAnimation stores the clip
 * name and starts a wait, Update counts it down while unpaused and plays the clip at zero, and
 * each finished animation starts a new wait.
 */
using UnityEngine;

public class TrapNeedle : MonoBehaviourEx
{
	private exSpriteAnimation	m_SpriteAnimation;			//アニメーション用オブジェクト
	private int					m_Delay;						//タイミング遅延
	private bool				m_IsPause;					//ポーズ中かどうか
	private string				m_AnimationName;			//アニメーション名



	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake()
	{
		m_SpriteAnimation			= GetComponent<exSpriteAnimation>();

		m_Delay						= 0;
		m_AnimationName				= string.Empty;
	}

	private void Update()
	{
		// A delay of zero means idle. The clip plays only on the frame the count reaches zero.
		if(!m_IsPause && m_Delay > 0){
			m_Delay --;
			if(m_Delay == 0){
				m_SpriteAnimation.Play(m_AnimationName);
			}
		}
	}

	//タイミング遅延セット:遅延なしだと同じタイミングになる
	//アニメーション終了時に遅延セット(onAnimationFinish)
	private void setDelay()
	{
		// Random.Range with ints leaves out the upper bound, so the wait is 1 to 59 frames.
		m_Delay = Random.Range(1, 60);
	}

	private void onPause(bool is_pause)
	{
		m_IsPause = is_pause;
		if(m_SpriteAnimation != null){
			if(is_pause){
				m_SpriteAnimation.Pause();
			}else{
				m_SpriteAnimation.Resume();
			}
		}
	}

	//アニメーション開始
	private void onStartAnimation(string animation_name)
	{
		m_AnimationName = animation_name;
		setDelay();			//棘の発射遅延開始
	}


	private void onAnimationFinish()
	{
		setDelay();			//棘の発射遅延開始
	}
}
