// Stand-in for the Unity engine (headless): Debug. Each call writes one line to the console and keeps it
// in Engine.Log.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context argument is ignored here; Unity uses it to highlight the object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }

		static void Write(string kind, object message)
		{
			string text = (message ?? "Null").ToString().Replace("\r", "");
			if (message is Exception) text = string.Join("\n", text.Split('\n').Where(l => !l.Contains(" System.Reflection.")));
			string line = kind + text.Replace("\n", " |");
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}
	}
}
