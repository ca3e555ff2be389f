/*
 * Target marker the player drags. While the screen is touched it follows the touch point; on the
 * first frame after release it reports itself to the scene manager, shows frame 1 and waits in
 * WAIT until finishAnimation removes it.
 */
using UnityEngine;

public class MagicTarget : MagicBase
{
	private  bool	m_isSelecting;
	public   int	m_magicType;
	public   int	m_magicPow;



	protected override void procPlay()
	{
		if(GamePad.m_IsTouch){
			Vector3 pos = GamePad.getWorldPosition();
			pos.z = transform.localPosition.z;
			transform.localPosition = pos;
			m_isSelecting = true;
		}else if(m_isSelecting){
			m_isSelecting = false;
			ObjectManager.m_ParentSceneManager.SendMessage("onSetMagicTarget", this);
			m_UnityAnimation.Play();
			m_SpriteAnimation.SetFrame("MagicTarget", 1);
			setNextState(STATE.WAIT);
		}
	}

	public void setParam(int magic_type, int use_magic_pow)
	{
		m_isSelecting = false;
		m_magicType = magic_type;
		m_magicPow = use_magic_pow;
		setNextState(STATE.PLAY);
	}

	public void finishAnimation()
	{
		ObjectManager.m_ParentSceneManager.SendMessage("onMagicTargetHidden");
		isKilled = true;
	}
}
