/*
 * Runs a two-window tutorial page with its own intro: FrameAnimation blinks Frame1 and Frame2,
 * fades in the guide frame and view, then calls ActiveFirstWindow and SetItemText. ActionWin
 * clears both windows' overlays and animates Win1, ActionAct1 starts an endless pulsing of the two
 * command panels, and SetLanguage sets both window titles.
 */
using System.Collections;
using UnityEngine;

public class TutorialVp7:TutorialVpBase
{
	GameObject mWin1Disable;
	GameObject mWin2Disable;
	
	UI2DSpriteAnimation	mWin1View;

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
	}

	/// <summary>
	/// Started by name from Init; every Guide child named here must exist, since each GetComponent
	/// runs on the FindChild result without a check.
	/// </summary>
	public override IEnumerator	FrameAnimation()
	{
		UISprite		frame = transform.FindChild("Guide/Frame").GetComponent<UISprite>();
		UI2DSprite		view = transform.FindChild("Guide/View").GetComponent<UI2DSprite>();
		
		UISprite		frame1 = transform.FindChild("Guide/Frame1").GetComponent<UISprite>();
		UISprite		frame2 = transform.FindChild("Guide/Frame2").GetComponent<UISprite>();

		Transform		guide = transform.FindChild("Guide");
		
		LoopValue		alpha = new LoopValue(0.0f, 0.08f, 0.0f, 1.0f, 1.0f);
		
		// Both frames start hidden for the one-second wait before blinking.
		frame1.alpha = 0.0f;
		frame2.alpha = 0.0f;
		
		yield return new WaitForSeconds(1.0f);
		
		//  コマンド欄を点滅
		for (int alphaCount = 0; alphaCount < 3;)
		{
			float	alphaVal = alpha.Update();
			
			frame1.alpha = alphaVal;
			frame2.alpha = alphaVal;
			
			// Counts every frame whose value is at or below 0, so the loop leaves on the third
			// such frame; consecutive frames resting at 0 each count.
			if (alphaVal <= 0.0f)
			{
				alphaCount++;
			}
			
			yield return null;
		}
		
		// Reinitialises alpha with the same arguments used at construction before the second loop.
		alpha.Init(0.0f, 0.08f, 0.0f, 1.0f, 1.0f);
		
		frame.alpha = 0.0f;
		view.alpha = 0.0f;
		
		guide.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		
		for (int alphaCount = 0; alphaCount < 1; )
		{
			float	alphaVal = alpha.Update();
			
			frame.alpha = alphaVal;
			view.alpha = alphaVal;
			
			// The loop exits only once Update returns 1 or more; if it never does,
			// ActiveFirstWindow and SetItemText are never reached.
			if (alphaVal >= 1.0f)
			{
				alphaCount++;
			}
			
			yield return null;
		}
		
		yield return null;

		ActiveFirstWindow();

		SetItemText();
	}

	IEnumerator	CursorAnimation1()
	{
		//  コマンドを少し表示して

		transform.FindChild("Command").gameObject.SetActive(true);
		UISprite	 panel1 = transform.FindChild("Command/Panel1").GetComponent<UISprite>();
		UISprite	 panel2 = transform.FindChild("Command/Panel2").GetComponent<UISprite>();
		UISprite cursor = transform.FindChild("Command/Cursor").GetComponent<UISprite>();
		cursor.gameObject.SetActive(false);
		panel1.gameObject.SetActive(true);
		panel2.gameObject.SetActive(true);

		LoopValue	alpha = new LoopValue(0.0f, 0.02f, 0.0f, 1.0f, 1.0f);

		// This loop never ends; it stops only when the object is disabled or destroyed.
		for (; ; )
		{
			float	alphaVal = alpha.Update();
			panel1.alpha = alphaVal;
			panel2.alpha = alphaVal;
			yield return null;
		}
	}

	protected override void	ActionWin()
	{
		//  Win1をアクティブ
		if (mWin1Disable)
		{
			mWin1Disable.SetActive(false);
			mWin1View.enabled = true;
		}

		// Win2 has no View cached, so only its overlay is cleared.
		if (mWin2Disable)
		{
			mWin2Disable.SetActive(false);
		}
	}

	protected override void	ActionAct1()
	{
		// Each call starts another copy, since nothing stops a previous CursorAnimation1; started
		// by name, it can be stopped with StopCoroutine("CursorAnimation1").
		StartCoroutine("CursorAnimation1");
	}
	
	public override void	SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage(language);

		UILabel labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		UILabel labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();

		switch(language)
		{
		case BaseInfoData.Language.Japanese:
			labelWin1.text = "飛んできた命令を受ける";
			labelWin2.text = "命令を別の場所に飛ばす";
			break;
		case BaseInfoData.Language.English:
			labelWin1.text = "Connector of start point";
			labelWin2.text = "Connector of end point";
			break;
		}
	}
}
