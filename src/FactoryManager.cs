/*
 * Runs the robot editing screen as a state machine keyed by FactorySequence. UI callbacks raise
 * one-frame flags through the public SetFlag methods, and each Update dispatches to the handler of
 * the current sequence, which reads those flags, edits the working RobotPartsData and may switch
 * sequence. SetFactorySeq runs the leaving sequence's Term and the entering sequence's Init, which
 * open and close the matching windows. Part choices are pushed to the four FactoryRobotParts views
 * by UpdateParts and written to SaveManager by AutoSave whenever they differ from the backup copy.
 */
using UnityEngine;
using System.Collections.Generic;
using CielaSpike;
using System.Linq;

/// <summary>
/// Every sequence handler, transition and UI callback below goes through this one component, which
/// shares mPartsData, the flags and the window references.
/// </summary>
public class FactoryManager : SingletonMonoBehaviour<FactoryManager> {
	
	/// <summary>
	/// Holds one boolean per FlagType and is sized to FlagType.Num in Start. UI callbacks set the
	/// flags and Update clears all of them at the end of every frame, so each flag is seen by the
	/// handlers for one Update only.
	/// </summary>
	private FlagModule	mFlagModule;
	
	private FactorySequence	mFactorySeq;
	/// <summary>
	/// The sequence that was active before the last SetFactorySeq call; FactorySeqOption switches
	/// back to this value when the options end.
	/// </summary>
	private FactorySequence	mFactorySeqOld;
	
	public InputManager		InputManager;
	
	public GameObject		mWindowSelectParts;
	public GameObject		mWindowSelectName;
	public GameObject		mWindowStatusParts;
	public GameObject		mWindowModeEmpty;
	public GameObject		mWindowModeEdit;
	public GameObject		mWindowModeEmptyCursor;
	public GameObject		mWindowModeEditCursor;
	public GameObject		mWindowSelectCopy;
	public GameObject		mWindowExport;
	public GameObject		mWindowImportPrefab;
	public GameObject		mWindowBackground;
	
	/// <summary>
	/// Instance of mWindowImportPrefab, created by FactorySeqImportDataInit and destroyed by
	/// FactorySeqImportDataTerm, so it exists only during the import sequence.
	/// </summary>
	private GameObject		mWindowImport;
		
	/// <summary>
	/// Working set of part and color choices for the slot mRobotIndex. A part counts as chosen only
	/// when its index is not INDEX_ERROR, and the name only when it differs from NAME_ERROR. The
	/// weapon indices held here are types that are resolved against the body, not the indices
	/// stored in the save.
	/// </summary>
	public struct RobotPartsData {
		public int	mRobotIndex;
		public int	mBodyIndex;
		public int	mWeapon1Index;
		public int	mWeapon2Index;
		public int	mLegIndex;
		
		public int	mBodyColorIndex;
		public int	mWeapon1ColorIndex;
		public int	mWeapon2ColorIndex;
		public int	mLegColorIndex;
		
		public string		mRobotName;
		
		/// <summary>
		/// Marker for an unchosen part or color; Init sets every part and color field to it.
		/// </summary>
		public static int		INDEX_ERROR = -1;
		/// <summary>
		/// Placeholder for a robot with no name yet. IsRobotNameEnable compares against it by
		/// string value.
		/// </summary>
		public static string	NAME_ERROR = "********";
		
		/// <summary>
		/// Returns true as soon as any of the ten fields differs from data. The string != operator
		/// compares text, so an equal name held in another string instance counts as unchanged.
		/// AutoSave relies on this to skip writes when nothing has moved.
		/// </summary>
		public bool IsChange( RobotPartsData data ) {
			if (mRobotIndex		!= data.mRobotIndex)		return true;
			
			if (mBodyIndex		!= data.mBodyIndex)			return true;
			if (mWeapon1Index	!= data.mWeapon1Index)		return true;
			if (mWeapon2Index	!= data.mWeapon2Index)		return true;
			if (mLegIndex		!= data.mLegIndex)			return true;
			
			if (mBodyColorIndex		!= data.mBodyColorIndex)		return true;
			if (mWeapon1ColorIndex	!= data.mWeapon1ColorIndex)		return true;
			if (mWeapon2ColorIndex	!= data.mWeapon2ColorIndex)		return true;
			if (mLegColorIndex		!= data.mLegColorIndex)			return true;
			
			if (mRobotName			!= data.mRobotName)				return true;
			
			return false;
		}
		
		/// <summary>
		/// Clears every part, color and name to the error markers but leaves mRobotIndex untouched,
		/// so LoadMenu can reset an empty slot and still know which slot it edits.
		/// </summary>
		public void Init()
		{
			mBodyIndex		= INDEX_ERROR;
			mBodyColorIndex	= INDEX_ERROR;
			
			mWeapon1Index		= INDEX_ERROR;
			mWeapon1ColorIndex	= INDEX_ERROR;
			
			mWeapon2Index		= INDEX_ERROR;
			mWeapon2ColorIndex	= INDEX_ERROR;
			
			mLegIndex		= INDEX_ERROR;
			mLegColorIndex	= INDEX_ERROR;
			
			mRobotName		= NAME_ERROR;
		}
		
		/// <summary>
		/// Moves an unset body to index 0 with color 0, and keeps an already chosen body and its
		/// color. The selection handler overwrites the index right after this call.
		/// </summary>
		public void EnableBody() {
			if (mBodyIndex == INDEX_ERROR) {
				mBodyIndex		= 0;
				mBodyColorIndex	= 0;
			}
		}
		
		public void EnableWeapon1() {
			if (mWeapon1Index == INDEX_ERROR) {
				mWeapon1Index		= 0;
				mWeapon1ColorIndex	= 0;
			}
		}
		
		public void EnableWeapon2() {
			if (mWeapon2Index == INDEX_ERROR) {
				mWeapon2Index		= 0;
				mWeapon2ColorIndex	= 0;
			}
		}
		
		public void EnableLeg() {
			if (mLegIndex == INDEX_ERROR) {
				mLegIndex		= 0;
				mLegColorIndex	= 0;
			}
		}
		
		/// <summary>
		/// A robot is complete only when all four parts and the name are set. SaveRobotStatus
		/// passes this value to SaveManager as the robot's enable flag on every save.
		/// </summary>
		public bool IsRobotEnable() {
			if (!IsBodyEnable())		return false;
			if (!IsWeapon1Enable())		return false;
			if (!IsWeapon2Enable())		return false;
			if (!IsLegEnable())			return false;
			if (!IsRobotNameEnable())	return false;
			return true;
		}
		
		public bool IsBodyEnable() {
			return mBodyIndex == INDEX_ERROR ? false : true;
		}
		
		public bool IsWeapon1Enable() {
			return mWeapon1Index == INDEX_ERROR ? false : true;
		}
		
		public bool IsWeapon2Enable() {
			return mWeapon2Index == INDEX_ERROR ? false : true;
		}
		
		public bool IsLegEnable() {
			return mLegIndex == INDEX_ERROR ? false : true;
		}
		
		public bool IsRobotNameEnable() {
			return mRobotName == NAME_ERROR ? false : true;
		}
	};
	
	/// <summary>
	/// The robot being edited. The handlers write here, and UpdateParts, UpdateRobotOffset, the
	/// save calls and the getters read from it.
	/// </summary>
	private RobotPartsData	mPartsData;
	/// <summary>
	/// Snapshot of what was last loaded or saved. Struct assignment copies every field, so later
	/// edits to mPartsData do not reach it until AutoSave or LoadMenu copies again.
	/// </summary>
	private RobotPartsData	mPartsDataBackup;
	
	public FactoryName		mRobotLabel;
	
	public Transform[]		mIconPos;
	public Transform		mIconCursor;
	
	/// <summary>
	/// Index passed with the last SetFlagButtonSelect call. The part handlers read it as an icon
	/// slot on ButtonIcon and as a color slot on ButtonColor.
	/// </summary>
	private int				mButtonSelectIndex;
	
	public Transform		mPartsColorWindow;			// 機体パーツ表示ウインドウ
	
	public GameObject		mSaveInfo;
	public GameObject		mDeleteInfo;
	public GameObject		mYesButton;
	public GameObject		mNoButton;
	
	public FactoryInfomation mInfomation;				// 情報ウインドウ
	
	public FactoryRobotParts	mPartsLeg;				// ロボットオブジェクト脚部管理
	public FactoryRobotParts	mPartsBody;				// ロボットオブジェクト胴体部管理
	public FactoryRobotParts	mPartsWeapon1;			// ロボットオブジェクト武器１管理
	public FactoryRobotParts	mPartsWeapon2;			// ロボットオブジェクト武器２管理
	
	/// <summary>
	/// Created in Start and read every frame by UpdateRobotOffset to place the part views.
	/// </summary>
	private OffsetData			offsetData;
	
	/// <summary>
	/// Set by SetFlag; the two mode menus move their cursor window to this position when a mode
	/// button is pressed.
	/// </summary>
	private Vector3				mButtonTransform;		// ボタンの座標
	
	/// <summary>
	/// Update and the Init and Term tables have no entry for None or Num, and Init and Term have
	/// none for Option, so those cases run nothing there.
	/// </summary>
	public enum FactorySequence
	{
		None,
		SelectMenu,
		SelectPartsBody,
		SelectPartsWeapon1,
		SelectPartsWeapon2,
		SelectPartsLeg,
		SelectName,
		StatusMenu,
		StatusParts,
		Option,
		SelectCopy,
		ExportData,
		ImportData,
		Num
	}
	
