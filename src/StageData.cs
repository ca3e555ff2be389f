/*
 * Holds one stage's level, time limit, copy type and spawn detail list, plus the elapsed time
 * counted up by increaseStageTime. init gives defaults, and setParam replaces them and resets the
 * elapsed time.
 */
using UnityEngine;
using System.Collections.Generic;

//================================= 
/*!
  @brief    ステージデ−タ記述クラス
 */
//================================= 
[System.Serializable]
public class StageData{	
	//-----------------------------
	//!	主キー
	//-----------------------------
	public int				m_StageTime	{get; private set;}	// ステージ時間
	public int				m_StageLevel	{get; private set;}	// ステージのレベル
	public int				m_CopyTypeIdx {get; private set;}	// コピー 0:通常 1:エクレムコピー 2:ゾルムコピー
  public int        m_NowStageTime;                     // 経過ステージ時間
  // StageDataDetail
  public List<StageDataDetail>	m_Data {get; private set;}	// ステージの詳細

  public void init()
  {
    m_NowStageTime  = 0;
    m_StageTime     = 10000;
    m_StageLevel    = 1;
    m_CopyTypeIdx   = 0;
    
    m_Data = new List<StageDataDetail>();
  }

  public void setParam(
    int stage_level, 
    int stage_time, 
    int copy_type_idx, 
    List<StageDataDetail> stage_data_detail
    )
  {
    m_NowStageTime  = 0;
    m_StageLevel    = stage_level;
    m_StageTime     = stage_time;
    m_CopyTypeIdx   = copy_type_idx;
    // The list is stored as passed, so later changes made by the caller show here.
    m_Data          = stage_data_detail;
  }

  // 経過時間を増やす
  //! @res    : 現在の経過ステージ時間
  public int increaseStageTime(int val)
  {    
    // Adds val and returns the new total: starting from 0, two calls with 16 return 16 and then
    // 32.
    m_NowStageTime  += val;
    return  m_NowStageTime;
  }
  
}
