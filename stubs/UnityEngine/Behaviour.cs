// Stand-in for Unity's engine: Behaviour, MonoBehaviour, the lifecycle, coroutines, the frame loop (Engine), Time and SceneManager
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledRaw = true, awoken, started, on;
		public bool enabled { get => enabledRaw; set { if (enabledRaw == value) return; enabledRaw = value; Engine.Sync(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator it;
		internal Behaviour owner;
		internal Coroutine wait;
		internal bool done, eof;
		internal int frame;
		internal double at;
	}

	public static class Time
	{
		/// <summary>
		/// Each step is a fixed 0.02 seconds times timeScale, unlike Unity, where deltaTime follows
		/// the measured frame time.
		/// </summary>
		public static float deltaTime => Engine.FrameTime * Engine.scale;
		public static float unscaledDeltaTime => Engine.FrameTime;
		public static float time => (float)Engine.time;
		public static float unscaledTime => (float)Engine.unscaled;
		/// <summary>
		/// Counts simulated frames here, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.unscaled;
		public static float timeScale { get => Engine.scale; set => Engine.scale = Math.Max(0, value); }
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Behaviour> behs = new List<Behaviour>();
		internal static readonly List<Coroutine> cos = new List<Coroutine>();
		static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static List<GameObject> built;
		internal static bool building => built != null;
		internal static bool stepping;
		static int phase;
		internal static int frame, scene;
		internal static int? pendingScene;
		internal static double time, unscaled;
		internal static float scale = 1;

		internal static IEnumerable<GameObject> Live() => all.Where(g => !g.destroyed);
		internal static void Register(GameObject g) { all.Add(g); if (built != null) { g.hold = true; built.Add(g); } }

		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			all.Clear(); behs.Clear(); cos.Clear(); doomed.Clear();
			built = null; pendingScene = null; stepping = false;
			frame = scene = 0; time = unscaled = 0; scale = 1;
			PlayerPrefs.Load();
			Random.InitState(1);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / (double)FrameTime, MidpointRounding.AwayFromZero); n > 0; n--) Step();
		}

		public static void Step()
		{
			if (stepping) return;
			stepping = true; frame++; phase = 0;
			all.RemoveAll(g => g.destroyed); behs.RemoveAll(b => b.destroyed);
			try
			{
				for (int pass = 0; pass < 10; pass++)
				{
					var s = behs.Where(b => b.on && !b.started).ToList();
					if (s.Count == 0) break;
					foreach (var b in s) if (b.on && !b.started) { b.started = true; Message(b, "Start"); }
				}
				foreach (var b in behs.ToList()) if (b.on && b.started) Message(b, "Update");
				foreach (var b in behs.ToList()) if (b.on && b.started) Message(b, "LateUpdate");
				phase = 1;
				foreach (var c in cos.ToList()) if (!c.done && !c.eof && c.wait == null && frame >= c.frame && time + 1e-6 >= c.at) Advance(c);
				phase = 2;
				foreach (var c in cos.ToList()) if (!c.done && c.eof && frame >= c.frame) Advance(c);
				cos.RemoveAll(c => c.done);
				foreach (var d in doomed.ToList()) if (d.at <= time + 1e-6) { doomed.Remove(d); DestroyNow(d.o); }
				if (pendingScene is int i) { pendingScene = null; Load(i); }
			}
			finally
			{
				stepping = false;
				time += FrameTime * (double)scale;
				unscaled = frame * (double)FrameTime;
			}
		}

		internal static void Sync(Behaviour b)
		{
			var g = b.go;
			if (b.destroyed || g == null || g.hold) return;
			if (!b.awoken && g.activeInHierarchy) { b.awoken = true; Message(b, "Awake"); }
			bool act = g.activeInHierarchy, on = act && b.enabledRaw && !b.destroyed;
			if (!act) StopAll(b);
			if (on == b.on) return;
			b.on = on;
			Message(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void SyncTree(GameObject g)
		{
			if (g.hold) return;
			foreach (var c in g.comps.ToList()) if (c is Behaviour b) Sync(b);
			foreach (var k in g.transform.kids.ToList()) SyncTree(k.gameObject);
		}

		internal static void Wake(List<GameObject> gs)
		{
			foreach (var g in gs) g.hold = false;
			foreach (var g in gs) foreach (var b in g.comps.OfType<Behaviour>().ToList()) Sync(b);
		}

		internal static bool Message(Component b, string name, object arg = null)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var ms))
			{
				var l = new List<MethodInfo>();
				for (var t = key.Item1; t != typeof(Component); t = t.BaseType)
					l.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length < 2));
				methods[key] = ms = l.ToArray();
			}
			if (ms.Length == 0) return false;
			var mi = (arg == null ? null : ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (mi == null) return false;
			try
			{
				var r = mi.Invoke(b, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 1 ? new[] { arg } : null, null);
				if (r is IEnumerator e && b is MonoBehaviour mb) StartCo(mb, e);
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e)
		{
			if (e == null) throw new NullReferenceException("routine is null");
			if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); return null; }
			var c = new Coroutine { it = e, owner = b };
			cos.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.wait = null; c.eof = false; c.at = 0; c.frame = frame + 1;
			object y;
			try
			{
				if (!c.it.MoveNext()) c.done = true;
				y = c.done ? null : c.it.Current;
			}
			catch (Exception ex) { c.done = true; y = null; Debug.LogException(ex); }
			if (c.done)
			{
				foreach (var o in cos.Where(o => o.wait == c && !o.done).ToList()) Advance(o);
				return;
			}
			if (y is WaitForSeconds w) c.at = time + w.s;
			else if (y is WaitForEndOfFrame) { c.eof = true; if (stepping && phase < 2) c.frame = frame; }
			else if (y is Coroutine n) c.wait = n.done ? null : n;
			else if (y is IEnumerator ie) { var n2 = StartCo((MonoBehaviour)c.owner, ie); c.wait = n2 == null || n2.done ? null : n2; }
		}

		internal static void StopAll(Behaviour b) { foreach (var c in cos) if (c.owner == (object)b) c.done = true; }
		static void Off(Behaviour b) { StopAll(b); if (b.on) { b.on = false; Message(b, "OnDisable"); } }

		internal static void QueueDestroy(Object o, float t) { if (o) doomed.Add((o, t > 0 ? time + t : double.MinValue)); }

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				var tree = GameObject.Tree(g).ToList();
				var bs = tree.SelectMany(x => x.comps.OfType<Behaviour>()).ToList();
				foreach (var b in bs) Off(b);
				foreach (var b in bs) if (b.awoken) Message(b, "OnDestroy");
				foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
				g.transform.p?.kids.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is Behaviour b) { Off(b); if (b.awoken) Message(b, "OnDestroy"); }
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void Load(int index)
		{
			foreach (var g in Live().Where(x => x.transform.p == null && !x.keep).ToList()) DestroyNow(g);
			all.RemoveAll(g => g.destroyed); behs.RemoveAll(b => b.destroyed);
			scene = index;
			// Old root objects are destroyed before the index is checked, so an unregistered index
			// leaves an empty scene, unlike Unity, which keeps the current scene when loading
			// fails.
			if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Scene " + index + " is not registered"); return; }
			var made = built = new List<GameObject>();
			try { build(); } finally { built = null; }
			Wake(made);
			foreach (var b in behs.OfType<MonoBehaviour>().ToList()) if (!b.destroyed && b.go.activeInHierarchy) Message(b, "OnLevelWasLoaded", index);
		}

		public static string Show(GameObject go = null)
		{
			var sb = new StringBuilder();
			if (go == null) foreach (var r in Live().Where(g => g.transform.p == null).ToList()) Screen(r, sb);
			else Tree(go, 0, sb);
			return sb.ToString();
		}

		static void Screen(GameObject g, StringBuilder sb)
		{
			if (!g.activeInHierarchy) return;
			var s = string.Join(" | ", g.comps.Select(Ui).Where(x => x != null));
			if (s.Length > 0) sb.Append(Path(g)).Append(": ").AppendLine(s);
			foreach (var k in g.transform.kids.ToList()) Screen(k.gameObject, sb);
		}

		static void Tree(GameObject g, int depth, StringBuilder sb)
		{
			sb.Append(' ', 2 * depth).Append(depth == 0 ? Path(g) : g.name);
			if (!g.activeInHierarchy) sb.Append(" [inactive]");
			if (g.tag != "Untagged") sb.Append(" [" + g.tag + "]");
			sb.Append(" at ").Append(g.transform.position).Append(": ").AppendLine(string.Join(" | ", g.comps.Skip(1).Select(Describe)));
			foreach (var k in g.transform.kids.ToList()) if (k.gameObject.activeSelf) Tree(k.gameObject, depth + 1, sb);
		}

		static string Path(GameObject g) => g.transform.p == null ? g.name : Path(g.transform.p.gameObject) + "/" + g.name;

		static string Ui(Component c) => c switch
		{
			Text t when t.enabled => "Text \"" + t.text.Replace("\n", "\\n") + "\" " + Hex(t.color),
			Image i when i.enabled => "Image " + Hex(i.color) + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "")
				+ (i.sprite && i.sprite.name != "" ? " sprite " + i.sprite.name : ""),
			Button b when b.enabled => b.interactable ? "Button" : "Button (not interactable)",
			EventTrigger e when e.enabled => "EventTrigger",
			_ => null
		};

		static string Describe(Component c) => (Ui(c) ?? c.GetType().Name
			+ (c is ParticleSystem p ? (p.isPlaying ? " playing" : " stopped") + (p.emission.enabled ? "" : " no emission") : c is AudioSource a && a.isPlaying ? " playing" : ""))
			+ ((c is Behaviour b && !b.enabled) || (c is Collider k && !k.enabled) || (c is Renderer r && !r.enabled) ? " (off)" : "");

		static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(Mathf.Clamp01(v) * 255)).ToString("X2")));
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex { get; internal set; } }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
		/// <summary>
		/// Outside a step the scene loads at once, unlike Unity, which finishes LoadScene in the
		/// next frame; inside a step it loads at the end of that step.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { if (Engine.stepping) Engine.pendingScene = sceneBuildIndex; else Engine.Load(sceneBuildIndex); }
		public static void Register(int buildIndex, Action build) => Engine.scenes[buildIndex] = build;
	}
}
