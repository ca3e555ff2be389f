/*
 * Delays an explosion. setParam stores a position and a frame delay and enters WAIT. Each unpaused
 * frame counts down, and on the frame the count reaches zero the bomb moves into place and plays
 * its explosion; onFinishExplode then kills it.
 */
using UnityEngine;

public class SkeltonTankBomb : BaseObject {
	private int m_WaitCount;
	private Vector3 m_ReservePos;

	private void Start () {
		m_SpriteAnimation = GetComponent<exSpriteAnimation>();	//exSpriteAnim
	}

	protected override STATE proc() {
		if (m_State != STATE.PAUSE) {
			procPlay();
		}
		return m_State;
	}

	public void setParam(float x, float y, float z, int delay) {
		m_ReservePos = new Vector3(x, y, z);
		m_WaitCount = delay;
		m_NextState = STATE.WAIT;
	}

	private void procPlay() {
		if (m_State == STATE.WAIT) {
			// A delay of 0 fires on the first WAIT frame and a delay of 3 on the fourth. A
			// negative delay never fires, because the count only goes down.
			if (m_WaitCount == 0) {
				setLocalPos(m_ReservePos.x, m_ReservePos.y, m_ReservePos.z);
				m_SpriteAnimation.PlayDefault();
				m_NextState = STATE.PLAY;
			}
			m_WaitCount--;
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

	public void onFinishExplode() {
		isKilled = true;
	}
}
