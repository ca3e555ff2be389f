using System;
using UnityEngine;

/// <summary>
/// Class for DragonGirl konw as Namakuu.the second boss.
/// </summary>
public class DragonGirl :Boss {
	/// <summary>state "Attack" animation name "DragonGirlAttack". difinition for DragonGirl_10 </summary>
	private const string c_AttackAnimeName		= "DragonGirlAttack";
	/// <summary>state "Attack" animation name "DragonGirlAttack2". difinition for DragonGirl_30 it's not include bufflied orbits</summary>
	private const string c_Attack2AnimeName		= "DragonGirlAttack2";
	/// <summary>state "Attack" animation name "DragonGirlAttack3". difinition for DragonGirl_30 it's include bufflied all orbits</summary>
	private const string c_Attack3AnimeName		= "DragonGirlAttack3";
	/// <summary>
	/// animation "DragonGirlDead"
	/// DragonGirlのupdateDataActionの引数として使用していますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_DeadAnimeName		= "DragonGirlDead";
	/// <summary> prefab Dragon Girl Puppy </summary> 
	private const string c_DragonGirlPuppyPrefab = "Prefabs/Enemys/DragonGirlPuppy";
	/// <summary> 弾速 </summary>
	private const int c_ShotSpeed = 10;
	/// <summary> 回避の待ちフレーム数 </summary>
	private const int c_AvoidWaitCountDef = 60;
	/// <summary> 攻撃の待ちフレーム数 </summary>
	private const int c_AttackWaitCountDef = 120;
	/// <summary> 回避方向の切り替え確率 </summary>
	private const int c_ChangeWaitRate = 5000;

	/// <summary> mAvoidWaitCount カウント回数変数 </summary>
	private int		m_AvoidWaitCount;
	/// <summary> 現在回避中があるかどうか </summary>
	private bool	m_NowAvoiding	= false;
	/// <summary> frame count </summary>
	private int		m_AttackWaitCount;
	/// <summary> orbit prefabs array. </summary>
	private GameObject[]	m_OrbitList;

	/// <summary>
	/// One empty follow point per orbit; its length sets how many orbits onCreateOrbit spawns and
	/// the size of m_OrbitList.
	/// </summary>
	public GameObject[] m_OrbitPosList;
	/// <summary> hand effect </summary>
	public GameObject	m_HandEffect;
	/// 死亡エフェクト
	public GameObject	m_DeadAura;

	/// <summary>is called after move parameter set </summary>
	public override void moveStart() {
		base.moveStart();
		// Moves the left and top movement borders so the avoid move can travel up or down within
		// them.
		m_FieldBorderLeft = -150.0f;	// 右だけでいい
		m_FieldBorderTop  =  -50.0f;	// 回避用の移動制限
		// Sized here rather than at creation so it always matches m_OrbitPosList; slots stay null
		// until onCreateOrbit fills them.
		m_OrbitList = new GameObject[m_OrbitPosList.Length];
	}
	
	/// <summary>プレイ直前な処理</summary>
	protected override void doBeforePlay() {
		base.doBeforePlay();
		m_AvoidWaitCount	= c_AvoidWaitCountDef;
		m_NowAvoiding		= false;
		m_AttackWaitCount	= c_AttackWaitCountDef;
	}
	
	/// <summary>attack直前な処理</summary>
	protected override void doBeforeAttack() {
		base.doBeforeAttack();
	}
	
	/// <summary>dead直前な処理</summary>
	protected override void doBeforeDead() {
		base.doBeforeDead();
		m_SpriteAnimation.Play(c_DeadAnimeName);
		// Orbits still alive when the boss dies get onPowerUp; slots cleared by onDestoryedOrbit
		// are null and skipped.
		foreach(GameObject orbit in m_OrbitList) {
			if(orbit != null) {
				orbit.SendMessage("onPowerUp");
			}
		}
	}
	
