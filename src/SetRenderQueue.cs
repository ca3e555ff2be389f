/*
 * Assigns m_queues[i] as the render queue of material i, stopping at the shorter array.
 */
using UnityEngine;


[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[] { 3000 };

	protected void Awake()
	{
		//	材質を用意する
		Material[] materials = renderer.materials;
		for ( int i=0; i<materials.Length && i<m_queues.Length; ++i)
		{
			//	描画順を設定する
			materials[i].renderQueue = m_queues[i];
		}
	}
	
}
