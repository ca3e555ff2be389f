/*========================================================

	EnemyGrowData - 敵能力成長曲線管理
		曲線マスターデータ管理
		敵キャラ単位のマスターデータ管理

		曲線マスターデータから
		敵キャラ単位に曲線を作成しデータ化

=======================================================*/



using UnityEngine;

/// <summary>
/// Turns three CDb tables into one EnemyGrowth curve per column, for HP, attack and speed, and each
/// curve's key index is the level.
/// </summary>
[System.Serializable]
public class EnemyGrowData
{
	public enum TYPE{
		HP = 0,
		ATK,
		SPEED
	}

	public EnemyGrowth[] m_HpGrowData;
	public EnemyGrowth[] m_AtkGrowData;
	public EnemyGrowth[] m_SpdGrowData;
	public EnemyGrowData(CDb hp_grow_db,CDb atk_grow_db,CDb spd_grow_db)
	{
		int growLvCount = hp_grow_db.count;
		int growAtkLvCount = atk_grow_db.count;
		int growSpdLvCount = spd_grow_db.count;

		// Each array gets one entry per colmun, one per enemy, while each curve gets count values
		// read with getInt(i, i0), level index first and enemy column second; the three tables may
		// differ in both sizes.
		m_HpGrowData = new EnemyGrowth[hp_grow_db.colmun];
		m_AtkGrowData = new EnemyGrowth[atk_grow_db.colmun];
		m_SpdGrowData = new EnemyGrowth[spd_grow_db.colmun];

		// 各敵の成長データ作成
		for (int i0 = 0, l0 = m_HpGrowData.Length; i0 < l0; i0++)
		{
			int[] hp_grow_data = new int[growLvCount];
			for (int i = 0; i < growLvCount; i++)
			{
				hp_grow_data[i] = hp_grow_db.getInt(i, i0);
			}
			m_HpGrowData[i0] = new EnemyGrowth(i0, hp_grow_data);
			hp_grow_data = null;
		}
		for (int i0 = 0, l0 = m_AtkGrowData.Length; i0 < l0; i0++)
		{
			int[] atk_grow_data = new int[growAtkLvCount];
			for (int i = 0; i < growAtkLvCount; i++)
			{
				atk_grow_data[i] = atk_grow_db.getInt(i, i0);
			}
			m_AtkGrowData[i0] = new EnemyGrowth(i0, atk_grow_data);
			atk_grow_data = null;
		}
		for (int i0 = 0, l0 = m_SpdGrowData.Length; i0 < l0; i0++)
		{
			int[] spd_grow_data = new int[growSpdLvCount];
			for (int i = 0; i < growSpdLvCount; i++)
			{
				spd_grow_data[i] = spd_grow_db.getInt(i, i0);
			}
			m_SpdGrowData[i0] = new EnemyGrowth(i0, spd_grow_data);
			spd_grow_data = null;
		}
	}

	/// <summary>
	/// Reads the key at index level straight from the chosen curve; unlike EnemyGrowth.getData
	/// there is no range check, so enemy_id and level must be valid indices. A type outside the
	/// three values returns 0.
	/// </summary>
	public int getData(EnemyGrowData.TYPE type, int enemy_id, int level)
	{
		int data = 0;
		if (type == EnemyGrowData.TYPE.HP)
		{
			data = (int)m_HpGrowData[enemy_id].m_GrowCurve.keys[level].value;
		}
		if (type == EnemyGrowData.TYPE.ATK)
		{
			data = (int)m_AtkGrowData[enemy_id].m_GrowCurve.keys[level].value;
		}
		if (type == EnemyGrowData.TYPE.SPEED)
		{
			data = (int)m_SpdGrowData[enemy_id].m_GrowCurve.keys[level].value;
		}
		return data;
	}
}
/// <summary>
/// 敵の成長データ
/// </summary>
[System.Serializable]
public class EnemyGrowth
{
	const int c_KeyFrameSize = 1;

	public AnimationCurve m_GrowCurve;
	public int m_EnemyId;

	public EnemyGrowth(int enemy_id, int[] data)
	{
		m_EnemyId = enemy_id;
		Keyframe[] keys = new Keyframe[data.Length];
		for (int i = 0, l = keys.Length; i < l; i++)
		{
			// Time equals the level because c_KeyFrameSize is 1, so data {100, 120, 150} puts 120
			// at time 1.
			keys[i] = new Keyframe(i * c_KeyFrameSize, data[i]);
		}
		m_GrowCurve = new AnimationCurve(keys);
		keys = null;
	}

	public int getData(int level)
	{
		// Levels outside 0 to length minus 1 give 0 instead of an error; with three keys,
		// getData(3) is 0 and getData(2) is the third value.
		if (level <0 || level >= m_GrowCurve.length)
		{
			return 0;
		}
		return (int)m_GrowCurve[level].value;
	}
}
