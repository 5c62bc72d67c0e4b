/*
 * Runs the hangar screen as a per-frame state machine. UI elements report presses through SetFlag
 * and the two index setters, Update runs the handler for the current HangarSequence, and handlers
 * change screens through SetHangarSeq, which calls the leaving sequence's Term and the entering
 * one's Init. Flags last a single frame because Update clears them all after dispatch. The robot
 * grid is built from saved data as pages of HangarRobot tiles scrolled one page at a time, and the
 * page position is written back to the save manager on every change. The battle, factory and
 * visual programming flows keep chosen robot indices in mSelectRobotIndex and end with a save
 * followed by a scene load.
 */
using UnityEngine;
using System.Collections.Generic;


public class HangarManager : SingletonMonoBehaviour<HangarManager> {

	private FlagModule	mFlagModule	;

	/// <summary>
	/// Marker for "no robot chosen". The selection slots and mButtonRobotIndex are reset to it, and
	/// the factory and visual programming jumps do nothing when handed it.
	/// </summary>
	public	static	int	SELECT_INDEX_ERROR		= -1;// ロボットを選択していない

	// ハンガーシーケンス
	public enum HangarSequence : int {
		None,
		BattleType,
		BattleRobot1,
		BattleRobot2,
		BattleStage,
		BattleDecide,
		FactorySelect,
		FactoryDecide,
		VpSelect,
		VpDecide,
		Option,

		Num
	};
	/// <summary>
	/// Changes made inside this class go through SetHangarSeq so that the Term and Init hooks run.
	/// </summary>
	public	HangarSequence	mHangarSeq;
	/// <summary>
	/// Holds the sequence that was active before the last transition; HangarSeqOption returns to it
	/// when the options screen closes.
	/// </summary>
	public	HangarSequence	mHangarSeqOld;
	private delegate void Execute();

	/// <summary>
	/// Pairs a sequence with its handler so that each dispatch can be written as a table of
	/// entries.
	/// </summary>
	private struct FuncData {
		public	HangarSequence hangarSeq;
		public	Execute	exe;
		public FuncData(HangarSequence s, Execute e) {
			this.hangarSeq = s;
			this.exe = e;
		}
	}

	// フラグ
	public enum FlagType : int {
		None			= 0,
		ButtonFactory   ,// ファクトリボタン
		ButtonVisualProgram,// ビジュアルプログラムボタン
		ButtonBattle    ,// バトルボタン
		ButtonEdit      ,// エディットボタン
		ButtonDelete    ,// 削除ボタン
		ButtonTitle     ,// タイトルボタン
		ButtonTitleOld  ,// タイトルボタン
		ButtonOption    ,// オプションボタン
		ButtonInformation,// インフォメーションボタン
		ButtonHangarBattle,// ハンガーバトルボタン
		ButtonFriendBattle,// フレンドバトルボタン
		ButtonGlobalBattle,// グローバルバトルボタン
		ButtonYes       ,// はいボタン
		ButtonNo        ,// いいえボタン
		ButtonStageSelect,// ステージを選択
		SelectRobot ,// ロボットを選択
		ButtonScrollBack,// スクロールバックボタン
		ButtonScrollNext,// スクロールネクストボタン
		BoxTweenFinish  ,// スクロールの終了
		ButtonSaveDelete,
		OptionStart ,// オプションで"次へ"を押下
		OptionEnd   ,// オプションが終了
		ButtonShop  ,// ショップボタン
		ButtonTutorialEnd,

		Num
	};

	public	GameObject	mRobotBasePrefab		;// hangar frameプレハブ
	public	GameObject	mRobotFramePrefab		;// scroll以外で使用するフレームのプレハブ
	public	GameObject	mRobotSelectFramePrefab	;
	public	GameObject	mRobotMessagePrefab		;// ロボットの"Empty"などのメッセージのプレハブ
	public	GameObject	mRobotNamePrefab		;// ロボットの名前
	public	GameObject	mRobotEnablePrefab		;// ロボットの有効フラグのオンオフ
	public	GameObject	mRobotBodyPrefab		;// ロボットのボディ部分
	public	GameObject	mRobotPartsPrefab		;// ロボットのパーツ部分
	public	GameObject	mRobotGrid				;

	/// <summary>
	/// Tiles are kept in creation order, so a tile's list position equals its robot index, which
	/// ResetRobotState relies on.
	/// </summary>
	private	List<HangarRobot>		mRobot      ;// ハンガーに並ぶロボット
	/// <summary>
	/// Written by SetFlagSelectRobot just before the SelectRobot flag is raised, so a handler reads
	/// it in the same frame it sees the flag.
	/// </summary>
	private	int	mButtonRobotIndex			    ;// selectRobotボタンが押されたときビジュアルプログラム画面に送る
	/// <summary>
	/// Two slots, for the first and second battle robot; the factory and visual programming flows
	/// use only slot 0. UpdateSelectRobot highlights every tile whose index is in either slot.
	/// </summary>
	private	int[]	mSelectRobotIndex         ;// 対戦時に選択したロボットの配列

	public	GameObject	mBattleTypeMenu         ;
	public	GameObject	mBattleSelectMenu       ;
	public	GameObject	mBattleStageMenu        ;
	/// <summary>
	/// Written by SetFlagStageSelect before its flag is raised and reset to 0 on entering
	/// BattleStage; SetCheckStatus and SceneJumpBattle read it.
	/// </summary>
	private	int	mSelectStageIndex               ;// セレクトで選択したステージを格納