	/// <summary> DragonGirlのプレイ中処理</summary>
	protected override void doPlay() {
		// While a weak knockback is running the frame does nothing else, so neither wait counter
		// moves.
		if(procWeakKnockBack() == true) {
			return;
		}
		//回避機動中でプレイ時間のカウントだけ増やしたいのでここのメソッド読んでます
		if(m_NowAvoiding == true) {
			// The base play step is skipped in effect during an avoid, so the playing count is
			// raised here to keep it advancing.
			m_PlayingCount++;
			// 攻撃の時間をストップしておく
			m_AttackWaitCount++;
		}
		
		base.doPlay();
		if(m_AvoidWaitCount > 0) {
			m_AvoidWaitCount--;
		}

		// With c_AttackWaitCountDef at 120 the boss attacks roughly every 120 play frames, not
		// counting frames spent avoiding.
		if(m_AttackWaitCount > 0) {
			m_AttackWaitCount--;
		} else {
			setNextState(STATE.ATTACK);
			m_AttackWaitCount = c_AttackWaitCountDef;
		}
	}
	
	/// <summary>DragonGirlの攻撃時処理</summary>
	protected override void doAttack(bool now_attack) {
		if(now_attack == true) {
			string animation = c_Attack2AnimeName;
			bool living_orbit = false;	// 生きているorbitがあるかどうか
			bool now_follow_mode = false;	// orbitの追従モードかどうか（nullチェック済)
			// Only the first non-null slot is inspected; its follow mode is taken as the mode of
			// all orbits.
			foreach(GameObject orbit in m_OrbitList) {
				if(orbit != null) {
					DGOrbit orbit_ctrl = orbit.GetComponent<DGOrbit>();
					if(orbit_ctrl.isKilled == false) {
						living_orbit = true;
					}
					now_follow_mode = orbit_ctrl.getNowFollowMode();
					break;
				}
			}
			
			// With no living orbit the full attack animation is used; with orbits in follow mode
			// the plain attack has a 1000 in m_RateMax chance.
			if(living_orbit == false) {
				animation = c_Attack3AnimeName;
			} else if(	(now_follow_mode == true) && 
						(UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < 1000)	){
				animation = c_AttackAnimeName;
				NGUITools.SetActiveSelf(m_HandEffect, true);
				m_HandEffect.GetComponent<DragonGirlHandEffect>().SendMessage("onPlayAnimation", 1);
			} else {
				NGUITools.SetActiveSelf(m_HandEffect, true);
				m_HandEffect.GetComponent<DragonGirlHandEffect>().SendMessage("onPlayAnimation", 2);
			}
			m_SpriteAnimation.Play(animation);
		}
	}
	
	/// <summary>DragonGirlの死亡時処理</summary>
	protected override void doDead() {
	}
	/// <summary>
	/// Raises the pause event.
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is pause.</param>
	public override void onPause(bool is_pause) {
		base.onPause(is_pause);
	}
	
	/// <summary>弾を避ける処理</summary>
	private void onAvoidBullet() {
		// The avoid can start again only after c_AvoidWaitCountDef play frames; a shot that
		// arrives sooner is ignored.
		if(m_AvoidWaitCount <= 0) {
			m_AvoidWaitCount = c_AvoidWaitCountDef;
			m_NowAvoiding = true;
			// The collider is off for the whole avoid, so shots pass through until onFinishAvoid
			// turns it back on.
			m_BoxCollider.enabled = false;
			DIRECTION dir;
			// c_ChangeWaitRate of 5000 against m_RateMax picks up or down; if m_RateMax is 10000
			// that is an even split.
			if(UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < c_ChangeWaitRate) {
				dir = DIRECTION.UP;
			} else {
				dir = DIRECTION.DOWN;
			}
			changeDirection(dir);
			m_UnityAnimation.Play("DragonGirlAvoid");
		}
	}
	
	/// <summary>
	/// orbitのfollow用位置 
	/// </summary>
	/// <returns>orbitクラスから参照されている</returns>
	public Vector3 getFollowPos(int orbit_idx) {
		// Orbit offset plus boss position, in the same local space the orbits are placed in by
		// onCreateOrbit.
		return m_OrbitPosList[orbit_idx].transform.localPosition + transform.localPosition;
	}

