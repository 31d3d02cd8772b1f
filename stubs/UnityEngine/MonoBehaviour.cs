// Stand-in for the game engine (UnityEngine): MonoBehaviour and its life (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, coroutines, InvokeRepeating, SendMessage), driven frame by frame by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void ResetLife() { awoken = false; started = false; }
		internal override void EnabledChanged()
		{
			if (!awoken || destroyed || go == null || !go.activeInHierarchy) return;
			Engine.Call(this, enabled ? "OnEnable" : "OnDisable");
		}

		/// <summary>Runs the routine to its first yield now, then on later frames as what it yields allows;
		/// null (and nothing runs) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go != null && !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }
		/// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, at = Time.Now + time, rate = repeatRate });
	}

	public class YieldInstruction { }
	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int yieldFrame;
		internal double resumeAt;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>What the real engine's player loop does, for a host program or a test (no such class in the engine).</summary>
	public static class EngineHost
	{
		/// <summary>Registers the builder that creates the objects of a scene; Application.LoadLevel(name) runs it.</summary>
		public static void RegisterScene(string name, Action build) { if (!Engine.scenes.Contains(name)) Engine.scenes.Add(name); Engine.builders[name] = build; }
		/// <summary>Runs one frame of 1/60 s: pending Starts, FixedUpdate steps, Update, coroutines, invokes, LateUpdate,
		/// then the destroys and the level load asked for during the frame.</summary>
		public static void RunFrame() => Engine.RunFrame();
		/// <summary>Seeds the generator behind Random.Range, so a run repeats.</summary>
		public static void Seed(int seed) => Random.rng = new System.Random(seed);
	}

	static class Engine
	{
		internal sealed class Invoke { internal MonoBehaviour owner; internal string method; internal double at; internal float rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<string> scenes = new List<string>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool inFrame, inFixed;
		static bool loading;
		static string pendingLevel;

		internal static void Attach(GameObject g, Component c)
		{
			c.go = g;
			g.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		/// <summary>Awake (once) and OnEnable (if enabled) for a behaviour whose object is active.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		/// <summary>The subtree of g became active (Awake/OnEnable) or inactive (OnDisable, coroutines stop).</summary>
		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (nowActive) Wake(mb);
					else
					{
						if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
				}
			foreach (var t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf && !t.gameObject.destroyed) ActivationChanged(t.gameObject, nowActive);
		}

		internal static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out var m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethod) { m = mi; break; }
			return methods[(type, name, args)] = m;
		}

		/// <summary>Calls a message method by name if the behaviour has one; an exception is logged, as the engine does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			var m = withArg ? Find(mb.GetType(), name, 1) ?? Find(mb.GetType(), name, 0) : Find(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		internal static void Send(GameObject g, string name, object arg, bool withArg, SendMessageOptions options, bool down)
		{
			if (g != null && !Deliver(g, name, arg, withArg, down) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Calls the method on every behaviour of an active object (and its active children when down).</summary>
		static bool Deliver(GameObject g, string name, object arg, bool withArg, bool down)
		{
			bool any = false;
			if (!g.activeInHierarchy) return false;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, arg, withArg);
			if (down) foreach (var t in g.transform.children.ToArray()) any |= Deliver(t.gameObject, name, arg, withArg, true);
			return any;
		}

		// ---- coroutines ----
		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.yieldFrame = Time.frameCount;
				c.resumeAt = y is WaitForSeconds w ? Time.Now + w.seconds : 0.0;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is WWW www) return www.isDone;
			if (Time.frameCount <= c.yieldFrame) return false;
			return !(c.wait is WaitForSeconds) || Time.Now + 1E-05 >= c.resumeAt;
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || (c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy)) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.Now + 1E-05 < i.at) continue;
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- the frame ----
		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;

		static void Each(string message)
		{
			foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Call(mb, message);
		}

		internal static void RunFrame()
		{
			inFrame = true;
			Time.frameCount++;
			Time.now += Time.frameDelta;
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1E-09)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				inFixed = true;
				Each("FixedUpdate");
				inFixed = false;
			}
			Each("Update");
			RunCoroutines();
			RunInvokes();
			Each("LateUpdate");
			foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			inFrame = false;
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevel(l); }
		}

		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) ActivationChanged(g, false);
				DestroyTree(g);
				g.transform.Detach();
				// One sweep for the whole tree: removing each object from the engine's lists one by one
				// costs the length of those lists per object.
				objects.RemoveAll(x => x.destroyed);
				behaviours.RemoveAll(x => x.destroyed);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && c.gameObject != null && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
				if (c is MonoBehaviour m) behaviours.Remove(m);
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (var t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (var c in g.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		// ---- levels ----
		internal static void LoadLevel(string name)
		{
			if (inFrame || loading) { pendingLevel = name; return; }
			loading = true;
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.kept) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = scenes.IndexOf(name);
			if (builders.TryGetValue(name, out var build))
			{
				try { build(); } catch (Exception ex) { Debug.LogException(ex); }
			}
			loading = false;
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevel(l); }
		}
	}
}
