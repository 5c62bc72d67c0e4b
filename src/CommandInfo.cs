/*
 * Holds one robot's command program as a fixed 9-by-20 grid of cells, each with a command type,
 * two sub-options, a selection flag and a counter. Init must run first, because every other member
 * reads or writes the table it allocates. Grid contents move to and from SaveManager as integer
 * triples per cell through LoadSaveData and WriteSaveData. Editing operations work on the
 * selection flags: copy selected cells, delete them, or shift the whole grid. CheckIntegrity
 * reloads a robot's data, corrects invalid sub-options through a CommandInfoEdit, and saves back
 * only if something changed.
 */
using UnityEngine;

public class CommandInfo {
	//----------------------------
	public enum CommandType {
		CommandTypeNone,
		CommandTypeCmdAttack,
		CommandTypeCmdCheck,
		CommandTypeCmdCount,
		CommandTypeCmdDirection,
		CommandTypeCmdDistance,
		CommandTypeCmdMove,
		CommandTypeCmdRandom,
		CommandTypeCmdTurn,
		CommandTypeLineUD,
		CommandTypeLineLR,
		CommandTypeLineDR,
		CommandTypeLineDL,
		CommandTypeLineUL,
		CommandTypeLineUR,
		CommandTypeLineUDLR,
		CommandTypeLineUDL,
		CommandTypeLineUDR,
		CommandTypeConnectorInStart,
		CommandTypeConnectorIn1,
		CommandTypeConnectorIn2,
		CommandTypeConnectorIn3,
		CommandTypeConnectorIn4,
		CommandTypeConnectorOutStart,
		CommandTypeConnectorOut1,
		CommandTypeConnectorOut2,
		CommandTypeConnectorOut3,
		CommandTypeConnectorOut4,
		CommandTypeStartWait,
		CommandTypeNum, // コマンド数．苞DeviceRobot.CmdListとの相互依存．
	}
	public enum CommandSub1 {
		CommandSub1None,
		CommandSub1AttackWpn1,
		CommandSub1AttackWpn2,
		CommandSub1CheckTime,
		CommandSub1CheckSlfE,
		CommandSub1CheckSlfD,
		CommandSub1CheckEndE,
		CommandSub1CheckEndD,
		CommandSub1CheckWpn1,
		CommandSub1CheckWpn2,
		CommandSub1Count_,
		CommandSub1DirsFront,
		CommandSub1DirsFrR,
		CommandSub1DirsBkR,
		CommandSub1DirsBack,
		CommandSub1DirsBkL,
		CommandSub1DirsFrL,
		CommandSub1DissEnmy,
		CommandSub1DissAtRb,
		CommandSub1DissAtBt,
		CommandSub1MoveFwrd,
		CommandSub1MoveBack,
		CommandSub1MoveDash,
		CommandSub1Random_,
		CommandSub1TurnLeft,
		CommandSub1TurnRight,
		CommandSub1LineYes, // ライン（接続あり）
		CommandSub1LineNo, // ライン（接続なし）
		CommandSub1Num, // コマンド数．苞DeviceRobot.CmdListとの相互依存．
	}
	public enum CommandSub2 {
		CommandSub2None,
		CommandSub2AttackUse,
		CommandSub2Check0p,
		CommandSub2Check10p,
		CommandSub2Check20p,
		CommandSub2Check30p,
		CommandSub2Check40p,
		CommandSub2Check50p,
		CommandSub2Check60p,
		CommandSub2Check70p,
		CommandSub2Check80p,
		CommandSub2Check90p,
		CommandSub2Count1cnt,
		CommandSub2Count2cnt,
		CommandSub2Count3cnt,
		CommandSub2Count4cnt,
		CommandSub2Count5cnt,
		CommandSub2Count6cnt,
		CommandSub2Count7cnt,
		CommandSub2Count8cnt,
		CommandSub2Count9cnt,
		CommandSub2DirsEnmy,
		CommandSub2DirsThing,
		CommandSub2DirsAtRb,
		CommandSub2DirsAtBt,
		CommandSub2Diss1hex,
		CommandSub2Diss2hex,
		CommandSub2Diss3hex,
		CommandSub2Diss4hex,
		CommandSub2Diss5hex,
		CommandSub2Diss6hex,
		CommandSub2Diss7hex,
		CommandSub2Diss8hex,
		CommandSub2Move1hex,
		CommandSub2Move2hex,
		CommandSub2Move3hex,
		CommandSub2Move4hex,
		CommandSub2Move5hex,
		CommandSub2Move6hex,
		CommandSub2Random13p,
		CommandSub2Random25p,
		CommandSub2Random38p,
		CommandSub2Random50p,
		CommandSub2Random63p,
		CommandSub2Random75p,
		CommandSub2Random88p,
		CommandSub2Random100p,
		CommandSub2Turn1step,
		CommandSub2Turn2step,
		CommandSub2Turn3step,
		CommandSub2Turn4step,
		CommandSub2Turn5step,
		CommandSub2AttackRmv,
		CommandSub2Attack10p,
		CommandSub2Attack20p,
		CommandSub2Attack30p,
		CommandSub2Attack40p,
		CommandSub2Attack50p,
		CommandSub2Attack60p,
		CommandSub2Attack70p,
		CommandSub2Attack80p,
		CommandSub2Attack90p,
		CommandSub2Num, // コマンド数．苞DeviceRobot.CmdListとの相互依存．
	}
	//----------------------------
	// マスのコマンド情報を保持．
	public struct CmdInfo {
		/// <summary>
		/// CmdInfo is a value type, so GetCmdInfo hands out copies and changing a returned CmdInfo
		/// never alters the grid.
		/// </summary>
		public CommandType cmdType;
		public CommandSub1 cmdSub1;
		public CommandSub2 cmdSub2;
		public bool select;
		public int count;