	/// <summary>
	/// Raises the affect ice magic event.
	/// </summary>
	/// <param name="ice">Ice.</param>
	public override void onAffectIceMagic(Ice ice) {
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			base.onAffectIceMagic(ice);
			doWeakMagicKnockBack();
		}
	}

	/// <summary>
	/// Raises the finish affect wind magic event.
	/// </summary>
	/// <param name="wind">Wind.</param>
	public override void onFinishAffectWindMagic(Wind wind) {
		// The vacuum flag is cleared even when the boss is dead, so it never stays set after the
		// wind ends.
		m_InBacume = false;
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			addDamageFromMagics(wind.m_Pow);
			doWeakMagicKnockBack();
		}
	}

	/// <summary>
	/// onAttackEnd 
	/// </summary>
	protected override void onAttackEnd() {
		setNextState(STATE.PLAY);
	}
	
	/// <summary> 回避終了 </summary>
	public void onFinishAvoid() {
		m_BoxCollider.enabled = true;
		m_NowAvoiding = false;
		// Range with ints excludes the upper bound, so values 0 to 6 of DIRECTION can come out.
		DIRECTION dir = (DIRECTION)UnityEngine.Random.Range(0, 7);
		changeDirection(dir);
	}
	
	/// <summary>弾を撃つ</summary>
	private void onShotBullet() {
		string bullet_path 			= GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
		GameObject bullet			= ObjectManager.createGameObject(bullet_path);
		bullet.GetComponent<EnemyBullet>().setParam(getShotPos(), m_Data.m_Atk, c_ShotSpeed);
		GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
	}
	
	/// <summary>orbit Attack </summary>
	private void onOrbitAttack() {
		foreach(GameObject orbit in m_OrbitList) {
			if(orbit != null) {
				orbit.SendMessage("onStartAutonomyMode");
			}
		}
	}
	
	/// <summary>orbitの廃棄 </summary>
	private void onDestoryedOrbit(int orbit_idx) {
		// A destroyed orbit leaves a null slot; every loop over m_OrbitList checks for null
		// because of this.
		m_OrbitList[orbit_idx] = null;
	}

	/// <summary>orbit prefabs create</summary>
	private void onCreateOrbit() {
		string orbit_path 				 = GameCtrl.Instance.m_DBGameObj.getStr(GAME_OBJ.DGORBIT, GAME_OBJ.FNAME);
		// Any orbit already in a slot is overwritten without being removed first.
		for(int i = 0, count = m_OrbitList.Length; i < count; i++) {
			GameObject	orbit					= ObjectManager.createGameObject(orbit_path);
			DGOrbit		orbit_ctrl				= orbit.GetComponent<DGOrbit>();
			// Each orbit gets half the boss HP and attack and two thirds of its speed, in
			// fixed-point units; speed 3 gives 3*FIXED_DECIMAL*2/3 = 2*FIXED_DECIMAL.
			orbit_ctrl.setData(ENEMY.DGORBIT, 0, m_Data.m_MaxHp/2, (int)(m_Data.m_Speed*GameCtrl.FIXED_DECIMAL*2.0f/3.0f)
									, m_Data.m_Atk/2, m_Data.m_AtkSpeed, GAME_OBJ.DG_LASER, 0, true, 0, false, false, i, this);
			orbit_ctrl.setFatalObjList(m_FatalObjList);

			Vector3 orbit_follow_pos = transform.localPosition + m_OrbitPosList[i].transform.localPosition;
			Vector3 pos = orbit.transform.localPosition;
			// Only x and y are copied so the prefab keeps its own z depth.
			pos.x = orbit_follow_pos.x;
			pos.y = orbit_follow_pos.y;
			orbit.transform.localPosition = pos;
			orbit_ctrl.moveStart();
			m_OrbitList[i] = orbit;
		}
	}

	/// <summary>
	/// Raises the show dead aura event.
	/// </summary>
	private void onShowDeadAura() {
		NGUITools.SetActiveSelf(m_DeadAura, true);
		m_DeadAura.SendMessage("onPlayAnimation");
	}

	/// <summary>
	/// Raises the show dragon puppy event.
	/// </summary>
	private void onShowDragonPuppy() {
		GameObject obj = ObjectManager.createGameObject(c_DragonGirlPuppyPrefab);
		DragonGirlPuppy puppy = obj.GetComponent<DragonGirlPuppy>();
		// Speed is in fixed-point units, while the spawn offset below is 50 plain units.
		int speed = 50 *GameCtrl.FIXED_DECIMAL;
		puppy.setData(speed);
		puppy.setFatalObjList(m_FatalObjList);
		Vector3 pos = transform.localPosition;
		pos.y += 50;
		obj.transform.localPosition = pos;
		puppy.moveStart();
	}
}
