/*
 * Runs one two-robot versus battle scene as a per-frame state machine keyed by GameSequence. Start
 * builds the data modules and spawns both robots; each Update runs the handler for the current
 * sequence, then scrolls the map, checks for the options screen, refreshes the indicators and
 * timer, and clears the one-frame flags. A live battle goes StartWait to Playing to GameEnd. The
 * shortcut path (Result) instead simulates the whole battle in bursts, records each step through
 * CsvdataManager, rebuilds the robots and replays the recording through StartWaitCut and
 * PlayingCut, reading as many records per frame as the playback speed. ExitCheck, Option and
 * BreakPoint pause play by saving the previous sequence and speed and restoring them later, and
 * the class also holds the hit tests and shot list that robots and shots call into.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Public members are reachable through SingletonMonoBehaviour&lt;VsBattleManager&gt;.Instance, the
/// same route CheckGameSpeed uses to reach its own IsAnimSpeed checks.
/// </summary>
public class VsBattleManager : SingletonMonoBehaviour<VsBattleManager> {

    //
    // 変数
    //

    /// <summary>
    /// ロボット
    /// </summary>
    public RobotCharacter[] robotCharacter;

    /// <summary>
    /// マップ
    /// </summary>
    public GameObject battleMap;

    /// <summary>
    /// ゲーム内のタイマーオブジェクト
    /// </summary>
    public VsBattleTimer mTimer;

    /// <summary>
    /// マップオブジェクト
    /// </summary>
    public VsBattleMap mapObject;

    /// <summary>
    /// プレイヤー情報UIオブジェクト
    /// </summary>
    public VsBattleIndicator[] mPlIndicator;

    /// <summary>
    /// 玉のリスト
    /// </summary>
    public List<ShotBase> mShotList = new List<ShotBase>();

    /// <summary>
    /// 終了確認画面オブジェクト
    /// </summary>
    public GameObject mExitInfomation;

    // 高速化ボタン
    public GameObject mSpeedButton1;
    /// <summary>
    /// Gets or sets the m speed button2.
    /// </summary>
    /// <value>The m speed button2.</value>
    public GameObject mSpeedButton2;
    /// <summary>
    /// Gets or sets the m speed button4.
    /// </summary>
    /// <value>The m speed button4.</value>
    public GameObject mSpeedButton4;
    /// <summary>
    /// Gets or sets the m speed button8.
    /// </summary>
    /// <value>The m speed button8.</value>
    public GameObject mSpeedButton8;

    //
    // 列挙型のゲームシーケンス
    //
    /// <summary>
    /// Game sequence.
    /// </summary>
    public enum GameSequence {
        /// <summary>
        /// The none.
        /// </summary>
        None,			// ゲームシーケンス：無し
        /// <summary>
        /// The result.
        /// </summary>
        Result,			// ゲームシーケンス：シーンデータ解析結果算出処理
        /// <summary>
        /// The start wait.
        /// </summary>
        StartWait,		// ゲームシーケンス：戦闘開始可能まで待機
        /// <summary>
        /// The playing.
        /// </summary>
        Playing,		// ゲームシーケンス：戦闘中
        /// <summary>
        /// The game end.
        /// </summary>
        GameEnd,		// ゲームシーケンス：終了（シーン再生時）
        /// <summary>
        /// The start wait cut.
        /// </summary>
        StartWaitCut,	// ゲームシーケンス：戦闘開始可能まで待機（途中終了シーンのカットモード）
        /// <summary>
        /// The playing cut.
        /// </summary>
        PlayingCut,		// ゲームシーケンス：戦闘中（カットモード）
        /// <summary>
        /// The game end cut.
        /// </summary>
        GameEndCut,		// ゲームシーケンス：終了（カットモード）
        /// <summary>
        /// The exit Check.
        /// </summary>
        ExitCheck,		// ゲームシーケンス：終了確認画面
        /// <summary>The option.</summary>
        Option,			// ゲームシーケンス：オプション画面
        /// <summary>The pause</summary>
        BreakPoint,		// ゲームシーケンス：一時停止中

        /// <summary>
        /// The integer values of these members are written into each recorded step through
        /// (int)GetGameSeqResult() and compared back in ReadResultData, so inserting or reordering
        /// members changes how existing recordings are read.
        /// </summary>
        Num,
    };
    /// <summary>
    /// Current sequence; it is assigned only inside SetGameSeq, so every change runs the matching
    /// Term and Init hooks, and Update calls the handler whose table entry equals it.
    /// </summary>
    private GameSequence gameSeq = global::VsBattleManager.GameSequence.None;		// ゲームシーケンス
    /// <summary>
    /// Sequence that was current before the latest SetGameSeq call, overwritten on every call even
    /// when the new value equals the old one; GameSeqOption returns to it, so it must still hold
    /// the pre-Option sequence when OptionEnd arrives.
    /// </summary>
    private GameSequence gameSeqOld = global::VsBattleManager.GameSequence.None;		// ゲームシーケンス（1個前のキャッシュ）
    /// <summary>
    /// Inner state of the burst simulation in GameSeqResult, separate from gameSeq:
    /// GameSeqResultInit sets it to StartWait, it moves to Playing once both robots are ready, and
    /// its value is written into every recorded step.
    /// </summary>
    private GameSequence gameSeqResult = global::VsBattleManager.GameSequence.None;	// ゲームシーケンス（リザルト算出関数）


    /// <summary>
    /// 戦闘メッセージ
    /// </summary>
    public VsBattleMessage mBattleMessage;

    //
    // モジュールデータ
    //

    /// <summary>
    /// マップデータ
    /// </summary>
    private MapData mMapData;

    /// <summary>
    /// ロボットデータ
    /// </summary>
    private RobotData mRobotData;

    /// <summary>
    /// オフセットデータ
    /// </summary>
    private OffsetData mOffsetData;

    /// <summary>
    /// カラーデータ
    /// </summary>
    private ColorData mColorData;

    /// <summary>
    /// ゲーム時間モジュール
    /// </summary>
    private GameTimeModule mGameTimeModule;

    /// 再生速度モジュール
    private AnimationSpeedModule mAnimSpeedModule;

    /// <summary>
    /// フラグ管理モジュール
    /// </summary>
    private FlagModule mFlagModule;

    /// <summary>
    /// Chooses the path in Start: false starts a live battle at StartWait, true starts the Result
    /// simulation followed by replay.
    /// </summary>
    public bool isShortCut = false;
    /// <summary>
    /// Number of simulation steps GameSeqResult runs per frame; result mode overrides it, and at 0
    /// the loop body never runs so the simulation does not advance.
    /// </summary>
    public int mResultThinkNum;

    /// <summary>
    /// The m csvdata manager.
    /// </summary>
    private CsvdataManager mCsvdataManager;

    public int mBallIndex = 0;

    /// 中止確認画面の前情報
    //
    // 中止確認画面の前情報、シーケンス.
    private GameSequence mExitBackupSeq;
    /// <summary>
    /// Speed saved by GameSeqExitCheckInit and restored when the player answers No; mExitBackupSeq
    /// beside it holds the sequence to return to.
    /// </summary>
    private float mExitBackupSpeed;
    // オプション.
    private GameSequence mOptionBackupSeq;
    /// <summary>
    /// Speed saved by UpdateCheckOption before the options screen forces speed 0, and restored by
    /// GameSeqOption on OptionEnd.
    /// </summary>
    private float mOptionBackupSpeed;
    // ヴィジュアル.
    private GameSequence mVptBackupSeq;
    /// <summary>
    /// Speed and sequence restored when a BreakPoint pause ends; GameSeqBreakPointInit writes them
    /// only when the pause was entered from a sequence other than ExitCheck or Option, so coming
    /// back into BreakPoint from the exit dialog keeps the values saved at the first pause.
    /// </summary>
    private float mVptBackupSpeed;

    /// <summary>
    /// When this window is not active in the hierarchy, GameSeqBreakPoint resumes on the very next
    /// frame, so a pause only holds while the window is shown.
    /// </summary>
    public GameObject mVpDebugWindow;

    // 
    // フラグ用の列挙型
    //
    public enum FlagType {
        /// <summary>
        /// Flags are one-frame signals: anything passed to SetFlag is seen by the handlers during
        /// Update and erased by UpdateFlagClear at the end of that same Update, with VptNextEnd as
        /// the one flag that is carried over.
        /// </summary>
        ButtonExit = 0,		// 終了ボタンを押した
        ButtonSpeed1,		// 速度変更ボタン１を押した
        ButtonSpeed2,		// 速度変更ボタン２を押した
        ButtonSpeed4,		// 速度変更ボタン４を押した
        ButtonSpeed8,		// 速度変更ボタン８を押した

        /// <summary>
        /// These three are raised by ReadResultData from the sequence stored in each replayed step;
        /// SeqPlaying forces IsGameStartWait to true and SeqEnd forces IsGameEnd to true.
        /// </summary>
        SeqWait,			// 開始待機
        SeqPlaying,			// ゲーム中
        SeqEnd,				// ゲーム終了

        ButtonYes,			// 終了確認画面で「はい」を押した
        ButtonNo,			// 終了確認画面で「いいえ」を押した

        OptionStart,		// Option開始
        OptionEnd,			// Option終了

        BreakPoint,			// Visual開始
        ButtonVptStart,		// Visual再生ボタンを押した
        ButtonVptStop,		// Visual停止ボタンを押した
        ButtonVptPl1,		// プレイヤー１
        ButtonVptPl2,		// プレイヤー２
        ButtonVptNext,		// 次へボタンを押した
        /// <summary>
        /// VptNextEnd is set when the Next button resumes a pause; UpdateFlagClear turns it into
        /// VptNextAction, which survives into the following frame and makes CheckVpt pause again.
        /// </summary>
        VptNextEnd,			// 次へアクション終了待ち
        VptNextAction,		// 次へアクション追加

        /// <summary>
        /// Num sizes the FlagModule in Start, so with the members above it allocates 20 slots.
        /// </summary>
        Num,
    };


    //
    // プレイヤーの列挙型
    //
    /// <summary>
    /// Player number.
    /// </summary>
    public enum PlayerNum {
        /// <summary>
        /// The player1.
        /// </summary>
        Player1,		// プレイヤー１
        /// <summary>
        /// The player2.
        /// </summary>
        Player2,		// プレイヤー２
        /// <summary>Num.</summary>
        Num,
    };

    /// <summary>
    /// 高速化の可否
    /// </summary>
    private bool mIsSpeedx2;
    /// <summary>
    /// Unlocks read from the save in Start; a higher unlock also enables the lower steps through
    /// IsAnimSpeed2 and IsAnimSpeed4.
    /// </summary>
    private bool mIsSpeedx4;
    private bool mIsSpeedx8;

    //
    // 地形に関する定数
    //
    private const float PosYMin = 0.0f;			// 地形がスクロールする最小限界値
    private const float PosYMax = 0.92f;		// 地形がスクロールする最大限界値

    //
    // Use this for initialization
    //
    void Awake() {
        // Found once here and kept for the scene; Start and the sequence handlers use it without
        // another lookup.
        mCsvdataManager = GameObject.FindObjectOfType<CsvdataManager>();

        //再生速度ボタンをセットする
        mSpeedButton1.SetActive(true);
        // Only the x1 button is shown at first, matching the x1 speed that Start sets; the visible
        // button always stands for the current speed.
        mSpeedButton2.SetActive(false);
        mSpeedButton4.SetActive(false);
        mSpeedButton8.SetActive(false);

        // The options UI is built in Awake so it exists before any Start runs.
        CreateOption();

        // Battle sound stays blocked from here until the live path releases it in Start, or the
        // Result path releases it in GameSeqResultTerm and again before replay.
        SoundManager.Instance.BATTLEblock = true;
    }

    /// <summary>
    /// Ini this instance.
    /// </summary>
    void Start() {

        //vp
        if (!SingletonMonoBehaviour<SaveManager>.Instance.IsNoconVpChecker()
            || SingletonMonoBehaviour<SaveManager>.Instance.GetVpDebugWindow() == 0) {
            // The VP debug window is shown only when the save reports the checker unlocked and the
            // saved window setting is nonzero; otherwise it starts hidden.
            SetVpDebugWindowOff();
        } else {
            SetVpDebugWindowOn();
        }

        // 高速化初期化
        mIsSpeedx2 = SingletonMonoBehaviour<SaveManager>.Instance.IsNoconBattlespeedx2();
        // Read once per scene; changing the save during the battle does not change which speeds
        // the buttons offer.
        mIsSpeedx4 = SingletonMonoBehaviour<SaveManager>.Instance.IsNoconBattlespeedx4();
        mIsSpeedx8 = SingletonMonoBehaviour<SaveManager>.Instance.IsNoconBattlespeedx8();

        // 再生速度モジュール
        mAnimSpeedModule = new AnimationSpeedModule();
        // Playback always starts at x1, whatever speed the previous battle ended on.
        mAnimSpeedModule.SetAnimationSpeedx1();

        // マップデータモジュール
        mMapData = new MapData();
        mMapData.Init();
        // The map type must come from an initialized MapData, so this follows mMapData.Init.
        mapObject.SetMapIndex(mMapData.GetMapType());

        // カラーデータモジュール
        mColorData = new ColorData();
        mColorData.Init();

        // オフセットデータモジュール
        mOffsetData = new OffsetData();
        mOffsetData.Init();

        // ロボットパラメータのデータ
        mRobotData = new RobotData();
        // RobotData must be initialized before LoadInitPlayerData and GameTimeModule.Init below,
        // since both read parameters or the time limit from it.
        mRobotData.Init();

        // プレイヤーデータの読み込みとプレイヤーの生成
        LoadInitPlayerData();

        // フラッグ
        mFlagModule = new FlagModule();
        // The flag table is sized from FlagType.Num; any flag added to the enum before Num gets a
        // slot automatically.
        mFlagModule.Init((int)VsBattleManager.FlagType.Num);

        // ゲーム時間モジュール
        mGameTimeModule = new GameTimeModule();
        // The battle time limit comes from robot data, and the same call is repeated after the
        // Result simulation so the replay starts from a full clock.
        mGameTimeModule.Init(mRobotData.GetGameTime());

        // vvv_csvデータのシーンマネージャ
        mCsvdataManager.InitCsvVsRecord();

        // ゲームに必要な初期動作を行う
        mBattleMessage.SetMessageNone();
        SoundManager.Instance.StopBGM();
        // Battle volume starts at full; the pause states set it to 0 and their Term hooks set it
        // back to 1.
        SoundManager.Instance.volume.BATTLE = 1f;

        // The live battle releases battle sound at once, while the Result path keeps it blocked
        // until GameSeqResultTerm.
        if (!isShortCut) {
            SetGameSeq(VsBattleManager.GameSequence.StartWait);
            SoundManager.Instance.BATTLEblock = false;
        } else {
            SetGameSeq(VsBattleManager.GameSequence.Result);
        }
    }

    //
    // ゲームのシーケンスを設定
    //
    /// <summary>
    /// Sets the game sequence.
    /// </summary>
    /// <param name="seq">Sequence.</param>
    public void SetGameSeq(VsBattleManager.GameSequence seq) {
        // Init hooks keyed by the sequence being entered; sequences without an entry, such as
        // Playing or Option, have no Init hook, and both tables are rebuilt on every call.
        FuncDataSet[] dataSetInit = new FuncDataSet[] {
			new FuncDataSet(VsBattleManager.GameSequence.StartWait,		GameSeqStartWaitInit),			// ゲームシーケンス：戦闘開始可能まで待機
			new FuncDataSet(VsBattleManager.GameSequence.Result,		GameSeqResultInit),				// ゲームシーケンス：シーンデータ解析結果算出処理
			new FuncDataSet(VsBattleManager.GameSequence.StartWaitCut,	GameSeqStartWaitInit),			// ゲームシーケンス：戦闘開始可能まで待機（途中終了シーンのカットモード）
            new FuncDataSet(VsBattleManager.GameSequence.ExitCheck,     GameSeqExitCheckInit),          // ゲームシーケンス：終了確認画面
            new FuncDataSet(VsBattleManager.GameSequence.BreakPoint,    GameSeqBreakPointInit),         // ゲームシーケンス：一時停止中
		};
        // Term hooks keyed by the sequence being left; StartWait and StartWaitCut share handlers,
        // so both show the start message on entry and clear it on exit.
        FuncDataSet[] dataSetTerm = new FuncDataSet[] {
			new FuncDataSet(VsBattleManager.GameSequence.StartWait,		GameSeqStartWaitTerm),			// ゲームシーケンス：戦闘開始可能まで待機
			new FuncDataSet(VsBattleManager.GameSequence.Result,		GameSeqResultTerm),				// ゲームシーケンス：シーンデータ解析結果算出処理
			new FuncDataSet(VsBattleManager.GameSequence.StartWaitCut,	GameSeqStartWaitTerm),			// ゲームシーケンス：戦闘開始可能まで待機（途中終了シーンのカットモード）
            new FuncDataSet(VsBattleManager.GameSequence.ExitCheck,     GameSeqExitCheckTerm),          // ゲームシーケンス：終了確認画面
            new FuncDataSet(VsBattleManager.GameSequence.BreakPoint,    GameSeqBreakPointTerm),         // ゲームシーケンス：一時停止中
		};

        Debug.Log("GameSeq " + gameSeq + " -> " + seq);

        // 現在と異なるシーケンス？
        gameSeqOld = gameSeq;
        // オプション画面へ移る時は終了処理を行わない
        if (seq != VsBattleManager.GameSequence.Option) {
            // Entering Option skips the old sequence's Term, so its setup stays in place under the
            // options screen; for example BreakPoint keeps its muted volume and stopped robots.
            for (int i = 0; i < dataSetTerm.Length; i++) {
                if (dataSetTerm[i].gameSeq == gameSeqOld) {
                    dataSetTerm[i].exe(gameSeqOld, seq);
                    // Only the first matching entry runs, so each sequence has at most one Term
                    // hook.
                    break;
                }
            }
        }

        // gameSeq is updated between the Term and Init hooks, so an Init hook that calls
        // GetGameSeq already sees the new sequence.
        gameSeq = seq;
        // オプション画面から戻る時は初期化処理を行わない
        if (gameSeqOld != VsBattleManager.GameSequence.Option) {
            // Returning from Option skips Init, so the resumed sequence is not set up twice; going
            // BreakPoint to Option to BreakPoint keeps mVptBackupSeq and does not rerun the pause
            // setup.
            for (int i = 0; i < dataSetInit.Length; i++) {
                if (dataSetInit[i].gameSeq == gameSeq) {
                    dataSetInit[i].exe(gameSeqOld, seq);
                    break;
                }
            }
        }
    }
    public GameSequence GetGameSeq() { return gameSeq; }

    //
    // 更新処理
    //
    void Update() {
        // ゲームシーケンスの呼び出し
        FuncData[] dataSet = new FuncData[] {
			new FuncData(VsBattleManager.GameSequence.StartWait,	GameSeqStartWait),		// ゲームシーケンス：戦闘開始可能まで待機
			new FuncData(VsBattleManager.GameSequence.Playing,		GameSeqPlaying),		// ゲームシーケンス：戦闘中
			new FuncData(VsBattleManager.GameSequence.GameEnd,		GameSeqGameEnd),		// ゲームシーケンス：終了（シーン再生時）
			new FuncData(VsBattleManager.GameSequence.Result,		GameSeqResult),			// ゲームシーケンス：シーンデータ解析結果算出処理
			new FuncData(VsBattleManager.GameSequence.StartWaitCut,	GameSeqStartWaitCut),	// ゲームシーケンス：戦闘開始可能まで待機（途中終了シーンのカットモード）
			new FuncData(VsBattleManager.GameSequence.PlayingCut,	GameSeqPlayingCut),		// ゲームシーケンス：戦闘中
            new FuncData(VsBattleManager.GameSequence.ExitCheck,    GameSeqExitCheck),      // ゲームシーケンス：終了確認画面
            new FuncData(VsBattleManager.GameSequence.Option,       GameSeqOption),         // ゲームシーケンス：オプション画面
            new FuncData(VsBattleManager.GameSequence.BreakPoint,   GameSeqBreakPoint),     // ゲームシーネケンス：一時停止中
		};

        // The loop does not stop at the first match, so a handler that switches to a sequence
        // listed later in the array also runs that handler in the same frame; StartWait to Playing
        // does this, since Playing is the next entry.
        for (int i = 0; i < dataSet.Length; i++) {
            if (dataSet[i].gameSeq == gameSeq) {
                dataSet[i].exe();
            }
        }

        // ゲームのカメラ上下移動
        UpdateMapPos();

        // オプションボタンの処理
        UpdateCheckOption();

        // インジケータ
        UpdateIndicator();

        // タイマー
        UpdateTimer();

        // フラグクリア
        UpdateFlagClear();
    }

    /// <summary>
    /// フラグクリアの更新
    /// </summary>
    private void UpdateFlagClear() {
        // Read before Clear, because Clear would otherwise erase the Next request.
        bool isVptNextEnd = IsFlag(VsBattleManager.FlagType.VptNextEnd);

        // update の最後に常にクリアする
        mFlagModule.Clear();

        // フラグの例外処理
        // 次へボタンを押すと常に１コマ移動する

        if (isVptNextEnd) {
            // A Next press in GameSeqBreakPoint sets VptNextEnd and resumes at x1; here it becomes
            // VptNextAction, so in the next frame the resumed sequence reads one step and CheckVpt
            // pauses again, which yields a one-step advance.
            SetFlag(FlagType.VptNextAction, true);
        }
    }

    /// <summary>
    /// ゲームシーケンス：シーンデータ解析結果
    /// </summary>
    private void GameSeqResult() {
        bool isBreak = false;
        // In result mode the per-frame step count is forced high so the simulation finishes in few
        // frames, whatever mResultThinkNum was set to.
        if (SingletonMonoBehaviour<SaveManager>.Instance.IsResultMode()) {
            // In result mode this is raised to 36000 frames per call, which is ten minutes of game
            // time at 60 frames per second.
            mResultThinkNum = 36000;
            //1時間の高速再生
        }

        Debug.Log("Result Update: " + mGameTimeModule.GetGameTime() + " Time:" + Time.time);
        // Each iteration is one simulation frame: both robots, then every shot, then one recorded
        // step, then the inner sequence check.
        for (int i = 0; i < mResultThinkNum; i++) {
            // ロボットシーケンスの呼び出し

            if (isBreak) {
                // isBreak is set only when the battle ends, which stops the remaining iterations
                // of this frame after the replay has been set up.
                break;
            }

            for (int player = 0; player < 2; player++) {
                // Robots are always stepped in the order player 0, then player 1.
                robotCharacter[player].ResultUpdate();
            }

            // ショットの更新
            foreach (var shot in mShotList) {
                // Null entries are skipped, so shots destroyed during the simulation do not stop
                // the loop.
                if (shot == null) {
                    continue;
                }

                //生成直後にリザルトフレームに移動すると
                //座標リセット前に表示されてしまう
                //そのため、3階層までは強制で非表示にする
                SpriteRendererOff(shot.transform);

                // Shots are stepped after both robots, so a shot created by a robot in this step
                // is already in the list and is stepped once here.
                shot.ResultUpdate();
            }

            //この方法ならStartとVptで切り替える必要はなくなる
            mCsvdataManager.UpdateCsvVsRecord(mGameTimeModule.GetGameTime(), (int)GetGameSeqResult(), robotCharacter, mShotList);


            // Only StartWait and Playing have branches; once the battle ends the outer loop breaks
            // before the inner sequence matters again.
            switch (gameSeqResult) {
                case VsBattleManager.GameSequence.StartWait:		// ゲームシーケンス：戦闘開始可能まで待機
                    // The inner state moves to Playing only when both robots report they are ready
                    // to start, and the robots' action routines start at the same moment.
                    if (IsGameStartWait()) {
                        gameSeqResult = global::VsBattleManager.GameSequence.Playing;
                        // 戦闘開始（ロボット戦闘開始）
                        StartRobotRoutine();
                    }
                    break;
                case VsBattleManager.GameSequence.Playing:			// ゲームシーケンス：戦闘中
                    // Passing true means IsGameEnd shows no end message and adds no win, loss or
                    // draw counts during the simulation; those happen in the replay.
                    if (IsGameEnd(true)) {
                        // The recording is closed before any object is torn down, so the last
                        // recorded step is the ending one.
                        mCsvdataManager.CsvVsRecordEnd();
                        for (int player = 0; player < 2; player++) {
                            robotCharacter[player].SaveTraceData();
                        }

                        // Clearing the list first restarts shot numbering at 0 for the replay;
                        // killing and destroying by tag then removes the simulated balls and
                        // effects still in the scene.
                        ResetShotIndex();
                        DestroyBallAll();
                        GameObject[] ballRemove = GameObject.FindGameObjectsWithTag("BallTag");
                        foreach (GameObject g in ballRemove) {
                            GameObject.Destroy(g);
                        }
                        GameObject[] effectRemove = GameObject.FindGameObjectsWithTag("EffectTag");
                        foreach (GameObject g in effectRemove) {
                            GameObject.Destroy(g);
                        }

                        // A forced collection and asset unload follow the teardown, before the
                        // replay robots are created.
                        System.GC.Collect();
                        Resources.UnloadUnusedAssets();

                        // SE
                        SoundManager.Instance.BATTLEblock = false;

                        // プレイヤーデータの読み込みとプレイヤー（ロボット）の生成
                        LoadInitPlayerData();

                        // ゲーム時間モジュール
                        mGameTimeModule.Init(mRobotData.GetGameTime());

                        for (int player = 0; player < 2; player++) {
                            // The freshly created robots are put in result mode with no queued
                            // commands, so during replay their state comes only from the recorded
                            // steps.
                            robotCharacter[player].SetResultFlag(true);
                            robotCharacter[player].DeleteQueueCommand();
                        }

                        // ゲームの進行は終了したので、再生モードに戻る
                        SetGameSeq(VsBattleManager.GameSequence.StartWaitCut);
                        // SetGameSeq above first runs GameSeqResultTerm (loading indicator off,
                        // sound released) and the StartWait Init (start message); the recording is
                        // then opened for reading so ReadResultData can pull steps from the next
                        // frame.
                        mCsvdataManager.ReadCsvVsRecordStart();

                        // In result mode this deletes both robots and quits, so the replay never
                        // runs.
                        CheckResultMode();

                        // gameSeq is now StartWaitCut, so GameSeqResult is not called again after
                        // this frame.
                        isBreak = true;
                    }
                    break;
            }
        }
    }

    //レンダラーを階層数分まで非表示にする
    private void SpriteRendererOff(Transform t,int nestCount = 3)
    {
        // nestCount limits depth: with 3, t, its children and its grandchildren are hidden, and
        // great-grandchildren are reached with 0 and left as they are.
        if(nestCount <= 0)
        {
            return;
        }
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if(sprite != null)
        {
            sprite.enabled = false;
        }

        for(int i = 0; i < t.childCount; i++)
        {
            SpriteRendererOff(t.GetChild(i),nestCount - 1);
        }
    }
    private void SpriteRendererOff(GameObject g,int nestCount = 3)
    {
        // Same walk starting from the GameObject's transform.
        SpriteRendererOff(g.transform, nestCount);
    }

    //
    // 変数のアクセサ
    //
    /// <summary>
    /// Gets the game seq result.
    /// </summary>
    /// <returns>The game seq result.</returns>
    public GameSequence GetGameSeqResult() { return gameSeqResult; }

    //
    // ゲームシーケンス：シーンデータ解析結果算出
    //
    private void GameSeqResultInit(GameSequence seqOld, GameSequence seqNew) {
        // Shows the loading indicator for the simulation; GameSeqResultTerm hides it again.
        mBattleMessage.NowLoadingActive(true);

        // ヴィジュアルライブラリ
        if (SingletonMonoBehaviour<SaveManager>.Instance.IsResultMode()) {
            // Result mode starts its recording with the map type; otherwise the plain recording
            // start is used.
            mCsvdataManager.CsvVsRecordStartResult(mMapData.GetMapType());
        } else {
            mCsvdataManager.CsvVsRecordStart();
        }

        // 内部シーケンス
        gameSeqResult = VsBattleManager.GameSequence.StartWait;

        // Shot numbering restarts at 0 for the simulation, matching the restart done again before
        // the replay.
        ResetShotIndex();

        // 最終表示前に、ロボットの画像を消す
        for (int i = 0; i < 2; ++i) {
            // Robot sprites are hidden to three levels before the simulation runs, so intermediate
            // positions are not drawn.
            SpriteRendererOff(robotCharacter[i].transform);
        }
    }
    private void GameSeqResultTerm(GameSequence seqOld, GameSequence seqNew) {
        mBattleMessage.NowLoadingActive(false);
        // Battle sound is released here when leaving the Result sequence.
        SoundManager.Instance.BATTLEblock = false;
    }

    //
    // ゲームシーケンス：戦闘開始可能まで待機（ ゲーム開始時に自動的に動作 ）
    //
    private void GameSeqStartWait() {
        // The battle starts only once IsGameStartWait reports both robots ready, or a SeqPlaying
        // flag forces it.
        if (IsGameStartWait()) {
            // 戦闘開始（ロボット戦闘開始）
            StartRobotRoutine();
            // ゲームの進行は終了したので、再生モードに戻る
            SetGameSeq(VsBattleManager.GameSequence.Playing);
            // Clears the start message; StartWaitTerm has already cleared it during SetGameSeq.
            mBattleMessage.SetMessageNone();
        }

        // Each active battle handler runs the exit, speed and VP button checks after its own
        // transition, so those buttons work in StartWait, Playing, StartWaitCut and PlayingCut.
        CheckExit();					// ゲームシーケンス：戦闘中（中止確認）
        CheckGameSpeed();				// ゲームシーケンス：戦闘中（ゲームの速さ）
        CheckVpt();
    }
    private void GameSeqStartWaitInit(GameSequence seqOld, GameSequence seqNew) {
        // Uses the names LoadInitPlayerData put on the indicators, so it must run after the
        // players are loaded.
        mBattleMessage.SetMessageStart(mPlIndicator[0].GetRobotName(), mPlIndicator[1].GetRobotName());
    }
    private void GameSeqStartWaitTerm(GameSequence seqOld, GameSequence seqNew) {
        mBattleMessage.SetMessageNone();
    }

    //
    // ゲームシーケンス：戦闘中
    //
    private void GameSeqPlaying() {
        // IsGameEnd(false) also advances the game clock by one step and, once a result exists,
        // starts the end message and adds save counts; after the switch to GameEnd it is not
        // called again, so those counts are added once.
        if (IsGameEnd(false)) {
            SetGameSeq(VsBattleManager.GameSequence.GameEnd);

            for (int player = 0; player < 2; player++) {
                // Trace data is saved after the sequence change, once per robot in player order.
                robotCharacter[player].SaveTraceData();
            }
        } else {
            // フラグで終了するようにした
            // 動画閲覧で追加
            if (IsFlag(VsBattleManager.FlagType.BreakPoint)) {
            }
        }

        CheckExit();					// ゲームシーケンス：戦闘中（中止確認）
        CheckGameSpeed();				// ゲームシーケンス：戦闘中（ゲームの速さ）
        CheckVpt();
    }

    //
    // ゲームシーケンス：戦闘開始可能まで待機（ ゲーム開始時に自動的に動作 ）
    //
    private void GameSeqStartWaitCut() {
        // Replay steps are read before the start check, so SeqPlaying raised from the recording
        // takes effect in the same frame.
        ReadResultData();

        if (IsGameStartWait()) {
            // StartWaitCut is listed before PlayingCut in Update's table, so GameSeqPlayingCut
            // also runs this frame and reads further steps.
            SetGameSeq(global::VsBattleManager.GameSequence.PlayingCut);
        }

        CheckExit();					// ゲームシーケンス：戦闘中（中止確認）
        CheckGameSpeed();				// ゲームシーケンス：戦闘中（ゲームの速さ）
        CheckVpt();
    }


    //
    // ゲームシーケンス：戦闘中
    //
    private void GameSeqPlayingCut() {
        // Reads 0, 1, 2, 4 or 8 recorded steps depending on the current speed, before the end
        // check uses the updated hit points and flags.
        ReadResultData();

        // 戦闘終了チェック
        if (IsGameEnd(false)) {
            // 死んでいる（結果表示をしない）ロボットを生きている状態にして、結果表示をするようにした
            // ロボットが攻撃したショットの飛んだ軌跡バグ対応
            for (int player = 0; player < 2; player++) {
                // Robots and shots leave result mode at the end of the replay so their final state
                // is drawn normally.
                robotCharacter[player].SetResultFlag(false);
            }
            foreach (var shot in mShotList) {
                if (shot == null) {
                    continue;
                }
                shot.SetResultFlag(false);
            }
            SetGameSeq(VsBattleManager.GameSequence.GameEnd);
        }

        CheckExit();					// ゲームシーケンス：戦闘中（中止確認）
        CheckGameSpeed();				// ゲームシーケンス：戦闘中（ゲームの速さ）
        CheckVpt();
    }

    //
    //ゲームシーケンス：終了（再生時）
    //
    private void GameSeqGameEnd() {
    }

    //
    // ゲームシーケンス：終了確認処理
    //
    private void GameSeqExitCheck() {
        if (IsFlag(VsBattleManager.FlagType.ButtonYes)) {
            // Yes resets speed to x1, stops battle sound and loads the hangar scene; the sequence
            // is not changed first.
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui, false);
            mAnimSpeedModule.SetAnimationSpeedx1();
            SoundManager.Instance.StopBATTLE();
            GameManager.GameLoadLevel("RcHangarNgui");
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonNo)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back, false);
            // No restores the saved speed before the saved sequence, then restarts the robots;
            // SetGameSeq runs GameSeqExitCheckTerm, which hides the dialog and restores volume.
            mAnimSpeedModule.SetAnimationSpeed(mExitBackupSpeed);
            SetGameSeq(mExitBackupSeq);
            StartRobotCharacter();
        }
    }

    //
    // ゲームシーケンス：終了確認処理（前情報を保存する）
    //
    private void GameSeqExitCheckInit(GameSequence seqOld, GameSequence seqNew) {
        // seqOld is the sequence that was active when the exit button was pressed, and
        // GameSeqExitCheck returns to it on No.
        mExitBackupSeq = seqOld;
        mExitBackupSpeed = mAnimSpeedModule.GetAnimationSpeed();
        mExitInfomation.SetActive(true);
        // Speed 0 and stopped robots freeze play while the dialog is shown; the speed saved just
        // above is the one in effect before the freeze.
        mAnimSpeedModule.SetAnimationSpeedx0();
        StopRobotCharacter();
        SoundManager.Instance.volume.BATTLE = 0f;
    }

    //
    // ゲームシーケンス：終了確認処理（前情報を開放する）
    //
    private void GameSeqExitCheckTerm(GameSequence seqOld, GameSequence seqNew) {
        // Hides the dialog and restores full battle volume whichever way the dialog is closed.
        mExitInfomation.SetActive(false);
        SoundManager.Instance.volume.BATTLE = 1f;
    }

    //
    //ゲームシーケンス：一時停止中
    //
    private void GameSeqBreakPoint() {
        // Resumes when Start or Next is pressed, or when the debug window is not active in the
        // hierarchy, in which case the pause ends on the next frame.
        if (IsFlag(VsBattleManager.FlagType.ButtonVptStart)
            || IsFlag(VsBattleManager.FlagType.ButtonVptNext)
            || !mVpDebugWindow.activeInHierarchy) {

            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            // 再生開始ボタン、次へボタンを押したか、VPデバッグウィンドウを無効にしている時
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonStart();
            // Next resumes at x1 and sets VptNextEnd, which UpdateFlagClear turns into
            // VptNextAction so CheckVpt pauses again after one step.
            if (IsFlag(VsBattleManager.FlagType.ButtonVptNext)) {
                // 次へボタンだったら１コマ進んだら高速再生を止める
                SetSpeedx1();
                SetFlag(FlagType.VptNextEnd, true);
            } else {
                // Start restores the speed saved when the pause began.
                mAnimSpeedModule.SetAnimationSpeed(mVptBackupSpeed);
            }
            // GameSeqBreakPointTerm restores the battle volume during this switch; BreakPoint is
            // the last entry in Update's table, so the resumed handler first runs in the next
            // frame.
            SetGameSeq(mVptBackupSeq);
            StartRobotCharacter();
        }

        // Player 1 and player 2 selection are forwarded to VpTraceManager while paused, as in
        // CheckVpt during play.
        if (IsFlag(VsBattleManager.FlagType.ButtonVptPl1)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonPl1();
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonVptPl2)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonPl2();
        }

        // The exit dialog can be opened from a pause; ExitCheckInit then saves BreakPoint as the
        // sequence to return to.
        CheckExit();										// ゲームシーケンス：戦闘中（中止確認）
    }

    //
    // ゲームシーケンス：一時停止中
    //
    private void GameSeqBreakPointInit(GameSequence seqOld, GameSequence seqNew) {
        // Entering from ExitCheck or Option keeps the sequence and speed saved at the first pause,
        // so the pause resumes to the right state after the dialog or options close.
        if (seqOld != GameSequence.ExitCheck && seqOld != GameSequence.Option) {
            mVptBackupSeq = seqOld;
            mVptBackupSpeed = mAnimSpeedModule.GetAnimationSpeed();
        }
        // Freezes play: speed 0, robots stopped, battle volume muted until GameSeqBreakPointTerm.
        mAnimSpeedModule.SetAnimationSpeedx0();
        StopRobotCharacter();
        SoundManager.Instance.volume.BATTLE = 0f;
    }

    //
    // ゲームシーケンス：一時停止中
    //
    private void GameSeqBreakPointTerm(GameSequence seqOld, GameSequence seqNew) {
        SoundManager.Instance.volume.BATTLE = 1f;
    }

    //
    // オプション画面：戦闘中
    //
    private void GameSeqOption() {
        // オプションでアニメーションの速度設定が変更される．
        if (IsFlag(VsBattleManager.FlagType.OptionEnd)) {
            // Restores the speed saved in UpdateCheckOption and returns to gameSeqOld; SetGameSeq
            // skips the Init hook of that sequence because the old sequence is Option.
            mAnimSpeedModule.SetAnimationSpeed(mOptionBackupSpeed);
            SetGameSeq(gameSeqOld);
        }
    }


    //
    // タイマーの表示を更新
    //
    private void UpdateTimer() {
        // Shows the remaining time rather than the elapsed time.
        mTimer.SetTimer(mGameTimeModule.GetSurplusTime());
    }

    //
    // ゲームシーケンスチェック：戦闘中（中止確認）
    //
    public void CheckExit() {
        // 中止ボタンを押した
        if (IsFlag(VsBattleManager.FlagType.ButtonExit)) {
            // ExitCheckInit saves the sequence current at this point, so the dialog returns to it
            // on No.
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Exit, false);
            SetGameSeq(VsBattleManager.GameSequence.ExitCheck);
        }
    }
    //
    // ゲームシーケンスチェック：戦闘中（ヴィジュアル操作）
    //
    private void CheckVpt() {
        // Player 1 and player 2 buttons only forward to VpTraceManager and do not change the
        // sequence.
        if (IsFlag(VsBattleManager.FlagType.ButtonVptPl1)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonPl1();
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonVptPl2)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonPl2();
        }

        // Stop pauses: VpTraceManager is told to stop, then BreakPoint saves the current sequence
        // and speed.
        if (IsFlag(VsBattleManager.FlagType.ButtonVptStop)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonStop();
            SetGameSeq(global::VsBattleManager.GameSequence.BreakPoint);
        }


        //次へ移動にする
        if (IsFlag(VsBattleManager.FlagType.VptNextAction)) {
            // VptNextAction exists only in the frame after a Next press, so this pauses again
            // after that frame's single replay or play step.
            SingletonMonoBehaviour<VpTraceManager>.Instance.ButtonStop();
            SetGameSeq(global::VsBattleManager.GameSequence.BreakPoint);
        }
    }

    //
    // ゲーム速さの制御
    //
    private void SetSpeedx1() {
        // Each speed setter changes the module speed and shows exactly one of the four buttons,
        // the one for the speed now in effect.
        mAnimSpeedModule.SetAnimationSpeedx1();
        mSpeedButton1.SetActive(true);
        mSpeedButton2.SetActive(false);
        mSpeedButton4.SetActive(false);
        mSpeedButton8.SetActive(false);
    }
    private void SetSpeedx2() {
        mAnimSpeedModule.SetAnimationSpeedx2();
        mSpeedButton1.SetActive(false);
        mSpeedButton2.SetActive(true);
        mSpeedButton4.SetActive(false);
        mSpeedButton8.SetActive(false);
    }
    private void SetSpeedx4() {
        mAnimSpeedModule.SetAnimationSpeedx4();
        mSpeedButton1.SetActive(false);
        mSpeedButton2.SetActive(false);
        mSpeedButton4.SetActive(true);
        mSpeedButton8.SetActive(false);
    }
    private void SetSpeedx8() {
        mAnimSpeedModule.SetAnimationSpeedx8();
        mSpeedButton1.SetActive(false);
        mSpeedButton2.SetActive(false);
        mSpeedButton4.SetActive(false);
        mSpeedButton8.SetActive(true);
    }

    //
    // ゲームの速さをチェック
    //
    public void CheckGameSpeed() {
        // ゲームの速さ
        if (IsFlag(VsBattleManager.FlagType.ButtonSpeed1) && SingletonMonoBehaviour<VsBattleManager>.Instance.IsAnimSpeed2()) {
            // Buttons cycle x1, x2, x4, x8, x1, skipping locked speeds; with only x4 unlocked, x1
            // goes to x2 (IsAnimSpeed2 is true), x2 to x4, and x4 back to x1 because IsAnimSpeed8
            // is false. With nothing unlocked, x1 does nothing.
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            SetSpeedx2();
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonSpeed2)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            // The pressed button is hidden first, but SetSpeedx4 or SetSpeedx1 sets all four
            // buttons anyway.
            mSpeedButton2.SetActive(false);
            if (SingletonMonoBehaviour<VsBattleManager>.Instance.IsAnimSpeed4()) {
                SetSpeedx4();
            } else {
                SetSpeedx1();
            }
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonSpeed4)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            mSpeedButton4.SetActive(false);
            if (SingletonMonoBehaviour<VsBattleManager>.Instance.IsAnimSpeed8()) {
                SetSpeedx8();
            } else {
                SetSpeedx1();
            }
        }

        if (IsFlag(VsBattleManager.FlagType.ButtonSpeed8)) {
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
            // x8 always returns to x1.
            SetSpeedx1();
        }
    }

    //
    // フラグを処理する
    //
    /// <summary>
    /// Sets the flag.
    /// </summary>
    /// <param name="flagTypeIndex">Flag type index.</param>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetFlag(VsBattleManager.FlagType flagTypeIndex, bool value) {
        // The enum value is used directly as the FlagModule index; the flag lasts until the end of
        // the current Update.
        mFlagModule.SetFlag((int)flagTypeIndex, value);
    }

    /// <summary>
    /// Determines whether this instance is flag the specified flagTypeIndex.
    /// </summary>
    /// <returns><c>true</c> if this instance is flag the specified flagTypeIndex; otherwise, <c>false</c>.</returns>
    /// <param name="flagTypeIndex">Flag type index.</param>
    public bool IsFlag(VsBattleManager.FlagType flagTypeIndex) {
        return mFlagModule.IsFlag((int)flagTypeIndex);
    }

    //
    // カメラ（地形）のスクロール
    //
    void UpdateMapPos() {
        // The map follows player 0's height, mirrored and clamped: y -0.5 gives 0.5, y 0.3 gives
        // -0.3 then 0, and y -1.2 gives 1.2 then 0.9.
        if (robotCharacter.Length > 0 && robotCharacter[0] != null) {
            float posy = -robotCharacter[0].transform.localPosition.y;
            posy = (posy < PosYMin) ? PosYMin : posy;	// 限界値がPosYMin
            posy = (posy > 0.9f) ? 0.9f : posy;	// 限界値が0.9
            // 制限：地形のスクロール処理
            battleMap.transform.localPosition = new Vector3(0f, posy, 0f);
        }
    }

    //
    // viewerデータを読み込む
    //
    private void ReadResultData() {
        // The speed is truncated to an int and used as the step count: x0 while paused reads
        // nothing, x2 reads two steps per frame, and only the last step's state is left visible.
        int animspeed = (int)mAnimSpeedModule.GetAnimationSpeed();
        for (int i = 0; i < animspeed; i++) {
            // 読みこんでいないプレイヤーの現在ヴィジュアルを読み込む
            mCsvdataManager.ReadCsvVsRecordNext();

            // プレイヤー処理
            CsvdataManager.BackupManager backupManager = mCsvdataManager.GetBackupManager();

            //
            // 結果表示切り替え
            //
            {
                // Both live and cut forms of each recorded sequence map to the same flag, so a
                // replay behaves the same whichever form was recorded.
                switch (backupManager.mSeq) {
                    case (int)GameSequence.StartWait:
                        SetFlag(VsBattleManager.FlagType.SeqWait, true);
                        break;
                    case (int)GameSequence.StartWaitCut:
                        //vp_cut
                        SetFlag(VsBattleManager.FlagType.SeqWait, true);
                        break;
                    case (int)GameSequence.Playing:
                        SetFlag(VsBattleManager.FlagType.SeqPlaying, true);
                        break;
                    case (int)GameSequence.PlayingCut:
                        //vp_cut
                        SetFlag(VsBattleManager.FlagType.SeqPlaying, true);
                        break;
                    case (int)GameSequence.GameEnd:
                        SetFlag(VsBattleManager.FlagType.SeqEnd, true);
                        break;
                    case (int)GameSequence.GameEndCut:
                        //vp_cut
                        SetFlag(VsBattleManager.FlagType.SeqEnd, true);
                        break;
                }
            }

            //
            // ロボットデータの設定
            //
            {
                // Game time is taken from the record, so during replay the clock follows the
                // recording rather than counting on its own.
                mGameTimeModule.SetGameTime(backupManager.mTime);

                CsvdataManager.BackupRecord[] backupRecord = mCsvdataManager.GetBackupRobot();
                for (int player = 0; player < 2; player++) {
                    // Each robot takes the record at its own player index, so record order must
                    // match player order.
                    robotCharacter[player].SetResult(backupRecord[player]);
                }
                List<CsvdataManager.BackupBall> backupBall = mCsvdataManager.GetBackupBall();

                foreach (var shot in mShotList) {
                    // Each shot reads the recorded ball at its own ball index; shots whose index
                    // is beyond the recorded list keep their current state for this step.
                    int index = shot.GetBallIndex();
                    if (index < backupBall.Count) {
                        shot.SetResult(backupBall[index]);
                    }
                }
            }
        }
    }

    //
    // オプション確認
    //
    void UpdateCheckOption() {
        // The sequence is switched before the speed is saved; SetGameSeq does not touch the speed
        // here, so the saved value is the speed in effect before the options screen.
        if (IsFlag(FlagType.OptionStart)) {
            SetGameSeq(GameSequence.Option);
            mOptionBackupSpeed = mAnimSpeedModule.GetAnimationSpeed();
            mAnimSpeedModule.SetAnimationSpeedx0();
        }
    }

    //
    // 体力,エネルギー,武器を更新する
    //
    void UpdateIndicator() {
        // Energy, hit points and weapon counts of both robots are pushed to their indicators every
        // frame, whatever the sequence.
        mPlIndicator[0].UpdateEnergyInfo(robotCharacter[0].GetRobotData().Energy, robotCharacter[0].GetRobotData().EnergyMax);
        mPlIndicator[0].UpdateDamageInfo(robotCharacter[0].GetRobotData().HitPoint, robotCharacter[0].GetRobotData().HitPointMax);
        mPlIndicator[0].UpdateWeaponInfo(robotCharacter[0].GetRobotData().Weapon1Num, robotCharacter[0].GetRobotData().Weapon2Num);

        mPlIndicator[1].UpdateEnergyInfo(robotCharacter[1].GetRobotData().Energy, robotCharacter[1].GetRobotData().EnergyMax);
        mPlIndicator[1].UpdateDamageInfo(robotCharacter[1].GetRobotData().HitPoint, robotCharacter[1].GetRobotData().HitPointMax);
        mPlIndicator[1].UpdateWeaponInfo(robotCharacter[1].GetRobotData().Weapon1Num, robotCharacter[1].GetRobotData().Weapon2Num);
    }

    //
    // ゲーム時間を取得
    //
    /// <summary>
    /// Gets the game time.
    /// </summary>
    /// <returns>The game time.</returns>
    public float GetGameTime() {
        // The clock advances only in IsGameEnd or through ReadResultData, one unit per step.
        return mGameTimeModule.GetGameTime();
    }

    //
    // ゲーム時間を取得
    //
    /// <summary>
    /// Gets the game time percent.
    /// </summary>
    /// <returns>The game time percent.</returns>
    public float GetGameTimePercent() {
        return mGameTimeModule.GetGameTimePercent();
    }


    //
    // マップ情報を取得
    //
    // MapData以下で管理
    public bool IsMapInfo(int x, int y) {
        // Any cell whose object type is not None counts as occupied.
        return mMapData.GetMapObjectType(x, y) == MapData.MapObjectType.None ? false : true;
    }

    //----------外部オブジェクトに対する初期化処理----------

    //
    // プレイヤーデータの読み込み
    //
    private void LoadInitPlayerData() {
        Debug.Log("プレイヤーデータの読み込み開始");
        // The new robots are parented to the object named VsBattle, which must exist in the scene.
        GameObject parent = GameObject.Find("VsBattle");
        for (int player = 0; player < 2; player++) {
            if (robotCharacter[player] != null) {
                // Existing robots are destroyed first, so calling this again after the simulation
                // creates a fresh pair in the same array slots.
                Destroy(robotCharacter[player].gameObject);
                robotCharacter[player] = null;
            }
            RobotCharacter robot = GameObject.Instantiate(Resources.Load<RobotCharacter>("VsBattle/VsRobot"));
            robot.transform.parent = parent.transform;
            robotCharacter[player] = robot;
        }

        // ロボットの方向
        robotCharacter[0].targetRobot = robotCharacter[1];
        // Each robot targets the other, so the array must hold exactly the two players in slots 0
        // and 1.
        robotCharacter[1].targetRobot = robotCharacter[0];

        // ロボットの初期化
        for (int player = 0; player < 2; ++player) {
            // Parameters depend on the save, the player index and the map type; the name and
            // weapons from them are also sent to that player's indicator.
            var param = mRobotData.CreateRobotParam(SingletonMonoBehaviour<SaveManager>.Instance, player, mMapData.GetMapType());
            robotCharacter[player].Init(SingletonMonoBehaviour<SaveManager>.Instance.GetVsSelectRobotIndex(player), player, param);
            mPlIndicator[player].SetRobotName(param.name);
            mPlIndicator[player].SetWeaponInfo(param.Weapon1Num, param.Weapon1Type,
                                               param.Weapon2Num, param.Weapon2Type);
        }
        // ヴィジュアル
        if (SingletonMonoBehaviour<VpTraceManager>.Instance != null) {
            // The trace manager is reset only when one exists in the scene.
            SingletonMonoBehaviour<VpTraceManager>.Instance.StartInit();
        }

        Debug.Log("プレイヤーデータの読み込み終了");
    }

    //
    // ロボットに攻撃判定を送る
    //
    public bool sendAttack(int playerIndex, Vector3 pos, Vector3 oldPos, float hitLen, float damage, int weaponIndex, bool addposflag = true) {
        bool hit = false;

        // The target is always the other player: 0 attacks 1, and any other index attacks 0.
        int attackTarget = 0;
        if (playerIndex == 0) {
            attackTarget = 1;
        } else {
            attackTarget = 0;
        }

        // 体力が0なら判定無し
        if (robotCharacter[attackTarget].GetRobotData().HitPoint == 0) {
            // A target with exactly 0 hit points cannot be hit.
            return false;
        }

        Vector2 pos2 = new Vector2(pos.x, pos.y);
        Vector2 oldPos2 = new Vector2(oldPos.x, oldPos.y);
        // The hit radius grows by half the map cell width; with hitLen 0.1 and a cell width of 0.2
        // the radius becomes 0.2.
        hitLen += MapData.GetMapPosXLen() / 2;
        Vector2 targetPos = new Vector2(robotCharacter[attackTarget].transform.localPosition.x, robotCharacter[attackTarget].transform.localPosition.y);
        // pos is converted to Vector2, so only x and y count; on a hit the damage direction is
        // GetAim from the current position to the previous one.
        float distance = Vector2.Distance(pos, targetPos);
        if (distance <= hitLen) {
            robotCharacter[attackTarget].AddDamageInfo(damage, weaponIndex, GetAim(pos2, oldPos2));
            hit = true;
        }
        return hit;
    }

    public bool sendAttackLen(int playerIndex, int weaponIndex, float[] damageTbl, Vector2 posNow, Vector2 posOld) {
        // 体力が0なら判定無し
        if (robotCharacter[playerIndex].GetRobotData().HitPoint == 0) {
            // Unlike sendAttack, the damaged robot here is the one at playerIndex itself, and it
            // is skipped when its hit points are exactly 0.
            return false;
        }

        // ロボット位置
        var a = robotCharacter[0].GetRobotData();
        var b = robotCharacter[1].GetRobotData();
        // The range index is the grid distance between the two robots, so the same table entry
        // applies whichever robot is damaged.
        int len = MathHexLen(a.posX, a.posY, b.posX, b.posY);
        if (len < damageTbl.Length) {
            // Damage is a fraction of the robot's maximum hit points: with HitPointMax 100, len 1
            // and damageTbl[1] 0.3 the damage is 30; a len past the table's end deals none and
            // returns false.
            float damage = robotCharacter[playerIndex].GetRobotData().HitPointMax * damageTbl[len];
            robotCharacter[playerIndex].AddDamageInfo(damage, weaponIndex, GetAim(posNow, posOld));
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Grid distance where each step in x also covers one step in y and the remaining y steps count
    /// half: (0,0) to (1,5) gives 1 + 4/2 = 3, and (0,0) to (4,2) gives 4. The halving is integer
    /// division, so an odd remainder rounds down.
    /// </summary>
    public int MathHexLen(int x1, int y1, int x2, int y2) {
        int len = 0;
        int lenX = Mathf.Abs(x1 - x2);
        int lenY = Mathf.Abs(y1 - y2);
        if (lenX < lenY) {
            len = lenX + (lenY - lenX) / 2;
        } else {
            len = lenX;
        }
        return len;
    }

    /// <summary>
    /// Gets the aim.
    /// </summary>
    /// <returns>The aim.</returns>
    /// <param name="p1">P1.</param>
    /// <param name="p2">P2.</param>
    public float GetAim(Vector2 p1, Vector2 p2) {
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        // Atan2 takes dx before dy, so the angle is measured from the +y axis toward +x: a p2 to
        // the right of p1 gives 90, straight down gives 180, and to the left gives -90, which the
        // next two lines wrap to 270.
        float r = Mathf.Atan2(dx, dy);
        float aim = r * 180f / Mathf.PI;
        aim += 360f;
        aim %= 360f;
        return aim;
    }

    /// <summary>
    /// Sends the attack wall.
    /// </summary>
    /// <returns><c>true</c>, if attack wall was sent, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    /// <param name="oldpos">Oldpos.</param>
    /// <param name="baseHitPos">Base hit position.</param>
    /// <param name="hitLen">Hit length.</param>
    public bool sendAttackWall(Vector3 pos, Vector3 oldpos, ref Vector2 baseHitPos, float hitLen) {
        // Hexagon corners as fractions of the cell width and height around the cell centre; edge i
        // runs to corner (i + 1) % 6, so the last edge closes back to the first corner.
        float[,] roundPos = new float[,] {
            { -0.35f, -1.0f },       // 1個目
            {  0.35f, -1.0f },       // 2個目
            {  0.65f,  0   },       // 3個目
            {  0.35f,  1.0f },       // 4個目
            { -0.35f,  1.0f },       // 5個目
            { -0.65f,  0.0f },       // 6個目
        };
        Vector2 v1 = new Vector2(oldpos.x, oldpos.y);
        Vector2 v2 = new Vector2(pos.x, pos.y);
        float distance = Vector2.Distance(v1, v2);
        // A shot that has not moved never collides with walls.
        if (v1 == v2) { //移動していない場合は、常に衝突判定しない
            return false;
        }

        // Starts larger than any candidate, so the first hit always replaces it; afterwards only
        // nearer hits, measured from the start position, replace baseHitPos.
        float hitPosDistance = 10.0f;   //初期距離は大きくしておく
        bool isHit = false;
        float mrw = MapData.GetMapPosXLen();
        float mrh = MapData.GetMapPosYLen();
        // The loops scan the MapX by MapY grid and pass (x, y) to both the wall lookup and GetMapPos.
        for (int x = 0; x < MapData.MapX; x++) {
            for (int y = 0; y < MapData.MapY; y++) {
                if (mMapData.IsObjectAttackWall(x, y)) { //壁なら
                    Vector3 cellPos = MapData.GetMapPos(x, y);
                    Vector2 cellPos2 = new Vector2(cellPos.x, cellPos.y);
                    float distancePos = Vector2.Distance(v1, cellPos2);
                    // Cells whose centre, added to the move length, is over 0.5 from the start are
                    // skipped before any exact test.
                    if (distance + distancePos > 0.5f) {        // 0.5f 地形前後上下左右の座標差
                        continue;
                    }

                    // 点ABと四角形内部が交差する場合
                    {
                        float minposx = mrw * -0.35f + cellPos.x;
                        float maxposx = mrw * 0.35f + cellPos.x;
                        float maxposy = mrh * 1.0f + cellPos.y;
                        float minposy = mrh * -1.0f + cellPos.y;

                        // If the end point lies inside the rectangle around the cell centre, the
                        // end point is taken as the hit, ranked by the full move length.
                        if (minposx < pos.x && pos.x < maxposx
                        && minposy < pos.y && pos.y < maxposy) {
                            float len = Vector2.Distance(v1, v2);
                            if (hitPosDistance > len) {
                                hitPosDistance = len;
                                baseHitPos = v2;
                                isHit = true;
                            }
                        }
                    }

                    // ABが6角形に衝突する処理
                    for (int i = 0; i < roundPos.GetLength(0); i++) {
                        int next = (i + 1) % roundPos.GetLength(0);
                        Vector2 posRA = new Vector2(cellPos.x + mrw * roundPos[i, 0], cellPos.y + mrh * roundPos[i, 1]);
                        Vector2 posRB = new Vector2(cellPos.x + mrw * roundPos[next, 0], cellPos.y + mrh * roundPos[next, 1]);
                        Vector2 hitPos = new Vector2();
                        // 線分AB と地形の線分が交差しているかを調べている
                        if (CaleCollisionLineToLine(v1, v2, posRA, posRB, out hitPos)) {
                            float len = Vector2.Distance(v1, hitPos);
                            if (hitPosDistance > len) {
                                hitPosDistance = len;
                                baseHitPos = hitPos;
                                isHit = true;
                            }
                        } else {
                            // 線分ABと 地形の各点を中心にした半径hitLenの円が交差していないか
                            if (CaleCollisionCircleToLine(v2, hitLen, posRA, posRB)) {
                                float len = Vector2.Distance(v1, v2);   //移動終端位置
                                if (hitPosDistance > len) {             //end->hit迄の距離よりも小さければ
                                    hitPosDistance = len;               //start->end迄距離を最小値とする
                                    baseHitPos = v2;                    //end位置を採用
                                    isHit = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        // baseHitPos is written only on a hit, so on false it keeps the caller's value.
        return isHit;
    }

    /// <summary>
    /// Sends the attack wall mappos.
    /// </summary>
    /// <returns><c>true</c>, if attack wall mappos was sent, <c>false</c> otherwise.</returns>
    /// <param name="mapx">Mapx.</param>
    /// <param name="mapy">Mapy.</param>
    /// <param name="pos">Position.</param>
    /// <param name="oldpos">Oldpos.</param>
    /// <param name="baseHitPos">Base hit position.</param>
    /// <param name="hitLen">Hit length.</param>
    public bool sendAttackWallMappos(int mapx, int mapy, Vector3 pos, Vector3 oldpos, ref Vector2 baseHitPos, float hitLen) {
        float[,] roundPos = new float[,] {
            { -0.35f, -1.0f },       // 1個目
            {  0.35f, -1.0f },       // 2個目
            {  0.65f,  0   },       // 3個目
            {  0.35f,  1.0f },       // 4個目
            { -0.35f,  1.0f },       // 5個目
            { -0.65f,  0    },       // 6個目
        };
        Vector2 v1 = new Vector2(oldpos.x, oldpos.y);
        Vector2 v2 = new Vector2(pos.x, pos.y);
        float distance = Vector2.Distance(v1, v2);
        float mrw = MapData.GetMapPosXLen();
        float mrh = MapData.GetMapPosYLen();
        Vector3 cellPos = MapData.GetMapPos(mapx, mapy);
        Vector2 cellPos2 = new Vector2(cellPos.x, cellPos.y);
        float distancePos = Vector2.Distance(v1, cellPos2);
        // Same early cutoff as sendAttackWall, applied only to the one given cell.
        if (distance + distancePos > 0.5f) {	// 0.5f 地形前後上下左右の座標差
            return false;
        }

        // 点ABと四角形内部が交差する場合
        {
            float minposx = mrw * -0.35f + cellPos.x;
            float maxposx = mrw * 0.35f + cellPos.x;
            float maxposy = mrh * 1.0f + cellPos.y;
            float minposy = mrh * -1.0f + cellPos.y;

            if (minposx < pos.x && pos.x < maxposx
            && minposy < pos.y && pos.y < maxposy) {
                // Unlike sendAttackWall this returns on the first test that hits, without ranking
                // by distance.
                return true;
            }
        }

        for (int i = 0; i < roundPos.GetLength(0); i++) {
            int next = (i + 1) % roundPos.GetLength(0);
            Vector2 posRA = new Vector2(cellPos.x + (mrw * roundPos[i, 0]), cellPos.y + (mrh * roundPos[i, 1]));
            Vector2 posRB = new Vector2(cellPos.x + (mrw * roundPos[next, 0]), cellPos.y + (mrh * roundPos[next, 1]));
            Vector2 hitPos = new Vector2();
            // ABが6角形に衝突する処理
            if (CaleCollisionLineToLine(v1, v2, posRA, posRB, out hitPos)) {
                return true;
            }

            // 線分ABと 地形の各点を中心にした半径hitLenの円が交差していないか
            if (CaleCollisionCircleToLine(v2, hitLen, posRA, posRB)) {
                return true;
            }
        }
        return false;
    }

    //
    // 線分で線分が交差しているかを判定
    //
    private bool CaleCollisionLineToLine(Vector2 posA, Vector2 posB, Vector2 posC, Vector2 posD, out Vector2 hitpos) {

        // 0 ~ 1 唯のみ範囲を受け持つ関数
        float state = (posB.x - posA.x) * (posD.y - posC.y) - (posB.y - posA.y) * (posD.x - posC.x);
        // Solves A + t(B - A) = C + u(D - C); state is the 2D cross product of the two directions
        // and is 0 when they are parallel or a segment has zero length, which returns false.
        hitpos = new Vector2();
        if (state == 0) {
            return false;
        }

        // 平行移動
        Vector2 diff = posC - posA;

        // 交点
        float dTest = ((posD.y - posC.y) * diff.x - (posD.x - posC.x) * diff.y) / state;
        // dTest is t along AB and cTest is u along CD; hitpos is computed from t even when the
        // segments miss.
        float cTest = ((posB.y - posA.y) * diff.x - (posB.x - posA.x) * diff.y) / state;

        // 衝突触点
        hitpos = posA + dTest * (posB - posA);

        /*
			衝突判定
			0以下はPI位相分手前
			1以上はPI位相分奥
			0~1未満の中では交差している
		*/
        bool hit = false;
        // Both parameters must lie in [0, 1), so touching exactly at B or D does not count; A(0,0)
        // to B(2,0) against C(1,-1) to D(1,1) gives state 4, t 0.5, u 0.5, and a hit at (1,0).
        if (0 <= dTest && dTest < 1 && 0 <= cTest && cTest < 1) {
            hit = true;
        }
        return hit;
    }
    //
    // 直線と円が交差しているかを判定する
    //
    private bool CaleCollisionCircleToLine(Vector2 posA, float hitLen, Vector2 posB, Vector2 posC) {
        // BCの線分が、半径hitLenの円内に一部あるかどうかで判定する

        // BC線分の片方PosAがhitLenの半径に含まれているかどうかの判定
        if (hitLen > Vector2.Distance(posA, posB) || hitLen > Vector2.Distance(posA, posC)) {
            // Either endpoint of the edge strictly inside the circle of radius hitLen around posA
            // counts as a hit at once.
            return true;
        }

        // 線分BC Ax+By+C = 0 A,B,Cを求める
        float a = posC.y - posB.y;
        // a and b form the line's normal, scaled by the edge length, and c places the line through
        // posB.
        float b = posB.x - posC.x;
        float c = -((a * posB.x) + (b * posB.y));

        // BCの距離
        float distance = Vector2.Distance(posB, posC);

        // 両端が半径以上の場合の判定
        float hitCross = -(((posC.y - posB.y) / distance) * a + ((posB.x - posC.x) / distance) * b);
        // hitCross equals minus the edge length, so hitb is the signed distance from posA to the
        // line; a negative value, meaning posA on the other side of B to C, returns false. With
        // B(0,0), C(2,0), a 0.5 radius and A(1,-0.3), hitb is 0.3, while A(1,0.3) gives -0.3.
        float hitb = -((a * posA.x + b * posA.y + c) / hitCross);
        if (hitLen < hitb || 0 > hitb) {
            return false;
        }

        // 交点
        float posAx = -((posC.y - posB.y) / distance) * hitb + posA.x;
        // posH is the foot of the perpendicular from posA on the line; in the example above it is
        // (1,0).
        float posAy = ((posC.x - posB.x) / distance) * hitb + posA.y;
        Vector2 posH = new Vector2(posAx, posAy);

        // 線分BC 中間距離
        Vector2 middle = new Vector2((posB.x + posC.x) / 2f, (posB.y + posC.y) / 2f);

        // 交点と線分BCの中点が長さlen以上の場合判定無し
        float len = Vector2.Distance(posH, middle);
        float halflen = distance / 2f;
        // A foot outside the segment, more than half its length from the midpoint, is no hit;
        // (1,0) is 0 from the midpoint (1,0), so the example returns true.
        if (len > halflen) {
            return false;
        }
        return true;
    }


    //
    // マップデータのアクセサ
    //
    public MapData GetMapData() { return mMapData; }

    //
    // オフセットデータのアクセサ
    public OffsetData GetOffsetData() { return mOffsetData; }

    //
    // ロボットデータのアクセサ
    public RobotData GetRobotData() { return mRobotData; }
    //
    // ゲーム開始まで待機中か
    //
    private bool IsGameStartWait() {
        // Ready only when both robots report they are waiting to start; one robot ready is not
        // enough.
        bool isWait = true;
        for (int player = 0; player < 2; player++) {
            if (!robotCharacter[player].IsRobotActionStartWait()) {
                isWait = false;
            }
        }

        // ビジュアル
        //（急加速した場合に、ビジュアルが開始できなくなる状態で正常する為に追加）
        if (IsFlag(FlagType.SeqPlaying)) {
            // During replay a recorded SeqPlaying step forces the start even if the robots are not
            // both waiting.
            isWait = true;
        }

        return isWait;
    }

    //
    // ゲーム終了したかどうか（ロボット死亡かゲーム終了)
    //
    private bool IsGameEnd(bool result) {
        bool isEnd = false;

        // Results are 0 for none, 1 for a draw, 2 for a player 1 win and 3 for a player 2 win; a
        // knockout is checked first with exact zero hit points.
        int indexA = robotCharacter[0].GetRobotIndex();
        int indexB = robotCharacter[1].GetRobotIndex();
        float hitA = robotCharacter[0].GetRobotData().HitPoint;
        float hitB = robotCharacter[1].GetRobotData().HitPoint;
        float energyA = robotCharacter[0].GetRobotData().Energy;
        float energyB = robotCharacter[1].GetRobotData().Energy;
        var aAction = robotCharacter[0].GetAction();
        var bAction = robotCharacter[1].GetAction();
        var robotNameA = mPlIndicator[0].GetRobotName();
        var robotNameB = mPlIndicator[1].GetRobotName();
        int gameresult = 0;
        bool timeout = false;

        //	ロボットの体力が0以下	= 死亡
        {
            if (hitA == 0 && hitB == 0) {
                gameresult = 1;
            } else if (hitB == 0) {
                gameresult = 2;
            } else if (hitA == 0) {
                gameresult = 3;
            }
        }

        // The clock advances by GetDeltatime on every call, so this method is also what moves game
        // time during play and simulation.
        mGameTimeModule.AddGameTime(GetDeltatime());

        // タイムアップ = 時間切れの場合
        if (gameresult == 0 && mGameTimeModule.IsTimeEnd()) {
            timeout = true;
            // On time-out hit points are compared as truncated integers: 10.7 against 10.2
            // compares 10 with 10 and gives a draw.
            if ((int)hitA == (int)hitB) {
                gameresult = 1;
            } else if ((int)hitA > (int)hitB) {
                gameresult = 2;
            } else {
                gameresult = 3;
            }
        }

        //＊＊＊＊＊エネルギー切れで終了＊＊＊＊＊
        if (gameresult == 0 && aAction == RobotCharacter.RobotAction.RobotActionEnergyOut && bAction == RobotCharacter.RobotAction.RobotActionEnergyOut && energyA == 0 && energyB == 0) {
            // Running out of energy ends the battle only when both robots are in the energy-out
            // action and both energies are exactly 0, with the same truncated hit point
            // comparison.
            if ((int)hitA == (int)hitB) {
                gameresult = 1;
            } else if ((int)hitA > (int)hitB) {
                gameresult = 2;
            } else {
                gameresult = 3;
            }
        }
        //＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊＊

        // 再生時に終了判定をする
        if (IsFlag(VsBattleManager.FlagType.SeqEnd) || gameresult != 0) {
            Debug.Log("Time:" + mGameTimeModule.GetGameTime());
            // A recorded SeqEnd step ends the battle even when no result was found in this call;
            // in that case no message or count follows.
            isEnd = true;
        }

        // 再生を行ってない時は引き分けを表示する
        if (!result) {
            // 引き分け
            if (gameresult == 1) {
                // The end message waits 2 seconds after a knockout or energy-out but appears at
                // once on time-out; both robots' save records are updated in the same call.
                StartCoroutine(GameEndMessageDraw(timeout ? 0f : 2f, timeout));
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleDrawCount(indexA);
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleDrawCount(indexB);
            }
            // 勝敗あり
            if (gameresult == 2) {
                StartCoroutine(GameEndMessageWin1(timeout ? 0f : 2f, timeout, robotNameA));
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleWinCount(indexA);
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleLoseCount(indexB);
            }
            // 勝敗あり
            if (gameresult == 3) {
                StartCoroutine(GameEndMessageWin2(timeout ? 0f : 2f, timeout, robotNameB));
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleLoseCount(indexA);
                SingletonMonoBehaviour<SaveManager>.Instance.AddBattleWinCount(indexB);
            }
        }

        return isEnd;
    }

    private IEnumerator GameEndMessageDraw(float waitTime, bool isTimeup) {
        // Shows the message, waits 2 more seconds, shows the tap prompt and then polls touch or
        // left mouse release every frame with no exit of its own; ExitGame's scene load follows
        // the tap.
        yield return new WaitForSeconds(waitTime);
        mBattleMessage.SetMessageDrawGame(isTimeup);
        yield return new WaitForSeconds(2f);
        mBattleMessage.SetMessageTapScreen("EndDrawMessPanel");
        for(;;) {
            if (Input.touchCount > 0 || Input.GetMouseButtonUp(0)) {
                ExitGame();
            }
            yield return null;
        }
    }
    private IEnumerator GameEndMessageWin1(float waitTime, bool isTimeup, string name) {
        yield return new WaitForSeconds(waitTime);
        mBattleMessage.SetMessageWin1(name, isTimeup);
        yield return new WaitForSeconds(2f);
        mBattleMessage.SetMessageTapScreen("EndWin1MessPanel");
        for (;;) {
            if (Input.touchCount > 0 || Input.GetMouseButtonUp(0)) {
                ExitGame();
            }
            yield return null;
        }
    }
    private IEnumerator GameEndMessageWin2(float waitTime, bool isTimeup, string name) {
        yield return new WaitForSeconds(waitTime);
        mBattleMessage.SetMessageWin2(name, isTimeup);
        yield return new WaitForSeconds(2f);
        mBattleMessage.SetMessageTapScreen("EndWin2MessPanel");
        for (;;) {
            if (Input.touchCount > 0 || Input.GetMouseButtonUp(0)) {
                ExitGame();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Exits the game.
    /// </summary>
    private void ExitGame() {
        // Speed is reset to x1 and battle sound blocked and stopped before the hangar scene is
        // loaded.
        mAnimSpeedModule.SetAnimationSpeedx1();
        SoundManager.Instance.BATTLEblock = true;
        SoundManager.Instance.StopBATTLE();
        SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
        GameManager.GameLoadLevel("RcHangarNgui");
    }


    //
    // ゲーム終了したかどうか（単独シーン再生処理）
    //
    private bool IsGameEndMenu() {
        bool isEnd = false;

        // Advances the clock one step and, once time runs out, re-initializes it with 0 and
        // reports true.
        mGameTimeModule.AddGameTime(GetDeltatime());
        if (mGameTimeModule.IsTimeEnd()) {
            mGameTimeModule.Init(0);
            isEnd = true;
        }

        return isEnd;
    }




    //
    // ロボットの行動コルーチン起動
    //
    private void StartRobotRoutine() {
        // Starts both robots' action routines in player order, at the moment the battle leaves its
        // start wait.
        for (int player = 0; player < 2; player++) {
            robotCharacter[player].StartRobotAction();
        }
    }

    //
    // フレーム管理用
    //
    /// <summary>
    /// Gets the deltatime.
    /// </summary>
    /// <returns>The deltatime.</returns>
    public int GetDeltatime() {
        // Each call counts as one frame, so the time limit and the recorded times are in steps
        // rather than seconds.
        return 1;
    }

    private void CheckResultMode() {
        // Result mode ends here: both selected robots are deleted from the save, the mode is
        // cleared and the application quits.
        if (SingletonMonoBehaviour<SaveManager>.Instance.IsResultMode()) {
            //対戦したロボットを削除して終了する
            int idxA = SingletonMonoBehaviour<SaveManager>.Instance.GetVsSelectRobotIndex(0);
            int idxB = SingletonMonoBehaviour<SaveManager>.Instance.GetVsSelectRobotIndex(1);
            SingletonMonoBehaviour<SaveManager>.Instance.DeleteRobot(idxA);
            SingletonMonoBehaviour<SaveManager>.Instance.DeleteRobot(idxB);
            SingletonMonoBehaviour<SaveManager>.Instance.ClearResultMode();

            Application.Quit();
        }
    }

    /// <summary>
    /// Adds the shot.
    /// </summary>
    /// <param name="shot">Shot.</param>
    public void AddShot(ShotBase shot) {
        // Shots are appended in creation order; their position in this list is the index
        // ReadResultData matches to recorded balls.
        mShotList.Add(shot);
    }

    /// <summary>
    /// Gets the shot index.
    /// </summary>
    /// <returns>The shot index.</returns>
    public int GetShotIndex() {
        // The count before a new shot is added, so a caller reading it first gets the index the
        // shot will take.
        return mShotList.Count;
    }
    /// <summary>
    /// Resets the shot index.
    /// </summary>
    public void ResetShotIndex() {
        // Clearing restarts numbering at 0; the Result path does this before the simulation and
        // again before the replay.
        mShotList.Clear();
    }

    private void DestroyBallAll() {
        GameObject[] ball = GameObject.FindGameObjectsWithTag("BallTag");
        foreach (GameObject g in ball) {
            // Each BallTag object is killed through its ShotBase, before GameSeqResult destroys
            // the tagged objects directly.
            ShotBase shot = g.GetComponent<ShotBase>();
            shot.Kill();
        }
    }

    //飛んでいるかを返すだけ
    /// <summary>
    /// Determines whether this instance is player fly the specified playerIndex.
    /// </summary>
    /// <returns><c>true</c> if this instance is player fly the specified playerIndex; otherwise, <c>false</c>.</returns>
    /// <param name="playerIndex">Player index.</param>
    public bool IsPlayerFly(int playerIndex) {
        return robotCharacter[playerIndex].IsFly();
    }

    //軌跡を当たり判定しないようにするのに使用
    /// <summary>
    /// Determines whether this instance is target use shield the specified playerIndex.
    /// </summary>
    /// <returns><c>true</c> if this instance is target use shield the specified playerIndex; otherwise, <c>false</c>.</returns>
    /// <param name="playerIndex">Player index.</param>
    public bool IsTargetUseShield(int playerIndex) {
        // The shield is tested in either slot.
        if (robotCharacter[playerIndex].GetRobotData().Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ||
            robotCharacter[playerIndex].GetRobotData().Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD) {
            return true;
        }
        return false;
    }
    //
    // カラーデータのアクセサ
    //
    public ColorData GetColorData() { return mColorData; }

    /// <summary>
    /// Stops the robot character.
    /// </summary>
    private void StopRobotCharacter() {
        // Walks the whole array, so both robot slots must be filled when a pause starts or ends.
        for (int i = 0; i < robotCharacter.Length; i++) {
            robotCharacter[i].StopRobotCharacter();
        }
    }
    /// <summary>
    /// Starts the robot character.
    /// </summary>
    private void StartRobotCharacter() {
        for (int i = 0; i < robotCharacter.Length; i++) {
            robotCharacter[i].StartRobotCharacter();
        }
    }

    /// <summary>
    /// Sets the vp debug window on.
    /// </summary>
    public void SetVpDebugWindowOn() {
        mVpDebugWindow.SetActive(true);
    }

    /// <summary>
    /// Sets the vp debug window off.
    /// </summary>
    public void SetVpDebugWindowOff() {
        mVpDebugWindow.SetActive(false);
    }

    private void CreateOption() {
        // Adds the options prefab under the object named NGUI Root and keeps the prefab's local
        // position.
        GameObject parent = GameObject.Find("NGUI Root");
        GameObject origin = (GameObject)Resources.Load("Option/OptionManager");

        GameObject opt = NGUITools.AddChild(parent, origin);
        opt.transform.localPosition = origin.transform.localPosition;
    }

    public bool IsAnimSpeed2() {
        // x2 is offered when any higher speed is unlocked as well, x4 when x4 or x8 is, and x8
        // only when x8 itself is.
        return (mIsSpeedx2 || mIsSpeedx4 || mIsSpeedx8) ? true : false;
    }
    public bool IsAnimSpeed4() {
        return (mIsSpeedx4 || mIsSpeedx8) ? true : false;
    }
    public bool IsAnimSpeed8() {
        return mIsSpeedx8 ? true : false;
    }





    //
    // 構造体
    //
    struct FuncData {
        /// <summary>
        /// Pairs a sequence with its per-frame handler for the table built in Update.
        /// </summary>
        public VsBattleManager.GameSequence gameSeq;
        public Execute exe;
        public FuncData(GameSequence s, Execute e) {
            gameSeq = s;
            exe = e;
        }
    }
    struct FuncDataSet {
        /// <summary>
        /// Pairs a sequence with an Init or Term hook for the tables built in SetGameSeq.
        /// </summary>
        public VsBattleManager.GameSequence gameSeq;
        public ExecuteSet exe;
        public FuncDataSet(GameSequence s, ExecuteSet e) {
            gameSeq = s;
            exe = e;
        }
    }
    delegate void Execute();
    /// <summary>
    /// Hooks receive the sequence being left and the one being entered, which is how the ExitCheck
    /// and BreakPoint Init hooks know what to return to.
    /// </summary>
    delegate void ExecuteSet(GameSequence seqOld, GameSequence seqNew);
}
