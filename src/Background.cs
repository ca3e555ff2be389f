using UnityEngine;

/// <summary>
/// Static background whose field image is picked by sprite frame index; proc does nothing but
/// report the state.
/// </summary>
public class Background : BaseObject {


	//################################################
	// define.
	//################################################
	private	const	string	c_FieldAnimationName	= "Field";		// 背景変更用のアニメーションネーム


	/// <summary>
	/// Proc this instance.
	/// </summary>
	protected override STATE proc() {
		
		return m_State;
	}


	/// <summary>
	/// Sets the parameter.
	/// </summary>
	/// <param name="field_idx">Field index.</param>
	public void setParam(int field_idx) {

		//each動画の背景画像フレーム数指定
		m_SpriteAnimation.SetFrame(c_FieldAnimationName, field_idx);

	}


	/// <summary>
	/// Ons the pause.
	/// </summary>
	/// <param name="is_pause">Is pause.</param>
	public override void onPause(bool is_pause) {

		setPause( is_pause );
		setPauseAnimationClip( is_pause );

	}


	
	//------------
	// message.
	//------------

	/// <summary>
	/// Ons the start shake.
	/// </summary>
	public void onStartShake() {
		
		m_UnityAnimation.Play ();
	}

}
