// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject and
// AndroidJavaClass). There is no Java here: each bridge object keeps its class name and the calls
// made on it, and a void Call prints the call whole.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;
		readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>A call returning an object returns this same object, as builder calls do.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(Describe(methodName, args));
			return this is T self ? self : default;
		}

		public void Call(string methodName, params object[] args) => Console.WriteLine("android: " + this + Describe(methodName, args));

		/// <summary>A static string reads as Class.FIELD; a static object is a new bridge object named after the field.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(string)) return (T)(object)(className + "." + fieldName);
			return (T)(object)new AndroidJavaObject(fieldName);
		}

		public override string ToString() => className + string.Concat(calls);

		static string Describe(string methodName, object[] args) =>
			"." + methodName + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a.ToString())) + ")";
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
