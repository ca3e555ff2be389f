/*
 * Forwards any collider on the bullet layer entering this trigger to m_Parent as onAvoidBullet,
 * and it is fine for the parent to have no such handler.
 */
using UnityEngine;

public class AvoidBlock : MonoBehaviourEx
{
	//	===========================================================
	public GameObject m_Parent;

	//	-----------------------------------------------------------
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.layer == LayerMask.NameToLayer("bullet"))
		{
			m_Parent.SendMessage("onAvoidBullet", SendMessageOptions.DontRequireReceiver);
		}

		return;
	}
}
