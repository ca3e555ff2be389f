/*
 * Plain data for one entry of a stage's spawn list, holding a rate and five indexes.
 */
using UnityEngine;

//================================= 
/*!
  @brief    ステージデータ詳細記述クラス
 */
//================================= 
[System.Serializable]
public class StageDataDetail {

  public int      m_Rate;         // 各モンスター出現割合
  public int      m_FormationIdx; // フォーメーションのインデックス
  public int      m_EnemyIdx;     // ザコ
  public int      m_BossIdx;      // ボス
  public int      m_ExtraIdx;     // エクストラ
  public int      m_SingleIdx;    // シングル


  /// <summary>
  /// Arguments map in order onto the six fields; nothing is checked or derived.
  /// </summary>
  public StageDataDetail(int rate,
    int formation_idx,
    int enemy_idx,
    int boss_idx,
    int extra_idx,
    int single_idx
    )
  {
    this.m_Rate         = rate;
    this.m_FormationIdx = formation_idx;
    this.m_EnemyIdx     = enemy_idx;
    this.m_BossIdx      = boss_idx;
    this.m_ExtraIdx     = extra_idx;
    this.m_SingleIdx    = single_idx;
  }
}
