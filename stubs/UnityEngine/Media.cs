// Stand-in for the Unity engine (UnityEngine): legacy Animation with its states, AudioSource,
// AudioClip and ParticleEmitter. Nothing is drawn or heard. Clips are art and not written: a clip is
// a blank placeholder made when first asked for by name; the scene table may give its length and
// the animation events it fires ("Animation.clips=name:length:event@time,event@time|name:...").
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length;
		public bool enabled;
		internal List<KeyValuePair<float, string>> m_Events = new List<KeyValuePair<float, string>>();
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public string clips = string.Empty;
		readonly List<AnimationState> m_States = new List<AnimationState>();
		bool m_Parsed;

		void Parse()
		{
			if (m_Parsed) return;
			m_Parsed = true;
			foreach (string spec in clips.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = spec.Split(':');
				AnimationState s = new AnimationState { name = p[0], length = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 0 };
				if (p.Length > 2)
				{
					foreach (string ev in p[2].Split(','))
					{
						string[] e = ev.Split('@');
						s.m_Events.Add(new KeyValuePair<float, string>(e.Length > 1 ? float.Parse(e[1], CultureInfo.InvariantCulture) : s.length, e[0]));
					}
				}
				m_States.Add(s);
			}
		}

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			Parse();
			AnimationState s = m_States.Find(x => x.name == name);
			if (s == null) m_States.Add(s = new AnimationState { name = name });
			return s;
		}
		public IEnumerator GetEnumerator() { Parse(); return new List<AnimationState>(m_States).GetEnumerator(); }
		public int GetClipCount() { Parse(); return m_States.Count; }
		public bool isPlaying { get { Parse(); return m_States.Exists(s => s.enabled); } }

		public bool Play()
		{
			Parse();
			return Play(m_States.Count > 0 ? m_States[0].name : "Default");
		}
		public bool Play(string animation)
		{
			foreach (AnimationState s in m_States) s.enabled = false;
			AnimationState st = State(animation);
			st.time = 0;
			st.enabled = true;
			Fire(st, -1f);
			// Always true here, since an unknown name just gets a new empty state, unlike Unity,
			// which returns false when there is no clip of that name.
			return true;
		}
		public void Stop()
		{
			foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0; }
		}
		/// <summary>
		/// Does nothing here, unlike Unity, where Sample applies the animated values at each
		/// state's current time to the object.
		/// </summary>
		public void Sample() { }

		internal override void Tick()
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled || s.speed == 0) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length) { s.time = s.length; s.enabled = false; }
				Fire(s, from);
			}
		}

		// Sends the events whose time lies in (from, time], as the clip's events would.
		void Fire(AnimationState s, float from)
		{
			foreach (KeyValuePair<float, string> e in s.m_Events)
			{
				if (e.Key > from && e.Key <= s.time && !m_Destroyed) gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		float m_Left = -1f;

		public bool isPlaying { get { return clip != null && (m_Left > 0 || (loop && m_Left >= 0)); } }
		public void Play() { m_Left = clip == null ? -1f : clip.length; }
		public void Stop() { m_Left = -1f; }
		internal override void Tick() { if (m_Left > 0) m_Left -= Time.deltaTime; }
	}

	public class ParticleEmitter : Behaviour { }
}
