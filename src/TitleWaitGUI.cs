/*
 * Wait overlay for the title screen. Enabling it shows the background, icon and label at once.
 * hide removes the icon and label, fades the background by 0.1 a frame (about ten frames), then
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class TitleWaitGUI : MonoBehaviourEx {
  public UISprite Background;
  public GameObject WaitIcon;
  public GameObject WaitLabel;

  void Start() {
    GameCtrl gameCtrl = GameCtrl.Instance;

    // Needs a child named WaitLabel with a UILabel; its text comes from the string table.
    Transform trn = transform.FindChild( "WaitLabel" );
    var label     = trn.GetComponent<UILabel>();
    label.text    = gameCtrl.getString(STRING.TITLE_SERVER_CHECK_WAIT);
  }

  void OnEnable() {
    Background.alpha = 1;
    WaitIcon.SetActive( true );
    WaitLabel.SetActive( true );

    // Coroutines are started and stopped by name, so each state stops the other's fade before
    // starting its own.
    StopCoroutine( "HideStart" );
    StartCoroutine( "ShowStart" );
  }

  IEnumerator ShowStart() {
    while( Background.alpha < 1f ) {
      Background.alpha += 0.1f;

      yield return null;
    }


    Background.alpha = 1f;
    yield break;
  }


  IEnumerator HideStart() {
    while( Background.alpha > 0f ) {
      Background.alpha -= 0.1f;

      yield return null;
    }


    Background.alpha = 0f;

    gameObject.SetActive( false );
    yield break;
  }

  public void hide() {
    WaitIcon.SetActive( false );
    WaitLabel.SetActive( false );

    StopCoroutine( "ShowStart" );
    StartCoroutine( "HideStart" );
  }


}
