/*
 * Shows a tutorial's text page by page in a window that scales open through a TweenScale on the
 * "Item" child. Init positions and sizes the window and loads the text, splitting it on '@'. Start
 * sets a wait flag, and Update polls the tween until it stops before pulsing a "Touch" hint. Each
 * ColExit click advances past marker entries to the next page. After the last page the tween plays
 * in reverse, and once it stops the object asks to be destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HowtoText : TutorialBase {
	
	/// <summary>
	/// Entries from the '@'-split text, including marker words that SetItemText skips; mTextIndex
	/// points at the entry shown.
	/// </summary>
	private string[] mText = null;
	private int mTextIndex;
	private TweenScale mItem = null;
	/// <summary>
	/// Both flags are polled every frame by UpdateCheckTween: mWait until the opening tween ends,
	/// mExit until the closing tween ends.
	/// </summary>
	private bool mWait = false;
	private bool mExit = false;
	private GameObject mColWait = null;
	private GameObject mColExit = null;

	public HowtoText()
	{
	}
	
	public void Init(TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		mTutorial = tutorial;

		GameObject WindowText = transform.FindChild("Item/Text").gameObject;	/* テキスト */
		GameObject BackWindow = transform.FindChild("Item/Window").gameObject;	/* 背景ウィンドウ */
		GameObject BackTouch = transform.FindChild("Item/Touch").gameObject;	/* TOUCHテキスト */

		transform.localPosition = new Vector3(tutorial.mPosx, tutorial.mPosy);

		switch(language)
		{
			case BaseInfoData.Language.Japanese:
				// For example "A@Page@B" becomes three entries, "A", "Page" and "B", and only "A"
				// and "B" are ever shown.
				SetText(tutorial.mTextJp.Split('@'));
				break;
			case BaseInfoData.Language.English:
				SetText(tutorial.mTextEn.Split('@'));
				break;
		}
		SetItemText();
		

		int windowWidth = 768;
		int windowHeight = 500;
		int windowMargin = 30;
		// Text area is 668 by 440, from 768 minus 100 and 500 minus 2 times 30.
		WindowText.GetComponent<UIWidget>().width = windowWidth - 100;
		WindowText.GetComponent<UIWidget>().height = windowHeight - windowMargin*2;
		// Shifting it left by half its width, -334, lines its left edge up with the window centre.
		WindowText.transform.localPosition = new Vector3(-WindowText.GetComponent<UIWidget>().width/2, 0);
		
		BackWindow.GetComponent<UIWidget>().width = windowWidth;
		BackWindow.GetComponent<UIWidget>().height = windowHeight;
		// Places the Touch label at (324, -220), inside the bottom-right corner by the margin.
		BackTouch.transform.localPosition = new Vector3(windowWidth/2 - windowMargin*2, -windowHeight/2 + windowMargin);
	}
	
	// Use this for initialization
	void Start () {
		// SEの再生
		SoundManager.Instance.PlaySE(SoundManager.SeIndex.Tutorial, false);

		mWait = true;

		GameObject BackTouch = transform.FindChild("Item/Touch").gameObject;	/* TOUCHテキスト */
		BackTouch.SetActive(false);

		Transform child = transform.FindChild("Item");
		if(child) {
			mItem = child.GetComponent<TweenScale>();
		}

		child = transform.FindChild("ColWait");
		if(child) {
			mColWait = child.gameObject;
		}
		child = transform.FindChild("ColExit");
		if(child) {
			mColExit = child.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCheckTween();
	}

	//---------------------------------------
	// 関数

	IEnumerator TouchWindow()
	{
		// ColWait is hidden once the window is open and shown again at exit; OnClick does nothing
		// for it.
		transform.FindChild("ColWait").gameObject.SetActive(false);

		GameObject WindowTouch = transform.FindChild("Item/Touch").gameObject;	/* TOUCHテキスト */
		WindowTouch.SetActive(true);
		WindowTouch.GetComponent<UILabel>().text = "Touch";	/* テキスト */
		// Scale grows by 0.0025 a frame from 1.0 until it passes 1.2, then snaps back, a pulse of
		// about 80 frames that repeats for as long as the coroutine runs.
		float fNowScale = 1;
		while (true) {
			WindowTouch.transform.localScale = new Vector3(fNowScale, fNowScale, fNowScale);
			fNowScale += 0.0025f;
			if(fNowScale > 1.0f + 0.2f){
				fNowScale = 1.0f;
			}
			yield return null;
		}
	}

	void UpdateCheckTween()
	{
		if(mWait){
			// A TweenScale disables itself when it finishes, so enabled going false marks the end
			// of the animation.
			if(!mItem.enabled){
				// ウィンドウの展開が終了した場合
				mWait = false;
				StartCoroutine("TouchWindow");
			}
		}
		if(mExit){
			if(!mItem.enabled){
				// xボタン押してウィンドウの後退が終了した場合
				ReqestDestory();
			}
		}
	}
	
	/// <summary>
	/// マウスのクリックを受け取りたいボタンアイテムに設定して置く
	/// </summary>
	public void OnClick()
	{
		UIButton button = UIButton.current;
		switch(button.name)
		{
		case "ColWait":
			break;
		case "ColExit":
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false); // SEの再生
			mTextIndex++;
			if(mTextIndex >= mText.Length){
				// 終了
				mColWait.SetActive(true);
				mColExit.SetActive(false);
				if(mItem) {
					mItem.PlayReverse();
				}
				mExit = true;
			}else{
				SetItemText();
			}
			break;
		}
	}
	
	protected void SetText(string[] text)
	{
		mText = text;
		mTextIndex = 0;
	}

	public void SetItemText()
	{
		bool pageFound = false;
		// For example ["A","Page","Next","B"] with index 1 skips to index 3 and shows "B"; if only
		// markers remain, the index stops at the array length.
		while(pageFound == false) {
			if(mTextIndex >= mText.Length){
				break;
			}
			// Only exact, case-sensitive matches count as markers.
			switch(mText[mTextIndex]){
			case "Page":
			case "Next":
			case "Win":
			case "Win0":
			case "Win1":
			case "Win2":
			case "Win3":
			case "Act":
			case "Act0":
			case "Act1":
			case "Act2":
			case "Act3":
			case "Act4":
				mTextIndex++;
				break;
			default:
				pageFound = true;
				break;
			}
		}
		GameObject ItemText = transform.FindChild("Item/Text").gameObject;
		ItemText.GetComponent<UILabel>().text = GetPageText(mText, mTextIndex);
	}
}
