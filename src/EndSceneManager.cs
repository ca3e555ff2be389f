/*
 * Ends the application: once the scene is registered as the cached END scene on Start, the
 * per-frame update in the NONE or MAIN phase quits and kills the running process.
 */
using UnityEngine;
using System.Diagnostics;

public class EndSceneManager : BaseSceneManager{
	public enum PHASE{
		NONE,
		MAIN,
		END,
		MAX,
	};

	// Use this for initialization
	void Awake(){
		onAwake ();
	}

	void Start () {
		GameCtrl.Instance.createCacheScene (GameCtrl.SCENE.END, gameObject, false);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();		

		switch ((PHASE)m_CurrentPhase) {
		case PHASE.NONE:
			Application.Quit();
			// Killing the current process ends it at once instead of waiting for Quit's normal
			// shutdown.
			Process.GetCurrentProcess().Kill();
			changePhase ((int)EndSceneManager.PHASE.END);
			break;
		case PHASE.MAIN:
			Application.Quit();
			Process.GetCurrentProcess().Kill();
			changePhase ((int)EndSceneManager.PHASE.END);
			break;
		}
	}

	public override void onSuspend(){
		base.onSuspend ();
	}
	
	public override void onResume(){
		base.onResume ();
	}
}
