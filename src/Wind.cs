/*
 * Wind spell that waits a delay, appears at its target and pushes enemies. Enemy-layer objects
 * that enter left of it are recorded and told they are affected, while those at or right of it are
 * released at once. When the animation ends, every recorded enemy is released and the spell is
 * marked dead; animation events turn the collider on and off.
 */
using UnityEngine;

public class Wind : MagicBase
{
	public    int        m_KnockBackRange;		// ノックバック距離
	private GameObject[] m_BacumeTargetList;	// ノックバックの対象
	private BoxCollider m_BoxCollider;



	private void Start()
	{
		m_BoxCollider = gameObject.GetComponent<BoxCollider>();
	}


	protected override void procWait()
	{
		if(m_Delay <= 0){
			setLocalPos(m_TargetPos.x, m_TargetPos.y, m_TargetPos.z);
			m_SpriteAnimation.PlayDefault();
			GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_C);
			setNextState(STATE.PLAY);
		}else{
			m_Delay--;
		}
	}

	public void setParam(float x, float y, int pow, int knockback_range, int delay)
	{
		m_TargetPos = new Vector3(x, y, transform.localPosition.z);
		m_Pow = pow;
		m_KnockBackRange = knockback_range;
		m_Delay = delay;

		// Each cast gets a new 2048-slot list, filled at the first empty slot. An enemy that
		// enters when the list is full is still affected but gets no release call at the end.
		m_BacumeTargetList = new GameObject[2048];

		setNextState(STATE.WAIT);
	}

	private void OnTriggerEnter(Collider col)
	{
		GameObject col_obj = col.gameObject;
		if(col_obj.layer == LayerMask.NameToLayer("enemy")){
			//後ろにいた場合
			float distance = col_obj.transform.localPosition.x - gameObject.transform.localPosition.x;
			// Enemy x minus spell x. An enemy at or right of the spell gets a sound and an
			// immediate release instead of a push.
			if(distance >= 0){
				GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_C2);
				col_obj.SendMessage("onFinishAffectWindMagic", this);
			}else{
				for(int i=0; i<m_BacumeTargetList.Length; i++){
					if(m_BacumeTargetList[i] == null){
						m_BacumeTargetList[i] = col_obj;
						break;
					}
				}
				col_obj.SendMessage("onAffectWindMagic", this);
			}
		}
	}

	private void onAnimationFinish()
	{
		GameCtrl.Instance.playSe(SOUND.SE_USE_SKILL_C2);
		for(int i=0; i<m_BacumeTargetList.Length; i++){
			if(m_BacumeTargetList[i] != null){
				// Empty slots are skipped, and a target with no matching handler is passed over
				// without an error.
				m_BacumeTargetList[i].SendMessage("onFinishAffectWindMagic", this, SendMessageOptions.DontRequireReceiver);
			}
		}

		setNextState(STATE.DEAD);
	}

	private void onWindStart()
	{
		m_BoxCollider.enabled = true;
	}


	private void onWindFinish()
	{
		m_BoxCollider.enabled = false;
	}
}
