/*
 * Releases a delayed bat that flies off diagonally. After the delay in WAIT it moves to the stored
 * position and starts both animations. In PLAY it adds a force that grows every frame, until
 * onFinishAnimation kills it.
 */
using UnityEngine;

public class SuccubusBat : BaseObject {
	private int m_WaitCount;
	private Vector3 m_ReservePos;
	
	protected override STATE proc() {
		if (m_State != STATE.PAUSE) {
			procPlay();
		}
		return m_State;
	}
	
	public void setParam(float x, float y, float z, int delay, bool is_even) {
		m_ReservePos = new Vector3(x, y, z);
		m_WaitCount = delay;
		m_NextState = STATE.WAIT;
		// Even-numbered bats drift left and odd ones right, both rising at 3 per frame.
		m_Force = new Vector3(is_even ? -0.5f : 0.5f, 3, 0);
	}
	
	private void procPlay() {
		if (m_State == STATE.WAIT) {
			if (m_WaitCount == 0) {
				setLocalPos(m_ReservePos.x, m_ReservePos.y, m_ReservePos.z);
				m_SpriteAnimation.PlayDefault();
				m_UnityAnimation.Play();
				m_NextState = STATE.PLAY;
			}
			m_WaitCount--;
		} else if (m_State == STATE.PLAY) {
			addForce(m_Force);
			// Each frame the sideways speed grows by 0.1 away from zero and the upward speed by
			// 0.1; for example, (0.5, 3) becomes (0.6, 3.1).
			m_Force.x += m_Force.x > 0 ? 0.1f : -0.1f;
			m_Force.y += 0.1f;
		}
	}
	
	override public void onPause(bool is_pause) {
		setPause(is_pause);
		setPauseAnimationClip(is_pause);
		if (m_SpriteAnimation != null) {
			if (is_pause) {
				m_SpriteAnimation.Pause();	//exSpriteAnim
			} else {
				m_SpriteAnimation.Resume();	//exSpriteAnim
			}
		}
	}
	
	public void onFinishAnimation() {
		isKilled = true;
	}
}
