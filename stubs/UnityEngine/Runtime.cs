// Stand-in for the Unity engine's physics, input, camera, screen, time, PlayerPrefs and
// Application (UnityEngine). There is no collision detection: contacts come from the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void MovePosition(Vector3 position) { this.position = position; }
		/// <summary>
		/// Velocity changes at once here, whereas Unity's AddForce applies the force during the
		/// next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the touches and keys of one frame; the frame clears them.</summary>
	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }
		public static void SetKeyDown(KeyCode key) { keys.Add(key); }
		internal static void Clear() { touches = new Touch[0]; keys.Clear(); }
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
				{
					Camera camera = o.GetComponent<Camera>();
					if (o.tag == "MainCamera" && o.active && camera != null) return camera;
				}
				return null;
			}
		}
		public Vector3 ViewportToWorldPoint(Vector3 point)
		{
			Vector3 centre = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(centre.x + (point.x * 2 - 1) * halfWidth, centre.y + (point.y * 2 - 1) * orthographicSize, centre.z + point.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 point) => ViewportToWorldPoint(new Vector3(point.x / Screen.width, point.y / Screen.height, point.z));
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values the host overwrites; in Unity they are read-only and report the
		/// real screen.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static float dpi = 440;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		internal static double elapsed;
		public static float time => (float)elapsed;
	}

	/// <summary>Kept as JSON in PlayerPrefs.txt under persistentDataPath, written on every Set.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (loadedFrom == path) return values;
				loadedFrom = path;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
						values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}
	}

	public static class Application
	{
		public static string identifier = "com.example.airhockey";
		public static int targetFrameRate;
		/// <summary>Set by Quit; the host then sends OnApplicationQuit and ends.</summary>
		public static bool isQuitting;
		public static string persistentDataPath
		{
			get
			{
				// The folder comes from an environment variable or a local save folder and is
				// created on each read, whereas Unity gives a platform folder.
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// OpenURL only prints the link where Unity opens it, and Quit only prints and sets
		/// isQuitting where a Unity player closes.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
		public static void Quit()
		{
			Console.WriteLine("quit");
			isQuitting = true;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("vibrate");
	}
}
