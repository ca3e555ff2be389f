/*
 * User registration dialog. Each time it is enabled, it moves its Body according to the current
 * scene and, outside the options scene, shows a banner ad. Closing plays the scale and fade
 * tweens, hides the parent, resets both checkboxes to checked, hides the ad under the same scene
 * test and tells GameCtrl the dialog has closed.
 */
using UnityEngine;

public class UserRegistDialog : MonoBehaviourEx
{
    //***********************************************************************
	// ステータス
	//***********************************************************************
    // ダイアログチェック
	public UICheckbox		checkboxIsAnnounce;
	public UICheckbox		checkboxIsAddressSearch;
    
	
	// ---------------------------------------------------
	
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
    
	private void OnEnable()
	{
        GameCtrl gameCtrl = GameCtrl.Instance;
        Vector3 bodyPos = Vector3.zero;
        
        // The options scene puts the body at (0, -14), the status scene at (43, -27), and any
        // other scene at the origin.
        if ( gameCtrl.getCurrentSceneID() == GameCtrl.SCENE.OPTION )
    	{
            bodyPos.y = -14;
    	}
    	else if ( gameCtrl.getCurrentSceneID() == GameCtrl.SCENE.STATUS )
    	{
            bodyPos.x = 43;
            bodyPos.y = -27;
    	}
        GameObject body = transform.FindChild("Body").gameObject;
        body.transform.localPosition = bodyPos;
        if( gameCtrl.getCurrentSceneID() != GameCtrl.SCENE.OPTION ) gameCtrl.showFamilyAd( FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER , true );
	}

	private void closeUserRegistDialog()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		GameObject body = transform.FindChild("Body").gameObject;
	    TweenScale tweenScale = body.GetComponent("TweenScale") as TweenScale;
	    tweenScale.Reset();
	    tweenScale.enabled = true;
	    
	    GameObject tempObj = transform.FindChild("BlackBg").gameObject;
		TweenAlpha tempTween = tempObj.GetComponent("TweenAlpha") as TweenAlpha;
        tempTween.Reset();
		tempTween.enabled = true;

		// The parent object is hidden, not just this dialog; the tweens started above are on this
		// dialog's own children.
		NGUITools.SetActiveSelf(gameObject.transform.parent.gameObject, false);
		
		// 初期化
		checkboxIsAnnounce.isChecked = true;
		checkboxIsAddressSearch.isChecked = true;
		
		if( gameCtrl.getCurrentSceneID() != GameCtrl.SCENE.OPTION ) gameCtrl.hideFamilyAd();
	    gameCtrl.closeUserRegistDialog();
	    
	}
	
	
	// ダイアログ上の「戻る」
	//NGUI用記述
	private void onBackButton()
	{
		onUserRegistCancelButton();
	}
	
	
	// ユーザー登録
	private void onUserRegistButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		gameCtrl.playSe(SOUND.SE_OK);
		
		// The checkbox is read before closeUserRegistDialog resets it to checked. Only the
		// announce box is copied out; the address-search box is only reset on close.
		gameCtrl.m_IsAnnounce = checkboxIsAnnounce.isChecked;
        
        closeUserRegistDialog();

        // The next dialog opens only after this one has been closed.
        gameCtrl.showDialog( DIALOG.USER_REGIST, GameCtrl.DIALOG_PHASE.USER_REGIST );
	}
    
	// ユーザー登録キャンセル
	private void onUserRegistCancelButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		gameCtrl.playSe(SOUND.SE_CANCEL);
        
		closeUserRegistDialog();
	}
    
	private void onActivate( bool in_isCheck )
	{

	}
	
}
