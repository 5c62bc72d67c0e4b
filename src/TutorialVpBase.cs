/*
 * Drives a tutorial speech bubble whose text is split on '@' into entries, some of which are
 * control tokens. Init places the bubble and loads its text, and Start caches the optional
 * children. A subclass starts FrameAnimation, which fades the guide frame in, slides it into place
 * and then calls ActiveFirstWindow and SetItemText. SetItemText runs the hook for each token until
 * it reaches a displayable entry, and each ColExit click moves past that entry. Update polls the
 * Item tween: once it has opened, the Touch prompt starts, and once the closing tween ends, the
 * bubble requests its destruction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// 
/// 「進んで下さい」の吹き出し用.
/// 
public class TutorialVpBase : TutorialBase
{
	/// <summary>
	/// Entries split from the tutorial text on '@'; mTextIndex points at the current one.
	/// </summary>
	private string[] mText;
	protected TweenScale mItem;
	protected TweenScale mWin1;
	protected TweenScale mWin2;
	protected TweenScale mWin3;

	/// <summary>
	/// mWait asks Update to start the Touch prompt once the Item tween has stopped. mExit asks it
	/// to request destruction once the closing tween has stopped.
	/// </summary>
	protected  bool mWait = false;
	protected bool mExit = false;
	
	private GameObject mColWait;
	private GameObject mColExit;
	
	protected GameObject mGuide;
	protected GameObject mCommand;

	private int mTextIndex;
	/// <summary>
	/// The running Command animation, kept so subclasses can stop it before starting another.
	/// </summary>
	protected IEnumerator mCoroutine;

	
	/// <summary>
	/// Ping-pong value clamped to [min, max] that reverses at each end. With start 0, speed 0.08
	/// and range 0 to 1, it reaches 1 after 13 steps (1.04 is clamped to 1), then falls back to 0
	/// in another 13.
	/// </summary>
	public class LoopValue
	{
		private float mVal;
		private float mSpeed;
		private float mValMin;
		private float mValMax;
		private float mDir;
		public LoopValue(float startVal,float speed,float min,float max,float dir = 1.0f)
		{
			Init(startVal,speed,min,max,dir);
		}
		public void Init(float startVal,float speed,float min,float max,float dir = 1.0f)
		{
			mVal = startVal;
			mSpeed = speed;
			mValMin = min;
			mValMax = max;
			mDir = dir;
		}
		public float Update()
		{
			mVal += mSpeed*mDir;
			if(mVal>=mValMax){
				mVal = mValMax;
				mDir*=-1.0f;
			}
			if(mVal<=mValMin){
				mVal = mValMin;
				mDir*=-1.0f;
			}
			return mVal;
		}
	}

	public virtual void Init(int index, TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		// mTutorial must be set before SetText, because SetLanguage reads it to split the text.
		mTutorial = tutorial;
		mIndex = index;
		transform.localPosition = new Vector3(tutorial.mPosx, tutorial.mPosy);
		SetText(language);

		GameObject window, touch;
		window = transform.FindChild("Item/Window").gameObject;
		touch = transform.FindChild("Item/Touch").gameObject;
		// Places Touch near the window's lower-right corner: a 400 by 200 window gives (140, -70).
		touch.transform.localPosition = new Vector3(window.GetComponent<UIWidget>().width/2-60, -window.GetComponent<UIWidget>().height/2+30);
		touch.SetActive(false);
	}

	virtual public void Start()
	{
		//SE
		SoundManager.Instance.PlaySE(SoundManager.SeIndex.Tutorial);

		Transform child;
		// Each child is optional, and a missing one leaves its field null. Later code checks for
		// null before use, except UpdateCheckTween, which reads mItem whenever mWait or mExit is
		// set, and TouchWindow, which uses mColWait.
		child = transform.FindChild("Item");
		if(child){
			mItem = child.GetComponent<TweenScale>();
		}

		child = transform.FindChild("Win1");
		if(child){
			mWin1 = child.GetComponent<TweenScale>();
		}
		child = transform.FindChild("Win2");
		if(child){
			mWin2 = child.GetComponent<TweenScale>();
		}
		child = transform.FindChild("Win3");
		if(child){
			mWin3 = child.GetComponent<TweenScale>();
		}
		child = transform.FindChild("ColWait");
		if(child){
			mColWait = child.gameObject;
		}
		child = transform.FindChild("ColExit");
		if(child){
			mColExit = child.gameObject;
		}

		child = transform.FindChild("Guide");
		if(child){
			mGuide = child.gameObject;
		}
		child = transform.FindChild("Command");
		if(child){
			mCommand = child.gameObject;
		}
	}
	void Update()
	{
		UpdateCheckTween();
	}
	private void UpdateCheckTween()
	{//Tween処理が終了しているか確認する
		if(mWait){
			// NGUI tweens disable themselves when they finish, so a disabled Item tween means the
			// opening or closing animation is done. Clearing mWait first makes the 0.25 s Touch
			// prompt start only once.
			if(!mItem.enabled){
				mWait = false;
				StartCoroutine("TouchWindow", 0.25f);//表示されるまでの待機時間
			}
		}
		if(mExit){
			if(! mItem.enabled){
				ReqestDestory();
			}
		}
	}

	///パネルの移動アニメーション
	public IEnumerator PanelAnimation(Vector2 pos, Vector3 scale)
	{
		
		this.transform.FindChild("Command").gameObject.SetActive(true);
		UISprite panel = this.transform.FindChild("Command/Panel").GetComponent<UISprite>();
		UISprite cursor = this.transform.FindChild("Command/Cursor").GetComponent<UISprite>();
		cursor.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		panel.transform.localPosition = pos;
		panel.transform.localScale = scale;
		// Never ends: alpha swings between 0 and 1 at 0.02 per frame, about 50 frames each way,
		// until the caller stops the coroutine.
		LoopValue alpha = new LoopValue(0.0f, 0.02f, 0.0f, 1.0f, 1.0f);
		while (true)
		{
			panel.alpha = alpha.Update();
			yield return null; 
		}
		
	} 
	///フレームのアニメーション
	public virtual IEnumerator FrameAnimation()
	{
		UISprite frame = this.transform.FindChild("Guide/Frame").GetComponent<UISprite>();
		Transform guide = this.transform.FindChild("Guide");
		GameObject view = this.transform.FindChild("Guide/View").gameObject;
		view.SetActive(false);
		LoopValue alpha = new LoopValue(0.0f, 0.08f, 0.0f, 1.0f, 1.0f);
		frame.alpha = 0f;
		
		yield return new WaitForSeconds(1.0f);
		int alphaCount=0;
		// alpha reaches exactly 1 only at each peak, where LoopValue clamps it, so this counts
		// three complete fade-ins and exits with the frame fully opaque.
		while(alphaCount<3)
		{
			frame.alpha = alpha.Update();
			if(frame.alpha>=1f){
				alphaCount++;
			}
			yield return null; 
		}
		view.SetActive(true);
		Vector3 tpos = new Vector3(-322.0f, 148.0f, 0.0f);
		Vector3 step = tpos-guide.transform.localPosition;
		int count = 10;
		// The guide moves in 10 equal steps and grows by 0.01 per step. Waits of 0.1/count seconds
		// grow from 0.01 s to 0.1 s, so the motion slows toward the end and takes about 0.29 s in
		// total.
		step/=count;
		float scale = 1.0f;
		float scaleTarget = 1.1f;
		float scaleSpeed = (scaleTarget-scale)/count;
		while(count>0)
		{
			guide.localPosition += step;

			scale+=scaleSpeed;
			guide.localScale = new Vector3(scale,scale,scale);
			yield return new WaitForSeconds(0.1f/count); 
			count--;
		}
		// Snaps to the exact target, removing the float error that built up over the steps.
		guide.localPosition = tpos;
		guide.localScale = new Vector3(scaleTarget,scaleTarget,scaleTarget);
		
		yield return null; 
		
		ActiveFirstWindow();
		SetItemText();
	} 

	public IEnumerator CursorPanelWaitAnimation(Vector2[] movePos, float moveSpeed, Vector2 pos, Vector3 scale)
	{
		
		this.transform.FindChild("Command").gameObject.SetActive(true);
		UISprite panel = this.transform.FindChild("Command/Panel").GetComponent<UISprite>();
		UISprite cursor = this.transform.FindChild("Command/Cursor").GetComponent<UISprite>();
		panel.gameObject.SetActive(false);
		cursor.gameObject.SetActive(true);
		
		//カーソルのアニメーション
		CursorAnim cursorAnim = new CursorAnim();
		int posIndex = 0;
		while(true){
			// The first pass only starts the segment from point 0 to point 1, so movePos needs at
			// least two points. A Vector2.zero entry acts as a separator: the cursor jumps
			// straight to the point after it and moves on from there, so each zero must be
			// followed by two more points.
			if(posIndex==0){
				cursorAnim.Init(movePos[posIndex],movePos[posIndex+1],moveSpeed);
				cursor.transform.localPosition = cursorAnim.MovePos();
				posIndex++;
			}else{
				cursorAnim.Move();
				cursor.transform.localPosition = cursorAnim.MovePos();
				
				//移動終了
				if(cursorAnim.IsMoveEnd()) {
					if(posIndex+1>=movePos.Length){
						break;
					}
					if(movePos[posIndex+1]==Vector2.zero){//一瞬止まる
						posIndex+=2;
						cursor.transform.localPosition = movePos[posIndex];
					}
					cursorAnim.Init(movePos[posIndex],movePos[posIndex+1],moveSpeed);
					posIndex++;
				}
			}

			yield return null;
		}
		// Reached only after the last segment ends; from here the panel pulses until the coroutine
		// is stopped.
		cursor.gameObject.SetActive(false);

		panel.gameObject.SetActive(true);
		panel.transform.localPosition = pos;
		panel.transform.localScale = scale;
		LoopValue alpha = new LoopValue(0.0f, 0.02f, 0.0f, 1.0f, 1.0f);
		while (true)
		{
			panel.alpha = alpha.Update();
			yield return null; 
		}
		
	}

	public IEnumerator CursorAnimation(Vector2[] pos, float moveSpeed, float loopWaitTime)
	{
		this.transform.FindChild("Command").gameObject.SetActive(true);
		UISprite panel = this.transform.FindChild("Command/Panel").GetComponent<UISprite>();
		UISprite cursor = this.transform.FindChild("Command/Cursor").GetComponent<UISprite>();
		CursorAnim cursorAnim = new CursorAnim();
		
		panel.gameObject.SetActive(false);
		cursor.gameObject.SetActive(true);
		
		//カーソルのアニメーション
		while(true){
			// Replays the whole path forever, restarting from point 0 after loopWaitTime seconds,
			// and never shows the panel.
			int posIndex = 0;
			while(true){
				if(posIndex==0){
					cursorAnim.Init(pos[posIndex],pos[posIndex+1],moveSpeed);
					cursor.transform.localPosition = cursorAnim.MovePos();
					posIndex++;
				}else{
					cursorAnim.Move();
					cursor.transform.localPosition = cursorAnim.MovePos();
					
					//移動終了
					if(cursorAnim.IsMoveEnd()) {
						if(posIndex+1>=pos.Length){
							break;
						}
						if(pos[posIndex+1]==Vector2.zero){//一瞬止まる
							posIndex+=2;
							cursor.transform.localPosition = pos[posIndex];
						}
						cursorAnim.Init(pos[posIndex],pos[posIndex+1],moveSpeed);
						posIndex++;
					}
				}
				yield return null;
			}
			yield return new WaitForSeconds(loopWaitTime);
		}
	}

	virtual protected void ActiveFirstWindow()
	{//次へボタンのログウィンドウがアクティブされると呼ばれる
		// Set before the windows are shown, so Update starts the Touch prompt once the Item tween
		// finishes. Subclass hooks run by the following SetItemText may clear it again.
		mWait = true;
		if(mItem){
			mItem.gameObject.SetActive(true);
		}
		if(mWin1){
			mWin1.gameObject.SetActive(true);
		}
		if(mWin2){
			mWin2.gameObject.SetActive(true);
		}
		if(mWin3){
			mWin3.gameObject.SetActive(true);
		}
	}

	protected IEnumerator TouchWindow(float time)
	{
		GameObject touch = transform.FindChild("Item/Touch").gameObject;
		touch.SetActive(false);
		// ColWait stays active for the delay; its case in OnClick does nothing.
		mColWait.SetActive(true);
		
		yield return new WaitForSeconds(time);
		mColWait.SetActive(false);
		
		touch.SetActive(true);
		touch.GetComponent<UILabel>().text = "Touch";
		float scaleMin = 1f;
		float scaleMax = 1.2f;
		float scaleSpeed = 0.005f;
		
		// Touch grows by 0.005 per frame from 1.0 and snaps back once it passes 1.2, a sawtooth of
		// about 40 frames.
		float scale = scaleMin;
		while (true)
		{
			touch.transform.localScale = new Vector3(scale,scale,scale);
			scale+=scaleSpeed;
			if(scale>scaleMax){
				scale = scaleMin;
			}
			yield return null; 
		}
	}

	///
	///UIから呼ばれる関数
	///
	public void OnClick()
	{
		UIButton button = UIButton.current;
		switch(button.name){
		case "ColWait"://ウェイト状態のコリジョン
			break;
			
		case "ColExit"://ウインドウが終了するコリジョン
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);

			// Past the last entry the bubble closes: ColWait replaces ColExit, the guide and
			// command hide, each tween plays in reverse, and mExit lets Update request destruction
			// once the Item tween stops.
			mTextIndex++;
			if(mTextIndex>=mText.Length){
				mColWait.SetActive(true);
				mColExit.SetActive(false);
				if(mGuide){
					mGuide.SetActive(false);
				}
				if(mCommand){
					mCommand.SetActive(false);
				}
				if(mItem){
					mItem.PlayReverse();
				}
				if(mWin1){
					mWin1.PlayReverse();
				}
				if(mWin2){
					mWin2.PlayReverse();
				}
				if(mWin3){
					mWin3.PlayReverse();
				}
				mExit = true;
			}else{
				SetItemText();
			}
			break;
		}
	}

	///
	///言語切替え用の処理 子クラスからオーバーライドして使用する
	///
	public override void SetLanguage(BaseInfoData.Language language)
	{
		base.SetLanguage(language);
		ChangeLanguageText (mTutorial, language);
	}
	
	private void ChangeLanguageText(TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		switch (language)
		{
		case BaseInfoData.Language.Japanese:
			// Only Japanese and English replace mText. The label shows the entry at the current
			// index as it is; tokens are acted on only in SetItemText.
			mText = tutorial.mTextJp.Split('@');
			break;
		case BaseInfoData.Language.English:
			mText = tutorial.mTextEn.Split('@');
			break;
		}
		
		GameObject objText = transform.FindChild("Item/Text").gameObject;
		objText.GetComponent<UILabel>().text = GetPageText(mText, mTextIndex);
	}

	protected void SetText(BaseInfoData.Language language)
	{//個別設定
		// Resets to the first entry before loading, since ChangeLanguageText displays the entry at
		// mTextIndex.
		mTextIndex = 0;
		SetLanguage(language);
	}

	public void SetItemText()
	{
		bool pageFound=false;
		// Runs and skips tokens until it reaches a plain entry; token names must match exactly.
		// For "Win1@Hello@Act1@Bye", the first call runs ActionWin1 and stops at index 1
		// ("Hello"). A click moves to index 2, runs ActionAct1 and stops at "Bye", and the next
		// click passes the end and closes the bubble.
		while(!pageFound){
			if(mTextIndex>=mText.Length){
				break;
			}
			switch(mText[mTextIndex]){
			case "Page":
			case "Next":
				mTextIndex++;
				break;

			case "Win":
				ActionWin();
				mTextIndex++;
				break;
			case "Win0":
				ActionWin0();
				mTextIndex++;
				break;
			case "Win1":
				ActionWin1();
				mTextIndex++;
				break;
			case "Win2":
				ActionWin2();
				mTextIndex++;
				break;
			case "Win3":
				ActionWin3();
				mTextIndex++;
				break;
				
			case "Act":
				ActionAct();
				mTextIndex++;
				break;
			case "Act0":
				ActionAct0();
				mTextIndex++;
				break;
			case "Act1":
				ActionAct1();
				mTextIndex++;
				break;
			case "Act2":
				ActionAct2();
				mTextIndex++;
				break;
			case "Act3":
				ActionAct3();
				mTextIndex++;
				break;
			case "Act4":
				ActionAct4();
				mTextIndex++;
				break;

			default:
				pageFound = true;
				break;
			}
			
		}

		GameObject objText = transform.FindChild("Item/Text").gameObject;
		objText.GetComponent<UILabel>().text = GetPageText(mText, mTextIndex);
	}
	/// <summary>
	/// Empty hooks; subclasses override the ones their tokens use.
	/// </summary>
	virtual protected void ActionWin()
	{
		
	}
	virtual protected void ActionWin0()
	{
		
	}
	
	virtual protected void ActionWin1()
	{
		
	}
	virtual protected void ActionWin2()
	{
		
	}
	virtual protected void ActionWin3()
	{
		
	}

	virtual protected void ActionAct()
	{
		
	}
	
	virtual protected void ActionAct0()
	{
		
	}
	
	virtual protected void ActionAct1()
	{
		
	}
	
	virtual protected void ActionAct2()
	{
		
	}
	
	virtual protected void ActionAct3()
	{
		
	}
	
	virtual protected void ActionAct4()
	{
		
	}

	
}
