/*
 * On/off switch made of two child buttons, Enable and Disable, each with a Sprite child. setEnable
 * stores the state and swaps the two sprite names. The button handlers raise _onSelect only when a
 * press would change the state and never change isOn themselves, so a listener must call setEnable
 * to apply it.
 */
using UnityEngine;

/// <summary>
/// Radioボタン
/// </summary>
public class RadioButton : MonoBehaviourEx
{
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------

	//-----------------------------
	//	公開メソッド
	//-----------------------------
	//-----------------------------
	//	非公開メソッド
	//-----------------------------
	void Awake()
	{
		// Needs the child paths Enable/Sprite and Disable/Sprite; isOn starts true, but the
		// sprites keep their scene values until setEnable runs.
		GameObject objEnable = transform.FindChild( "Enable" ).gameObject;
		objEnable = objEnable.transform.FindChild( "Sprite" ).gameObject;
		enableSprite = objEnable.GetComponent<UISprite>();

		GameObject objDisable = transform.FindChild( "Disable" ).gameObject;
		objDisable = objDisable.transform.FindChild( "Sprite" ).gameObject;
		disableSprite = objDisable.GetComponent<UISprite>();

		isOn = true;

		_onSelect = null;
	}

	//=============================
	/*!	オン状態を取得する
		@param	non
		@retval	オン状態かどうか
	*/
	//=============================
	public bool getEnable()
	{
		return isOn;
	}


	//=============================
	/*!	オン状態をセットする
		@param	in_isOn	オン状態かどうか
		@retval	non
	*/
	//=============================
	public void setEnable( bool in_isOn )
	{
		isOn = in_isOn;

		if( isOn == true )
		{
			enableSprite.spriteName = "common_button_on";
			disableSprite.spriteName = "common_button_off";
		}
		else
		{
			enableSprite.spriteName = "common_button_off";
			disableSprite.spriteName = "common_button_on";
		}
	}

	//=============================
	/*!	オンボタンを押したときの処理
		@param	non
		@retval	non
	*/
	//=============================
	private void onEnableButton()
	{
		// Pressing the on button while already on, or with no listener attached, does nothing.
		if( isOn == false
		&&	_onSelect != null )
		{
			_onSelect( this, true );
		}
	}

	//=============================
	/*!	オフボタンを押したときの処理
		@param	non
		@retval	non
	*/
	//=============================
	private void onDisableButton()
	{
		if( isOn == true
		&&	_onSelect != null )
		{
			_onSelect( this, false );
		}
	}

	//-----------------------------
	//	公開変数
	//-----------------------------
	public delegate void SelectEvent( RadioButton in_radioButton, bool in_isOn );
	public event SelectEvent _onSelect;


	//-----------------------------
	//	非公開変数
	//-----------------------------
	private UISprite enableSprite;
	private UISprite disableSprite;
	private bool isOn;
}
