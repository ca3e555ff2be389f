/*
 * Drives a boss enemy through play, dodge, attack and death phases on top of Boss. Each play frame
 * it either carries on through base.doPlay or, on a random roll while its x position is under 300,
 * switches to attack, which picks one of two sprite animations. onAvoidBullet starts a dodge that
 * turns the collider off and holds the dodge countdown until onFinishAvoid turns the collider back
 * on and picks a leftward heading. onReadyBreath, onFireBreath and onSummonFire start the breath
 * effect, fire one bullet and spawn a row of flame balls.
 */
using System;
using UnityEngine;

/// <summary>
/// Class for DragonPerson konw as Temmas.final boss.
/// </summary>
public class DragonPerson :Boss {
	/// <summary>目を瞑っている間の攻撃 "DragonPersonAttack". </summary>
	private const string c_AttackAnimeName = "DragonPersonAttack";
	/// <summary>目を開いている間の攻撃 "DragonPersonAttack2". </summary>
	private const string c_AttackAnimeName2 = "DragonPersonAttack2";
	/// <summary>
	/// animation "DragonPersonDead"
	/// DragonPersonのupdateDataActionの引数として使用していますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_DeadAnimeName = "DragonPersonDead";
	/// <summary> 弾速 </summary>
	private const int c_ShotSpeed = 10;
	/// <summary> 回避終了までにかかるだろうブレードフレーム数</summary>
	private const int c_AvoidWaitCountDef = 60;
	/// <summary>攻撃の切り替え発生確率</summary>
	private const int c_ChangeFireMode = 5000;	// 50%で発火
	/// <summary>息 or 火柱切り替え発生確率</summary>
	private const int c_ChangeAttackRate = 5000;	// 50%で発火

	/// <summary>mAvoidWaitCount カウント回数変数 </summary>
	private int		m_AvoidWaitCount;
	/// <summary> 現在回避中があるかどうか </summary>
	private bool	m_NowAvoiding	= false;
	/// <summary>火柱生成ローカル座標</summary>
	public GameObject[]	m_FirePosList;
	/// <summary>火炎エフェクト</summary>
	public GameObject	m_FireBreath;

	/// <summary>is called after move parameter set </summary>
	public override void moveStart() {
		// The field borders are assigned after base.moveStart, so any values set there are
		// replaced.
		base.moveStart();
		m_FieldBorderLeft = 0.0f;	// 右だけでいい
		m_FieldBorderTop  = -90.0f;	// 回避用の移動制限
	}
	/// <summary>プレイ直前な処理</summary>
	protected override void doBeforePlay() {
		base.doBeforePlay();
		// Starting at 60 means no dodge can begin until 60 counted play frames have brought this
		// to zero.
		m_AvoidWaitCount	= c_AvoidWaitCountDef;
		m_NowAvoiding		= false;
	}
	/// <summary>attack直前な処理</summary>
	protected override void doBeforeAttack() {
		base.doBeforeAttack();
		m_SpriteAnimation.PlayDefault();
	}
	
	/// <summary>dead直前な処理</summary>
	protected override void doBeforeDead() {
		base.doBeforeDead();
		m_SpriteAnimation.Play(c_DeadAnimeName);
		m_IsDeadMotion = true;
	}

	/// <summary>DragonPersonのプレイ中処理</summary>
	protected override void doPlay() {
		// While a weak knockback is being processed, the attack roll and the dodge countdown are
		// both skipped this frame.
		if(procWeakKnockBack() == true) {
			return;
		}
		
		//回避機動中でプレイ時間のカウントだけ増やしたいのでここのメソッド読んでます
		if(m_NowAvoiding == true) {
			// base.doPlay is not called while dodging, so only the play counter advances and the
			// countdown is held until onFinishAvoid clears the flag.
			m_PlayingCount++;
		} else {
			// Rolled on every frame outside a dodge, but the attack starts only when the boss is
			// also left of x = 300; at x = 350 every roll falls through to normal play.
			if(UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < c_ChangeFireMode) {
				if(transform.localPosition.x < 300 ) {
					setNextState(STATE.ATTACK);
					// Returning here skips base.doPlay and the countdown for this frame.
					return;
				}
			}
			
			base.doPlay();
			if(m_AvoidWaitCount > 0) {
				m_AvoidWaitCount--;
			}
		}
	}

