/*
 * Drives a two-window tutorial page: Start caches each window's Disable overlay and View
 * animation, and ActionWin1 and ActionWin2 mirror each other, clearing the chosen window's overlay
 * and animating it while showing the other's overlay and stopping its animation. ActionAct1 keeps
 * its cursor coroutine in mCoroutine so ActionAct2 can stop it before the panel step. SetLanguage
 * fills both window titles.
 */
using UnityEngine;

public class TutorialVp10:TutorialVpBase
{
	GameObject mWin1Disable;
	GameObject mWin2Disable;

	UI2DSpriteAnimation	mWin1View;
	UI2DSpriteAnimation	mWin2View;


	public override void	Init(int index ,TutorialData.Tutorial tutorial ,BaseInfoData.Language language)
	{
		base.Init(index, tutorial, language);

		// The frame intro starts here; Start runs after Init, so the window lookups below are not
		// ready yet when this begins.
		StartCoroutine("FrameAnimation");
	}

	public override void	Start()
	{
		base.Start();

		// Set after base.Start(), so this value is the one left in place whatever the base call
		// assigns.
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

		// Stopping by name first keeps a single TouchWindow run; switching windows restarts it
		// with a 1.5 argument instead of stacking runs.
		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 1.5f);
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

		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 1.5f);
	}
	
	protected override void	ActionAct1()
	{
		Vector2[]	path = new Vector2[] {
			new Vector2(-376, 234),
			new Vector2(-268, 234),
			new Vector2(-268, 171),
		};
		mCoroutine = CursorPanelWaitAnimation(path, 2.0f, new Vector2(-268, 148), new Vector3(1.1f, 1.1f, 1.1f));
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct2()
	{
		// Ends the ActionAct1 cursor coroutine before mCoroutine is overwritten; once the
		// reference is replaced it could no longer be stopped through it.
		StopCoroutine(mCoroutine);
		mCoroutine = PanelAnimation(new Vector2(-268, 64), new Vector3(1.1f, 1.1f, 1.1f));
		StartCoroutine(mCoroutine);
	}

	public override void	SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage(language);

		UILabel labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		UILabel labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();

		// Languages other than Japanese and English fall through the switch and leave both titles
		// unchanged.
		switch(language)
		{
		case BaseInfoData.Language.Japanese:
			labelWin1.text = "ロボットを移動させる";
			labelWin2.text = "敵との距離を詰める";
			break;
		case BaseInfoData.Language.English:
			labelWin1.text = "Move the robot";
			labelWin2.text = "The distance with the enemy is shortened.";
			break;
		}
	}
}