	/// <summary>
	/// Parameterless handler type used in the FuncData tables to map a sequence to its per-frame,
	/// Init or Term method.
	/// </summary>
	private delegate void Execute();
	
	/// <summary>
	/// Pairs a sequence with its handler; the three dispatch tables are arrays of these, searched
	/// in order until the first match.
	/// </summary>
	private struct FuncData {
		public FactorySequence	FactorySeq;
		public Execute			exe;
		
		public FuncData( FactorySequence s, Execute e ) {
			FactorySeq	= s;
			exe			= e;
		}
	}
	
	/// <summary>
	/// Mode chosen on the empty-slot menu: -1 for none, 0 new, 1 import, 2 copy. ButtonNext acts
	/// only on 0 to 2.
	/// </summary>
	private int		mEmptyCursorIndex = -1;
	/// <summary>
	/// Mode chosen on the status menu: -1 for none, 0 edit, 1 export, 2 delete.
	/// </summary>
	private int		mEditCursorIndex = -1;
	
	/// <summary>
	/// Each member is an index into mFlagModule, and Num gives the size passed to FlagModule.Init,
	/// so new flags must go before Num.
	/// </summary>
	public enum FlagType
	{
		None = 0,
		
		ButtonSave,
		ButtonExit,
		ButtonOption,
		ButtonNext,
		ButtonBack,
		ButtonYes,
		ButtonNo,
		
		ButtonPartsBody,
		ButtonPartsWeapon1,
		ButtonPartsWeapon2,
		ButtonPartsLeg,
		ButtonPartsName,
		
		ButtonIcon,
		ButtonColor,
		ButtonDelete,
		ButtonExport,
		ButtonImport,
		ButtonCopy,
		ButtonEdit,
		ButtonNew,
		
		OptionStart,
		OptionEnd,
		
		ButtonBoxTweenLeft,
		ButtonBoxTweenRight,
		ButtonCopyRobot,
		
		ImportQR,
		
		ButtonQROpen,
		ButtonQRNoOpen,
		
		Num,
	}
	
	public enum PartsType
	{
		Leg,
		Body,
		Weapon1,
		Weapon2,
		Name,
		Num,
	}
	
	/// <summary>
	/// One box per enabled robot, built by BoxRobotCreate for the copy list and emptied by
	/// BoxRobotDestroy.
	/// </summary>
	private	List<FactoryBoxBase>		mBox = new List<FactoryBoxBase>();				// ボックス
	/// <summary>
	/// Robot tiles, one per box and added in the same order. SelectCopyRobot and IsSelectCopyRobot
	/// search this list.
	/// </summary>
	private	List<FactoryRobotBase>		mRobot = new List<FactoryRobotBase>();			// ロボット
	
	public GameObject		mRobotGrid;				// ロボットの親
	public GameObject		mBoxBasePrefab;			// ボックスベースのプレハブ
	public GameObject		mRobotBasePrefab;		// ロボットベースのプレハブ
	public GameObject		mRobotFramePrefab;		// ロボットのフレームのプレハブ
	public GameObject		mRobotSelectFramePrefab;// ロボットの選択フレームのプレハブ
	public GameObject		mRobotMessagePrefab;	// ロボットのメッセージのプレハブ
	public GameObject		mRobotNamePrefab;		// ロボット名のプレハブ
	public GameObject		mRobotEnablePrefab;		// ロボットの活動状態だぷれはぶ
	public GameObject		mRobotBodyPrefab;		// ロボットの胴体部のプレハブ
	public GameObject		mRobotPartsPrefab;		// ロボットのパーツのプレハブ
	
	/// <summary>
	/// Slot of the robot tapped last in the list. SetFlagButtonCopyRobot writes it, and CopyRobot
	/// reads it as the source slot.
	/// </summary>
	private int		mCopyRobotIndex;				// コピーロボットのインデックス
	
	/// <summary>
	/// Scroll position of the box row. It starts at 0, each left scroll subtracts one and each
	/// right scroll adds one, so it ranges from 3 - mBox.Count up to 0.
	/// </summary>
	private int		mBoxIndex;
	
	public FactoryExportQRCode mExportQRCode;		// エクスポートＱＲデータ
	/// <summary>
	/// Text handed over by SetFlagQRdata together with the ImportQR flag and passed to
	/// SaveManager.ImportRobotData.
	/// </summary>
	private string			mQRdata;
	
	// 武器変換用のインデックステーブル
	private static int[]	WeaponTypeIndex = {
		0,1,2,3,0,1,2,3,0,1,2,3,0,1,2,3,4
	};
	
	/// <summary>
	/// WeaponTypeIndex maps a saved weapon index from 0 to 16 to a type, and these four tables map
	/// a type back to a saved index; the body and the weapon slot decide which table is used.
	/// Example: saved 9 gives type WeaponTypeIndex[9] = 1, and for weapon 1 on body 1
	/// WeaponLATypeIndex[1] gives 9 again.
	/// </summary>
	private static int[]	WeaponRATypeIndex = {
		0,1,2,3
	};
	
	private static int[]	WeaponROTypeIndex = {
		4,5,6,7
	};
	
	private static int[]	WeaponLATypeIndex = {
		8,9,10,11
	};
	
	/// <summary>
	/// The only table with five entries, so type 4 resolves only where weapon 2 of bodies 1, 2 and
	/// 4 uses this table. The other tables accept types 0 to 3.
	/// </summary>
	private static int[]	WeaponLOTypeIndex = {
		12,13,14,15,16
	};
	
	/// <summary>
	/// Flag passed to ExportRobotData when the QR code is built. FactorySeqExportDataInit starts it
	/// as false and the two QR buttons flip it.
	/// </summary>
	private bool mQROpen;
	
	public GameObject mButtonQROpen;
	public GameObject mButtonQRNoOpen;
	
	// パーツの色
	private ColorData colorData;
	
	/**
	 * すたーと
	 */
	void Start () 
	{
		// The flag module must exist before the first Update. LoadMenu then picks the starting
		// sequence and runs its Init.
		offsetData = new OffsetData();
		offsetData.Init();
		
		colorData = new ColorData();
		colorData.Init();
		
		mFlagModule = new FlagModule();
		mFlagModule.Init( (int)FlagType.Num );
		
		// The slot to edit comes from SaveManager. LoadMenu fills the rest of mPartsData from that
		// slot and enters the step the saved robot has reached.
		mPartsData.mRobotIndex = SaveManager.Instance.GetEditSelectRobotIndex();
		LoadMenu( mPartsData.mRobotIndex );
		
		// 色情報ウインドウの作成
        GameObject selectColor = GameObject.Find("SelectColor");
        if (selectColor != null) {
            // Tints the five color buttons under a SelectColor object with ColorData entries 0 to
            // 4. A missing child skips that button and the loop goes on.
            for (int i = 0; i < 5; ++i) {
                // The local variable shadows the colorData field, so the field is read through
                // this.
                ColorData.ColorDataInfo colorData = this.colorData.GetColor( i );
                
                Transform colorButton = selectColor.transform.FindChild("ButtonColor" + i);
                if (colorButton == null) {
                    continue;
                }
                Transform colorSprite = colorButton.FindChild("Color");
                if (colorSprite == null) {
                    continue;
                }
				colorSprite.GetComponent<UISprite>().color = colorData.mColor;
            }
        }
	}
	
	/**
	 * 更新
	 */
	void Update () {
		// The table is rebuilt every frame. A sequence with no entry, such as None, runs no
		// handler.
		FuncData[] funcTable = new FuncData[] {
			new FuncData( FactorySequence.SelectMenu,		FactorySeqSelectMenu ),
			new FuncData( FactorySequence.SelectPartsBody,	FactorySeqSelectPartsBody ),
			new FuncData( FactorySequence.SelectPartsWeapon1,FactorySeqSelectPartsWeapon1 ),
			new FuncData( FactorySequence.SelectPartsWeapon2,FactorySeqSelectPartsWeapon2 ),
			new FuncData( FactorySequence.SelectPartsLeg,	FactorySeqSelectPartsLeg ),
			new FuncData( FactorySequence.SelectName,		FactorySeqSelectName ),
			new FuncData( FactorySequence.StatusMenu,		FactorySeqStatusMenu ),
			new FuncData( FactorySequence.StatusParts,		FactorySeqStatusParts ),
			new FuncData( FactorySequence.Option,			FactorySeqOption ),
			new FuncData( FactorySequence.SelectCopy,		FactorySeqSelectCopy ),
			new FuncData( FactorySequence.ExportData,		FactorySeqExportData ),
			new FuncData( FactorySequence.ImportData,		FactorySeqImportData ),
		};
		
		// At most one handler runs per frame, and it sees the flags raised since the last Clear.
		foreach(var func in funcTable)
		{
			if(func.FactorySeq == mFactorySeq)
			{
				func.exe();
				break;
			}
		}
		
		// These run after the sequence handler and read the same flags, so an Option or Exit press
		// is acted on even in a frame where the handler has also switched sequence.
		UpdateCheckOption();
		UpdateButtonExit();
		UpdateRobotOffset();
		
		// Clearing last means each flag lives for one Update, and a press that no handler matched
		// is dropped.
		mFlagModule.Clear();
	}
	
	/**
	 * 取得
	 */
	public FactorySequence GetFactorySeq() {
		return mFactorySeq;
	}
	
