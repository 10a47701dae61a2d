// Stand-in for the Unity engine (not Unity's code): the frame loop, the life-cycle messages,
// coroutines, Instantiate's copy, Destroy and scene loading, plus the host-facing Engine API
// that host/ and tests use to drive it (Engine is not part of Unity).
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
		// ---- host-facing API ----
		public static Func<string, bool> SceneBuilder;
		public static bool QuitRequested { get; set; }
		public static string CurrentScene { get; private set; } = "";

		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name) { asset = true };
			prefabs[name] = go;
			return go;
		}

		public static GameObject Prefab(string name) => name != null && prefabs.TryGetValue(name, out var go) ? go : null;

		public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset).ToList();

		public static void SetTouch(Vector2 position, Vector2 deltaPosition) =>
			nextTouch = new Touch { position = position, deltaPosition = deltaPosition };

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Step();
		}

		// One frame of 1/60 s: Start, fixed steps (FixedUpdate, physics, WaitForFixedUpdate), Update,
		// coroutines, LateUpdate, OnGUI, WaitForEndOfFrame, pending Destroy, pending scene load.
		public static void Step()
		{
			inFrame = true;
			Time.frames++;
			// Every frame here adds exactly 1/60 s, however much real time passed, whereas Unity
			// advances by the measured frame time.
			Time.unscaled += Frame;
			double dt = Frame * Time.timeScale;
			Time.now += dt;
			Input.touches = nextTouch.HasValue ? new[] { nextTouch.Value } : new Touch[0];
			nextTouch = null;
			StartPass();
			Time.fixedAccum += dt;
			while (Time.fixedAccum >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccum -= Time.fixedDeltaTime;
				inFixed = true;
				Broadcast(FixedUpdate);
				Physics2D.Simulate(Time.fixedDeltaTime);
				ResumeWaiting<WaitForFixedUpdate>();
				inFixed = false;
			}
			StartPass();
			Broadcast(Update);
			ResumeMain();
			Broadcast(LateUpdate);
			Broadcast(OnGUI);
			ResumeWaiting<WaitForEndOfFrame>();
			ProcessDestroys();
			inFrame = false;
			Input.touches = new Touch[0];
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		public static void ResetForTests()
		{
			foreach (var g in objects.Where(g => !g.IsAsset && g.transform.parent == null).ToList()) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			routines.Clear();
			pendingDestroy.Clear();
			pendingScene = null;
			nextTouch = null;
			Input.touches = new Touch[0];
			Physics2D.pairs.Clear();
			Time.Reset();
			QuitRequested = false;
			CurrentScene = "";
			buildingScene = inFrame = inFixed = inLoadScene = false;
			PlayerPrefs.Reload();
			Resources.cache.Clear();
			GUI.lastLabel = null;
		}

		// ---- internals ----
		internal const float Frame = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static bool inFixed;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static bool inFrame, inLoadScene, buildingScene;
		static string pendingScene;
		static Touch? nextTouch;

		// Messages, by index into MonoBehaviour.msgs.
		internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnGUI = 6,
			OnDisable = 7, OnDestroy = 8, OnTriggerEnter2D = 9, OnTriggerExit2D = 10, OnApplicationQuit = 11;
		static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI",
			"OnDisable", "OnDestroy", "OnTriggerEnter2D", "OnTriggerExit2D", "OnApplicationQuit" };
		static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();

		internal static MethodInfo[] MessagesOf(Type t)
		{
			if (!messageCache.TryGetValue(t, out var ms))
				messageCache[t] = ms = messageNames.Select((n, i) => FindMethod(t, n, i == OnTriggerEnter2D || i == OnTriggerExit2D ? 1 : 0)).ToArray();
			return ms;
		}

		// The most derived method of that name (private ones too) with that many parameters.
		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (var m in x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length == args) return m;
			return null;
		}

		internal static void Send(MonoBehaviour mb, int message, object arg = null)
		{
			var m = mb.msgs[message];
			if (m != null) Call(mb, m, arg == null ? null : new[] { arg });
		}

		// A game message that throws is reported and the loop goes on.
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				// Any message that returns IEnumerator, Update and LateUpdate included, becomes a
				// coroutine here; Unity runs only some messages such as Start that way and logs an
				// error for Update.
				if (m.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e, m.Name);
			}
			catch (TargetInvocationException ex) { Report(mb, m.Name, ex.InnerException); }
		}

		static void Report(MonoBehaviour mb, string method, Exception ex)
		{
			Console.WriteLine("Exception in " + mb.GetType().Name + "." + method + ": " + ex.Message);
			Console.Error.WriteLine(ex);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.IsAsset) continue;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.isOn && !mb.destroyed) yield return mb;
			}
		}

		static void Broadcast(int message)
		{
			foreach (var mb in Live()) if (mb.started && mb.isOn && mb.msgs[message] != null) Send(mb, message);
		}

		static void StartPass()
		{
			foreach (var mb in Live()) if (!mb.started && mb.isOn) { mb.started = true; Send(mb, Start); }
		}

		internal static void SendAll(int message) { foreach (var mb in Live()) Send(mb, message); }

		// Brings one object's (and its children's) components in line with its state:
		// Awake when first active, OnEnable/OnDisable as active-and-enabled changes, coroutines stop when inactive.
		internal static void Refresh(GameObject go)
		{
			if (buildingScene) return;
			foreach (var c in go.components.ToArray()) RefreshComponent(c);
			foreach (var k in go.transform.kids.ToArray()) Refresh(k.gameObject);
		}

		internal static void RefreshComponent(Component c)
		{
			if (buildingScene || c.destroyed || !(c is MonoBehaviour mb) || c.go.IsAsset) return;
			var go = c.go;
			if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Send(mb, Awake); }
			bool activeAndEnabled = go.activeInHierarchy && mb.on && !mb.destroyed;
			if (activeAndEnabled && !mb.isOn) { mb.isOn = true; Send(mb, OnEnable); }
			else if (!activeAndEnabled && mb.isOn) { mb.isOn = false; Send(mb, OnDisable); }
			if (!go.activeInHierarchy) StopCoroutines(mb, _ => true);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, method = method };
			co.stack.Push(e);
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (var co in routines) if (co.owner == mb && which(co)) co.done = true;
		}

		// Runs a coroutine until it yields something to wait for, or ends.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					var n = e.GetType().Name;
					Report(co.owner, n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n, ex);
					co.done = true;
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = y;
				co.frame = Time.frames;
				if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co) => co.wait switch
		{
			WaitForSeconds _ => Time.now >= co.until - 1e-6,
			WWW w => w.isDone,
			Coroutine c => c.done,
			_ => true,
		};

		static void ResumeMain()
		{
			foreach (var co in routines.ToArray())
				if (!co.done && !(co.wait is WaitForEndOfFrame) && !(co.wait is WaitForFixedUpdate) && co.frame < Time.frames && Ready(co))
					Advance(co);
			routines.RemoveAll(c => c.done);
		}

		static void ResumeWaiting<T>()
		{
			foreach (var co in routines.ToArray()) if (!co.done && co.wait is T) Advance(co);
			routines.RemoveAll(c => c.done);
		}

		// ---- destroy ----
		internal static void Destroy(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.go;
			if (go is not null && go.IsAsset) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			else if (obj is not null) pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			var due = pendingDestroy.ToList();
			pendingDestroy.Clear();
			foreach (var obj in due) DestroyNow(obj);
		}

		static void DestroyNow(Object obj)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error.
			if (obj.destroyed || obj is Transform) return; // a Transform goes only with its object
			if (obj is GameObject go)
			{
				foreach (var k in go.transform.kids.ToArray()) DestroyNow(k.gameObject);
				foreach (var c in go.components.ToArray()) End(c);
				go.transform.parentT?.kids.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c) { End(c); c.go.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void End(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.isOn) { mb.isOn = false; Send(mb, OnDisable); }
				if (mb.awoken) Send(mb, OnDestroy);
				StopCoroutines(mb, _ => true);
			}
			c.destroyed = true;
		}

		// ---- scenes ----
		internal static void LoadScene(string name)
		{
			if (inFrame || inLoadScene) { pendingScene = name; return; }
			var old = objects.Where(g => !g.destroyed && !g.IsAsset && g.transform.parentT is null && !g.keep).ToList();
			inLoadScene = buildingScene = true;
			try
			{
				bool ok;
				try { ok = SceneBuilder != null && SceneBuilder(name); }
				finally { buildingScene = false; }
				if (!ok) { Console.WriteLine("Unknown scene: " + name); return; }
				foreach (var g in old) DestroyNow(g);
				CurrentScene = name;
				foreach (var g in objects.ToArray())
					if (!g.destroyed && !g.IsAsset)
						foreach (var c in g.components.ToArray()) RefreshComponent(c);
			}
			finally { inLoadScene = false; }
		}

		// ---- Instantiate: copy the object with its children and components ----
		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			var root = CopyTree(source, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c)
				{
					CopyFields(c, pair.Value, map, 0);
					if (c is Behaviour b) ((Behaviour)pair.Value).on = b.on;
				}
			root.name = source.name + "(Clone)";
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			Refresh(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
			go.transform.CopyLocal(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (var k in src.transform.kids)
			{
				var kid = CopyTree(k.gameObject, map).transform;
				kid.parentT = go.transform;
				go.transform.kids.Add(kid);
			}
			return go;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// The fields Unity would serialize: public, not [NonSerialized], not readonly,
		// of a serializable type. For the engine's own components every field counts.
		static FieldInfo[] SerializedFields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var x = t; x != null && !engineBases.Contains(x); x = x.BaseType)
			{
				bool engine = x.Assembly == typeof(Object).Assembly;
				foreach (var f in x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if ((engine || (f.IsPublic && !f.IsInitOnly)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
						list.Add(f);
			}
			return fieldCache[t] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			// Any value type from a System namespace, such as DateTime, counts as serializable and
			// is copied here, whereas Unity's serializer skips DateTime.
			if ((t.Namespace ?? "").StartsWith("System")) return t.IsValueType;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		// References inside the copied object point at the copy; other objects (prefabs, assets,
		// ScriptableObjects, scene objects) are kept; lists, arrays and [Serializable] classes are new.
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (v is IList list)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in list) nl.Add(CopyValue(x, map, depth));
				return nl;
			}
			if (depth > 10) return null;
			object n;
			try { n = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
