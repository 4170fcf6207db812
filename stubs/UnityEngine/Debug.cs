// Stand-in for UnityEngine.Debug as the game calls it: prints to the console and records in Engine.Logs (and errors in Engine.Errors).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Write("log", message, false);
		public static void Log(object message, Object context) => Write("log", message, false);
		public static void LogWarning(object message) => Write("warning", message, false);
		public static void LogWarning(object message, Object context) => Write("warning", message, false);
		public static void LogError(object message) => Write("error", message, true);
		public static void LogError(object message, Object context) => Write("error", message, true);
		public static void LogException(Exception exception) => Write("error", exception, true);
		public static void LogException(Exception exception, Object context) => Write("error", exception, true);

		// Engine.Logs gets the printed line ("[log] text"); Engine.Errors gets the text alone.
		static void Write(string kind, object message, bool error)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = "[" + kind + "] " + text;
			Console.WriteLine(line);
			Engine.Logs.Add(line);
			if (error) Engine.Errors.Add(text);
		}
	}
}
