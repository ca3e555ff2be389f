using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the battle's objects: creates them from prefab names under its own object (the battle
/// layer), gives every BaseObject in them this manager, removes those marked isKilled and passes
/// pause on to all of them.
/// </summary>
public class ObjectManager : MonoBehaviourEx
{
	[HideInInspector]
	public GameObject			m_ParentSceneManager;		// 親シーンマネージャ（BaseObjectからのメッセージ送信先）

	private List<BaseObject>	m_ObjectList = new List<BaseObject>();	// 管轄しているオブジェクト
	private bool				m_IsPause;

	/// <summary>
	/// Instantiates the prefab at resource path prefab_name as a child of the battle layer. Its
	/// Awake has run on return, so the caller can set it up at once.
	/// </summary>
	public GameObject createGameObject(string prefab_name)
	{
		GameObject prefab = Resources.Load(prefab_name) as GameObject;
		if(prefab == null){
			Debug.LogError("ObjectManager: no prefab " + prefab_name);
			return null;
		}
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.transform.parent = transform;

		foreach(BaseObject base_obj in obj.GetComponentsInChildren<BaseObject>()){
			base_obj.ObjectManager = this;
			base_obj.m_ListIdx = m_ObjectList.Count;
			m_ObjectList.Add(base_obj);
			if(m_IsPause){
				base_obj.onPause(true);
			}
		}
		return obj;
	}

	/// <summary>
	/// The live objects of type T (not killed, not destroyed).
	/// </summary>
	public List<T> getObjects<T>() where T : BaseObject
	{
		List<T> list = new List<T>();
		foreach(BaseObject base_obj in m_ObjectList){
			T obj = base_obj as T;
			if(obj != null && !obj.isKilled){
				list.Add(obj);
			}
		}
		return list;
	}

	/// <summary>
	/// Pauses or resumes every object. The pieces without BaseObject (trap needles and overlays, the
	/// tower's option, the enemies' HP bars) have their own onPause, so it goes by broadcast.
	/// </summary>
	public void setPause(bool is_pause)
	{
		m_IsPause = is_pause;
		gameObject.BroadcastMessage("onPause", is_pause, SendMessageOptions.DontRequireReceiver);
	}

	private void LateUpdate()
	{
		// 削除判定されたものを破棄し、リストを詰め直す
		bool is_removed = false;
		for(int i = m_ObjectList.Count - 1; i >= 0; i--){
			BaseObject base_obj = m_ObjectList[i];
			if(base_obj == null || base_obj.isKilled){
				if(base_obj != null){
					Destroy(base_obj.gameObject);
				}
				m_ObjectList.RemoveAt(i);
				is_removed = true;
			}
		}
		if(is_removed){
			for(int i = 0; i < m_ObjectList.Count; i++){
				m_ObjectList[i].m_ListIdx = i;
			}
		}
	}
}
