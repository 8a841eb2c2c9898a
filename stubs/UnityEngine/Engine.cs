// Stand-in for the Unity player loop, as the host drives it: scenes registered by name, one frame per Step
// (Start, FixedUpdate, physics, Update, coroutines, Invoke timers, LateUpdate, OnGUI, destroys, level load),
// messages by name, the serializer's defaults and Instantiate's copy, the input of the next frame, the record
// of what the last frame drew, and every line a person would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public class DrawRecord
		{
			public string Kind, Text, Texture;
			public Rect Rect;
			public override string ToString() { return Kind + " \"" + Text + "\" " + Texture + " " + Rect; }
		}

		internal class Timer { internal MonoBehaviour m_owner; internal string m_name; internal float m_at; }

		internal class FrameInput
		{
			internal Touch[] m_touches = new Touch[0];
			internal bool m_mouseDown;
			internal Vector2? m_tap;
			internal string m_press;
			internal KeyCode? m_key;
		}

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_toDestroy = new List<Object>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<Timer> s_invokes = new List<Timer>();
		internal static List<FrameInput> s_pending = new List<FrameInput>();
		internal static FrameInput s_in = new FrameInput();
		internal static string s_typed, s_levelToLoad;
		internal static List<DrawRecord> s_drawing;
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static bool s_building;
		static int s_frame;

		public static List<DrawRecord> Draws = new List<DrawRecord>();
		public static List<string> Output = new List<string>();
		public static bool QuitRequested;
		public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
			Output.Add(line);
		}

		// ---- scenes ----

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if(!s_scenes.TryGetValue(name, out build))
			{
				Print("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach(GameObject go in s_objects.ToArray())
				if(!go.m_keep && go.transform.m_parent == null)
					DestroyNow(go);
			Application.loadedLevelName = name;
			List<GameObject> before = new List<GameObject>(s_objects);
			s_building = true;
			try { build(); }
			finally { s_building = false; }
			foreach(GameObject go in s_objects.ToArray())
				if(!before.Contains(go))
					AwakeObject(go);
			FlushDestroys();
		}

		// ---- input of the next frame ----

		static FrameInput At(int i)
		{
			while(s_pending.Count <= i)
				s_pending.Add(new FrameInput());
			return s_pending[i];
		}

		public static void Tap(float x, float y)
		{
			FrameInput f = At(0);
			f.m_touches = new Touch[] { new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began } };
			f.m_mouseDown = true;
			f.m_tap = new Vector2(x, y);
		}

		public static void Press(string name) { At(0).m_press = name; }
		public static void Key(KeyCode key) { At(0).m_key = key; }
		public static void Type(string text) { s_typed = text; }

		// A touch that begins at (x, y), then moves by (dx, dy) in GUI coordinates over five frames, then lifts.
		public static void Swipe(float x, float y, float dx, float dy)
		{
			const int steps = 5;
			Vector2 p = new Vector2(x, Screen.height - y), d = new Vector2(dx / steps, -dy / steps);
			At(0).m_touches = new Touch[] { new Touch { position = p, phase = TouchPhase.Began } };
			At(0).m_mouseDown = true;
			for(int i = 1; i <= steps; ++i)
				At(i).m_touches = new Touch[] { new Touch { position = p + d * i, deltaPosition = d, phase = TouchPhase.Moved } };
		}

		// ---- the frame ----

		public static void Run(float seconds)
		{
			// Each Step here runs exactly one FixedUpdate and one physics step of fixedDeltaTime.
			// Unity runs zero or several of them per frame, depending on how much time the frame
			// took. So two seconds at a fixedDeltaTime of 0.02 gives 100 frames here.
			for(int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; --i)
				Step();
		}

		static bool Live(MonoBehaviour b) { return !b.m_destroyed && b.enabled && b.m_gameObject.active; }

		static List<MonoBehaviour> Behaviours()
		{
			return s_objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
		}

		static void Each(string message)
		{
			foreach(MonoBehaviour b in Behaviours())
				if(b.m_started && Live(b))
					Call(b, message, null);
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			++s_frame;
			if(s_pending.Count > 0)
			{
				s_in = s_pending[0];
				s_pending.RemoveAt(0);
			}
			List<MonoBehaviour> todo;
			while((todo = Behaviours().Where(b => !b.m_started && b.m_awoken && Live(b)).ToList()).Count > 0)
				foreach(MonoBehaviour b in todo)
					if(!b.m_started && Live(b))
					{
						b.m_started = true;
						Call(b, "Start", null);
					}
			// Unlike Unity, FixedUpdate is called exactly once per frame here.
			Each("FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
			Each("Update");
			foreach(Coroutine co in s_coroutines.ToArray())
			{
				if(co.m_done || co.m_owner == null)
				{
					s_coroutines.Remove(co);
					continue;
				}
				Coroutine inner = co.m_wait as Coroutine;
				// A coroutine that yields any other value, a WaitForSeconds included, resumes on
				// the next frame. In Unity, a WaitForSeconds waits its full time first.
				if(co.m_frame == s_frame || (inner != null && !inner.m_done))
					continue;
				// Unlike Unity, a coroutine waiting on a WWW does not stay parked across frames
				// until the download ends. Here it blocks the whole frame until the request
				// finishes and then resumes in this same frame.
				WWW www = co.m_wait as WWW;
				if(www != null)
					www.Wait();
				Resume(co);
				if(co.m_done)
					s_coroutines.Remove(co);
			}
			foreach(Timer t in s_invokes.Where(t => t.m_at <= Time.time).ToList())
			{
				s_invokes.Remove(t);
				if(t.m_owner != null)
					Call(t.m_owner, t.m_name, null);
			}
			Each("LateUpdate");
			OnGUI();
			FlushDestroys();
			s_in = new FrameInput();
			if(s_levelToLoad != null)
			{
				string level = s_levelToLoad;
				s_levelToLoad = null;
				LoadScene(level);
			}
		}

		static void OnGUI()
		{
			// OnGUI is called once per frame here. Unity calls it several times per frame, once
			// for layout and once for repaint, and again for each input event.
			List<MonoBehaviour> list = Behaviours().Where(b => b.m_started && Live(b) && Method(b.GetType(), "OnGUI") != null).OrderBy(b => b.m_guiDepth).ToList();
			List<KeyValuePair<int, List<DrawRecord>>> passes = new List<KeyValuePair<int, List<DrawRecord>>>();
			foreach(MonoBehaviour b in list)
			{
				if(!Live(b))
					continue;
				GUI.Begin(b.m_guiDepth);
				s_drawing = new List<DrawRecord>();
				Call(b, "OnGUI", null);
				b.m_guiDepth = GUI.depth;
				passes.Add(new KeyValuePair<int, List<DrawRecord>>(b.m_guiDepth, s_drawing));
			}
			s_drawing = null;
			// Topmost (lowest depth, first called) last.
			Draws = passes.Select((p, i) => new { p, i }).OrderByDescending(x => x.p.Key).ThenByDescending(x => x.i).SelectMany(x => x.p.Value).ToList();
		}

		// The input of this frame reaches the first enabled control it hits, once.
		internal static bool Hit(Rect screen, string text, string texture)
		{
			if(s_in.m_tap.HasValue && screen.Contains(s_in.m_tap.Value))
			{
				s_in.m_tap = null;
				return true;
			}
			// A press reaches only a control that is on the screen.
			if(s_in.m_press != null && (s_in.m_press == text || s_in.m_press == texture) && screen.x + screen.width > 0 && screen.x < Screen.width && screen.y + screen.height > 0 && screen.y < Screen.height)
			{
				s_in.m_press = null;
				return true;
			}
			return false;
		}

		internal static void Draw(string kind, Rect screen, string text, Texture texture)
		{
			if(s_drawing != null)
				s_drawing.Add(new DrawRecord { Kind = kind, Rect = screen, Text = text, Texture = texture == null ? null : texture.name });
		}

		// ---- coroutines ----

		internal static void Resume(Coroutine co)
		{
			co.m_frame = s_frame;
			try
			{
				while(co.m_stack.Count > 0)
				{
					IEnumerator it = co.m_stack.Peek();
					if(!it.MoveNext())
					{
						co.m_stack.Pop();
						continue;
					}
					co.m_wait = it.Current;
					if(co.m_wait is IEnumerator)
					{
						co.m_stack.Push((IEnumerator)co.m_wait);
						continue;
					}
					return;
				}
			}
			catch(Exception e)
			{
				Print("exception: " + e);
			}
			co.m_done = true;
		}

		// ---- messages ----

		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method(System.Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if(s_methods.TryGetValue(key, out m))
				return m;
			for(System.Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return s_methods[key] = m;
		}

		static void Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if(m == null)
				return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if(result is IEnumerator)
					b.StartCoroutine((IEnumerator)result);
			}
			catch(TargetInvocationException e)
			{
				Print("exception: " + e.InnerException);
			}
		}

		// For the physics step: a message to every script of the object, disabled ones too.
		internal static void Send(GameObject go, string method, object arg)
		{
			foreach(MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if(!b.m_destroyed)
					Call(b, method, arg);
		}

		// ---- creation, Awake, destruction ----

		internal static Component Add(GameObject go, System.Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.components.Add(c);
			if(c is MonoBehaviour)
			{
				Defaults(c, 0);
				if(!s_building && go.active)
					AwakeObject(go);
			}
			return c;
		}

		internal static void AwakeObject(GameObject go)
		{
			if(s_building || !go.active)
				return;
			foreach(MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if(!b.m_awoken && !b.m_destroyed)
				{
					b.m_awoken = true;
					Call(b, "Awake", null);
				}
		}

		static void FlushDestroys()
		{
			while(s_toDestroy.Count > 0)
			{
				Object[] list = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach(Object o in list)
					DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if(o.m_destroyed)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if(go != null)
			{
				foreach(Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				foreach(Component k in go.components.ToArray())
					DestroyNow(k);
				if(go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
			}
			else if(c is MonoBehaviour && ((MonoBehaviour)c).m_awoken)
				Call((MonoBehaviour)c, "OnDestroy", null);
			o.m_destroyed = true;
			if(c != null && !(c is Transform && !c.m_gameObject.m_destroyed))
				c.m_gameObject.components.Remove(c);
		}

		// ---- the serializer: defaults of new scripts and the copy of Instantiate ----

		static readonly Assembly s_engine = typeof(Object).Assembly;

		static bool Serialized(System.Type t)
		{
			if(t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if(t.IsArray)
				return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialized(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static bool PlainClass(System.Type t) { return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsGenericType; }

		// The serialized fields: public ones of scripts, all but [NonSerialized] ones of the engine's own types.
		static IEnumerable<FieldInfo> Fields(System.Type type)
		{
			for(System.Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || t.Assembly == s_engine) && Serialized(f.FieldType))
						yield return f;
		}

		static object New(System.Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Null strings, arrays, lists and serializable classes get what the serializer gives; engine objects stay null.
		static object Default(System.Type t, object v, int depth)
		{
			if(v == null)
			{
				if(t == typeof(string))
					return "";
				if(t.IsArray)
					return Array.CreateInstance(t.GetElementType(), 0);
				if(typeof(Object).IsAssignableFrom(t) || t.IsValueType)
					return null;
				v = New(t);
			}
			if(depth < 7 && v is IList && !(v is Array && ((Array)v).Length == 0))
			{
				IList list = (IList)v;
				System.Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				if(PlainClass(e))
					for(int i = 0; i < list.Count; ++i)
						list[i] = Default(e, list[i], depth + 1);
			}
			else if(depth < 7 && PlainClass(t) && t.Assembly != s_engine)
				Defaults(v, depth + 1);
			return v;
		}

		static void Defaults(object o, int depth)
		{
			foreach(FieldInfo f in Fields(o.GetType()))
				if(!f.FieldType.IsValueType && (f.IsPublic || f.DeclaringType.Assembly != s_engine))
					f.SetValue(o, Default(f.FieldType, f.GetValue(o), depth));
		}

		static object Copy(System.Type t, object v, Dictionary<Object, Object> map, int depth)
		{
			Object o = v as Object;
			if(o != null)
				return map.ContainsKey(o) ? map[o] : o;
			if(v == null || t.IsValueType || v is string || depth > 7)
				return v;
			if(v is Array)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; ++i)
					r.SetValue(Copy(t.GetElementType(), a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if(v is IList)
			{
				IList l = (IList)v, r = (IList)Activator.CreateInstance(t);
				foreach(object e in l)
					r.Add(Copy(t.GetGenericArguments()[0], e, map, depth + 1));
				return r;
			}
			object c = New(v.GetType());
			CopyFields(v, c, map, depth + 1);
			return c;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach(FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.FieldType, f.GetValue(from), map, depth));
		}

		// Instantiate: the game object with its children and components; a component in, the clone's component out.
		internal static Object Clone(Object original)
		{
			Component oc = original as Component;
			GameObject root = oc != null ? oc.gameObject : original as GameObject;
			if(root == null)
				return null;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool building = s_building;
			s_building = true;
			GameObject clone = CloneTree(root, map);
			s_building = building;
			clone.name = root.name + "(Clone)";
			clone.transform.localPosition = root.transform.position;
			clone.transform.localRotation = root.transform.rotation;
			clone.transform.localScale = root.transform.lossyScale;
			foreach(KeyValuePair<Object, Object> p in map)
				if(p.Key is Component && !(p.Key is Transform))
				{
					CopyFields(p.Key, p.Value, map, 0);
					if(p.Value is MonoBehaviour)
						Defaults(p.Value, 0);
				}
			foreach(Object o in map.Values.ToList())
				if(o is GameObject)
					AwakeObject((GameObject)o);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach(Component c in src.components)
				if(!(c is Transform))
				{
					Component k = (Component)Activator.CreateInstance(c.GetType(), true);
					k.m_gameObject = go;
					go.components.Add(k);
					map[c] = k;
				}
			foreach(Transform child in src.transform.m_children)
			{
				Transform t = CloneTree(child.gameObject, map).transform;
				t.m_parent = go.transform;
				go.transform.m_children.Add(t);
			}
			go.active = src.active;
			return go;
		}

		// ---- for tests ----

		public static void Reset()
		{
			foreach(GameObject go in s_objects.ToArray())
				if(go.transform.m_parent == null)
					DestroyNow(go);
			s_objects.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pending.Clear();
			s_in = new FrameInput();
			s_typed = s_levelToLoad = null;
			Draws = new List<DrawRecord>();
			Output.Clear();
			QuitRequested = false;
			Application.loadedLevelName = "";
			Time.time = 0;
			UnityEngine.Random.s_random = new System.Random(0);
			PlayerPrefs.Load();
		}
	}
}
