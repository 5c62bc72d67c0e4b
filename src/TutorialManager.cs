using UnityEngine;

public class TutorialManager : SingletonMonoBehaviour <TutorialManager>
{
	private enum State
	{
		Check,
		Action,
		Skip,
		Num,
	};

	private State mState = State.Check;
	private TutorialData mTutorialData;

	public TutorialData.Scene mScene;
	public TutorialText mTutorialTextPrefab;
	public TutorialDir mTutorialDirPrefab;
	public TutorialVp1 mTutorialVp1Prefab;
	public TutorialVp2 mTutorialVp2Prefab;
	public TutorialVp3 mTutorialVp3Prefab;
	public TutorialVp4 mTutorialVp4Prefab;
	public TutorialVp5 mTutorialVp5Prefab;
	public TutorialVp6 mTutorialVp6Prefab;
	public TutorialVp7 mTutorialVp7Prefab;
	public TutorialVp8 mTutorialVp8Prefab;
	public TutorialVp9 mTutorialVp9Prefab;
	public TutorialVp10 mTutorialVp10Prefab;
	public TutorialVp11 mTutorialVp11Prefab;
	
	private bool		mRequest = false;
	private int			mPlayIndex = 0;

	private BaseInfoData.Language mLanguage;

	void Awake()
	{
		//データコンポが複数あったら自殺
		GameObject[] objs = GameObject.FindGameObjectsWithTag("TutorialManager");
		// The tag count includes this object, so any second manager destroys itself. DontDestroyOnLoad
		// keeps only a root object; each scene's manager sits under its UI root and goes with it.
		if( objs.Length > 1 )
		{
			Destroy(gameObject);
			return;
		}

		//ゲーム終了まで死ぬなよ
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		mTutorialData = new TutorialData();
		mTutorialData.Init();

		SetState(State.Check);

		// The flag reset runs only in the Splash scene, once per time this component starts.
		if( mScene == TutorialData.Scene.Splash )
		{
			CheckFlagReset();
		}

		// The language is read only after Init. The skip label lookup throws if
		// "CheckSkip/Message/Label" is missing.
		mLanguage = (BaseInfoData.Language)SaveManager.Instance.GetLanguage();
		SetLanguage(mLanguage);
	}	

	// Update is called once per frame
	void Update ()
	{
		UpdateCheckTutorial();
	}
	
	public void RequestCheckTutorial()
	{
		mRequest = true;
	}

