// Stand-in for the Unity engine's scene objects and player loop (UnityEngine). Unity does not run
// here; this keeps the objects of one scene, runs the frames the host asks for and sends the
// engine's messages (Start, FixedUpdate, Update, collisions, triggers, pause, quit) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps one scene's objects in creation order and runs its frames. Each frame starts new
	/// behaviours, calls FixedUpdate, moves Rigidbodies by their velocity, calls Update, then
	/// resumes coroutines that are due.
	/// </summary>
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool self = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf => self;
		public bool active => self && (transform.parent == null || transform.parent.gameObject.active);
		/// <summary>
		/// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's behaviours.
		/// </summary>
		public void SetActive(bool value) { self = value; }
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
			return c;
		}
		/// <summary>
		/// Matches the whole name only; Unity also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects)
				if (o.name == name && o.active) return o;
			return null;
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.active;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Flags).Invoke(this, null));
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		Transform up;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent
		{
			get => up;
			// Keeps localPosition when the parent changes, so the world position moves; Unity's
			// parent setter keeps the world position.
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Vector3 position
		{
			// Only adds positions and ignores parent scale and rotation, which Unity applies to
			// the world position.
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The engine's player loop, called by the host: one Frame is 0.02 s times Time.timeScale.
	/// </summary>
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine
		{
			public IEnumerator body;
			public object wait;
			public double until;
			public int frame;
		}

		public static IEnumerable<GameObject> Objects => objects.ToArray();

		/// <summary>Drops every object, behaviour and coroutine of the scene.</summary>
		public static void Clear()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
		}

		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour b in Live())
				if (!b.started) { b.started = true; Call(b, "Start"); }
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
				foreach (GameObject o in Objects)
				{
					Rigidbody body = o.GetComponent<Rigidbody>();
					if (body != null && o.active) body.position += body.velocity * Time.deltaTime;
				}
			}
			foreach (MonoBehaviour b in Live()) Call(b, "Update");
			Time.elapsed += Time.deltaTime;
			foreach (Routine r in routines.ToArray())
				if (r.frame != frame && routines.Contains(r) && Ready(r)) Advance(r);
			Input.Clear();
		}

		/// <summary>Sends a message to the enabled behaviours of an active object.</summary>
		public static void Send(GameObject target, string message, params object[] args)
		{
			if (!target.active) return;
			foreach (Component c in target.components.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled && behaviours.Contains(b)) Call(b, message, args);
		}

		public static void Broadcast(string message, params object[] args)
		{
			foreach (GameObject o in Objects) Send(o, message, args);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.isActiveAndEnabled && behaviours.Contains(b)) yield return b;
		}

		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethod(message, Flags);
			if (method != null) Guard(() => method.Invoke(b, method.GetParameters().Length == 0 ? null : args));
		}

		/// <summary>Prints an exception thrown by a script, and goes on, as the engine does.</summary>
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void Run(IEnumerator body)
		{
			Routine r = new Routine { body = body };
			routines.Add(r);
			Advance(r);
		}

		static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds) return Time.elapsed >= r.until - 1e-4;
			if (r.wait is WWW www) return www.isDone;
			return true;
		}

		static void Advance(Routine r)
		{
			bool more = false;
			Guard(() => more = r.body.MoveNext());
			if (!more) { routines.Remove(r); return; }
			r.frame = frame;
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.elapsed + w.seconds;
		}
	}
}
