/*
 * Runs a three-window tutorial page where Win1 and Win2 are alternatives shown one at a time and
 * Win3 stays on screen. ActiveFirstWindow shows the item, Win1 and Win3 but not Win2. ActionWin1
 * and ActionWin2 swap which of the first two is visible and show Win3's overlay, while ActionWin3
 * shows the overlays on Win1 and Win2 and animates Win3. Each restarts TouchWindow; ActionAct1 and
 * ActionAct2 play a panel step then a cursor step through mCoroutine.
 */
using UnityEngine;

public class TutorialVp6:TutorialVpBase
{
	GameObject mWin1Disable;
	GameObject mWin2Disable;
	GameObject mWin3Disable;

	UI2DSpriteAnimation	mWin1View;
	UI2DSpriteAnimation	mWin2View;
	UI2DSpriteAnimation	mWin3View;
	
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
		
		tf = transform.FindChild("Win3/Disable");
		if (tf)
		{
			mWin3Disable = tf.gameObject;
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
		
		tf = transform.FindChild("Win3/View");
		if (tf)
		{
			mWin3View = tf.GetComponent<UI2DSpriteAnimation>();
		}
	}

	/// <summary>
	/// Replaces the base opening: sets mWait to true and activates the item, Win1 and Win3, but
	/// does not activate Win2.
	/// </summary>
	protected override void ActiveFirstWindow()
	{
		mWait = true;
		
		if (mItem)
		{
			mItem.gameObject.SetActive(true);
		}

		if (mWin1)
		{
			mWin1.gameObject.SetActive(true);
		}

		if (mWin3)
		{
			mWin3.gameObject.SetActive(true);
		}
	}

	protected override void	ActionWin1()
	{
		//  Win1をアクティブ
		if (mWin1)
		{
			mWin1.gameObject.SetActive(true);
			mWin1Disable.SetActive(false);
			mWin1View.enabled = true;
		}

		if (mWin2)
		{
			// Win1 and Win2 replace each other wholesale by activating their GameObjects, rather
			// than by overlay as Win3 does.
			mWin2.gameObject.SetActive(false);
		}

		if (mWin3Disable)
		{
			mWin3Disable.SetActive(true);
			mWin3View.enabled = false;
		}

		StopCoroutine("TouchWindow");
		// Stopping by name first keeps one TouchWindow run; Win1 and Win2 pass 3.0, Win3 passes
		// 2.0.
		StartCoroutine("TouchWindow", 3.0f);
	}
	
	protected override void	ActionWin2()
	{
		//  Win2をアクティブ
		if (mWin1)
		{
			mWin1.gameObject.SetActive(false);
		}

		if (mWin2)
		{
			mWin2.gameObject.SetActive(true);
			mWin2Disable.SetActive(false);
			mWin2View.enabled = true;
		}

		if (mWin3Disable)
		{
			mWin3Disable.SetActive(true);
			mWin3View.enabled = false;
		}

		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 3.0f);
	}
	
	protected override void	ActionWin3()
	{
		//  Win3をアクティブ
		if (mWin1)
		{
			mWin1Disable.SetActive(true);
			mWin1View.enabled = false;
		}
		
		if (mWin2)
		{
			mWin2Disable.SetActive(true);
			mWin2View.enabled = false;
		}
		
		if (mWin3Disable)
		{
			mWin3Disable.SetActive(false);
			mWin3View.enabled = true;
		}

		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 2.0f);
	}

	protected override void	ActionAct1()
	{
		mCoroutine = PanelAnimation(new Vector2(-376, 146), new Vector3(1.1f, 1.1f, 1.1f));
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct2()
	{
		// Stops the panel coroutine ActionAct1 stored before mCoroutine is replaced.
		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-376, 234),
			new Vector2(-376,  68),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);
	}
	
	public override void	SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage(language);

		UILabel labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		UILabel labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();

		// [ffCE00] and [-] are NGUI colour markup: the text between them is drawn in that colour.
		// Other languages leave the titles unchanged.
		switch(language)
		{
		case BaseInfoData.Language.Japanese:
			labelWin1.text = "[ffCE00]≪RIGHT(右)≫[-]の場合";
			labelWin2.text = "[ffCE00]≪Left(左)≫[-]の場合";
			break;
		case BaseInfoData.Language.English:
			labelWin1.text = "In the case of [ffCE00]≪RIGHT≫[-]";
			labelWin2.text = "In the case of [ffCE00]≪LEFT≫[-]";
			break;
		}
	}
}
