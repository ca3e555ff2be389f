/*
 * A panel with an offer button and a close button. The offer button opens an external page in the
 * device browser with the player's dragon ID appended. Both buttons replay the Dialog child's
 * scale tween and hide the panel, and Escape acts as the close button.
 */
using UnityEngine;

public class FreeAdPanel : MonoBehaviourEx
{
	//***********************************************************************
	// 関数
	//***********************************************************************
	// Use this for initialization
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update(){
		// In Unity the Android back key arrives as KeyCode.Escape; the active check keeps a hidden
		// panel from reacting.
		if( NGUITools.GetActive(gameObject) && Input.GetKeyDown(KeyCode.Escape) ){
			onFreeAdCloseButton();
		}
	}


	// フリー広告ボタン
	private void onFreeAdButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		gameCtrl.playSe(SOUND.SE_OK);
		{
			// The dragon ID and a trailing slash are appended to this base before opening.
			string url = "http://ad.smaad.jp/rewardwall/YOUR_REWARDWALL_ID/&u=";
			url = url + GameCtrl.Instance.m_DragonID + "/";
			
			Application.OpenURL( url );
		}

		
		GameObject dialog = transform.FindChild("Dialog").gameObject;
		TweenScale tweenScale = dialog.GetComponent<TweenScale>();
		tweenScale.Reset();
		tweenScale.enabled = true;
		gameObject.SetActive(false);

	}
	// フリー広告閉じるボタン
	private void onFreeAdCloseButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		gameCtrl.playSe(SOUND.SE_CANCEL);
		
		GameObject dialog = transform.FindChild("Dialog").gameObject;
		TweenScale tweenScale = dialog.GetComponent<TweenScale>();
		tweenScale.Reset();
		tweenScale.enabled = true;
		gameObject.SetActive(false);
		

	}
	

}
