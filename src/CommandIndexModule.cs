/*
 * Maps each command to a small integer index and maps that index to a name string, using two
 * parallel static arrays. A command is identified by a type and two sub-types from CommandInfo.
 * mCmdTable holds the command triples and mCmdNameTable holds the names, and an entry's position
 * in the array is its index, so both arrays must list commands in the same order. ChangeCmdToIndex
 * searches mCmdTable linearly for a triple, ChangeIndexToCmd reads a triple back by position, and
 * GetCmdSpriteName reads a name by position. Unmatched or too-large input falls back to index 0,
 * the all-None entry, and the two conversion methods log a message when this happens.
 */
using UnityEngine;

// 情報更新時の追加手順
// ・CommandIndexModuleを更新する
// 以下のファイルのmCmdTableを登録する
// 他と重複しないindexにすること

public class CommandIndexModule {

    /// <summary>
    /// The constructor is private, so no outside code can create an instance, and every other
    /// member of the class is static and needs no instance. The body only checks the size of the
    /// shared command table. It writes no state, so the lookups below give the same results whether
    /// or not it has run.
    /// </summary>
    private CommandIndexModule() {
		// The table must stay below 255 entries. With the entries listed below, the length is 224:
		// 1 None, 22 attack, 70 check, 9 count, 24 direction, 24 distance, 18 move, 8 random, 10
		// turn, 27 line, 10 connector and 1 start-wait. That leaves room for 30 more entries
		// before this fires. Because the test is >=, a table of exactly 255 entries already logs.
		if (mCmdTable.Length >= 0xff) {
			// Debug.LogError only writes to the Unity console. Execution continues and the
			// oversized table stays in use, so the error is a warning sign for whoever next adds
			// commands, not a guard.
			Debug.LogError("CommandIndexModule Length over 0xff");
		}
    }

    /// <summary>
    /// コマンド変換テーブル
    /// </summary>
    class CmdIndex{
        /// <summary>
        /// Main command category, the first of the three fields that form the lookup key.
        /// ChangeCmdToIndex counts an entry as found only when mType, mSub1 and mSub2 all equal the
        /// searched values, so two entries may share any one or two of these fields but never all
        /// three.
        /// </summary>
        public CommandInfo.CommandType mType;
        /// <summary>
        /// First sub-type, which splits a category into groups. Within the Attack entries it takes
        /// CommandSub1AttackWpn1 or CommandSub1AttackWpn2, and within the Check entries one of
        /// seven values from CheckTime to CheckEndD. Many neighbouring entries share the same mType
        /// and mSub1 and differ only in mSub2, which is why whole blocks of the table repeat the
        /// first two columns.
        /// </summary>
        public CommandInfo.CommandSub1 mSub1;
        /// <summary>
        /// Second sub-type, the finest level of the key. Entries with no further variant store
        /// CommandSub2None here. These include the None entry, every line entry, every connector
        /// and StartWait, so for them mType and mSub1 alone must keep the entries apart.
        /// </summary>
        public CommandInfo.CommandSub2 mSub2;

        /// <summary>
        /// Copies the three values into the public fields, which the static lookups read directly.
        /// Every row of mCmdTable is built through this constructor inside the static initializer,
        /// so the table exists before any static method of the outer class runs.
        /// </summary>
        public CmdIndex(CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1, CommandInfo.CommandSub2 sub2){
            // No validation is done, and any combination of enum values is accepted. A wrong value
            // in the table is not caught here; it only shows up later, when ChangeCmdToIndex fails
            // to find the intended triple and logs an error.
            mType = type;
            // Copied as given. CommandSub1None is a legal value and is used by the None entry, the
            // plain line entries (the first of each group of three), every connector and
            // StartWait.
            mSub1 = sub1;
            // Copied as given. A Sub2 value only has meaning together with the other two fields:
            // CommandSub2None, for example, appears under dozens of different types, and the
            // percentage steps appear under every Check group.
            mSub2 = sub2;
        }
    }

