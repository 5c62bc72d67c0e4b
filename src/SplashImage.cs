/*
 * Plays the splash animation here and on any child animators, then moves to the RcHangarNgui scene
 * when SplashEnd is called. On Unity Pro the scene loads in the background with activation held
 * back until SplashEnd releases it; otherwise SplashEnd saves and loads the scene directly.
 */
using UnityEngine;
using System.Collections;

public class SplashImage : MonoBehaviour 
{
	private	AsyncOperation async = null;	// ローディング処理
	public GameObject[] mChildAnim;
	int loadStep = 0;

	void Awake()
	{
		GetComponent<Animator>().Play("SplashAnimation");

		if(mChildAnim!=null){
			for (int i = 0; i < mChildAnim.Length; i++)
			{
				mChildAnim[i].GetComponent<Animator>().Play("SplashAnimation");
			}
		}
	}

	IEnumerator Start()
	{
		KakinFullOpen();
		
		loadStep = 0;
		if(GameManager.IsUnityPro()){
			async = Application.LoadLevelAsync("RcHangarNgui");
			async.allowSceneActivation = false;
		}
		if(async!=null){
			// With activation held back, isDone stays false until SplashEnd sets
			// allowSceneActivation, so this loop waits one frame at a time.
			while(async.isDone == false)
			{
				yield return new WaitForSeconds (0);
			}
		}
		yield return async;
	}

	void Update()
	{
		
		switch(loadStep)
		{
			case 0:
				loadStep = 1;
				break;
			case 1:
				break;
			
			default:
			break;
		}
	}

	void KakinFullOpen()
	{
	}

	public void SeSplashImage()
	{
		SoundManager.Instance.PlaySE(	SoundManager.SeIndex.Splash );
	}

	public void SplashEnd()
	{
		if(GameManager.IsUnityPro()){
			if(async.isDone==false){
				async.allowSceneActivation=true;
			}
		}else{
			SaveManager.Instance.Save();

			GameManager.GameLoadLevel("RcHangarNgui");
		}
	}

	
}
