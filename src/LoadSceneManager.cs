/*
 * Drives the loading scene as a phase machine built on BaseSceneManager. Start registers the scene
 * in GameCtrl's scene cache, and Update moves NONE to SPLASH, then waits until GameCtrl reports it
 * is initialised before requesting the title scene and marking SPLASH_END. The splash methods form
 * a separate fade chain over m_SplashList. iTween fades the current sprite in and the coroutine
 * holds it for one second. A fade out follows, and its callback either advances m_SplashIdx or
 * switches to the title.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneManager : BaseSceneManager {
    public enum PHASE {
        NONE = 0,
        SPLASH,
        SPLASH_WAIT,
        SPLASH_END,

        MAX
    };

    public GameObject[] m_SplashList;
    int m_SplashIdx;

    void Awake() {
        base.onAwake();

        init(false);
    }

    void Start() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.createCacheScene(GameCtrl.SCENE.LOAD, gameObject, false);

        start();
    }

    protected override void Update() {
        base.Update();

        switch ( (PHASE)m_CurrentPhase ) {
        case PHASE.NONE:
            changePhase((int)PHASE.SPLASH);
            break;
        case PHASE.SPLASH:
            if ( GameCtrl.Instance.m_IsInit == true ) {
                GameCtrl lGameCtrl = GameCtrl.Instance;

                lGameCtrl.changeScene(GameCtrl.SCENE.TITLE);
                // SPLASH_END has no case in the switch, so Update does nothing further once the
                // change has been requested.
                changePhase((int)PHASE.SPLASH_END);
            }
            break;
        }
    }

    void init(bool is_resume) {
        // ステートの初期化
        changePhase((int)PHASE.NONE);
        if ( is_resume == true ) {
            start();
        }
    }

    void start() {
        m_Init = true;
    }

    void startSplash() {
        setFade(0.0f, 1.0f, 1.0f, "onFadeIn");
        changePhase((int)PHASE.SPLASH_WAIT);
    }

    IEnumerator waitSplash() {
        yield return new WaitForSeconds(1.0f);

        setFade(1.0f, 0.0f, 0.5f, "onFadeOut");
        changePhase((int)PHASE.SPLASH_END);
    }

    /// <summary>
    /// iTween calls onUpdate on this object with each interpolated value and then calls the named
    /// callback when done, so the callback string must match a method in this class.
    /// </summary>
    void setFade(float from, float to, float time, string callback) {
        Hashtable lArgsTable = new Hashtable();

        lArgsTable.Add("from", from);
        lArgsTable.Add("to", to);
        lArgsTable.Add("time", time);
        lArgsTable.Add("easetype", iTween.EaseType.linear);
        lArgsTable.Add("onupdate", "onUpdate");
        lArgsTable.Add("oncompletetarget", gameObject);
        lArgsTable.Add("oncomplete", callback);

        iTween.ValueTo(gameObject, lArgsTable);
    }

    public override void onSuspend() {
        base.onSuspend();
    }
    
    public override void onResume() {
        base.onResume();
        init(true);
    }

    void onFadeIn() {
        StartCoroutine("waitSplash");
    }

    void onUpdate(float value) {
        m_SplashList[m_SplashIdx].GetComponent<UISprite>().alpha = value;
    }

    void onFadeOut() {
        // With three sprites, indexes 0 and 1 advance to the next splash, and after index 2 fades
        // out the title scene is requested.
        if ( m_SplashIdx >= m_SplashList.Length - 1 ) {
            GameCtrl lGameCtrl = GameCtrl.Instance;

            lGameCtrl.changeScene(GameCtrl.SCENE.TITLE);
        }
        else {
            m_SplashIdx++;
            startSplash();
        }
    }
}
