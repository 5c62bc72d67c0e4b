/*
 * Tutorial bubble with two side windows, Win1 and Win2, each holding a Disable overlay and an
 * animated View. Text tokens handled by the base class call ActionWin1 or ActionWin2, which
 * highlight one window, dim the other and restart the Touch prompt after a delay. ActionAct1 runs
 * the cursor-then-panel animation. SetLanguage writes both window titles and moves the Yes and No
 * children so they follow the text.
 */
using UnityEngine;

///
/// デモ、操作方法の1つが表示されているウィンドウ
///
public class TutorialVp8 : TutorialVpBase
{
	private GameObject mWin1Disable;
	private GameObject mWin2Disable;

	private UI2DSpriteAnimation mWin1View;
	private UI2DSpriteAnimation mWin2View;

	public override void Init(int index, TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		base.Init (index,tutorial,language);

		// FrameAnimation ends by calling ActiveFirstWindow and SetItemText, and that is what first
		// triggers the window and act hooks below.
		StartCoroutine("FrameAnimation");
	}

	override public void Start()
	{
		base.Start ();
		// ActiveFirstWindow sets the wait flag again later; ActionWin1 and ActionWin2 clear it, as
		// they start their own Touch prompt.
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
		// A window's View is touched only when its Disable child was found, so both must exist
		// together. Stopping by name ends any earlier Touch prompt, so only one prompt pulses at a
		// time.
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
		StartCoroutine("TouchWindow", 1.5f);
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
		StartCoroutine("TouchWindow", 2.0f);
	}
	override protected void ActionAct1()
	{
		Vector2[] pos = new Vector2[]{
				new Vector2(-376.0f, 234f),
				new Vector2(-376.0f, 171f),
		};
		// The cursor glides from y 234 to y 171. Once that move ends, the Command panel appears at
		// (-376, 146), scaled 1.1, and pulses until it is stopped.
		mCoroutine = CursorPanelWaitAnimation(pos, 2.0f, new Vector2(-376.0f,146.0f), new Vector3(1.1f,1.1f,1.1f));
		StartCoroutine(mCoroutine);
	}

	public override void SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage (language);

		UILabel labelWin1;
		UILabel labelWin2;
		Transform yes;
		Transform no;
		labelWin1 = transform.FindChild("Win1/Title/Text").GetComponent<UILabel>();
		labelWin2 = transform.FindChild("Win2/Title/Text").GetComponent<UILabel>();
		yes = transform.FindChild("Win1/Title/Yes");
		no = transform.FindChild("Win2/Title/No");
		
		// Other languages leave the titles and children unchanged. The English titles are longer,
		// so Yes and No sit further right, at x 262 and 270 instead of 50 and 70.
		switch(language){
		case BaseInfoData.Language.Japanese:
			labelWin1.text = "敵がいた場合は　　へ";
			labelWin2.text = "敵がいない場合は　　へ";
			Vector3 pos = yes.localPosition;
			pos.x = 50f;
			pos.y = 0f;
			yes.localPosition = pos;
			pos = no.localPosition;
			pos.x = 70f;
			pos.y = 0f;
			no.localPosition = pos;
			break;

		case BaseInfoData.Language.English:
			labelWin1.text = "If the enemy exists, it proceeds to";
			labelWin2.text = "If the enemy does not exist, it proceeds to";
			pos = yes.localPosition;
			pos.x = 262f;
			pos.y = 0f;
			yes.localPosition = pos;
			pos = no.localPosition;
			pos.x = 270f;
			pos.y = 0f;
			no.localPosition = pos;
			break;
		}
	}
}