	/// <summary>DragonPersonの攻撃時処理</summary>
	protected override void doAttack(bool now_attack) {
		if(now_attack == true) {
			// A roll under c_ChangeAttackRate plays the closed-eye attack, any other roll the
			// open-eye one.
			string animation = UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < c_ChangeAttackRate ? c_AttackAnimeName : c_AttackAnimeName2;
			m_SpriteAnimation.Play(animation);
		}
	}
	
	/// <summary>dragonPersonの死亡時処理</summary>
	protected override void doDead() {
	}

	/// <summary>弾を避ける処理</summary>
	private void onAvoidBullet() {
		// A dodge needs both the countdown at zero and STATE.PLAY, so a call during attack or
		// death starts nothing.
		if(m_AvoidWaitCount <= 0 && m_State == STATE.PLAY) {
			m_AvoidWaitCount = c_AvoidWaitCountDef;
			m_NowAvoiding = true;
			// The collider stays off until onFinishAvoid re-enables it, so no trigger hits
			// register during the dodge.
			m_BoxCollider.enabled = false;
			DIRECTION dir;
			// The c_ChangeFireMode threshold is used here too: a roll below it dodges UP, any
			// other DOWN.
			if(UnityEngine.Random.Range(0, GameCtrl.m_RateMax) < c_ChangeFireMode) {
				dir = DIRECTION.UP;
			} else {
				dir = DIRECTION.DOWN;
			}
			changeDirection(dir);
			m_UnityAnimation.Play("Avoid");
		}
	}

	/// <summary>
	/// Raises the affect ice magic event.
	/// </summary>
	/// <param name="ice">Ice.</param>
	public override void onAffectIceMagic(Ice ice) {
		// Ignored while dead, deleted or in NONE; otherwise the base ice handling runs and a weak
		// knockback starts.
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
		// Cleared before the state check, so the flag resets even when the boss is dead or
		// deleted.
		m_InBacume = false;
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			addDamageFromMagics(wind.m_Pow);
			doWeakMagicKnockBack();
		}
	}
	
	/// <summary>回避終了 </summary>
	public void onFinishAvoid() {
		m_BoxCollider.enabled = true;
		m_NowAvoiding = false;
		// One roll picks the heading: under 3000 gives LEFT_UP, 3000 to 5999 gives LEFT_DOWN, and
		// anything higher keeps LEFT; a roll of 4500 yields LEFT_DOWN.
		int rand = UnityEngine.Random.Range(0, GameCtrl.m_RateMax);
		DIRECTION dir = DIRECTION.LEFT;
		if(rand < 3000) {
			dir = DIRECTION.LEFT_UP;
		} 
		else if(rand < 6000) {
			dir = DIRECTION.LEFT_DOWN;
		}
		changeDirection(dir);
	}

	/// <summary>
	/// Raises the ready breath event.
	/// </summary>
	private void onReadyBreath() {
		// DragonPersonFireBreath plays its default sprite animation on this message and
		// deactivates itself when that animation finishes.
		m_FireBreath.SetActive(true);
		m_FireBreath.SendMessage("onPlayAnimation");
	}
	/// <summary>弾を撃つ</summary>
	private void onFireBreath() {
		Vector3 target_position = getShotPos();
		string bullet_path 			= GameCtrl.Instance.m_DBGameObj.getStr(m_Data.m_BulletIdx, GAME_OBJ.FNAME);
		GameObject bullet			= ObjectManager.createGameObject(bullet_path);
		bullet.GetComponent<EnemyBullet>().setParam(target_position, m_Data.m_Atk, c_ShotSpeed);
		GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
	}

	/// <summary>
	/// 火柱の生成
	/// </summary>
	private void onSummonFire() {
		Vector3 fire_pos = Vector2.zero;
		string bullet_path 	= GameCtrl.Instance.m_DBGameObj.getStr(GAME_OBJ.FLAMEBALL, GAME_OBJ.FNAME);
		// One flame ball per marker, placed at the boss position plus the marker's local offset;
		// an empty m_FirePosList spawns none.
		foreach(GameObject pos in m_FirePosList) {
			fire_pos = transform.localPosition + pos.transform.localPosition;
			GameObject fire			= ObjectManager.createGameObject(bullet_path);
			fire.GetComponent<BulletFlameBall>().setParam(fire_pos, m_Data.m_Atk, c_ShotSpeed);
		}
	}
}
