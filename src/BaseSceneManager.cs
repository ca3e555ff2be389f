using UnityEngine;

/// <summary>
/// Base of every scene manager: a phase machine driven by Update, the init flag GameCtrl waits on,
/// and the suspend/resume of a cached scene.
/// A phase set with changePhase takes effect at the start of the next Update, so the scene's switch
/// sees it on the next frame, with m_IsBeginPhase true on that first frame only.
/// </summary>
public class BaseSceneManager : MonoBehaviourEx
{
	protected int		m_CurrentPhase	= 0;		// 現在のフェーズ
	protected bool		m_IsBeginPhase	= false;	// フェーズの最初のフレームだけtrue
	protected bool		m_Init			= false;	// 初期化完了
	private int			m_NextPhase		= 0;		// 次のフェーズ
	private bool		m_IsChangePhase	= false;	// フェーズ変更の予約

	public bool isInit
	{
		get { return m_Init; }
	}

	// 各シーンのAwakeから呼ぶ
	protected void onAwake()
	{
		m_Init = false;
		m_IsChangePhase = false;
	}

	// 各シーンのUpdateの先頭で呼ぶ
	protected virtual void Update()
	{
		m_IsBeginPhase = m_IsChangePhase;
		if( m_IsChangePhase == true )
		{
			m_CurrentPhase = m_NextPhase;
			m_IsChangePhase = false;
		}
	}

	public virtual void changePhase( int next_phase )
	{
		m_NextPhase = next_phase;
		m_IsChangePhase = true;
	}

	// 各シーンのPHASEをそのまま渡す形
	public void changePhase( System.Enum next_phase )
	{
		changePhase( System.Convert.ToInt32( next_phase ) );
	}

	// キャッシュされている間は非アクティブ
	public virtual void onSuspend()
	{
		m_Init = false;
		gameObject.SetActive( false );
	}

	public virtual void onResume()
	{
		gameObject.SetActive( true );
	}

	// ScriptCtrlが処理しないスクリプトコード
	public virtual void onUserParse( int script_code, int first_args, int second_args, string script_text )
	{
	}
}
