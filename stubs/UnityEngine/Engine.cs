// Stand-in for the Unity engine (UnityEngine): the player's frame loop, messages, coroutines,
// scene loading and prefabs. Scenes and prefabs are engine assets that are not written: the table
// Resources/Scenes.tsv names the components that sit on each scene object, inspector field and
// prefab; everything else is a blank placeholder. The start program (host/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Component> s_Live = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingScenes = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly HashSet<Component> s_Awoken = new HashSet<Component>();
		static readonly HashSet<Component> s_Started = new HashSet<Component>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static List<Component> s_Building;
		static readonly List<Action> s_Fixups = new List<Action>();
		static Dictionary<FieldInfo, object> s_Statics;
		static List<string[]> s_Table;

		/// <summary>Every line logged, for tests; the console gets them too.</summary>
		public static readonly List<string> Log = new List<string>();
		public static int ErrorCount;
		public static bool Quiet;
		/// <summary>What Application.Quit does; by default it ends the process with exit code 0.</summary>
		public static Action OnQuit = () => Environment.Exit(0);
		public static int FrameCount;
		public static string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The phone's storage root (setting GAME_DEVICE_DIR).</summary>
		public static string DeviceDir { get; private set; }

		/// <summary>Starts an empty world on the phone storage at device_dir (or GAME_DEVICE_DIR).</summary>
		public static void Reset(string device_dir = null)
		{
			RestoreStatics();
			s_Roots.Clear(); s_Live.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear();
			s_PendingScenes.Clear(); s_Prefabs.Clear(); s_Awoken.Clear(); s_Started.Clear(); s_Fixups.Clear();
			Log.Clear(); ErrorCount = 0; FrameCount = 0;
			Time.Reset(); Input.Reset(); Application.Reset(); Physics.Reset();
			DeviceDir = Path.GetFullPath(device_dir ?? Environment.GetEnvironmentVariable("GAME_DEVICE_DIR") ?? "device");
			Directory.CreateDirectory(Application.persistentDataPath);
			// On the phone the process runs from the root, which the game's table paths rely on.
			Directory.SetCurrentDirectory(DeviceDir);
			PlayerPrefs.Load();
		}

		// The game keeps state in statics; a new world puts them back as they were at the first start.
		static void RestoreStatics()
		{
			if (s_Statics == null)
			{
				s_Statics = new Dictionary<FieldInfo, object>();
				foreach (Type t in typeof(Engine).Assembly.GetTypes())
				{
					if (t == typeof(Engine) || t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral || f.IsInitOnly) continue;
						object v = f.GetValue(null);
						s_Statics[f] = v is ICollection && !(v is Array) ? Activator.CreateInstance(v.GetType(), v) : v;
					}
				}
				return;
			}
			foreach (KeyValuePair<FieldInfo, object> kv in s_Statics)
			{
				object v = kv.Value;
				if (v is ICollection && !(v is Array)) v = Activator.CreateInstance(v.GetType(), v);
				kv.Key.SetValue(null, v);
			}
		}

		//------------------------------------------------------------------ log

		internal static void Write(string kind, object message)
		{
			string line = kind + message;
			lock (Log) Log.Add(line);
			if (kind.StartsWith("Error") || kind.StartsWith("Exception")) ErrorCount++;
			if (!Quiet) Console.WriteLine(line);
		}

		//------------------------------------------------------------------ frame loop

		/// <summary>Loads the first scene, as the player does at start-up.</summary>
		public static void LoadFirstScene(string name)
		{
			BuildScene(name);
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			FrameCount++;
			Time.Advance(dt);
			Input.BeginFrame();

			foreach (KeyValuePair<string, AsyncOperation> scene in s_PendingScenes.ToArray())
			{
				s_PendingScenes.Remove(scene);
				BuildScene(scene.Key);
				scene.Value.m_IsDone = true;
			}
			foreach (Component c in s_Live.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !s_Started.Contains(b) && s_Awoken.Contains(b) && IsRunning(b))
				{
					s_Started.Add(b);
					Call(b, "Start");
				}
			}
			Physics.Step();
			foreach (Component c in s_Live.ToArray())
			{
				if (c is MonoBehaviour && s_Started.Contains(c) && IsRunning((Behaviour)c)) Call(c, "Update");
			}
			foreach (Component c in s_Live.ToArray())
			{
				if (!(c is MonoBehaviour) && c is Behaviour && IsRunning((Behaviour)c)) ((Behaviour)c).Tick();
			}
			foreach (Coroutine co in s_Coroutines.ToArray()) Resume(co);
			foreach (Component c in s_Live.ToArray())
			{
				if (c is MonoBehaviour && s_Started.Contains(c) && IsRunning((Behaviour)c)) Call(c, "LateUpdate");
			}
			while (s_PendingDestroy.Count > 0)
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames until cond holds; false if it did not within max_frames.</summary>
		public static bool RunUntil(Func<bool> cond, int max_frames = 3000)
		{
			for (int i = 0; i < max_frames; i++)
			{
				if (cond()) return true;
				Step();
				// Let the network answer: a request in flight takes real time, up to 20 ms a frame here.
				if (WWW.Pending > 0) System.Threading.SpinWait.SpinUntil(() => WWW.Pending == 0, 20);
			}
			return cond();
		}

		static bool IsRunning(Behaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
		}

		//------------------------------------------------------------------ objects

		internal static void AddRoot(GameObject go) { s_Roots.Add(go); }
		internal static Component ById(long id) { return s_Live.Find(c => c.m_Id == id); }
		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
		public static IEnumerable<GameObject> Roots { get { return s_Roots.ToArray(); } }

		internal static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform t in go.transform.m_Children.ToArray()) Walk(t.m_GameObject, action);
		}

		/// <summary>The first active object of that name, or else carrying a component of that type name.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (bool by_type in new[] { false, true })
			{
				foreach (GameObject root in s_Roots.ToArray())
				{
					Walk(root, go =>
					{
						if (found == null && go.activeInHierarchy && !go.m_Destroyed && (by_type ? go.m_Components.Any(c => c.GetType().Name == name) : go.name == name)) found = go;
					});
				}
			}
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (go.m_IsAsset) return c;
			s_Live.Add(c);
			if (s_Building != null) s_Building.Add(c);
			else if (go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (c.m_Destroyed) return;
			if (s_Awoken.Add(c) && c is MonoBehaviour) Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.m_Enabled && b.m_GameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		// Runs a change of active state, then gives every component whose object became active or
		// inactive its Awake / OnEnable or OnDisable, and stops the coroutines of those made inactive.
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<KeyValuePair<Component, bool>> before = new List<KeyValuePair<Component, bool>>();
			Walk(go, o => { bool a = o.activeInHierarchy; foreach (Component c in o.m_Components) before.Add(new KeyValuePair<Component, bool>(c, a)); });
			change();
			foreach (KeyValuePair<Component, bool> kv in before)
			{
				Component c = kv.Key;
				bool now = c.m_GameObject.activeInHierarchy;
				if (now == kv.Value || c.m_Destroyed || c.m_GameObject.m_IsAsset) continue;
				if (now)
				{
					if (s_Building == null) Wake(c);
				}
				else
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.m_Enabled && s_Awoken.Contains(b)) Call(b, "OnDisable");
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				}
			}
		}

		internal static void ChangeEnabled(Behaviour b, bool value)
		{
			b.m_Enabled = value;
			if (!s_Awoken.Contains(b) || !b.m_GameObject.activeInHierarchy) return;
			Call(b, value ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				return;
			}
			if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			else s_Roots.Remove(go);
			Walk(go, x => { foreach (Component c in x.m_Components.ToArray()) DestroyComponent(c); x.m_Destroyed = true; });
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.m_Enabled && s_Awoken.Contains(b) && b.m_GameObject.activeInHierarchy) Call(b, "OnDisable");
			if (s_Awoken.Contains(c)) Call(c, "OnDestroy");
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			c.m_Destroyed = true;
			s_Live.Remove(c);
		}

		//------------------------------------------------------------------ messages

		internal static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			t = typeof(Engine).Assembly.GetType(name) ?? typeof(Engine).Assembly.GetType("UnityEngine." + name);
			s_Types[name] = t;
			return t;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			// The most derived declaration of that name wins, as in Unity.
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] here = t.GetMethods(ALL | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				if (here.Length > 0) found = here;
			}
			s_Methods[key] = found = found ?? new MethodInfo[0];
			return found;
		}

		static MethodInfo Pick(Type type, string name, object arg, bool has_arg)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = m;
				else if (has_arg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
			}
			return none;
		}

		/// <summary>Calls a method by name on a component; a method that returns an IEnumerator runs as a coroutine.</summary>
		internal static object Invoke(Component c, string name, object arg, bool has_arg, bool exists_only = false)
		{
			MethodInfo m = Pick(c.GetType(), name, arg, has_arg);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Write("Exception: ", e.InnerException);
				return null;
			}
		}

		static void Call(Component c, string name)
		{
			if (Pick(c.GetType(), name, null, false) == null) return;
			IEnumerator co = Invoke(c, name, null, false) as IEnumerator;
			if (co != null) StartCoroutine((MonoBehaviour)c, co, null);
		}

		static int Deliver(GameObject go, string name, object arg, bool has_arg)
		{
			int n = 0;
			if (go.m_Destroyed || !go.activeInHierarchy) return 0;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed || Pick(c.GetType(), name, arg, has_arg) == null) continue;
				n++;
				IEnumerator co = Invoke(c, name, arg, has_arg) as IEnumerator;
				if (co != null) StartCoroutine((MonoBehaviour)c, co, null);
			}
			return n;
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool has_arg, SendMessageOptions opt)
		{
			if (Deliver(go, name, arg, has_arg) == 0 && opt == SendMessageOptions.RequireReceiver)
			{
				Write("Error: ", "SendMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool has_arg, SendMessageOptions opt)
		{
			int n = 0;
			Walk(go, o => n += Deliver(o, name, arg, has_arg));
			if (n == 0 && opt == SendMessageOptions.RequireReceiver)
			{
				Write("Error: ", "BroadcastMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		/// <summary>Sends a typed-in message: the text becomes the receiving method's argument type.</summary>
		public static void SendTyped(GameObject go, string name, string text)
		{
			if (text == null) { go.SendMessage(name); return; }
			foreach (Component c in go.m_Components)
			{
				MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 1);
				if (m == null) continue;
				Type t = m.GetParameters()[0].ParameterType;
				go.SendMessage(name, t == typeof(object) ? text : Parse(t, text, go));
				return;
			}
			go.SendMessage(name);
		}

		/// <summary>The app goes to the background (true) or comes back (false), as the phone reports it.</summary>
		public static void ApplicationPause(bool paused)
		{
			Write("", "[Engine] application pause " + paused);
			foreach (Component c in s_Live.ToArray())
			{
				if (c is MonoBehaviour && s_Awoken.Contains(c) && c.m_GameObject.activeInHierarchy && Pick(c.GetType(), "OnApplicationPause", paused, true) != null) Invoke(c, "OnApplicationPause", paused, true);
			}
		}

		//------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Name = name };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner == (object)owner && (name == null || co.m_Name == name)) Finish(co);
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static void Resume(Coroutine co)
		{
			if (co.m_Done) return;
			object w = co.m_Wait;
			WaitForSeconds ws = w as WaitForSeconds;
			if (ws != null && Time.time < ws.m_Until) return;
			if (w is Coroutine && !((Coroutine)w).m_Done) return;
			if (w is AsyncOperation && !((AsyncOperation)w).isDone) return;
			if (w is WWW && !((WWW)w).isDone) return;
			Advance(co);
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Write("Exception: ", e);
					Finish(co);
					return;
				}
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) ws.m_Until = Time.time + ws.m_Seconds;
				co.m_Wait = y;
				return;
			}
		}

		//------------------------------------------------------------------ scenes, prefabs, placeholders

		static List<string[]> Table
		{
			get
			{
				if (s_Table == null)
				{
					s_Table = new List<string[]>();
					string path = Path.Combine(ResourcesDir, "Scenes.tsv");
					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
						string[] cols = line.Split('\t');
						s_Table.Add(new[] { cols[0], cols[1], cols.Length > 2 ? cols[2] : "", cols.Length > 3 ? cols[3] : "" });
					}
				}
				return s_Table;
			}
		}

		static string[] Entry(string kind, string key)
		{
			return Table.FirstOrDefault(e => e[0] == kind && e[1] == key);
		}

		// Builds the objects of one scene: those the table lists under "<scene>/", and the root
		// "<scene>SceneManager" carrying the component of that name; then wakes them all.
		static void BuildScene(string name)
		{
			Write("", "[Engine] load scene " + name);
			string root = name + "SceneManager";
			// A key "Load,Debug/GameCtrl" puts the object in both scenes; "Title/X/Y" is a child of X.
			Func<string[], string> obj = e =>
			{
				int slash = e[1].IndexOf('/');
				return slash > 0 && e[1].Substring(0, slash).Split(',').Contains(name) && e[1].IndexOf('/', slash + 1) < 0 ? e[1].Substring(slash + 1) : null;
			};
			List<string[]> entries = Table.Where(e => e[0] == "scene" && obj(e) != null).ToList();
			if (!entries.Any(e => obj(e) == root)) entries.Add(new[] { "scene", name + "/" + root, "", "" });
			Build(() =>
			{
				foreach (string[] e in entries)
				{
					GameObject go = new GameObject(obj(e));
					Setup(go, e, obj(e) == root ? root + " " + e[2] : e[2]);
				}
			});
		}

		static int Depth(Transform t) { int d = 0; for (; t.m_Parent != null; t = t.m_Parent) d++; return d; }

		static void Build(Action build)
		{
			bool outer = s_Building == null;
			if (outer) s_Building = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				if (outer)
				{
					List<Component> built = s_Building;
					s_Building = null;
					Action[] fixups = s_Fixups.ToArray();
					s_Fixups.Clear();
					foreach (Action fix in fixups) fix();
					// An object's children wake before it, so the objects its inspector fields point
					// at are ready when its own Awake uses them.
					foreach (Component c in built.OrderByDescending(x => Depth(x.transform)))
					{
						if (c.m_GameObject.activeInHierarchy) Wake(c);
					}
				}
			}
		}

		// Puts the entry's components on the object, applies its settings and fills the empty
		// inspector fields of every component with placeholders.
		static void Setup(GameObject go, string[] entry, string components)
		{
			go.m_IsPlaceholder = entry == null || entry[3].IndexOf("plain", StringComparison.Ordinal) < 0;
			foreach (string n in components.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Type t = FindType(n);
				if (t == null) Write("Error: ", "[Engine] no component " + n);
				else if (!go.m_Components.Any(c => t.IsInstanceOfType(c))) go.AddComponent(t);
			}
			if (entry != null)
			{
				ApplySettings(go, entry[3]);
				foreach (string[] child in Table.Where(x => x[0] == entry[0] && x[1].StartsWith(entry[1] + "/") && x[1].IndexOf('/', entry[1].Length + 1) < 0).ToArray())
				{
					Setup(NewChild(child[1].Substring(entry[1].Length + 1), go.transform), child, child[2]);
				}
			}
			foreach (Component c in go.m_Components.ToArray()) Fill(c);
		}

		// Settings: "inactive", "plain", "layer=name", "Type.field=value" (a vector as "x y z", a rotation
		// as its angles, an object as its name or ".." for the parent), separated by ";".
		static void ApplySettings(GameObject go, string settings)
		{
			foreach (string s in settings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string item = s.Trim();
				if (item == "inactive") go.m_ActiveSelf = false;
				if (item.StartsWith("layer=")) go.layer = LayerMask.NameToLayer(item.Substring(6));
				int eq = item.IndexOf('='), dot = item.IndexOf('.');
				if (eq < 0 || dot < 0 || dot > eq) continue;
				Component c = go.GetComponent(item.Substring(0, dot));
				FieldInfo f = c == null ? null : FindField(c.GetType(), item.Substring(dot + 1, eq - dot - 1));
				if (f != null) f.SetValue(c, Parse(f.FieldType, item.Substring(eq + 1), go));
			}
		}

		static FieldInfo FindField(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, ALL | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		static object Parse(Type t, string v, GameObject go)
		{
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v);
			if (t == typeof(GameObject)) return v == ".." ? go.transform.parent.m_GameObject : Find(v);
			if (t == typeof(Vector3))
			{
				float[] p = v.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
			}
			if (t == typeof(Quaternion)) return Quaternion.Euler((Vector3)Parse(typeof(Vector3), v, go));
			if (typeof(Component).IsAssignableFrom(t)) { GameObject o = Find(v); return o == null ? null : o.GetComponent(t); }
			return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		static bool IsInspectorField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(HideInInspector), false)) return false;
			if (f.DeclaringType.Namespace == "UnityEngine") return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool IsObjectType(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		// Unity never leaves an inspector field null: strings are empty, arrays and lists empty or
		// of the size the table gives, and object references point at the scene's objects, here
		// placeholders.
		static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(ALL | BindingFlags.DeclaredOnly))
				{
					if (!IsInspectorField(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					string[] e = FieldEntry(c.GetType(), f.Name);
					int size = 0;
					if (e != null)
					{
						foreach (string s in e[3].Split(';'))
						{
							if (s.Trim().StartsWith("size=")) size = int.Parse(s.Trim().Substring(5));
						}
					}
					if (e != null && e[2].StartsWith("@")) { Component owner = c; FieldInfo field = f; s_Fixups.Add(() => field.SetValue(owner, Named(e[2].Substring(1), field.FieldType))); }
					else if (ft == typeof(string)) f.SetValue(c, string.Empty);
					else if (IsObjectType(ft)) f.SetValue(c, Placeholder(c, f.Name, ft, e));
					else if (ft.IsArray && IsObjectType(ft.GetElementType()))
					{
						Array a = Array.CreateInstance(ft.GetElementType(), size);
						for (int i = 0; i < size; i++)
						{
							// "<Type>.<field>N" adds its settings to element N.
							string[] ei = FieldEntry(c.GetType(), f.Name + i);
							a.SetValue(Placeholder(c, f.Name + i, ft.GetElementType(), ei == null ? e : new[] { e[0], e[1], e[2], e[3] + ";" + ei[3] }), i);
						}
						f.SetValue(c, a);
					}
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), size));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList list = (IList)Activator.CreateInstance(ft);
						Type et = ft.GetGenericArguments()[0];
						for (int i = 0; i < size; i++) list.Add(IsObjectType(et) ? Placeholder(c, f.Name + i, et, e) : Activator.CreateInstance(et));
						f.SetValue(c, list);
					}
				}
			}
		}

		static string[] FieldEntry(Type t, string field)
		{
			for (; t != null; t = t.BaseType)
			{
				string[] e = Entry("field", t.Name + "." + field);
				if (e != null) return e;
			}
			return null;
		}

		static int s_Depth;

		// Where the table says "@Name", the field points at the scene's object of that name, looked
		// up once the objects being built all exist.
		static object Named(string name, Type type)
		{
			GameObject target = Find(name);
			if (target == null) foreach (GameObject r in s_Roots) Walk(r, o => { if (o.name == name && target == null) target = o; });
			return target == null ? null : type == typeof(GameObject) ? (object)target : target.GetComponent(type);
		}

		// The object an inspector field of the unwritten scene points at: a placeholder child of the
		// owner named after the field, carrying the components the table gives.
		static object Placeholder(Component owner, string name, Type type, string[] e)
		{
			string comps = e == null ? "" : e[2];
			if (s_Depth > 8) return null;
			s_Depth++;
			try
			{
				// "parent=Name": the object sits under a hidden holder of that name, which the code toggles.
				string holder = e == null ? null : e[3].Split(';').Select(x => x.Trim()).FirstOrDefault(x => x.StartsWith("parent="));
				Transform parent = owner.transform;
				if (holder != null)
				{
					parent = owner.transform.FindChild(holder.Substring(7));
					parent.m_GameObject.m_ActiveSelf = false;
				}
				GameObject go = NewChild(name, parent);
				string list = comps;
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract && FindTypeIn(list, type) == null) list = type.Name + " " + list;
				Setup(go, e, list);
				if (type == typeof(GameObject)) return go;
				return go.GetComponent(type);
			}
			finally
			{
				s_Depth--;
			}
		}

		static Type FindTypeIn(string list, Type type)
		{
			foreach (string n in list.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Type t = FindType(n);
				if (t != null && type.IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static GameObject AddPlaceholderChild(GameObject parent, string name)
		{
			GameObject go = null;
			Build(() =>
			{
				go = NewChild(name, parent.transform);
				go.m_IsPlaceholder = true;
			});
			return go;
		}

		// A new object of the scene or prefab being built, at its parent's origin (as a prefab's
		// child with no position of its own).
		static GameObject NewChild(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.m_IsAsset = parent.m_GameObject.m_IsAsset;
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			Component c = null;
			Build(() => { c = AddComponent(go, type); Fill(c); });
			return c;
		}

		/// <summary>A prefab asset by its resource path, built once from the table; null if none.</summary>
		internal static GameObject Prefab(string path)
		{
			GameObject go;
			if (s_Prefabs.TryGetValue(path, out go)) return go;
			string[] e = Entry("prefab", path);
			if (e != null)
			{
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				s_Roots.Remove(go);
				go.m_IsAsset = true;
				Build(() => Setup(go, e, e[2]));
			}
			s_Prefabs[path] = go;
			return go;
		}

		internal static void LoadSceneAsync(string name, AsyncOperation op)
		{
			s_PendingScenes.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		}

		//------------------------------------------------------------------ instantiate

		internal static Object Instantiate(Object original)
		{
			Component oc = original as Component;
			GameObject src = oc != null ? oc.m_GameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = Clone(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				{
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
				}
			});
			return oc != null ? map[oc] : copy;
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.m_IsPlaceholder = src.m_IsPlaceholder;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			if (parent != null) { s_Roots.Remove(go); go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (!(c is Transform) && !c.m_Destroyed) map[c] = AddComponent(go, c.GetType());
			}
			foreach (Transform t in src.transform.m_Children.ToArray()) Clone(t.m_GameObject, go.transform, map);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields; references into the
		// original's hierarchy point into the copy, in arrays too.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(ALL | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Namespace == "UnityEngine")) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped)) v = mapped;
					if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out mapped)) a.SetValue(mapped, i);
						v = a;
					}
					f.SetValue(to, v);
				}
			}
		}
	}
}
