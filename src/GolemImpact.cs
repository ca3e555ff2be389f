/*
 * Plays a one-shot impact sprite animation at the point given to setParam, and is killed when
 * onFinishAnimation arrives; proc does nothing per frame. setParam uses the sprite animation
 * cached in Start, so Start must run first.
 */
using UnityEngine;

public class GolemImpact : BaseObject {
	private void Start () {
		m_SpriteAnimation = GetComponent<exSpriteAnimation>();	//exSpriteAnim
	}

	protected override STATE proc() {
		return m_State;
	}

	public void setParam(float x, float y, float z) {
		setLocalPos(x, y, z);
		m_SpriteAnimation.PlayDefault();
		m_NextState = STATE.PLAY;
	}

	override public void onPause(bool is_pause) {
		setPause(is_pause);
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
