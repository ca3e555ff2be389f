/*
 * Plays the prologue script. On the first Update in NONE it sets up ScriptCtrl with "db_prologue",
 * starts the prologue BGM and moves to MAIN, where it idles. onScriptFinish records in the save
 * data that the prologue was read and changes to the status scene. On resume init goes back to
 * NONE, so the setup runs again.
 */
using UnityEngine;
using MiniJSON;

public class PrologueSceneManager : BaseSceneManager
{
	// Inspector.
	public GameObject m_ScriptSystem;

    // Enum.
    public enum PHASE
    {
        NONE,       // なし.
        MAIN,       // メイン.
        MAX
    };

    // Method.
    void Awake()
    {
        // 他所でも呼び出されている可能性あるので入れています
        this.onAwake();

        this.init(false);
    }

    void Start()
    {
        GameCtrl.Instance.createCacheScene(GameCtrl.SCENE.PROLOGUE, this.gameObject, false);

        this.start();
    }

    protected override void Update()
    {
        base.Update();

        PHASE eNowPhase = (PHASE)m_CurrentPhase;
        switch (eNowPhase)
        {
            case PHASE.NONE:
				{
					this.m_ScriptSystem.GetComponent<ScriptCtrl>().setUp("db_prologue", this);
					GameCtrl.Instance.playBgm(SOUND.BGM_PROLOGUE, true);
					// Moving to MAIN right away makes the setup run only once per entry to NONE.
					this.changePhase(PHASE.MAIN);
				}
                break;
            case PHASE.MAIN:
                break;
        }
    }

    // フェーズ移行.
    private void init(bool is_resume)
    {
        // フェーズ作成.
        this.changePhase(PHASE.NONE);

        // リジューム時のみ.
        if (is_resume)
        {
            start();
        }
    }

    // Unity側からのスタート作業.
    private void start()
    {
        this.m_Init = true;
    }

    public override void onSuspend()
    {
        base.onSuspend();
    }

    public override void onResume()
    {
        base.onResume();
        // Going back to NONE makes the next Update set up the script and the BGM again.
        init(true);
    }

    void onScriptFinish()
    {
		// プロローグすでに読んだ.
		GameCtrl.Instance.m_GameSaveData.m_IsFinishPrologue = true;

        // The prologue flag is set before the scene changes.
        GameCtrl.Instance.changeScene(GameCtrl.SCENE.STATUS);

        Logger.log("** onScriptFinish()");
    }

}