	public	GameObject	mBoxBasePrefab          ;// ハンガページプレハブ
	private	List<HangarBoxBase>		mBox        ;// ハンガーに並ぶハンガーページ(ロボット数で拡張)
	public	HangarBoxNum	mBoxNumText           ;// ハンガーページ数の表示
	/// <summary>
	/// Zero-based page currently shown. SetBoxTweenIndex also stores it in the save, so the page
	/// survives scene loads.
	/// </summary>
	public	int	mBoxTweenIndex                    ;// ハンガーページの何番目か
	/// <summary>
	/// Stays true from the start of a page tween until the BoxTweenFinish flag arrives; while it is
	/// true, Update skips the sequence handlers.
	/// </summary>
	private	bool	mBoxTweenEnable             ;// スクロール中か
	private	OffsetData		offsetData          ;
	private	ColorData		colorData           ;

	public	HangarInfomation	mInfomation           ;// インフォメーション画面

	public	UISprite	mCheckStage               ;// 最終確認画面
	public	UILabel	mCheckRobot1Name              ;// 最終確認画面
	public	UILabel	mCheckRobot2Name              ;// 最終確認画面
	public	HangarRobot	mCheckRobot1              ;// 最終確認画面
	public	HangarRobot	mCheckRobot2              ;// 最終確認画面

	/// <summary>
	/// When true, Start builds no tiles, so both lists stay empty and both scroll buttons report
	/// disabled.
	/// </summary>
	public	bool	mUndispRobot                    ;// 0:ロボットの画像を描画しない

	public	GameObject	mNowLoading             ;// ロード中表示

	//----------------------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------------------
	void Awake() {
		// Created in Awake so other components can fetch them through GetOffsetData and
		// GetColorData from their own Start.
		offsetData = new OffsetData();
		offsetData.Init();

		colorData = new ColorData();
		colorData.Init();

		// The options screen exists before any Update can raise OptionStart.
		CreateOption();
	}

	void Start () {
		// First-run setup picks the language once from the system language; EndInit marks setup as
		// done, so later loads keep the stored choice.
		if (SingletonMonoBehaviour<SaveManager>.Instance.IsInit() == false) {
			if (Application.systemLanguage.ToString() == "Japanese") {
				SingletonMonoBehaviour<SaveManager>.Instance.SetLanguageJapanese();
			} else {
				SingletonMonoBehaviour<SaveManager>.Instance.SetLanguageEnglish();
			}
			SingletonMonoBehaviour < SaveManager>.Instance.EndInit();
		}
		mFlagModule		= new FlagModule();
		// One flag per FlagType value.
		mFlagModule.Init((int)FlagType.Num);

		mRobot			= new List<HangarRobot>();	// ロボット
		mBox			= new List<HangarBoxBase>();	// ハンガー

		// The static field is initialised before any instance code runs, so this array has 2 slots
		// even though the field is declared below.
		mSelectRobotIndex	= new int[BATTLE_SELECT_INDEX_NUM];	// 対戦で選択したロボットを格納するインデックス

		for (int i = 0; i < mSelectRobotIndex.Length; i++) {
			mSelectRobotIndex[i] = SELECT_INDEX_ERROR;
		}

		// Both lists must exist before this call because CreateDispRobot fills them.
		if (mUndispRobot == false) {
			CreateDispRobot();		// ロボットをグリッドに格納
		}

		SingletonMonoBehaviour<TutorialManager>.Instance.RequestCheckTutorial();
	}

	public static int BATTLE_SELECT_INDEX_NUM = 2;

	//----------------------------------------------------------------------------
	// Update
	//----------------------------------------------------------------------------
	void Update () {
		// The table is rebuilt every frame. Its Option entry lets HangarSeqOption wait for
		// OptionEnd, while the Term and Init tables have no Option entry.
		FuncData[] FuncList = new FuncData[] {
			new FuncData(HangarSequence.None		, HangarSeqNone			),
			new FuncData(HangarSequence.BattleType	, HangarSeqBattleType	),
			new FuncData(HangarSequence.BattleRobot1, HangarSeqBattleRobot1	),
			new FuncData(HangarSequence.BattleRobot2, HangarSeqBattleRobot2	),
			new FuncData(HangarSequence.BattleStage , HangarSeqBattleStage	),
			new FuncData(HangarSequence.BattleDecide, HangarSeqBattleDecide	),
			new FuncData(HangarSequence.FactorySelect,HangarSeqFactorySelect),
			new FuncData(HangarSequence.FactoryDecide,HangarSeqFactoryDecide),
			new FuncData(HangarSequence.VpSelect	, HangarSeqVpSelect		),
			new FuncData(HangarSequence.VpDecide	, HangarSeqVpDecide		),
			new FuncData(HangarSequence.Option		, HangarSeqOption		),
		};

		// Input is not queued during a scroll: the handler is skipped and the flags are cleared
		// below, so a press made mid-tween is lost.
		if (mBoxTweenEnable == false) {	// ボックススクロール中は動かない処理
			foreach (FuncData func in FuncList) {
				if (func.hangarSeq == mHangarSeq) {
					func.exe();
					break;	// forと同じ
				}
			}
		}

		// These three steps run even during a scroll. UpdateBoxTween runs after dispatch, so
		// handlers first run again on the frame after BoxTweenFinish.
		UpdateCheckOption();	// オプション画面へシーンをジャンプする
		UpdateBoxTween();		// スクロールフラグのオフ
		UpdateSelectRobot();	// 選択したロボットのあるHangarRobotのフレームを描画

		// Clearing the flags last makes each one a single-frame event, handled at most once by
		// whichever step above checks it this frame.
		mFlagModule.Clear();
	}

