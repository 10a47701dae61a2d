using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Making objects in code, and the generic wiring: a public field of a plain Unity type (or of a
/// small UI helper script) that the builder left null gets a blank child named after the field,
/// as a scene would hold it.
/// </summary>
public static class Wiring
{
	static readonly Type[] helpers = { typeof(CanvasFade), typeof(ScalePulse), typeof(UIWeaponInfo) };

	/// <summary>A new object under parent (null: a root), with these components.</summary>
	public static GameObject Obj(string name, Transform parent, params Type[] comps)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, params Type[] comps) => Obj(name, parent ? parent.transform : null, comps);

	/// <summary>A new object named after its script T, under parent.</summary>
	public static T Add<T>(GameObject parent = null) where T : Component => Obj(typeof(T).Name, parent).AddComponent<T>();

	public static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

	/// <summary>An object placed at (x, y).</summary>
	public static GameObject At(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	public static List<GameObject> Children(GameObject parent, string name, int count) =>
		Enumerable.Range(1, count).Select(i => Obj(name + i, parent)).ToList();

	public static Component[] Components(GameObject go) => go.GetComponents<Component>();

	/// <summary>The generic wiring, over go, its children and the blanks it makes.</summary>
	public static void Fill(GameObject go)
	{
		foreach (Component c in Components(go)) FillFields(c);
		var kids = new List<Transform>();
		foreach (Transform t in go.transform) kids.Add(t);
		foreach (Transform t in kids) Fill(t.gameObject);
	}

	static readonly HashSet<(Component, string)> leftNull = new HashSet<(Component, string)>();

	/// <summary>Keeps the wiring off a field the scene leaves empty on purpose.</summary>
	public static void LeaveNull(Component c, string field) => leftNull.Add((c, field));

	static void FillFields(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) is UnityEngine.Object o && o || leftNull.Contains((c, f.Name))) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject))
			{
				// panels and pop-ups start hidden, as in a scene; icons show, but those shown when due
				var g = Obj(f.Name, c.gameObject);
				g.SetActive(f.Name.EndsWith("Icon") && f.Name != "adRequestIcon" && f.Name != "keyIcon" || f.Name == "icon");
				f.SetValue(c, g);
			}
			else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.gameObject).transform);
			else if (Blank(t)) f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(t));
		}
	}

	static bool Blank(Type t)
	{
		if (helpers.Contains(t)) return true;
		return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(GameObject).Assembly
			&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform)
			&& t != typeof(Camera) && t != typeof(Rigidbody2D) && !typeof(Collider2D).IsAssignableFrom(t);
	}

	/// <summary>The player's layer of solid ground, for raycasts and landing.</summary>
	public const int GroundLayer = 8;
	public static LayerMask GroundMask => 1 << GroundLayer;

	/// <summary>A box collider of this size, centred on the object.</summary>
	public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
	{
		var b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>A blank sprite (no art ships), and a list of n of them.</summary>
	public static Sprite Art(string name) => Resources.Load<Sprite>(name);
	public static List<Sprite> Arts(string name, int n) => Enumerable.Range(0, n).Select(i => Art(name + i)).ToList();
}
