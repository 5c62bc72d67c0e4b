/*
 * Tutorial bubble that highlights one of two windows, Win1 or Win2, when the base class meets
 * those tokens, dimming the other window and restarting the Touch prompt after 3.5 or 5.5 seconds.
 * ActionAct1 starts a cursor-then-panel animation and stores it in mCoroutine. ActionAct2 stops
 * that animation and shows the pulsing panel lower down, so the Act1 token is expected before
 * Act2.
 */
using UnityEngine;

///
/// チュートリアルの操作方法の1つが表示されているウィンドウ
///
public class TutorialVp9 : TutorialVpBase
{
	private GameObject mWin1Disable;
	private GameObject mWin2Disable;

	private UI2DSpriteAnimation mWin1View;
	private UI2DSpriteAnimation mWin2View;

	public override void Init(int index, TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		base.Init (index,tutorial,language);

		StartCoroutine("FrameAnimation");
	}

	override public void Start()
	{
		base.Start ();
		// The Touch prompt only starts from ActionWin1 and ActionWin2, which clear the wait flag
		// that ActiveFirstWindow sets after this.
		mWait = false;

		Transform child;
		child = transform.FindChild("Win1/Disable");
		if(child){
			mWin1Disable = child.gameObject;
		}
		child = transform.FindChild("Win2/Disable");
		if(child){
			mWin2Disable = child.gameObject;
		}

		child = transform.FindChild("Win1/View");
		if(child){
			mWin1View = child.GetComponent<UI2DSpriteAnimation>();
		}
		child = transform.FindChild("Win2/View");
		if(child){
			mWin2View = child.GetComponent<UI2DSpriteAnimation>();
		}
	}

	override protected void ActionWin1()
	{
		// Highlighting swaps which Disable overlay is shown and which View animates. A View is
		// touched only when its Disable child was found.
		if(mWin1Disable){
			mWin1Disable.SetActive(false);
			mWin1View.enabled = true;
		}
		if(mWin2Disable){
			mWin2Disable.SetActive(true);
			mWin2View.enabled = false;
		}
		mWait = false;
		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 3.5f);
	}
	override protected void ActionWin2()
	{
		if(mWin1Disable){
			mWin1Disable.SetActive(true);
			mWin1View.enabled = false;
		}
		if(mWin2Disable){
			mWin2Disable.SetActive(false);
			mWin2View.enabled = true;
		}
		mWait = false;
		StopCoroutine("TouchWindow");
		StartCoroutine("TouchWindow", 5.5f);
	}
	override protected void ActionAct1()
	{
		Vector2[] pos = new Vector2[]{
				new Vector2(-376.0f, 234f),
				new Vector2(-376.0f, 171f),
		};
		// The cursor moves along a two-point path, then the panel pulses at y 146. The animation
		// is kept in mCoroutine so ActionAct2 can stop it.
		mCoroutine = CursorPanelWaitAnimation(pos, 2.0f, new Vector2(-376.0f,146.0f), new Vector3(1.1f,1.1f,1.1f));
		StartCoroutine(mCoroutine);
	}
	override protected void ActionAct2()
	{
		// Stops the animation that ActionAct1 stored before starting the new one, so only one loop
		// drives the panel, which then pulses at y 66.
		StopCoroutine(mCoroutine);
		mCoroutine = PanelAnimation(new Vector2(-376.0f,66.0f), new Vector3(1.1f,1.1f,1.1f));
		StartCoroutine(mCoroutine);
	}

	public override void SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage (language);
		
		UILabel labelWin1;
		UILabel labelWin2;
		labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();
		
		// Languages other than these two leave the titles as they are.
		switch(language){
		case BaseInfoData.Language.Japanese:
			labelWin1.text = "敵に対して攻撃する";
			labelWin2.text = "DAMが100になった場合";
			break;
		case BaseInfoData.Language.English:
			labelWin1.text = "Attack the enemy";
			labelWin2.text = "If the DAM becomes 100%";
			break;
		}
	}
}
