// Stands in for UnityEngine.Application: settings come from Engine (host/environment), Quit ends the host.
namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
		public static string version { get { return Engine.Version; } }
		public static string bundleIdentifier { get { return Engine.BundleIdentifier; } }

		/// <summary>No browser here: the address is logged and kept in Engine.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Engine.Write(LogType.Log, "[OpenURL] " + url);
		}

		/// <summary>The host ends after the current frame (Engine.QuitRequested).</summary>
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}
