// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms,
// coroutine handles, written plainly from what the game's scripts call.
// The frame loop, life cycle and Instantiate's copy are in UnityEngine.Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }
		/// <summary>
		/// Uses the short type name, so a GameObject shows as Player (GameObject), where Unity
		/// writes the full name, UnityEngine.GameObject.
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => id;

		// Unity's null: a destroyed object equals null and converts to false.
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is not null) go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) found.Add(g);
				foreach (var c in go.components) if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
		internal bool IsAsset => transform.root.gameObject.asset;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) mb.msgs = Engine.MessagesOf(c.GetType());
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.RefreshComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go?.name ?? ""; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; Engine.RefreshComponent(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal System.Reflection.MethodInfo[] msgs;
		internal bool awoken, isOn, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			if (Engine.FindMethod(GetType(), methodName, 0)?.Invoke(this, null) is IEnumerator e)
				return Engine.StartCoroutine(this, e, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 localPos, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;

		// Kept simple: a child's world position is its parent's plus its local position (no rotation or scale).
		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 position
		{
			get => parentT is null ? localPos : parentT.position + localPos;
			set => localPos = parentT is null ? value : value - parentT.position;
		}
		public Quaternion rotation { get => rot; set => rot = value; }
		public Vector3 localScale { get => scale; set => scale = value; }

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root => parentT is null ? this : parentT.root;
		public int childCount => kids.Count;
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var world = position;
			parentT?.kids.Remove(this);
			parentT = p;
			p?.kids.Add(this);
			if (worldPositionStays) position = world;
			Engine.Refresh(gameObject);
		}

		/// <summary>
		/// A root object keeps its place, where Unity moves it to the end of the scene's root
		/// objects.
		/// </summary>
		public void SetAsLastSibling() { if (parentT is null) return; parentT.kids.Remove(this); parentT.kids.Add(this); }

		/// <summary>
		/// Adds the angles to the stored Euler angles. For a turn about one axis this matches
		/// Unity, but Unity composes turns about several axes as rotations, which adding angles
		/// does not reproduce.
		/// </summary>
		public void Rotate(float x, float y, float z) => rot = Quaternion.Euler(rot.eulerAngles + new Vector3(x, y, z));

		// AddComponent<RectTransform>() swaps the object's plain Transform for a RectTransform, as Unity does.
		internal void ReplaceWith(Transform n)
		{
			n.go = go;
			n.localPos = localPos; n.rot = rot; n.scale = scale;
			n.parentT = parentT;
			if (parentT is not null) parentT.kids[parentT.kids.IndexOf(this)] = n;
			n.kids.AddRange(kids);
			foreach (var k in kids) k.parentT = n;
			go.components[0] = n;
			destroyed = true;
		}

		internal void CopyLocal(Transform from) { localPos = from.localPos; rot = from.rot; scale = from.scale; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	// Things a coroutine can yield. The engine's coroutine runner (Engine.cs) reads them.
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;
		internal string method;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
