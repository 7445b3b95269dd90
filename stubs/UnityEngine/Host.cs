// Stand-in for the Unity engine's player loop: the host's part that a run drives. Step runs one
// frame as Unity does: Awake/OnEnable of what was added since the last step, Start, FixedUpdate,
// Update, agents, due Invokes, coroutines, OnGUI, end-of-frame coroutines, pending destroys and
// a pending level load. Levels are built in code by builders registered under their names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public float due; public MonoBehaviour target; public string method; public Action action; }
		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object waiting; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> pending = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string levelToLoad;
		static bool inStep;
		static int frame;

		/// <summary>Exceptions thrown by the game's callbacks; Unity logs them and goes on, and so does this.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void RegisterLevel(string name, Action build) => levels.Add(new KeyValuePair<string, Action>(name, build));

		/// <summary>Clears the scene, time, input and the registered levels.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			pending.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear(); levels.Clear(); exceptions.Clear();
			levelToLoad = null;
			Application.loadedLevel = 0; Application.loadedLevelName = string.Empty;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Input.Reset();
		}

		public static void Run(float seconds, float deltaTime = 1 / 30f)
		{
			for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
		}

		public static void Step(float deltaTime = 1 / 30f)
		{
			inStep = true;
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			// Advances by the step's unscaled delta instead of reading a clock, unlike Unity's
			// realtimeSinceStartup, which follows real time.
			Time.realtimeSinceStartup += deltaTime;

			// Unity runs Awake and OnEnable as soon as an object is created or a component is
			// added. Here they wait until the start of the next Step.
			foreach (Component c in pending.ToList())
			{
				pending.Remove(c);
				if (c is Behaviour b) Activate(b);
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// Unity runs FixedUpdate zero or more times a frame at its own fixed timestep. Here
			// each started, enabled behaviour gets it once per Step while timeScale is above zero.
			if (Time.timeScale > 0) ForEachEnabled("FixedUpdate");
			ForEachEnabled("Update");
			foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Move();

			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(i);
				if (i.target is null || i.target) Guard(i.action);
			}
			// Only three kinds of yield resume: null (next frame), a WWW (once it is done) and
			// WaitForEndOfFrame. Any other yielded value, such as a Coroutine or a timed wait,
			// holds the routine for good. Unity honours those waits and resumes an unknown value
			// on the next frame.
			Resume(r => r.waiting == null ? r.frame < frame : r.waiting is WWW www && www.isDone);
			GUI.drawn.Clear();
			ForEachEnabled("OnGUI");
			Resume(r => r.waiting is WaitForEndOfFrame);

			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			inStep = false;
			if (levelToLoad != null) LoadLevel(levelToLoad);
		}

		internal static void LoadLevel(string name)
		{
			levelToLoad = name;
			if (inStep) return;
			levelToLoad = null;
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0) throw new ArgumentException("Level '" + name + "' is not registered with the host");
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			invokes.Clear(); routines.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			levels[index].Value();
		}

		internal static string LevelName(int index) => levels[index].Key;

		static IEnumerable<T> Live<T>() => objects.ToList().SelectMany(g => g.components.OfType<T>().ToList());

		static void ForEachEnabled(string method)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, method);
		}

		internal static void Activate(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy || pending.Contains(b)) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.isActiveAndEnabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void Deactivate(Behaviour b)
		{
			if (b.enableCalled && !b.isActiveAndEnabled) { b.enableCalled = false; Call(b, "OnDisable"); }
			if (!b.gameObject.activeInHierarchy) routines.RemoveAll(r => r.owner == b);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				g.transform.parent = null;
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				// Unity also sends OnDestroy to a destroyed MonoBehaviour. This stub sends only
				// OnDisable.
				if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
				c.gameObject.components.Remove(c);
				pending.Remove(c);
				routines.RemoveAll(r => r.owner == c);
			}
			o.destroyed = true;
		}

		internal static void Schedule(float delay, MonoBehaviour target, Action action, string method = null) =>
			invokes.Add(new Invocation { due = Time.time + delay, target = target, method = method, action = action });

		/// <summary>Calls a method by name, public or not, with no argument or the one given.</summary>
		internal static void Call(object target, string name, object argument = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(type, name)] = method;
			}
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
			// The return value is dropped, so an IEnumerator Start is not run as a coroutine,
			// unlike Unity, which runs it as one.
			Guard(() => method.Invoke(target, args));
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException t ? t.InnerException : e;
				exceptions.Add(inner);
				Debug.LogError(inner);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		static void Resume(Func<Routine, bool> ready)
		{
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && ready(r)) Advance(r);
		}

		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more = false;
				Guard(() => more = top.MoveNext());
				if (!more) { r.stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.waiting = top.Current;
				r.frame = frame;
				return;
			}
			routines.Remove(r);
		}
	}
}
