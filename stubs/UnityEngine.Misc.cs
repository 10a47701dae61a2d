// Stand-in for the Unity engine (not Unity's code): time, input, screen, camera, application,
// debug output, PlayerPrefs, Resources, assets, audio, animator, particles, curves, IMGUI, WWW,
// scene management and the Unity Analytics replacement. Plain, with only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, unscaled, fixedAccum;
		internal static int frames;
		static float scale = 1f;

		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
		public static float fixedDeltaTime { get; set; } = Engine.Frame;
		/// <summary>
		/// Outside fixed steps this is Engine.Frame times the scale, not a measured frame time as
		/// in Unity. Inside fixed steps it is fixedDeltaTime, as in Unity.
		/// </summary>
		public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.Frame * scale;
		public static float time => (float)now;

		internal static void Reset() { now = unscaled = fixedAccum = 0; frames = 0; scale = 1f; fixedDeltaTime = Engine.Frame; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
		/// <summary>
		/// Goes to standard output through Log, just like a plain message, where Unity records it
		/// as an error.
		/// </summary>
		public static void LogError(object message) => Log(message);
		/// <summary>
		/// Empty body, so nothing is drawn, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
	}

	// Kept in memory; read lazily from $GAME_SAVE_DIR/playerprefs.json (default ./save), written on Save.
	public static class PlayerPrefs
	{
		class Data
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Data data;
		// The save folder: $GAME_SAVE_DIR, else ./save. The Facebook stand-in keeps its file there too.
		internal static string Folder => Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is { Length: > 0 } d ? d : "save";
		static string FilePath => Path.Combine(Folder, "playerprefs.json");

		static Data D
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)) ?? new Data() : new Data();
				return data;
			}
		}

		internal static void Reload() => data = null;

		static void Remove(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }
		public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => D.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Remove(key); D.ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); D.floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); D.strings[key] = value; }
		public static void DeleteAll() => data = new Data();

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	// Reads <program folder>/Resources/<path>.json: "class" names the ScriptableObject type, every other
	// key sets the public field of that name. Cached per path.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out var hit)) return hit;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			using var doc = JsonDocument.Parse(File.ReadAllText(file));
			var type = doc.RootElement.TryGetProperty("class", out var cls) ? FindType(cls.GetString()) : null;
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Console.Error.WriteLine("Resources: no ScriptableObject class for " + path);
				return null;
			}
			var so = ScriptableObject.CreateInstance(type);
			so.name = Path.GetFileName(path);
			cache[path] = so;
			SetFields(so, doc.RootElement);
			return so;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
			{
				if (!cache.TryGetValue(typeof(T).Name + ":" + path, out var a))
					cache[typeof(T).Name + ":" + path] = a = Placeholder(typeof(T), path);
				return (T)a;
			}
			return Load(path) as T;
		}

		static Object Placeholder(Type t, string name)
		{
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static Type FindType(string name)
		{
			if (name == null) return null;
			if (types.TryGetValue(name, out var t)) return t;
			var entry = Assembly.GetEntryAssembly();
			if (entry != null) foreach (var r in entry.GetReferencedAssemblies()) try { Assembly.Load(r); } catch { }
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null && x.Namespace == null);
			return types[name] = t;
		}

		static void SetFields(object target, JsonElement json)
		{
			foreach (var p in json.EnumerateObject())
			{
				if (p.Name == "class") continue;
				var f = target.GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.Instance)
					?? target.GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (f == null) { Console.Error.WriteLine("Resources: no field " + target.GetType().Name + "." + p.Name); continue; }
				f.SetValue(target, Convert(p.Value, f.FieldType));
			}
		}

		static object Convert(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, e.GetInt32()) : Enum.Parse(t, e.GetString(), true);
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsPrimitive) return System.Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble(), t);
			if (t == typeof(GameObject))
			{
				var go = Engine.Prefab(e.GetString());
				if (go is null) Console.Error.WriteLine("Resources: no prefab " + e.GetString());
				return go;
			}
			if (t == typeof(Sprite) || t == typeof(AudioClip)) return Placeholder(t, e.GetString());
			if (t.IsArray)
			{
				var items = e.EnumerateArray().Select(x => Convert(x, t.GetElementType())).ToList();
				var a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(t);
				foreach (var x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0]));
				return list;
			}
			object o = Activator.CreateInstance(t, true);
			SetFields(o, e);
			return o;
		}
	}

	// Assets: blank named placeholders (no art or sound ships).
	public class Sprite : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public AudioClip lastClip;
		public float lastVolume;
		double playingUntil;
		bool looping;

		// Plays for the clip's length in unscaled time, or until Stop when looping.
		public bool isPlaying => looping || Time.unscaled < playingUntil;
		public void Play() { if (clip is null) return; looping = loop; playingUntil = Time.unscaled + clip.length; lastClip = clip; lastVolume = volume; }
		public void Stop() { looping = false; playingUntil = 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastClip = clip;
			lastVolume = volumeScale;
			if (clip is not null) playingUntil = Math.Max(playingUntil, Time.unscaled + clip.length);
		}
	}

	// No animation plays: a trigger changes nothing.
	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Evaluate is linear between keys; a curve with no keys returns the time clamped to 0..1.
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { k = keys ?? new Keyframe[0]; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));

		public float Evaluate(float time)
		{
			if (k.Length == 0) return Mathf.Clamp01(time);
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (time <= k[i].time)
					return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
			return k[k.Length - 1].value;
		}
	}

	public enum TextAnchor { UpperLeft }

	[Serializable] public class GUIStyleState { public Color textColor; }

	[Serializable]
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Draws nothing; the last label's text is kept for tests.
	public static class GUI
	{
		public static string lastLabel;
		public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	// Touches come from Engine.SetTouch, one frame each.
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 whatever the window, where Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		// A stable id made from the machine name.
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public static class Application
	{
		[Obsolete("Use SceneManager.GetActiveScene().name")]
		public static string loadedLevelName => Engine.CurrentScene;

		/// <summary>
		/// Prints, sends OnApplicationQuit, saves PlayerPrefs and sets Engine.QuitRequested. The
		/// process is not ended here, as it is by Unity's Quit in a player.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.SendAll(Engine.OnApplicationQuit);
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Only prints the address, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		/// <summary>
		/// Empty body, so the script is never run.
		/// </summary>
		[Obsolete("Application.ExternalEval is deprecated.")]
		public static void ExternalEval(string script) { }
	}

	// Orthographic camera looking down -z; Screen is 1280x720.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				var cams = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList();
				// Falls back to the first enabled camera when none is tagged MainCamera, where
				// Unity's Camera.main gives null in that case.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / (orthographicSize * aspect) * Screen.width / 2f + Screen.width / 2f,
				(p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
		}
	}

	// No network: the request is "done" a tenth of a second (unscaled) after it was made.
	[Obsolete("Use UnityWebRequest")]
	public class WWW
	{
		readonly double made = Time.unscaled;
		public WWW(string url) { }
		public bool isDone => Time.unscaled - made >= 0.1 - 1e-6;
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.CurrentScene };
		/// <summary>
		/// The index is ignored and every index gives the active scene, where Unity gives the
		/// loaded scene at that index.
		/// </summary>
		public static Scene GetSceneAt(int index) => GetActiveScene();
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	// Replacement for Unity Analytics: prints each event as "[analytics:unity] name {k=v,...}".
	public static class Analytics
	{
		static AnalyticsResult Print(string name, IEnumerable<KeyValuePair<string, object>> data)
		{
			Console.WriteLine("[analytics:unity] " + name + " {" + string.Join(",", (data ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => Print(customEventName, eventData);
		public static AnalyticsResult SetUserId(string userId) => Print("SetUserId", new Dictionary<string, object> { { "userId", userId } });
		public static AnalyticsResult SetUserBirthYear(int birthYear) => Print("SetUserBirthYear", new Dictionary<string, object> { { "birthYear", birthYear } });
	}
}