	//----------------------------------------------------------------------------
	// get set
	//----------------------------------------------------------------------------
	public HangarSequence GetHangarSeq() {
		return mHangarSeq;
	}

	private void SetHangarSeq(HangarSequence seq) {
		// Entering Option skips the current sequence's Term, so its menus and selections stay as
		// they are behind the options screen.
		if (seq != HangarSequence.Option)	SetHangarSeqTerm(mHangarSeq);	// 終了

		Debug.Log ("Seq " + mHangarSeq + " -> " + seq);
		// After a return from options, this holds Option.
		mHangarSeqOld = mHangarSeq;
		mHangarSeq = seq;

		// Leaving Option skips Init for the restored sequence, so its state is not reset; for
		// example, VpDecide to Option and back keeps slot 0. Entering Option still calls
		// SetHangarSeqInit, which finds no Option entry and does nothing.
		if (mHangarSeqOld != HangarSequence.Option) {
			SetHangarSeqInit(mHangarSeq);	// 初期化
		}

		// The tutorial check runs only for ordinary transitions, not when entering or leaving
		// options.
		if (mHangarSeq != HangarSequence.Option &&
			mHangarSeqOld != HangarSequence.Option) {
			SingletonMonoBehaviour<TutorialManager>.Instance.RequestCheckTutorial();
		}
	}

	// 終了
	private void SetHangarSeqTerm(HangarSequence seq) {
		FuncData[] FuncList = new FuncData[] {
			new FuncData(HangarSequence.None		, HangarSeqNoneTerm			),
			new FuncData(HangarSequence.BattleType	, HangarSeqBattleTypeTerm	),
			new FuncData(HangarSequence.BattleRobot1, HangarSeqBattleRobot1Term	),
			new FuncData(HangarSequence.BattleRobot2, HangarSeqBattleRobot2Term	),
			new FuncData(HangarSequence.BattleStage , HangarSeqBattleStageTerm	),
			new FuncData(HangarSequence.BattleDecide, HangarSeqBattleDecideTerm	),
			new FuncData(HangarSequence.FactorySelect,HangarSeqFactorySelectTerm),
			new FuncData(HangarSequence.FactoryDecide,HangarSeqFactoryDecideTerm),
			new FuncData(HangarSequence.VpSelect	, HangarSeqVpSelectTerm		),
			new FuncData(HangarSequence.VpDecide	, HangarSeqVpDecideTerm		),
		};

		foreach (FuncData func in FuncList) {
			if (func.hangarSeq == seq) {
				func.exe();
				break;	// forと同じ
			}
		}
	}

	// 初期化
	private void SetHangarSeqInit(HangarSequence seq) {
		FuncData[] FuncList = new FuncData[] {
			new FuncData(HangarSequence.None		, HangarSeqNoneInit			),
			new FuncData(HangarSequence.BattleType	, HangarSeqBattleTypeInit	),
			new FuncData(HangarSequence.BattleRobot1, HangarSeqBattleRobot1Init	),
			new FuncData(HangarSequence.BattleRobot2, HangarSeqBattleRobot2Init	),
			new FuncData(HangarSequence.BattleStage , HangarSeqBattleStageInit	),
			new FuncData(HangarSequence.BattleDecide, HangarSeqBattleDecideInit	),
			new FuncData(HangarSequence.FactorySelect,HangarSeqFactorySelectInit),
			new FuncData(HangarSequence.FactoryDecide,HangarSeqFactoryDecideInit),
			new FuncData(HangarSequence.VpSelect	, HangarSeqVpSelectInit		),
			new FuncData(HangarSequence.VpDecide	, HangarSeqVpDecideInit		),
		};

		foreach (FuncData func in FuncList) {
			if (func.hangarSeq == seq) {
				func.exe();
				break;	// forと同じ
			}
		}
	}

	public void SetFlag(FlagType flagTypeIndex, bool value) {
		mFlagModule.SetFlag((int)flagTypeIndex, value);
	}

	public bool IsFlag(FlagType flagTypeIndex) {
		return mFlagModule.IsFlag((int)flagTypeIndex);
	}

	public void SetFlagSelectRobot(int selectRobotIndex) {
		mButtonRobotIndex = selectRobotIndex;
		SetFlag(FlagType.SelectRobot, true);	// フラグのオン
	}

	public void SetFlagStageSelect(int selectStageIndex) {
		mSelectStageIndex = selectStageIndex;
		SetFlag(FlagType.ButtonStageSelect, true);	// フラグのオン
	}