	/**
	 * 設定
	 */
	private void SetFactorySeq( FactorySequence seq ) {
		// Entering Option skips Term, so the current sequence's window stays open.
		if (seq != FactorySequence.Option) {
			SetFactorySeqTerm(mFactorySeq);
		}
		Debug.Log("Seq " + mFactorySeq + " -> " + seq);
		
		// Leaving Option skips Init, so the previous screen resumes without being set up again.
		// Example: StatusParts to Option runs neither Term nor Init; Option back to StatusParts
		// runs Term(Option), which has no entry, and skips Init.
		mFactorySeqOld = mFactorySeq;
		mFactorySeq = seq;
		if (mFactorySeqOld != FactorySequence.Option) {
			SetFactorySeqInit(mFactorySeq);
		}
		
		// A tutorial check is requested only for transitions that neither enter nor leave Option.
		if (mFactorySeq != FactorySequence.Option && mFactorySeqOld != FactorySequence.Option) {
			// チュートリアルチェック
			TutorialManager.Instance.RequestCheckTutorial();
		}
	}
	
	/**
	 * 設定
	 */
	private void SetFactorySeqTerm( FactorySequence seq ) {
		// Option has no entry here, so the Term of Option does nothing.
		FuncData[] funcTable = new FuncData[] {
			new FuncData( FactorySequence.SelectMenu,		FactorySeqSelectMenuTerm ),
			new FuncData( FactorySequence.SelectPartsBody,	FactorySeqSelectPartsBodyTerm ),
			new FuncData( FactorySequence.SelectPartsWeapon1,FactorySeqSelectPartsWeapon1Term ),
			new FuncData( FactorySequence.SelectPartsWeapon2,FactorySeqSelectPartsWeapon2Term ),
			new FuncData( FactorySequence.SelectPartsLeg,	FactorySeqSelectPartsLegTerm ),
			new FuncData( FactorySequence.SelectName,		FactorySeqSelectNameTerm ),
			new FuncData( FactorySequence.StatusMenu,		FactorySeqStatusMenuTerm ),
			new FuncData( FactorySequence.StatusParts,		FactorySeqStatusPartsTerm ),
			new FuncData( FactorySequence.SelectCopy,		FactorySeqSelectCopyTerm ),
			new FuncData( FactorySequence.ExportData,		FactorySeqExportDataTerm ),
			new FuncData( FactorySequence.ImportData,		FactorySeqImportDataTerm ),
		};
		
		foreach(var func in funcTable)
		{
			if(func.FactorySeq == seq)
			{
				func.exe();
				break;
			}
		}
	}
	
	/**
	 * 設定
	 */
	private void SetFactorySeqInit( FactorySequence seq ) {
		// Option has no entry here either, so entering Option sets up nothing new.
		FuncData[] funcTable = new FuncData[] {
			new FuncData( FactorySequence.SelectMenu,		FactorySeqSelectMenuInit ),
			new FuncData( FactorySequence.SelectPartsBody,	FactorySeqSelectPartsBodyInit ),
			new FuncData( FactorySequence.SelectPartsWeapon1,FactorySeqSelectPartsWeapon1Init ),
			new FuncData( FactorySequence.SelectPartsWeapon2,FactorySeqSelectPartsWeapon2Init ),
			new FuncData( FactorySequence.SelectPartsLeg,	FactorySeqSelectPartsLegInit ),
			new FuncData( FactorySequence.SelectName,		FactorySeqSelectNameInit ),
			new FuncData( FactorySequence.StatusMenu,		FactorySeqStatusMenuInit ),
			new FuncData( FactorySequence.StatusParts,		FactorySeqStatusPartsInit ),
			new FuncData( FactorySequence.SelectCopy,		FactorySeqSelectCopyInit ),
			new FuncData( FactorySequence.ExportData,		FactorySeqExportDataInit ),
			new FuncData( FactorySequence.ImportData,		FactorySeqImportDataInit ),
		};
		
		foreach(var func in funcTable)
		{
			if(func.FactorySeq == seq)
			{
				func.exe();
				break;
			}
		}
	}
	
	/**
	 * ロボットコピーフラグの設定
	 */
	public void SetFlagButtonCopyRobot( FlagType flagTypeIndex, int index ) {
		// Records the tapped tile's slot for FactorySeqSelectCopy and FactorySeqExportData, which
		// both act on ButtonCopyRobot.
		mFlagModule.SetFlag( (int)flagTypeIndex, true );
		
		// インデックスを記録
		mCopyRobotIndex = index;
	}
	
	/**
	 * フラグの設定
	 */
	public void SetFlagButtonSelect( FlagType flagTypeIndex, bool value, int index ) {
		// The index is stored even when value is false, which replaces the previous selection.
		mFlagModule.SetFlag( (int)flagTypeIndex, value );
		
		// インデックスを記録
		mButtonSelectIndex = index;
	}
	
	/**
	 * QRデータ
	 */
	public void SetFlagQRdata( FlagType flagTypeIndex, string qrdata) {
		// The QR text is kept until the next call, and FactorySeqImportData reads it when ImportQR
		// is set.
		mFlagModule.SetFlag( (int)flagTypeIndex, true );
		mQRdata = qrdata;
	}
	
	/**
	 * フラグの設定
	 */
	public void SetFlag( FlagType flagTypeIndex, Vector3 position, bool value ) {
		// The position is stored even when value is false.
		mFlagModule.SetFlag( (int)flagTypeIndex, value );
		
		// 位置情報を記録
		mButtonTransform = position;
	}
	
	/**
	 * フラグチェック
	 */
	public bool IsFlag( FlagType flagTypeIndex ) {
		return mFlagModule.IsFlag( (int)flagTypeIndex );
	}
	
	/**
	 * 処理：ロボットの一番初めさを選ぶ処理
	 */
	private void FactorySeqSelectMenu() {
		
		// Kept to detect whether this frame changed the chosen mode, since a change triggers a
		// tutorial check at the end.
		int oldCursorIndex = mEmptyCursorIndex;
		
		// The three mode buttons only choose a mode and move the cursor to the pressed button.
		// ButtonNext then commits the chosen mode, and it does nothing while the mode is still -1.
		if( IsFlag(FlagType.ButtonNew) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			mEmptyCursorIndex = 0;
			mWindowModeEmptyCursor.SetActive( true );
			mWindowModeEmptyCursor.transform.localPosition = mButtonTransform;
		}
		else if( IsFlag(FlagType.ButtonImport) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			mEmptyCursorIndex = 1;
			mWindowModeEmptyCursor.SetActive( true );
			mWindowModeEmptyCursor.transform.localPosition = mButtonTransform;
		}
		else if( IsFlag(FlagType.ButtonCopy) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			mEmptyCursorIndex = 2;
			mWindowModeEmptyCursor.SetActive( true );
			mWindowModeEmptyCursor.transform.localPosition = mButtonTransform;
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			switch (mEmptyCursorIndex) {
			case 0:
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq ( FactorySequence.SelectPartsBody );
				break;
			case 1:
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq ( FactorySequence.ImportData );
				break;
			case 2:
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq ( FactorySequence.SelectCopy );
				break;
			}
		}
		
		if (oldCursorIndex != mEmptyCursorIndex) {
			// チュートリアルチェック
			TutorialManager.Instance.RequestCheckTutorial();
		}
	}

	/**
	 * 初期化：ロボットの一番初めさを選ぶ処理
	 */
	private  void FactorySeqSelectMenuInit() {
		// The mode is reset to none each time the menu opens, so a choice left over from before
		// cannot be committed by ButtonNext.
		mWindowModeEmpty.SetActive( true );
		mWindowModeEmptyCursor.SetActive( false );
		mEmptyCursorIndex = -1;
	}

	/*
	 * 終了：ロボットの一番初めさを選ぶ処理
	 */
	private void FactorySeqSelectMenuTerm() {
		mWindowModeEmpty.SetActive( false );
	}
	
