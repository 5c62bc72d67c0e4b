// Stand-in for UnityEngine.Application: scene loads go to the engine stand-in's frame loop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Environment variable naming the folder for PlayerPrefs and written files.</summary>
		public const string DataPathVariable = "GAME_DATA_PATH";

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(DataPathVariable);
				// An unset or empty variable gives a save folder under the working directory, not
				// Unity's per-platform data folder.
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "save");
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }

		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { m_Done = true }; }

		public static void Quit() { Engine.Quit(); }
	}
}
