/*
 * Runs a two-branch tutorial page: Start caches each window's Disable overlay and View animation,
 * and ActionWin1 or ActionWin2 makes its window live, shows the other window's overlay, moves the
 * cursor along a new path and restarts TouchWindow. ActionAct1 starts the first cursor-and-panel
 * coroutine, which the Win actions stop through mCoroutine before replacing it. SetLanguage sets
 * both titles and places the Yes and No markers per language.
 */
using UnityEngine;

public class TutorialVp4:TutorialVpBase
{
	GameObject mWin1Disable;
	GameObject mWin2Disable;
	
	UI2DSpriteAnimation	mWin1View;
	UI2DSpriteAnimation	mWin2View;

	public override void	Init(int index, TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		base.Init(index, tutorial, language);

		StartCoroutine("FrameAnimation");
	}

	public override void	Start()
	{
		base.Start();

		mWait = false;
		
		var tf = transform.FindChild("Win1/Disable");
		if (tf)
		{
			mWin1Disable = tf.gameObject;
		}
		
		tf = transform.FindChild("Win2/Disable");
		if (tf)
		{
			mWin2Disable = tf.gameObject;
		}
		
		tf = transform.FindChild("Win1/View");
		if (tf)
		{
			mWin1View = tf.GetComponent<UI2DSpriteAnimation>();
		}
		
		tf = transform.FindChild("Win2/View");
		if (tf)
		{
			mWin2View = tf.GetComponent<UI2DSpriteAnimation>();
		}
	}
	
	protected override void	ActionWin1()
	{
		//  Win1をアクティブ
		if (mWin1Disable)
		{
			mWin1Disable.SetActive(false);
			mWin1View.enabled = true;
		}
		
		if (mWin2Disable)
		{
			mWin2Disable.SetActive(true);
			mWin2View.enabled = false;
		}

		// Stops whatever ActionAct1 or the other Win action left in mCoroutine, so only one cursor
		// path plays at a time.
		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-376, 146),
			new Vector2(-376,  64),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);

		// Stopped by name before restarting so a repeated press does not leave two TouchWindow
		// runs; this branch passes 2.0, ActionWin2 passes 2.5.
		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 2.0f);
	}
	
	protected override void	ActionWin2()
	{
		//  Win2をアクティブ
		if (mWin1Disable)
		{
			mWin1Disable.SetActive(true);
			mWin1View.enabled = false;
		}
		
		if (mWin2Disable)
		{
			mWin2Disable.SetActive(false);
			mWin2View.enabled = true;
		}
		
		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-376, 146),
			new Vector2(-268, 146),
			new Vector2(-268,  64),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);

		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 2.5f);
	}
	
	protected override void	ActionAct1()
	{
		Vector2[]	path = new Vector2[] {
			new Vector2(-376, 234),
			new Vector2(-376, 171),
		};
		mCoroutine = CursorPanelWaitAnimation(path, 2.0f, new Vector2(-376, 146), new Vector3(1.1f, 1.1f, 1.1f));
		StartCoroutine(mCoroutine);
	}
	
	public override void	SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage(language);
		
		UILabel labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		UILabel labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();
		
		Transform yes = transform.FindChild("Win1/Title/Yes");
		Transform no = transform.FindChild("Win2/Title/No");
		
		Vector3 pos;
		switch(language)
		{
		case BaseInfoData.Language.Japanese:
			// Each Japanese title ends with two U+3000 ideographic spaces before へ, a blank
			// stretch inside the text.
			labelWin1.text = "敵がいた場合は" + "\u3000\u3000へ";
			labelWin2.text = "敵がいない場合は" + "\u3000\u3000へ";
							
			// Only x and y are overwritten; z keeps the marker's existing value. Languages outside
			// the switch leave markers and titles as they were.
			pos = yes.localPosition;
			pos.x = 50;
			pos.y = 0;
			yes.localPosition = pos;
			
			pos = no.localPosition;
			pos.x = 70;
			pos.y = 0;
			no.localPosition = pos;
			break;
		case BaseInfoData.Language.English:
			labelWin1.text = "If the enemy exists, it proceeds to";
			labelWin2.text = "If the enemy does not exist, it proceeds to";
			
			pos = yes.localPosition;
			pos.x = 262;
			pos.y = 0;
			yes.localPosition = pos;
			
			pos = no.localPosition;
			pos.x = 270;
			pos.y = 0;
			no.localPosition = pos;
			break;
		}
	}
}
