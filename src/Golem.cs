/*
 * Runs a walking boss whose play phase never calls base.doPlay and leans on its Unity walk clip
 * instead. Hitting a wall during play records the wall as the attack target; if the walk clip is
 * mid-cycle it is reversed and procMoveBack pushes the boss back each frame until the clip time
 * reaches zero, and only then does the attack start. The attack plays matching sprite and Unity
 * animations, and onAttack spawns an impact effect at the right arm. All magic deals half its
 * power, ice without knockback, and death scatters 20 timed bomb effects.
 */
using System;
using UnityEngine;

/// <summary>
/// Class for Golem boss.
/// </summary>
public class Golem :Boss {
	/// <summary> state "Attack" animation name "GolemChestAttack". </summary>
	private const string c_AttackAnimeName		= "GolemChestAttack";
	/// <summary>
	/// animation "GolemChestDead"
	/// golemのupdateDataActionの引数として使用していますが
	/// 実態が無いので例外的にここで定義をしています。
	/// </summary>
	private const string c_DeadAnimeName		= "GolemChestDead";
	/// <summary>チェストの歩行アニメーション</summary>
	private const string c_MoveChestAnimeName	= "GolemMoveChest";
	/// <summary> attackChest Animation name "GolemAttackChest"/// </summary>
	private const string c_AttackChestAnimeName = "GolemAttackChest";
	/// <summary> deadChest Animation name "GolemDeadChest" </summary>
	private const string c_DeadChestAnimeName	= "GolemDeadChest";
	/// <summary> effect bomb prefab "Prefabs/SkeltonTankBomb"</summary>
	private const string c_BombEffectPrefab		= "Prefabs/SkeltonTankBomb";
	/// <summary> モーション中に出現するinpactエフェクト用prefabs</summary>
	private const string c_ImpactEffectPrefab	= "Prefabs/GolemImpact";
	/// <summary> 爆弾の生成回数</summary>
	private const int	c_BombNumMax			= 20;

	/// <summary>アームオブジェクト</summary>
	public GameObject[]	m_ArmObj;
	/// <summary>atack時inpactエフェクト生成に置かれているobject prefab</summary>
	public GameObject	m_ImpactPos;
	/// <summary>後ろ向きの機動</summary>
	private	bool		m_IsMoveBack	= false;
	/// <summary>プレイ直前な処理</summary>
	protected override void doBeforePlay() {
		base.doBeforePlay();
		// Clears any reversal left from an earlier wall hit before the walk restarts.
		m_IsMoveBack = false;
		onPlayWalk();
	}
	/// <summary>attack直前な処理</summary>
	protected override void doBeforeAttack() {
		base.doBeforeAttack();
		m_SpriteAnimation.Stop();
		m_SpriteAnimation.SetFrame(c_AttackAnimeName, 0);
		// Stopping the Unity clip keeps a running or reversed walk from carrying on under the
		// attack pose.
		m_UnityAnimation.Stop();
	}
	
	/// <summary>dead直前な処理</summary>
	protected override void doBeforeDead() {
		base.doBeforeDead();
		// Offsets fall within ±100 in x and ±300 in y, then y_range is added, so bombs land
		// between 0 and 600 above the boss.
		float x_range = 100;
		float y_range = 300;
		Vector3 pos = transform.localPosition;
		for(int i = 0; i < c_BombNumMax; i++) {
			GameObject obj = ObjectManager.createGameObject(c_BombEffectPrefab);
			float target_x = UnityEngine.Random.Range(-x_range, x_range);
			float target_y = UnityEngine.Random.Range(-y_range, y_range);
			// Each bomb waits two more than the one before: 0, 2, 4 up to 38.
			int wait = i*2;
			// The 19 marks the last bomb only while c_BombNumMax is 20; that bomb is centred and
			// drawn 120 by 120.
			if(i == 19) {
				target_x = 0;
				target_y = 0;
				exSprite sprite = obj.GetComponent<exSprite>();
				sprite.width 	= 120;
				sprite.height 	= 120;
				sprite.Commit();
			}
			obj.GetComponent<SkeltonTankBomb>().setParam(pos.x+target_x, pos.y+target_y+y_range, pos.z-1, wait);
		}
		m_SpriteAnimation.Play(c_DeadAnimeName);
		m_UnityAnimation.Play(c_DeadChestAnimeName);
		m_IsDeadMotion		= true;
	}

	/// <summary>golemのプレイ中処理</summary>
	protected override void doPlay() {
		if(procWeakKnockBack() == true) {
			return;
		}
		// Outside a reversal this method only checks knockback, since base.doPlay is not called.
		if(m_IsMoveBack == true) {
			procMoveBack();
		}
	}
	
	/// <summary>golemの攻撃時処理</summary>
	protected override void doAttack(bool now_attack) {
		if(now_attack == true) {
			m_SpriteAnimation.Play(c_AttackAnimeName);
			m_UnityAnimation.Play(c_AttackChestAnimeName);
			GameCtrl.Instance.playSe(SOUND.SE_ENEMY_ATTACK);
		}
	}
	
	/// <summary>golemの死亡時処理</summary>
	protected override void doDead() {
	}
	
