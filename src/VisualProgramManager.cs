/*
 * Runs the visual programming editor: a grid of command cells that the player fills in, edits,
 * moves and clears for the robot chosen in the save data. Other components report clicks, taps and
 * menu picks by calling the public SetFlag helpers. Update reads those flags through the handler
 * for the current VpSequence and then clears them all, so each flag lasts one frame. State changes
 * go through SetVpSeq, which runs the old state's Term and the new state's Init hooks. The program
 * lives in a CommandInfo grid that is mirrored each frame onto one VpCommand display object per
 * cell. Edits are pushed to CommandInfoBackup for undo and redo, and they are saved to SaveManager
 * on exit.
 */
using UnityEngine;

public class VisualProgramManager : SingletonMonoBehaviour<VisualProgramManager> 
{
	/// <summary>
	/// Parameterless handler type stored in the FuncData dispatch tables for per-frame, Init and
	/// Term work.
	/// </summary>
	private delegate void Execute();
	
	/// <summary>
	/// Each value indexes one boolean in flagModule. FlagTypeNum must stay last, because Start
	/// sizes the module with it and SetFlag rejects anything at or beyond it. All flags are cleared
	/// at the end of every Update, so a button press is only seen during the frame it is raised.
	/// </summary>
	public enum FlagType
	{
		OpenCreateVpCommand,		//CreateOn時
		OpenEditVpCommand,
		ButtonTabCommand,			//ボタン押した瞬間にフラグON
		ButtonTabLine,
		ButtonTabConnecter,
		FlagTypeOpenCreateCancel,
		FlagTypeOpenCreateMenuOnMouse,
		ButtonExit,
		ButtonUndo,
		ButtonRedo,
		ButtonTrace,
		ButtonSave,
		ButtonClear,
		SelectCommandIcon,
		ButtonDelete,
		ButtonOk,
		SelectSub1,
		SelectSub2,
		FlagTypeOnMouseDown,
		FlagTypeOnMouseOver,
		ButtonYes,
		ButtonNo,
		ButtonOption,
		SelectLine,
		SelectConnect,
		ButtonEdit,
		ButtonDummy,
		BoardMoveUp,
		BoardMoveDown,
		BoardMoveRight,
		BoardMoveLeft,
		OptionStart,
		OptionEnd,
		FlagTypeNum
	}
	
	/// <summary>
	/// Editor states. Every state except Num has a per-frame handler in Update, and every state
	/// except Option and Num also has Init and Term hooks in SetVpSeq.
	/// </summary>
	public enum VpSequence
	{
		None,				//アイコン押下待ち
		CommandCreate,		//コマンド作成中
		CommandEdit,		//コマンド編集中
		DellAllInfomaion,	//全コマンド削除（確認）
		CommandMove,		//コマンド移動モード
		CommandMoving,		//コマンド移動中
		ErrorMessage,
		ExitInfomation,
		Option,
		Num
	}
	
	/// <summary>
	/// Pairs a state with the handler to run for it; SetVpSeq and Update scan arrays of these and
	/// call each entry whose state matches.
	/// </summary>
	private struct FuncData
	{
		public VpSequence	VpSeq;
		public Execute		Exe;
		
		public FuncData(VpSequence s, Execute e)
		{
			VpSeq = s;
			Exe = e;
		}
	}
	
	/// <summary>
	/// Selects one of the three panels (command, line, connector) that the create and edit menus
	/// each show one at a time.
	/// </summary>
	public enum MenuIndex
	{
		Command,
		Line,
		Connecter,
		Num
	}

	public GameObject     	vpCommandMain;
	public InputManager   	inputManager;
	
	/// <summary>
	/// Change this only through SetVpSeq; assigning it directly skips the Term and Init hooks that
	/// show and hide panels and set selection colours.
	/// </summary>
	public VpSequence 		vpSeq;
	/// <summary>
	/// The state that was active before the last SetVpSeq; VpSeqOption returns to it when the
	/// option screen closes.
	/// </summary>
	public VpSequence 		vpSeqOld;
	
	/// <summary>
	/// The cell being created or edited. It is copied from buttonVpCommand when the create or edit
	/// menu opens, and later read by that menu's Init, Term and handler.
	/// </summary>
	private VpCommand   	selectVpCommand;
	/// <summary>
	/// The cell under the last press. Tap actions fire only when it equals buttonVpCommand, so a
	/// press that is released on a different cell does nothing. VpSeqNoneInit resets it to null.
	/// </summary>
	private VpCommand   	mouseDownVpCommand;
	/// <summary>
	/// The cell that the drag was last applied from. CommandMovingControl compares it with the cell
	/// under the finger to work out how far to shift the lifted cells.
	/// </summary>
	private VpCommand   	movingVpCommand;
	/// <summary>
	/// The cell where the current drag began; on release it is compared with movingVpCommand to
	/// decide whether anything moved.
	/// </summary>
	private VpCommand   	moveVpCommand;
	/// <summary>
	/// The most recent cell reported by the open-create, open-edit or mouse-over calls. Because
	/// mouse-over keeps updating it, it follows the finger during a drag.
	/// </summary>
	private VpCommand   	buttonVpCommand;
	/// <summary>
	/// Command type picked from the create menu; it is stored before SelectCommandIcon is raised
	/// and read by VpSeqCommandCreate.
	/// </summary>
	private CommandInfo.CommandType selectVpIcon;
	/// <summary>
	/// One shared slot for the SelectSub1, SelectSub2 and SelectLine picks. Only one of those flags
	/// is handled per frame, so it holds the value for whichever one is raised.
	/// </summary>
	private int	selectMenuIndex;
	
	public GameObject 	mCreateMenuCommand;
	public GameObject 	mCreateMenuLine;
	public GameObject 	mCreateMenuConnecter;
	public GameObject 	mEditMenuCommand;
	public GameObject 	mEditMenuLine;
	public GameObject 	mEditMenuConnecter;

	public VpInfomation	mInfomation;

	public UILabel 		mVpRobotName;
	
	public VpCommand 	vpCommandPrefabs;
	
	/// <summary>
	/// Kept across openings, so the create menu reopens on the tab that was used last.
	/// </summary>
	private MenuIndex 	createMenuIndex;

	public GameObject 	mEditSub1Cursor;
	public GameObject 	mEditSub2Cursor;
	public GameObject 	mEditLineCursor;
	public GameObject 	mEditConnectCursor;
	
	public VpEditTitleName	mEditTitleName;
	
	/// <summary>
	/// cmdInfo is the live program. cmdInfoMove holds the cells lifted out of it while in move
	/// mode. cmdInfoBackup holds the snapshots that Undo and Redo step through.
	/// </summary>
	private FlagModule		flagModule = new FlagModule();
	private CommandInfo 	cmdInfo = new CommandInfo();
	private CommandInfo		cmdInfoMove = new CommandInfo();
	private CommandInfoBackup	cmdInfoBackup = new CommandInfoBackup();
	
	/// <summary>
	/// One display object per grid cell, indexed the same way as cmdInfo and filled in by Start.
	/// </summary>
	private VpCommand[,]		mVpCommandList = new VpCommand[CommandInfo.MassNumX, CommandInfo.MassNumY];
	private EditMenuModule 	mEditMenuModule = new EditMenuModule();
	
	/// <summary>
	/// Index of the next trace step that NextTraceError will show for this robot.
	/// </summary>
	private int		traceCount;
	private int		robotIndex;
	
	/// <summary>
	/// Panning limits per unit of zoom above 1. AdjustVpCommandPosition multiplies these by (scale
	/// - 1), and mBoardOverEnd adds a fixed allowance to the downward limit.
	/// </summary>
	private float	mBoardOverRight = 450.0f;
	private float	mBoardOverLeft = -450.0f;
	private float	mBoardOverTop = -280.0f;
	private float	mBoardOverDown = 1230.0f;
	private float	mBoardOverEnd = 1000.0f;
	
	//*********************************************************************
	//**  
	//*********************************************************************
	void Awake()
	{
		// Builds the option manager in Awake, so it exists before any Start runs.
		CreateOption();
	}
	