	/**
	 * 処理：ロボットのステータス
	 */
	private void FactorySeqStatusMenu() {
		// Edit is allowed for every enable state except Friend; export and delete have no such
		// check.
		if( IsFlag(FlagType.ButtonEdit) ) {
			//　未登録機体は編集できない（念のため）
			if( SaveManager.Instance.GetRobotEnable() != (int)SaveManager.EnableStatus.Friend ) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
				mEditCursorIndex = 0;
				mWindowModeEditCursor.SetActive( true );
				mWindowModeEditCursor.transform.localPosition = mButtonTransform;
			}
		}
		else if( IsFlag(FlagType.ButtonExport) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			mEditCursorIndex = 1;
			mWindowModeEditCursor.SetActive( true );
			mWindowModeEditCursor.transform.localPosition = mButtonTransform;
		}
		else if( IsFlag(FlagType.ButtonDelete) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			mEditCursorIndex = 2;
			mWindowModeEditCursor.SetActive( true );
			mWindowModeEditCursor.transform.localPosition = mButtonTransform;
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
			// The sound plays even with no mode chosen, but only modes 0 to 2 switch or delete.
			switch( mEditCursorIndex ) {
				case 0:
					SetFactorySeq( FactorySequence.StatusParts );
					break;
				case 1:
					SetFactorySeq( FactorySequence.ExportData );
					break;
				case 2:
					// The slot is removed first, then SceneJumpHangar saves and loads the hangar
					// scene, so the factory is left at once.
					DeleteRobotStatus();
					SceneJumpHangar(); // 戻る
					break;
			}
		}
	}
	
	/**
	 * 初期化：ロボットのステータス
	 */
	private void FactorySeqStatusMenuInit() {
		mWindowModeEdit.SetActive( true );
		mWindowModeEditCursor.SetActive( false );
		mEditCursorIndex = -1;
		
		// 情報出力
		int win = SaveManager.Instance.GetBattleWinCount( GetRobotIndex() );
		int lose = SaveManager.Instance.GetBattleLoseCount( GetRobotIndex() );
		int draw = SaveManager.Instance.GetBattleDrawCount( GetRobotIndex() );
		
		string text = "Win_" + win.ToString() + " Lose_" + lose.ToString() + " Draw_" + draw.ToString();
		
		mInfomation.SetInfomation( text );
		
		// パーツ更新
		UpdateParts();
	}
	
	/**
	 * 終了：ロボットのステータス
	 */
	private void FactorySeqStatusMenuTerm() {
		mWindowModeEdit.SetActive( false );
		mInfomation.ResetInfomation();
	}
	
	/**
	 * 処理：胴体部を選ぶ処理
	 */
	private void FactorySeqSelectPartsBody() {
		// Next is ignored until a body is chosen, so the chain of steps cannot skip ahead.
		if( IsFlag(FlagType.ButtonNext) ) {
			if (mPartsData.IsBodyEnable()) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq( FactorySequence.SelectPartsWeapon1 );
			}
		}
		else if( IsFlag(FlagType.ButtonIcon) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			
			// 胴体を選び直したら武器を選定し直す
			if( mPartsData.mBodyIndex != mButtonSelectIndex )
			{
				mPartsData.mWeapon1Index = RobotPartsData.INDEX_ERROR;
				mPartsData.mWeapon2Index = RobotPartsData.INDEX_ERROR;
				
				mPartsData.mWeapon1ColorIndex = RobotPartsData.INDEX_ERROR;
				mPartsData.mWeapon2ColorIndex = RobotPartsData.INDEX_ERROR;
				
				// チュートリアルチェック
				TutorialManager.Instance.RequestCheckTutorial();
			}
			
			mPartsData.EnableBody();													// 無効化されていたので有効化しておく
			mPartsData.mBodyIndex = mButtonSelectIndex;									// Index選定
			if (mPartsData.mBodyColorIndex == RobotPartsData.INDEX_ERROR) {				// 色Indexが未選定の場合
				mPartsData.mBodyColorIndex = 0;											// 初期化をしておく
			}
			
			// Cursor, preview, info and save follow the new body in this order. AutoSave writes
			// only if something differs from the backup, so choosing the same body again does not
			// save.
			SetIconCursorPosition( mPartsData.mBodyIndex );								// カーソル
			UpdateParts();																// パーツ更新
			
			// 情報出力
			mInfomation.SetInfomationBody( mPartsData.mBodyIndex );
			
			// 自動セーブ
			AutoSave();
			
			// 色も連動
			OpenPartsColorWindow( mPartsData.mBodyColorIndex );
		}
		else if( IsFlag(FlagType.ButtonColor) && mPartsData.IsBodyEnable() ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Color );
			
			// 色を変更できるかチェック
			bool result = FactoryRobotParts.CheckPartsColor( RobotParam.PARTS_TYPE.BODY, mPartsData.mBodyIndex, mButtonSelectIndex );
			if( result == false ) {
				mButtonSelectIndex = 0;
			}
			mPartsData.mBodyColorIndex = mButtonSelectIndex;										// Index選定
			OpenPartsColorWindow( mPartsData.mBodyColorIndex );
			UpdateParts();																// パーツ更新
			
			// 自動セーブ
			AutoSave();
		}
	}

	/**
	 * 初期化：胴体部を選ぶ処理
	 */
	private  void FactorySeqSelectPartsBodyInit() {
		mWindowSelectParts.SetActive( true );
		// While the body is still INDEX_ERROR, SetIconCursorPosition hides the cursor and
		// OpenPartsColorWindow greys out the color window.
		SetIconCursorPosition( mPartsData.mBodyIndex );						// カーソル
		UpdateParts();														// パーツ更新
		
		// 情報出力
		mInfomation.SetInfomationBody( mPartsData.mBodyIndex );
		
		// 色ウインドウ
		OpenPartsColorWindow( mPartsData.mBodyColorIndex );
	}

	/*
	 * 終了：胴体部を選ぶ処理
	 */
	private void FactorySeqSelectPartsBodyTerm() {
		mWindowSelectParts.SetActive( false );
		mInfomation.ResetInfomation();
		
		// 色ウインドウ
		ClosePartsColorWindow();
	}

	/**
	 * 処理：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon1() {
		// Back returns to the body step; that step's Init shows the body cursor and colors again.
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectPartsBody );
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			// Next needs a chosen first weapon; it is unset after every body change.
			if (mPartsData.IsWeapon1Enable()) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq( FactorySequence.SelectPartsWeapon2 );
			}
		}
		else if( IsFlag(FlagType.ButtonIcon) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			
			// 武器１を選び直したらチュートリアル更新
			if( mPartsData.mWeapon1Index != mButtonSelectIndex )
			{
				// チュートリアルチェック
				TutorialManager.Instance.RequestCheckTutorial();
			}
			
			mPartsData.EnableWeapon1();														// 無効化されていたので有効化しておく
			mPartsData.mWeapon1Index = mButtonSelectIndex;
			if (mPartsData.mWeapon1ColorIndex == RobotPartsData.INDEX_ERROR) {				// 色Indexが未選定の場合
				mPartsData.mWeapon1ColorIndex = 0;											// 初期化をしておく
			}
			
			SetIconCursorPosition( mPartsData.mWeapon1Index );
			UpdateParts();															// パーツ更新
			
			// 情報更新
			mInfomation.SetInfomationWeapon( Weapon1TypeToIndex( mPartsData.mWeapon1Index, mPartsData.mBodyIndex ) );
			
			// 自動セーブ
			AutoSave();
			
			// 色も連動
			OpenPartsColorWindow( mPartsData.mWeapon1ColorIndex );
		}
		else if( IsFlag(FlagType.ButtonColor) && mPartsData.IsWeapon1Enable() ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Color );
			
			// 色を変更できるかチェック
			bool result = FactoryRobotParts.CheckPartsColor( RobotParam.PARTS_TYPE.WEAPON1, mPartsData.mWeapon1Index, mButtonSelectIndex );
			if( result == false ) {
				mButtonSelectIndex = 0;
			}
			mPartsData.mWeapon1ColorIndex = mButtonSelectIndex;										// Index選定
			OpenPartsColorWindow( mPartsData.mWeapon1ColorIndex );
			UpdateParts();																// パーツ更新
			
			AutoSave();
		}
	}

	/**
	 * 初期化：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon1Init() {
		mWindowSelectParts.SetActive( true );
		
		// After a body change the weapon is INDEX_ERROR, so the cursor and color window open
		// hidden and greyed.
		SetIconCursorPosition( mPartsData.mWeapon1Index );						// カーソル
		UpdateParts();														// パーツ更新
		
		// 情報出力
		mInfomation.SetInfomationWeapon( Weapon1TypeToIndex(mPartsData.mWeapon1Index, mPartsData.mBodyIndex) );
		
		// 色ウインドウ
		OpenPartsColorWindow( mPartsData.mWeapon1ColorIndex );
	}

	/*
	 * 終了：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon1Term() {
		mWindowSelectParts.SetActive( false );
		mInfomation.ResetInfomation();
		
		// 色ウインドウ
		ClosePartsColorWindow();
	}

	/**
	 * 処理：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon2() {
		// Back returns to the first weapon step.
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectPartsWeapon1 );
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			// Next needs a chosen second weapon; it is unset after every body change.
			if (mPartsData.IsWeapon2Enable()) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq( FactorySequence.SelectPartsLeg );
			}
		}
		else if( IsFlag(FlagType.ButtonIcon) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			
			// 武器２を選び直したらチュートリアル更新
			if( mPartsData.mWeapon2Index != mButtonSelectIndex )
			{
				// チュートリアルチェック
				TutorialManager.Instance.RequestCheckTutorial();
			}
			
			mPartsData.EnableWeapon2();													// 無効化されていたので有効化しておく
			mPartsData.mWeapon2Index = mButtonSelectIndex;
			if (mPartsData.mWeapon2ColorIndex == RobotPartsData.INDEX_ERROR) {				// 色Indexが未選定の場合
				mPartsData.mWeapon2ColorIndex = 0;											// 初期化をしておく
			}
			
			SetIconCursorPosition( mPartsData.mWeapon2Index );
			UpdateParts();															// パーツ更新
			
			// 情報更新
			mInfomation.SetInfomationWeapon( Weapon2TypeToIndex(mPartsData.mWeapon2Index, mPartsData.mBodyIndex) );
			
			// 自動セーブ
			AutoSave();
			
			// 色も連動
			OpenPartsColorWindow( mPartsData.mWeapon2ColorIndex );
		}
		else if( IsFlag(FlagType.ButtonColor) && mPartsData.IsWeapon2Enable() ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Color );
			
			// 色を変更できるかチェック
			bool result = FactoryRobotParts.CheckPartsColor( RobotParam.PARTS_TYPE.WEAPON2, mPartsData.mWeapon2Index, mButtonSelectIndex );
			if( result == false ) {
				mButtonSelectIndex = 0;
			}
			mPartsData.mWeapon2ColorIndex = mButtonSelectIndex;										// Index選定
			OpenPartsColorWindow( mPartsData.mWeapon2ColorIndex );
			UpdateParts();																// パーツ更新
			
			AutoSave();
		}
	}

	/**
	 * 初期化：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon2Init() {
		mWindowSelectParts.SetActive( true );
		
		// Same setup as the other part steps, with the weapon 2 index resolved through the current
		// body for the info window.
		SetIconCursorPosition( mPartsData.mWeapon2Index );									// カーソル
		UpdateParts();																// パーツ更新
		
		// 情報出力
		mInfomation.SetInfomationWeapon( Weapon2TypeToIndex(mPartsData.mWeapon2Index, mPartsData.mBodyIndex) );
		
		// 色ウインドウ
		OpenPartsColorWindow( mPartsData.mWeapon2ColorIndex );
	}

	/*
	 * 終了：武器を選ぶ処理
	 */
	private void FactorySeqSelectPartsWeapon2Term() {
		mWindowSelectParts.SetActive( false );
		mInfomation.ResetInfomation();
		
		// 色ウインドウ
		ClosePartsColorWindow();
	}

	/**
	 * 処理：脚部を選ぶ処理
	 */
	private void FactorySeqSelectPartsLeg() {
		// Back returns to the second weapon step.
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectPartsWeapon2 );
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			// Next needs a chosen leg and then leads to naming.
			if (mPartsData.IsLegEnable()) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				SetFactorySeq( FactorySequence.SelectName );
			}
		}
		else if( IsFlag(FlagType.ButtonIcon) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			
			// 脚部を選び直したらチュートリアル更新
			if( mPartsData.mLegIndex != mButtonSelectIndex )
			{
				// チュートリアルチェック
				TutorialManager.Instance.RequestCheckTutorial();
			}
			
			mPartsData.EnableLeg();											// 無効化されていたので有効化しておく
			mPartsData.mLegIndex = mButtonSelectIndex;						// Index選定
			if (mPartsData.mLegColorIndex == RobotPartsData.INDEX_ERROR) {	// 色Indexが未選定の場合
				mPartsData.mLegColorIndex = 0;								// 初期化をしておく
			}
			
			SetIconCursorPosition( mPartsData.mLegIndex );					// カーソル
			UpdateParts();													// パーツ更新
			
			// 情報出力
			mInfomation.SetInfomationLeg( mPartsData.mLegIndex );
			
			// 自動セーブ
			AutoSave();
			
			// 色も連動
			OpenPartsColorWindow( mPartsData.mLegColorIndex );
		}
		else if( IsFlag(FlagType.ButtonColor) && mPartsData.IsLegEnable() ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Color );

			// 色を変更できるかチェック
			bool result = FactoryRobotParts.CheckPartsColor( RobotParam.PARTS_TYPE.LEG, mPartsData.mLegIndex, mButtonSelectIndex );
			if( result == false ) {
				mButtonSelectIndex = 0;
			}
			mPartsData.mLegColorIndex = mButtonSelectIndex;										// Index選定
			OpenPartsColorWindow( mPartsData.mLegColorIndex );
			UpdateParts();																// パーツ更新
			
			AutoSave();
		}
	}

	/**
	 * 初期化：脚部を選ぶ処理
	 */
	private void FactorySeqSelectPartsLegInit() {
		mWindowSelectParts.SetActive( true );
		
		// Same setup as the other part steps, with the leg index as given.
		SetIconCursorPosition( mPartsData.mLegIndex );						// カーソル
		UpdateParts();														// パーツ更新
		
		// 情報出力
		mInfomation.SetInfomationLeg( mPartsData.mLegIndex );
		
		// 色ウインドウ
		OpenPartsColorWindow( mPartsData.mLegColorIndex );
	}

	/*
	 * 終了：脚部を選ぶ処理
	 */
	private void FactorySeqSelectPartsLegTerm() {
		mWindowSelectParts.SetActive( false );
		mInfomation.ResetInfomation();
		
		// 色ウインドウ
		ClosePartsColorWindow();
	}

	/**
	 * 処理：ロボットの名前を決める処理
	 */
	private void FactorySeqSelectName() {
		// While the label is enabled, its text is copied into mPartsData in each frame where it
		// differs, and AutoSave stores it at once. The first name that replaces NAME_ERROR
		// requests a tutorial check.
		if( mRobotLabel.IsEnable() && mPartsData.mRobotName != mRobotLabel.mLabel.text ) {
			// チュートリアルチェック
			if( mPartsData.mRobotName == RobotPartsData.NAME_ERROR ) {
				TutorialManager.Instance.RequestCheckTutorial();
			}
			
			mPartsData.mRobotName = mRobotLabel.mLabel.text;
			
			AutoSave();
		}
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectPartsLeg );
		}
		else if( IsFlag(FlagType.ButtonNext) && mRobotLabel.IsEnable() ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
			SetFactorySeq( FactorySequence.StatusParts );
		}
	}

	/**
	 * 初期化：ロボットの名前を決める処理
	 */
	private void FactorySeqSelectNameInit() {
		mWindowSelectName.SetActive( true );
		// The label starts with the stored name, which is NAME_ERROR for a new robot.
		mRobotLabel.mLabel.text = mPartsData.mRobotName;
		
		// 情報出力
		mInfomation.SetInfomationName();
	}

	/*
	 * 終了：ロボットの名前を決める処理
	 */
	private void FactorySeqSelectNameTerm() {
		mWindowSelectName.SetActive( false );
		// The label text is copied on leaving, Back included, but without AutoSave.
		mPartsData.mRobotName = mRobotLabel.mLabel.text;
		mInfomation.ResetInfomation();
	}

	/**
	 * 処理：パーツのステータスの処理
	 */
	private void FactorySeqStatusParts() {
		// Hub reached after naming or copying. Each part button jumps straight to that part's
		// step, and Back goes to naming.
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectName );
		}
		else if( IsFlag(FlagType.ButtonPartsBody) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			SetFactorySeq( FactorySequence.SelectPartsBody );
		}
		else if( IsFlag(FlagType.ButtonPartsWeapon1) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			SetFactorySeq( FactorySequence.SelectPartsWeapon1 );
		}
		else if( IsFlag(FlagType.ButtonPartsWeapon2) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			SetFactorySeq( FactorySequence.SelectPartsWeapon2 );
		}
		else if( IsFlag(FlagType.ButtonPartsLeg) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			SetFactorySeq( FactorySequence.SelectPartsLeg );
		}
		else if( IsFlag(FlagType.ButtonPartsName) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB );
			SetFactorySeq( FactorySequence.SelectName );
		}
	}
	
	/**
	 * 初期化：ロボットのステータス
	 */
	private void FactorySeqStatusPartsInit() {
		mWindowStatusParts.SetActive( true );
		
		// パーツ更新
		UpdateParts();
	}
	
	/**
	 * 終了：ロボットのステータス
	 */
	private void FactorySeqStatusPartsTerm() {
		mWindowStatusParts.SetActive( false );
	}

	/**
	 * 処理：オプションの処理
	 */
	private void FactorySeqOption() {
		// Returns to the sequence recorded when Option began; SetFactorySeq then skips Init
		// because the old sequence is Option.
		if( IsFlag (FlagType.OptionEnd) ) {
			SetFactorySeq( mFactorySeqOld );
		}
	}

	/**
	 * 処理：コピーするロボットを選ぶ処理
	 */
	private void FactorySeqSelectCopy() {
		if( IsFlag(FlagType.ButtonBack) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectMenu );
		}
		else if( IsFlag(FlagType.ButtonNext) ) {
			// Next does nothing until a tile is selected. The copy uses mCopyRobotIndex, the slot
			// tapped last, which is the selected tile because SelectCopyRobot keeps at most one
			// tile selected.
			if( IsSelectCopyRobot() ) {
				// 決定
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				CopyRobot( mCopyRobotIndex );
				SetFactorySeq( FactorySequence.StatusParts );
			}
		}
		else if( IsFlag(FlagType.ButtonBoxTweenLeft) ) {
			// The scroll sound plays only when the row actually starts moving.
			if( BoxTweenLeft() ) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Scroll );
			}
		}
		else if( IsFlag(FlagType.ButtonBoxTweenRight) ) {
			if( BoxTweenRight() ) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Scroll );
			}
		}
		else if( IsFlag(FlagType.ButtonCopyRobot) ) {
			// アイコンを押したよ
			SelectCopyRobot();
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
		}
	}

	/**
	 * 初期化：コピーするロボットを選ぶ処理
	 */
	private void FactorySeqSelectCopyInit() {
		mWindowSelectCopy.SetActive( true );
		// Boxes and tiles are rebuilt each time the copy screen opens and destroyed on leaving, so
		// the list follows the current save.
		BoxRobotCreate();
	}

	/*
	 * 終了：コピーするロボットを選ぶ処理
	 */
	private void FactorySeqSelectCopyTerm() {
		mWindowSelectCopy.SetActive( false );
		BoxRobotDestroy();
	}
	
	/**
	 * 処理：エクスポートロボットを選ぶ処理
	 */
	private void FactorySeqExportData() {
		if( IsFlag(FlagType.ButtonBack) ) {
			// 戻る
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.StatusMenu );
		}
		else if( IsFlag(FlagType.ButtonCopyRobot) ) {
			// アイコンを押したよ
			SelectCopyRobot();
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
		}
		else if( IsFlag(FlagType.ButtonQROpen) ) {
			// The buttons show the opposite of mQROpen: pressing QROpen sets it to false and shows
			// QRNoOpen, and the QR code is rebuilt with the new value.
			mQROpen = false;
			mButtonQROpen.SetActive( false );
			mButtonQRNoOpen.SetActive( true );
			mExportQRCode.CreateQR( SaveManager.Instance.ExportRobotData( mPartsData.mRobotIndex, mQROpen ) );
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
		}
		else if( IsFlag(FlagType.ButtonQRNoOpen) ) {
			// The mirror case: pressing QRNoOpen sets the flag to true, shows QROpen and rebuilds
			// the code.
			mQROpen = true;
			mButtonQROpen.SetActive( true );
			mButtonQRNoOpen.SetActive( false );
			mExportQRCode.CreateQR( SaveManager.Instance.ExportRobotData( mPartsData.mRobotIndex, mQROpen ) );
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
		}		
	}

	/**
	 * 初期化：エクスポートロボットを選ぶ処理
	 */
	private void FactorySeqExportDataInit() {
		// Export always starts with mQROpen false and builds the first QR code right away.
		mQROpen = false;
		mButtonQROpen.SetActive( false );
		mButtonQRNoOpen.SetActive( true );
		mWindowExport.SetActive( true );
		mExportQRCode.CreateQR( SaveManager.Instance.ExportRobotData( mPartsData.mRobotIndex, mQROpen ) );
	}

	/*
	 * 終了：エクスポートロボットを選ぶ処理
	 */
	private void FactorySeqExportDataTerm() {
		mWindowExport.SetActive( false );
	}
	
	/**
	 * 処理：インポートロボットを選ぶ処理
	 */
	private void FactorySeqImportData() {
		// ImportQR writes the scanned data into the edited slot. On success LoadMenu reloads
		// mPartsData and its backup from the save before the move to the status menu; on failure
		// the flow returns to the empty-slot menu.
		if( IsFlag(FlagType.ImportQR) ) {
			// ロボットインポート
			if (SaveManager.Instance.ImportRobotData(mQRdata, mPartsData.mRobotIndex)) {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui );
				LoadMenu( mPartsData.mRobotIndex );
				SetFactorySeq( FactorySequence.StatusMenu );
			} else {
				SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
				SetFactorySeq( FactorySequence.SelectMenu );
			}
		}
		if( IsFlag(FlagType.ButtonBack) ) {
			// 戻る
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			SetFactorySeq( FactorySequence.SelectMenu );
		}
	}

	/**
	 * 初期化：インポートロボットを選ぶ処理
	 */
	private void FactorySeqImportDataInit() {
		// The background is hidden while the instantiated import window is up and shown again in
		// Term.
		mWindowImport = (GameObject)Instantiate( mWindowImportPrefab );
		
		// 背景ウインドウを消しておく
		mWindowBackground.SetActive( false );
	}

	/*
	 * 終了：インポートロボットを選ぶ処理
	 */
	private void FactorySeqImportDataTerm() {
		// 背景ウインドウを表示する
		mWindowBackground.SetActive( true );
		
		Destroy( mWindowImport );
	}
	
	/**
	 * 機体選択シーンに戻るぅ
	 */
	private void SceneJumpHangar() {
		// セーブ
		SaveManager.Instance.Save();
		// The save is written first so the hangar scene reads the current state.
		GameManager.GameLoadLevel( "RcHangarNgui" );
	}
	
	/**
	 * ロボットのポジション更新
	 */
	public void UpdateRobotOffset() {
		
		// Called every frame from Update. The leg sits at the origin and its offset data gives the
		// height of the body; body and weapons are placed at that height, or at 0 while no leg is
		// chosen.
		int bodyIndex = mPartsData.mBodyIndex;
		int legIndex = mPartsData.mLegIndex;
		
		float bodyOffset = 0;
		
		float z;
		
		// 脚部
		if( mPartsData.IsLegEnable() ) {
			bodyOffset = offsetData.GetOffsetBody( legIndex, 6 ).yPos;
			z = offsetData.GetOffsetPassZ( 0, 6 );
			mPartsLeg.SetPosition( 0.0f, 0.0f, z );
		}
		
		// 胴体部
		if( mPartsData.IsBodyEnable() ) {
			z = offsetData.GetOffsetPassZ( 1, 6 );
			mPartsBody.SetPosition( 0.0f, bodyOffset, z );
		}
		
		// 武器１
		if( mPartsData.IsWeapon1Enable() ) {
			// The weapon's pass index is the body's entry in the RobotParam table plus two, so
			// bodyIndex must be a valid index into that table.
			int passIndex = RobotParam.BodyWeapon1[bodyIndex]+2;
			z = offsetData.GetOffsetPassZ( passIndex, 6 );
			mPartsWeapon1.SetPosition( 0.0f, bodyOffset, z );
		}
		// 武器２
		if( mPartsData.IsWeapon1Enable() ) {
			int passIndex = RobotParam.BodyWeapon2[bodyIndex]+2;
			z = offsetData.GetOffsetPassZ( passIndex, 6 );
			mPartsWeapon2.SetPosition( 0.0f, bodyOffset, z );
		}
	}
	
	/**
	 * オプションチェック
	 */
	private void UpdateCheckOption() {
		// Options may be opened from any sequence; the Option sequence itself waits for OptionEnd.
		if( IsFlag(FlagType.OptionStart) ) {
			SetFactorySeq( FactorySequence.Option );
		}
	}
	
	/**
	 * 機体編集終了処理
	 */
	public void UpdateButtonExit() {
		// Exit works in every sequence and saves before the hangar loads.
		if( IsFlag (FlagType.ButtonExit) ) {
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Exit );
			SceneJumpHangar(); // 戻る
		}
	}
	
	/**
	 * パーツ更新
	 */
	public void UpdateParts() {
		// Refreshes all four part views from mPartsData; a view whose part is unset is reset
		// instead.
		UpdateBody();
		UpdateWeapon1();
		UpdateWeapon2();
		UpdateLeg();
	}
	
	/**
	 * 胴体部更新
	 */
	public void UpdateBody() {
		if (!mPartsData.IsBodyEnable()) {
			mPartsBody.ResetInfo();
		} else {
			mPartsBody.SetInfo( mPartsData.mBodyIndex, mPartsData.mBodyColorIndex );
		}
	}
	
	/**
	 * 脚部更新
	 */
	public void UpdateLeg() {
		if (!mPartsData.IsLegEnable()) {
			mPartsLeg.ResetInfo();
		} else {
			mPartsLeg.SetInfo( mPartsData.mLegIndex, mPartsData.mLegColorIndex );
		}
	}
	
	/**
	 * 武器１更新
	 */
	public void UpdateWeapon1() {
		if (!mPartsData.IsWeapon1Enable()) {
			mPartsWeapon1.ResetInfo();
		} else {
			// The view receives the saved weapon index resolved through the current body, not the
			// type held in mPartsData.
			mPartsWeapon1.SetInfo( Weapon1TypeToIndex( mPartsData.mWeapon1Index, mPartsData.mBodyIndex ), mPartsData.mWeapon1ColorIndex );
		}
	}
	
	/**
	 * 武器２更新
	 */
	public void UpdateWeapon2() {
		if (!mPartsData.IsWeapon2Enable()) {
			mPartsWeapon2.ResetInfo();
		} else {
			mPartsWeapon2.SetInfo( Weapon2TypeToIndex( mPartsData.mWeapon2Index, mPartsData.mBodyIndex ), mPartsData.mWeapon2ColorIndex );
		}
	}
	
	/**
	 * ロボットの情報をセーブ
	 */
	private void SaveRobotStatus() {
		// Writes every field to the slot, with each part's enable flag and IsRobotEnable for the
		// whole robot. Weapons are converted to saved indices first, and an unset weapon stays
		// INDEX_ERROR.
		SaveManager.Instance.CreateNewRobot( mPartsData.mRobotIndex,
											mPartsData.IsRobotEnable(),
											mPartsData.mRobotName,
											mPartsData.IsRobotNameEnable(),
											mPartsData.mLegIndex,
											mPartsData.mLegColorIndex,
											mPartsData.IsLegEnable(),
											mPartsData.mBodyIndex,
											mPartsData.mBodyColorIndex,
											mPartsData.IsBodyEnable(),
											Weapon1TypeToIndex( mPartsData.mWeapon1Index, mPartsData.mBodyIndex ),
											mPartsData.mWeapon1ColorIndex,
											mPartsData.IsWeapon1Enable(),
											Weapon2TypeToIndex( mPartsData.mWeapon2Index, mPartsData.mBodyIndex ),
											mPartsData.mWeapon2ColorIndex,
											mPartsData.IsWeapon2Enable()
		);
	}
	
	/**
	 * ロボットを削除
	 */
	private void DeleteRobotStatus() {
		SaveManager.Instance.DeleteRobot( mPartsData.mRobotIndex );
	}
	
	/**
	 * メニュー読み込み
	 */
	private void LoadMenu( int robotIndex ) {
		// An unused slot starts fully cleared and goes to the empty-slot menu.
		if( !SaveManager.Instance.IsRobotEnable( robotIndex ) ) {
			mPartsData.Init();
			mPartsDataBackup = mPartsData;
			
			SetFactorySeq( FactorySequence.SelectMenu );
		}
		else {
			mPartsData.mBodyIndex = SaveManager.Instance.GetRobotBodyIndex( robotIndex );
			mPartsData.mBodyColorIndex = SaveManager.Instance.GetRobotBodyColor( robotIndex );
			
			// Saved weapon indices are turned back into types, so the per-body tables can map them
			// again on save.
			mPartsData.mWeapon1Index = WeaponIndexToType( SaveManager.Instance.GetRobotWeapon1Index( robotIndex ) );
			mPartsData.mWeapon1ColorIndex = SaveManager.Instance.GetRobotWeapon1Color( robotIndex );
			
			mPartsData.mWeapon2Index = WeaponIndexToType( SaveManager.Instance.GetRobotWeapon2Index( robotIndex ) );
			mPartsData.mWeapon2ColorIndex = SaveManager.Instance.GetRobotWeapon2Color( robotIndex );
			
			mPartsData.mLegIndex = SaveManager.Instance.GetRobotLegIndex( robotIndex );
			mPartsData.mLegColorIndex = SaveManager.Instance.GetRobotLegColor( robotIndex );
			
			mPartsData.mRobotName = SaveManager.Instance.GetRobotName( robotIndex );
			
			// The backup is taken before any edit, so AutoSave writes only after the player
			// changes something.
			mPartsDataBackup = mPartsData;
			
			// Each missing part resumes at the step before it. Example: body and weapon 1 set but
			// weapon 2 missing resumes at SelectPartsWeapon1; a complete robot opens the status
			// menu.
			if (!mPartsData.IsBodyEnable()) {
				SetFactorySeq( FactorySequence.SelectMenu );
			}
			else if (!mPartsData.IsWeapon1Enable()) {
				SetFactorySeq( FactorySequence.SelectPartsBody );
			}
			else if (!mPartsData.IsWeapon2Enable()) {
				SetFactorySeq( FactorySequence.SelectPartsWeapon1 );
			}
			else if (!mPartsData.IsLegEnable()) {
				SetFactorySeq( FactorySequence.SelectPartsWeapon2 );
			}
			else if (!mPartsData.IsRobotNameEnable()) {
				SetFactorySeq( FactorySequence.SelectName );
			}
			else {
				SetFactorySeq( FactorySequence.StatusMenu );
			}
		}
	}
	
	/**
	 * ロボットをコピーするぅ
	 */
	private void CopyRobot( int robotIndex ) {
		// Fills mPartsData from the source slot but keeps mRobotIndex, then has SaveManager copy
		// the source slot into the edited slot.
		mPartsData.mBodyIndex = SaveManager.Instance.GetRobotBodyIndex( robotIndex );
		mPartsData.mBodyColorIndex = SaveManager.Instance.GetRobotBodyColor( robotIndex );
		
		mPartsData.mWeapon1Index = WeaponIndexToType( SaveManager.Instance.GetRobotWeapon1Index( robotIndex ) );
		mPartsData.mWeapon1ColorIndex = SaveManager.Instance.GetRobotWeapon1Color( robotIndex );
		
		mPartsData.mWeapon2Index = WeaponIndexToType( SaveManager.Instance.GetRobotWeapon2Index( robotIndex ) );
		mPartsData.mWeapon2ColorIndex = SaveManager.Instance.GetRobotWeapon2Color( robotIndex );
		
		mPartsData.mLegIndex = SaveManager.Instance.GetRobotLegIndex( robotIndex );
		mPartsData.mLegColorIndex = SaveManager.Instance.GetRobotLegColor( robotIndex );
		
		mPartsData.mRobotName = SaveManager.Instance.GetRobotName( robotIndex );
		
		SaveManager.Instance.CopyRobot( mPartsData.mRobotIndex, robotIndex );
	}
	
	/**
	 * 選択カーソルの位置を更新する
	 */
	private void SetIconCursorPosition( int index ) {
		// Negative or out-of-range indices, INDEX_ERROR included, hide the cursor.
		if( (0<=index) && (index<mIconPos.Length) ) {
			mIconCursor.gameObject.SetActive( true );
			mIconCursor.localPosition = mIconPos[index].localPosition;
		}
		else {
			mIconCursor.gameObject.SetActive( false );
		}
	}
	
	/**
	 * ロボットの名前設定をしているか
	 */
	public bool IsFactoryName() {
		return mRobotLabel.IsEnable();
	}
	
	/**
	 * 武器Indexから武器タイプに変換
	 */
	private int WeaponIndexToType( int weaponIndex ) {
		// INDEX_ERROR passes through unchanged, and an index at or past WeaponTypeIndex.Length
		// gives type 0. Example: 14 gives WeaponTypeIndex[14] = 2.
		if (weaponIndex == RobotPartsData.INDEX_ERROR) {
			return weaponIndex;
		}
		int type = 0;
		if (weaponIndex < WeaponTypeIndex.Length) {
			type = WeaponTypeIndex[weaponIndex];
		}
		return type;
	}
	
	/**
	 * 武器１タイプから武器Indexに変換
	 */
	private int Weapon1TypeToIndex( int weaponType, int bodyIndex ) {
		if (weaponType == RobotPartsData.INDEX_ERROR) {
			return weaponType;
		}
		int index = 0;
		// Bodies 0, 3 and 4 use WeaponRATypeIndex, 1 and 5 WeaponLATypeIndex, and 2
		// WeaponROTypeIndex; any other body gives 0. Example: type 2 on body 5 returns
		// WeaponLATypeIndex[2] = 10.
		switch (bodyIndex) {
		case 0: index = WeaponRATypeIndex[weaponType]; break;
		case 1: index = WeaponLATypeIndex[weaponType]; break;
		case 2: index = WeaponROTypeIndex[weaponType]; break;
		case 3: index = WeaponRATypeIndex[weaponType]; break;
		case 4: index = WeaponRATypeIndex[weaponType]; break;
		case 5: index = WeaponLATypeIndex[weaponType]; break;
		}
		return index;
	}
	
	/**
	 *武器２タイプから武器Indexに変換
	 */
	private int Weapon2TypeToIndex( int weaponType, int bodyIndex ) {
		if (weaponType == RobotPartsData.INDEX_ERROR) {
			return weaponType;
		}
		int index = 0;
		// Body 0 uses WeaponLATypeIndex, 1, 2 and 4 WeaponLOTypeIndex, and 3 and 5
		// WeaponROTypeIndex; any other body gives 0. Example: type 4 on body 1 returns
		// WeaponLOTypeIndex[4] = 16.
		switch (bodyIndex) {
		case 0: index = WeaponLATypeIndex[weaponType]; break;
		case 1: index = WeaponLOTypeIndex[weaponType]; break;
		case 2: index = WeaponLOTypeIndex[weaponType]; break;
		case 3: index = WeaponROTypeIndex[weaponType]; break;
		case 4: index = WeaponLOTypeIndex[weaponType]; break;
		case 5: index = WeaponROTypeIndex[weaponType]; break;
		}
		return index;
	}
	
	/**
	 * 情報が変わったかどうか
	 */
	public bool IsInputChange() {
		return mPartsData.IsChange( mPartsDataBackup );
	}
	
	/**
	 * 自動セーブ
	 */
	public void AutoSave() {
		
		// Writes only when mPartsData differs from the backup and then refreshes the backup, so
		// repeated calls with no edits do not save.
		if( IsInputChange() ) {
			SaveRobotStatus();
			mPartsDataBackup = mPartsData;
		}
	}
	
	/**
	 * 色ウインドウオープン
	 */
	private void OpenPartsColorWindow(int index) {
		// INDEX_ERROR closes the window. Otherwise the disabling cover is hidden and the cursor
		// moves to the matching child; for example index 3 goes to ButtonColor3.
		if( index == RobotPartsData.INDEX_ERROR ) {
			ClosePartsColorWindow();
		}
		else {
			mPartsColorWindow.FindChild("ColorWindowDisable").gameObject.SetActive(false);
			Transform t = mPartsColorWindow.FindChild("ColorCursor");
			t.gameObject.SetActive(true);
			t.localPosition = mPartsColorWindow.FindChild("ButtonColor"+index).localPosition;
		}
		
	}
	
	/**
	 * 色ウインドウクローズ
	 */
	private void ClosePartsColorWindow() {
		mPartsColorWindow.FindChild("ColorWindowDisable").gameObject.SetActive(true);
		mPartsColorWindow.FindChild("ColorCursor").gameObject.SetActive(false);
	}
	
	/**
	 *  左に移動できるかどうか
	 */
	public bool IsBoxTweenLeftEnable() {
		// Scrolling left needs more than three boxes and stops once mBoxIndex reaches 3 -
		// mBox.Count. Example: 5 boxes give a limit of -2, so two left scrolls are allowed from 0.
		int index = 3 - mBox.Count;
		if (index >= 0) {
			return false;
		}
		if (mBoxIndex == index) {
			return false;
		}
		return true;
	}
	
	/**
	 * 右に移動できるかどうか
	 */
	public bool IsBoxTweenRightEnable() {
		// Scrolling right only undoes left scrolls, so it stops at 0.
		if (mBoxIndex == 0) {
			return false;
		}
		return true;
	}
	
	/**
	 * 箱移動：左
	 */
	private bool BoxTweenLeft() {
		
		// トゥウィーン中かな
		if( IsBoxTween() ) {
			return false;
		}
		
		if (!IsBoxTweenLeftEnable()) {
			return false;
		}
		
		// All boxes start moving together, and the index changes only when a move starts.
		for( int i=0; i<mBox.Count; ++i ) {
			mBox[i].StartTweenLeft();
		}
		
		mBoxIndex--;
		
		return true;
	}
	
	/**
	 * 箱移動：右
	 */
	private bool BoxTweenRight() {
		
		// トゥウィーン中かな
		if( IsBoxTween() ) {
			return false;
		}
		
		if (!IsBoxTweenRightEnable()) {
			return false;
		}
		
		// Mirror of the left scroll: every box starts its right tween and the index moves back
		// toward 0.
		for( int i=0; i<mBox.Count; ++i ) {
			mBox[i].StartTweenRight();
		}
		
		mBoxIndex++;
		
		return true;
	}
	
	/**
	 * 箱移動中かどうか
	 */
	private bool IsBoxTween() {
		
		// 箱がなければあまりないだろうけど
		if( mBox.Count == 0 ) {
			// With no boxes nothing can be moving, so both scroll directions stay available.
			return false;
		}
		
		// 箱が動いているかで判定する
		if( mBox[0].IsTween() ) {
			// Only the first box is checked, since every scroll starts all boxes at once.
			return true;
		}
		
		return false;
	}
	
	/**
	 * 箱の作成
	 */
	private void BoxRobotCreate() {
		// Each enabled slot gets its own box. createBoxCnt counts only the boxes created, so
		// InitTween gets positions 0, 1, 2 without gaps even when slots are skipped.
		int boxNum = SaveManager.Instance.GetBoxNum();
		
		// 箱の作成
		int createBoxCnt = 0;
		// Box numbers run up to and including boxNum. Each box covers
		// ROBOT_MASS_X_NUM*ROBOT_MASS_Y_NUM robot slots, and only slots whose enable state is Enable
		// get an entry.
		for( int boxNo=0; boxNo<=boxNum; ++boxNo ) {
			for( int robotIndex=0; robotIndex<HangarRobot.ROBOT_MASS_X_NUM * HangarRobot.ROBOT_MASS_Y_NUM; ++robotIndex ) {
				// Flat save slot: with N slots per box, slot 4 of box 2 is 4 + 2N.
				int index = robotIndex + (boxNo * HangarRobot.ROBOT_MASS_X_NUM * HangarRobot.ROBOT_MASS_Y_NUM);
				if( SaveManager.Instance.GetRobotEnable( index ) == (int)SaveManager.EnableStatus.Enable ) {
					
					// 箱を追加する
					GameObject boxObject = NGUITools.AddChild( mRobotGrid, mBoxBasePrefab );
					
					// 箱は取得出来たか
					if( boxObject ) {
						
						// 追加した箱からスクリプトを取得して格納しておく
						FactoryBoxBase box = boxObject.GetComponent<FactoryBoxBase>();
						mBox.Add( box );
						
						// 初期設定
						box.InitTween( createBoxCnt );
						
						// 箱の中にロボットベースを生成する
						CopyRobotCreate( index, box );
						
						++createBoxCnt;
					}
				}
			}
		}
	}
	
	/**
	 * ロボットが選ばれてるかどうか
	 */
	public bool IsSelectCopyRobot() {
		// True if any tile shows its select frame.
		for( int robotIndex=0; robotIndex<mRobot.Count; ++robotIndex ) {
			if (mRobot[robotIndex].IsSelectFrame()) {
				return true;
			}
		}
		return false;
	}
	
	/**
	 * ロボットの選択
	 */
	private void SelectCopyRobot() {
		// Tapping the selected tile deselects it, and tapping another selects it and clears the
		// rest, so at most one tile is selected at any time.
		for( int robotIndex=0; robotIndex<mRobot.Count; ++robotIndex ) {
			
			// 装着機体
			if( mCopyRobotIndex == mRobot[robotIndex].GetRobotIndex() ) {
				
				// 現在表示中の機体かどうか
				if( mRobot[robotIndex].IsSelectFrame() ) {
					
					// 選択されていたら、非選択状態にする
					mRobot[robotIndex].SelectFrame( HangarRobot.FrameType.None );
				}
				else {
					
					// 選択されていなかったら、選択状態にする
					mRobot[robotIndex].SelectFrame( HangarRobot.FrameType.Select );
				}
			}
			else {
				mRobot[robotIndex].SelectFrame( HangarRobot.FrameType.None );
			}
		}
	}
	
	/**
	 * コピー用のロボットを作成する
	 */
	private void CopyRobotCreate( int robotIndex, FactoryBoxBase box ) {
		// Seven UI pieces are added as children of the box and four part objects are placed under
		// the body sprite, so destroying the box in BoxRobotDestroy also removes the whole tile.
		GameObject robot = NGUITools.AddChild( box.gameObject, mRobotBasePrefab );
		GameObject robotSelectFrame = NGUITools.AddChild( box.gameObject, mRobotSelectFramePrefab );
		GameObject robotMessage = NGUITools.AddChild( box.gameObject, mRobotMessagePrefab );
		GameObject robotFrame = NGUITools.AddChild( box.gameObject, mRobotFramePrefab );
		GameObject robotBody = NGUITools.AddChild( box.gameObject, mRobotBodyPrefab );
		GameObject robotName = NGUITools.AddChild( box.gameObject, mRobotNamePrefab );
		GameObject robotEnable = NGUITools.AddChild( box.gameObject, mRobotEnablePrefab );
		GameObject robotLeg = (GameObject)Instantiate( mRobotPartsPrefab );
		GameObject robotBodyType = (GameObject)Instantiate( mRobotPartsPrefab );
		GameObject robotWeapon1 = (GameObject)Instantiate( mRobotPartsPrefab );
		GameObject robotWeapon2 = (GameObject)Instantiate( mRobotPartsPrefab );
		
		robotLeg.transform.parent = robotBody.transform;
		robotBodyType.transform.parent = robotBody.transform;
		robotWeapon1.transform.parent = robotBody.transform;
		robotWeapon2.transform.parent = robotBody.transform;
		
		FactoryRobotBase robotBase = robot.GetComponent<FactoryRobotBase>();
		mRobot.Add( robotBase );
		
		robotBase.mRobotBody = robotBody.GetComponent<UISprite>();
		robotBase.mRobotFrame = robotFrame.GetComponent<UISprite>();
		robotBase.mRobotSelectFrame = robotSelectFrame.GetComponent<UISprite>();
		robotBase.mRobotMessage = robotMessage.GetComponent<UISprite>();
		robotBase.mRobotName = robotName.GetComponent<UILabel>();
		robotBase.mRobotEnable = robotEnable.GetComponent<UI2DSprite>();
		robotBase.mRobotPartsLeg = robotLeg.GetComponent<HangarRobotParts>();
		robotBase.mRobotPartsBody = robotBodyType.GetComponent<HangarRobotParts>();
		robotBase.mRobotPartsWeapon1 = robotWeapon1.GetComponent<HangarRobotParts>();
		robotBase.mRobotPartsWeapon2 = robotWeapon2.GetComponent<HangarRobotParts>();
		
		// ベースの位置を変更してみる
		robotBase.mRobotBody.transform.localPosition = mRobotBodyPrefab.transform.localPosition;
		robotBase.mRobotBody.transform.localScale = mRobotBodyPrefab.transform.localScale;
		
		robotBase.mRobotFrame.transform.localPosition = mRobotFramePrefab.transform.localPosition;
		robotBase.mRobotSelectFrame.transform.localPosition = mRobotSelectFramePrefab.transform.localPosition;
		robotBase.mRobotMessage.transform.localPosition = mRobotMessagePrefab.transform.localPosition;
		robotBase.mRobotName.transform.localPosition = mRobotNamePrefab.transform.localPosition;
		
		// Init gets the slot and its saved name.
		robotBase.Init( robotIndex, SaveManager.Instance.GetRobotName( robotIndex ) );
	}
	
	/**
	 * ボックス破棄
	 */
	private void BoxRobotDestroy() {
		// The list is always emptied from the front, so each index 0 removal shifts the next box
		// down. The tiles go with their boxes, and the scroll starts again at the first box.
		int boxCount = mBox.Count;
		for( int i=0; i<boxCount; ++i ) {
			Destroy( mBox[0].gameObject );
			mBox.RemoveAt( 0 );
		}
		mRobot.Clear();
		mBoxIndex = 0;
	}
	
	/**
	 * パーツカラー情報を取得
	 */
	public ColorData GetColorData()
	{
		// Handed to other scripts that need the part colors; it is created in Start, so it is null
		// before Start runs.
		return colorData;
	}
	
	/**
	 * オフセット情報を取得
	 */
	public OffsetData GetOffsetData()
	{
		return offsetData;
	}
	
	/**
	 * ごったーー
	 */
	public int GetRobotIndex() { return mPartsData.mRobotIndex; }
	public int GetBodyIndex() { return mPartsData.mBodyIndex; }
	/// <summary>
	/// The weapon getters return the per-body type held in mPartsData, not the saved index.
	/// </summary>
	public int GetWeapon1Index() { return mPartsData.mWeapon1Index; }
	public int GetWeapon2Index() { return mPartsData.mWeapon2Index; }
	public int GetLegIndex() { return mPartsData.mLegIndex; }
	public int GetBodyColorIndex() { return mPartsData.mBodyColorIndex; }
	public int GetWeapon1ColorIndex() { return mPartsData.mWeapon1ColorIndex; }
	public int GetWeapon2ColorIndex() { return mPartsData.mWeapon2ColorIndex; }
	public int GetLegColorIndex() { return mPartsData.mLegColorIndex; }
	public string GetRobotoName() { return mPartsData.mRobotName; }
	public bool IsBodyEnable() { return mPartsData.IsBodyEnable(); }
	public bool IsWeapon1Enable() { return mPartsData.IsWeapon1Enable(); }
	public bool IsWeapon2Enable() { return mPartsData.IsWeapon2Enable(); }
	public bool IsLegEnable() { return mPartsData.IsLegEnable(); }
	/// <summary>
	/// Both cursor getters return -1 while no mode is chosen.
	/// </summary>
	public int GetEmptyCursorIndex() { return mEmptyCursorIndex; }
	public int GetEditCursorIndex() { return mEditCursorIndex; }
	
	/**
	 * QROpenをとる
	 */
	public bool IsQROpen() { return mQROpen; }
}
