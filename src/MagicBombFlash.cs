/*
 * Flash stage of the bomb. setParam starts its own sprite, its Unity animation and two child
 * sprite animations together, enemy-layer triggers get onAffectMagicBomb with this object, and the
 * end of the animation marks it dead.
 */
using UnityEngine;

public class MagicBombFlash : MagicBase
{
	public GameObject	m_MagicBombEffect;
	public GameObject	m_MagicBombCircle;



	public void setParam(int pow)
	{
		m_Pow = pow;
		m_SpriteAnimation.PlayDefault();
		m_UnityAnimation.Play();
		m_MagicBombEffect.GetComponent<exSpriteAnimation>().PlayDefault();
		m_MagicBombCircle.GetComponent<exSpriteAnimation>().PlayDefault();

		setNextState(STATE.PLAY);
	}

	private void OnTriggerEnter(Collider col)
	{
		GameObject col_obj = col.gameObject;
		if(col_obj.layer == LayerMask.NameToLayer("enemy")){
			col_obj.SendMessage("onAffectMagicBomb", this);
		}
	}

	public void onAnimationFinish()
	{
		setNextState(STATE.DEAD);
	}
}