	public void EndTutorial()
	{
		// This marks every row done without checking the scene, which ends all chapters at once.
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			SaveManager.Instance.SetTutorialFlag(i, true);
		}
	}

	private void UpdateCheckTutorial()
	{
		switch( mState )
		{
		case State.Check:
			if( mRequest )
			{
				mRequest = false;
				if( CheckTutorial() )
				{
					SetState(State.Action);
				}
			}
			break;
		// A new request in Action removes the current tutorial children first. The next check then
		// happens through the childCount test.
		case State.Action:
			if( mRequest )
			{
				DestoryChild();
				mRequest = false;
			}
			// Two children stay for the whole session, "ButtonSkip" and "CheckSkip", so a count of
			// 2 means every tutorial child has gone. Only then is a new check run. Adding another
			// permanent child would stop the return to Check.
			if( transform.childCount == 2 )
			{
				SetState( CheckTutorial() ? State.Action : State.Check );
			}
			break;
		}
	}

	private void SetActiveButtonSkip(bool active)
	{
		Transform transButtonSkip = transform.FindChild("ButtonSkip");
		if( transButtonSkip != null )
		{
			GameObject objButtonSkip = transButtonSkip.gameObject;
			if( objButtonSkip != null )
			{
				objButtonSkip.SetActive(active);
			}
		}
	}

	private void SetActiveSkipCheck(bool active)
	{
		Transform transSkipCheck = transform.FindChild("CheckSkip");
		if( transSkipCheck != null )
		{
			GameObject objSkipCheck = transSkipCheck.gameObject;
			if( objSkipCheck != null )
			{
				objSkipCheck.SetActive(active);
			}
		}
	}

	/// <summary>
	/// This returns true when a tutorial prefab was created under this object. It returns false
	/// when the scene's manager singleton is absent or nothing is pending. Steps with mIndex 0,
	/// steps from other scenes and steps already flagged are skipped.
	/// </summary>
	public bool CheckTutorial()
	{
		mPlayIndex = 0;

		//マネージャーが確認できない
		if( CheckManager() == false )
			return false;

		//処理が起動しているか確認
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			TutorialData.Tutorial tutorial = mTutorialData.GetTutorial(i);

			//シーンが違うなら見ない
			if( mScene != tutorial.mScene )
				continue;

			//実行しないIndexは無視
			if( tutorial.mIndex == 0 )
				continue;

			//すでに実行している
			if( SaveManager.Instance.GetTutorialFlag(i) )
				continue;

			//実行するか確認
			bool isPlay = false;
			switch( tutorial.mIndex )
			{
				//=== 条件なしで実行
			case 100:
			case 101:
			case 104:
			case 110:
			case 111:
			case 113:
			case 131:
			case 133:
			case 135:
			case 138:
			case 140:
			case 200:
			case 201:
			case 202:
			case 204:
			case 205:
			case 206:
			case 207:
			case 209:
			case 210:
			case 211:
			case 213:
			case 214:
			case 215:
			case 217:
			case 218:
			case 219:
			case 221:
			case 224:
			case 300:
			case 301:
			case 302:
			case 303:
			case 304:
			case 305:
			case 306:
			case 307:
			case 308:
			case 309:
			case 310:
			case 311:
			case 312:
			case 313:
			case 314:
			case 315:
				isPlay = true;
				break;

				//=== ロビー
			case 102:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.None )
				{
					isPlay = true;
				}
				break;
			case 103:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.FactorySelect )
				{
					isPlay = true;
				}
				break;
			case 105:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.FactoryDecide )
				{
					isPlay = true;
				}
				break;
			// Steps 106 to 109 never play from here, so any step that names one of them as its
			// mStartIndex is also blocked.
			case 106:
				//nothing
				break;
			case 107:
				//nothing
				break;
			case 108:
				//nothing
				break;
			case 109:
				//nothing
				break;
			case 112:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.VpSelect )
				{
					isPlay = true;
				}
				break;
			case 114:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.VpDecide )
				{
					isPlay = true;
				}
				break;

				//===バトルロビー
			case 130:
				isPlay = true;
				break;
			case 132:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.BattleType )
				{
					isPlay = true;
				}
				break;
			case 134:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.BattleRobot1 )
				{
					isPlay = true;
				}
				break;
			case 136:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.BattleRobot2 )
				{
					isPlay = true;
				}
				break;
			case 137:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.BattleStage )
				{
					isPlay = true;
				}
				break;
			case 139:
				if( HangarManager.Instance.GetHangarSeq() == HangarManager.HangarSequence.BattleDecide )
				{
					isPlay = true;
				}
				break;
			case 150:
				isPlay = true;
				break;

				//===工場
			case 203:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.SelectPartsBody )
				{
					isPlay = true;
				}
				break;
			case 208:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.SelectPartsWeapon1 )
				{
					isPlay = true;
				}
				break;
			case 212:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.SelectPartsWeapon2 )
				{
					isPlay = true;
				}
				break;
			case 216:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.SelectPartsLeg )
				{
					isPlay = true;
				}
				break;
			case 220:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.SelectName )
				{
					isPlay = true;
				}
				break;
			case 222:
				if( FactoryManager.Instance.IsFactoryName() == true )
				{
					isPlay = true;
				}
				break;
			case 223:
				if( FactoryManager.Instance.GetFactorySeq() == FactoryManager.FactorySequence.StatusParts )
				{
					isPlay = true;
				}
				break;
			}

			//実行条件満たしているならチェックをチェック
			//チェックをチェック(小並感
			if( isPlay && tutorial.mStartIndex != 0 )
			{
				isPlay = false;
				for( int j=0; j<mTutorialData.GetTutorialNum(); ++j )
				{
					TutorialData.Tutorial checkTutorial = mTutorialData.GetTutorial(j);
					if( checkTutorial.mIndex == tutorial.mStartIndex )
					{
						if( SaveManager.Instance.GetTutorialFlag(j) )
						{
							isPlay = true;
							break;
						}
					}
				}
			}

			//実行する
			if( isPlay )
			{
				// A step's sample robots are made only once the step is sure to play.
				switch( tutorial.mIndex )
				{
				case 130:
					//ロボット作成
					SaveManager.Instance.CreateSampleRobot(1, 3, false);
					HangarManager.Instance.ResetRobotState();
					break;
				case 150:
					//ロボット作成
					SaveManager.Instance.CreateSampleRobot(2, 0, false);
					SaveManager.Instance.CreateSampleRobot(3, 1, false);
					HangarManager.Instance.ResetRobotState();
					break;
				case 223:
					SaveManager.Instance.CreateSampleRobot(0, 2, true);
					break;
				}
				switch( tutorial.mType )
				{
				case TutorialData.Type.Tex_tap:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialTextPrefab.gameObject);
						objTutorial.GetComponent<TutorialText>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Dir:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialDirPrefab.gameObject);
						objTutorial.GetComponent<TutorialDir>().Init(i, tutorial);
					}
					break;
				// The None type shows nothing but still returns true. That puts the manager in
				// Action with no tutorial child present.
				case TutorialData.Type.None:
					break;
				case TutorialData.Type.Vp1:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp1Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp1>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp2:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp2Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp2>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp3:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp3Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp3>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp4:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp4Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp4>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp5:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp5Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp5>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp6:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp6Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp6>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp7:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp7Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp7>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp8:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp8Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp8>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp9:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp9Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp9>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp10:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp10Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp10>().Init(i, tutorial, mLanguage);
					}
					break;
				case TutorialData.Type.Vp11:
					{
						GameObject objTutorial = NGUITools.AddChild(gameObject, mTutorialVp11Prefab.gameObject);
						objTutorial.GetComponent<TutorialVp11>().Init(i, tutorial, mLanguage);
					}
					break;
				}
				// mPlayIndex is read by SetState(State.Action) straight after this returns true.
				// For that reason it has to be set before the return.
				mPlayIndex = tutorial.mIndex;

				// This step is the last of its chapter, so the chapter's completion is logged when
				// it is shown. It is not logged when the step is finished.
				if( tutorial.mIndex == tutorial.mEndIndex )
				{
					switch( tutorial.mIndex )
					{
					case 224:
						GoogleAnalytics.instance.LogScreen("TutorialEndFactory");
						break;
						//===ビジュアルプログラミング
					case 315:
						GoogleAnalytics.instance.LogScreen("TutorialEndVisualProgram");
						break;
					case 140:
						GoogleAnalytics.instance.LogScreen("TutorialEndBattle");
						break;
					case 150:
						GoogleAnalytics.instance.LogScreen("TutorialEndLast");
						break;
					}
				}

				// At most one tutorial starts per check. This is the first pending match in table
				// order.
				return true;
			}
		}
		
		return false;
	}

	public void SetLanguage(BaseInfoData.Language language)
	{
		mLanguage = language;

		// Every child other than the two skip objects must carry a TutorialBase, or GetComponent
		// returns null here.
		for( int i=0; i<transform.childCount; ++i )
		{
			if( transform.GetChild(i).name == "ButtonSkip" )
				continue;
			if( transform.GetChild(i).name == "CheckSkip" )
				continue;
			transform.GetChild(i).GetComponent<TutorialBase>().SetLanguage(language);
		}

		if( mLanguage == BaseInfoData.Language.Japanese )
		{
			transform.FindChild("CheckSkip/Message/Label").GetComponent<UILabel>().text = "次のチュートリアルまでスキップしますか？";
		}
		else
		{
			transform.FindChild("CheckSkip/Message/Label").GetComponent<UILabel>().text = "Do you skip until the next tutorial?";
		}
	}

	private void DestoryChild()
	{
		// Children only request their own destruction, so childCount drops later. Update waits for
		// it to reach 2.
		for( int i=0; i<transform.childCount; ++i )
		{			
			if( transform.GetChild(i).name == "ButtonSkip" )
				continue;
			if( transform.GetChild(i).name == "CheckSkip" )
				continue;
			transform.GetChild(i).GetComponent<TutorialBase>().ReqestDestory();
		}
	}
	
	public int GetPlayIndex()
	{
		return mPlayIndex;
	}

	/// <summary>
	/// This is true if any row with this mIndex is flagged. Row position is used as the save-flag
	/// slot.
	/// </summary>
	public bool CheckFlag(int index)
	{
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			if( mTutorialData.GetTutorial(i).mIndex == index )
			{
				if( SaveManager.Instance.GetTutorialFlag(i) )
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Every row that shares the index is flagged, not only the first one.
	/// </summary>
	public void OnFlag(int index)
	{
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			if( mTutorialData.GetTutorial(i).mIndex == index )
			{
				SaveManager.Instance.SetTutorialFlag(i, true);
			}
		}
	}

	/// <summary>
	/// A chapter is either fully done or fully undone, so a half-finished chapter restarts from its
	/// first step.
	/// </summary>
	private void CheckFlagReset()
	{
		int endCheck = 0;
		bool chapterDone = false;
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			TutorialData.Tutorial tutorial = mTutorialData.GetTutorial(i);
			
			// Rows that share an mEndIndex form one chapter, and each row takes the completion
			// flag of that chapter's last step. This relies on the rows of a chapter being next to
			// each other in the table. For example, rows 200 to 224 all get the flag of 224.
			if( endCheck != tutorial.mEndIndex )
			{
				endCheck = tutorial.mEndIndex;
				chapterDone = CheckFlag(tutorial.mEndIndex);
			}
			SaveManager.Instance.SetTutorialFlag(i, chapterDone);

			//未完了のリセット対象を見つけたらセーブデータ消しちゃう
			if( chapterDone == false && tutorial.mReset )
			{
				SaveManager.Instance.DeleteSaveAll();
			}
		}
	}

	/// <summary>
	/// Skipping flags the chapter's last step and then runs the reset. The reset spreads that flag
	/// to every row in the same chapter.
	/// </summary>
	private void NowChapterFlagEnd()
	{
		//tutorial.mでCheckFlagReset()を使った際に消えるフラグをTrueにする
		TutorialData.Tutorial tutorial = GetTutorial(mPlayIndex);
		// Chapter 150 has no skip log here.
		switch( tutorial.mEndIndex )
		{
			//工場チュートリアル終了時
		case 224:
			GoogleAnalytics.instance.LogScreen("TutorialSkipFactory");
			break;
			//===ビジュアルプログラミング
		case 315:
			GoogleAnalytics.instance.LogScreen("TutorialSkipVisualProgram");
			break;
		case 140:
			GoogleAnalytics.instance.LogScreen("TutorialSkipBattle");
			break;
		}
		OnFlag(tutorial.mEndIndex);
		CheckFlagReset();
	}

	/// <summary>
	/// 子のボタンをタップしたとき
	/// </summary>
	public void OnClickChild()
	{
		UIButton button = UIButton.current;
		switch( button.name )
		{
			//スキップするか
		case "ButtonSkip":
			SetState(State.Skip);
			break;
			//スキップ
		case "ButtonYes":
			CheckFirstRobot();
			NowChapterFlagEnd();
			DestoryChild();
			SetState(State.Check);
			SaveManager.Instance.Save();
			GameManager.GameLoadLevel("RcHangarNgui");
			break;
			//スキップしない
		case "ButtonNo":
			SetState(State.Action);
			break;
		}
	}

	/// <summary>
	/// チュートリアル後に一番動かないロボットが起動していないと使い物にならないので・・・
	/// </summary>
	private void CheckFirstRobot()
	{
		// 最初のロボットが有効でなければサンプルロボットを作成
		if( GetTutorial(mPlayIndex).mFirstRobot == true && SaveManager.Instance.GetRobotEnable(0) != (int)SaveManager.EnableStatus.Enable )
		{
			SaveManager.Instance.CreateSampleRobot(0, 2, false);
		}
	}

	/// <summary>
	/// チュートリアルをステートを設定
	/// </summary>
	/// <param name="state">State.チェック State.アクション</param>
	private void SetState(State state)
	{
		mState = state;
		switch( state )
		{
		case State.Check:
			SetActiveButtonSkip(false);
			SetActiveSkipCheck(false);
			break;
		case State.Action:
			// The skip button follows the mSkip value of the step that is currently playing.
			TutorialData.Tutorial tutorial = GetTutorial(mPlayIndex);
			if( tutorial.mSkip == false )
			{
				SetActiveButtonSkip(false);
			}
			else
			{
				SetActiveButtonSkip(true);
			}
			SetActiveSkipCheck(false);
			break;
		case State.Skip:
			SetActiveButtonSkip(false);
			SetActiveSkipCheck(true);
			break;
		}
	}

	/// <summary>
	/// チュートリアルを取得
	/// </summary>
	/// <returns>TutorialData.Tutorial 指定チュートリアル</returns>
	/// <param name="index">実行インデックス</param>
	public TutorialData.Tutorial GetTutorial(int index)
	{
		// An unknown index falls back to row 0, not null. Callers therefore read that row's mSkip,
		// mEndIndex and mFirstRobot.
		TutorialData.Tutorial result = mTutorialData.GetTutorial(0);
		for( int i=0; i<mTutorialData.GetTutorialNum(); ++i )
		{
			TutorialData.Tutorial tutorial = mTutorialData.GetTutorial(i);
			if( tutorial.mIndex == index )
			{
				result = tutorial;
				break;
			}
		}
		return result;
	}

	public bool CheckManager()
	{
		bool active = false;
		switch( mScene )
		{
		case TutorialData.Scene.Battle:
			if( SingletonMonoBehaviour<VsBattleManager>.Instance )
				active = true;
			break;
		case TutorialData.Scene.Factory:
			if( SingletonMonoBehaviour<FactoryManager>.Instance )
				active = true;
			break;
		case TutorialData.Scene.Hangar:
			if( SingletonMonoBehaviour<HangarManager>.Instance )
				active = true;
			break;
		case TutorialData.Scene.VisualProgram:
			if( SingletonMonoBehaviour<VisualProgramManager>.Instance )
				active = true;
			break;
		}

		return active;
	}
}
