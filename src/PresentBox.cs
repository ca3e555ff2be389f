/*
 * Notice box for presents. Its button opens the present scene only when both a session ID and a
 * dragon ID are set, and otherwise shows the login-required dialog. Its new mark is shown while
 * the present count is above zero.
 */
using UnityEngine;

// プレゼント箱
public class PresentBox : InfomationBoxBase
{
	void Awake ()
	{
		onAwake();
	}
	
	// Use this for initialization
	void Start ()
	{
		onStart();
	}
	
	
	protected override void onButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		gameCtrl.playSe(SOUND.SE_OK);
		
		//プレゼントの取得をしているか
		if ((false == string.IsNullOrEmpty(gameCtrl.m_SessionID)) && (false == string.IsNullOrEmpty(gameCtrl.m_DragonID)))
		{
			gameCtrl.changeScene(GameCtrl.SCENE.PRESENT);
		}
		else
		{
			gameCtrl.showDialog(DIALOG.NEED_LOGIN, GameCtrl.DIALOG_PHASE.NONE);
		}
	}

	// NEWメッセージがあるかどうかチェック	
	public override void checkNewMessage()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		// When no GameCtrl instance exists yet, the mark keeps its current state.
		if (gameCtrl != null)
		{
			if (gameCtrl._numPresents > 0)
			{
				setNewMessageMark( true );
			}
			else
			{
				setNewMessageMark( false );
			}
		}
	}
	
}
