/*
 * Base for the notice boxes. onAwake caches the child Button's UIButton and its newMark child,
 * which setNewMessageMark and setEnable rely on, so a subclass must call it from Awake. onStart
 * then asks the virtual checkNewMessage to update the mark.
 */
using UnityEngine;


// 右上4つのお知らせ用ボックスの基底
public class InfomationBoxBase : MonoBehaviourEx
{
	UIButton			button;
	GameObject			newMark;
	
	protected void onAwake()
	{
		GameObject buttonObj = transform.FindChild("Button").gameObject;
		button = buttonObj.GetComponent("UIButton") as UIButton;
		newMark = buttonObj.transform.FindChild("newMark").gameObject;
	}

	protected void onStart()
	{
		checkNewMessage();
	}

	// ボタンに２Dのボタンをアタッチしてるので、そのActive、非Activeを管理します。
	protected void setNewMessageMark( bool in_flag )
	{
		newMark.SetActive(in_flag);
	}
	
	// GameObjectを描画するかどうか。
	// カウントとかが必要な時はボタンの非Activeではダメなのでこちらで。
	public void setActive(bool in_isFlag)
	{
		// Hiding the whole object hides the mark too; setEnable instead keeps the box visible and
		// only blocks presses.
		gameObject.SetActive(in_isFlag);
	}
	
	
	// ボタン機能のONOFF
	public void setEnable( bool in_isFlag )
	{
		button.isEnabled = in_isFlag;
	}
	
	
	
	// ボタンが押されたら
	//NGUI用記述
	protected virtual void onButton()
	{
	}

	
	
	// NEWメッセージがあるかどうかチェック
	public virtual void checkNewMessage()
	{
	
	}
	



}
