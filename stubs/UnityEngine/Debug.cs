// Stands in for UnityEngine.Debug: messages go to Engine.Log (the console by default).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Write(LogType.Log, message); }
		public static void LogWarning(object message) { Engine.Write(LogType.Warning, message); }
		public static void LogError(object message) { Engine.Write(LogType.Error, message); }
		public static void LogException(System.Exception exception) { Engine.Write(LogType.Exception, exception); }
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
