/*
 * Shows a tutorial text window sized and filled from tutorial data, then waits for the opening
 * scale tween on Item to stop before showing a pulsing Touch label. Pressing ColExit plays that
 * tween in reverse, and once it stops the popup saves its step and destroys itself through
 * ReqestDestory. Update drives both waits by polling whether the TweenScale is still enabled.
 * While ColWait is active it takes presses and does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
	
public class TutorialText : TutorialBase
{
	private TweenScale	mItem = null;
	private	bool		mWait = false;
	private	bool		mExit = false;

	//===========================================================================
	// Init
	//===========================================================================
	public void	Init(
		int								index,
		TutorialData.Tutorial			tutorial,
		BaseInfoData.Language			language
		)
	{
		// SetLanguage below reads mTutorial, so mTutorial has to be assigned before that call.
		mTutorial = tutorial;
		GameObject textObj				= transform.FindChild("Item/Text").gameObject;
		GameObject windowObj			= transform.FindChild("Item/Window").gameObject;
		GameObject titleObj				= transform.FindChild("Item/Title").gameObject;
		GameObject touchObj				= transform.FindChild("Item/Touch").gameObject;

		mIndex						= index;
		transform.localPosition = new Vector3( tutorial.mPosx , tutorial.mPosy );

		SetLanguage(language);

		// The text area is the window minus 100 wide and 60 high. For a 600x300 window, the text
		// is 500x240 at x=-250, the title sits at (-285,135) and the touch label at (240,-120).
		textObj.GetComponent<UIWidget>().width	= tutorial.mWinSizex - 100;
		textObj.GetComponent<UIWidget>().height	= tutorial.mWinSizey -  60;
		textObj.transform.localPosition = new Vector3( -textObj.GetComponent<UIWidget>().width/2 , 0 );
		windowObj.GetComponent<UIWidget>().width	= tutorial.mWinSizex;
		windowObj.GetComponent<UIWidget>().height	= tutorial.mWinSizey;
		titleObj.transform.localPosition = new Vector3( -tutorial.mWinSizex/2 + 15 , tutorial.mWinSizey/2 - 15 );
		touchObj.transform.localPosition = new Vector3(  tutorial.mWinSizex/2 - 60 , -tutorial.mWinSizey/2 + 30 );
	}
	//===========================================================================
	// SetLanguage
	//===========================================================================
	public override void SetLanguage( BaseInfoData.Language language)
	{
		GameObject textObj				= transform.FindChild("Item/Text").gameObject;

		switch(language){
		// Any other language leaves the label's text unchanged.
		case BaseInfoData.Language.Japanese:		textObj.GetComponent<UILabel>().text	= mTutorial.mTextJp;		break;
		case BaseInfoData.Language.English:			textObj.GetComponent<UILabel>().text	= mTutorial.mTextEn;		break;
		}
	}
	//===========================================================================
	// Start
	//===========================================================================
	private	void Start()
	{
		SoundManager.Instance.PlaySE( SoundManager.SeIndex.Tutorial );
		// Makes UpdateCheckTween wait for the opening tween before starting TouchWindow.
		mWait = true;
		mItem = transform.FindChild("Item").GetComponent<TweenScale>();
		GameObject touch = transform.FindChild("Item/Touch").gameObject;
		touch.SetActive(false);
	}
	//===========================================================================
	// Update
	//===========================================================================
	private	void Update()
	{
		UpdateCheckTween();
	}
	//===========================================================================
	// TouchWindow
	//===========================================================================
	private IEnumerator TouchWindow(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		transform.FindChild("ColWait").gameObject.SetActive(false);
		
		GameObject touch = transform.FindChild("Item/Touch").gameObject;
		touch.SetActive(true);
		touch.GetComponent<UILabel>().text = "Touch";
		
		float scale = 1.0f;
		
		// Runs until the object is destroyed. The scale grows by 0.0025 per frame from 1.0 and
		// drops back once it passes 1.2, a cycle of roughly 80 frames.
		while(true){
			touch.transform.localScale = new Vector3( scale , scale , scale );
			scale += 0.0025f;
			if(scale > 1.2f)
				scale = 1.0f;
			yield return null;
		}
		
	}
	//===========================================================================
	// UpdateCheckTween
	//===========================================================================
	private void UpdateCheckTween()
	{
		if(mWait){
			// mWait is cleared here, so the coroutine starts only once.
			if(!mItem.enabled){
				mWait = false;
				StartCoroutine("TouchWindow",0.25f);
			}
		}

		if(mExit){
			if(!mItem.enabled){
				ReqestDestory();
			}
		}
	}
	//===========================================================================
	// OnClick
	//===========================================================================
	public void OnClick()
	{
		// UIButton.current is the button NGUI is reporting this click for, and the switch tells
		// the two colliders apart by name.
		UIButton button = UIButton.current;
		switch(button.name)
		{
		case "ColWait":								break;
		case "ColExit":
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			// Turning ColWait back on and hiding ColExit stops further exit presses from
			// restarting the reverse tween.
			transform.FindChild("ColWait").gameObject.SetActive(true);
			transform.FindChild("ColExit").gameObject.SetActive(false);
			mItem.PlayReverse();
			mExit = true;
			break;
		}
	}
	
}
