// Stand-in for the Unity engine (headless): Application. The device is an Android one; scenes are not
// written, so LoadLevel ends the current scene at the end of the frame and the new one holds what its builder makes.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;
		static string persistentPath;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string persistentDataPath { get { return persistentPath ?? (persistentPath = PersistentPathFromEnvironment()); } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name)
		{
			Debug.Log("LoadLevel: " + name);
			pendingLevel = name;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.SendToAll("OnApplicationQuit", null);
		}

		internal static void Reset()
		{
			persistentPath = PersistentPathFromEnvironment();
			pendingLevel = null;
			loadedLevelName = "";
			targetFrameRate = -1;
		}

		static string PersistentPathFromEnvironment()
		{
			string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "persistent");
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
}
