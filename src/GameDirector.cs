/*
 * Adjusts enemy spawn intervals during a stage based on how the player is doing. initDirector
 * derives base, floor and step values for the single and formation spawn intervals, plus an
 * expected enemy total. checkStrength is then called repeatedly with the elapsed stage time and
 * recomputes time, destroy and HP percentages. On each interval tick it shortens both spawn
 * intervals by one step while the player outpaces the clock with HP to spare. updateHp supplies
 * the HP that checkStrength reads, and getNextPopTime hands the current intervals to the spawner;
 * initDirector must run first because checkStrength divides by values it sets.
 */
using UnityEngine;

public class GameDirector : MonoBehaviourEx
{
	public enum POPTIME_TYPE
	{
		SINGLE		= 0,
		FORMAION	= 1,
	};
	
	#region <vars>
	
	/// <summary>
	/// Serves both as the number of reduction steps between base and floor and as the 10%
	/// elapsed-time threshold in checkStrength.
	/// </summary>
	private const int c_CheckWaitDefault	= 10;	// ステージ強度チェックのインターバルの基本値
	private const int c_HpRateBorder		= 50;	// ステージ強度のHP残量の境界値
	
	[HideInInspector] public int m_StageTime;					// ステージ時間
	[HideInInspector] public int m_BaseSinglePopTime;			// 単体出現時間の基本値
	[HideInInspector] public int m_BaseFormationPopTime;		// 編隊出現時間基本値
	[HideInInspector] public int m_EnemyMaxOfExpected;			// ステージ上の推定最大敵数
	[HideInInspector] public int m_NextSinglePopTime;			// 単体出現時間の試行値
	[HideInInspector] public int m_NextFomationPopTime;			// 編隊出現時間の試行値
	[HideInInspector] public int m_WaitCheckTime;				// 試行値チェックのインターバル
	[HideInInspector] public int m_BorderSinglePopTime;			// 単体出現時間の境界値
	[HideInInspector] public int m_BorderFormationPopTime;		// 編隊出現時間の境界値
	[HideInInspector] public int m_DecreaseSinglePopTime;		// 単体出現時間の減少値
	[HideInInspector] public int m_DecreaseFormationPopTime;	// 編隊出現時間の減少値
	[HideInInspector] public int m_StrengthLevel;				// ステージ強度（強度レベル）
	[HideInInspector] public int m_StageTimeRate;				// ステージ強度のステージ時間分
	[HideInInspector] public int m_DestroyRate;					// ステージ強度の破壊率分
	[HideInInspector] public int m_HpRate;
	
	private int m_Hp;
	private int m_MaxHp;
	
	#endregion
	
	#region <public>
	
