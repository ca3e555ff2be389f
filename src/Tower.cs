/*
 * Automatic tower that fires at the nearest enemies. setData stores the shot settings, fixes the
 * muzzle point and moves the tower to PLAY. Each PLAY proc counts the delay down, and at zero
 * createShot spawns one bullet per target and picks a new random delay. When the option is used,
 * its object is hidden when the tower fires and shown again partway through the countdown.
 */
using UnityEngine;

public class Tower : BaseObject
{
	private       Vector3		 m_StartPos = Vector3.zero;			//弾の発射地点
	private		  int			 m_TowerIdx;							//タワー種別
	private		  string		 m_ShotPrefabName;					//弾PrefabName
	private		  int			 m_ShotSpeed;						//弾の速度
	private		  int			 m_ShotNum;							//ショットする数
	private		  int			 m_ShotPow;							//弾の攻撃力
	private		  int			 m_ShotDelay;						//ショットするディレイ
	private		  int			 m_ShotDelayDef;					//ショットするディレイ初期化値
	private		  int			 m_ExplodeRange;					//爆発範囲
	public		  string		 m_TowerAnimeName = string.Empty;	//アニメ名
	private		  EnemyManager	 m_EnemyManager;					//敵クラスマネージャー
	private		  bool			 m_IsOption;						//オプションを持っているかどうか
	public		  GameObject	 m_ShotPos;							//弾のポジション
	public		  GameObject	 m_ShotOption;						//弾を打つ際のオプション



	protected override BaseObject.STATE proc()
	{
		if(m_State == STATE.PLAY){
			procShotDelay();
		}

		return m_State;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	/// <param name="tower_idx">タワー種別</param>
	/// <param name="shot_pow">弾の攻撃力</param>
	/// <param name="shot_speed">弾の速度</param>
	/// <param name="shot_num">ショットする数</param>
	/// <param name="shot_delay">ショットするディレイ</param>
	/// <param name="explode_range">爆破範囲</param>
	/// <param name="shot_prefab_name">弾のPrefab名</param>
	/// <param name="is_option">オプションの利用</param>
	/// <param name="enemy_manager">敵クラスマネージャー</param>
	public void setData(int tower_idx, int shot_pow, int shot_speed, int shot_num, int shot_delay, int explode_range, string shot_prefab_name, bool is_option, EnemyManager enemy_manager)
	{
		m_TowerIdx = tower_idx;
		m_ShotSpeed = shot_speed;
		m_ShotNum = shot_num;
		m_ShotPow = shot_pow;
		m_ShotDelay = shot_delay;
		m_ShotDelayDef = m_ShotDelay;
		m_ExplodeRange = explode_range;
		m_EnemyManager = enemy_manager;
		m_ShotPrefabName = shot_prefab_name;
		m_SpriteAnimation = gameObject.GetComponent<exSpriteAnimation>();
		m_SpriteAnimation.SetFrame(m_TowerAnimeName, m_TowerIdx);

		// The muzzle point is computed once here, so moving the tower later does not move where
		// shots start.
		m_StartPos = transform.localPosition + m_ShotPos.transform.localPosition;

		m_IsOption = is_option;
		NGUITools.SetActive(m_ShotOption, m_IsOption);

		m_NextState = STATE.PLAY;
	}

	/// <summary>
	/// ショットするかのディレイの処理
	/// </summary>
	private void procShotDelay()
	{
		if(decreaseShotInterval()){
			createShot();
		}
	}

	/// <summary>
	/// 弾の生成
	/// </summary>
	private void createShot()
	{
		Vector3[] enemy_pos_list = m_EnemyManager.getNearestEnemyPos(m_StartPos, m_ShotNum);
		// A zero vector in the first slot means no target. The delay then stays at or below zero,
		// so the search runs again every frame until an enemy turns up.
		if(enemy_pos_list[0] != Vector3.zero){
			if(m_IsOption){
				NGUITools.SetActive(m_ShotOption, false);
			}

			GameCtrl.Instance.playSe(10);

			// Reads enemy_pos_list from index 0 to m_ShotNum-1, one bullet per entry, each bullet
			// getting its index i.
			for(int i=0; i<m_ShotNum; i++){
				GameObject bullet = ObjectManager.createGameObject(m_ShotPrefabName);
				bullet.GetComponent<TowerBullet>().setParam(m_StartPos, enemy_pos_list[i], m_ShotSpeed, m_ShotPow, m_ShotNum, m_ExplodeRange, i);
			}

			resetShotInterval();
		}
	}

	/// <summary>
	/// ショットの出す間隔を減らす
	/// </summary>
	private bool decreaseShotInterval()
	{
		m_ShotDelay --;
		//タワーのディレイが半分になったら
		if(m_IsOption && m_ShotDelay == m_ShotDelayDef / 2){
			NGUITools.SetActive(m_ShotOption, true);
		}

		return m_ShotDelay <= 0;
	}

	/// <summary>
	/// ショットの初期化
	/// </summary>
	private void resetShotInterval()
	{
		// Picks between half and one and a half times the base, cut down to an int: base 30 gives
		// 15 to 45.
		m_ShotDelay = (int)(m_ShotDelayDef * Random.Range(0.5f, 1.5f));
	}


	/// <summary>
	/// ポーズ中の処理
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is_pause.</param>
	public override void onPause(bool is_pause)
	{
		setPause(is_pause);
	}
}