		public void Init() {
			this.cmdType = CommandType.CommandTypeNone;
			this.cmdSub1 = CommandSub1.CommandSub1None;
			this.cmdSub2 = CommandSub2.CommandSub2None;
			this.select = false;
			this.count = 0;
		}
		/// <summary>
		/// Sets only the three command fields; select and count keep their previous values.
		/// </summary>
		public void SetInfo( CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1, CommandInfo.CommandSub2 sub2 ) {
			this.cmdType = type;
			this.cmdSub1 = sub1;
			this.cmdSub2 = sub2;
		}
		public void SetInfo( CommandInfo.CmdInfo cmdInfo ) {
			this.cmdType = cmdInfo.cmdType;
			this.cmdSub1 = cmdInfo.cmdSub1;
			this.cmdSub2 = cmdInfo.cmdSub2;
			this.select = cmdInfo.select;
			this.count = cmdInfo.count;
		}
	}
	//----------------------------
	public const int MassNumX = 9;
	public const int MassNumY = 20;

	private CmdInfo[,] cmdInfoTbl;

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Fresh struct elements hold zero in every field, which makes every cell's type and
	/// sub-options None, select false and count 0.
	/// </summary>
	public void Init() {
		this.cmdInfoTbl = new CmdInfo[MassNumX,MassNumY];
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
			}
		}
	}

	// SaveDataからの読み込みを行う
	public void LoadSaveData(int robotIndex) {
		// Each cell goes through SetCmdInfo with select false, so any selection is cleared; counts
		// are left as they were.
		Debug.Log("VP LOAD "+robotIndex);
		for(int x = 0; x < MassNumX; x++) {
			for(int y = 0; y < MassNumY; y++) {
				this.SetCmdInfo( x, y, (CommandType)SingletonMonoBehaviour<SaveManager>.Instance.GetCmdType(robotIndex,x,y), (CommandSub1)SingletonMonoBehaviour<SaveManager>.Instance.GetCmdSub1(robotIndex,x,y), (CommandSub2)SingletonMonoBehaviour<SaveManager>.Instance.GetCmdSub2(robotIndex,x,y), false);
			}
		}
	}

	// SaveDataへの書き込みを行う
	public void WriteSaveData() {
		// Saves to whichever robot SaveManager reports as currently selected.
		WriteSaveData( SingletonMonoBehaviour<SaveManager>.Instance.GetVpSelectRobotIndex() );		// 書き込みを実行しているロボットのロボットのIDを取得
	}
	/// <summary>
	/// Only type, sub1 and sub2 are stored per cell; selection flags and counts are not persisted.
	/// </summary>
	public void WriteSaveData( int robotIndex ) {
		Debug.Log("VP SAVE "+robotIndex);
		for(int x = 0; x < MassNumX; x++) {
			for(int y = 0; y < MassNumY; y++) {
				SingletonMonoBehaviour<SaveManager>.Instance.SetCmdInfo( robotIndex, x, y, (int)this.cmdInfoTbl[x,y].cmdType, (int)this.cmdInfoTbl[x,y].cmdSub1, (int)this.cmdInfoTbl[x,y].cmdSub2);
			}
		}
	}

	/// <summary>
	/// Every per-cell accessor runs through this check, so out-of-range coordinates never throw:
	/// reads return None, false or 0 and writes are ignored.
	/// </summary>
	public bool isEnablePositon(int x, int y) {
		if( x < 0 || x >= MassNumX ) {
			return false;
		}
		if( y < 0 || y >= MassNumY ) {
			return false;
		}
		return true;
	}

	public CommandType GetCommandType( int x, int y ) {
		if( !this.isEnablePositon(x,y) ) {
			return CommandType.CommandTypeNone;
		}
		return this.cmdInfoTbl[x,y].cmdType;
	}

	public CommandSub1 GetCommandSub1( int x, int y ) {
		if( !this.isEnablePositon(x,y) ) {
			return CommandSub1.CommandSub1None;
		}
		return this.cmdInfoTbl[x,y].cmdSub1;
	}

	public CommandSub2 GetCommandSub2( int x, int y ) {
		if( !this.isEnablePositon(x,y) ) {
			return CommandSub2.CommandSub2None;
		}
		return this.cmdInfoTbl[x,y].cmdSub2;
	}

	public bool GetCommandSelect( int x, int y ) {
		if( !this.isEnablePositon(x,y) ) {
			return false;
		}
		return this.cmdInfoTbl[x,y].select;
	}
	public void SetCommandSelect( int x, int y, bool select ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].select = select;
		}
	}
	/// <summary>
	/// Uses CopyCmdInfoAll, so selection flags are copied along with the commands but this grid's
	/// counts stay unchanged.
	/// </summary>
	public void Copy( CommandInfo copyInfo ) {
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				this.CopyCmdInfoAll(x,y,copyInfo.GetCmdInfo(x,y));
			}
		}
	}
	/// <summary>
	/// Only cells selected in the source are copied, and only their command fields, so this grid's
	/// own selection flags and counts are kept.
	/// </summary>
	public void CopySelect( CommandInfo copyInfo ) {
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				if( copyInfo.cmdInfoTbl[x,y].select ) {
					this.CopyCmdInfo(x,y,copyInfo.GetCmdInfo(x,y));
				}
			}
		}
	}
	public void ClearSelect() {
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				this.SetCommandSelect(x,y, false);
			}
		}
	}
	/// <summary>
	/// Copies the command fields only; select and count of the target cell are kept, unlike
	/// CopyCmdInfoAll, which also copies select.
	/// </summary>
	public void CopyCmdInfo( int x, int y, CmdInfo copyInfo ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].cmdType = copyInfo.cmdType;
			this.cmdInfoTbl[x,y].cmdSub1 = copyInfo.cmdSub1;
			this.cmdInfoTbl[x,y].cmdSub2 = copyInfo.cmdSub2;
		}
	}
	public void CopyCmdInfoAll( int x, int y, CmdInfo copyInfo ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].cmdType = copyInfo.cmdType;
			this.cmdInfoTbl[x,y].cmdSub1 = copyInfo.cmdSub1;
			this.cmdInfoTbl[x,y].cmdSub2 = copyInfo.cmdSub2;
			this.cmdInfoTbl[x,y].select = copyInfo.select;
		}
	}
	/// <summary>
	/// Count is not touched, so a reload keeps any counts already accumulated.
	/// </summary>
	public void SetCmdInfo( int x, int y, CommandType type, CommandSub1 sub1 = CommandSub1.CommandSub1None, CommandSub2 sub2 = CommandSub2.CommandSub2None, bool select = false ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].cmdType = type;
			this.cmdInfoTbl[x,y].cmdSub1 = sub1;
			this.cmdInfoTbl[x,y].cmdSub2 = sub2;
			this.cmdInfoTbl[x,y].select = select;
		}
	}
	/// <summary>
	/// Out-of-range coordinates yield a copy of cell (0,0) rather than an empty cell.
	/// </summary>
	public CmdInfo GetCmdInfo( int x, int y ) {
		if( !isEnablePositon(x,y) ) {
			return cmdInfoTbl[0, 0];
		}
		return this.cmdInfoTbl[x,y];
	}
	/// <summary>
	/// Resets the command fields and selection but leaves the cell's count.
	/// </summary>
	public void InitCmdInfo( int x, int y ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].cmdType = CommandType.CommandTypeNone;
			this.cmdInfoTbl[x,y].cmdSub1 = CommandSub1.CommandSub1None;
			this.cmdInfoTbl[x,y].cmdSub2 = CommandSub2.CommandSub2None;
			this.cmdInfoTbl[x,y].select = false;
		}
	}
	public void InitCmdInfoAll() {
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				this.cmdInfoTbl[x,y].cmdType = CommandType.CommandTypeNone;
				this.cmdInfoTbl[x,y].cmdSub1 = CommandSub1.CommandSub1None;
				this.cmdInfoTbl[x,y].cmdSub2 = CommandSub2.CommandSub2None;
				this.cmdInfoTbl[x,y].select = false;
			}
		}
	}
	/// <summary>
	/// A selected cell is reset by InitCmdInfo, which also clears its select flag.
	/// </summary>
	public void DelSelect() {
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				if( this.cmdInfoTbl[x,y].select ) {
					this.InitCmdInfo(x,y);
				}
			}
		}
	}
	/// <summary>
	/// Shifting through a scratch grid keeps cells that are still unread from being overwritten
	/// mid-loop. Example: with moveX = 1, column 0 moves to column 1 and column 8 would land on x =
	/// 9, so it is dropped; column 0 of the scratch grid stays None.
	/// </summary>
	public void MovePos( int moveX, int moveY ) {
		var tmpInfo = new CommandInfo();
		tmpInfo.Init();
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				int newX = x + moveX;
				int newY = y + moveY;
				if( this.isEnablePositon(newX,newY) ) {
					tmpInfo.CopyCmdInfoAll(newX,newY,this.GetCmdInfo(x,y));
				}
			}
		}
		// Replaces commands and selection in every cell, so cells vacated by the shift become
		// empty; counts are not moved.
		this.Copy(tmpInfo);
	}
	/// <summary>
	/// True when at least one cell is selected; the scan always visits all 180 cells.
	/// </summary>
	public bool searchSelectInfo() {
		var searchFlg = false;
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				if( this.cmdInfoTbl[x,y].select ) {
					searchFlg = true;
				}
			}
		}
		return searchFlg;
	}
	/// <summary>
	/// Counts are only changed by this method and SetCount; no other method in this class writes
	/// count.
	/// </summary>
	public void AddCount( int x, int y ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].count++;
		}
	}
	public int GetCount(  int x, int y ) {
		if( !this.isEnablePositon(x,y) ) {
			return 0;
		}
		return this.cmdInfoTbl[x,y].count;
	}
	public void SetCount( int x, int y, int count ) {
		if( this.isEnablePositon(x,y) ) {
			this.cmdInfoTbl[x,y].count = count;
		}
	}

	/// <summary>
	/// The table is overwritten by the saved data of robotIndex first, so any unsaved edits in this
	/// object are lost.
	/// </summary>
	public void CheckIntegrity( int robotIndex, CommandInfoEdit cmdInfoEdit ) {
		var changeFlg = false;
		this.LoadSaveData( robotIndex ); // 選択avatorのデータ読み出し
		for(int x=0; x < MassNumX; x++) {
			for(int y=0; y < MassNumY; y++) {
				// 整合性チェック
				if( !cmdInfoEdit.CheckIntegritySub1(cmdInfoTbl[x,y].cmdType,cmdInfoTbl[x,y].cmdSub1) ) {
					// An invalid sub1 is replaced by entry 0 of the sub1 list valid for the cell's
					// type.
					Debug.Log("INTEGRITY["+x+","+y+"+] robot:"+robotIndex+" type:"+cmdInfoTbl[x,y].cmdType+" sub1:"+cmdInfoTbl[x,y].cmdSub1+" > "+cmdInfoEdit.GetCommandSub1List(cmdInfoTbl[x,y].cmdType,0));
					cmdInfoTbl[x,y].cmdSub1 = cmdInfoEdit.GetCommandSub1List(cmdInfoTbl[x,y].cmdType,0);
					changeFlg = true;
				}
				// Runs after the sub1 correction, so sub2 is checked against the already-corrected
				// sub1.
				if( !cmdInfoEdit.CheckIntegritySub2(cmdInfoTbl[x,y].cmdType,cmdInfoTbl[x,y].cmdSub1,cmdInfoTbl[x,y].cmdSub2) ) {
					Debug.Log("INTEGRITY["+x+","+y+"+] robot:"+robotIndex+" type:"+cmdInfoTbl[x,y].cmdType+" sub2:"+cmdInfoTbl[x,y].cmdSub2+" > "+cmdInfoEdit.GetCommandSub2List(cmdInfoTbl[x,y].cmdType,cmdInfoTbl[x,y].cmdSub1,0));
					cmdInfoTbl[x,y].cmdSub2 = cmdInfoEdit.GetCommandSub2List(cmdInfoTbl[x,y].cmdType,cmdInfoTbl[x,y].cmdSub1,0);
					changeFlg = true;
				}
			}
		}
		// Save data is rewritten only when at least one cell was corrected.
		if( changeFlg ) {
			this.WriteSaveData( robotIndex );
		}
	}
}
