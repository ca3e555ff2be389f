/*
 * Announcement button on the info-box base: a press plays the OK sound, then opens the news panel
 * only when both the session and dragon IDs are non-empty, and otherwise shows the login-needed
 * dialog.
 */
using UnityEngine;

public class AnnounceBox : InfomationBoxBase {

	public GameObject newsInfoPanel;
	
	public AnnounceBox(){
	}
	
	protected void Awake()
	{
		onAwake();
	}
	
	void Start()
	{
		onStart();
	}
	
	protected override void onButton(){
        GameCtrl gameCtrl = GameCtrl.Instance;
        gameCtrl.playSe(SOUND.SE_OK);		
        if(!string.IsNullOrEmpty(gameCtrl.m_SessionID) && !string.IsNullOrEmpty(gameCtrl.m_DragonID)) {
			NGUITools.SetActiveSelf(newsInfoPanel, true);
		} else {
            gameCtrl.showDialog(DIALOG.NEED_LOGIN, GameCtrl.DIALOG_PHASE.NONE);
		}
	}

    public override void checkNewMessage() 
    {
		GameCtrl gameCtrl = GameCtrl.Instance;
		// Without a controller instance the mark keeps whatever state it had.
		if(gameCtrl != null){
			if(gameCtrl.m_isNewInfomation){
				setNewMessageMark(true);
			}else{
				setNewMessageMark(false);
			}
		}
	}
}