	/// <summary>hitWallの処理</summary>
	private void procHitWallEx(GameObject target) {
		// m_TargetDistance is set to the box collider's width in x.
		m_TargetDistance	= GetComponent<BoxCollider>().size.x;
		m_AttackTarget		= target;

		AnimationState state = m_UnityAnimation[c_MoveChestAnimeName];
		// normalizedTime % 1 is non-zero between loop points: at 2.4 it is 0.4, so the clip runs
		// backwards and procMoveBack takes over, while at 3.0 the attack starts at once.
		if(	(m_UnityAnimation.isPlaying == true)
		&&	(state.normalizedTime % 1.0f != 0.0f)	) {
			//動いていたらBack
			state.speed = -1;
			m_IsMoveBack = true;
		} else {
			setNextState(STATE.ATTACK);
		}
	}
	
	/// <summary>後ろ向きの移動</summary>
	private void procMoveBack() {
		AnimationState state = m_UnityAnimation[c_MoveChestAnimeName];
		float base_speed = 1.0f;
		// 後ろ向きの移動時間が0になったら通常の動きに戻す
		if(state.normalizedTime <= 0.0f) {
			m_IsMoveBack = false;
			state.speed	= base_speed;
			setNextState(STATE.ATTACK);
		} else {
			// Pushes with -1.5 times m_Force on each frame while the clip rewinds.
			addForce(-(base_speed*3.0f/2.0f)*m_Force);
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="col">Col.</param>
	protected override void OnTriggerEnter(Collider col) {
		// Every state other than DEAD and DELETE, NONE included, still processes collisions.
		if(	(m_State == STATE.DEAD)
		||	(m_State == STATE.DELETE)	) {
			return;
		}
		GameObject other = col.gameObject;
		// base.OnTriggerEnter is not called, so only these three layers are handled here.
		if(other.layer == LayerMask.NameToLayer("MagicTarget")) {
			procIntoMagicTarget(other);
		}
		if(	(other.layer == LayerMask.NameToLayer("wall"))
		&&	(m_State == STATE.PLAY)	) {
			procHitWallEx(other);
		}
		if(other.layer == LayerMask.NameToLayer("bullet")) {
			procHitBullet(other);
		}
	}

	
	/// <summary>
	/// Raises the affect fire magic event.
	/// </summary>
	/// <param name="fire_ball">Fire ball.</param>
	public override void onAffectFireMagic(FireBallBarn fire_ball) {
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			// Fire, ice and wind all add half of their m_Pow as damage.
			addDamageFromMagics(fire_ball.m_Pow/2);
			doWeakMagicKnockBack();
		}
	}

	/// <summary>
	/// Raises the affect ice magic event.
	/// </summary>
	/// <param name="ice">Ice.</param>
	public override void onAffectIceMagic(Ice ice) {
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			// Ice adds half damage but, unlike fire and wind, starts no weak knockback.
			addDamageFromMagics(ice.m_Pow/2);
		}
	}

	/// <summary>
	/// Raises the finish affect wind magic event.
	/// </summary>
	/// <param name="wind">Wind.</param>
	public override void onFinishAffectWindMagic(Wind wind) {
		// Cleared regardless of state.
		m_InBacume = false;
		if(	(m_State != STATE.DEAD)
		&&	(m_State != STATE.DELETE)
		&&	(m_State != STATE.NONE)	) {
			addDamageFromMagics(wind.m_Pow/2);
			doWeakMagicKnockBack();
		}
	}

	/// <summary>
	/// onDeadEnd
	/// </summary>
	protected void onDeadEnd() {
		m_UnityAnimation.Play("GolemDeadHide");
	}

	/// <summary>
	/// Raises the quake event.
	/// </summary>
	private void onQuake() {
		ObjectManager.m_ParentSceneManager.SendMessage("onStartShake");
	}

	/// <summary>
	/// forceに当たった時処理
	/// </summary>
	protected override void onAttack() {
		// The impact point is the sum of three local positions: the boss, the impact marker and
		// the right arm, index 1 in m_ArmObj.
		Vector3 pos = transform.localPosition + m_ImpactPos.transform.localPosition + m_ArmObj[((int)ARM.RIGHT)].transform.localPosition;
		GameObject obj = ObjectManager.createGameObject(c_ImpactEffectPrefab);
		obj.GetComponent<GolemImpact>().setParam(pos.x, pos.y, pos.z);
		// The effect is spawned before base.onAttack runs.
		base.onAttack();
	}

	/// <summary>
	/// プレイ開始時処理
	/// </summary>
	private void onPlayWalk() {
		onQuake();
		// A walk clip left reversed by a wall hit is set back to forward speed before it is
		// replayed.
		if(m_UnityAnimation[c_MoveChestAnimeName].speed < 0) {
			m_UnityAnimation[c_MoveChestAnimeName].speed = 1;
		}
		m_UnityAnimation.Stop();
		m_UnityAnimation.Play(c_MoveChestAnimeName);
	}
	/// <summary>アーム</summary>
	private enum ARM {
		/// <summary>
		/// The values index m_ArmObj, so LEFT is 0 and RIGHT is 1.
		/// </summary>
		LEFT = 0,			// 左下
		RIGHT,				// 右下
	};
}
