/*
 * Holds one enemy's stats as serializable fields, all set once by the constructor; current Hp
 * starts equal to MaxHp.
 */
using UnityEngine;
[System.Serializable]
public class EnemyData
{
	public bool m_IsBoss;
	public int m_Id;
	public int m_Hp;
	public int m_MaxHp;
	public int m_Type;
	public float m_Speed;
	public int m_Atk;
	public int m_AtkSpeed;
	public int m_BulletIdx;	public int m_SummonIdx;
	public EnemyData(int id,int type,int hp,int speed,int atk,int atk_speed,int bullet_idx,int summon_idx, bool is_boss)
	{
		m_Id = id;
		m_Type = type;
		m_Hp = hp;
		m_MaxHp = m_Hp;
		// Casting before dividing keeps the fraction, so the integer speed becomes a float scaled
		// down by GameCtrl.FIXED_DECIMAL rather than being rounded down to a whole number.
		m_Speed = (float)speed / GameCtrl.FIXED_DECIMAL;
		m_Atk = atk;
		m_AtkSpeed = atk_speed;
		m_BulletIdx = bullet_idx;
		m_SummonIdx = summon_idx;
		m_IsBoss = is_boss;
	}

}
