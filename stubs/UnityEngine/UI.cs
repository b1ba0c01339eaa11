// Stand-in for the Unity engine's UI, events and scene loading (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) Engine.Guard(() => call());
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();

		/// <summary>The host registers how each scene is built.</summary>
		public static void Register(string name, Action loader) => loaders[name] = loader;

		/// <summary>Drops every object of the scene and builds the scene again; Start runs again.</summary>
		public static void LoadScene(string name)
		{
			Console.WriteLine("load scene: " + name);
			Engine.Clear();
			loaders[name]();
		}
	}
}