    static CmdIndex[] mCmdTable = new CmdIndex[] {

        new CmdIndex(CommandInfo.CommandType.CommandTypeNone,CommandInfo.CommandSub1.CommandSub1None,CommandInfo.CommandSub2.CommandSub2None),

        // アイテム

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2AttackUse)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2AttackRmv)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn1, CommandInfo.CommandSub2.CommandSub2Attack90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2AttackUse)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2AttackRmv)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdAttack,  CommandInfo.CommandSub1.CommandSub1AttackWpn2, CommandInfo.CommandSub2.CommandSub2Attack90p)    ,

        // 素寄りのコマンド

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckTime,  CommandInfo.CommandSub2.CommandSub2Check90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn1, CommandInfo.CommandSub2.CommandSub2Check90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckWpn2, CommandInfo.CommandSub2.CommandSub2Check90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfE, CommandInfo.CommandSub2.CommandSub2Check90p)    ,
        
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckSlfD, CommandInfo.CommandSub2.CommandSub2Check90p)    ,
        
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndE, CommandInfo.CommandSub2.CommandSub2Check90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check0p)     ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check10p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check20p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check30p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check40p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check50p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check60p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check70p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check80p)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCheck,   CommandInfo.CommandSub1.CommandSub1CheckEndD, CommandInfo.CommandSub2.CommandSub2Check90p)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count1cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count2cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count3cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count4cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count5cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count6cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count7cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count8cnt)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdCount,   CommandInfo.CommandSub1.CommandSub1Count_,    CommandInfo.CommandSub2.CommandSub2Count9cnt)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFront,   CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFront,   CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFront,   CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFront,   CommandInfo.CommandSub2.CommandSub2DirsThing)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrR,     CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrR,     CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrR,     CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrR,     CommandInfo.CommandSub2.CommandSub2DirsThing)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrL,     CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrL,     CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrL,     CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsFrL,     CommandInfo.CommandSub2.CommandSub2DirsThing)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBack,    CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBack,    CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBack,    CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBack,    CommandInfo.CommandSub2.CommandSub2DirsThing)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkR,     CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkR,     CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkR,     CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkR,     CommandInfo.CommandSub2.CommandSub2DirsThing)   ,
        
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkL,     CommandInfo.CommandSub2.CommandSub2DirsAtBt)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkL,     CommandInfo.CommandSub2.CommandSub2DirsAtRb)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkL,     CommandInfo.CommandSub2.CommandSub2DirsEnmy)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDirection,   CommandInfo.CommandSub1.CommandSub1DirsBkL,     CommandInfo.CommandSub2.CommandSub2DirsThing)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss6hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss7hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtBt,  CommandInfo.CommandSub2.CommandSub2Diss8hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss6hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss7hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissAtRb,  CommandInfo.CommandSub2.CommandSub2Diss8hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss6hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss7hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdDistance,    CommandInfo.CommandSub1.CommandSub1DissEnmy,  CommandInfo.CommandSub2.CommandSub2Diss8hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveFwrd,  CommandInfo.CommandSub2.CommandSub2Move6hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveBack,  CommandInfo.CommandSub2.CommandSub2Move6hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move1hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move2hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move3hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move4hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move5hex)    ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdMove,        CommandInfo.CommandSub1.CommandSub1MoveDash,  CommandInfo.CommandSub2.CommandSub2Move6hex)    ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random13p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random25p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random38p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random50p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random63p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random75p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random88p)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdRandom,      CommandInfo.CommandSub1.CommandSub1Random_,   CommandInfo.CommandSub2.CommandSub2Random100p)  ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnLeft,  CommandInfo.CommandSub2.CommandSub2Turn1step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnLeft,  CommandInfo.CommandSub2.CommandSub2Turn2step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnLeft,  CommandInfo.CommandSub2.CommandSub2Turn3step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnLeft,  CommandInfo.CommandSub2.CommandSub2Turn4step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnLeft,  CommandInfo.CommandSub2.CommandSub2Turn5step)   ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnRight, CommandInfo.CommandSub2.CommandSub2Turn1step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnRight, CommandInfo.CommandSub2.CommandSub2Turn2step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnRight, CommandInfo.CommandSub2.CommandSub2Turn3step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnRight, CommandInfo.CommandSub2.CommandSub2Turn4step)   ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeCmdTurn,        CommandInfo.CommandSub1.CommandSub1TurnRight, CommandInfo.CommandSub2.CommandSub2Turn5step)   ,

        // ラインでサブコマンドを持つのは非表示の時

        // UD
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUD,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUD,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUD,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // LR
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineLR,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineLR,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineLR,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // DR
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDR,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDR,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDR,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // DL
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDL,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDL,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineDL,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // UL
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUL,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUL,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUL,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // UR
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUR,         CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUR,         CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUR,         CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // UDLR
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDLR,       CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDLR,       CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDLR,       CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // UDL
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDL,        CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDL,        CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDL,        CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // UDR
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDR,        CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDR,        CommandInfo.CommandSub1.CommandSub1LineYes,   CommandInfo.CommandSub2.CommandSub2None)        ,
        new CmdIndex(CommandInfo.CommandType.CommandTypeLineUDR,        CommandInfo.CommandSub1.CommandSub1LineNo,    CommandInfo.CommandSub2.CommandSub2None)        ,

        // ラインは正確にはコネクタなので要素は無い

        // start in
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorInStart, CommandInfo.CommandSub1.CommandSub1None, CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 1 in
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorIn1,   CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 2 in
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorIn2,   CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 3 in
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorIn3,   CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 4 in
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorIn4,   CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // start out
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorOutStart,      CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 1 out
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorOut1,  CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 2 out
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorOut2,  CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 3 out
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorOut3,  CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,
    
        // 4 out
        new CmdIndex(CommandInfo.CommandType.CommandTypeConnectorOut4,  CommandInfo.CommandSub1.CommandSub1None,      CommandInfo.CommandSub2.CommandSub2None)        ,

        new CmdIndex(CommandInfo.CommandType.CommandTypeStartWait, CommandInfo.CommandSub1.CommandSub1None, CommandInfo.CommandSub2.CommandSub2None)        ,
    };

    /// <summary>
    /// コマンド >> 表示の変換テーブル
    /// ラインのサブコマンドはここで処理
    /// 上にて追加したidxの順番通りに並べる
    /// </summary>
    static string[] mCmdNameTable = new string[]{
        "VPm_None__",

        // アイテム
        "VPm_Attack_Wpn1_Use",
        "VPm_Attack_Wpn1_Rmv",
        "VPm_Attack_Wpn1_10p",
        "VPm_Attack_Wpn1_20p",
        "VPm_Attack_Wpn1_30p",
        "VPm_Attack_Wpn1_40p",
        "VPm_Attack_Wpn1_50p",
        "VPm_Attack_Wpn1_60p",
        "VPm_Attack_Wpn1_70p",
        "VPm_Attack_Wpn1_80p",
        "VPm_Attack_Wpn1_90p",

        "VPm_Attack_Wpn2_Use",
        "VPm_Attack_Wpn2_Rmv",
        "VPm_Attack_Wpn2_10p",
        "VPm_Attack_Wpn2_20p",
        "VPm_Attack_Wpn2_30p",
        "VPm_Attack_Wpn2_40p",
        "VPm_Attack_Wpn2_50p",
        "VPm_Attack_Wpn2_60p",
        "VPm_Attack_Wpn2_70p",
        "VPm_Attack_Wpn2_80p",
        "VPm_Attack_Wpn2_90p",

        // 判定
        "VPm_Check_Time_0p",
        "VPm_Check_Time_10p",
        "VPm_Check_Time_20p",
        "VPm_Check_Time_30p",
        "VPm_Check_Time_40p",
        "VPm_Check_Time_50p",
        "VPm_Check_Time_60p",
        "VPm_Check_Time_70p",
        "VPm_Check_Time_80p",
        "VPm_Check_Time_90p",

        "VPm_Check_Wpn1_0p",
        "VPm_Check_Wpn1_10p",
        "VPm_Check_Wpn1_20p",
        "VPm_Check_Wpn1_30p",
        "VPm_Check_Wpn1_40p",
        "VPm_Check_Wpn1_50p",
        "VPm_Check_Wpn1_60p",
        "VPm_Check_Wpn1_70p",
        "VPm_Check_Wpn1_80p",
        "VPm_Check_Wpn1_90p",

        "VPm_Check_Wpn2_0p",
        "VPm_Check_Wpn2_10p",
        "VPm_Check_Wpn2_20p",
        "VPm_Check_Wpn2_30p",
        "VPm_Check_Wpn2_40p",
        "VPm_Check_Wpn2_50p",
        "VPm_Check_Wpn2_60p",
        "VPm_Check_Wpn2_70p",
        "VPm_Check_Wpn2_80p",
        "VPm_Check_Wpn2_90p",

        "VPm_Check_SlfE_0p",
        "VPm_Check_SlfE_10p",
        "VPm_Check_SlfE_20p",
        "VPm_Check_SlfE_30p",
        "VPm_Check_SlfE_40p",
        "VPm_Check_SlfE_50p",
        "VPm_Check_SlfE_60p",
        "VPm_Check_SlfE_70p",
        "VPm_Check_SlfE_80p",
        "VPm_Check_SlfE_90p",

        "VPm_Check_SlfD_0p",
        "VPm_Check_SlfD_10p",
        "VPm_Check_SlfD_20p",
        "VPm_Check_SlfD_30p",
        "VPm_Check_SlfD_40p",
        "VPm_Check_SlfD_50p",
        "VPm_Check_SlfD_60p",
        "VPm_Check_SlfD_70p",
        "VPm_Check_SlfD_80p",
        "VPm_Check_SlfD_90p",

        "VPm_Check_EndE_0p",
        "VPm_Check_EndE_10p",
        "VPm_Check_EndE_20p",
        "VPm_Check_EndE_30p",
        "VPm_Check_EndE_40p",
        "VPm_Check_EndE_50p",
        "VPm_Check_EndE_60p",
        "VPm_Check_EndE_70p",
        "VPm_Check_EndE_80p",
        "VPm_Check_EndE_90p",

        "VPm_Check_EndD_0p",
        "VPm_Check_EndD_10p",
        "VPm_Check_EndD_20p",
        "VPm_Check_EndD_30p",
        "VPm_Check_EndD_40p",
        "VPm_Check_EndD_50p",
        "VPm_Check_EndD_60p",
        "VPm_Check_EndD_70p",
        "VPm_Check_EndD_80p",
        "VPm_Check_EndD_90p",

        // 数分岐
        "VPm_Count__1cnt",
        "VPm_Count__2cnt",
        "VPm_Count__3cnt",
        "VPm_Count__4cnt",
        "VPm_Count__5cnt",
        "VPm_Count__6cnt",
        "VPm_Count__7cnt",
        "VPm_Count__8cnt",
        "VPm_Count__9cnt",

        // 4方向
        "VPm_Serch_Front_AtBt",
        "VPm_Serch_Front_AtRb",
        "VPm_Serch_Front_Enmy",
        "VPm_Serch_Front_Thing",

        "VPm_Serch_FrR_AtBt",
        "VPm_Serch_FrR_AtRb",
        "VPm_Serch_FrR_Enmy",
        "VPm_Serch_FrR_Thing",

        "VPm_Serch_FrL_AtBt",
        "VPm_Serch_FrL_AtRb",
        "VPm_Serch_FrL_Enmy",
        "VPm_Serch_FrL_Thing",

        "VPm_Serch_Back_AtBt",
        "VPm_Serch_Back_AtRb",
        "VPm_Serch_Back_Enmy",
        "VPm_Serch_Back_Thing",

        "VPm_Serch_BkR_AtBt",
        "VPm_Serch_BkR_AtRb",
        "VPm_Serch_BkR_Enmy",
        "VPm_Serch_BkR_Thing",

        "VPm_Serch_BkL_AtBt",
        "VPm_Serch_BkL_AtRb",
        "VPm_Serch_BkL_Enmy",
        "VPm_Serch_BkL_Thing",

        // 距離判定
        // 一番短い距離の方向
        "VPm_Distance_AtBt_1Hex",
        "VPm_Distance_AtBt_2Hex",
        "VPm_Distance_AtBt_3Hex",
        "VPm_Distance_AtBt_4Hex",
        "VPm_Distance_AtBt_5Hex",
        "VPm_Distance_AtBt_6Hex",
        "VPm_Distance_AtBt_7Hex",
        "VPm_Distance_AtBt_8Hex",

        // 一番短い距離の方向
        "VPm_Distance_AtRb_1Hex",
        "VPm_Distance_AtRb_2Hex",
        "VPm_Distance_AtRb_3Hex",
        "VPm_Distance_AtRb_4Hex",
        "VPm_Distance_AtRb_5Hex",
        "VPm_Distance_AtRb_6Hex",
        "VPm_Distance_AtRb_7Hex",
        "VPm_Distance_AtRb_8Hex",

        // 一番短い距離の方向
        "VPm_Distance_Enmy_1Hex",
        "VPm_Distance_Enmy_2Hex",
        "VPm_Distance_Enmy_3Hex",
        "VPm_Distance_Enmy_4Hex",
        "VPm_Distance_Enmy_5Hex",
        "VPm_Distance_Enmy_6Hex",
        "VPm_Distance_Enmy_7Hex",
        "VPm_Distance_Enmy_8Hex",

        // 移動
        // hex数で番号をつくる
        // 位置指定ではなく向きから算出して移動
        "VPm_Move_Fwrd_1Hex",
        "VPm_Move_Fwrd_2Hex",
        "VPm_Move_Fwrd_3Hex",
        "VPm_Move_Fwrd_4Hex",
        "VPm_Move_Fwrd_5Hex",
        "VPm_Move_Fwrd_6Hex",

        "VPm_Move_Back_1Hex",
        "VPm_Move_Back_2Hex",
        "VPm_Move_Back_3Hex",
        "VPm_Move_Back_4Hex",
        "VPm_Move_Back_5Hex",
        "VPm_Move_Back_6Hex",

        "VPm_Move_Dash_1Hex",
        "VPm_Move_Dash_2Hex",
        "VPm_Move_Dash_3Hex",
        "VPm_Move_Dash_4Hex",
        "VPm_Move_Dash_5Hex",
        "VPm_Move_Dash_6Hex",

        // ランダム分岐
        "VPm_Random__13p",
        "VPm_Random__25p",
        "VPm_Random__38p",
        "VPm_Random__50p",
        "VPm_Random__63p",
        "VPm_Random__75p",
        "VPm_Random__88p",
        "VPm_Random__100p",

        // 向きを変える
        "VPm_Turn_Left_1Step",
        "VPm_Turn_Left_2Step",
        "VPm_Turn_Left_3Step",
        "VPm_Turn_Left_4Step",
        "VPm_Turn_Left_5Step",

        "VPm_Turn_Right_1Step",
        "VPm_Turn_Right_2Step",
        "VPm_Turn_Right_3Step",
        "VPm_Turn_Right_4Step",
        "VPm_Turn_Right_5Step",

        "VPm_Line_UD_",
        "VPm_Line_UD_Y",
        "VPm_Line_UD_N",

        "VPm_Line_LR_",
        "VPm_Line_LR_Y",
        "VPm_Line_LR_N",

        "VPm_Line_DR_",
        "VPm_Line_DR_Y",
        "VPm_Line_DR_N",

        "VPm_Line_DL_",
        "VPm_Line_DL_Y",
        "VPm_Line_DL_N",

        "VPm_Line_UL_",
        "VPm_Line_UL_Y",
        "VPm_Line_UL_N",

        "VPm_Line_UR_",
        "VPm_Line_UR_Y",
        "VPm_Line_UR_N",

        "VPm_Line_UDLR_",
        "VPm_Line_UDLR_Y",
        "VPm_Line_UDLR_N",

        "VPm_Line_UDL_",
        "VPm_Line_UDL_Y",
        "VPm_Line_UDL_N",

        "VPm_Line_UDR_",
        "VPm_Line_UDR_Y",
        "VPm_Line_UDR_N",

        // ラインは正確にはコネクタなので要素は無い
        "VPm_Connect_StartIn_",
        "VPm_Connect_1In_",
        "VPm_Connect_2In_",
        "VPm_Connect_3In_",
        "VPm_Connect_4In_",

        "VPm_Connect_StartOut_",
        "VPm_Connect_1Out_",
        "VPm_Connect_2Out_",
        "VPm_Connect_3Out_",
        "VPm_Connect_4Out_",

        "VPm_None__"
    };

    /// <summary>
    /// 命令アイテムのタイプとサブタイプから
    /// 命令アイテムの番号に変換する
    /// </summary>
    public static void ChangeCmdToIndex(
        ref int index,
        CommandInfo.CommandType type,
        CommandInfo.CommandSub1 sub1,
        CommandInfo.CommandSub2 sub2 ){

        // 見つけられなかったときの動きなど不定なので出力してわかるようにする
        bool isFind = false;

        // Reset before the search, so a failed lookup leaves 0, the position of the all-None
        // entry. Because index is a ref parameter, whatever value the caller passed in is
        // overwritten whether or not a match is found. From the returned value alone, a caller
        // cannot tell a failed lookup from a real lookup of (CommandTypeNone, CommandSub1None,
        // CommandSub2None), which also yields 0; only the log line at the end differs.
        index = 0;

        // 命令テーブルから検索して命令アイテムの番号に変換する
        for (int i=0; i<mCmdTable.Length; i++) {
            // Each entry is compared field by field and skipped at the first mismatch. mType is
            // tested first, so entries from other categories are rejected after one comparison.
            // The order of the three tests changes only how many comparisons are made, not which
            // entry is found, since all three must pass.
            if (mCmdTable[i].mType != type) {
                // Moves on to the next table position. The loop visits entries in order from 0, so
                // a lookup that matches nothing checks all 224 entries before falling through to
                // the error log.
                continue;
            }
            // Reached only when the type already matches. For example, a search for (CmdAttack,
            // AttackWpn2, AttackUse) passes the type test at positions 1 to 22. It fails here at
            // positions 1 to 11, whose mSub1 is AttackWpn1, and first passes at 12.
            if (mCmdTable[i].mSub1 != sub1) {
                // Skips entries that have the right type but a different first sub-type, such as
                // another weapon slot or another Check group.
                continue;
            }
            // This is the last of the three tests. In the Attack/Wpn2/Use example, position 12
            // passes all three tests and the loop ends there. Position 13 would have failed here,
            // because its mSub2 is CommandSub2AttackRmv.
            if (mCmdTable[i].mSub2 != sub2) {
                // Skips entries that differ only in the second sub-type, such as the neighbouring
                // percentage, count, hex or step values within one group.
                continue;
            }
            // Set only when all three fields match. This is the only path that avoids the error
            // log after the loop.
            isFind = true;
            // The table position itself becomes the index. For example, (CmdAttack, AttackWpn2,
            // AttackUse) gives 12, (CmdCheck, CheckTime, Check0p) gives 23, (CmdRandom, Random_,
            // Random50p) gives 171, (LineUD, None, None) gives 186 and (StartWait, None, None)
            // gives 223.
            index = i;
            // Stops at the first match. If the same triple were ever listed twice, this method
            // would never return the later position, although ChangeIndexToCmd would still read it
            // back by number.
            break;
        }

        // 見つからなかった時
        if (!isFind) {
            // Logged with Debug.Log rather than LogError, and the method returns normally with
            // index still 0. The three values are printed by their enum names, so the missing
            // combination can be identified and added to mCmdTable and, at the same position, to
            // mCmdNameTable.
            Debug.Log("CmdToIndex Error:" + type + ", " + sub1 + ", " + sub2);
        }
    }

    /// <summary>
    /// 命令アイテムの番号からタイプとサブタイプに変換する
    /// 範囲外の時はNoneを返す
    /// </summary>
    public static void ChangeIndexToCmd(
        int index,
        ref CommandInfo.CommandType type,
        ref CommandInfo.CommandSub1 sub1,
        ref CommandInfo.CommandSub2 sub2 ){

        // 命令テーブルから検索してタイプとサブタイプに変換する
        if (index < mCmdTable.Length) {
            // Only the upper bound is tested. An index from 0 to 223 reads the entry at that
            // position; for example, 171 yields CmdRandom, Random_ and Random50p, and 0 yields the
            // all-None triple. A negative index passes this test, and the array access then throws
            // IndexOutOfRangeException.
            type = mCmdTable[index].mType;
            // Read from the same row as the type, so the three outputs always describe one table
            // entry and never mix rows.
            sub1 = mCmdTable[index].mSub1;
            // Together with the two lines above, this reverses ChangeCmdToIndex. For any index
            // that method actually found, reading it back here returns the triple that was
            // searched for, because each position holds a distinct triple. After a failed search,
            // the returned 0 reads back as the None triple instead.
            sub2 = mCmdTable[index].mSub2;
        } else {
            // An index equal to or greater than mCmdTable.Length lands here, for example 224 or
            // 255. It is logged as a plain message, and all three outputs are still written below,
            // so the caller never keeps stale values from before the call.
            Debug.Log("ChangeIndexToCmd Length over");
            // Falls back to the same triple that position 0 holds, so an out-of-range index
            // behaves like the None command for the caller.
            type = CommandInfo.CommandType.CommandTypeNone;
            // None value for the first sub-type, matching the entry at position 0.
            sub1 = CommandInfo.CommandSub1.CommandSub1None;
            // None value for the second sub-type; after this, all three ref outputs have been
            // replaced.
            sub2 = CommandInfo.CommandSub2.CommandSub2None;
        }
    }

    /// <summary>
    /// 命令アイテムの番号からスプライト名称に変換する
    /// </summary>
    /// <returns>The command sprite name.</returns>
    /// <param name="index">変換コード</param>
    public static string GetCmdSpriteName(int index) {

        // 変換
        if (index < mCmdNameTable.Length) {
            // Names are looked up by the same index as mCmdTable, so the name at position i must
            // belong to the command at position i. For example, index 12 returns
            // "VPm_Attack_Wpn2_Use", 23 returns "VPm_Check_Time_0p" and 171 returns
            // "VPm_Random__50p". Adding a command to one array without the other at the same
            // position shifts every later name. As in ChangeIndexToCmd, only the upper bound is
            // tested, so a negative index throws IndexOutOfRangeException.
            return mCmdNameTable[index];
        } else {
            // An index at or above the name table's length falls back to the name at position 0,
            // "VPm_None__". Unlike the two conversion methods above, this writes no log message,
            // so a too-large index returns the None name without any console output.
            return mCmdNameTable[0];
        }
    }
}
