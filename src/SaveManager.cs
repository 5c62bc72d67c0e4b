/*
 * Stores the game's save data in Unity PlayerPrefs through one component that persists across
 * scene loads. Each value has a string key built from a fixed prefix, often followed by a robot
 * slot index and, for the command grid, x and y coordinates. Robots live in slots addressed by
 * robotIndex. A compact work list (RobotIndex0 to RobotIndex{RobotNum-1}) records which slots are
 * in use, and CreateNewRobot, DeleteRobot, CreateSampleRobot and SearchNewRobotIndex read or
 * maintain it together with RobotNum. Robot data can be exported as a comma-separated string and
 * imported back once ImportRobotDataEnable accepts it.
 */
using UnityEngine;
using System;

public class SaveManager : SingletonMonoBehaviour<SaveManager> {

	/// <summary>
	/// Stored as an int under "RobotEnable" plus the slot index. UnEnable is 0, the same value
	/// GetInt returns for a missing key, so a slot that was never saved reads as UnEnable.
	/// CreateNewRobot writes Enable or Doing, and ImportRobotData writes Enable or Friend.
	/// IsRobotEnable treats any value above 0 as enabled, so Doing and Friend count as enabled too.
	/// </summary>
	public enum EnableStatus {
		UnEnable = 0,
		Enable,
		Doing,
		Friend,
	};
	/// <summary>
	/// Num comes last in a zero-based enum, so its value is 4, the count of speed entries before
	/// it.
	/// </summary>
	public enum AnimSpeed {
		x1 = 0,
		x2,
		x4,
		x8,
		Num,
	};

	//---------------------------------------------
	// サンプルデータ
	//---------------------------------------------
	public TextAsset	fileSampleDatabase;

	//---------------------------------------------

	private CommandInfo.CommandType mCmdType;
	/// <summary>
	/// mCmdType, mCmdSub1 and mCmdSub2 receive the decoded command from
	/// CommandIndexModule.ChangeIndexToCmd in ImportRobotData. mCmdToIndex receives the encoded
	/// index from ChangeCmdToIndex in ExportRobotData.
	/// </summary>
	private CommandInfo.CommandSub1 mCmdSub1;
	private CommandInfo.CommandSub2 mCmdSub2;
	private int mCmdToIndex;