	//----------------------------------------------------------------------------
	//----------------------------------------------------------------------------
	// 初期化
	private void HangarSeqNone() {
		// The flags are tested in this order and only the first one set acts, so two presses in
		// one frame never start two flows.
		if (IsFlag(FlagType.ButtonFactory) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Hanger);
			SetHangarSeq(HangarSequence.FactorySelect);

		} else if (IsFlag(FlagType.ButtonVisualProgram) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Hanger);
			SetHangarSeq(HangarSequence.VpSelect);

		} else if (IsFlag(FlagType.ButtonBattle) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Hanger);
			SetHangarSeq(HangarSequence.BattleType);

		} else if (IsFlag(FlagType.ButtonShop) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Hanger);
			SceneJumpShop();

		} else if (IsFlag(FlagType.ButtonSaveDelete) == true) {
			// Save reset: wipe all data, return to page 0, rebuild tiles from the emptied data,
			// save, then reload the hangar scene.
			SingletonMonoBehaviour<SaveManager>.Instance.DeleteSaveAll();

			SetBoxTweenIndex(0);
			remakeRobotData();
			SingletonMonoBehaviour<SaveManager>.Instance.Save();
			GameManager.GameLoadLevel("RcHangarNgui");
		} else if (IsFlag(FlagType.ButtonTutorialEnd) == true) {
			SingletonMonoBehaviour<TutorialManager>.Instance.EndTutorial();
		}
	}

	private void HangarSeqNoneInit() {
		mInfomation.SetInfomationTop(HangarInfoData.TopInfo.Top);
	}

	private void HangarSeqNoneTerm() {
		mInfomation.ResetInfomation();
	}

	// タイプ画面
	private void HangarSeqBattleType() {
		// Friend and global battle lead straight back to None.
		if (IsFlag(FlagType.ButtonHangarBattle) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB);
			SetHangarSeq(HangarSequence.BattleRobot1);
		} else if (IsFlag(FlagType.ButtonFriendBattle) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonGlobalBattle) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonNo) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.None);
		}
	}

	private void HangarSeqBattleTypeInit() {
		mBattleTypeMenu.SetActive(true);
		mInfomation.SetInfomationBattle(HangarInfoData.Battle.Type);
	}

	private void HangarSeqBattleTypeTerm() {
		mBattleTypeMenu.SetActive(false);
		mInfomation.ResetInfomation();
	}

	// 対戦ロボ1選択
	private void HangarSeqBattleRobot1() {
		if (IsFlag(FlagType.SelectRobot) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			mSelectRobotIndex[0] = mButtonRobotIndex;	// ロボット要素に値を格納
			SetHangarSeq(HangarSequence.BattleRobot2);
		} else if (IsFlag(FlagType.ButtonNo) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.BattleType);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {
			// IsButtonBackEnable keeps the page index from going below 0; when it is disabled the
			// press is ignored silently.
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqBattleRobot1Init() {
		// Entering Robot1 clears both slots and the pressed index, including on the way back from
		// Robot2.
		mButtonRobotIndex = SELECT_INDEX_ERROR;
		mSelectRobotIndex[0] = SELECT_INDEX_ERROR;
		mSelectRobotIndex[1] = SELECT_INDEX_ERROR;
		mInfomation.SetInfomationBattle(HangarInfoData.Battle.Robot1);
	}

	private void HangarSeqBattleRobot1Term() {
		mInfomation.ResetInfomation();
	}

	// 対戦ロボ2選択
	private void HangarSeqBattleRobot2() {
		if (IsFlag(FlagType.SelectRobot) == true) {
			// Pressing the same robot as robot 1 deselects it and returns to Robot1, whose Init
			// then clears both slots and the pressed index.
			if (mSelectRobotIndex[0] == mButtonRobotIndex) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
				mSelectRobotIndex[0] = SELECT_INDEX_ERROR;	// 同じロボットを消し去る
				SetHangarSeq(HangarSequence.BattleRobot1);
			} else {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
				mSelectRobotIndex[1] = mButtonRobotIndex;
				SetHangarSeq(HangarSequence.BattleStage);
			}
		} else if (IsFlag(FlagType.ButtonNo) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.BattleRobot1);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqBattleRobot2Init() {
		mButtonRobotIndex = SELECT_INDEX_ERROR;
		// Only slot 1 is cleared, so robot 1 stays highlighted while the second robot is picked.
		mSelectRobotIndex[1] = SELECT_INDEX_ERROR;
		mInfomation.SetInfomationBattle(HangarInfoData.Battle.Robot2);
	}

	private void HangarSeqBattleRobot2Term() {
		mInfomation.ResetInfomation();
	}

	// 対戦ステージ選択
	private void HangarSeqBattleStage() {
		// ステージ決定
		if (IsFlag(FlagType.ButtonStageSelect) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			SetHangarSeq(HangarSequence.BattleDecide);
		}

		// This is a separate if, not an else-if: if both flags arrive in one frame, both
		// transitions run in turn and the sequence ends at BattleRobot2.
		if (IsFlag(FlagType.ButtonNo) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.BattleRobot2);
		}
	}

	private void HangarSeqBattleStageInit() {
		// Stage 0 is the default until a stage button reports another index.
		mSelectStageIndex = 0;
		mInfomation.SetInfomationBattle(HangarInfoData.Battle.Stage);
		mBattleStageMenu.SetActive(true);
	}

	private void HangarSeqBattleStageTerm() {
		mInfomation.ResetInfomation();
		mBattleStageMenu.SetActive(false);
	}

	// 対戦最終確認
	private void HangarSeqBattleDecide() {
		if (IsFlag(FlagType.ButtonYes) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui);
			mBattleSelectMenu.SetActive(false);
			// Both slots were filled on the way here through BattleRobot1 and BattleRobot2.
			SceneJumpBattle();
		} else if (IsFlag(FlagType.ButtonNo) == true) {
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.BattleStage);
		}
	}

	private void HangarSeqBattleDecideInit() {
		mBattleSelectMenu.SetActive(true);
		mInfomation.SetInfomationBattle(HangarInfoData.Battle.Check);
		// Fills the confirmation panel from mSelectStageIndex and both slots, so it must run after
		// they are set.
		SetCheckStatus();
	}

	private void HangarSeqBattleDecideTerm() {
		mBattleSelectMenu.SetActive(false);
		mInfomation.ResetInfomation();
	}

	// ロボット選択
	private void HangarSeqFactorySelect() {
		if (IsFlag(FlagType.SelectRobot) == true) {	// ロボットを選んだら
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			mSelectRobotIndex[0] = mButtonRobotIndex;	// ロボット要素に値を格納
			SetHangarSeq(HangarSequence.FactoryDecide);

		} else if (IsFlag(FlagType.ButtonNo) == true) {	// NO
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {	// scrollbackボタン
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {	// scrollnextボタン
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqFactorySelectInit() {
		mButtonRobotIndex = SELECT_INDEX_ERROR;		// ロボットの選択を解除(初期化)
		mSelectRobotIndex[0] = SELECT_INDEX_ERROR;
		mInfomation.SetInfomationFactory(HangarInfoData.Factory.Robot1);
	}

	private void HangarSeqFactorySelectTerm() {
		mInfomation.ResetInfomation();
	}

	// 最終確認
	private void HangarSeqFactoryDecide() {
		// At the confirmation step, a new tile press replaces slot 0 without leaving the sequence,
		// so the choice can change before Yes.
		if (IsFlag(FlagType.SelectRobot) == true) {	// ロボットを選んだら
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			mSelectRobotIndex[0] = mButtonRobotIndex;	// ロボット要素に値を格納

		} else if (IsFlag(FlagType.ButtonYes) == true) {	// YESボタン
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui);
			// SceneJumpFactory ignores the no-robot marker, so Yes with slot 0 empty does nothing
			// and the screen stays here.
			SceneJumpFactory(mSelectRobotIndex[0]);
		} else if (IsFlag(FlagType.ButtonNo) == true) {	// NOボタン
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {	// scrollbackボタン
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {	// scrollnextボタン
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqFactoryDecideInit() {
		mInfomation.SetInfomationFactory(HangarInfoData.Factory.Check);
	}

	private void HangarSeqFactoryDecideTerm() {
		// Clearing slot 0 on leave removes its highlight through UpdateSelectRobot.
		mSelectRobotIndex[0] = SELECT_INDEX_ERROR;
		mInfomation.ResetInfomation();
	}

	// VisualProgramロボット選択
	private void HangarSeqVpSelect() {
		if (IsFlag(FlagType.SelectRobot) == true) {	// ロボットを選んだら
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			mSelectRobotIndex[0] = mButtonRobotIndex;	// ロボット要素に値を格納
			SetHangarSeq(HangarSequence.VpDecide);

		} else if (IsFlag(FlagType.ButtonNo) == true) {	// NO
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {	// scrollbackボタン
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {	// scrollnextボタン
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqVpSelectInit() {
		mButtonRobotIndex = SELECT_INDEX_ERROR;		// ロボットの選択を解除(初期化)
		mSelectRobotIndex[0] = SELECT_INDEX_ERROR;
		mInfomation.SetInfomationVisualProgram(HangarInfoData.VisualProgram.Robot1);
	}

	private void HangarSeqVpSelectTerm() {
		mInfomation.ResetInfomation();
	}

	// VisualProgram最終確認
	private void HangarSeqVpDecide() {
		// As in FactoryDecide, another tile press replaces slot 0 and stays on the confirmation
		// step.
		if (IsFlag(FlagType.SelectRobot) == true) {	// ロボットを選んだら
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA);
			mSelectRobotIndex[0] = mButtonRobotIndex;	// ロボット要素に値を格納

		} else if (IsFlag(FlagType.ButtonYes) == true) {	// YESボタン
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui);
			SceneJumpVisualProgram(mSelectRobotIndex[0]);
		} else if (IsFlag(FlagType.ButtonNo) == true) {	// NOボタン
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back);
			SetHangarSeq(HangarSequence.None);
		} else if (IsFlag(FlagType.ButtonScrollBack) == true) {	// scrollbackボタン
			if (IsButtonBackEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollBack();
			}
		} else if (IsFlag(FlagType.ButtonScrollNext) == true) {	// scrollnextボタン
			if (IsButtonNextEnable() == true) {
				SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll);
				BoxScrollNext();
			}
		}
	}

	private void HangarSeqVpDecideInit() {
		mInfomation.SetInfomationVisualProgram(HangarInfoData.VisualProgram.Check);
	}

	private void HangarSeqVpDecideTerm() {
		mSelectRobotIndex[0] = SELECT_INDEX_ERROR;
		mInfomation.ResetInfomation();
	}

	// オプションが終了するまで動かない
	private void HangarSeqOption() {
		// Returns to the screen that opened options; as SetHangarSeq shows, that screen's Init
		// does not run again.
		if (IsFlag(FlagType.OptionEnd) == true) {
			SetHangarSeq(mHangarSeqOld);
		}
	}

	//----------------------------------------------------------------------------
	// ロボット関連
	//----------------------------------------------------------------------------
	// HangarRobotを生成
	private void CreateDispRobot() {
		// The saved page is restored before the boxes are built, because each box's offset below
		// is measured from it.
		SetBoxTweenIndex(SingletonMonoBehaviour<SaveManager>.Instance.GetBoxTweenIndex());	// 前回表示していた箱の場所を取得
		int boxNum = SingletonMonoBehaviour<SaveManager>.Instance.GetBoxNum();	// 表示する箱の数を取得

		Debug.Log ("INIT boxNum:" + boxNum + " Tween:" + mBoxTweenIndex);

		// 箱を生成
		for (int i = 0; i <= boxNum; i++) {
			// The loop runs boxNum + 1 times; boxNum 2 gives boxes 0, 1 and 2. Each box gets
			// offset i minus the page, so with page 1 the offsets are -1, 0 and 1, and the page
			// shown is the one at offset 0.
			GameObject box = NGUITools.AddChild(mRobotGrid, mBoxBasePrefab);
			HangarBoxBase boxBase = box.GetComponent<HangarBoxBase>();
			boxBase.InitTween(i - mBoxTweenIndex);
			mBox.Add(boxBase);

			// Each box holds ROBOT_MASS_X_NUM times ROBOT_MASS_Y_NUM tiles.
			for (int j = 0; j < HangarRobot.ROBOT_MASS_X_NUM * HangarRobot.ROBOT_MASS_Y_NUM; j++) {
				// Robot indices run continuously across pages. With the 4 x 2 grid, box 2 slot 1 is
				// 2 * 4 * 2 + 1 = 17.
				int robotIndex = (i * HangarRobot.ROBOT_MASS_X_NUM) * HangarRobot.ROBOT_MASS_Y_NUM + j;
				CreateRobotObj(robotIndex, mBox[i]);
			}
		}
		mButtonRobotIndex = SELECT_INDEX_ERROR;	// ロボットの選択を解除(初期化)
		mBoxNumText.InitBoxNum(boxNum, mBoxTweenIndex);	// ページ数の表示

		// ディスプレイ内の完成しているロボットデータを全て統合データにする
		CommandInfoEdit	cie = new CommandInfoEdit();
		// cie is reused: it is re-initialised with each robot's two weapon indices and leg index
		// before CheckIntegrity runs for that robot.
		CommandInfo	ci = new CommandInfo();
		ci.Init();

		// ロボットを並ばせる
		for (int i = 0; i < mRobot.Count; i++) {
			HangarRobot	hr = mRobot[i];
			// Only tiles whose enable state is ENABLE feed the integrity pass.
			if (hr.GetRobotEnable() == (int)RobotBase.EnableFlag.ENABLE) {	// ロボットが有効化の時
				cie.Init(hr.GetWeapon1Index(), hr.GetWeapon2Index(), hr.GetLegIndex());
				ci.CheckIntegrity(hr.GetRobotIndex(), cie);	// 統合コマンドデータベースを書き換える
			}
		}
	}

	// オプション画面へ遷移
	private void UpdateCheckOption() {
		// オプションの"NEXT"を押したら
		if (IsFlag(FlagType.OptionStart) == true) {
			// Options can open from any sequence, even during a scroll, because this runs outside
			// the dispatch guard.
			SetHangarSeq(HangarSequence.Option);
		}
	}

	// スクロールフラグのオフ
	private void UpdateBoxTween() {
		if (IsFlag(FlagType.BoxTweenFinish)) {
			// Input unlocks from the next frame, since dispatch has already been skipped this
			// frame.
			mBoxTweenEnable = false;
		}
	}

	// 選択したロボットタイルに選択枠を描く
	private void UpdateSelectRobot() {
		for (int i = 0; i < mRobot.Count; i++) {
			bool	isSelect = false;	// 全ての情報でチェックする
			for (int j = 0; j < mSelectRobotIndex.Length; j++) {
				// 選択したロボットは選択中のフレームを描画する
				if (mRobot[i].CheckRobotIndex(mSelectRobotIndex[j])) {
					isSelect = true;
				}
			}
			// Every tile's frame is set again each frame, so a slot reset to the no-robot marker
			// loses its highlight on the next frame.
			if (isSelect == false) {
				mRobot[i].SelectFrame(HangarRobot.FrameType.None);	// 選択されていない
			} else {
				mRobot[i].SelectFrame(HangarRobot.FrameType.Select);	// 選択されている
			}
		}
	}

	// ロボットプレハブを生成
	private void CreateRobotObj(int robotIndex, HangarBoxBase box) {
		// The tile is parented under its box so it moves with the box tween.
		GameObject robotObj = NGUITools.AddChild(box.gameObject, mRobotBasePrefab);
		HangarRobot robot = robotObj.GetComponent<HangarRobot>();
		mRobot.Add(robot);

		robot.Init(robotIndex, SingletonMonoBehaviour<SaveManager>.Instance.GetRobotName(robotIndex), true);
	}

	// リセットボタンが押されてロボットの情報が変わった時に呼ぶ処理
	public void ResetRobotState() {
		// Uses the list position as the robot index, which holds because CreateDispRobot adds
		// tiles in index order starting at 0.
		for (int i = 0; i < mRobot.Count; i++) {
			HangarRobot	hr = mRobot[i];
			hr.Init(i, SingletonMonoBehaviour<SaveManager>.Instance.GetRobotName(i), true);
		}
	}

	private void DelectSelectRobot() {
		// Acts only after a tile press has set mButtonRobotIndex; the grid is then rebuilt from
		// the changed save data.
		if (mButtonRobotIndex != SELECT_INDEX_ERROR) {
			SingletonMonoBehaviour<SaveManager>.Instance.DeleteRobot(mButtonRobotIndex);
			remakeRobotData();
		}
	}

	// ロボットを消すボタンが押されたときの処理
	private void remakeRobotData() {
		mButtonRobotIndex = SELECT_INDEX_ERROR;

		// 表示されている全てのオブジェクトを破棄する
		DeleteBoxObjAll();
		// Both lists are emptied before CreateDispRobot appends to them again.
		DeleteRobotObjAll();

		// 箱を再生成
		CreateDispRobot();
		// CreateDispRobot placed the boxes relative to the saved page. This forces page 0, then
		// redoes the counter and box positions to match.
		SetBoxTweenIndex(0);
		mBoxNumText.SetBoxNumIndex(mBoxTweenIndex);
		SetBoxPositon(mBoxTweenIndex);
	}

	// ボックスの位置を調整
	private int CheckBoxTweenIndex(int boxTweenIndex) {
		// Returns mBox.Count when the index is larger, so 3 boxes with index 5 gives 3; any other
		// value, including a negative one, comes back unchanged.
		return (mBox.Count < boxTweenIndex)? mBox.Count : boxTweenIndex;
	}
	private void SetBoxTweenIndex(int boxTweenIndex) {
		mBoxTweenIndex = boxTweenIndex;
		// Each change is mirrored into the save so CreateDispRobot can restore the same page
		// later.
		SingletonMonoBehaviour<SaveManager>.Instance.SetBoxTweenIndex(mBoxTweenIndex);	// 箱の場所を更新
	}

	// 箱を初期化
	private void SetBoxPositon(int boxTweenIndex) {
		for (int i = 0; i < mBox.Count; i++) {
			// Places each box at its offset from the given page, as CreateDispRobot does.
			mBox[i].InitTween(i - boxTweenIndex);
		}
	}

	// 表示している全てのBoxHangarBaseを破棄する
	private void DeleteBoxObjAll() {
		// The count is taken before the loop because removal shrinks the list; each pass removes
		// the current first element.
		int	boxSize = mBox.Count;
		for (int i = 0; i < boxSize; i++) {
			// Unity's Destroy takes effect at the end of the frame, while the list entry is
			// removed at once.
			Destroy(mBox[0].gameObject);
			mBox.RemoveAt(0);
		}
	}

	// 表示している全てのHangarRobotを破棄する
	private void DeleteRobotObjAll() {
		int	robotSize = mRobot.Count;
		for (int i = 0; i < robotSize; i++) {
			mRobot[0].Delete();
			mRobot.RemoveAt(0);
		}
	}

	//----------------------------------------------------------------------------
	// シーンジャンプ
	//----------------------------------------------------------------------------
	// ビジュアルプログラム画面へジャンプ
	private void SceneJumpVisualProgram(int selectRobot) {
		Debug.Log ("ビジュアルプログラム画面へシーンをジャンプする");
		// Requires at least one tile and a real robot index; otherwise the jump does nothing.
		if (mRobot.Count > 0 && selectRobot != SELECT_INDEX_ERROR) {	// ロボットが存在しているか
			SingletonMonoBehaviour<SaveManager>.Instance.SetVpSelectRobotIndex(selectRobot);
			SingletonMonoBehaviour<SaveManager>.Instance.Save();
			GameManager.GameLoadLevel("RcVisualProgramNgui");
		}
	}

	// ロボット工場画面へジャンプ
	private void SceneJumpFactory(int robotIndex) {
		if (robotIndex != SELECT_INDEX_ERROR) {	// ロボットが存在しているか
			SingletonMonoBehaviour<SaveManager>.Instance.SetEditSelectRobotIndex(robotIndex);
			SingletonMonoBehaviour<SaveManager>.Instance.Save();
			GameManager.GameLoadLevel("RcFactoryNgui");
		}
	}

	// タイトル集画面へジャンプ
	private void SceneJumpTitle() {
		Debug.Log ("タイトル集画面へシーンをジャンプする");
		SingletonMonoBehaviour<SaveManager>.Instance.Save();
		GameManager.GameLoadLevel("RcTitleNgui");
	}

	// タイトル集画面へジャンプ
	private void SceneJumpTitleOld() {
		Debug.Log ("古いタイトル集画面へシーンをジャンプする");
		SingletonMonoBehaviour<SaveManager>.Instance.Save();
		GameManager.GameLoadLevel("RcTitle");
	}

	// バトル画面へジャンプ
	private void SceneJumpBattle() {
		Debug.Log ("BATTLE stage:" + mSelectStageIndex + " Robot1:" + mSelectRobotIndex[0] + " Robot2:" + mSelectRobotIndex[1]);
		
		// Local copies are used, so a swap changes only what goes to the save, not the highlighted
		// slots.
		int	battleRobot1	= mSelectRobotIndex[0];
		int	battleRobot2	= mSelectRobotIndex[1];

		// それぞれ50%の確率で色が入れ替わる
		if (Random.Range(0, 100) > 50) {
			// Random.Range with integers excludes its maximum, so the roll is 0 to 99; the swap
			// happens on 51 to 99, which is 49 of the 100 values.
			int	buf = battleRobot2;
			battleRobot2 = battleRobot1;
			battleRobot1 = buf;
		}

		// The loading display is switched on before the save and the scene load.
		mNowLoading.SetActive(true);
		SingletonMonoBehaviour<SaveManager>.Instance.SetVsBattleInfo(mSelectStageIndex, battleRobot1, battleRobot2);
		SingletonMonoBehaviour<SaveManager>.Instance.Save();
		GameManager.GameLoadLevel("RcVsBattleNgui");
	}

	// ショップ画面へジャンプ
	private void SceneJumpShop() {
		SingletonMonoBehaviour<SaveManager>.Instance.Save();
		GameManager.GameLoadLevel("RcShopNgui");
	}

	//----------------------------------------------------------------------------
	// ボックスのスクロール処理
	//----------------------------------------------------------------------------
	private void BoxScrollBack() {
		// All boxes tween together; scrolling back tweens them right, bringing the previous page
		// into view.
		for (int i = 0; i < mBox.Count; i++) {
			mBox[i].StartTweenRight();
		}

		SetBoxTweenIndex(mBoxTweenIndex - 1);	// 箱の場所を1箱前に移動

		mBoxNumText.SetBoxNumIndex(mBoxTweenIndex);	// 現在の箱位置を表示
		// Blocks the sequence handlers until a box reports BoxTweenFinish.
		mBoxTweenEnable = true;	// 入力不可
	}

	private void BoxScrollNext() {
		for (int i = 0; i < mBox.Count; i++) {
			mBox[i].StartTweenLeft();
		}

		SetBoxTweenIndex(mBoxTweenIndex + 1);	// 箱の場所を1箱次に移動

		mBoxNumText.SetBoxNumIndex(mBoxTweenIndex);	// 現在の箱位置を表示
		mBoxTweenEnable = true;	// 入力不可
	}

	// BUTTON配置に使う
	public bool IsButtonNextEnable() {
		// Next is disabled on the last page: with 3 boxes, page 2 gives 2 + 1 == 3. Both buttons
		// are disabled when there are no boxes.
		return (mBoxTweenIndex + 1 == mBox.Count || mBox.Count == 0)? false : true;
	}
	public bool IsButtonBackEnable() {
		// Back is disabled on page 0.
		return (mBoxTweenIndex == 0 || mBox.Count == 0)? false : true;
	}

	//----------------------------------------------------------------------------
	// ファイル操作関連
	//----------------------------------------------------------------------------
	// ロボットデータをプログラムに読み込ませる
	private void RobotDataImport() {
		string filePath = string.Empty;
		filePath = "/storage/sdcard0/RcrData/Import/";

		System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(filePath);
		// Every file in the import folder is taken, whatever its extension.
		System.IO.FileInfo[] fileInfo = dirInfo.GetFiles("*.*");
		foreach (System.IO.FileInfo fInfo in fileInfo)
		{
			// The target index is looked up again for each file, after the previous file has been
			// imported.
			int robotIndex = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotWorkIndex(SingletonMonoBehaviour<SaveManager>.Instance.GetRobotNum());	// CVSを１行追加する前のロボットの数
			SingletonMonoBehaviour<CsvdataManager>.Instance.CsvImport(robotIndex, filePath, fInfo.Name);
		}

		// The grid is rebuilt once, after all files, and ends on page 0.
		remakeRobotData();	// ロボットを再生成
	}

	// 現在選択中のロボットデータを吐き出す
	private void RobotDataExport() {
		if (mButtonRobotIndex != SELECT_INDEX_ERROR) {
			string filePath = string.Empty;
			filePath = "/storage/sdcard0/RcrData/Export/";

			// The export file is named after the robot's saved name plus ".csv".
			SingletonMonoBehaviour<CsvdataManager>.Instance.CsvExport(mButtonRobotIndex, filePath, SingletonMonoBehaviour<SaveManager>.Instance.GetRobotName(mButtonRobotIndex) + ".csv");
		}
	}

	private void SetCheckStatus() {
		// Stage indices 0 to 4 each pick a background sprite; any other value leaves the previous
		// sprite in place.
		switch (mSelectStageIndex) {
		case 0: mCheckStage.spriteName = "IF_HA_W02_CHE_BG_RAN"; break;
		case 1: mCheckStage.spriteName = "IF_HA_W02_CHE_BG_ASP"; break;
		case 2: mCheckStage.spriteName = "IF_HA_W02_CHE_BG_FOR"; break;
		case 3: mCheckStage.spriteName = "IF_HA_W02_CHE_BG_DES"; break;
		case 4: mCheckStage.spriteName = "IF_HA_W02_CHE_BG_CYB"; break;
		}

		mCheckRobot1Name.text = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotName(mSelectRobotIndex[0]);
		mCheckRobot2Name.text = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotName(mSelectRobotIndex[1]);

		// These preview tiles are initialised with false as the third argument, whereas grid tiles
		// get true, and their part colours are refreshed afterwards.
		mCheckRobot1.Init(mSelectRobotIndex[0], mCheckRobot1Name.text, false);
		mCheckRobot1.UpdatePartsColor();
		mCheckRobot2.Init(mSelectRobotIndex[1], mCheckRobot2Name.text, false);
		mCheckRobot2.UpdatePartsColor();
	}

	public OffsetData GetOffsetData() {
		return offsetData;
	}

	public ColorData GetColorData() {
		return colorData;
	}

	private void CreateOption() {
		// Loads the options prefab from Resources and attaches it under the object named "NGUI
		// Root".
		GameObject prefub   = (GameObject)Resources.Load("Option/OptionManager");
		GameObject options = NGUITools.AddChild(GameObject.Find("NGUI Root"), prefub);
		// After AddChild, the prefab's own local position is copied onto the new object.
		options.transform.localPosition = prefub.transform.localPosition;
	}

	public bool CheckRobotUnfinished() {
		// Returns true as soon as one tile reports unfinished; an empty grid gives false.
		for (int i = 0; i < mRobot.Count; i++) {
			if (mRobot[i].IsUnfinished()) {
				return true;
			}
		}
		return false;	// 完成しているロボットだけが有効
	}

	public int GetRobotEnableNum() {
		int result = 0;
		// Counts the tiles that report enabled; an empty grid gives 0.
		for (int i = 0; i < mRobot.Count; i++) {
			if (mRobot[i].IsEnable()) {
				result += 1;	// 完成(有効化している)ロボットの数をお数える
			}
		}
		return result;
	}
}
