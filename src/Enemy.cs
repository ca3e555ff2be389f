/*
 * Runs a per-frame state machine for a field enemy. proc switches on WAIT, PLAY, ATTACK, DEAD and
 * DELETE. In the three live states it runs the state step, then magic timers, trap effects, damage
 * and knockback, in that order. Trigger callbacks and SendMessage handlers only add to pending
 * damage, knockback or timers; procDamage applies the pending total once per frame and clears it.
 * Subclasses plug in through the empty do*, doBefore* and resume* hooks. setData must be called
 * before the enemy runs, because it builds m_Data and requests WAIT.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Enemy : BaseObject {
	/// <summary>
	/// procHitShootBorder stops a shooting enemy at this x and then stores c_ShotDistance in
	/// m_ShootPosDistance.
	/// </summary>
	protected const float c_ShootBorderX = 230;
	protected const float c_ShotDistance = 250;
	/// <summary>
	/// Depth bases for the shadow and HP bar children; changeZLine subtracts the enemy's own z from
	/// them, so parent z plus child z stays at these values.
	/// </summary>
	private const float c_BaseShadowZ = 1700;
	private const float c_BaseHpBarZ = -1200;

	/// <summary>
	/// Built by setData; holds the current and maximum hp, speed, attack, attack speed and id used
	/// throughout.
	/// </summary>
	public EnemyData m_Data;
	protected GameObject m_AttackTarget;
	public GameObject m_ShotPos;
	public GameObject m_FatalPos;
	public GameObject m_Barning;

	/// <summary>
	/// Damage gathered during a frame and consumed by procDamage; slip damage is the share from
	/// burning and traps.
	/// </summary>
	protected int m_Damage;
	protected int m_SlipDamage;
	protected int m_AttackDelay;
	/// <summary>
	/// Bullet knockback in FIXED_DECIMAL fixed-point units, divided by GameCtrl.FIXED_DECIMAL when
	/// applied.
	/// </summary>
	protected int m_KnockBack;
	/// <summary>
	/// Frame countdowns set by fire and ice magic and run down in procMagicAffect.
	/// </summary>
	protected int m_BarnTime;
	protected int m_FreezeTime;
	/// <summary>
	/// True between onAffectWindMagic and onFinishAffectWindMagic; m_BacumePos is the wind's x at
	/// the start.
	/// </summary>
	protected bool m_InBacume;
	protected float m_BacumePos;
	/// <summary>
	/// Remaining wind push and the share of it applied each frame, which is one tenth of the range
	/// at the time it was set.
	/// </summary>
	protected float m_WindKnockBackRange;
	protected float m_WindKnockBackDiv;

	protected bool m_IsFlightType;
	public bool m_IsExtraEnemy;

	private Transform m_HpBarObj;
	protected HpBarManager m_HpBar;

	/// <summary>
	/// Set to the collider width on a wall hit; knockback during ATTACK reduces it, and once it
	/// drops below zero the enemy goes back to PLAY.
	/// </summary>
	protected float m_TargetDistance;
	protected Trap m_Trap;

	/// <summary>
	/// Unslowed velocity: checkFieldOut flips its components, and onTrapExit restores m_Force from
	/// it.
	/// </summary>
	protected Vector3 m_BaseForce;

	protected BoxCollider m_BoxCollider;

	protected float m_FieldBorderTop;
	protected float m_FieldBorderBottom;
	protected float m_FieldBorderRight;
	protected float m_FieldBorderLeft;

	/// <summary>
	/// Last y seen by changeZLine, so depth is only recomputed when y changes.
	/// </summary>
	private float m_OldY;
	private GameObject m_Shadow;
	/// <summary>
	/// Share of bullet knockback that is cancelled, in FIXED_DECIMAL units.
	/// </summary>
	protected int m_KnockBackRegistRate;
	protected int m_AccumulationDamage;

	/// <summary>
	/// Frames of hit tint left after a non-lethal hit.
	/// </summary>
	protected int m_HitEffectCount;
	protected bool m_IsInMagicTargetCircle;

	protected bool m_IsNoAffectKnockBack;
	/// <summary>
	/// Limits procAttack to one attack for each entry into ATTACK.
	/// </summary>
	private bool m_IsAttacked;

	/// <summary>
	/// Shared pool of critical-hit popups set through setFatalObjList; dropped on DELETE.
	/// </summary>
	protected List<FatalMessage> m_FatalObjList;

	protected float m_ShootPosDistance;

	protected bool m_IsInvisible;

	protected override void Awake() {
		base.Awake();

		m_AttackTarget = null;
		m_AttackDelay = 0;
		m_Damage = 0;
		m_SlipDamage = 0;
		m_KnockBack = 0;
		m_BarnTime = 0;
		m_FreezeTime = 0;
		m_InBacume = false;
		m_TargetDistance = 0;
		m_Trap = null;
		m_IsFlightType = false;
		m_IsExtraEnemy = false;
		m_OldY = 0;
		m_KnockBackRegistRate = 0;
		m_AccumulationDamage = 0;
		m_HitEffectCount = 0;
		m_WindKnockBackRange = 0;
		m_WindKnockBackDiv = 0;
		m_IsInMagicTargetCircle = false;
		m_IsNoAffectKnockBack = false;
		m_IsAttacked = false;
		m_ShootPosDistance = 0;
		m_IsInvisible = false;

		// The children HpBar, shadow and FatalPos must exist under this transform, or the lookups
		// that follow fail.
		m_HpBarObj = transform.FindChild("HpBar");
		m_HpBar = m_HpBarObj.GetComponent<HpBarManager>();
		m_BoxCollider = GetComponent<BoxCollider>();
		m_Shadow = transform.FindChild("shadow").gameObject;
		m_FatalPos = transform.FindChild("FatalPos").gameObject;
		m_FieldBorderTop = GameCtrl.Instance.getNumDefine(GAME_DEFINE.FIELD_TOP);
		m_FieldBorderBottom = GameCtrl.Instance.getNumDefine(GAME_DEFINE.FIELD_BOTTOM);
		m_FieldBorderRight = GameCtrl.Instance.getNumDefine(GAME_DEFINE.FIELD_RIGHT);
		m_FieldBorderLeft = GameCtrl.Instance.getNumDefine(GAME_DEFINE.FIELD_LEFT);
	}

	/// <summary>
	/// Once the enemy is DEAD or headed there, only a DELETE request is accepted and every other
	/// request is dropped. While paused, the request is written to m_PrevState instead of
	/// m_NextState.
	/// </summary>
	protected void setNextState(STATE next_state) {
		if (next_state == STATE.DELETE) {
			//ok
		} else {
			if (m_State == STATE.DEAD || m_NextState == STATE.DEAD) {
				return;
			}
		}
		if (m_State == STATE.PAUSE) {
			m_PrevState = next_state;
		} else {
			m_NextState = next_state;
		}
	}

	/// <summary>
	/// Enemy position plus the shot point's local offset; without m_ShotPos it is just the enemy
	/// position.
	/// </summary>
	protected Vector3 getShotPos() {
		Vector3 ret = transform.localPosition;
		if (m_ShotPos != null) {
			ret += m_ShotPos.transform.localPosition;
		}
		return ret;
	}

	/// <summary>
	/// procDamage runs after the magic and trap steps, so slip damage added this frame is applied
	/// in the same frame. DEAD runs only procDead, and DELETE sets isKilled on every frame it is
	/// reached.
	/// </summary>
	protected override STATE proc() {
		switch (m_State) {
			case STATE.WAIT:
			if (m_IsNowStateChanged) {
				doBeforeWait();
			}
			procWait();
			procMagicAffect();
			procTrapAffect();
			procDamage();
			procKnockBack();
			break;
			case STATE.PLAY:
			if (m_IsNowStateChanged) {
				doBeforePlay();
			}
			procPlay();
			procMagicAffect();
			procTrapAffect();
			procDamage();
			procKnockBack();
			break;
			case STATE.ATTACK:
			if (m_IsNowStateChanged) {
				doBeforeAttack();
			}
			procAttack();
			procMagicAffect();
			procTrapAffect();
			procDamage();
			procKnockBack();
			break;
			case STATE.DEAD:
			if (m_IsNowStateChanged) {
				doBeforeDead();
			}
			procDead();
			break;
			case STATE.DELETE:
			if (m_IsNowStateChanged) {
				doBeforeDelete();
				m_FatalObjList = null;
			}
			dead();
			break;
		}
		return m_State;
	}

	virtual public void setData(int enemy_id, int type, int hp, int speed, int atk, int atk_speed, int bullet_idx,
				    int summon_idx, bool is_flight_type, int knock_back_rate, bool is_boss, bool is_extra) {
		m_Data = new EnemyData(enemy_id, type, hp, speed, atk, atk_speed, bullet_idx, summon_idx, is_boss);
		m_IsFlightType = is_flight_type;
		m_IsExtraEnemy = is_extra;
		m_KnockBackRegistRate = knock_back_rate;

		// The enemy moves toward negative x at its speed; for example, a speed of 3 gives a force
		// x of -3. Force y is left as it is.
		m_Force.x = -m_Data.m_Speed;
		m_BaseForce = m_Force;


		setNextState(STATE.WAIT);
	}

	public void setFatalObjList(List<FatalMessage> list) {
		m_FatalObjList = list;
	}

	virtual public void moveStart() {
		setNextState(STATE.PLAY);
	}

	protected void addDamageFromMagics(int damage) {
		addDamage(damage, false, true);
	}

	protected void addDamageFromBullets(int damage) {
		addDamage(damage, false, false);
	}

	/// <summary>
	/// Slip damage is kept apart from direct damage. Direct damage plays the damage sound only when
	/// it is positive.
	/// </summary>
	protected void addDamage(int damage, bool is_slipdamage, bool is_magic) {
		if (is_slipdamage) {
			m_SlipDamage += damage;
		} else {
			m_Damage += damage;
			if (damage > 0) {
				if (is_magic) {
					GameCtrl.Instance.playSe(SOUND.SE_ENEMY_DAMAGE);
				} else {
					GameCtrl.Instance.playSe(SOUND.SE_ENEMY_DAMAGE);
				}
			}
		}
	}

	protected void dead() {
		isKilled = true;
	}

	/// <summary>
	/// z is set to five times y so enemies sort by height. For example, y 100 gives z 500, shadow z
	/// 1200 and HP bar z -1700.
	/// </summary>
	private void changeZLine() {
		Vector3 pos = gameObject.transform.localPosition;
		if (m_OldY != pos.y) {
			m_OldY = pos.y;
			pos.z = pos.y * 5;
			gameObject.transform.localPosition = pos;
			Vector3 shadow_pos = m_Shadow.transform.localPosition;
			Vector3 hpbar_pos = m_HpBarObj.localPosition;
			shadow_pos.z = c_BaseShadowZ - pos.z;
			hpbar_pos.z = c_BaseHpBarZ - pos.z;
			m_Shadow.transform.localPosition = shadow_pos;
			m_HpBarObj.localPosition = hpbar_pos;
		}
	}

	/// <summary>
	/// Bounces at the field borders. When the enemy moves toward a border and is at or past it,
	/// that base force component flips and m_Force is reset to the base, which also drops any trap
	/// slowdown.
	/// </summary>
	private void checkFieldOut() {
		Vector3 pos = transform.localPosition;
		if ((m_Force.y > 0 && pos.y >= m_FieldBorderTop) || (m_Force.y < 0 && pos.y <= m_FieldBorderBottom)) {
			m_BaseForce.y *= -1;
			m_Force = m_BaseForce;
		}
		if ((m_Force.x < 0 && pos.x <= m_FieldBorderLeft) || (m_Force.x > 0 && pos.x >= m_FieldBorderRight)) {
			m_BaseForce.x *= -1;
			m_Force = m_BaseForce;
		}
	}

	/// <summary>
	/// Strictly inside the borders; a position exactly on a border counts as outside.
	/// </summary>
	protected bool isInField() {
		Vector3 pos = transform.localPosition;
		if (pos.y >= m_FieldBorderTop || pos.y <= m_FieldBorderBottom) {
			return false;
		}
		if (pos.x <= m_FieldBorderLeft || pos.x >= m_FieldBorderRight) {
			return false;	
		}
		return true;
	}

	virtual protected void doBeforeWait() {
	}

	virtual protected void doBeforePlay() {
		m_SpriteAnimation.PlayDefault();
	}

	virtual protected void doBeforeAttack() {
		if (m_IsFlightType) {
			m_SpriteAnimation.PlayDefault();
		}
		// A delay of 0 stays 0, so the first attack is immediate. procAttack then leaves the delay
		// at -1, so every later entry rolls m_AtkSpeed times 0.8 to 1.2, truncated; for example,
		// 60 gives 48 to 72 frames.
		m_AttackDelay = (m_AttackDelay == 0) ? 0 : (int)(m_Data.m_AtkSpeed * UnityEngine.Random.Range(0.8f, 1.2f));
		m_IsAttacked = false;
	}

	virtual protected void doBeforeDead() {
		if (m_Barning != null) {
			m_Barning.SetActive(false);
		}
		// Records the kill in save data and sends onAddScore to the parent scene manager with this
		// enemy's id.
		GameCtrl.Instance.m_GameSaveData.addDestroyEnemyID(m_Data.m_Id);
		ObjectManager.m_ParentSceneManager.SendMessage("onAddScore", m_Data.m_Id);
	}

	virtual protected void doBeforeDelete() {
	}

	private void procWait() {
		doWait();
		changeZLine();
	}

	private void procPlay() {
		doPlay();
		checkFieldOut();
		addForce(m_Force);
		changeZLine();
	}

	private void procAttack() {
		bool attack = false;
		// The countdown runs only when the enemy is not frozen, not in wind suction and has not
		// attacked yet. attack is true only on the frame the delay reaches zero or below.
		if (m_FreezeTime <= 0 && !m_InBacume && !m_IsAttacked) {
			if (m_AttackDelay <= 0) {
				m_IsAttacked = true;
				attack = true;
			}
			m_AttackDelay--;
		}
		doAttack(attack);
		changeZLine();
	}

	private void procDamage() {
		// After a hit the count is 2. The next frame tints red, and the one after restores green
		// inside a magic target circle, or white otherwise.
		if (m_HitEffectCount > 0) {
			m_HitEffectCount--;
			Color col = Color.white;
			if (m_HitEffectCount == 0) {
				col = m_IsInMagicTargetCircle ? Color.green : Color.white;
			} else {
				col = Color.red;
			}
			BroadcastMessage("onChangeColor", col, SendMessageOptions.DontRequireReceiver);
		}

		// If neither total is positive, both are cleared with no effect.
		if (m_Damage <= 0 && m_SlipDamage <= 0) {
			m_Damage = 0;
			m_SlipDamage = 0;
			return;
		}
		// Damage is capped at the remaining hp, so hp stops at 0.
		m_Data.m_Hp -= (((m_Damage + m_SlipDamage) > m_Data.m_Hp) ? m_Data.m_Hp : (m_Damage + m_SlipDamage));
		// Integer percentage for the bar; for example, hp 37 of max 120 gives 3700 / 120 = 30.
		m_HpBar.onChangeBar(m_Data.m_Hp * 100 / m_Data.m_MaxHp);
		if (m_Data.m_Hp <= 0) {
			BroadcastMessage("onChangeColor", Color.white, SendMessageOptions.DontRequireReceiver);
			setNextState(STATE.DEAD);
		} else {
			m_HitEffectCount = 2;
			doDamage();
		}
		m_Damage = 0;
		m_SlipDamage = 0;
	}

	private void procMagicAffect() {
		// Burning adds 2 slip damage on each frame where the remaining count is a multiple of 3. A
		// count of 9 ticks at 9, 6 and 3, for 6 damage.
		if (m_BarnTime > 0) {
			if (m_BarnTime % 3 == 0) {
				addDamage(2, true, false);
			}
			m_BarnTime--;
			if (m_BarnTime <= 0) {
				if (m_Barning != null) {
					// When burning ends, the effect hides unless a grounded enemy is still in a
					// trap; in that case it switches to the trap's clip chosen by m_FieldIdx.
					if (m_Trap == null || m_IsFlightType) {
						m_Barning.SetActive(false);
					} else {
						exSpriteAnimation anim = m_Barning.GetComponent<exSpriteAnimation>();
						List<exSpriteAnimClip> anims = anim.animations;
						anim.Play(anims[m_Trap.m_FieldIdx].name);
					}
				}
				resumeFromBarn();
			}
		}
		if (m_FreezeTime > 0) {
			// In PLAY this adds the opposite of m_Force, offsetting the addForce(m_Force) of
			// procPlay earlier in the same frame.
			if (m_State == STATE.PLAY) {
				addForce(-m_Force);
			}
			m_FreezeTime--;
			if (m_FreezeTime <= 0) {
				// Re-requests the current state when the freeze ends.
				setNextState(m_State);
				resumeFromFreeze();
			}
		}
	}

	virtual protected void procKnockBack() {
		bool play_set = false;
		Vector3 pos = transform.localPosition;
		float practice_knock_back = 0;
		if (m_State == STATE.DEAD || m_State == STATE.DELETE || m_IsNoAffectKnockBack) {
			return;
		}
		if (m_State == STATE.PLAY) {
			addForce(-m_Force);
		}
		// backume
		if (m_InBacume) {
			// Wind suction drifts one unit per frame toward the wind's x, from either side, and
			// stops there.
			pos.x = Mathf.MoveTowards(pos.x, m_BacumePos, 1);
		}
		// knock back
		if (m_KnockBack > 0 || m_WindKnockBackRange > 0) {
			// Per-frame push in world units. Bullet knockback is spent whole in one frame, while
			// wind is spread out: a range of 500 gives a div of 50, applied over ten frames.
			practice_knock_back = (m_KnockBack + m_WindKnockBackDiv) / GameCtrl.FIXED_DECIMAL;
			pos.x += practice_knock_back;
			m_KnockBack -= m_KnockBack;
			m_WindKnockBackRange -= m_WindKnockBackDiv;
			if (m_KnockBack < 0) {
				m_KnockBack = 0;
			}
			if (m_WindKnockBackRange <= 0) {
				m_WindKnockBackRange = 0;
				m_WindKnockBackDiv = 0;
			}
		}
		// distance
		if (m_State == STATE.ATTACK && m_TargetDistance >= 0) {
			// Knockback pushes the enemy away from the wall it is attacking; once it moves farther
			// than its collider width it returns to PLAY.
			m_TargetDistance -= practice_knock_back;
			if (m_TargetDistance < 0) {
				play_set = true;
			}
		}
		// A subclass can also request PLAY through doKnockBack.
		play_set |= doKnockBack(practice_knock_back);
		transform.localPosition = pos;
		if (play_set && m_State != STATE.PLAY) {
			setNextState(STATE.PLAY);
		}
	}

	private void procTrapAffect() {
		if (m_Trap != null) {
			doAffectTrap();
			// Adds the trap's power as slip damage on every m_DamageFrame-th frame of m_Counter.
			if (m_Counter % m_Trap.m_DamageFrame == 0) {
				addDamage(m_Trap.m_Pow, true, false);
			}
		}
	}

	private void procDead() {
		doDead();
	}

	protected void procHitBullet(GameObject target) {
		BulletBase bullet = target.GetComponent<BulletBase>();
		if (bullet.isLive) {
			// Knockback is the bullet's range minus the resisted share in integer math; a resist
			// rate of half of FIXED_DECIMAL halves it. It replaces any pending knockback rather
			// than adding to it.
			m_KnockBack = bullet.m_KnockBackRange - bullet.m_KnockBackRange * m_KnockBackRegistRate / GameCtrl.FIXED_DECIMAL;
			// Random.Range with ints excludes the maximum, so a roll in [0, RATE_MAX) below the
			// critical rate doubles the damage.
			int critical_scale = Random.Range(0, GameCtrl.Instance.getNumDefine(GAME_DEFINE.RATE_MAX)) < bullet.m_CriticalRate ? 2 : 1;
			addDamageFromBullets(bullet.m_Pow * critical_scale);
			if (critical_scale > 1) {
				// The popup goes to the first hidden entry at the enemy's FatalPos; if none is
				// hidden, no popup is shown.
				foreach (FatalMessage fatal_message in m_FatalObjList) {
					if (fatal_message.isHide) {
						fatal_message.setParam(transform.localPosition + m_FatalPos.transform.localPosition);
						break;
					}
				}
			}
			// Each hit costs the bullet 1 of its own durability.
			bullet.addDamage (1);
		}
	}

	protected void procIntoMagicTarget(GameObject target) {
		m_IsInMagicTargetCircle = true;
		BroadcastMessage("onChangeColor", Color.green, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Called only from PLAY. It clamps the enemy to the left border, stops it and starts attacking
	/// the wall.
	/// </summary>
	protected void procHitWall(GameObject target) {
		Vector3 pos = transform.localPosition;
		if (pos.x < m_FieldBorderLeft) {
			pos.x = m_FieldBorderLeft;
			transform.localPosition = pos;
		}
		addForce(-m_Force);
		m_TargetDistance = GetComponent<BoxCollider>().size.x;
		m_AttackTarget = target;
		setNextState(STATE.ATTACK);
	}

	virtual protected void procHitShootBorder() {
		Vector3 pos = transform.localPosition;
		// Acts only once the enemy has passed the border x.
		if (pos.x < c_ShootBorderX) {
			pos.x = c_ShootBorderX;
			transform.localPosition = pos;
			m_ShootPosDistance = c_ShotDistance;

			addForce(-m_Force);
			setNextState(STATE.ATTACK);
		}
	}

	/// <summary>
	/// Unit vector for an angle in degrees: 0 gives (1, 0) and 90 gives (0, 1).
	/// </summary>
	protected Vector2 getVectorFromAngle(float degree) {
		float sin = Mathf.Sin(degree * Mathf.Deg2Rad);
		float cos = Mathf.Cos (degree * Mathf.Deg2Rad);
		return new Vector2(cos, sin);
	}

	virtual protected void doWait() {
	}

	virtual protected void doPlay() {
	}

	virtual protected void doAttack(bool now_attack) {
	}

	virtual protected void doDamage() {
	}

	virtual protected bool doKnockBack(float knockback_range) {
		return false;
	}

	virtual protected void doDead() {
	}

	virtual protected void doAffectFireMagic() {
	}

	virtual protected void doAffectIceMagic() {
	}

	virtual protected void doAffectWindMagic() {
	}

	virtual protected void doAffectTrap() {
	}

	virtual protected void resumeFromBarn() {
	}

	virtual protected void resumeFromFreeze() {
	}

	override public void onPause(bool is_pause) {
		setPause(is_pause);
		m_HpBar.onPause(is_pause);
		setPauseAnimationClip(is_pause);
		if (m_SpriteAnimation != null) {
			if (is_pause) {
				m_SpriteAnimation.Pause();	//exSpriteAnim
			} else {
				m_SpriteAnimation.Resume();	//exSpriteAnim
			}
		}
		// The burning effect is paused or resumed only while it is showing.
		if (m_Barning != null && m_Barning.activeSelf) {
			if (is_pause) {
				m_Barning.GetComponent<exSpriteAnimation>().Pause();	//exSpriteAnim
			} else {
				m_Barning.GetComponent<exSpriteAnimation>().Resume();	//exSpriteAnim
			}
		}
	}

	virtual protected void OnTriggerEnter(Collider col) {
		// Hits are ignored while dying, deleted or invisible. A wall counts only in PLAY.
		if (m_State == STATE.DEAD || m_State == STATE.DELETE || m_IsInvisible) {
			return;
		}

		GameObject target = col.gameObject;
		int layer = target.layer;

		if (layer == LayerMask.NameToLayer("MagicTarget")) {
			procIntoMagicTarget(target);
		}

		if (layer == LayerMask.NameToLayer("wall") && m_State == STATE.PLAY) {
			procHitWall(target);
		}

		if (layer == LayerMask.NameToLayer("bullet")) {
			procHitBullet(target);
		}
	}

	/// <summary>
	/// Runs in any state, so the tint is reset even after death.
	/// </summary>
	virtual protected void OnTriggerExit(Collider col) {
		int layer = col.gameObject.layer;
		if (layer == LayerMask.NameToLayer("MagicTarget")) {
			m_IsInMagicTargetCircle = false;
			BroadcastMessage("onChangeColor", Color.white, SendMessageOptions.DontRequireReceiver);
		}
	}

	virtual protected void onMagicTargetHidden() {
		if (m_IsInMagicTargetCircle) {
			m_IsInMagicTargetCircle = false;
			BroadcastMessage("onChangeColor", Color.white, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Restarts the burn timer rather than adding to it, and deals the fireball's power
	/// immediately. DBG, like dead, deleted or invisible, blocks the effect.
	/// </summary>
	virtual public void onAffectFireMagic(FireBallBarn fire_ball) {
		if (m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.DBG && !m_IsInvisible) {
			if (m_Barning != null) {
				if (!m_Barning.activeSelf) {
					m_Barning.SetActive(true);
				}
				m_Barning.GetComponent<exSpriteAnimation>().PlayDefault();	//exSpriteAnim
			}
			m_BarnTime = fire_ball.m_BarnTime;
			addDamageFromMagics(fire_ball.m_Pow);
			doAffectFireMagic();
		}
	}

	virtual public void onAffectIceMagic(Ice ice) {
		if (m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.DBG && !m_IsInvisible) {
			// The freeze length replaces any remaining freeze.
			m_FreezeTime = ice.m_FreezeTime;
			addDamageFromMagics(ice.m_Pow);
			doAffectIceMagic();
		}
	}

	virtual public void onAffectWindMagic(Wind wind) {
		if (m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.DBG && !m_IsInvisible) {
			m_InBacume = true;
			m_BacumePos = wind.transform.localPosition.x;
			doAffectWindMagic();
		}
	}

	virtual public void onFinishAffectWindMagic(Wind wind) {
		// Suction stops in every state. The push is added to any remaining range, and the div is
		// recomputed as a tenth of the total; 20 left plus 100 new gives 120 and a div of 12.
		m_InBacume = false;
		if (m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.DBG && !m_IsInvisible) {
			m_WindKnockBackRange += wind.m_KnockBackRange;
			m_WindKnockBackDiv = m_WindKnockBackRange / 10;
			addDamageFromMagics(wind.m_Pow);
		}
	}

	virtual public void onAffectMagicBomb(MagicBombFlash magic_bomb) {
		if (m_State != STATE.DEAD && m_State != STATE.DELETE && m_State != STATE.DBG && !m_IsInvisible) {
			addDamageFromMagics(magic_bomb.m_Pow);
		}
	}

	virtual protected void onTrapEnter(Trap trap) {
		m_Trap = trap;
		if (!m_IsFlightType) {
			// Only grounded enemies slow down, scaled by m_DecreaseSpeedRate / m_RateMax. Flying
			// enemies still set m_Trap and take its slip damage.
			m_Force = m_Force * m_Trap.m_DecreaseSpeedRate / GameCtrl.m_RateMax;
			if (m_Barning != null && !m_Barning.activeSelf) {
				m_Barning.SetActive(true);
				exSpriteAnimation anim = m_Barning.GetComponent<exSpriteAnimation>();	//exSpriteAnim
				List<exSpriteAnimClip> anims = anim.animations;	//exSpriteAnim
				anim.Play(anims[m_Trap.m_FieldIdx].name);	//exSpriteAnim
			}
		}
	}

	virtual protected void onTrapExit() {
		m_Trap = null;
		if (!m_IsFlightType) {
			// Restores the unslowed velocity from m_BaseForce.
			m_Force = m_BaseForce;
			if (m_Barning != null && m_Barning.activeSelf) {
				m_Barning.SetActive(false);
			}
		}
	}

	virtual protected void onAttackEnd() {
		setNextState(STATE.ATTACK);
	}

	virtual protected void onAttack() {
		if (m_AttackTarget) {
			// Skipped if the target was destroyed; otherwise sends the attack value to its
			// onAddDamage.
			m_AttackTarget.SendMessage("onAddDamage", m_Data.m_Atk);
		}
	}

	protected void onDeadEnd() {
		m_UnityAnimation.Play("Dead");
	}

	/// <summary>
	/// Receives the onChangeColor broadcasts used for the hit, magic circle and death tints.
	/// </summary>
	virtual protected void onChangeColor(Color next_color) {
		m_Sprite.color = next_color;
	}
}
