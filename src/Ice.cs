/*
 * Ice spell that waits a set number of proc calls, then jumps to its fixed target, plays its
 * animation and sound, and sends hits on enemy-layer objects to them through SendMessage.
 * Animation events turn its collider on and off, and the end of the animation marks it dead.
 */
using UnityEngine;

public class Ice : MagicBase
{
	public	int		m_FreezeTime;		// 凍結時間
	public	GameObject	m_Particle;	// 氷の粒パーティクル



	protected override void procWait()
	{
		// m_Delay counts proc calls. With delay 3, three calls count it down to 0 and the spell
		// appears on the fourth.
		if(m_Delay <= 0){
			setLocalPos(m_TargetPos.x, m_TargetPos.y, m_TargetPos.z);
			m_SpriteAnimation.PlayDefault();
			GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_B);
			setNextState(STATE.PLAY);
		}else{
			m_Delay--;
		}
	}

	public void setParam(float x, float y, int pow, int freeze_time, int delay)
	{
		// Keeps the current z, so the caller moves the spell only in x and y.
		m_TargetPos = new Vector3(x, y, transform.localPosition.z);
		m_Pow = pow;
		m_FreezeTime = freeze_time;
		m_Delay = delay;

		setNextState(STATE.WAIT);
	}

	private void OnTriggerEnter(Collider col)
	{
		GameObject col_obj = col.gameObject;
		if(col_obj.layer == LayerMask.NameToLayer("enemy")){
			col_obj.SendMessage("onAffectIceMagic", this);
		}
	}

	private void onHitTriggerOn()
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
		m_Particle.SetActive(true);
	}

	private void onHitTriggerOff()
	{
		GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_B2);
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	private void onAnimationFinish()
	{
		setNextState(STATE.DEAD);
	}
}
