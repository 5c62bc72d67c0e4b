/*
 * Sends one screen-view event to Google Analytics per component: on the first Update a flag is
 * set, then the scene type chosen in the inspector is mapped to a name string and passed to the
 * shared GoogleAnalytics instance.
 */
using UnityEngine;

// Require Plugin: http://developer.android.com/google/play-services/setup.html#Setup

public class GoogleAnalyticsManager : MonoBehaviour 
{
	public enum GoogleAnalyticsType
	{
		None = 0,
		SceneHangar,
		SceneFactory,
		SceneShop,
		SceneBattle,
		SceneVisualProgram,
		
		Num,
	};

	public GoogleAnalyticsType mGoogleAnalyticsType;

	private bool logged = false;

	/// <summary>
	/// Indexed by the enum value, so entries must stay in enum order; Num has no entry.
	/// </summary>
	string[] mGoogleAnalyticsLog = {
		"None",
		"SceneHangar",
		"SceneFactory",
		"SceneShop",
		"SceneBattle",
		"SceneVisualProgram",		
	};

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( !logged )
		{
			// Set before logging so that a failed check is not retried on later frames.
			logged = true;
			LogScreen();
		}
	}


	void LogScreen()
	{
		if (mGoogleAnalyticsLog == null)
		{
			Debug.Log("Err GoogleAnalytics: null");
			return;
		}
		
		if ((int)mGoogleAnalyticsType >= mGoogleAnalyticsLog.Length)
		{
			Debug.Log("Err GoogleAnalytics: Length");
			return;
		}
		
		if (mGoogleAnalyticsType == GoogleAnalyticsType.None)
		{
			Debug.Log("Err GoogleAnalytics: None");
			return;
		}
		
		if( GoogleAnalytics.instance == null )
		{
			Debug.Log("Err GoogleAnalytics: instance null");
			return;
		}
		
		string szLog = mGoogleAnalyticsLog[(int)mGoogleAnalyticsType];
		Debug.Log("GoogleAnalytics: " + szLog);
		GoogleAnalytics.instance.LogScreen( szLog ); 
	}

}
