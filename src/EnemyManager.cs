using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Answers questions about the live enemies: those the scene spawned and those other objects made
/// through the ObjectManager (orbits, puppies). Dying and removed enemies do not count.
/// </summary>
public class EnemyManager : MonoBehaviourEx
{
	[HideInInspector]
	public ObjectManager	m_ObjectManager;		// 敵を管轄しているオブジェクトマネージャ

	/// <summary>
	/// Enemies still fighting: not dead, not deleted, not killed.
	/// </summary>
	public List<Enemy> getLiveEnemyList()
	{
		List<Enemy> list = m_ObjectManager.getObjects<Enemy>();
		list.RemoveAll(enemy => enemy.m_State == BaseObject.STATE.DEAD || enemy.m_State == BaseObject.STATE.DELETE);
		return list;
	}

	/// <summary>
	/// The positions of the num enemies nearest to start_pos, nearest first. There are always num
	/// entries: with fewer enemies the found ones repeat, and with none every entry is
	/// Vector3.zero.
	/// </summary>
	public Vector3[] getNearestEnemyPos(Vector3 start_pos, int num)
	{
		Vector3[] pos_list = new Vector3[num];
		List<Enemy> enemy_list = getLiveEnemyList();
		if(enemy_list.Count == 0){
			return pos_list;
		}
		enemy_list.Sort((a, b) => Vector3.Distance(start_pos, a.transform.localPosition).CompareTo(Vector3.Distance(start_pos, b.transform.localPosition)));
		for(int i = 0; i < num; i++){
			pos_list[i] = enemy_list[i % enemy_list.Count].transform.localPosition;
		}
		return pos_list;
	}
}
