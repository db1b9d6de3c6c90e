// Stand-in for the Unity engine: the frame loop Unity runs, and the scene's objects (stand-in only: the example
// and the tests drive it with Step, Run and Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		private sealed class Timer
		{
			public MonoBehaviour Target;
			public string Method;
			public double Due;
		}

		private sealed class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public int ResumeFrame;
		}

		private static readonly Dictionary<(Type, string, int), MethodInfo> m_methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static readonly List<Timer> m_timers = new List<Timer>();
		private static readonly List<Routine> m_routines = new List<Routine>();
		private static readonly List<Object> m_toDestroy = new List<Object>();
		private static int m_frameCount;
		private static float m_frameTime = 1f / 60f;

		// Every live GameObject and MonoBehaviour, in creation order.
		internal static List<GameObject> Objects { get; } = new List<GameObject>();
		internal static List<MonoBehaviour> Behaviours { get; } = new List<MonoBehaviour>();

		// Seconds of game time per Step (Time.deltaTime).
		public static float FrameTime { get { return m_frameTime; } set { m_frameTime = value; } }

		// One frame: FixedUpdate (as many fixed steps as fit), Start, Update, Invoke timers, coroutines,
		// LateUpdate, then the Destroy calls of the frame, then the frame's input is cleared.
		public static void Step()
		{
			m_frameCount++;
			Input.BeginFrame();
			Time.m_deltaTime = m_frameTime;
			Time.m_time += m_frameTime;
			StartPending();
			while (Time.m_fixedTime + Time.fixedDeltaTime <= Time.m_time + 1e-7)
			{
				Time.m_fixedTime += Time.fixedDeltaTime;
				StartPending();
				Time.m_inFixedStep = true;
				Broadcast("FixedUpdate");
				Time.m_inFixedStep = false;
			}
			StartPending();
			Broadcast("Update");
			RunTimers();
			RunRoutines();
			Broadcast("LateUpdate");
			for (int pass = 0; pass < 10 && m_toDestroy.Count > 0; pass++)
			{
				Object[] batch = m_toDestroy.ToArray();
				m_toDestroy.Clear();
				foreach (Object obj in batch)
					DestroyNow(obj);
			}
			Input.EndFrame();
			PlayerPrefs.Write();
		}

		// Steps until that much game time has passed or Application.Quit was called.
		public static void Run(float seconds)
		{
			double end = Time.m_time + seconds - 1e-7;
			while (Time.m_time < end && !Application.IsQuitRequested)
				Step();
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause to every script.
		public static void Pause(bool isPaused) { SendToAll("OnApplicationPause", isPaused); }

		// Destroys every object at once, sets the time to 0, clears input and Application's records and quit state.
		public static void Reset()
		{
			for (int pass = 0; pass < 10 && Objects.Count > 0; pass++)
				foreach (GameObject go in Objects.ToArray())
					if (go.transform.parent == null)
						DestroyNow(go);
			Objects.Clear();
			Behaviours.Clear();
			m_timers.Clear();
			m_routines.Clear();
			m_toDestroy.Clear();
			m_frameCount = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			Debug.Errors.Clear();
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj != null && !m_toDestroy.Contains(obj))
				m_toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
				go.DestroyTree();
			else if (obj is Component component)
				component.gameObject.RemoveComponent(component);
			else
				obj.m_isDestroyed = true;
		}

		// Awake the first time, then OnEnable if enabled; for a component whose object became active.
		internal static void Enable(Component component)
		{
			if (!component.m_isAwoken)
			{
				component.m_isAwoken = true;
				Send(component, "Awake");
			}
			if (component is Behaviour behaviour && behaviour.enabled && !component.m_isDestroyed && component.gameObject.activeInHierarchy)
				Send(component, "OnEnable");
		}

		// OnDisable for a component whose object became inactive; its coroutines stop, as in Unity.
		internal static void Disable(Component component)
		{
			if (component.m_isAwoken && component is Behaviour behaviour && behaviour.enabled)
				Send(component, "OnDisable");
			if (component is MonoBehaviour owner)
				StopCoroutines(owner);
		}

		// Calls a message (Awake, Update, OnApplicationPause(bool)...) if the script has it, with any visibility.
		// An exception is logged and the frame goes on, as in Unity.
		internal static void Send(Component component, string message, params object[] args)
		{
			if (!(component is MonoBehaviour))
				return;
			MethodInfo method = FindMethod(component.GetType(), message, args.Length);
			if (method != null)
				Call(component, method, args);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
				if (behaviour.m_isAwoken && !behaviour.m_isDestroyed)
					Send(behaviour, message, args);
		}

		private static object Call(Component target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
				return null;
			}
		}

		// Searched in the script's class and its bases down to MonoBehaviour; kept per type.
		private static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			if (m_methods.TryGetValue(key, out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
			m_methods[key] = found;
			return found;
		}

		private static bool IsLive(MonoBehaviour behaviour)
		{
			return !behaviour.m_isDestroyed && behaviour.m_isAwoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static void StartPending()
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (!behaviour.m_isStarted && IsLive(behaviour))
				{
					behaviour.m_isStarted = true;
					Send(behaviour, "Start");
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
				if (behaviour.m_isStarted && IsLive(behaviour))
					Send(behaviour, message);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			m_timers.Add(new Timer { Target = target, Method = method, Due = Time.m_time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			m_timers.RemoveAll(t => ReferenceEquals(t.Target, target) && t.Method == method);
		}

		// Due timers in time order; they fire on disabled and inactive scripts too, but not on destroyed ones.
		private static void RunTimers()
		{
			foreach (Timer timer in m_timers.Where(t => t.Due <= Time.m_time + 1e-7).OrderBy(t => t.Due).ToList())
			{
				if (!m_timers.Remove(timer) || timer.Target == null)
					continue;
				MethodInfo method = FindMethod(timer.Target.GetType(), timer.Method, 0);
				if (method == null)
					Debug.LogError("Trying to Invoke method: " + timer.Target.GetType().Name + "." + timer.Method + " couldn't be called.");
				else
					Call(timer.Target, method, new object[0]);
			}
		}

		// Runs the coroutine up to its first yield now, as Unity does.
		internal static void StartCoroutine(MonoBehaviour owner, string methodName)
		{
			MethodInfo method = FindMethod(owner.GetType(), methodName, 0);
			if (!owner.gameObject.activeInHierarchy || method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + owner.name + ".");
				return;
			}
			IEnumerator body = Call(owner, method, new object[0]) as IEnumerator;
			if (body == null)
				return;
			Routine routine = new Routine { Owner = owner, Body = body };
			m_routines.Add(routine);
			Resume(routine);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			m_routines.RemoveAll(r => ReferenceEquals(r.Owner, owner));
		}

		// A coroutine goes on in the frame after its last yield; one that yielded a WWW goes on once the
		// download is done (the frame waits for it, at most once and up to 10 s, so downloads keep pace with Step).
		private static void RunRoutines()
		{
			foreach (Routine routine in m_routines.ToArray())
			{
				if (!m_routines.Contains(routine) || m_frameCount < routine.ResumeFrame)
					continue;
				if (routine.Owner == null)
				{
					m_routines.Remove(routine);
					continue;
				}
				if (routine.Body.Current is WWW www && !www.isDone && !www.Wait(TimeSpan.FromSeconds(10)))
					continue;
				Resume(routine);
			}
		}

		private static void Resume(Routine routine)
		{
			try
			{
				if (routine.Body.MoveNext())
				{
					routine.ResumeFrame = m_frameCount + 1;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
			}
			m_routines.Remove(routine);
		}
	}
}
