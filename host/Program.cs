/*
 * Drives the game from text commands read from standard input. Main feeds each line to
 * HostRunner.Run until a quit is requested or input ends, then saves PlayerPrefs. Run copies
 * everything printed during a command into a buffer that it returns, and prints any error as a
 * single line starting with "!". Do parses the command: most commands find a scene object by name,
 * call a public method on one of its components through reflection, then step the engine a fixed
 * number of frames so the effects appear. The show command prints either the active scene tree
 * with its texts, or one object's public fields and settable properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		HostRunner.Start();
		string line;
		while (!HostRunner.Done && (line = Console.ReadLine()) != null)
			HostRunner.Run(line);
		HostRunner.Stop();
	}
}

/// <summary>
/// The command loop: each line is a tap a player would make (README lists the commands). Tests
/// call Start, then Run per line, and read what Run returns (all that was printed meanwhile).
/// </summary>
public static class HostRunner
{
	/// <summary>
	/// Frames stepped at start and after most commands, so that effects such as Start on new
	/// objects or a pending scene load have happened before the next command.
	/// </summary>
	const int FramesPerCommand = 2;
	static bool quit;
	/// <summary>
	/// Done also becomes true when game code requests a quit through Engine.QuitRequested; this
	/// ends Main's loop and cuts short hold and the after-command steps.
	/// </summary>
	public static bool Done => quit || Engine.QuitRequested;

	/// <summary>
	/// Errors in the command itself; Run prints only their message, with no type name or location.
	/// </summary>
	class HostError : Exception { public HostError(string m) : base(m) { } }

	public static void Start()
	{
		quit = false;
		// The Projectile prefab check lets Start be called again in the same process (as tests do)
		// without running Prefabs.Register a second time.
		Engine.SceneBuilder = Scenes.Build;
		if (!Engine.Prefab("Projectile")) Prefabs.Register();
		// Outside a frame this loads MainMenu at once; the steps that follow run Start on its
		// objects.
		SceneManager.LoadScene("MainMenu");
		for (int i = 0; i < FramesPerCommand; i++) Engine.Step();
	}

	public static void Stop() => PlayerPrefs.Save();

	public static string Run(string line)
	{
		// Output goes both to the real console and to a buffer, so it shows live and is also
		// returned; the finally block restores the writer even when the command throws.
		TextWriter outer = Console.Out;
		var said = new StringWriter();
		Console.SetOut(new Tee(outer, said));
		try { Do(line.Trim()); }
		catch (HostError e) { Console.WriteLine("! " + e.Message); }
		catch (Exception e)
		{
			// Methods called through reflection wrap game exceptions in TargetInvocationException;
			// unwrapping reports the real exception. The location shown is the first stack frame
			// from an assembly whose name does not start with System.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
				.FirstOrDefault(m => m?.DeclaringType != null && !m.DeclaringType.Assembly.GetName().Name.StartsWith("System"));
			Console.WriteLine($"! {e.GetType().Name}: {e.Message}" + (at == null ? "" : $" (in {at.DeclaringType?.Name}.{at.Name})"));
		}
		finally { Console.SetOut(outer); }
		return said.ToString();
	}

	static void Do(string line)
	{
		// Blank lines and # lines do nothing, not even the frame steps.
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (p[0])
		{
			case "quit": quit = true; Application.Quit(); return; // as closing the program: OnApplicationQuit saves
			// wait runs only its own frames (Engine.Run rounds to whole 1/60 s frames, so wait 0.5
			// gives 30) and returns before the usual after-command steps.
			case "wait": Engine.Run(Num(p, 1)); return;
			case "swipe":
				// swipe X DX places one touch at x = X, half the screen height, moving DX
				// sideways. Step consumes that touch, so it lasts exactly one frame, and the
				// command returns without further steps.
				Engine.SetTouch(new Vector2(Num(p, 1), Screen.height / 2f), new Vector2(Num(p, 2), 0));
				Engine.Step();
				return;
			case "hold":
				if (p.Length < 4) throw new HostError("usage: hold NAME Method SECONDS");
				// The method is called once per frame for SECONDS at 60 frames per second, rounded
				// up: hold NAME Fire 0.5 gives 30 calls, and 0.51 gives 31. The hold stops early
				// once Done is true.
				for (int i = Mathf.CeilToInt(Num(p, 3) * 60); i > 0 && !Done; i--)
				{
					// The object is looked up again every frame, so if it is deactivated or
					// destroyed mid-hold, Find throws and the hold ends with an error.
					Call(Find(p[1]), p[2], new string[0]);
					Engine.Step();
				}
				return;
			case "show":
				if (p.Length > 1) ShowObject(Find(p[1])); else ShowAll();
				return;
			case "type":
				if (p.Length < 2) throw new HostError("usage: type NAME text");
				var field = Find(p[1]).GetComponent<InputField>();
				if (field == null) throw new HostError(p[1] + " has no InputField");
				// The text is everything after NAME in the raw line, with inner spaces kept: "type
				// Name hello world" gives "hello world". The search starts at index 4, the space
				// after "type", so NAME is found in its own position.
				int at = line.IndexOf(p[1], 4) + p[1].Length;
				field.text = line.Substring(at).Trim();
				break;
			default:
				if (p.Length < 2) throw new HostError("unknown command: " + line);
				// Any other line reads as NAME Method args..., a call on one of that object's
				// components.
				Call(Find(p[0]), p[1], p.Skip(2).ToArray());
				break;
		}
		// Only type and method calls reach these steps; every other branch has already returned.
		for (int i = 0; i < FramesPerCommand && !Done; i++) Engine.Step();
	}

	static float Num(string[] p, int i)
	{
		// Numbers are parsed with the invariant culture, so 0.5 works whatever the machine's
		// locale.
		if (p.Length <= i || !float.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			throw new HostError($"{p[0]}: number expected");
		return f;
	}

	/// <summary>NAME, or NAME#2 for the second active object of that name.</summary>
	static GameObject Find(string spec)
	{
		string name = spec;
		int n = 1, h = spec.LastIndexOf('#');
		// A failed TryParse leaves n at 0, so it is reset to 1 and the whole spec is used as the
		// name. Enemy#2 means the second active Enemy, while Enemy#x and #3 (where h is 0) are
		// plain names.
		if (h > 0 && int.TryParse(spec.Substring(h + 1), out n)) name = spec.Substring(0, h); else n = 1;
		var all = Engine.SceneObjects().Where(g => g.name == name).ToList();
		var active = all.Where(g => g.activeInHierarchy).ToList();
		// n counts only active objects, in scene-object order. When n is 0 or too large the error
		// says "not active" if some inactive object of that name exists, and "no object"
		// otherwise.
		if (active.Count >= n && n > 0) return active[n - 1];
		throw new HostError(all.Count > active.Count ? spec + " is not active" : "no object " + spec);
	}

	static void Call(GameObject go, string method, string[] args)
	{
		// Candidates come from every component. Methods whose parameter count equals the argument
		// count sort first (OrderBy is stable and false sorts before true), and the first
		// candidate whose arguments convert is the one called.
		var found = Wiring.Components(go)
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.Name == method).Select(m => (c, m)))
			.OrderBy(x => x.m.GetParameters().Length != args.Length).ToList();
		if (found.Count == 0) throw new HostError($"{go.name} has no public method {method}");
		foreach (var (c, m) in found)
		{
			var ps = m.GetParameters();
			// a pointer event (OnPointerEnter, ...) gets blank event data: the finger is on the object
			if (args.Length > ps.Length || args.Length < ps.Count(x => !x.IsOptional && x.ParameterType != typeof(PointerEventData))) continue;
			object[] a;
			// Any conversion failure, including a HostError from Find inside Arg, skips to the
			// next candidate; only when none fits is the does-not-take error thrown.
			try { a = ps.Select((x, i) => i < args.Length ? Arg(args[i], x.ParameterType) : x.ParameterType == typeof(PointerEventData) ? new PointerEventData() : x.DefaultValue).ToArray(); }
			catch (Exception) { continue; }
			object r = m.Invoke(c, a);
			// A method that returns IEnumerator is started as a coroutine on its own component;
			// any other non-void result is printed after "->".
			if (r is IEnumerator co && c is MonoBehaviour mb) mb.StartCoroutine(co);
			else if (m.ReturnType != typeof(void)) Console.WriteLine("-> " + Value(r));
			return;
		}
		throw new HostError($"{go.name}.{method} does not take ({string.Join(" ", args)})");
	}

	static object Arg(string s, Type t)
	{
		// Enums parse case-insensitively; GameObject and Component parameters take an object spec
		// as Find reads it, and a Component parameter fails if that object lacks one. Everything
		// else goes through Convert with the invariant culture, for example "0.5" for a float or
		// "true" for a bool.
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(GameObject)) return Find(s);
		if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t) ?? throw new HostError(s + " has no " + t.Name);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static void ShowAll()
	{
		foreach (var g in Engine.SceneObjects().Where(g => g.transform.parent == null)) ShowTree(g, 0);
	}

	static void ShowTree(GameObject g, int depth)
	{
		// An object switched off by itself is skipped along with its whole subtree, so the printed
		// tree holds only active objects.
		if (!g.activeSelf) return;
		// An InputField's text takes precedence over a Text's; with neither, or with empty text,
		// only the name is printed.
		string text = g.GetComponent<InputField>()?.text ?? g.GetComponent<Text>()?.text;
		Console.WriteLine(new string(' ', depth * 2) + g.name + (string.IsNullOrEmpty(text) ? "" : $" \"{text}\""));
		foreach (Transform t in g.transform) ShowTree(t.gameObject, depth + 1);
	}

	static void ShowObject(GameObject g)
	{
		Vector3 pos = g.transform.position;
		// Only x and y are printed, with up to two decimals.
		Console.WriteLine($"{g.name} at ({pos.x:0.##}, {pos.y:0.##})");
		foreach (var c in Wiring.Components(g).Where(c => !(c is Transform)))
		{
			Console.WriteLine("  [" + c.GetType().Name + "]");
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				Console.WriteLine($"    {f.Name} = {Value(f.GetValue(c), 1)}");
			// Only properties declared on the component's own type, readable, writable and not
			// indexers are listed, so inherited engine properties are left out.
			foreach (var p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
					Console.WriteLine($"    {p.Name} = {Value(p.GetValue(c), 1)}");
		}
	}

	static string Value(object v, int depth = 0)
	{
		// Collections print at most 20 items followed by "...", and each nesting level raises
		// depth by one.
		switch (v)
		{
			case null: return "null";
			case string s: return "\"" + s + "\"";
			// A destroyed Unity object compares as false and prints as null.
			case UnityEngine.Object o: return o ? o.name : "null";
			case IDictionary d:
				return "{" + string.Join(", ", d.Keys.Cast<object>().Take(20).Select(k => k + ": " + Value(d[k], depth + 1))) + (d.Count > 20 ? ", ..." : "") + "}";
			case IEnumerable e:
				var items = e.Cast<object>().ToList();
				return "[" + string.Join(", ", items.Take(20).Select(x => Value(x, depth + 1))) + (items.Count > 20 ? ", ..." : "") + "]";
		}
		Type t = v.GetType();
		// Beyond depth 1, and for primitives, enums and System or UnityEngine types, the value's
		// own string form is used. ShowObject starts at depth 1, so a field holding a plain class
		// shows that class's public fields once, and the values inside those are printed as
		// strings.
		if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine" || t.Namespace == "System" || depth > 1)
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		return "{" + string.Join(", ", t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Value(f.GetValue(v), depth + 1))) + "}";
	}

	/// <summary>
	/// Only Write(char), Write(string) and Flush are overridden; the other TextWriter writes reach
	/// both targets through the base class, which ends in Write(char).
	/// </summary>
	class Tee : TextWriter
	{
		readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override Encoding Encoding => a.Encoding;
		public override void Write(char c) { a.Write(c); b.Write(c); }
		public override void Write(string s) { a.Write(s); b.Write(s); }
		public override void Flush() { a.Flush(); b.Flush(); }
	}
}
