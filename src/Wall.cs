/*
 * Castle wall that takes damage in batches. onAddDamage adds to a pending amount; the next proc
 * takes it off HP, stopping at zero, updates the damage sprite and tells the scene manager about
 * the new HP and about death. setData sets up HP, the damage sprite and the position table that
 * proc uses.
 */
using UnityEngine;

public class Wall : BaseObject
{
	private const string c_WallAnimeName = "CastleDamage";

	public  int			m_WallIdx;						//壁のインデックス
	public  int			m_Hp;							//体力
	public  int			m_MaxHp;						//体力MAX
	private int			m_Damage;						//ダメージ量
	private CDb			m_DBWall;						//壁ダメージ量用のDB
	private int			m_WallDamageIdx;				//壁の破損度合い

	private Animation	m_WallShakeAnimation;			//壁を揺らす

	public  GameObject	m_WallDamageObj;				//壁ダメージアニメーションObj
	private exSpriteAnimation m_WallDamageSpriteAnimation;



	protected override STATE proc()
	{
		if(m_Damage > 0){
			// HP never drops below zero: HP 30 with 50 pending damage ends at 0.
			m_Hp -= m_Hp > m_Damage ? m_Damage : m_Hp;
			changeWallDamage();
			ObjectManager.m_ParentSceneManager.SendMessage("onChangeWallHp", this);
			if(m_Hp <= 0){
				// This is sent on every proc with pending damage once HP is zero, not only the
				// first time.
				ObjectManager.m_ParentSceneManager.SendMessage("onWallDead", this);
			}
			m_Damage = 0;
		}

		return m_State;
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	/// <param name="wall_idx">壁の種別</param>
	/// <param name="wall_hp">壁の体力</param>
	/// <param name="db_wall">壁ダメージ量用のDB</param>
	public void setData(int wall_idx, int wall_hp, CDb db_wall)
	{
		// Each wall type takes four frames in a row, one per damage stage: type 2 uses frames 8 to
		// 11.
		m_WallIdx				= wall_idx * 4;	//下にアニメーションが用意されているため
		m_MaxHp					= wall_hp;
		m_Hp					= m_MaxHp;
		m_Damage				= 0;
		m_WallDamageIdx			= 0;
		m_DBWall				= db_wall;
		m_WallDamageSpriteAnimation	= m_WallDamageObj.GetComponent<exSpriteAnimation>();
		m_WallDamageSpriteAnimation.SetFrame(c_WallAnimeName, m_WallIdx);
		m_SpriteAnimation.SetFrame(c_WallAnimeName, m_WallIdx);

		m_WallShakeAnimation	= GetComponent<Animation>();
	}

	/// <summary>
	/// 壁のダメージ度合い変更
	/// </summary>
	private void changeWallDamage()
	{
		// Integer percentage: HP 61 of 100 gives stage 1 and HP 40 gives stage 3. Stage 0 needs
		// more than 80.
		int wall_hp_rate = m_Hp * 100 / m_MaxHp;
		int before_wall_damage_idx = m_WallDamageIdx;
		if(wall_hp_rate > 80){
			m_WallDamageIdx = 0;
		}else if(wall_hp_rate > 60){
			m_WallDamageIdx = 1;
		}else if(wall_hp_rate > 40){
			m_WallDamageIdx = 2;
		}else{
			m_WallDamageIdx = 3;
		}

		// The frame, and the position read from the table row for it, change only when the stage
		// changes, so hits within one stage leave them as they are.
		if(before_wall_damage_idx != m_WallDamageIdx){
			int damage_wall_idx = m_WallIdx + m_WallDamageIdx;
			m_WallDamageSpriteAnimation.SetFrame(c_WallAnimeName, damage_wall_idx);

			float x = m_DBWall.getInt(damage_wall_idx, CASTLE.POS_X);
			float y = m_DBWall.getInt(damage_wall_idx, CASTLE.POS_Y);
			Vector3 damage_wall_pos = new Vector3(x, y, m_WallDamageObj.transform.localPosition.z);
			m_WallDamageObj.transform.localPosition = damage_wall_pos;
		}
	}


	/// <summary>
	/// ポーズ中の処理
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is_pause.</param>
	public override void onPause(bool is_pause)
	{
		setPause(is_pause);
		setPauseAnimationClip(is_pause);
	}

	/// <summary>
	/// ダメージを与えているものから加算される
	/// </summary>
	/// <param name="damage">ダメージ量</param>
	private void onAddDamage(int damage)
	{
		m_Damage += damage;
		GameCtrl.Instance.playSe(SOUND.SE_PLAYER_DAMAGE);
		// The shake and the scene's onStartShake start only when no shake is playing, so fast hits
		// don't restart it, but the damage still adds up.
		if(!m_WallShakeAnimation.isPlaying){
			m_WallShakeAnimation.Play();
			ObjectManager.m_ParentSceneManager.SendMessage("onStartShake");
		}
	}
}
