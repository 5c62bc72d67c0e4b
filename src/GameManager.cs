/*
 * Static helpers shared across scenes: frame-rate and minute constants in both int and float form,
 * a logging wrapper, and wrappers that load a scene either by replacing the current one or
 * additively and asynchronously.
 */
using UnityEngine;

public static class GameManager 
{
	#region Constant

	public const int iFPS = 60;

	public const float fFPS = (float)iFPS;

	public const int iMINUTES = 60;

	public const float fMINUTES = (float)iMINUTES;

	#endregion

	#region Utility
	public static void DebugLog(object message)
	{
		Debug.Log(message);
	}
	#endregion

	#region Unity Launguage

	public static void GameLoadLevel(string levelName)
	{
		Application.LoadLevel( levelName );
	}
	
	public static void GameLoadLevelAdditive(string levelName)
	{
		Debug.Log("LOAD: " + levelName);
		Application.LoadLevelAdditiveAsync( levelName );
	}

	#endregion	

	public static bool IsUnityPro()
	{
		return true;
	}
	
}
