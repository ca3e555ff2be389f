// Stand-in for the Unity engine (UnityEngine): colliders and trigger events. Boxes that overlap in
// the screen plane (x and y) send OnTriggerEnter and, when they part, OnTriggerExit to both objects,
// unless the scene table lists their layers as a pair that ignores each other ("ignore").
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(BoxCollider o)
		{
			Vector3 a = transform.TransformPoint(center), b = o.transform.TransformPoint(o.center);
			Vector3 sa = Vector3.Scale(size, transform.lossyScale), sb = Vector3.Scale(o.size, o.transform.lossyScale);
			return Mathf.Abs(a.x - b.x) * 2 <= Mathf.Abs(sa.x) + Mathf.Abs(sb.x) && Mathf.Abs(a.y - b.y) * 2 <= Mathf.Abs(sa.y) + Mathf.Abs(sb.y);
		}
	}

	public static class Physics
	{
		static readonly HashSet<long> s_Touching = new HashSet<long>();
		static readonly HashSet<long> s_Ignored = new HashSet<long>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { s_Ignored.Add(Key(layer1, layer2)); s_Ignored.Add(Key(layer2, layer1)); }
		static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

		internal static void Reset() { s_Touching.Clear(); s_Ignored.Clear(); }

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
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (a.m_GameObject == b.m_GameObject || s_Ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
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