	// ディレクタの初期化
	public void initDirector(int single_pop_time, int formation_pop_time, int max_copy_num, int stage_time, System.Collections.Generic.List<StageDataDetail> stage_detail, int max_hp)
	{
		m_StrengthLevel		= 0;
		m_StageTimeRate		= 0;
		m_DestroyRate 		= 0;
		m_HpRate			= 100;
		
		m_MaxHp				= max_hp;
		m_Hp				= m_MaxHp;
		
		// ステージ時間
		m_StageTime				= stage_time;
		// 基本値
		m_BaseSinglePopTime		= single_pop_time;
		m_BaseFormationPopTime	= formation_pop_time;
		// 境界値
		m_BorderSinglePopTime		= m_BaseSinglePopTime / 2;
		m_BorderFormationPopTime	= m_BaseFormationPopTime / 2;
		// 試行値
		m_NextSinglePopTime			= m_BaseSinglePopTime;
		m_NextFomationPopTime		= m_BaseFormationPopTime;
		// 減少値
		m_DecreaseSinglePopTime 	= (m_BaseSinglePopTime - m_BorderSinglePopTime) / c_CheckWaitDefault;
		m_DecreaseFormationPopTime	= (m_BaseFormationPopTime - m_BorderFormationPopTime) / c_CheckWaitDefault;
		// 一体あたりの編隊数おおざっぱな算定（敵数決定するときに死ぬ）
		int formation_size = 0;
		
		// A copy count of 1 is kept; other counts are halved with integer division, so 4 becomes 2
		// and 3 becomes 1.
		max_copy_num = max_copy_num == 1 ? max_copy_num : Mathf.FloorToInt(max_copy_num / 2);
		
		// Keeps the formation index of the last entry whose enemy index is nonzero, because later
		// entries overwrite earlier ones.
		foreach (var data in stage_detail) {
			if (data.m_EnemyIdx != 0) {
				formation_size = data.m_FormationIdx;
			}
		}
		
		// Buckets the index into a rough per-formation enemy count: 0 or less gives 0, 1 gives 1,
		// 2 to 6 give 2, 7 to 15 give 3, and 16 and up give 5.
		if ( formation_size <= 0 ) {
			formation_size = 0;
		}
		else if ( formation_size > 0 && formation_size <= 1 ) {
			formation_size = 1;
		}
		else if ( formation_size >= 1 && formation_size < 7 ) {
			formation_size = 2;
		}
		else if ( formation_size >= 7 && formation_size < 16 ) {
			formation_size = 3;
		}
		else if ( formation_size >= 16 ) {
			formation_size = 5;
		}
		
		// チェックインターバル
		m_WaitCheckTime = Mathf.FloorToInt(m_StageTime / c_CheckWaitDefault);
		// 最大敵数の想定値
		m_EnemyMaxOfExpected = Mathf.FloorToInt(stage_time / single_pop_time) + Mathf.FloorToInt(stage_time / formation_pop_time) * formation_size * max_copy_num;
		
		// Clamped to at least 1 because checkStrength divides by it.
		if ( m_EnemyMaxOfExpected < 1 ) { m_EnemyMaxOfExpected = 1; }
	}
	
	// ステージ強度をチェック
	public void checkStrength(int now_stage_time)
	{
		System.Collections.Generic.Dictionary<int, int> destroy_enemy_list = GameCtrl.Instance.m_GameSaveData.m_DestroyEnemyIDList;
		int destroy_count = 0;
		
		foreach(int i in destroy_enemy_list.Keys) { destroy_count += destroy_enemy_list[i]; }
		
		// ステージ時間率
		m_StageTimeRate	= Mathf.FloorToInt(now_stage_time * 100 / m_StageTime);
		// 破壊率
		m_DestroyRate	= Mathf.FloorToInt(destroy_count * 100 / m_EnemyMaxOfExpected);
		// HP残量
		m_HpRate		= Mathf.FloorToInt(m_Hp * 100 / m_MaxHp);
		
		// The rates are refreshed on every call, but the intervals change only when the countdown
		// runs out, so with stage_time 3000 the adjustment runs on one call in 301.
		if (m_WaitCheckTime > 0) {
			m_WaitCheckTime--;
			return;
		}
		
		m_WaitCheckTime = Mathf.FloorToInt(m_StageTime / c_CheckWaitDefault);
		
		// ステージ時間はプレイ率１０％より後かつ破壊率を超えたらかつＨＰ５０％以上
		if ( m_StageTimeRate > c_CheckWaitDefault && m_StageTimeRate < m_DestroyRate && m_HpRate > c_HpRateBorder )
		{
			m_NextSinglePopTime		-= m_DecreaseSinglePopTime;
			m_NextFomationPopTime	-= m_DecreaseFormationPopTime;
			
			// Clamps at the floor so that integer rounding of the step cannot push an interval
			// below half its base.
			if ( m_NextSinglePopTime < m_BorderSinglePopTime ) {
				m_NextSinglePopTime = m_BorderSinglePopTime;
			}
			if ( m_NextFomationPopTime < m_BorderFormationPopTime ) {
				m_NextFomationPopTime = m_BorderFormationPopTime;
			}
			
			m_StrengthLevel++;
		}
	}

	public int getNextPopTime(POPTIME_TYPE type)
	{
		switch(type) {
			case POPTIME_TYPE.SINGLE:		return m_NextSinglePopTime;
			case POPTIME_TYPE.FORMAION:		return m_NextFomationPopTime;
			// Unknown types yield 0.
			default:						return 0;
		}
	}
	
	/// <summary>
	/// Only m_Hp changes here; m_HpRate follows on the next checkStrength call.
	/// </summary>
	public void updateHp(int hp)
	{
		m_Hp = hp;
	}
	
	#endregion
}