	void Awake() {

		// When a second tagged object appears, the array holds both, and the newcomer destroys
		// itself so the first instance survives. This depends on the object carrying the
		// "SaveManager" tag.
		GameObject[] objs = GameObject.FindGameObjectsWithTag( "SaveManager" );
		if ( objs.Length > 1 ) {
			Destroy( gameObject );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}


	void OnApplicationQuit( ) {

		// PlayerPrefs writes made during play are flushed here on exit, in addition to the
		// explicit Save calls elsewhere in this class.
		Save();
	}


	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// SetVsBattleInfo writes only the suffixes 0 and 1. Any other saveIndex reads a missing key
	/// and returns 0.
	/// </summary>
	public int GetVsSelectRobotIndex( int saveIndex ) { return PlayerPrefs.GetInt( "VsSelectRobotIndex" + saveIndex ); }

	public int GetVpSelectRobotIndex(){ return PlayerPrefs.GetInt( "VpSelectRobotIndex" ); }
	public void SetVpSelectRobotIndex( int robotWorkIndex ) { PlayerPrefs.SetInt( "VpSelectRobotIndex", robotWorkIndex ); }

	/// <summary>
	/// Maps a position in the work list to a slot index. For example, if RobotIndex1 holds 5, then
	/// GetRobotIndex(1) returns 5.
	/// </summary>
	public int GetRobotIndex( int robotWorkIndex ) { return PlayerPrefs.GetInt( "RobotIndex" + robotWorkIndex ); }
	public void SetRobotIndex( int robotWorkIndex, int robotIndex ) { PlayerPrefs.SetInt( "RobotIndex" + robotWorkIndex, robotIndex ); }

	/// <summary>
	/// The slot index is appended without a separator, so slot 12 uses the key "RobotName12".
	/// </summary>
	public string GetRobotName( int robotIndex ) { return PlayerPrefs.GetString( "RobotName" + robotIndex ); }
	public void SetRobotName( int robotIndex, string robotName ) { PlayerPrefs.SetString( "RobotName" + robotIndex, robotName ); }

	public int GetRobotLegIndex( int robotIndex ) { return PlayerPrefs.GetInt( "RobotPartsLeg" + robotIndex ); }
	public void SetRobotLegIndex( int robotIndex, int legIndex ) { PlayerPrefs.SetInt( "RobotPartsLeg" + robotIndex, legIndex ); }

	public int GetRobotLegColor( int robotIndex ) { return PlayerPrefs.GetInt( "RobotColorLeg" + robotIndex ); }
	public void SetRobotLegColor( int robotIndex, int color ) { PlayerPrefs.SetInt( "RobotColorLeg" + robotIndex, color ); }

	public int GetRobotBodyIndex( int robotIndex ) { return PlayerPrefs.GetInt( "RobotPartsBody" + robotIndex ); }
	public void SetRobotBodyIndex( int robotIndex, int bodyIndex ) { PlayerPrefs.SetInt( "RobotPartsBody" + robotIndex, bodyIndex ); }

	public int GetRobotBodyColor( int robotIndex ) { return PlayerPrefs.GetInt( "RobotColorBody" + robotIndex ); }
	public void SetRobotBodyColor( int robotIndex, int color ) { PlayerPrefs.SetInt( "RobotColorBody" + robotIndex, color ); }

	public int GetRobotWeapon1Index( int robotIndex ) { return PlayerPrefs.GetInt( "RobotPartsWeapon1" + robotIndex ); }
	public void SetRobotWeapon1Index( int robotIndex, int weaponIndex ) { PlayerPrefs.SetInt( "RobotPartsWeapon1" + robotIndex, weaponIndex ); }

	public int GetRobotWeapon1Color( int robotIndex ) { return PlayerPrefs.GetInt( "RobotColorWeapon1" + robotIndex ); }
	public void SetRobotWeapon1Color( int robotIndex, int color ) { PlayerPrefs.SetInt( "RobotColorWeapon1" + robotIndex, color ); }

	public int GetRobotWeapon2Index( int robotIndex ) { return PlayerPrefs.GetInt( "RobotPartsWeapon2" + robotIndex ); }
	public void SetRobotWeapon2Index( int robotIndex, int weaponIndex ) { PlayerPrefs.SetInt( "RobotPartsWeapon2" + robotIndex, weaponIndex ); }

	public int GetRobotWeapon2Color( int robotIndex ) { return PlayerPrefs.GetInt( "RobotColorWeapon2" + robotIndex ); }
	public void SetRobotWeapon2Color( int robotIndex, int color ) { PlayerPrefs.SetInt( "RobotColorWeapon2" + robotIndex, color ); }

	/// <summary>
	/// Trace data is kept per slot: a count under TRACE_COUNT_r, one value per position under
	/// TRACE_POS_r_n (for example "TRACE_POS_3_5"), and an error code under TRACE_ERROR_r.
	/// </summary>
	public int GetTraceCountNum( int robotIndex ) { return PlayerPrefs.GetInt( "TRACE_COUNT_" + robotIndex ); }

	public int GetTracePos( int robotIndex, int traceCount ) { return PlayerPrefs.GetInt( "TRACE_POS_" + robotIndex + "_" + traceCount ); }

	public int GetTraceError( int robotIndex ) { return PlayerPrefs.GetInt( "TRACE_ERROR_" + robotIndex ); }

	public void SetTraceCountNum( int robotIndex, int count ) { PlayerPrefs.SetInt( "TRACE_COUNT_" + robotIndex, count ); }

	public void SetTracePos( int robotIndex, int index, int value ) { PlayerPrefs.SetInt( "TRACE_POS_" + robotIndex + "_" + index, value ); }

	public void SetTraceError( int robotIndex, int error ) { PlayerPrefs.SetInt( "TRACE_ERROR_" + robotIndex, error ); }

	public void DeleteTracePosAll( int robotIndex )
	{
		// The count is read first, and it bounds which positions are removed: 0 through count-1.
		// The count key and the error key are left as they are.
		int count = GetTraceCountNum( robotIndex );
		for ( int i = 0; i < count; ++i )
		{
			PlayerPrefs.DeleteKey( "TRACE_POS_" + robotIndex + "_" + i );
		}
	}

	/// <summary>
	/// Grid cells use the key prefix + robotIndex + "_" + x + "_" + y. For robot 2, cell (3,4), the
	/// type is stored under "RobotCmdType2_3_4". A cell that was never written reads as 0.
	/// </summary>
	public int GetCmdType( int robotIndex, int x, int y ) { return PlayerPrefs.GetInt( "RobotCmdType" + robotIndex + "_" + x + "_" + y ); }
	public int GetCmdSub1( int robotIndex, int x, int y ) { return PlayerPrefs.GetInt( "RobotCmdSub1" + robotIndex + "_" + x + "_" + y ); }
	public int GetCmdSub2( int robotIndex, int x, int y ) { return PlayerPrefs.GetInt( "RobotCmdSub2" + robotIndex + "_" + x + "_" + y ); }
	public void SetCmdType( int robotIndex, int x, int y, int cmdType ) { PlayerPrefs.SetInt( "RobotCmdType" + robotIndex + "_" + x + "_" + y, cmdType ); }
	public void SetCmdSub1( int robotIndex, int x, int y, int cmdSub1 ) { PlayerPrefs.SetInt( "RobotCmdSub1" + robotIndex + "_" + x + "_" + y, cmdSub1 ); }
	public void SetCmdSub2( int robotIndex, int x, int y, int cmdSub2 ) { PlayerPrefs.SetInt( "RobotCmdSub2" + robotIndex + "_" + x + "_" + y, cmdSub2 ); }

	/// <summary>
	/// Writes the three components of one cell as separate keys, in the order type, sub1, sub2.
	/// </summary>
	public void SetCmdInfo( int robotIndex, int x, int y, int cmdType, int cmdSub1, int cmdSub2 ) {

		SetCmdType( robotIndex, x, y, cmdType );
		SetCmdSub1( robotIndex, x, y, cmdSub1 );
		SetCmdSub2( robotIndex, x, y, cmdSub2 );
	}


	// 最後に保存したコマンド情報
	public bool IsCmdInfoLast() { return ( PlayerPrefs.GetInt( "RobotCmdLastEnable" ) == 0 ) ? false : true; }
	// 最後に保存したコマンド情報にセットする
	public void SetCmdInfoLast( CommandInfo cmdInfo ) {

		// The "Last" keys carry no robot index, so only one snapshot exists, and each call
		// overwrites it. The enable flag is what IsCmdInfoLast reports.
		PlayerPrefs.SetInt( "RobotCmdLastEnable", 1 );
		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){
				PlayerPrefs.SetInt( "RobotCmdTypeLast_" + x + "_" + y, (int)cmdInfo.GetCmdInfo( x, y ).cmdType   );
				PlayerPrefs.SetInt( "RobotCmdSub1Last_" + x + "_" + y, (int)cmdInfo.GetCmdInfo( x, y ).cmdSub1   );
				PlayerPrefs.SetInt( "RobotCmdSub2Last_" + x + "_" + y, (int)cmdInfo.GetCmdInfo( x, y ).cmdSub2  );
			}
		}
	}

	// 最後に保存したコマンド情報を削除
	public void DeleteCmdInfoLast() {
		// Removing the flag makes IsCmdInfoLast return false even before the cell keys are gone.
		PlayerPrefs.DeleteKey( "RobotCmdLastEnable" );
		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){
				PlayerPrefs.DeleteKey( "RobotCmdTypeLast_" + x + "_" + y );
				PlayerPrefs.DeleteKey( "RobotCmdSub1Last_" + x + "_" + y );
				PlayerPrefs.DeleteKey( "RobotCmdSub2Last_" + x + "_" + y );
			}
		}
	}

	// 最後に保存したコマンド情報を取得
	public CommandInfo GetCmdInfoLast() {
		// Does not consult IsCmdInfoLast. With no snapshot stored, every cell is filled from
		// missing keys and gets enum value 0. The last argument to SetCmdInfo is passed as false
		// for every cell.
		CommandInfo cmdInfo = new CommandInfo();
		cmdInfo.Init();
		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){
				cmdInfo.SetCmdInfo( 
					x, y,
					(CommandInfo.CommandType)PlayerPrefs.GetInt( "RobotCmdTypeLast_" + x + "_" + y ),
					(CommandInfo.CommandSub1)PlayerPrefs.GetInt( "RobotCmdSub1Last_" + x + "_" + y ),
					(CommandInfo.CommandSub2)PlayerPrefs.GetInt( "RobotCmdSub2Last_" + x + "_" + y ),
					false
				 );
			}
		}
		return cmdInfo;
	}

	public int GetVsSelectRobotMap() { return PlayerPrefs.GetInt( "SelectMapIndex" ); }

	/// <summary>
	/// Writes the fixed keys that GetVsSelectRobotIndex(0) and GetVsSelectRobotIndex(1) read,
	/// together with the map that GetVsSelectRobotMap returns.
	/// </summary>
	public void SetVsBattleInfo( int mapIndex, int robot0Index, int robot1Index ) {

		PlayerPrefs.SetInt( "SelectMapIndex", mapIndex );
		PlayerPrefs.SetInt( "VsSelectRobotIndex0", robot0Index );
		PlayerPrefs.SetInt( "VsSelectRobotIndex1", robot1Index );
	}


	/// <summary>
	/// A missing key reads 0, so a fresh install or a save after DeleteSaveAll reports false until
	/// EndInit runs. EndInit flushes to disk at once.
	/// </summary>
	public bool IsInit() { return ( PlayerPrefs.GetInt( "GameInit" ) == 0 ) ? false : true; }
	public void EndInit() { PlayerPrefs.SetInt( "GameInit", 1 ); Save(); }

	public void DeleteRobot( int robotIndex ) {

		// Clears every per-slot key that CreateNewRobot writes, plus the whole command grid. After
		// this the slot reads as UnEnable, so a later CreateNewRobot on it appends it to the work
		// list again.
		PlayerPrefs.DeleteKey( "RobotEnable" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotName" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotPartsLeg" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotPartsBody" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotPartsWeapon1" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotPartsWeapon2" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotColorLeg" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotColorBody" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotColorWeapon1" + robotIndex );
		PlayerPrefs.DeleteKey( "RobotColorWeapon2" + robotIndex );
		PlayerPrefs.DeleteKey( "BattleWinCount" + robotIndex );
		PlayerPrefs.DeleteKey( "BattleLoseCount" + robotIndex );
		PlayerPrefs.DeleteKey( "BattleDrawCount" + robotIndex );
		
		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){
				PlayerPrefs.DeleteKey( "RobotCmdType" + robotIndex + "_" + x + "_" + y );
				PlayerPrefs.DeleteKey( "RobotCmdSub1" + robotIndex + "_" + x + "_" + y );
				PlayerPrefs.DeleteKey( "RobotCmdSub2" + robotIndex + "_" + x + "_" + y );	
			}
		}

		// The work position must be found before the list changes, while RobotNum and the
		// RobotIndex entries still include this slot. Example: RobotNum 4 with list 5,2,7,1;
		// deleting slot 7 finds position 2, copies RobotIndex3 into RobotIndex2, deletes
		// RobotIndex3 and sets RobotNum to 3, leaving 5,2,1. If the slot is not in the list,
		// GetRobotWorkIndex returns robotIndex itself, and the shift starts there.
		int robotNum = GetRobotNum();
		int robotWorkIndex = GetRobotWorkIndex( robotIndex );
		for( int i = robotWorkIndex; i < robotNum - 1; i++ ) {

			PlayerPrefs.SetInt( "RobotIndex" + i, PlayerPrefs.GetInt( "RobotIndex" + ( i + 1 ) ) );
		}
		PlayerPrefs.DeleteKey( "RobotIndex" + ( robotNum - 1 ) );
		PlayerPrefs.SetInt( "RobotNum", robotNum - 1 );
	}

	/// <summary>
	/// Copies all per-slot fields and the command grid from crIndex into rIndex, including the
	/// enable status and battle counts. RobotNum and the work list are not touched. Missing source
	/// keys copy as 0, or as an empty string for the name.
	/// </summary>
	public void CopyRobot( int rIndex, int crIndex )
	{
		PlayerPrefs.SetInt( "RobotEnable" + rIndex, PlayerPrefs.GetInt( "RobotEnable" + crIndex ) );
		PlayerPrefs.SetString( "RobotName" + rIndex, PlayerPrefs.GetString( "RobotName" + crIndex ) );
		PlayerPrefs.SetInt( "RobotPartsLeg" + rIndex, PlayerPrefs.GetInt( "RobotPartsLeg" + crIndex ) );
		PlayerPrefs.SetInt( "RobotPartsBody" + rIndex, PlayerPrefs.GetInt( "RobotPartsBody" + crIndex ) );
		PlayerPrefs.SetInt( "RobotPartsWeapon1" + rIndex, PlayerPrefs.GetInt( "RobotPartsWeapon1" + crIndex ) );
		PlayerPrefs.SetInt( "RobotPartsWeapon2" + rIndex, PlayerPrefs.GetInt( "RobotPartsWeapon2" + crIndex ) );
		PlayerPrefs.SetInt( "RobotColorLeg" + rIndex, PlayerPrefs.GetInt( "RobotColorLeg" + crIndex ) );
		PlayerPrefs.SetInt( "RobotColorBody" + rIndex, PlayerPrefs.GetInt( "RobotColorBody" + crIndex ) );
		PlayerPrefs.SetInt( "RobotColorWeapon1" + rIndex, PlayerPrefs.GetInt( "RobotColorWeapon1" + crIndex ) );
		PlayerPrefs.SetInt( "RobotColorWeapon2" + rIndex, PlayerPrefs.GetInt( "RobotColorWeapon2" + crIndex ) );
		PlayerPrefs.SetInt( "BattleWinCount" + rIndex, PlayerPrefs.GetInt( "BattleWinCount" + crIndex ) );
		PlayerPrefs.SetInt( "BattleLoseCount" + rIndex, PlayerPrefs.GetInt( "BattleLoseCount" + crIndex ) );
		PlayerPrefs.SetInt( "BattleDrawCount" + rIndex, PlayerPrefs.GetInt( "BattleDrawCount" + crIndex ) );

		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){
				PlayerPrefs.SetInt( "RobotCmdType" + rIndex + "_" + x + "_" + y, PlayerPrefs.GetInt( "RobotCmdType" + crIndex + "_" + x + "_" + y ) );
				PlayerPrefs.SetInt( "RobotCmdSub1" + rIndex + "_" + x + "_" + y, PlayerPrefs.GetInt( "RobotCmdSub1" + crIndex + "_" + x + "_" + y ) );
				PlayerPrefs.SetInt( "RobotCmdSub2" + rIndex + "_" + x + "_" + y, PlayerPrefs.GetInt( "RobotCmdSub2" + crIndex + "_" + x + "_" + y ) );	
			}
		}
	}

	/// <summary>
	/// Scans the whole list without stopping early, so if a slot appears twice, the last position
	/// wins. If no entry matches, robotIndex itself is returned.
	/// </summary>
	public int GetRobotWorkIndex( int robotIndex ) {

		int retIndex = robotIndex;
		int robotNum = GetRobotNum();
		for( int i = 0; i < robotNum; i++ ) {

			if( PlayerPrefs.GetInt( "RobotIndex" + i ) == robotIndex ) {
				retIndex = i;
			}
		}
		return retIndex;
	}

	// リザルトモードかどうかを返す
	public bool IsResultMode() { return ( PlayerPrefs.GetInt( "isResult" ) == 1 ) ? true : false; }
	/// <summary>
	/// IsResultMode compares against 1, so writing 0 here makes it return false. ResultPath keeps
	/// its old value.
	/// </summary>
	public void ClearResultMode() { PlayerPrefs.SetInt( "isResult", 0 ); }

	/// <summary>
	/// Sets the flag and stores the path together, so GetResultPath is meaningful whenever
	/// IsResultMode is true.
	/// </summary>
	public void StartResultModeInfo( string resultPath ){
		PlayerPrefs.SetInt( "isResult", 1 );
		PlayerPrefs.SetString("ResultPath", resultPath);
	}
	public string GetResultPath(){ return PlayerPrefs.GetString("ResultPath"); }

	/// <summary>
	/// Returns the smallest slot number below RobotNum that no work-list entry uses, or RobotNum if
	/// all are taken. Example: RobotNum 3 with list 0,2,3 returns 1; with list 0,1,2 it returns 3.
	/// Each candidate scans the full list, so the cost grows with the square of RobotNum.
	/// </summary>
	public int SearchNewRobotIndex() {

		int robotNum = GetRobotNum();
		for( int i = 0; i < robotNum; i++ ) {
			
			bool serchHit = true;
			for( int j = 0; j < robotNum; j++ ) {
				if( PlayerPrefs.GetInt( "RobotIndex" + j ) == i ) {
					serchHit = false;
				}
			}
			
			if( serchHit ) return i;
		}
		return robotNum;
	}

	public int GetRobotNum() { return PlayerPrefs.GetInt( "RobotNum" ); }
	public void SetRobotNum( int robotNum ) { PlayerPrefs.SetInt( "RobotNum", robotNum ); }

	/// <summary>
	/// Stores the name of the scene to return to. A missing key reads as an empty string.
	/// </summary>
	public void SetBackSceneName( string sceneName ) { PlayerPrefs.SetString( "OptionSceneBack", sceneName ); }
	public string GetBackSceneName() { return PlayerPrefs.GetString( "OptionSceneBack" ); }

	public void DeleteSaveAll() {

		// Removes every key: robots, purchase flags, settings, tutorial flags and GameInit. IsInit
		// therefore returns false afterwards. The change reaches disk when Save runs or the
		// application quits.
		PlayerPrefs.DeleteAll();
	}

	public void SetEditSelectRobotIndex( int robotIndex ) { PlayerPrefs.SetInt( "RobotEdit", robotIndex ); }
	public int GetEditSelectRobotIndex() { return PlayerPrefs.GetInt( "RobotEdit" ); }
	
	public bool IsRobotEnable( int robotIndex ) { return ( PlayerPrefs.GetInt( "RobotEnable" + robotIndex ) > 0 ) ? true : false; }
	public int GetRobotEnable( int robotIndex ) { return PlayerPrefs.GetInt( "RobotEnable" + robotIndex ); }
	/// <summary>
	/// This overload reads the status of the slot currently stored as the edit selection under
	/// "RobotEdit".
	/// </summary>
	public int GetRobotEnable() { int robotIndex = GetEditSelectRobotIndex(); return PlayerPrefs.GetInt( "RobotEnable" + robotIndex ); }

	public void CreateNewRobot( int robotIndex, bool isEnable, string name, bool isName,
		 int legIndex, int legColor, bool isLeg, int bodyIndex, int bodyColor, bool isBody,
		 int weapon1Index, int weapon1Color, bool isWeapon1, int weapon2Index, int weapon2Color, bool isWeapon2 ) {

		// The three log lines are diagnostic only and store nothing.
		Debug.Log( "SAVE robot" + robotIndex + " name:" + name + " leg:" + isLeg + " body:" + isBody + " weapon1:" + isWeapon1 + " weapon2:" + isWeapon2 );
		Debug.Log( "SAVE_INDEX leg:" + legIndex + " body:" + bodyIndex + " weapon1:" + weapon1Index + " weapon2:" + weapon2Index );
		Debug.Log( "SAVE_COLOR leg:" + legColor + " body:" + bodyColor + " weapon1:" + weapon1Color + " weapon2:" + weapon2Color );

		// A slot with RobotEnable UnEnable is treated as new and is appended to the work list. Saving
		// again over a slot that is already enabled only rewrites its fields, so it is never
		// counted twice.
		if( PlayerPrefs.GetInt( "RobotEnable" + robotIndex ) == (int)EnableStatus.UnEnable ) {

			// Appends the slot at the end of the work list and then raises RobotNum. Example: with
			// RobotNum 2, slot 6 is written to RobotIndex2, and RobotNum becomes 3.
			int robotNum = GetRobotNum();
			PlayerPrefs.SetInt( "RobotNum", robotNum + 1 );
			PlayerPrefs.SetInt( "RobotIndex" + robotNum, robotIndex );
		}

		// isEnable picks Enable, and false picks Doing. Both values are above 0, so IsRobotEnable
		// returns true either way.
		PlayerPrefs.SetInt( "RobotEnable" + robotIndex, ( isEnable ) ? ((int)EnableStatus.Enable) : ((int)EnableStatus.Doing) );
		// For each part, its flag decides whether the given value or a
		// FactoryManager.RobotPartsData error constant is stored. The color of a part uses the
		// same flag as its index and falls back to INDEX_ERROR.
		PlayerPrefs.SetString( "RobotName" + robotIndex, ( isName ) ? ( name ) : ( FactoryManager.RobotPartsData.NAME_ERROR ) );
		PlayerPrefs.SetInt( "RobotPartsLeg" + robotIndex, ( isLeg ) ? ( legIndex ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotPartsBody" + robotIndex, ( isBody ) ? ( bodyIndex ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotPartsWeapon1" + robotIndex, ( isWeapon1 ) ? ( weapon1Index ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotPartsWeapon2" + robotIndex, ( isWeapon2 ) ? ( weapon2Index ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotColorLeg" + robotIndex, ( isLeg ) ? ( legColor ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotColorBody" + robotIndex, ( isBody ) ? ( bodyColor ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotColorWeapon1" + robotIndex, ( isWeapon1 ) ? ( weapon1Color ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );
		PlayerPrefs.SetInt( "RobotColorWeapon2" + robotIndex, ( isWeapon2 ) ? ( weapon2Color ) : ( FactoryManager.RobotPartsData.INDEX_ERROR ) );

		// Battle counts are reset on every call, including a re-save over a slot that is already
		// enabled.
		PlayerPrefs.SetInt( "BattleWinCount" + robotIndex, 0 );
		PlayerPrefs.SetInt( "BattleLoseCount" + robotIndex, 0 );
		PlayerPrefs.SetInt( "BattleDrawCount" + robotIndex, 0 );
	}

	public int GetBoxNum() { 
		
		// The box count equals the number of hangar purchase flags that are set, from 0 to 8.
		return GetNoconAddHangarNum();
	}


	public int GetBreakPointNum() { return PlayerPrefs.GetInt( "Lock_BreakPointNum" ); }
	public void SetBreakPointNum( int num ) {

		PlayerPrefs.SetInt( "Lock_BreakPointNum", num );
	}

	public void SetActivePurchases( string[] names, bool flag ){

		// Applies the same flag to each name in order, one call per name.
		for(int i = 0; i < names.Length; i++ ){
			SetActivePurchases( names[i], flag );
		}
	}

	public void SetActivePurchases( string name, bool flag ) {
		// The position of name within PurchaseEventListener's ProductId array selects the flag.
		// Positions 0 to 4 map to ad hiding, VP checker and the three speeds, and 5 to 12 map to
		// hangars 0 to 7. A name that is not found changes nothing, as does a match beyond
		// position 12. Nothing is flushed to disk here.
		for( int i = 0; i < PurchaseEventListener.Instance.ProductId.Length; i++ ) {
			if( PurchaseEventListener.Instance.ProductId[i] == name ) {
				switch( i ) {
				case 0: { SetNoconAdNondisplay( flag ); break; }
				case 1: { SetNoconVpChecker( flag );
						// OptionManager may not exist in the current scene, so it is refreshed
						// only when an instance is present.
						if( OptionManager.Instance != null ) {
							OptionManager.Instance.UpdateVpChecker( );
						}
						break;
					}
				case 2: { SetNoconBattlespeedx2( flag ); break; }
				case 3: { SetNoconBattlespeedx4( flag ); break; }
				case 4: { SetNoconBattlespeedx8( flag ); break; }
				case 5: { SetNoconAddHangar( 0, flag ); break; }
				case 6: { SetNoconAddHangar( 1, flag ); break; }
				case 7: { SetNoconAddHangar( 2, flag ); break; }
				case 8: { SetNoconAddHangar( 3, flag ); break; }
				case 9: { SetNoconAddHangar( 4, flag ); break; }
				case 10: { SetNoconAddHangar( 5, flag ); break; }
				case 11: { SetNoconAddHangar( 6, flag ); break; }
				case 12: { SetNoconAddHangar( 7, flag ); break; }
				}
			}
		}
	}

	/// <summary>
	/// Purchase flags are stored as 1 or 0, and the readers treat any nonzero value as true.
	/// </summary>
	public void SetNoconAdNondisplay( bool flag ){ PlayerPrefs.SetInt( "nocon_ad_nondisplay", flag ? 1 : 0 ); }
	public bool IsNoconAdNondisplay(){ return ( PlayerPrefs.GetInt( "nocon_ad_nondisplay" ) == 0 ) ? false : true; }

	public void SetNoconVpChecker( bool flag ){ PlayerPrefs.SetInt( "nocon_Vpchecker", flag ? 1 : 0 ); }
	public bool IsNoconVpChecker(){ return ( PlayerPrefs.GetInt( "nocon_Vpchecker" ) == 0 ) ? false : true; }

	public void SetNoconBattlespeedx2( bool flag ) { PlayerPrefs.SetInt( "nocon_battlespeed_x2", flag ? 1 : 0 ); }
	public bool IsNoconBattlespeedx2(){ return ( PlayerPrefs.GetInt( "nocon_battlespeed_x2" ) == 0 ) ? false : true; }

	public void SetNoconBattlespeedx4( bool flag ) { PlayerPrefs.SetInt( "nocon_battlespeed_x4", flag ? 1 : 0 ); }
	public bool IsNoconBattlespeedx4(){ return ( PlayerPrefs.GetInt( "nocon_battlespeed_x4" ) == 0 ) ? false : true; }

	public void SetNoconBattlespeedx8( bool flag ) { PlayerPrefs.SetInt( "nocon_battlespeed_x8", flag ? 1 : 0 ); }
	public bool IsNoconBattlespeedx8(){ return ( PlayerPrefs.GetInt( "nocon_battlespeed_x8" ) == 0 ) ? false : true; }

	public int GetNoconAddHangarNum() {
		int cnt = 0;
		// Checks hangar flags 0 through 7, the same range that SetActivePurchases writes through
		// positions 5 to 12.
		for(int i = 0; i < 8; i++ ){
			if( IsNoconAddHangar( i ) ) cnt++;
		}
		return cnt;
	}

	/// <summary>
	/// int.ToString gives plain decimal, so hangar 3 uses the key "nocon_addhangar_3".
	/// </summary>
	public void SetNoconAddHangar( int index, bool flag ){ PlayerPrefs.SetInt( "nocon_addhangar_" + index.ToString(), flag ? 1 : 0 ); }
	public bool IsNoconAddHangar( int index ){ return ( PlayerPrefs.GetInt( "nocon_addhangar_" + index.ToString() ) == 0 ) ? false : true; }

	public int GetBoxTweenIndex() { return PlayerPrefs.GetInt( "BoxTweenIndex" ); }
	public void SetBoxTweenIndex( int index ) { PlayerPrefs.SetInt( "BoxTweenIndex", index ); }


	/// <summary>
	/// Returns the raw stored value: 1 after SetSoundMuteOn, 0 after SetSoundMuteOff or when the
	/// key is missing.
	/// </summary>
	public int GetSoundMute() { return PlayerPrefs.GetInt( "SystemSoundMute" ); }
	private void SetSoundMute( int mute ) { PlayerPrefs.SetInt( "SystemSoundMute", mute ); }
	public void SetSoundMuteOn() { SetSoundMute( 1 ); }
	public void SetSoundMuteOff() { SetSoundMute( 0 ); }
	public int GetVpDebugWindow() { return PlayerPrefs.GetInt( "SystemVpDebugWindow" ); }
	public void SetVpDebugWindowOn() { PlayerPrefs.SetInt( "SystemVpDebugWindow", 1 ); }
	public void SetVpDebugWindowOff() { PlayerPrefs.SetInt( "SystemVpDebugWindow", 0 ); }
	/// <summary>
	/// 0 means Japanese and 1 means English, so a missing key reads as Japanese.
	/// </summary>
	public int GetLanguage() { return PlayerPrefs.GetInt( "SystemLanguague" ); }
	public void SetLanguageJapanese() { PlayerPrefs.SetInt( "SystemLanguague", 0 ); }
	public void SetLanguageEnglish() { PlayerPrefs.SetInt( "SystemLanguague", 1 ); }

	public int GetBattleWinCount( int robotIndex ) { return PlayerPrefs.GetInt( "BattleWinCount" + robotIndex ); }
	public void SetBattleWinCount( int robotIndex, int winCount ) { PlayerPrefs.SetInt( "BattleWinCount" + robotIndex, winCount ); }
	/// <summary>
	/// Each Add method reads the stored count, adds 1 and writes it back. A missing key starts from
	/// 0.
	/// </summary>
	public void AddBattleWinCount( int robotIndex ) { int setNum = PlayerPrefs.GetInt( "BattleWinCount" + robotIndex ) + 1; PlayerPrefs.SetInt( "BattleWinCount" + robotIndex, setNum ); }
	public int GetBattleLoseCount( int robotIndex ) { return PlayerPrefs.GetInt( "BattleLoseCount" + robotIndex ); }
	public void SetBattleLoseCount( int robotIndex, int loseCount ) { PlayerPrefs.SetInt( "BattleLoseCount" + robotIndex, loseCount ); }
	public void AddBattleLoseCount( int robotIndex ) { int setNum = PlayerPrefs.GetInt( "BattleLoseCount" + robotIndex ) + 1; PlayerPrefs.SetInt( "BattleLoseCount" + robotIndex, setNum ); }
	public int GetBattleDrawCount( int robotIndex ) { return PlayerPrefs.GetInt( "BattleDrawCount" + robotIndex ); }
	public void SetBattleDrawCount( int robotIndex, int drawCount ) { PlayerPrefs.SetInt( "BattleDrawCount" + robotIndex, drawCount ); }
	public void AddBattleDrawCount( int robotIndex ) { int setNum = PlayerPrefs.GetInt( "BattleDrawCount" + robotIndex ) + 1; PlayerPrefs.SetInt( "BattleDrawCount" + robotIndex, setNum ); }
	/// <summary>
	/// Every other method writes only through PlayerPrefs. This call flushes those writes to disk.
	/// </summary>
	public void Save() { PlayerPrefs.Save(); }

	public string ExportRobotData( int robotIndex, bool state ) {

		CommandInfo.CommandType cmd;
		CommandInfo.CommandSub1 cmdSub1;
		CommandInfo.CommandSub2 cmdSub2;

		int[] cmdIndex = new int[CommandInfo.MassNumX * CommandInfo.MassNumY];
		CommandInfo.CommandType[] cmdArray = new CommandInfo.CommandType[CommandInfo.MassNumX * CommandInfo.MassNumY];
		CommandInfo.CommandSub1[] cmdSub1Array = new CommandInfo.CommandSub1[CommandInfo.MassNumX * CommandInfo.MassNumY];
		CommandInfo.CommandSub2[] cmdSub2Array = new CommandInfo.CommandSub2[CommandInfo.MassNumX * CommandInfo.MassNumY];


		// Field order is: 0 "RCR", 1 name, 2 to 5 part indices (leg, body, weapon1, weapon2), 6 to
		// 9 colors in the same order, 10 the command grid, 11 to 13 win, lose and draw counts, and
		// 14 the state. ImportRobotData reads the same positions.
		string data = "RCR,";
		data += GetRobotName( robotIndex ) + ",";
		data += GetRobotLegIndex( robotIndex ) + ",";
		data += GetRobotBodyIndex( robotIndex ) + ",";
		data += GetRobotWeapon1Index( robotIndex ) + ",";
		data += GetRobotWeapon2Index( robotIndex ) + ",";
		data += GetRobotLegColor( robotIndex ) + ",";
		data += GetRobotBodyColor( robotIndex ) + ",";
		data += GetRobotWeapon1Color( robotIndex ) + ",";
		data += GetRobotWeapon2Color( robotIndex ) + ",";

		// x is the outer loop and y the inner one, so cell (x, y) is the idx-th entry, with idx =
		// x * MassNumY + y. ImportRobotData computes the same position.
		int idx = 0;
		for( int x = 0; x < CommandInfo.MassNumX; x++ ){
			for( int y = 0; y < CommandInfo.MassNumY; y++ ){

				cmd		= (CommandInfo.CommandType)GetCmdType( robotIndex, x, y );
				cmdSub1	= (CommandInfo.CommandSub1)GetCmdSub1( robotIndex, x, y );
				cmdSub2	= (CommandInfo.CommandSub2)GetCmdSub2( robotIndex, x, y );

				// mCmdToIndex is a shared field used as scratch space, so export and import must
				// not run at the same time on this instance.
				CommandIndexModule.ChangeCmdToIndex( ref mCmdToIndex, cmd, cmdSub1, cmdSub2 );
				cmdIndex[idx]	= mCmdToIndex;
				cmdArray[idx]	= cmd;
				cmdSub1Array[idx]	= cmdSub1;
				cmdSub2Array[idx]	= cmdSub2;
				idx++;
				// "x2" writes two lowercase hex digits for values 0 to 255. For example, 10
				// becomes "0a". The grid becomes one unbroken field of two characters per cell.
				data += mCmdToIndex.ToString("x2");
			}
		}
		data += ",";

		data += GetBattleWinCount( robotIndex ) + ",";
		data += GetBattleLoseCount( robotIndex ) + ",";
		data += GetBattleDrawCount( robotIndex ) + ",";
		// State true exports 1, and false exports 0. On import, 0 turns the slot into Friend.
		data += ( state ) ? 1 : 0;
		Debug.Log( "Export len:" + data.Length + " string:" + data );
		return data;
	}

	/// <summary>
	/// ロボの外部インポートデータが正しいかどうかチェック
	/// </summary>
	/// <returns>正しいときtrue</returns>
	/// <param name="qrdata">Qrdata.</param>
	public bool ImportRobotDataEnable( string qrdata ) {
		
		// The string is split before the length check, and it must be longer than 300 characters.
		// Field 0 must equal "RCR".
		string[] robotData = qrdata.Split( ',' );
		if( qrdata.Length <= 300 ) { Debug.Log( "ImportRobotData　文字が短い" ); return false; }
		if( robotData[0] != "RCR" ) { Debug.Log( "ImportRobotData　不正データ" ); return false; }

		// Checks only fields 2 through 14 that exist. The name in field 1 and any fields after 14
		// are not checked, and a string with fewer fields passes if the fields it has parse.
		for ( int i = 2; i < robotData.Length && i <= 14; i++ ) {

			int value;
			if ( i == 10 ) {

				// The grid field needs at least two characters per cell, and each pair must parse
				// as hex. Extra characters after that are ignored.
				if ( robotData[i].Length < CommandInfo.MassNumX * CommandInfo.MassNumY * 2 ) { Debug.Log( "ImportRobotData　不正データ" ); return false; }
				for ( int c = 0; c < CommandInfo.MassNumX * CommandInfo.MassNumY * 2; c += 2 ) {
					if ( !int.TryParse( robotData[i].Substring( c, 2 ), System.Globalization.NumberStyles.HexNumber, null, out value ) ) {
						Debug.Log( "ImportRobotData　不正データ" ); return false;
					}
				}
			}
			else if ( !int.TryParse( robotData[i], out value ) ) {
				Debug.Log( "ImportRobotData　不正データ" ); return false;
			}
		}
		
		return true;
	}

	public bool ImportRobotData( string qrdata, int robotIndex ) {

		// Validation runs before anything is written, so rejected data leaves the slot untouched.
		// RobotNum and the work list are never changed here.
		if( ImportRobotDataEnable( qrdata ) == false ) return false;
		
		// The enable status is set to Enable before the fields are parsed. Field 14 then
		// changes it to Friend when the exported state was 0.
		PlayerPrefs.SetInt( "RobotEnable" + robotIndex, (int)EnableStatus.Enable );

		string[] robotData = qrdata.Split( ',' );
		for ( int i = 0; i < robotData.Length; i++ ) {
			
			switch( i ) {
			case 1:  SetRobotName( robotIndex, robotData[i] ); break;
			case 2:  SetRobotLegIndex( robotIndex, int.Parse( robotData[i] ) ); break;
			case 3:  SetRobotBodyIndex( robotIndex, int.Parse( robotData[i] ) ); break;
			case 4:  SetRobotWeapon1Index( robotIndex, int.Parse( robotData[i] ) ); break;
			case 5:  SetRobotWeapon2Index( robotIndex, int.Parse( robotData[i] ) ); break;
			case 6:  SetRobotLegColor( robotIndex, int.Parse( robotData[i] ) ); break;
			case 7:  SetRobotBodyColor( robotIndex, int.Parse( robotData[i] ) ); break;
			case 8:  SetRobotWeapon1Color( robotIndex, int.Parse( robotData[i] ) ); break;
			case 9:  SetRobotWeapon2Color( robotIndex, int.Parse( robotData[i] ) ); break;
			case 10: 

				for( int x = 0; x < CommandInfo.MassNumX; ++x ){
					for( int y = 0; y < CommandInfo.MassNumY; y++ ){
	
						// Cell (x, y) starts at character 2 * (x * MassNumY + y), the position
						// where ExportRobotData wrote it.
						int hexOffset = ( y ) + ( CommandInfo.MassNumY * x );
						hexOffset *= 2;
					
						int cmdIndex = int.Parse( robotData[i].Substring( hexOffset, 2 ), System.Globalization.NumberStyles.HexNumber );
		
						// The decoded command is placed in the shared fields and then written one
						// component at a time.
						CommandIndexModule.ChangeIndexToCmd( cmdIndex, ref mCmdType, ref mCmdSub1, ref mCmdSub2 );
						SetCmdType( robotIndex, x, y, (int)mCmdType );
						SetCmdSub1( robotIndex, x, y, (int)mCmdSub1 );
						SetCmdSub2( robotIndex, x, y, (int)mCmdSub2 );
					}
				}
				break;
			case 11: SetBattleWinCount( robotIndex, int.Parse( robotData[i] ) ); break;
			case 12: SetBattleLoseCount( robotIndex, int.Parse( robotData[i] ) ); break;
			case 13: SetBattleDrawCount( robotIndex, int.Parse( robotData[i] ) ); break;
			// A state of 1 keeps the Enable set before parsing. A state of 0 replaces it with
			// Friend.
			case 14: if ( int.Parse( robotData[i] ) == 0 ) PlayerPrefs.SetInt( "RobotEnable" + robotIndex, (int)EnableStatus.Friend ); break;
			}
		}
		
		// Flushes the imported slot to disk at once.
		Save();

		return true;
	}

	/// <summary>
	/// D3 pads the index to three digits, so index 7 uses the key "TutorialFlag_007". A missing key
	/// reads false.
	/// </summary>
	public bool GetTutorialFlag( int index ) { return ( PlayerPrefs.GetInt( "TutorialFlag_" + index.ToString("D3") ) == 0 ) ? false : true; }
	public void SetTutorialFlag( int index, bool flag ){ 
		PlayerPrefs.SetInt( "TutorialFlag_" + index.ToString("D3"), ( flag == false ) ? 0 : 1 );
	}
	

	public void CreateSampleRobot( int robotIndex, int dataIndex, bool vpOnly = false ) {


		string[] rows = fileSampleDatabase.text.Split('\n');
		string[] elements;

		// A trailing newline in the file produces a final empty line, which is left out of rowMax.
		int rowMax = rows.Length;
		if ( rows[ rows.Length - 1 ].Trim() == string.Empty ) --rowMax;
		elements = rows[0].Split(',');
		int elementsMax = elements.Length;
		if ( elements[ elements.Length - 1 ].Trim() == string.Empty ) --elementsMax;

		// Starts at the first line of the chosen block. The loop ends when the line number enters
		// the next block or when the file runs out.
		for ( int i = 67 * dataIndex; i < rowMax; ++i )
		{
			elements = rows[i].Split(',');
			int elements_row = i % 67;
			int robotSample = i / 67;

			if ( robotSample != dataIndex ) break;	// 同じロボットでなかったら読み込みを終了
			if ( vpOnly && ( elements_row < 6 ) ) continue;	// VP以外の設定をしない場合は行数を計算して、設定を飛ばす

			switch( elements_row )
			{
			case 0:
				// Raises RobotNum and writes work-list position robotIndex with robotIndex. This
				// keeps the list compact only when robotIndex equals the RobotNum before the call.
				PlayerPrefs.SetInt( "RobotNum", PlayerPrefs.GetInt( "RobotNum" ) + 1 );
				PlayerPrefs.SetInt( "RobotIndex" + robotIndex, robotIndex );
				PlayerPrefs.SetString( "RobotName" + robotIndex, elements[ 1 ] );
				PlayerPrefs.SetInt( "BattleWinCount" + robotIndex, 0 );
				PlayerPrefs.SetInt( "BattleLoseCount" + robotIndex, 0 );
				PlayerPrefs.SetInt( "BattleDrawCount" + robotIndex, 0 );
				Debug.Log( "Sample[" + PlayerPrefs.GetInt( "RobotNum" + robotIndex ) + "] " + PlayerPrefs.GetString( "RobotName" + robotIndex ) );
				break;
			case 1:
				SetRobotLegIndex( robotIndex, int.Parse( elements[ 1 ] ) );
				SetRobotLegColor( robotIndex, int.Parse( elements[ 2 ] ) );
				break;
			case 2:
				SetRobotBodyIndex( robotIndex, int.Parse( elements[ 1 ] ) );
				SetRobotBodyColor( robotIndex, int.Parse( elements[ 2 ] ) );
				break;
			case 3:
				SetRobotWeapon1Index( robotIndex, int.Parse( elements[ 1 ] ) );
				SetRobotWeapon1Color( robotIndex, int.Parse( elements[ 2 ] ) );
				break;
			case 4:
				SetRobotWeapon2Index( robotIndex, int.Parse( elements[ 1 ] ) );
				SetRobotWeapon2Color( robotIndex, int.Parse( elements[ 2 ] ) );
				break;
			case 5:
				// Column 1 is stored directly as the slot's enable status, without mapping.
				PlayerPrefs.SetInt( "RobotEnable" + robotIndex, int.Parse( elements[ 1 ] ) );
				break;
			case 6:
				break;
			default:
				// Rows from 7 cycle type, sub1, sub2, so row 7 + 3*y + k writes component k of
				// grid row y. Example: row 11 gives cmd_part 1, robot_y 1, the Sub1 values for y =
				// 1 across x = 0..8.
				int cmd_part = ( elements_row - 7 ) % 3;
				int robot_y = ( elements_row - 7 ) / 3;

				// Columns 0 to 8 of the line are written to x = 0 through 8 of grid row robot_y.
				switch( cmd_part )
				{
				case 0:
					SetCmdType( robotIndex, 0, robot_y, int.Parse( elements[0] ) );
					SetCmdType( robotIndex, 1, robot_y, int.Parse( elements[1] ) );
					SetCmdType( robotIndex, 2, robot_y, int.Parse( elements[2] ) );
					SetCmdType( robotIndex, 3, robot_y, int.Parse( elements[3] ) );
					SetCmdType( robotIndex, 4, robot_y, int.Parse( elements[4] ) );
					SetCmdType( robotIndex, 5, robot_y, int.Parse( elements[5] ) );
					SetCmdType( robotIndex, 6, robot_y, int.Parse( elements[6] ) );
					SetCmdType( robotIndex, 7, robot_y, int.Parse( elements[7] ) );
					SetCmdType( robotIndex, 8, robot_y, int.Parse( elements[8] ) );	
					break;
				case 1:
					SetCmdSub1( robotIndex, 0, robot_y, int.Parse( elements[0] ) );
					SetCmdSub1( robotIndex, 1, robot_y, int.Parse( elements[1] ) );
					SetCmdSub1( robotIndex, 2, robot_y, int.Parse( elements[2] ) );
					SetCmdSub1( robotIndex, 3, robot_y, int.Parse( elements[3] ) );
					SetCmdSub1( robotIndex, 4, robot_y, int.Parse( elements[4] ) );
					SetCmdSub1( robotIndex, 5, robot_y, int.Parse( elements[5] ) );
					SetCmdSub1( robotIndex, 6, robot_y, int.Parse( elements[6] ) );
					SetCmdSub1( robotIndex, 7, robot_y, int.Parse( elements[7] ) );
					SetCmdSub1( robotIndex, 8, robot_y, int.Parse( elements[8] ) );	
					break;
				case 2:
					SetCmdSub2( robotIndex, 0, robot_y, int.Parse( elements[0] ) );
					SetCmdSub2( robotIndex, 1, robot_y, int.Parse( elements[1] ) );
					SetCmdSub2( robotIndex, 2, robot_y, int.Parse( elements[2] ) );
					SetCmdSub2( robotIndex, 3, robot_y, int.Parse( elements[3] ) );
					SetCmdSub2( robotIndex, 4, robot_y, int.Parse( elements[4] ) );
					SetCmdSub2( robotIndex, 5, robot_y, int.Parse( elements[5] ) );
					SetCmdSub2( robotIndex, 6, robot_y, int.Parse( elements[6] ) );
					SetCmdSub2( robotIndex, 7, robot_y, int.Parse( elements[7] ) );
					SetCmdSub2( robotIndex, 8, robot_y, int.Parse( elements[8] ) );	
					break;
				}
				break;
			}
		}

		// Flushes the sample robot to disk once all lines of its block are written.
		Save();
	}
}
