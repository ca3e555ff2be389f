/*
 * Polls the first touch each frame into static fields, so any code can read its screen position,
 * an on/off flag and a simplified phase. It also converts that position into the main camera's
 * local space on request.
 */
using UnityEngine;

public class GamePad : MonoBehaviourEx {
	public enum TOUCH_STATE {
		NONE			= 0,
		PUSH			= 1,
		STATIONARY		= 2,
		RELEASE			= 3,
	};
	
	public static Vector2 m_TouchPosition;
	public static bool m_IsTouch;
	public static TOUCH_STATE m_TouchState;
	
	#region <>	
	private void Awake() {
		m_TouchPosition = new Vector2(0, 0);
		m_IsTouch = false;
		
		Logger.log("GamePad::Awake() complete");
	}
	
	private void Update() {
		procTouch();
	}
	#endregion
	
	#region <>
	private void procTouch() {		
		m_IsTouch = false;
		
        if (Input.touchCount > 0 ) {
            m_TouchPosition = Input.GetTouch(0).position;
            m_IsTouch = true;

			switch(Input.GetTouch(0).phase) {
				case TouchPhase.Began:		m_TouchState = TOUCH_STATE.PUSH;		break;
				// Moving and holding still both map to STATIONARY, so readers cannot tell them
				// apart.
				case TouchPhase.Moved:						// no break
				case TouchPhase.Stationary:	m_TouchState = TOUCH_STATE.STATIONARY;	break;
				case TouchPhase.Ended:						// no break
				case TouchPhase.Canceled:	m_TouchState = TOUCH_STATE.RELEASE;		break;
			}
        }
        else {
			// m_TouchPosition keeps the last touch point after release.
			m_TouchState = TOUCH_STATE.NONE;
        }
	}
	#endregion
	
	#region <>
	public static Vector3 getWorldPosition() {
		
		Camera camera = Camera.main;
		// The Vector2 converts implicitly with z set to 0; the resulting world point is then
		// re-expressed relative to the camera's transform.
		Vector3 world_pos = camera.ScreenToWorldPoint(m_TouchPosition);
        world_pos = camera.transform.InverseTransformPoint(world_pos);
		
		return world_pos;
	}
	#endregion
}
