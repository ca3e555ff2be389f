// Stand-in for the Unity engine (UnityEngine): colliders and trigger events. Boxes that overlap in
// the screen plane (x and y) send OnTriggerEnter and, when they part, OnTriggerExit to both objects;
// the game's handlers tell the layers apart.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The box in the screen plane: centre and half size in world units.
		internal Vector4 Bounds()
		{
			Vector3 c = transform.TransformPoint(center), sz = Vector3.Scale(size, transform.lossyScale);
			return new Vector4(c.x, c.y, Mathf.Abs(sz.x) / 2, Mathf.Abs(sz.y) / 2);
		}
	}

	public static class Physics
	{
		static readonly HashSet<long> s_Touching = new HashSet<long>();
		static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

		internal static void Reset() { s_Touching.Clear(); }

		internal static void Step()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject root in Engine.Roots)
			{
				Engine.Walk(root, go =>
				{
					if (!go.activeInHierarchy) return;
					foreach (Component c in go.m_Components) if (c is BoxCollider && ((BoxCollider)c).m_Enabled && !c.m_Destroyed) boxes.Add((BoxCollider)c);
				});
			}
			HashSet<long> now = new HashSet<long>();
			Vector4[] bounds = boxes.ConvertAll(b => b.Bounds()).ToArray();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Vector4 ba = bounds[i], bb = bounds[j];
					if (a.m_GameObject == b.m_GameObject) continue;
					if (Mathf.Abs(ba.x - bb.x) > ba.z + bb.z || Mathf.Abs(ba.y - bb.y) > ba.w + bb.w) continue;
					long k = Key(System.Math.Min(a.m_Id, b.m_Id), System.Math.Max(a.m_Id, b.m_Id));
					now.Add(k);
					if (s_Touching.Contains(k)) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (long k in s_Touching)
			{
				if (now.Contains(k)) continue;
				BoxCollider a = Engine.ById(k >> 32) as BoxCollider, b = Engine.ById((int)k) as BoxCollider;
				if (a == null || b == null) continue;
				a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
			}
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}
	}
}
