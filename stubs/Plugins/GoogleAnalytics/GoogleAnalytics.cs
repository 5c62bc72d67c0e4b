// Stand-in for the Google Analytics plug-in component; screen names are recorded, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	// Every screen name passed to LogScreen, in call order.
	public static List<string> Logged = new List<string>();

	// The first one placed in a scene becomes the instance and survives scene loads, because the
	// tutorial manager (also kept across loads) logs through it without a null check.
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen(string title)
	{
		Logged.Add(title);
	}
}