	void Start()
	{
		// コマンド情報の初期化
		cmdInfo.Init();
		// The move buffer starts empty; cells are copied into it only when move mode lifts them.
		cmdInfoMove.Init();
		// ロボット選択、コマンド情報をロード
		robotIndex = SaveManager.Instance.GetVpSelectRobotIndex();
		// Loads the chosen robot's program. This must come before the backup baseline and the grid
		// objects are created, because both read cmdInfo.
		cmdInfo.LoadSaveData(robotIndex);

		// バックアップコマンド情報
		cmdInfoBackup.Init();

		// シーケンスの初期化
		SetVpSeq(VpSequence.None);
		
		// フラグの初期化
		flagModule.Init((int)FlagType.FlagTypeNum);
		
		// シーケンス内部変数の初期化
		createMenuIndex = MenuIndex.Command;
		traceCount = 0;
		
		int	weapon1Index = SaveManager.Instance.GetRobotWeapon1Index(robotIndex);
		int	weapon2Index = SaveManager.Instance.GetRobotWeapon2Index(robotIndex);
		int	legIndex = SaveManager.Instance.GetRobotLegIndex(robotIndex);
		// エディトメニューの初期化（robot index）
		mEditMenuModule.Init(weapon1Index, weapon2Index, legIndex);

		// バックアップ情報を一つ前を基準に設定
		SetFisetBackupCmdInfo();

		// VPコマンド、表示用オブジェクト作成
		for(int x = 0; x < CommandInfo.MassNumX; x++)
		{
			for(int y = 0; y < CommandInfo.MassNumY; y++)
			{
				// Each display object is created with the cell data loaded above, so the grid
				// matches the saved program in the first frame.
				mVpCommandList[x, y] = CreateVpCommand(x, y);
			}
		}

		// ロボット名表示
		mVpRobotName.text = SaveManager.Instance.GetRobotName(robotIndex);

		// エラーメッセージ表示開始
		startErrorMessage();
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	void Update()
	{
		// Per-frame dispatch table. It is rebuilt on every call and scanned for the current state.
		FuncData[] list = 
		{
			new FuncData(VpSequence.None, 					VpSeqNone), 
			new FuncData(VpSequence.CommandCreate, 			VpSeqCommandCreate), 
			new FuncData(VpSequence.CommandEdit, 	 		VpSeqCommandEdit), 
			new FuncData(VpSequence.DellAllInfomaion,		VpSeqDellAllInfomation),
			new FuncData(VpSequence.CommandMove,			VpSeqCommandMove),
			new FuncData(VpSequence.CommandMoving, 			VpSeqCommandMoving),
			new FuncData(VpSequence.ErrorMessage,			VpSeqErrorMessage),
			new FuncData(VpSequence.ExitInfomation,			VpSeqExitInfomation),
			new FuncData(VpSequence.Option,					VpSeqOption),
		};

		// vpSeq is re-read for every entry. If a handler switches to a state that comes later in
		// this array, that state's handler also runs in the same frame and sees the same flags.
		// For example, None going into CommandMove runs VpSeqCommandMove at once. This is why
		// VpSeqCommandMoveInit clears OpenEditVpCommand.
		foreach (FuncData data in list)
		{
			if (data.VpSeq == vpSeq)
			{
				data.Exe();
			}
		}
		// オプション遷移
		UpdateCheckOption();
		// 毎度更新するもの
		UpdateCommandSpriteAll();
		// push フラグ解除
		flagModule.Clear();
	}
	
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlag(FlagType flagTypeIndex, bool value)
	{
		// A value at or beyond FlagTypeNum is logged and dropped instead of being passed to the
		// flag module.
		if ((int)flagTypeIndex < (int)FlagType.FlagTypeNum)
		{
			flagModule.SetFlag((int)flagTypeIndex, value);
		}
		else
		{
			Debug.Log("SetFlag ERR:" + flagTypeIndex + " value:" + value + " index:" + (int)flagTypeIndex);
		}
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public bool IsFlag(FlagType flagTypeIndex)
	{
		return flagModule.IsFlag((int)flagTypeIndex);
	}
	//*********************************************************************
	//**
	//*********************************************************************
	public void SetFlagOpenCreateVpCommand(VpCommand vpCommand)
	{
		// The target cell is stored before the flag is raised, so the handler that sees the flag
		// later in Update reads the matching cell.
		buttonVpCommand = vpCommand;
		SetFlag(FlagType.OpenCreateVpCommand, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagOpenEditVpCommand(VpCommand vpCommand)
	{
		buttonVpCommand = vpCommand;
		SetFlag(FlagType.OpenEditVpCommand, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagSelectTypeIcon(CommandInfo.CommandType icon)
	{
		// Same pattern: the picked icon is stored first, then the flag tells VpSeqCommandCreate to
		// use it.
		selectVpIcon = icon;
		SetFlag(FlagType.SelectCommandIcon,true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagSelectSub1(int index)
	{
		// Sub1, Sub2 and line picks share selectMenuIndex; the flag that is raised tells the edit
		// handler which menu the index belongs to.
		selectMenuIndex = index;
		SetFlag(FlagType.SelectSub1, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagSelectSub2(int index)
	{
		selectMenuIndex = index;
		SetFlag(FlagType.SelectSub2, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagSelectLine(int index)
	{
		selectMenuIndex = index;
		SetFlag(FlagType.SelectLine, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagOnMouseDown(VpCommand vpCommand)
	{
		// Records where the press began; tap handlers later compare it with buttonVpCommand.
		mouseDownVpCommand = vpCommand;
		SetFlag(FlagType.FlagTypeOnMouseDown, true);
	}
	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetFlagOnMouseOver(VpCommand vpCommand)
	{
		// Mouse-over only moves buttonVpCommand. This is how a drag keeps reporting the cell under
		// the finger to CommandMovingControl.
		buttonVpCommand = vpCommand;
		SetFlag(FlagType.FlagTypeOnMouseOver, true);
	}
	
	//*********************************************************************
	//**  
	//*********************************************************************
	public VpSequence GEtVpSeq()
	{
		return vpSeq;
	}

	//*********************************************************************
	//**  
	//*********************************************************************
	public void SetVpSeq(VpSequence seq)
	{
		// Init and Term tables. Option has no entry in either, so entering or leaving it runs no
		// hook of its own.
		FuncData[] seqInitList = 
		{
			new FuncData(VpSequence.None, 					VpSeqNoneInit), 
			new FuncData(VpSequence.CommandCreate, 			VpSeqCommandCreateInit), 
			new FuncData(VpSequence.CommandEdit, 	 		VpSeqCommandEditInit), 
			new FuncData(VpSequence.DellAllInfomaion,		VpSeqDellAllInfomationInit),
			new FuncData(VpSequence.CommandMove,			VpSeqCommandMoveInit),
			new FuncData(VpSequence.CommandMoving,			VpSeqCommandMovingInit),
			new FuncData(VpSequence.ErrorMessage,			VpSeqErrorMessageInit),
			new FuncData(VpSequence.ExitInfomation,			VpSeqExitInfomationInit),
		};
		FuncData[] seqTermList = 
		{
			new FuncData(VpSequence.None, 					VpSeqNoneTerm), 
			new FuncData(VpSequence.CommandCreate, 			VpSeqCommandCreateTerm), 
			new FuncData(VpSequence.CommandEdit, 	 		VpSeqCommandEditTerm), 
			new FuncData(VpSequence.DellAllInfomaion,		VpSeqDellAllInfomationTerm),
			new FuncData(VpSequence.CommandMove,			VpSeqCommandMoveTerm),
			new FuncData(VpSequence.CommandMoving,			VpSeqCommandMovingTerm),
			new FuncData(VpSequence.ErrorMessage,			VpSeqErrorMessageTerm),
			new FuncData(VpSequence.ExitInfomation,			VpSeqExitInfomationTerm),
		};
		
		// ヴァリューチェンジ前のシークエンス開放
		if (seq != VpSequence.Option)
		{
			// When entering Option the current state is not torn down. Its panels stay up under
			// the option screen, ready for the return.
			foreach (FuncData data in seqTermList) 
			{
				if (data.VpSeq == vpSeq) 
				{
					data.Exe();
				}
			}
		}

		Debug.Log("VpSeq " + vpSeq + " -> " + seq);
		// The order is fixed: the old state's Term runs first, then both fields are updated, then
		// the new state's Init runs. Init hooks can therefore rely on vpSeq already being the new
		// state.
		vpSeqOld = vpSeq;
		vpSeq = seq;
		
		// ヴァリューチェンジ後のシークエンス開始
		if (vpSeqOld != VpSequence.Option)
		{
			// When leaving Option the returning state's Init is skipped, because its Term never
			// ran; the state simply resumes. For example, Edit to Option to Edit keeps the edit
			// menu and the cursors unchanged.
			foreach (FuncData data in seqInitList) 
			{
				if (data.VpSeq == vpSeq) 
				{
					data.Exe();
				}
			}
		}
		
		// チュートリアルの遷移チェック
		if ((vpSeq != VpSequence.Option) && (vpSeqOld != VpSequence.Option))
		{
			// The tutorial is asked to re-check only on real editor transitions, not on opening or
			// closing the option screen.
			TutorialManager.Instance.RequestCheckTutorial();
		}
	}
	
	//*********************************************************************
	// シークエンス動作:None	ボタン押下待ち
	//*********************************************************************
	void VpSeqNone()
	{
		
		// Buttons are checked in priority order, and only the first one raised is handled. Exit,
		// undo, redo, trace and clear always work. Panning, zoom, move mode and opening menus are
		// only handled while the tutorial's play index is 0.
		if (IsFlag(FlagType.ButtonExit))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Exit, false);
			SetVpSeq(VpSequence.ExitInfomation);
		}
		else if (IsFlag(FlagType.ButtonUndo))
		{
			// Undo and Redo rewrite cmdInfo in place; the display grid picks up the change in this
			// frame's UpdateCommandSpriteAll.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// Undo
			cmdInfoBackup.Undo(cmdInfo);
		}
		else if (IsFlag(FlagType.ButtonRedo))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// Redo
			cmdInfoBackup.Redo(cmdInfo);
		}
		else if (IsFlag(FlagType.ButtonTrace))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// NextErrorTrace
			NextTraceError();
		}
		else if (IsFlag(FlagType.ButtonClear))
		{
			// Clearing the board only opens the confirmation; the cells are wiped in
			// VpSeqDellAllInfomation after Yes.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			SetVpSeq(VpSequence.DellAllInfomaion);
		}
		else if (TutorialManager.Instance.GetPlayIndex() == 0)
		{
			// エディット中は一部動作を制限
			// Swipe
			if (inputManager.IsLenSwipeFlag()) 
			{
				// VPコマンド位置調整
				LenSwipeControl();
			}
			else if(inputManager.IsPinchFlag())
			{
				// VPコマンドピンチ（ズームイン、ズームアウト）
				PinchControl();
			}
			else if (inputManager.IsLongTapFlag())
			{
				// A long tap enters move mode only if it is still on the cell where the press
				// began.
				if (mouseDownVpCommand == buttonVpCommand)
				{
					// Empty cells cannot start a move; only a cell whose type is not
					// CommandTypeNone is lifted.
					if (cmdInfo.GetCommandType(buttonVpCommand.GetPosX(), buttonVpCommand.GetPosY()) != CommandInfo.CommandType.CommandTypeNone)
					{
						// The move buffer is emptied first, so only cells lifted in this move
						// session are carried.
						cmdInfoMove.InitCmdInfoAll();
						SetCommandMoveItem(buttonVpCommand);
						SetVpSeq(VpSequence.CommandMove);
					}
				}
			}
			else if (IsFlag(FlagType.OpenCreateVpCommand))
			{
				// ボタン（選択コマンド）押下
				if (mouseDownVpCommand == buttonVpCommand) 
				{
					// A tap on an empty cell opens the create menu for it, but only when the press
					// and the release landed on the same cell.
					SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
					selectVpCommand = buttonVpCommand;
					SetVpSeq(VpSequence.CommandCreate);
				}
			}
			else if (IsFlag(FlagType.OpenEditVpCommand))
			{
				if (mouseDownVpCommand == buttonVpCommand) 
				{
					SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
					selectVpCommand = buttonVpCommand;
					SetVpSeq(VpSequence.CommandEdit);
				}
			}
		}
	}
	
	//*********************************************************************
	// シークエンス動作:None	初期化
	//*********************************************************************
	void VpSeqNoneInit()
	{
		// Leaves no stale press behind and removes all selection highlights when the editor goes
		// back to idle.
		mouseDownVpCommand = null;
		cmdInfo.ClearSelect();
	}
	
	//*********************************************************************
	// シークエンス動作:None	後始末
	//*********************************************************************
	void VpSeqNoneTerm()
	{

	}
	
	//*********************************************************************
	// シークエンス動作:Create	メニュー選択	Command/Line/Connecter
	//*********************************************************************
	void VpSeqCommandCreate()
	{
		// Swiping pans the board unless the pointer is over the menu, so scrolling the menu does
		// not move the grid.
		if (inputManager.IsSwipeFlag() && !IsFlag(FlagType.FlagTypeOpenCreateMenuOnMouse)) 
		{
			SwipeControl();
		}
		
		// The tab buttons only switch the visible panel and stay in Create. The chosen tab is
		// remembered in createMenuIndex.
		if (IsFlag(FlagType.ButtonTabCommand))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll, false);
			SetCreateMenuIndex(MenuIndex.Command);
		}
		else if (IsFlag(FlagType.ButtonTabLine))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll, false);
			SetCreateMenuIndex(MenuIndex.Line);
		}
		else if (IsFlag(FlagType.ButtonTabConnecter))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Scroll, false);
			SetCreateMenuIndex(MenuIndex.Connecter);
		}
		else if (IsFlag(FlagType.SelectCommandIcon))
		{
			// コマンド(コネクター、ライン)をセット
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
			// 作成のためにサブ１、２をデフォルトで作る
			SetCommandInfoDefault(selectVpCommand.GetPosX(), selectVpCommand.GetPosY(), selectVpIcon);
			// バックアップ
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
			// The new cell gets the first Sub1 and Sub2 options for its type and is pushed as an
			// undo step. Going back to None runs the Create Term, which hides the menu and the
			// highlight.
			SetVpSeq(VpSequence.None);
		}
		else if (IsFlag(FlagType.ButtonDummy))
		{
			// 穴
		}
		else if (IsFlag(FlagType.FlagTypeOpenCreateCancel) || inputManager.IsBackButton())
		{
			// Cancel and the device back button both leave Create without changing the cell.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back, false);
			SetVpSeq(VpSequence.None);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:Create	初期化
	//*********************************************************************
	void VpSeqCommandCreateInit()
	{
		// Shows the tab used last and highlights the target cell. Create Term undoes both.
		SetCreateMenuIndex(createMenuIndex);
		ChangeCommandColor(selectVpCommand, true);
	}
	
	//*********************************************************************
	// シークエンス動作:Create	後始末
	//*********************************************************************
	void VpSeqCommandCreateTerm()
	{
		// All three create panels are hidden, whichever one is active, then the highlight is
		// removed.
		mCreateMenuCommand.SetActive(false);
		mCreateMenuLine.SetActive(false);
		mCreateMenuConnecter.SetActive(false);
		
		ChangeCommandColor(selectVpCommand, false);
	}
	
	//*********************************************************************
	// シークエンス動作:Edit	サブ1、2、ラインセレクター
	//*********************************************************************
	void VpSeqCommandEdit()
	{
		// Same rule as in Create: the board pans unless the pointer is over the menu.
		if (inputManager.IsSwipeFlag() && !IsFlag(FlagType.FlagTypeOpenCreateMenuOnMouse)) 
		{
			SwipeControl();
		}
		
		if (IsFlag(FlagType.ButtonClear))
		{
			// Clear in the edit menu resets the cell to CommandTypeNone with that type's default
			// subs, and records an undo step.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonA, false);
			// デフォルトに戻す、選択
			SetCommandInfoDefault(selectVpCommand.GetPosX(),
			                      selectVpCommand.GetPosY(),
			                      CommandInfo.CommandType.CommandTypeNone);
			// バックアップ
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
			SetVpSeq(VpSequence.None);
		}
		else if (IsFlag(FlagType.ButtonYes))
		{
			// Yes writes the edit menu's working copy into the cell. Until then, picks in the edit
			// menu do not touch cmdInfo.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui, false);
			// コマンド情報をセット
			cmdInfo.CopyCmdInfo(selectVpCommand.GetPosX(),
								selectVpCommand.GetPosY(), 
								mEditMenuModule.GetEditCmdInfo());
			// バックアップ
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
			SetVpSeq(VpSequence.None);
		}
		else if (IsFlag(FlagType.SelectSub1))
		{
			// Changing Sub1 can change which Sub2 item is current, so both cursors are re-parented
			// to the items the menu now reports.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// サブメニューパラメータの状態セット
			mEditMenuModule.SetMenuSub1Index(selectMenuIndex);
			// カーソル位置を合わす
			mEditSub1Cursor.transform.parent = mEditMenuModule.GetCursor1Transform();
			// Zero local position and unit scale put the cursor exactly on its new parent item.
			mEditSub1Cursor.transform.localPosition = Vector3.zero;
			mEditSub1Cursor.transform.localScale = Vector3.one;
			mEditSub2Cursor.transform.parent = mEditMenuModule.GetCursor2Transform();
			mEditSub2Cursor.transform.localPosition = Vector3.zero;
			mEditSub2Cursor.transform.localScale = Vector3.one;
			
		}
		else if (IsFlag(FlagType.SelectSub2))
		{
			// A Sub2 pick moves only the Sub2 cursor; Sub1 stays as it is.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// サブメニュー2パラメータの状態セット
			mEditMenuModule.SetMenuSub2Index(selectMenuIndex);
			// カーソル位置を合わす
			mEditSub2Cursor.transform.parent = mEditMenuModule.GetCursor2Transform();
			mEditSub2Cursor.transform.localPosition = Vector3.zero;
			mEditSub2Cursor.transform.localScale = Vector3.one;
		}
		else if (IsFlag(FlagType.SelectLine))
		{
			// Line cells have a single option list with its own cursor.
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_CommonB, false);
			// サブメニュー3パラメータの状態セット
			mEditMenuModule.SetMenuLineIndex(selectMenuIndex);
			// カーソル位置を合わす
			mEditLineCursor.transform.parent = mEditMenuModule.GetCursorLineTransform();
			mEditLineCursor.transform.localPosition = Vector3.zero;
			mEditLineCursor.transform.localScale = Vector3.one;
		}
		else if (IsFlag(FlagType.ButtonDummy))
		{
			// 穴
		}
		else if (IsFlag(FlagType.FlagTypeOpenCreateCancel) || inputManager.IsBackButton())
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back, false);
			SetVpSeq(VpSequence.None);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:Edit	初期化
	//*********************************************************************
	void VpSeqCommandEditInit()
	{
		// Reads the cell's current data and picks the panel from its type. Only the command panel
		// uses both cursors and the title sprite, the line panel uses the line cursor, and the
		// connector panel needs no cursor setup here.
		CommandInfo.CmdInfo	editCmdInfo = cmdInfo.GetCmdInfo(selectVpCommand.GetPosX(),
															 selectVpCommand.GetPosY());
		MenuIndex menu = ChangeMenuIndex(editCmdInfo.cmdType);
		SetEditMenuIndex(menu);
		switch (menu) 
		{
		case MenuIndex.Command:
			mEditMenuModule.OpenCommandEdit(editCmdInfo);
			// カーソルを初期化
			mEditSub1Cursor.transform.parent = mEditMenuModule.GetCursor1Transform();
			mEditSub1Cursor.transform.localPosition = Vector3.zero;
			mEditSub1Cursor.transform.localScale = Vector3.one;
			mEditSub2Cursor.transform.parent = mEditMenuModule.GetCursor2Transform();
			mEditSub2Cursor.transform.localPosition = Vector3.zero;
			mEditSub2Cursor.transform.localScale = Vector3.one;
			// スプライトマネージャ
			mEditTitleName.SetSpriteIndex(editCmdInfo.cmdType);
			break;
		case MenuIndex.Line:
			mEditMenuModule.OpenLineEdit(editCmdInfo);
			// カーソルを初期化
			mEditLineCursor.transform.parent = mEditMenuModule.GetCursorLineTransform();
			mEditLineCursor.transform.localPosition = Vector3.zero;
			mEditLineCursor.transform.localScale = Vector3.one;
			break;
		case MenuIndex.Connecter:
			mEditMenuModule.OpenConnectEdit(editCmdInfo);
			break;
		default:break;
		}

		// 選択コマンドの色を変える
		ChangeCommandColor(selectVpCommand, true);
	}
	
	//*********************************************************************
	// シークエンス動作:Edit	後始末
	//*********************************************************************
	void VpSeqCommandEditTerm()
	{
		// All three edit panels are hidden, whichever one is active, and the cell's highlight is
		// removed.
		mEditMenuCommand.SetActive(false);
		mEditMenuLine.SetActive(false);
		mEditMenuConnecter.SetActive(false);
		// 選択コマンドの色を戻す
		ChangeCommandColor(selectVpCommand, false);
	}
	
	//*********************************************************************
	// シークエンス動作:全コマンド削除	確認待ち
	//*********************************************************************
	void VpSeqDellAllInfomation()
	{
		// Yes wipes every cell and records the empty board as an undo step, so the wipe can be
		// undone.
		if (IsFlag(FlagType.ButtonYes))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui, false);
			cmdInfo.InitCmdInfoAll();
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
			SetVpSeq(VpSequence.None);
		}
        else if (IsFlag(FlagType.FlagTypeOpenCreateCancel) || inputManager.IsBackButton() || IsFlag(FlagType.ButtonNo))
		{
            // Cancel, No and the back button all return without changing anything.
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back, false);
			// キャンセル
			SetVpSeq(VpSequence.None);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:全コマンド削除	確認中 初期化
	//*********************************************************************
	void VpSeqDellAllInfomationInit()
	{
		// インフォメーション
		mInfomation.gameObject.SetActive(true);
		// 削除確認
		mInfomation.SetInfomationDelete(VisualProgramInfoData.Delete.Del);
	}
	
	//*********************************************************************
	// シークエンス動作:全コマンド削除	確認中 終了
	//*********************************************************************
	void VpSeqDellAllInfomationTerm()
	{
		// Hides the confirmation panel that the Init of this state showed.
		mInfomation.gameObject.SetActive(false);
	}
	
	//*********************************************************************
	// シークエンス動作:エラーメッセージ	確認待ち
	//*********************************************************************
	void VpSeqErrorMessage()
	{
        // The error panel is closed by cancel, back or Yes. The highlighted cell and the board
        // position set by startErrorMessage stay as they are.
        if (IsFlag(FlagType.FlagTypeOpenCreateCancel) || inputManager.IsBackButton() || IsFlag(FlagType.ButtonYes))
		{
			// 終了
			SetVpSeq(VpSequence.None);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:エラーメッセージ	開始
	//*********************************************************************
	void VpSeqErrorMessageInit()
	{
		// インフォメーション
		mInfomation.gameObject.SetActive(true);
		// トレース表示
		int tError = SaveManager.Instance.GetTraceError(robotIndex);
		// The error code is read here. startErrorMessage must therefore enter this state before it
		// resets the saved error to 0.
		mInfomation.SetInfomationTrace(tError);
	}
	
	//*********************************************************************
	// シークエンス動作:エラーメッセージ		終了
	//*********************************************************************
	void VpSeqErrorMessageTerm()
	{
		mInfomation.gameObject.SetActive(false);
	}

	//*********************************************************************
	// シークエンス動作:コマンド移動モード	移動コマンド確保
	//*********************************************************************
	void VpSeqCommandMove()
	{
		// A long-press swipe that starts on a lifted cell begins dragging the lifted group; on any
		// other cell it pans the board instead.
		if (inputManager.IsLenSwipeFlag()) 
		{
			// buttonVpCommand is the cell under the finger, kept current by the mouse-over calls.
			int x = buttonVpCommand.GetPosX();
			int y = buttonVpCommand.GetPosY();
			// 選択されているアイテムを移動
			if (cmdInfoMove.GetCommandSelect(x, y))
			{
				moveVpCommand = buttonVpCommand;
				movingVpCommand = buttonVpCommand;
				SetVpSeq(VpSequence.CommandMoving);
			}
			else
			{
				// VPコマンド位置調整
				LenSwipeControl();
			}
		}
		else if (IsFlag(FlagType.ButtonClear))
		{
			// バックアップ
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
			// Clear ends move mode and records the current state as an undo step. Lifted cells are
			// not copied back here.
			SetVpSeq(VpSequence.None);
		}
		else if (IsFlag(FlagType.OpenEditVpCommand))
		{
			// Taps add or remove cells from the lifted group. The long tap that entered the mode
			// is ignored so it does not undo the first lift.
			if (!inputManager.IsLongTapFlag() && mouseDownVpCommand == buttonVpCommand)
			{
				bool remainFlag = SetCommandMoveItem(buttonVpCommand);
				if (!remainFlag)
				{
					// Once the last lifted cell has been put back, nothing is left to move, so
					// move mode ends.
					SetVpSeq(VpSequence.None);
				}
			}
		}
		else if (IsFlag(FlagType.OpenCreateVpCommand) || inputManager.IsBackButton())
		{
			// 移動リーストを戻す（キャンセル）
			cmdInfo.CopySelect(cmdInfoMove);
			// Cancel copies the lifted cells back from cmdInfoMove, which restores the board to
			// how it was before move mode.
			SetVpSeq(VpSequence.None);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:コマンド移動モード	初期化
	//*********************************************************************
	void VpSeqCommandMoveInit()
	{
		// Clears the flag that may still be set from the tap that entered move mode. Without this,
		// VpSeqCommandMove, which runs later in the same frame, would toggle the first lifted cell
		// back out.
		SetFlag(FlagType.OpenEditVpCommand, false);
		movingVpCommand = mouseDownVpCommand;
	}
	
	//*********************************************************************
	// シークエンス動作:コマンド移動モード	後始末
	//*********************************************************************
	void VpSeqCommandMoveTerm()
	{

	}

	//*********************************************************************
	// シークエンス動作:コマンド移動中	
	//*********************************************************************
	void VpSeqCommandMoving()
	{
		// A new tap while dragging drops back to move mode; the lifted group stays lifted.
		if (IsFlag(FlagType.OpenEditVpCommand) || IsFlag(FlagType.OpenCreateVpCommand))
		{
			SetVpSeq(VpSequence.CommandMove);
		}
		
		// While the finger moves, the lifted cells follow it, and the board-edge flags scroll the
		// board.
		if (inputManager.IsSwipeFlag())
		{
			// 移動中のスワイプは移動先変更
			CommandMovingControl();
			// 画板移動
			SwipeMovingControl();
		}
		else if (inputManager.GetToutchCount() > 1)
		{
			// ２指以上は移動キャンセル
			SetVpSeq(VpSequence.CommandMove);
		}
		else 
		{
			// 移動終了
			bool samePos = moveVpCommand.CheckTheSamePos(movingVpCommand);
			
			// On release, a group that moved is written back into cmdInfo at its new cells and
			// recorded for undo. Released where it began, it stays lifted in move mode.
			if (!samePos)
			{
				// VPコマンド位置変更
				cmdInfo.CopySelect(cmdInfoMove);
				// バックアップ
				cmdInfoBackup.BackupCommandInfo(cmdInfo);
				SetVpSeq(VpSequence.None);
			}
			else
			{
				SetVpSeq(VpSequence.CommandMove);
			}
		}
	}
	
	//*********************************************************************
	// シークエンス動作:コマンド移動中	初期化
	//*********************************************************************
	void VpSeqCommandMovingInit()
	{

	}
	
	//*********************************************************************
	// シークエンス動作:コマンド移動中	後始末
	//*********************************************************************
	void VpSeqCommandMovingTerm()
	{

	}

	//*********************************************************************
	// シークエンス動作:VP画面終了確認	
	//*********************************************************************
	void VpSeqExitInfomation()
	{
		// Yes saves the program, drops the kept intermediate copy and returns to the hangar scene.
		if (IsFlag(FlagType.ButtonYes))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui, false);

			// VP情報を保存して終了
			cmdInfo.WriteSaveData();

			// 途中結果を復習用データベースに残ってる情報を削除
			SaveManager.Instance.DeleteCmdInfoLast();
	
			// Application.LoadLevel loads by scene name; everything in this scene, including this
			// manager, is unloaded.
			Application.LoadLevel("RcHangarNgui");
		}
        else if (IsFlag(FlagType.ButtonNo))
		{
            // No leaves without saving, but keeps the current grid as the intermediate copy.
            // SetFisetBackupCmdInfo uses that copy as an undo step the next time the editor opens.
            SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Back, false);

			// 別レベルから戻った場合、途中結果を復習用データベースに保存
			SaveManager.Instance.SetCmdInfoLast(cmdInfo);

			Application.LoadLevel("RcHangarNgui");
		}
	}

	//*********************************************************************
	// シークエンス動作:VP画面終了確認	初期化
	//*********************************************************************
	void VpSeqExitInfomationInit()
	{
		mInfomation.gameObject.SetActive(true);
		mInfomation.SetInfomationSave(VisualProgramInfoData.Save.Exit);
	}

	//*********************************************************************
	// シークエンス動作:VP画面終了確認	後始末
	//*********************************************************************
	void VpSeqExitInfomationTerm()
	{
		mInfomation.gameObject.SetActive(false);
	}

	//*********************************************************************
	// シークエンス動作:オプション
	//*********************************************************************
	void VpSeqOption()
	{
		// Closing options restores the cursor colours that UpdateCheckOption greyed out, and
		// returns to the saved state without running its Init.
		if (IsFlag(FlagType.OptionEnd))
		{
			ButtonModule.ChangeColorSprite(ButtonModule.Status.On, mEditSub1Cursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.On, mEditSub2Cursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.On, mEditLineCursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.On, mEditConnectCursor.GetComponent<UISprite>());
			SetVpSeq(vpSeqOld);
		}
	}
	
	//*********************************************************************
	// シークエンス動作:Createメニュー切り替え
	//*********************************************************************
	private void SetCreateMenuIndex(MenuIndex index)
	{
		// Hides all three panels first, so exactly one is visible afterwards. An index outside the
		// three leaves them all hidden.
		mCreateMenuCommand.SetActive(false);
		mCreateMenuLine.SetActive(false);
		mCreateMenuConnecter.SetActive(false);
		createMenuIndex = index;
		switch (index)
		{
		case MenuIndex.Command:	mCreateMenuCommand.SetActive(true);break;
		case MenuIndex.Line:mCreateMenuLine.SetActive(true);break;
		case MenuIndex.Connecter: mCreateMenuConnecter.SetActive(true);break;
		default:break;
		}
	}
	
	//*********************************************************************
	// シークエンス動作:Editメニュー切り替え
	//*********************************************************************
	private void SetEditMenuIndex(MenuIndex index)
	{
		// Same pattern for the edit panels, but the index is not stored, because edit always
		// derives it from the cell type.
		mEditMenuCommand.SetActive(false);
		mEditMenuLine.SetActive(false);
		mEditMenuConnecter.SetActive(false);
		switch (index)
		{
		case MenuIndex.Command:	mEditMenuCommand.SetActive(true);break;
		case MenuIndex.Line:	mEditMenuLine.SetActive(true);break;
		case MenuIndex.Connecter: mEditMenuConnecter.SetActive(true);break;
		default:break;
		}
	}
	
	//*********************************************************************
	// コマンド情報からメニュータイプに変換
	//*********************************************************************
	private MenuIndex ChangeMenuIndex(CommandInfo.CommandType cmdType)
	{
		// Every line type maps to Line and every connector type to Connecter. All other types,
		// including CommandTypeNone, fall through to Command.
		MenuIndex menuType = MenuIndex.Command;
		switch (cmdType) 
		{
		case CommandInfo.CommandType.CommandTypeLineUD:
		case CommandInfo.CommandType.CommandTypeLineLR:
		case CommandInfo.CommandType.CommandTypeLineDR:
		case CommandInfo.CommandType.CommandTypeLineDL:
		case CommandInfo.CommandType.CommandTypeLineUL:
		case CommandInfo.CommandType.CommandTypeLineUR:
		case CommandInfo.CommandType.CommandTypeLineUDLR:
		case CommandInfo.CommandType.CommandTypeLineUDL:
		case CommandInfo.CommandType.CommandTypeLineUDR:
			menuType = MenuIndex.Line;
			break;
		case CommandInfo.CommandType.CommandTypeConnectorInStart:
		case CommandInfo.CommandType.CommandTypeConnectorIn1:
		case CommandInfo.CommandType.CommandTypeConnectorIn2:
		case CommandInfo.CommandType.CommandTypeConnectorIn3:
		case CommandInfo.CommandType.CommandTypeConnectorIn4:
		case CommandInfo.CommandType.CommandTypeConnectorOutStart:
		case CommandInfo.CommandType.CommandTypeConnectorOut1:
		case CommandInfo.CommandType.CommandTypeConnectorOut2:
		case CommandInfo.CommandType.CommandTypeConnectorOut3:
		case CommandInfo.CommandType.CommandTypeConnectorOut4:
			menuType = MenuIndex.Connecter;
			break;
		default: break;
		}
		
		return menuType;
	}
	
	//*********************************************************************
	// コマンド移動
	//*********************************************************************
	private void CommandMovingControl()
	{
		
		// Shifts the lifted group by the cell delta since the last step. For example, with the
		// finger moving from (2,3) to (4,3), MovePos gets (2,0) and (4,3) becomes the new
		// reference.
		if (movingVpCommand != buttonVpCommand)
		{
			int x = buttonVpCommand.GetPosX() - movingVpCommand.GetPosX();
			int y = buttonVpCommand.GetPosY() - movingVpCommand.GetPosY();
			cmdInfoMove.MovePos(x, y);
			movingVpCommand = buttonVpCommand;
		}
	}
	
	//*********************************************************************
	// コマンド選択設定
	//*********************************************************************
	private bool SetCommandMoveItem(VpCommand selectCommand)
	{
		// Toggles one cell between the board and the move buffer.
		int x = selectCommand.GetPosX();
		int y = selectCommand.GetPosY();

		// A cell that is already lifted is copied back to the board and cleared from the buffer.
		if (cmdInfoMove.GetCommandSelect(x, y))
		{
			// 選択済みアイテムを戻す
			cmdInfo.CopyCmdInfo(x, y, cmdInfoMove.GetCmdInfo(x, y));
			// 移動リストからアイテムを削除
			cmdInfoMove.InitCmdInfo(x, y);
		}
		else
		{
			// 選択アイテムを移動
			cmdInfoMove.CopyCmdInfo(x, y, cmdInfo.GetCmdInfo(x, y));
			// A cell that is not yet lifted is copied into the buffer, marked selected there, and
			// emptied on the board.
			cmdInfoMove.SetCommandSelect(x, y, true);
			cmdInfo.InitCmdInfo(x, y);
		}
		// The caller treats false as "nothing left lifted".
		return cmdInfoMove.searchSelectInfo();
	}
	//*********************************************************************
	// コマンドの色を変える
	//*********************************************************************
	private void ChangeCommandColor(int x, int y, bool select)
	{
		// 選択情報をクリア
		cmdInfo.ClearSelect();
		// 指定コマンド情報を選択状態を変える
		cmdInfo.SetCommandSelect(x, y, select);
		// 表示オブジェクトにコマンド情報をセットする
		mVpCommandList[x, y].SetCmdInfo(cmdInfo.GetCmdInfo(x, y));
	}
	//*********************************************************************
	// コマンドの色を変える
	//*********************************************************************
	private void ChangeCommandColor(VpCommand selectCommand, bool select)
	{
		// Unlike the (x, y) overload, this one does not clear other selections first. The create
		// and edit Init and Term hooks use it to mark or unmark just their own cell; the (x, y)
		// overload clears all other highlights so a trace shows a single cell.
		int x = selectCommand.GetPosX();
		int y = selectCommand.GetPosY();
		
		// 指定コマンド情報を選択状態を変える
		cmdInfo.SetCommandSelect(x, y, select);
		// 表示オブジェクトにコマンド情報をセットする
		mVpCommandList[x, y].SetCmdInfo(cmdInfo.GetCmdInfo(x, y));
	}

	//*********************************************************************
	// オプション画面のフラグチェック
	//*********************************************************************
	private void UpdateCheckOption()
	{
		// Checked after every state's handler, so the option screen can open from any state.
		// SetVpSeq keeps that state alive underneath.
		if (IsFlag(FlagType.OptionStart))
		{
			ButtonModule.ChangeColorSprite(ButtonModule.Status.Off, mEditSub1Cursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.Off, mEditSub2Cursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.Off, mEditLineCursor.GetComponent<UISprite>());
			ButtonModule.ChangeColorSprite(ButtonModule.Status.Off, mEditConnectCursor.GetComponent<UISprite>());
			SetVpSeq(VpSequence.Option);
		}
	}
	
	//*********************************************************************
	// 画面更新毎に呼ばれる
	//*********************************************************************
	private void UpdateCommandSpriteAll()
	{
		// Pushes cell data to every display object each frame.
		for (int x = 0; x < CommandInfo.MassNumX; x++)
		{
			for (int y = 0; y < CommandInfo.MassNumY; y++)
			{
				switch (vpSeq) 
				{
				case VpSequence.CommandCreate:
				case VpSequence.CommandEdit:
				case VpSequence.DellAllInfomaion:
				case VpSequence.ErrorMessage:
				case VpSequence.ExitInfomation:
				default:
					mVpCommandList[x, y].SetCmdInfo(cmdInfo.GetCmdInfo(x, y));
					break;
				case VpSequence.CommandMove:
				case VpSequence.CommandMoving:
					// In move modes, lifted cells are drawn from the move buffer, so they appear
					// at their shifted places over the board.
					if (cmdInfoMove.GetCommandSelect(x, y))
					{
						mVpCommandList[x, y].SetCmdInfo(cmdInfoMove.GetCmdInfo(x, y));
					}
					else
					{
						mVpCommandList[x, y].SetCmdInfo(cmdInfo.GetCmdInfo(x, y));
					}
					break;
				}
			}
		}
	}
	
	//*********************************************************************
	// タップイベント	スワイプアクション
	//*********************************************************************
	private void SwipeControl()
	{
		// Pans by the input manager's swipe delta, then clamps the board to its limits.
		if (inputManager.IsSwipeFlag())
		{
			AddVpCommandPosition(inputManager.GetAddPosition());
		}
	}
	//*********************************************************************
	// ロングプレスイベント	ロングスワイプアクション
	//*********************************************************************
	private void LenSwipeControl()
	{
		if (inputManager.IsLenSwipeFlag())
		{
			AddVpCommandPosition(inputManager.GetAddPositionLenSwipe());
		}
	}

	//*********************************************************************
	// タップイベント	スワイプ移動（コマンド移動中）
	//*********************************************************************
	private void SwipeMovingControl()
	{
		if (inputManager.IsSwipeFlag())
		{
			// Fixed scroll step per frame while the finger is held on a board edge during a drag.
			// Up and down, and left and right, move the board the opposite way to the edge held.
			float moveSpeed = 15.0f;
			if (IsFlag(FlagType.BoardMoveUp))
			{
				AddVpCommandPosition(new Vector3(0, -moveSpeed));
			}
			if (IsFlag(FlagType.BoardMoveDown))
			{
				AddVpCommandPosition(new Vector3(0, moveSpeed));
			}
			if (IsFlag(FlagType.BoardMoveRight))
			{
				AddVpCommandPosition(new Vector3(-moveSpeed, 0));
			}
			if (IsFlag(FlagType.BoardMoveLeft))
			{
				AddVpCommandPosition(new Vector3(moveSpeed, 0));
			}
		}
	}
	
	//*********************************************************************
	// ピンチ、ズームイン、ズームアウト
	//*********************************************************************
	private void PinchControl()
	{
		// The board is only panned along with the pinch while the zoom actually changed, or was
		// not already at a limit.
		if (inputManager.IsPinchFlag() == true)
		{
			bool addPosition = AddVpCommandScale(inputManager.GetAddScale());
			if (addPosition == true)
			{
				AddVpCommandPosition(inputManager.GetAddPosition());
			}
		}
	}

	//*********************************************************************
	// タップイベント	スケールアクション
	//*********************************************************************
	private bool AddVpCommandScale(float AddScale)
	{
		// Zoom is clamped to the range 1 to 2. False is returned only when the scale was already
		// at a limit and the pinch did not move it. For example, 2.0 plus 0.1 clamps to 2.0 and
		// returns false, while 1.5 plus 0.1 gives 1.6 and returns true.
		bool chkScalePosAdd = true;
		float beforeScale = vpCommandMain.transform.localScale.x;
		float setScale = vpCommandMain.transform.localScale.x;
		
		setScale += AddScale;
		
		setScale = (setScale < 1.0f) ? 1.0f : setScale;
		setScale = (setScale > 2.0f) ? 2.0f : setScale;
		
		if ((beforeScale == 1.0f) || (beforeScale == 2.0f))
		{
			if (setScale == beforeScale)
			{
				chkScalePosAdd = false;
			}
		}
		
		vpCommandMain.transform.localScale = new Vector3(setScale, setScale, 1.0f);
		
		return chkScalePosAdd;
	}
	
	//*********************************************************************
	// VPコマンド位置調整
	//*********************************************************************
	private void MoveCommandPosition(int x, int y)
	{
		// Centres a cell by placing the board at the negative of that cell's position times the
		// zoom. For example, a cell at (100, -200) with zoom 1.5 sets the board to (-150, 300),
		// before the limits are applied.
		float setPosX = -(mVpCommandList[x, y].transform.localPosition.x * vpCommandMain.transform.localScale.x);
		float setPosY = -(mVpCommandList[x, y].transform.localPosition.y * vpCommandMain.transform.localScale.y);
		
		SetVpCommandPosition(new Vector3(setPosX, setPosY));
	}
	
	//*********************************************************************
	// VPコマンド位置調整
	//*********************************************************************
	private void AddVpCommandPosition(Vector3 AddPos)
	{
		// Every pan goes through the clamp, so the board cannot be dragged past its limits.
		vpCommandMain.transform.localPosition += AddPos;
		
		AdjustVpCommandPosition();
	}
	
	//*********************************************************************
	// 外周
	//*********************************************************************
	private void SetVpCommandPosition(Vector3 setPos)
	{
		// An absolute placement also goes through the clamp, so centring on an edge cell stops at
		// the limit.
		vpCommandMain.transform.localPosition = setPos;
		
		AdjustVpCommandPosition();
	}
	
	//*********************************************************************
	// 画板の最大移動量を倍率を掛けた数値で算出。マスはみ出し禁止処理に使用
	//*********************************************************************
	struct AddMoveToScale
	{
		/// <summary>
		/// One bound: MultiplyPos is scaled by (zoom - 1) and AddPos is added as a fixed offset.
		/// </summary>
		public float	MultiplyPos;
		public float	AddPos;
	}
	
	private void AdjustVpCommandPosition()
	{
		// The four bounds are, in order, the right and left limits for x and the top and down
		// limits for y.
		AddMoveToScale[] stAddMoveToScale = new AddMoveToScale[4];
		stAddMoveToScale[0].MultiplyPos  = mBoardOverRight;
		stAddMoveToScale[0].AddPos       = 0.0f;
		stAddMoveToScale[1].MultiplyPos   = mBoardOverLeft;
		stAddMoveToScale[1].AddPos        = 0.0f;
		stAddMoveToScale[2].MultiplyPos    = mBoardOverTop;
		stAddMoveToScale[2].AddPos         = 0.0f;
		stAddMoveToScale[3].MultiplyPos   = mBoardOverDown;
		stAddMoveToScale[3].AddPos        = mBoardOverEnd;
		
		float	checkAddMovePos;
		float	nowScale     = vpCommandMain.transform.localScale.x;
		Vector3 nowPosition  = vpCommandMain.transform.localPosition;
		
		// At zoom 1 the x range collapses to 0 and y is limited to 0 through 1000. At zoom 2, x is
		// limited to -450 through 450 and y to -280 through 2230.
		checkAddMovePos = ((nowScale - 1.0f) * stAddMoveToScale[0].MultiplyPos) + stAddMoveToScale[0].AddPos;
		nowPosition.x = (nowPosition.x >= checkAddMovePos) ? checkAddMovePos : nowPosition.x;
		
		checkAddMovePos = ((nowScale - 1.0f) * stAddMoveToScale[1].MultiplyPos) + stAddMoveToScale[1].AddPos;
		nowPosition.x = (nowPosition.x <= checkAddMovePos) ? checkAddMovePos : nowPosition.x;
		
		checkAddMovePos = ((nowScale - 1.0f) * stAddMoveToScale[2].MultiplyPos) + stAddMoveToScale[2].AddPos;
		// The lower bound for y uses the top limit. The upper bound uses the down limit plus the
		// fixed end allowance.
		nowPosition.y = (nowPosition.y <= checkAddMovePos) ? checkAddMovePos : nowPosition.y;
		
		checkAddMovePos = ((nowScale - 1.0f) * stAddMoveToScale[3].MultiplyPos) + stAddMoveToScale[3].AddPos;
		nowPosition.y = (nowPosition.y >= checkAddMovePos) ? checkAddMovePos : nowPosition.y; 
		
		vpCommandMain.transform.localPosition = nowPosition;
	}
	
	//*********************************************************************
	// コマンド情報をデフォルトのサブ１、２で設定
	//*********************************************************************
	private void SetCommandInfoDefault(int x, int y, CommandInfo.CommandType cmdType)
	{
		// Uses the first Sub1 entry for the type and the first Sub2 entry for that Sub1 as the
		// defaults.
		CommandInfo.CommandSub1	sub1 = mEditMenuModule.GetCommandSub1List(cmdType, 0);
		CommandInfo.CommandSub2	sub2 = mEditMenuModule.GetCommandSub2List(cmdType, sub1, 0);
		
		cmdInfo.SetCmdInfo(x, y, cmdType, sub1, sub2, false);
	}
	
	//*********************************************************************
	// ロボットトレース情報動く動き
	//*********************************************************************
	private void NextTraceError()
	{
		// Each press highlights and centres the next cell of the saved execution trace.
		int tCountMax = SaveManager.Instance.GetTraceCountNum(robotIndex);
		
		if (traceCount < tCountMax)
		{
			int tracePos = SaveManager.Instance.GetTracePos(robotIndex, traceCount);
			// The trace position packs the cell as y * 100 + x, so 1203 gives traceY 12 and
			// traceX 3.
			int traceY = tracePos / 100;
			int traceX = tracePos - (traceY * 100);
			// トレース表示
			ChangeCommandColor(traceX, traceY, true);
			MoveCommandPosition(traceX, traceY);
			traceCount++;
			// After the last step the counter stays on the final index, so more presses keep
			// showing the last cell. With three steps, presses show 0, 1, 2, 2 and so on.
			if (traceCount >= tCountMax)
			{
				// 最終更新
				traceCount = tCountMax - 1;
			}
		}
	}

	//*********************************************************************
	// エラーメッセージと行っているイベントを表示する
	//*********************************************************************
	private void startErrorMessage()
	{
		// A non-zero trace error from the last run opens the error panel and focuses the last
		// traced cell, using the same y * 100 + x packing as NextTraceError.
		int tError = SaveManager.Instance.GetTraceError(robotIndex);
		
		if (tError != 0)
		{
			// The state is entered before the error is reset to 0 below, because the Init of
			// ErrorMessage reads the same error code. The reset means the message is shown only
			// once.
			SetVpSeq(VpSequence.ErrorMessage);
			int tLast = SaveManager.Instance.GetTraceCountNum(robotIndex) - 1;
			int tracePos = SaveManager.Instance.GetTracePos(robotIndex, tLast);
			int traceY = tracePos / 100;
			int traceX = tracePos - (traceY * 100);
			// トレース表示
			ChangeCommandColor(traceX, traceY, true);
			MoveCommandPosition(traceX, traceY);
			// エラーSE再生
			SoundManager.Instance.PlaySE(SoundManager.SeIndex.Ui_Error, false);
			// エラーは見せたのでクリアする
			SaveManager.Instance.SetTraceError(robotIndex, 0);
		}
	}
	
	//*********************************************************************
	// バックアップ情報の基準を設定する
	//*********************************************************************
	private void SetFisetBackupCmdInfo()
	{
		// If an intermediate copy was kept on a previous exit without saving, it is pushed first
		// and the loaded program second, so one Undo goes back to that copy. Otherwise the loaded
		// program is the only step.
		if (SaveManager.Instance.IsCmdInfoLast())
		{
			// 履歴を調査
			cmdInfoBackup.BackupCommandInfo(SaveManager.Instance.GetCmdInfoLast());
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
		}
		else
		{
			cmdInfoBackup.BackupCommandInfo(cmdInfo);
		}
	}

	//*********************************************************************
	// VPコマンド作成
	//*********************************************************************
	private VpCommand CreateVpCommand(int x, int y)
	{
		// Each cell object is added as a child of vpCommandMain, so it pans and zooms with the
		// board.
		GameObject	command = NGUITools.AddChild(vpCommandMain, vpCommandPrefabs.gameObject);
		command.GetComponent<VpCommand>().Init(x, y, cmdInfo.GetCmdInfo(x, y));
		return command.GetComponent<VpCommand>();
	}

	//*********************************************************************
	// オプションマネージャー作成
	//*********************************************************************
	private void CreateOption()
	{
		// The option manager is loaded from Resources and added under the NGUI root.
		GameObject root = GameObject.Find("NGUI Root");
		GameObject resources = (GameObject) Resources.Load("Option/OptionManager");
		GameObject optionManager = NGUITools.AddChild(root, resources);
		// Keeps the prefab's own position; the added child would otherwise get a reset local
		// position.
		optionManager.transform.localPosition = resources.transform.localPosition;
	}
	
	//*********************************************************************
	// チュートリアルに進められていたVPを初期化用
	//*********************************************************************
	#region ChangeTutorial.
	//*********************************************************************
	// チュートリアル１のVPに変える
	//*********************************************************************
	public void ChangeTutorial1()
	{
		// Each tutorial method wipes the board and places a fixed layout. None of them records an
		// undo step.
		cmdInfo.InitCmdInfoAll();
		
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 2, CommandInfo.CommandType.CommandTypeCmdMove, CommandInfo.CommandSub1.CommandSub1MoveFwrd, CommandInfo.CommandSub2.CommandSub2Move1hex);
		cmdInfo.SetCmdInfo(0, 3, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 4, CommandInfo.CommandType.CommandTypeConnectorInStart);
	}
	//*********************************************************************
	// チュートリアル２のVPに変える
	//*********************************************************************
	public void ChangeTutorial2()
	{
		cmdInfo.InitCmdInfoAll();
		
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 2, CommandInfo.CommandType.CommandTypeLineUR);
		cmdInfo.SetCmdInfo(1, 1, CommandInfo.CommandType.CommandTypeLineDR);
		cmdInfo.SetCmdInfo(1, 2, CommandInfo.CommandType.CommandTypeLineUDL);
		cmdInfo.SetCmdInfo(1, 3, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(1, 4, CommandInfo.CommandType.CommandTypeConnectorInStart);
	}
	//*********************************************************************
	// チュートリアル３のVPに変える
	//*********************************************************************
	public void ChangeTutorial3()
	{
		cmdInfo.InitCmdInfoAll();
		
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 2, CommandInfo.CommandType.CommandTypeCmdMove, CommandInfo.CommandSub1.CommandSub1MoveFwrd, CommandInfo.CommandSub2.CommandSub2Move1hex);
		cmdInfo.SetCmdInfo(0, 3, CommandInfo.CommandType.CommandTypeLineUD);
	}
	//*********************************************************************
	// チュートリアル４のVPに変える
	//*********************************************************************
	public void ChangeTutorial4()
	{
		cmdInfo.InitCmdInfoAll();
		
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 2, CommandInfo.CommandType.CommandTypeConnectorIn1);
		cmdInfo.SetCmdInfo(1, 0, CommandInfo.CommandType.CommandTypeConnectorOut1);
		cmdInfo.SetCmdInfo(1, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(1, 2, CommandInfo.CommandType.CommandTypeConnectorInStart);
	}
	//*********************************************************************
	// チュートリアル５のVPに変える
	//*********************************************************************
	public void ChangeTutorial5()
	{
		cmdInfo.InitCmdInfoAll();
		
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeConnectorIn1);
		cmdInfo.SetCmdInfo(1, 0, CommandInfo.CommandType.CommandTypeConnectorOut1);
		cmdInfo.SetCmdInfo(1, 1, CommandInfo.CommandType.CommandTypeConnectorIn2);
		cmdInfo.SetCmdInfo(2, 0, CommandInfo.CommandType.CommandTypeConnectorOut2);
		cmdInfo.SetCmdInfo(2, 1, CommandInfo.CommandType.CommandTypeConnectorIn3);
		cmdInfo.SetCmdInfo(0, 3, CommandInfo.CommandType.CommandTypeConnectorOut3);
		cmdInfo.SetCmdInfo(0, 4, CommandInfo.CommandType.CommandTypeConnectorIn4);
		cmdInfo.SetCmdInfo(1, 3, CommandInfo.CommandType.CommandTypeConnectorOut4);
		cmdInfo.SetCmdInfo(1, 4, CommandInfo.CommandType.CommandTypeConnectorInStart);
	}
	//*********************************************************************
	// チュートリアル６のVPに変える
	//*********************************************************************
	public void ChangeTutorial6()
	{
		cmdInfo.InitCmdInfoAll();
		cmdInfo.SetCmdInfo(0, 0, CommandInfo.CommandType.CommandTypeConnectorOutStart);
		cmdInfo.SetCmdInfo(0, 1, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(0, 2, CommandInfo.CommandType.CommandTypeConnectorIn1);
		cmdInfo.SetCmdInfo(1, 0, CommandInfo.CommandType.CommandTypeLineDR);
		cmdInfo.SetCmdInfo(1, 1, CommandInfo.CommandType.CommandTypeConnectorOut1);
		cmdInfo.SetCmdInfo(1, 2, CommandInfo.CommandType.CommandTypeLineUD);
		cmdInfo.SetCmdInfo(1, 3, CommandInfo.CommandType.CommandTypeConnectorInStart);
		cmdInfo.SetCmdInfo(2, 1, CommandInfo.CommandType.CommandTypeLineLR);
	}
	//*********************************************************************
	// チュートリアル７のVPに変える
	//*********************************************************************
	public void ChangeTutorial7()
	{
		cmdInfo.InitCmdInfoAll();
		// Wipes the board, then restores the previous undo snapshot over it.
		cmdInfoBackup.Undo(cmdInfo);
	}
	#endregion
}
//*********************************************************************
//**  
//*********************************************************************
