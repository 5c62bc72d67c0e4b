/*
 * Walks a robot's routine, a grid of command, line and connector cells loaded from save data, with
 * a cursor (vpPos), one command per step. Init places the cursor on the start connector.
 * NextActionPos then either defers to queued commands or probes neighbouring cells in a fixed
 * order to move the cursor. NextAction(step) pops the queue, or records the new cell in the trace
 * and evaluates it. Branching commands read the live battle and set the cursor's Yes/No search
 * state, which limits the next move to lines tagged the same way. A failed walk leaves a sticky
 * error that SaveTraceData stores with the trace.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

[System.Serializable]
public class RoutineModule
{
    //
    //変数
    //
    private VsBattleManager manager = null;
    /// <summary>
    /// The robot this routine drives. Its data (energy, hit points, weapons, facing, position, leg
    /// type) feeds the branching tests.
    /// </summary>
    private RobotCharacter cnrllRobot;
    /// <summary>
    /// The opposing robot, read by the Check, Distance and Direction tests for its energy, hit
    /// points and position.
    /// </summary>
    private RobotCharacter enemyRobot;
    /// <summary>
    /// The cursor on the command grid. NextActionPos moves it in place through ref parameters, and
    /// it also carries the facing used to pick exits and the Yes/No search state left by the last
    /// branching command.
    /// </summary>
    private VpPos vpPos;
    /// <summary>
    /// The routine grid for this robot, created and filled from save data in Init. It also holds
    /// the counters that Count commands read and reset.
    /// </summary>
    private CommandInfo command = null;
    /// <summary>
    /// Command result for the current step. It is reset at the start of each NextActionPos, then
    /// filled either from the cell the cursor lands on or from the queued command that NextAction
    /// pops.
    /// </summary>
    private CommandInfo.CmdInfo cmdInfo;
    /// <summary>
    /// First-in, first-out list of scripted commands. While it holds anything, NextActionPos
    /// returns Que and the grid is not walked; entries are taken from index 0.
    /// </summary>
    private List<CommandInfo.CmdInfo> queueCommand;
    /// <summary>
    /// History of cells the cursor entered, capped at TRACE_MAX_NUM by dropping the oldest entry.
    /// </summary>
    private List<VpPos> tracePos;

    /// <summary>
    /// Sticky walk error. Once Init or NextActionPos sets it to anything but None, NextActionPos
    /// stops walking and returns Err whenever the queue is empty.
    /// </summary>
    private ErrorType errorType;

    /// <summary>
    /// Save slot the grid is loaded from and the trace is written to.
    /// </summary>
    private int robotDataIndex = 0;

    /// <summary>
    /// SaveTraceData stores these as plain ints, so the numeric values are what ends up in the save
    /// data.
    /// </summary>
    public enum ErrorType : int
    {
        None = 0,      //エラーなし
        Error1 = 1,    //コネクターのとび先がない
        Error2 = 2,    //命令から次へのラインがない
        Error3 = 3,    //スタート位置がない
        Error4 = 4,    //YESがない
        Error5 = 5,    //NOがない
        Error6 = 6,    //ラインから先へいけない
        Error7 = 7,    //コネクターから先へ行けない
        Num,
    }

    /// <summary>
    /// Probe states for NextActionPos. The switch visits them in its own order, not in declaration
    /// order: Connect, CommandDown, Down, Right, Left, Up, Dir, then Error. Any probe that succeeds
    /// jumps straight to CheckPosType.
    /// </summary>
    public enum AlgorithmStep
    {
        NextPosConnect,
        NextPosCommandDown,
        NextPosDir,
        NextPosDown,
        NextPosRight,
        NextPosUp,
        NextPosLeft,

        Error,
        CheckPosType
    }

    public enum RoutineAction
    {
        None = 0,
        Wait,
        Move,
        Attack,
        Turn,
        StartWait,
        Break,

        Num
    }

    /// <summary>
    /// Result of NextActionPos: Que when a queued command is waiting, Next when the cursor moved
    /// onto a new cell, and Err otherwise. None and Num are never returned by it, and NextAction
    /// acts only on Que and Next.
    /// </summary>
    public enum NextActionStep
    {
        None = 0,
        Que,
        Err,
        Next,
        Num
    }

    /// <summary>
    /// Cap read by AddTracePos. Because that check uses &gt;= and removes one entry per add,
    /// lowering the cap below the current count does not shrink the list; the list just stops
    /// growing.
    /// </summary>
    public static int TRACE_MAX_NUM = 240;

    //
    //構造体
    //
    public struct VpRoot
    {
        public CommandInfo.CommandType cmdType;
        public VpPos.Direct nextDir;

        public VpRoot(CommandInfo.CommandType type, VpPos.Direct dir)
        {
            cmdType = type;
            nextDir = dir;
        }
    }

    //
    //配列
    //
    private CommandInfo.CommandType[] CmdTypeTbl = new CommandInfo.CommandType[]
    {
        CommandInfo.CommandType.CommandTypeCmdAttack,
        CommandInfo.CommandType.CommandTypeCmdCheck,
        CommandInfo.CommandType.CommandTypeCmdCount,
        CommandInfo.CommandType.CommandTypeCmdDirection,
        CommandInfo.CommandType.CommandTypeCmdDistance,
        CommandInfo.CommandType.CommandTypeCmdMove,
        CommandInfo.CommandType.CommandTypeCmdRandom,
        CommandInfo.CommandType.CommandTypeCmdTurn
    };
    /// <summary>
    /// The five connector-in types. Reaching one, the cursor jumps to the matching connector-out
    /// (In1 to Out1, InStart to OutStart) through the CommandFuncConnIn handlers.
    /// </summary>
    private CommandInfo.CommandType[] ConnectTypeInTbl = new CommandInfo.CommandType[]
    {
        CommandInfo.CommandType.CommandTypeConnectorInStart,
        CommandInfo.CommandType.CommandTypeConnectorIn1,
        CommandInfo.CommandType.CommandTypeConnectorIn2,
        CommandInfo.CommandType.CommandTypeConnectorIn3,
        CommandInfo.CommandType.CommandTypeConnectorIn4
    };
    /// <summary>
    /// Connector-out types. Only their cmdType is read in this class, by IsConnectInPos and
    /// IsCommandPos.
    /// </summary>
    private VpRoot[] ConnectTypeOutTbl = new VpRoot[]
    {
        new VpRoot(CommandInfo.CommandType.CommandTypeConnectorOutStart,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeConnectorOut1,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeConnectorOut2,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeConnectorOut3,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeConnectorOut4,VpPos.Direct.Down)
    };
    /// <summary>
    /// Exits for each line type entered while travelling Down. For example, LineUL entered moving
    /// Down leaves the cursor facing Left, while a type absent here, such as LineLR, cannot be
    /// entered moving Down. IsNextDirMoveEnable reads these tables for the cursor's own cell, and
    /// IsLinePos reads them for the cell ahead.
    /// </summary>
    private VpRoot[] LineTypeDownTbl = new VpRoot[]
    {
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUD ,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUL ,VpPos.Direct.Left),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUR ,VpPos.Direct.Right),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDLR ,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDL ,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDR ,VpPos.Direct.Down)
    };
    /// <summary>
    /// Travelling Right: LineDL turns the cursor Down, LineUL turns it Up, and LineLR and LineUDLR
    /// keep it Right. LineUDR is absent, so it cannot be entered moving Right.
    /// </summary>
    private VpRoot[] LineTypeRightTbl = new VpRoot[]
    {
        new VpRoot(CommandInfo.CommandType.CommandTypeLineLR ,VpPos.Direct.Right),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineDL ,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUL ,VpPos.Direct.Up),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDLR ,VpPos.Direct.Right),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDL ,VpPos.Direct.Down)
    };
    /// <summary>
    /// Travelling Up: the straight and crossing lines keep the cursor Up, LineDR turns it Right and
    /// LineDL turns it Left.
    /// </summary>
    private VpRoot[] LineTypeUpTbl = new VpRoot[]
    {
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUD ,VpPos.Direct.Up),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineDR ,VpPos.Direct.Right),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineDL ,VpPos.Direct.Left),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDLR ,VpPos.Direct.Up),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDL ,VpPos.Direct.Up),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDR ,VpPos.Direct.Up)
    };
    /// <summary>
    /// Travelling Left: LineDR and LineUDR turn the cursor Down and LineUR turns it Up. LineUDL is
    /// absent, so it cannot be entered moving Left.
    /// </summary>
    private VpRoot[] LineTypeLeftTbl = new VpRoot[]
    {
        new VpRoot(CommandInfo.CommandType.CommandTypeLineLR ,VpPos.Direct.Left),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineDR ,VpPos.Direct.Down),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUR ,VpPos.Direct.Up),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDLR ,VpPos.Direct.Left),
        new VpRoot(CommandInfo.CommandType.CommandTypeLineUDR ,VpPos.Direct.Down)
    };

    //
    //初期化関数
    //
    public void Init(VsBattleManager vsManager, RobotCharacter cnRobot, RobotCharacter enRobot, int robotIndex)
    {
        // Init must run before any other member is used, because it creates command, the queue,
        // the trace list and vpPos, which the rest dereference.
        manager = vsManager;
        cnrllRobot = cnRobot;
        enemyRobot = enRobot;
        command = new CommandInfo();
        command.Init();

        robotDataIndex = robotIndex;
        command.LoadSaveData(robotIndex);

        //queueインスタンス
        queueCommand = new List<CommandInfo.CmdInfo>();
        
        tracePos = new List<VpPos>();

        //エラーない
        errorType = ErrorType.None;

        //自分インスタンス
        vpPos = new VpPos();
        vpPos.Init();
        //スタートへ
        bool bRes = SearchStartPos(ref vpPos);
        // With no OutStart cell, Error3 is set and the trace stays empty. Every later
        // NextActionPos then returns Err unless commands are queued.
        if (bRes == false)
        {
            Debug.Log("ERROR3 スタート位置がない");
            errorType = ErrorType.Error3;
            return;
        }
        //位置情報Queueに追加する
        AddTracePos(vpPos);
    }

    /// <summary>
    /// Returns cmdInfo as last set. After NextActionPos returns Que it holds the reset value until
    /// NextAction pops the queue.
    /// </summary>
    public CommandInfo.CmdInfo GetNextActionCmdInfo()
    {
        return cmdInfo;
    }

    /// <summary>
    /// Decides how the next step is produced. For the grid walk it already moves vpPos and fills
    /// cmdInfo; the queue takes priority over the grid, and an earlier error stops the walk.
    /// </summary>
    public NextActionStep NextActionPos()
    {
        // Err is the default, so it is returned both when errorType was already set and when every
        // probe fails.
        NextActionStep step = NextActionStep.Err;

        // Cleared on every call, so a command from an earlier step never survives into a Que or
        // Err result.
        cmdInfo.Init();

        //次のキューチェック
        if( queueCommand.Count != 0 )
        {
            // The queue is checked before errorType, so scripted commands still run after a walk
            // error.
            step = NextActionStep.Que;
        }
        else if (errorType == ErrorType.None)
        {
            bool bEnd = false;
            // Every call starts at the connector probe. Each case sets its fallback state before
            // probing, so a failed probe falls through to the next one, and the loop ends only at
            // Error or CheckPosType.
            AlgorithmStep algST = AlgorithmStep.NextPosConnect;
            while (bEnd == false)
            {
                switch (algST)
                {
                    //次のキューがあるか、
                    case AlgorithmStep.NextPosConnect:

                        //次へ
                        algST = AlgorithmStep.NextPosCommandDown;

                        //現在地から下にコネクタがあるか
                        if (CheckNextPosConnectEnable(ref vpPos) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    // Applies only on a command cell. If the cell straight below is a connector-in
                    // and no Yes/No branch is pending, the cursor steps onto it.
                    case AlgorithmStep.NextPosCommandDown:
                        //次へ
                        algST = AlgorithmStep.NextPosDown;

                        //現在地から治す的に命令があるか
                        if (CheckNextPosCmdDownEnable(ref vpPos) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    // Line probes come next, in the order Down, Right, Left, Up. Each may follow
                    // only a line that the current cell lets it leave by and that accepts entry
                    // from that side; with a Yes/No pending, only a line tagged the same way is
                    // taken.
                    case AlgorithmStep.NextPosDown:
          
                        //次へ
                        algST = AlgorithmStep.NextPosRight;

                        //下にラインあるか
                        if (CheckNextPosEnable(ref vpPos, VpPos.Direct.Down, VpPos.Direct.Up) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    // The order matters at cells that place no limit on the exit, such as command
                    // cells: with lines on several sides, Down wins, then Right, Left and Up.
                    case AlgorithmStep.NextPosRight:
                        //次へ RL　いらねーかもしれんけど
                        algST = AlgorithmStep.NextPosLeft;

                        //右にラインあるか
                        if (CheckNextPosEnable(ref vpPos, VpPos.Direct.Right, VpPos.Direct.Left) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    case AlgorithmStep.NextPosLeft:
                        //次へ
                        algST = AlgorithmStep.NextPosUp;

                        //左にラインあるか
                        if (CheckNextPosEnable(ref vpPos, VpPos.Direct.Left, VpPos.Direct.Right ) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    case AlgorithmStep.NextPosUp:
                        //次へ
                        algST = AlgorithmStep.NextPosDir;

                        //上にラインあるか
                        if (CheckNextPosEnable(ref vpPos, VpPos.Direct.Up,VpPos.Direct.Down) == true)
                        {
                            //次の命令をセットしておく
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;

                    // Last resort: a command or a connector-in on the next cell along the cursor's
                    // own direction, taken only when no Yes/No branch is pending.
                    case AlgorithmStep.NextPosDir:
                        //次へ
                        algST = AlgorithmStep.Error;

                        //次の命令が離れたかしょにあるもの
                        if (CheckNextPosDirEnable(ref vpPos) == true)
                        {
                            SetCommandInfo(vpPos);

                            //次へ行く
                            algST = AlgorithmStep.CheckPosType;
                        }
                        break;


                    // Every probe failed. The error is classified first by the pending branch,
                    // then by the type of the cell the cursor is stuck on. For any other cell type
                    // errorType stays None, but Err is still returned.
                    case AlgorithmStep.Error:
                        if (vpPos.GetSearch() == VpPos.Search.Yes)
                        {
                            Debug.Log("ERROR4 YESがない");
                            errorType = ErrorType.Error4;
                        }
                        else if (vpPos.GetSearch() == VpPos.Search.No)
                        {
                            Debug.Log("ERROR5 NOがない");
                            errorType = ErrorType.Error5;
                        }
                        else if (isCommandLine() == true)
                        {
                            Debug.Log("ERROR6 ラインから先へいけない");
                            errorType = ErrorType.Error6;
                        }
                        else if (isCommandConnecterIn() == true)
                        {
                            Debug.Log("ERROR1 コネクターのとび先がない");
                            errorType = ErrorType.Error1;
                        }
                        else if (isCommandConnecterOut() == true)
                        {
                            Debug.Log("ERROR7 コネクターから先へ行けない");
                            errorType = ErrorType.Error7;
                        }
                        else if (isCommandCommand() == true)
                        {
                            Debug.Log("ERROR2 命令から次へのラインがない");
                            errorType = ErrorType.Error2;
                        }
                        bEnd = true;
                        break;

                    // The cursor now sits on the new cell and cmdInfo describes it;
                    // NextAction(Next) still has to record and evaluate that cell.
                    case AlgorithmStep.CheckPosType:
                        //命令実行する　次のステップへ
                        step = NextActionStep.Next;
                        bEnd = true;
                        break;
                }
            }
        }

        return step;
    }

    //現在地を進める
    public void NextAction(NextActionStep step)
    {
        // Err and any other value do nothing, so an errored step leaves the cursor, trace and
        // queue untouched.
        switch (step)
        {
            //キューイベントで位置情報を取得
            case NextActionStep.Que:
                //キューチェック
                CheckQueueCommandInfo();
                break;

            //次の進む
            case NextActionStep.Next:
                //位置情報Queueに追加する
                AddTracePos(vpPos);

                //現在地
                CheckCommandInfo(ref vpPos);
                // CheckCommandInfo has just set the search state that the next NextActionPos will
                // use; cmdInfo is rebuilt from the same cell's type and sub values.
                SetCommandInfo(vpPos);
                break;
        }
    }

    /// <summary>
    /// Stores a new VpPos built from pos, a separate object from the cursor, which keeps moving.
    /// When the cap is reached, the oldest entry is removed first; with the cap at 240, the 241st
    /// add removes entry 0 and the list stays at 240.
    /// </summary>
    private void AddTracePos(VpPos pos)
    {
        if( tracePos.Count >= TRACE_MAX_NUM )
        {
            tracePos.RemoveAt(0);
        }

        VpPos addPos = new VpPos(pos);
        tracePos.Add(addPos);
    }

    //セーブデーターに位置情報を保存
    public void SaveTraceData()
    {
        SaveManager.Instance.DeleteTracePosAll( robotDataIndex );
        SaveManager.Instance.SetTraceCountNum(robotDataIndex, tracePos.Count);

        // Each position is packed as x + y * 100; for example, (7, 12) becomes 1207. x and y stay
        // separable only while x is below 100 and both are non-negative.
        for (int i = 0; i < tracePos.Count; i++)
        {
            //中のデータを保存
            int posData = tracePos[i].GetPosX() + tracePos[i].GetPosY() * 100;
            SaveManager.Instance.SetTracePos(robotDataIndex, i,posData);
        }

        // The error is stored as its ErrorType integer, for example Error6 as 6. None stores 0,
        // even if the last step returned Err on an unclassified cell.
        SaveManager.Instance.SetTraceError(robotDataIndex, (int)errorType);

    }

    //実行する命令情報を登録
    private void SetCommandInfo(VpPos pos)
    {
        // Reads the three fields of the cell under pos. On a line or connector cell this is that
        // cell's own type, so steps that land on non-command cells report those too.
        CommandInfo.CommandType type = command.GetCommandType(pos.GetPosX(), pos.GetPosY());
        CommandInfo.CommandSub1 sub1 = command.GetCommandSub1(pos.GetPosX(), pos.GetPosY());
        CommandInfo.CommandSub2 sub2 = command.GetCommandSub2(pos.GetPosX(), pos.GetPosY());
        
        cmdInfo.SetInfo( type, sub1, sub2);
    }

    //実行する命令情報を登録
    private void SetCommandInfo(CommandInfo.CmdInfo info)
    {
        CommandInfo.CommandType type = info.cmdType;
        CommandInfo.CommandSub1 sub1 = info.cmdSub1;
        CommandInfo.CommandSub2 sub2 = info.cmdSub2;

        cmdInfo.SetInfo(type, sub1, sub2);
    }

    //スタート位置を探す
    private bool SearchStartPos(ref VpPos pos)
    {
        // pos.Init() runs before the scan, so a failed search leaves pos as Init() sets it, not
        // where it was.
        pos.Init();

        bool found = SearchCommandPos(ref pos, CommandInfo.CommandType.CommandTypeConnectorOutStart);
        if (found == true)
        {
            // A found start connector is left facing Down.
            pos.SetDir(VpPos.Direct.Down);
        }
        return found;
    }

    //命令検索
    private bool SearchCommandPos(ref VpPos pos, CommandInfo.CommandType CmdType)
    {
        // Scans column by column (x outer, y inner) and returns the first match. With duplicate
        // targets, the smallest x wins, then the smallest y; for example, matches at (3, 9) and
        // (4, 0) resolve to (3, 9). pos is not touched when nothing matches.
        for (int x = 0; x < CommandInfo.MassNumX; x++)
        {
            for (int y = 0; y < CommandInfo.MassNumY; y++)
            {
                if (command.GetCommandType(x, y) == CmdType)
                {
                    pos.SetPos(x, y);
                    return true;
                }
            }
        }
        return false;
    }

    //指定方向にラインがあるか
    private bool CheckNextPosEnable(ref VpPos pos, VpPos.Direct NextDir, VpPos.Direct backDir )
    {
        bool bRes = false;
        // checkPos is the cell one step in NextDir. pos itself moves only if IsLinePos accepts
        // that cell.
        VpPos checkPos = new VpPos(pos);
        checkPos.AddPosDirect(NextDir);

        // A NextDir equal to the value GetDirOld returns is rejected outright, before any table
        // lookup.
        if (NextDir == pos.GetDirOld()   )
        {

        }
        //ラインの方向に行けるかチェック
        else
        if (IsNextDirMoveEnable(pos, NextDir) == true)
        {
            //ラインあるか
            if (IsLinePos(ref pos, checkPos) == true)
            {
                bRes = true;
            }
        }

        return bRes;
    }

    //ラインの方向が正しいか
    private bool IsNextDirMoveEnable(VpPos pos,VpPos.Direct NextDir)
    {
        // Starts true, so a current cell whose type is not in the table for the cursor's direction
        // (a command, a connector, or any other non-line cell) places no limit on the exit.
        bool bDirRes = true;

        // For a line cell, only the table's exit is allowed. For example, a LineUL reached moving
        // Down may leave only Left, so a Down probe from it is refused.
        switch (pos.GetDir())
        {
            case VpPos.Direct.Down:
                //下から来た場合
                for (int ii = 0; ii < LineTypeDownTbl.Length; ii++)
                {
                    if (command.GetCommandType(pos.GetPosX(), pos.GetPosY()) == LineTypeDownTbl[ii].cmdType)
                    {
                        if (LineTypeDownTbl[ii].nextDir != NextDir)
                        {
                            bDirRes = false;
                        }
                    }
                }
                break;
            case VpPos.Direct.Up:
                //上から来た場合
                for (int ii = 0; ii < LineTypeUpTbl.Length; ii++)
                {
                    if (command.GetCommandType(pos.GetPosX(), pos.GetPosY()) == LineTypeUpTbl[ii].cmdType)
                    {
                        if (LineTypeUpTbl[ii].nextDir != NextDir)
                        {
                            bDirRes = false;
                        }
                    }
                }
                break;
            case VpPos.Direct.Right:
                //右から来た場合
                for (int ii = 0; ii < LineTypeRightTbl.Length; ii++)
                {
                    if (command.GetCommandType(pos.GetPosX(), pos.GetPosY()) == LineTypeRightTbl[ii].cmdType)
                    {
                        if (LineTypeRightTbl[ii].nextDir != NextDir)
                        {
                            bDirRes = false;
                        }
                    }
                }
                break;
            case VpPos.Direct.Left:
                //左から来た場合
                for (int ii = 0; ii < LineTypeLeftTbl.Length; ii++)
                {
                    if (command.GetCommandType(pos.GetPosX(), pos.GetPosY()) == LineTypeLeftTbl[ii].cmdType)
                    {
                        if (LineTypeLeftTbl[ii].nextDir != NextDir)
                        {
                            bDirRes = false;
                        }
                    }
                }
                break;

        }

        return bDirRes;
    }

    //ラインの位置かどうか
    private bool IsLinePos( ref VpPos pos, VpPos nextPos)
    {
        bool bCmdRes = false;

        // Receives the exit direction of the line ahead, which becomes the cursor's facing once it
        // steps on.
        VpPos.Direct dir = VpPos.Direct.None;

        if (bCmdRes == false)
        {
            // Switches on nextPos.GetDir(). CheckNextPosEnable arrives here with a copy moved by
            // AddPosDirect(NextDir), so the table matches the probe direction.
            switch (nextPos.GetDir())
            {
                case VpPos.Direct.Down:
                    //下から来た場合
                    for (int ii = 0; ii < LineTypeDownTbl.Length; ii++)
                    {
                        if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == LineTypeDownTbl[ii].cmdType)
                        {
                            dir = LineTypeDownTbl[ii].nextDir;
                            bCmdRes = true;
                        }
                    }
                    break;
                case VpPos.Direct.Up:
                    //上から来た場合
                    for (int ii = 0; ii < LineTypeUpTbl.Length; ii++)
                    {
                        if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == LineTypeUpTbl[ii].cmdType)
                        {
                            dir = LineTypeUpTbl[ii].nextDir;
                            bCmdRes = true;
                        }
                    }
                    break;
                case VpPos.Direct.Right:
                    //右から来た場合
                    for (int ii = 0; ii < LineTypeRightTbl.Length; ii++)
                    {
                        if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == LineTypeRightTbl[ii].cmdType)
                        {
                            dir = LineTypeRightTbl[ii].nextDir;
                            bCmdRes = true;
                        }
                    }
                    break;
                case VpPos.Direct.Left:
                    //左から来た場合
                    for (int ii = 0; ii < LineTypeLeftTbl.Length; ii++)
                    {
                        if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == LineTypeLeftTbl[ii].cmdType)
                        {
                            dir = LineTypeLeftTbl[ii].nextDir;
                            bCmdRes = true;
                        }
                    }
                    break;

            }
            //ラインあり
            if (bCmdRes == true)
            {
                // A matching line is accepted only if it fits the pending branch. After a Yes
                // result its sub1 must be LineYes, after No it must be LineNo, and with no pending
                // branch any line will do. On acceptance, pos moves one cell and takes the line's
                // exit direction.
                bCmdRes = false;
                if (pos.GetSearch() == VpPos.Search.Yes)
                {
                    //次の座標がYesのラインだったら
                    if (command.GetCommandSub1(nextPos.GetPosX(), nextPos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1LineYes)
                    {
                        //進む 現在地と次の地点の方向に進む
                        pos.AddPosDirect(nextPos.GetDir());
                        pos.SetDir(dir);
                        bCmdRes = true;
                    }
                }
                else if (pos.GetSearch() == VpPos.Search.No)
                {
                    //次の座標がNoのラインだったら
                    if (command.GetCommandSub1(nextPos.GetPosX(), nextPos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1LineNo)
                    {
                        //進む
                        pos.AddPosDirect(nextPos.GetDir());
                        pos.SetDir(dir);
                        bCmdRes = true;
                    }
                }
                else
                {
                    //進む
                    pos.AddPosDirect(nextPos.GetDir());
                    pos.SetDir(dir);
                    bCmdRes = true;
                }

            }
        }

        return bCmdRes;
    }

    //コネクターの次があるか
    private bool IsConnectInPos(ref VpPos pos, VpPos nextPos)
    {
        bool bCmdRes = false;

        /*********************************************************/
        //コネクターの次
        if ((bCmdRes == false)
            && (pos.GetSearch() == VpPos.Search.None))
        {
            // Tried only with no pending branch. It steps pos onto the first connector-in type
            // matched at nextPos, provided the current cell's type is not a connector-out.
            for (int ii = 0; ii < ConnectTypeInTbl.Length; ii++)
            {
                if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == ConnectTypeInTbl[ii])
                {

                    bool bConnectOut = true;

                    for (int io = 0; io < ConnectTypeOutTbl.Length; io++)
                    {
                        if (command.GetCommandType(pos.GetPosX(), pos.GetPosY()) == ConnectTypeOutTbl[io].cmdType)
                        {
                            bConnectOut = false;
                        }
                    }
                    //OutからのInは逆到達があるため条件分加えてます
                    if (bConnectOut == true)
                    {
                        //進む
                        pos.AddPosDirect(nextPos.GetDir());
                        bCmdRes = true;
                        break;
                    }
                }
            }
        }
        /*********************************************************/

        return bCmdRes;

    }

    //命令座標かどうか
    private bool IsCommandPos(ref VpPos pos, VpPos nextPos)
    {
        bool bCmdRes = false;

        /*********************************************************/
        //命令の座標
        if ((bCmdRes == false)
            && (pos.GetSearch() == VpPos.Search.None))
        {
            // With no pending branch, a command cell ahead is entered first; a connector-in is
            // tried only when the cell ahead is not a command.
            for (int ii = 0; ii < CmdTypeTbl.Length; ii++)
            {
                if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == CmdTypeTbl[ii])
                {
                    //進む
                    pos.AddPosDirect(nextPos.GetDir());
                    bCmdRes = true;
                }
            }
        }
        /*********************************************************/

        /*********************************************************/
        //コネクターの次
        if ((bCmdRes == false)
            && (pos.GetSearch() == VpPos.Search.None))
        {
            for (int ii = 0; ii < ConnectTypeInTbl.Length; ii++)
            {
                if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == ConnectTypeInTbl[ii])
                {

                    bool bConnectOut = true;

                    for (int io = 0; io < ConnectTypeOutTbl.Length; io++)
                    {
                        if (command.GetCommandType(nextPos.GetPosX(), nextPos.GetPosY()) == ConnectTypeOutTbl[io].cmdType)
                        {
                            bConnectOut = false;
                        }
                    }
                    //OutからのInは逆到達があるため条件分加えてます
                    if (bConnectOut == true)
                    {
                        //進む
                        pos.AddPosDirect(nextPos.GetDir());
                        bCmdRes = true;
                        break;
                    }
                }
            }
        }
        /*********************************************************/

        return bCmdRes;

    }

    //キューから命令情報を取得
    private CommandInfo.CommandType CheckQueueCommandInfo()
    {
        // Pops the oldest queued command into cmdInfo and returns its type. With an empty queue,
        // cmdInfo is untouched and CommandTypeNone is returned.
        CommandInfo.CommandType type = CommandInfo.CommandType.CommandTypeNone;

        //キューが入っている
        if (queueCommand.Count != 0)
        {
            //キュを取得
            CommandInfo.CmdInfo info = queueCommand[0];
            //キューを消す
            queueCommand.RemoveAt(0);
            
            //命令を登録
            SetCommandInfo(info);
            //命令の種類を返す
            type = info.cmdType;
        }

        return type;
    }

    /// <summary>
    /// When the cursor sits on a connector-in, jumps it to the matching connector-out cell. Any
    /// other cell type returns false and leaves the cursor in place.
    /// </summary>
    private bool CheckNextPosConnectEnable(ref VpPos pos)
    {
        bool bRes = false;

        CommandInfo.CommandType type = command.GetCommandType(pos.GetPosX(), pos.GetPosY());

        switch (type)
        {
            case CommandInfo.CommandType.CommandTypeConnectorInStart: bRes = CommandFuncConnInStart(ref pos); break;
            case CommandInfo.CommandType.CommandTypeConnectorIn1: bRes = CommandFuncConnIn1(ref pos); break;
            case CommandInfo.CommandType.CommandTypeConnectorIn2: bRes = CommandFuncConnIn2(ref pos); break;
            case CommandInfo.CommandType.CommandTypeConnectorIn3: bRes = CommandFuncConnIn3(ref pos); break;
            case CommandInfo.CommandType.CommandTypeConnectorIn4: bRes = CommandFuncConnIn4(ref pos); break;
        }

        return bRes;
    }

    /// <summary>
    /// True only when the current cell is a command and IsConnectInPos moves the cursor onto a
    /// connector-in directly below it.
    /// </summary>
    private bool CheckNextPosCmdDownEnable(ref VpPos pos)
    {
        bool bRes = false;
        bool isCmdRes   = false;

        CommandInfo.CommandType type = command.GetCommandType(pos.GetPosX(), pos.GetPosY());

        for (int ii = 0; ii < CmdTypeTbl.Length; ii++)
        {
            if (CmdTypeTbl[ii] == type)
            {
                isCmdRes = true;
            }
        }


        if( isCmdRes == true)
        {
            //下に何かあるか
            VpPos checkPos = new VpPos(pos);
            checkPos.AddPosDirect(VpPos.Direct.Down);
            if (IsConnectInPos(ref pos, checkPos) == true)
            {
                bRes = true;
            }
        }

        return bRes;
    }

    /// <summary>
    /// Probes the cell reached by the parameterless AddPosDirect on a copy of the cursor, looking
    /// for a command or a connector-in there.
    /// </summary>
    private bool CheckNextPosDirEnable(ref VpPos pos)
    {
        bool bRes = false;

        VpPos checkPos = new VpPos(pos);
        checkPos.AddPosDirect();

        //現在地から治す的に命令があるか
        if (IsCommandPos(ref pos,checkPos) == true)
        {
            bRes = true;
        }

        return bRes;
    }

    //
    //現在地の命令を実行 何もない分の場合はNone
    //
    private CommandInfo.CommandType CheckCommandInfo(ref VpPos pos)
    {

        // The dispatch table is rebuilt on every call. Only the five branching commands do work
        // here; Attack, Move, Turn, lines and connectors map to handlers that just return true, so
        // for them this step only clears the search state.
        CommandFuncData[] CommandFunctionData =
        {
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdAttack , CommandFuncActionAttack),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdCheck , CommandFuncActionCheck),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdCount , CommandFuncActionCount),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdDirection , CommandFuncActionDirs),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdDistance , CommandFuncActionDiss),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdMove , CommandFuncActionMove),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdRandom , CommandFuncActionRandom),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeCmdTurn , CommandFuncActionTurn),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUD , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineLR , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineDR , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineDL , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUL , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUR , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUDLR , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUDL , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeLineUDR , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorInStart , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorIn1 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorIn2 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorIn3 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorIn4 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorOutStart , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorOut1 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorOut2 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorOut3 , CommandFuncNone),
        new CommandFuncData(CommandInfo.CommandType.CommandTypeConnectorOut4 , CommandFuncNone)
        };

        // Returns the cell's type once its handler has run, or CommandTypeNone for a type not in
        // the table.
        CommandInfo.CommandType type = CommandInfo.CommandType.CommandTypeNone;

        // The previous Yes/No result is cleared before evaluating, so a branch affects only the
        // single walk that follows it.
        pos.InitSaerch();

        foreach (var data in CommandFunctionData)
        {
            if (data.cmdType == command.GetCommandType(pos.GetPosX(), pos.GetPosY()))
            {
                bool bRes = data.Exe(ref pos);
                if( bRes == true )
                {
                    type = command.GetCommandType(pos.GetPosX(), pos.GetPosY());
                    break;
                }
            }
        }

        return type;
    }

    /// <summary>
    /// Handler signature used by CheckCommandInfo; a true result ends its table scan.
    /// </summary>
    delegate bool Execute(ref VpPos pos);
    private struct CommandFuncData
    {
        public CommandInfo.CommandType cmdType ;
        public Execute Exe;
        public CommandFuncData(CommandInfo.CommandType s , Execute e)
        {
            cmdType = s;
            Exe = e;
        }
    }

    //NONE
    private bool CommandFuncNone(ref VpPos pos)
    {
        return true;
    }

    //ERROR
    private bool CommandFuncError(ref VpPos pos)
    {
        pos.SetDir(VpPos.Direct.None);
        return true;
    }

    //コネクターアウト
    private bool CommandFuncConnOut(ref VpPos pos)
    {
        pos.SetDir(VpPos.Direct.Down);
        AddTracePos(vpPos);

        return true;
    }

    //コネクターイン
    private bool CommandFuncConnIn(ref VpPos pos, CommandInfo.CommandType cmdType)
    {
        // Moves pos onto the first cell of cmdType found by SearchCommandPos, facing Down. If none
        // exists, pos is untouched and the false result sends NextActionPos on to its next probe.
        bool bRes = false;

        bool sRes = SearchCommandPos(ref pos, cmdType);
        // The trace entry uses vpPos. NextActionPos passes vpPos itself, so this records the jump
        // target, and NextAction records that cell again when it handles Next.
        if (sRes == true)
        {
            //方向指定
            pos.SetDir(VpPos.Direct.Down);
            //マップ登録

            AddTracePos(vpPos);

            bRes = true;
        }

        return bRes;
    }

    //コネクターインスタート
    private bool CommandFuncConnInStart(ref VpPos pos)
    {
        // InStart pairs with OutStart, the same cell Init starts from, so it sends the cursor back
        // to the routine's start.
        return CommandFuncConnIn(ref pos, CommandInfo.CommandType.CommandTypeConnectorOutStart);
    }

    //コネクターイン　１
    private bool CommandFuncConnIn1(ref VpPos pos)
    {
        return CommandFuncConnIn(ref pos, CommandInfo.CommandType.CommandTypeConnectorOut1);
    }

    //コネクターイン　２
    private bool CommandFuncConnIn2(ref VpPos pos)
    {
        return CommandFuncConnIn(ref pos, CommandInfo.CommandType.CommandTypeConnectorOut2);
    }

    //コネクターイン　３
    private bool CommandFuncConnIn3(ref VpPos pos)
    {
        return CommandFuncConnIn(ref pos, CommandInfo.CommandType.CommandTypeConnectorOut3);
    }

    //コネクターイン　４
    private bool CommandFuncConnIn4(ref VpPos pos)
    {
        return CommandFuncConnIn(ref pos, CommandInfo.CommandType.CommandTypeConnectorOut4);
    }

    //アタック
    private bool CommandFuncActionAttack(ref VpPos pos)
    {
        return true;
    }

    /// <summary>
    /// Sets Yes when the measure chosen by sub1, taken as a percentage, is at or below the
    /// threshold picked by sub2, and No otherwise.
    /// </summary>
    private bool CommandFuncActionCheck(ref VpPos pos)
    {
        // Parallel to subTbl: the value at index i of subTbl selects the threshold
        // checkPercent[i].
        float[] checkPercent = new float[]
        {
            0.0f,   //0%
            10.0f,  //10%
            20.0f,  //20%
            30.0f,  //30
            40.0f,  //40
            50.0f,  //50
            60.0f,  //60
            70.0f,  //70
            80.0f,  //80
            90.0f   //90
        };
        CommandInfo.CommandSub2[] subTbl = new CommandInfo.CommandSub2[]
        {
            CommandInfo.CommandSub2.CommandSub2Check0p,
            CommandInfo.CommandSub2.CommandSub2Check10p,
            CommandInfo.CommandSub2.CommandSub2Check20p,
            CommandInfo.CommandSub2.CommandSub2Check30p,
            CommandInfo.CommandSub2.CommandSub2Check40p,
            CommandInfo.CommandSub2.CommandSub2Check50p,
            CommandInfo.CommandSub2.CommandSub2Check60p,
            CommandInfo.CommandSub2.CommandSub2Check70p,
            CommandInfo.CommandSub2.CommandSub2Check80p,
            CommandInfo.CommandSub2.CommandSub2Check90p
        };
        // sub2 must be one of the ten listed values. Otherwise number ends at 10, and reading
        // checkPercent[number] in a matching sub1 branch throws IndexOutOfRangeException.
        int number = 0;
        //何パーセントかを知る
        for (number = 0; number < subTbl.Length; number++)
        {
            if( subTbl[number] == command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()))
            {
                break;
            }
        }

        // Each sub1 test below is a separate if, and only the one matching this cell's sub1 can
        // pass. A sub1 that matches none leaves No.
        bool bRes = false;
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckTime)
        {
            // Uses 100 minus the manager's game-time percentage. For example, GetGameTimePercent()
            // of 75 gives 25, which passes Check30p (25 <= 30) and fails Check20p.
            if( ( 100.0f - manager.GetGameTimePercent() ) <= checkPercent[number])
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckSlfE)
        {
            // Self energy ratio: 30 of 120 is 25 percent, so Check30p gives Yes. The division is
            // floating point, so an EnergyMax of zero does not throw; positive energy gives
            // infinity and zero gives NaN, and both yield No.
            if ( ( ( ( cnrllRobot.GetRobotData().Energy ) * 100.0f ) / ( cnrllRobot.GetRobotData().EnergyMax) ) <= checkPercent[number])
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckSlfD)
        {
            if (((((cnrllRobot.GetRobotData().HitPoint) * 100.0f) / (cnrllRobot.GetRobotData().HitPointMax)) <= checkPercent[number]))
            {
                bRes = true;
            }
        }
        // The EndE and EndD branches apply the same ratio test to the enemy robot's energy and hit
        // points.
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckEndE)
        {
            if (((((enemyRobot.GetRobotData().Energy) * 100.0f) / (enemyRobot.GetRobotData().EnergyMax)) <= checkPercent[number]))
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckEndD)
        {
            if (((((enemyRobot.GetRobotData().HitPoint) * 100.0f) / (enemyRobot.GetRobotData().HitPointMax)) <= checkPercent[number]))
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckWpn1)
        {
            // The laser is measured by the robot's energy instead of by its own count.
            // Weapon 2 uses the same rule.
            if (cnrllRobot.GetRobotData().Weapon1Type == (int)RobotParam.WeaponKind.L_ARM_LASER)
            {
                if (((((cnrllRobot.GetRobotData().Energy) * 100.0f) / (cnrllRobot.GetRobotData().EnergyMax)) <= checkPercent[number]))
                {
                    bRes = true;
                }
            }
            else
            {
                // Ammo ratio with both counts cast to float. For example, 3 of 8 is 37.5 percent,
                // which is Yes for Check40p and No for Check30p.
                if ((((((float)cnrllRobot.GetRobotData().Weapon1Num) * 100.0f) / ((float)cnrllRobot.GetRobotData().Weapon1NumMax))
                    <= checkPercent[number]))
                {
                    bRes = true;
                }
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1CheckWpn2)
        {
            if (cnrllRobot.GetRobotData().Weapon2Type == (int)RobotParam.WeaponKind.L_ARM_LASER)
            {
                if (((((cnrllRobot.GetRobotData().Energy) * 100.0f) / (cnrllRobot.GetRobotData().EnergyMax)) <= checkPercent[number]))
                {
                    bRes = true;
                }
            }
            else
            {
                if ((((((float)cnrllRobot.GetRobotData().Weapon2Num) * 100.0f) / ((float)cnrllRobot.GetRobotData().Weapon2NumMax))
                    <= checkPercent[number]))
                {
                    bRes = true;
                }
            }
        }

        if (bRes == true)
        {
            pos.SetSearch(VpPos.Search.Yes);
        }
        else
        {
            pos.SetSearch(VpPos.Search.No);
        }

        // Returns true whatever the outcome, so CheckCommandInfo stops at this handler.
        return true;
    }

    /// <summary>
    /// Counts visits to this cell and sets Yes on every Nth visit, N taken from sub2, resetting the
    /// counter at that point; other visits set No. With Count3cnt, visits 1 and 2 give No, visit 3
    /// gives Yes and resets, and visit 4 starts over.
    /// </summary>
    private bool CommandFuncActionCount(ref VpPos pos)
    {
        int[] checkCount = new int[]
        {
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            9
        };
        CommandInfo.CommandSub2[] subTbl = new CommandInfo.CommandSub2[]
        {
            CommandInfo.CommandSub2.CommandSub2Count1cnt,
            CommandInfo.CommandSub2.CommandSub2Count2cnt,
            CommandInfo.CommandSub2.CommandSub2Count3cnt,
            CommandInfo.CommandSub2.CommandSub2Count4cnt,
            CommandInfo.CommandSub2.CommandSub2Count5cnt,
            CommandInfo.CommandSub2.CommandSub2Count6cnt,
            CommandInfo.CommandSub2.CommandSub2Count7cnt,
            CommandInfo.CommandSub2.CommandSub2Count8cnt,
            CommandInfo.CommandSub2.CommandSub2Count9cnt
        };
        // An unmatched sub2 leaves number at 9, one past checkCount's last index, and the
        // comparison below then throws.
        int number = 0;
        //何回か知る
        for (number = 0; number < subTbl.Length; number++)
        {
            if (subTbl[number] == command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()))
            {
                break;
            }
        }

        // The counter is keyed by this cell's coordinates, so separate Count cells keep separate
        // tallies. It is incremented before it is compared.
        command.AddCount(pos.GetPosX(), pos.GetPosY());

        if (command.GetCount(pos.GetPosX(), pos.GetPosY()) >= checkCount[number])
        {
            pos.SetSearch(VpPos.Search.Yes);
            command.SetCount(pos.GetPosX(), pos.GetPosY(), 0);
        }
        else
        {
            pos.SetSearch(VpPos.Search.No);
        }

        return true;
    }

    /// <summary>
    /// Tests one of six directions relative to the robot's facing for the enemy, a thing, or an
    /// AtRb or AtBt object, and sets Yes or No from the result.
    /// </summary>
    private bool CommandFuncActionDirs(ref VpPos pos)
    {
        CommandInfo.CommandSub1[] subDirTbl = new CommandInfo.CommandSub1[]
        {
            CommandInfo.CommandSub1.CommandSub1DirsFront,
            CommandInfo.CommandSub1.CommandSub1DirsFrR,
            CommandInfo.CommandSub1.CommandSub1DirsBkR,
            CommandInfo.CommandSub1.CommandSub1DirsBack,
            CommandInfo.CommandSub1.CommandSub1DirsBkL,
            CommandInfo.CommandSub1.CommandSub1DirsFrL
        };

        // The look range is 5 cells, or 8 if either weapon is the radar.
        int chkNum = 5;

        //ミサイルあったら８
        if ((cnrllRobot.GetRobotData().Weapon1Type == (int)RobotParam.WeaponKind.R_OPT_RADER)
            || (cnrllRobot.GetRobotData().Weapon2Type == (int)RobotParam.WeaponKind.R_OPT_RADER))
        {
            chkNum = 8;
        }

        // Only hover legs set isWater, and only the AtRb test receives it.
        bool isWater = false;
        if (cnrllRobot.GetRobotData().legType == (int)RobotData.LEG_TYPE.Hover)
        {
            isWater = true;
        }
         
        // number is the index of sub1 in subDirTbl, from Front as 0 to FrL as 5. An unmatched sub1
        // leaves 6, which is still added to the facing.
        int number = 0;
        for (number = 0; number < subDirTbl.Length; number++)
        {
            if (subDirTbl[number] == command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()))
            {
                break;
            }
        }

        // Turns the relative direction into an absolute DirsValue row. If DirsValue has six rows,
        // a robot with dir 4 asking for BkR (2) looks along row (4 + 2) % 6 = 0.
        int ofsDir = (cnrllRobot.GetRobotData().dir + number) % RobotParam.DirsValue.GetLength(0);

        bool bRes = false;
        if( command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub2.CommandSub2DirsEnmy )
        {
            // Enemy and Thing look up to chkNum cells away, while the AtRb and AtBt tests below
            // look only at the adjacent cell (range 1).
            bRes = IsEnemyTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY, chkNum, ofsDir);
        }
        if (command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub2.CommandSub2DirsThing)
        {
            bRes = IsThingTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY, chkNum, ofsDir);
        }
        if (command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub2.CommandSub2DirsAtRb)
        {
            bRes = IsAtRbTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY,1 , ofsDir, isWater);
        }
        if (command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub2.CommandSub2DirsAtBt)
        {
            bRes = IsAtBtTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY, 1 , ofsDir);
        }

        if (bRes == true)
        {
            pos.SetSearch(VpPos.Search.Yes);
        }
        else
        {
            pos.SetSearch(VpPos.Search.No);
        }
        return true;
    }

    /// <summary>
    /// Sets Yes when the enemy, an AtRb object or an AtBt object lies within the distance picked by
    /// sub2 (1 to 8), and No otherwise.
    /// </summary>
    private bool CommandFuncActionDiss(ref VpPos pos)
    {
        int[] checkDis = new int[]
        {
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8
        };
        CommandInfo.CommandSub2[] subDistbl = new CommandInfo.CommandSub2[]
        {
            CommandInfo.CommandSub2.CommandSub2Diss1hex,
            CommandInfo.CommandSub2.CommandSub2Diss2hex,
            CommandInfo.CommandSub2.CommandSub2Diss3hex,
            CommandInfo.CommandSub2.CommandSub2Diss4hex,
            CommandInfo.CommandSub2.CommandSub2Diss5hex,
            CommandInfo.CommandSub2.CommandSub2Diss6hex,
            CommandInfo.CommandSub2.CommandSub2Diss7hex,
            CommandInfo.CommandSub2.CommandSub2Diss8hex
        };

        bool isWater = false;
        if (cnrllRobot.GetRobotData().legType == (int)RobotData.LEG_TYPE.Hover)
        {
            isWater = true;
        }

        // An unmatched sub2 leaves number at 8. checkDis[8] then throws, but only if sub1 selects
        // one of the three tests.
        int number = 0;
        for (number = 0; number < subDistbl.Length; number++)
        {
            if (subDistbl[number] == command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()))
            {
                break;
            }
        }

        bool bRes = false;
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1DissEnmy)
        {
            // Enemy distance is MathHexLen between the two robots' positions, so Diss3hex accepts
            // distances 0 through 3.
            int distance = MathHexLen(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY,
                enemyRobot.GetRobotData().posX, enemyRobot.GetRobotData().posY);
            if (distance <= checkDis[number])
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1DissAtRb)
        {
            // The AtRb and AtBt tests look only along the robot's current facing, up to
            // checkDis[number] cells, not in every direction.
            bool chkRes = IsAtRbTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY, checkDis[number], cnrllRobot.GetRobotData().dir, isWater);
            if (chkRes == true)
            {
                bRes = true;
            }
        }
        if (command.GetCommandSub1(pos.GetPosX(), pos.GetPosY()) == CommandInfo.CommandSub1.CommandSub1DissAtBt)
        {
            bool chkRes = IsAtBtTargetPos(cnrllRobot.GetRobotData().posX, cnrllRobot.GetRobotData().posY, checkDis[number], cnrllRobot.GetRobotData().dir);
            if (chkRes == true)
            {
                bRes = true;
            }
        }

        if (bRes == true)
        {
            pos.SetSearch(VpPos.Search.Yes);
        }
        else
        {
            pos.SetSearch(VpPos.Search.No);
        }
        return true;
    }

    /// <summary>
    /// `number` indexes the Yes percentage, and subTbl must stay parallel with checkPercent.
    /// </summary>
    private bool CommandFuncActionRandom(ref VpPos pos)
    {
        int[] checkPercent = new int[]
        {
            13,
            25,
            38,
            50,
            63,
            75,
            88,
            100
        };
        CommandInfo.CommandSub2[] subTbl = new CommandInfo.CommandSub2[]
        {
            CommandInfo.CommandSub2.CommandSub2Random13p,
            CommandInfo.CommandSub2.CommandSub2Random25p,
            CommandInfo.CommandSub2.CommandSub2Random38p,
            CommandInfo.CommandSub2.CommandSub2Random50p,
            CommandInfo.CommandSub2.CommandSub2Random63p,
            CommandInfo.CommandSub2.CommandSub2Random75p,
            CommandInfo.CommandSub2.CommandSub2Random88p,
            CommandInfo.CommandSub2.CommandSub2Random100p
        };



        // An unmatched sub2 leaves number at 8, past the last threshold, and the comparison below
        // then throws.
        int number = 0;
        //何パーセントかを知る
        for (number = 0; number < subTbl.Length; number++)
        {
            if (subTbl[number] == command.GetCommandSub2(pos.GetPosX(), pos.GetPosY()))
            {
                break;
            }
        }

        // Range(0, 100) with int arguments returns an integer from 0 to 99. So Random50p gives Yes
        // for 0 to 49 (half the time), Random13p for 0 to 12, and Random100p on every roll.
        float randomPercent = UnityEngine.Random.Range(0, 100);
        if (randomPercent < checkPercent[number])
        {
            pos.SetSearch(VpPos.Search.Yes);
        }
        else
        {
            pos.SetSearch(VpPos.Search.No);
        }
        return true;
    }

    private bool CommandFuncActionMove(ref VpPos pos)
    {
        return true;
    }

    private bool CommandFuncActionTurn(ref VpPos pos)
    {
        return true;
    }

    /// <summary>
    /// Steps outward from (posx, posy), one to hex cells along DirsValue row dir, skipping cells
    /// off the map. It is true if the map reports an AtRb object at any of them; for example, hex 3
    /// with a row of (1, 0) checks x+1, x+2 and x+3. The scan keeps going after a hit.
    /// </summary>
    public bool IsAtRbTargetPos(int posx, int posy, int hex, int dir , bool water)
    {
        bool bRes = false;

        for (int aa = 0; aa < hex; aa++)
        {
            int chkX = posx + RobotParam.DirsValue[dir, 0] * (aa+1);
            int chkY = posy + RobotParam.DirsValue[dir, 1] * (aa+1);

            if ((chkX < 0) || (chkX >= MapData.MapX))
            {
                continue;
            }
            if ((chkY < 0) || (chkY >= MapData.MapY))
            {
                continue;
            }
            //r２
            if (manager.GetMapData().IsObjectAtRb(chkX, chkY , water))
            {
                bRes = true;
            }
        }

        return bRes;
    }

    /// <summary>
    /// Same walk as IsAtRbTargetPos, but it asks the map for an AtBt object and has no water flag.
    /// </summary>
    public bool IsAtBtTargetPos(int posx, int posy, int hex, int dir)
    {
        bool bRes = false;

        for (int aa = 0; aa < hex; aa++)
        {
            int chkX = posx + RobotParam.DirsValue[dir, 0] * (aa+1);
            int chkY = posy + RobotParam.DirsValue[dir, 1] * (aa+1);

            if ((chkX < 0) || (chkX >= MapData.MapX))
            {
                continue;
            }
            if ((chkY < 0) || (chkY >= MapData.MapY))
            {
                continue;
            }
            //r２
            if (manager.GetMapData().IsObjectAtBt(chkX, chkY))
            {
                bRes = true;
            }
        }

        return bRes;
    }

    //敵がいればtrue
    public bool IsEnemyTargetPos(int posx, int posy, int hex, int dir)
    {
        // Works on the offset from the controlled robot to the enemy, both positions read from the
        // robot data. It is true only if that offset equals 1 to hex multiples of the DirsValue
        // row, so only an enemy exactly on that ray counts, and no map bounds check is involved.
        bool bRes = false;

        int distanceX = enemyRobot.GetRobotData().posX - cnrllRobot.GetRobotData().posX;
        int distanceY = enemyRobot.GetRobotData().posY - cnrllRobot.GetRobotData().posY;

        for (int aa = 0;aa < hex;aa++)
        {
            int chkX = RobotParam.DirsValue[dir, 0] *(aa+1);
            int chkY = RobotParam.DirsValue[dir, 1] *(aa + 1);
            if ((distanceX == chkX) && (distanceY == chkY))
            {
                bRes = true;
            }
        }
        return bRes;
    }

    //敵か弾がいればtrue
    public bool IsThingTargetPos(int posx, int posy, int hex, int dir)
    {
        // True if, at any of the 1 to hex cells along the ray, the enemy stands there or a shot
        // from another player reports a hit. The enemy test runs before the bounds checks, while
        // shots are tested only on cells inside the map.
        bool bRes = false;

        for (int aa = 0; aa < hex; aa++)
        {
            int chkX = posx + RobotParam.DirsValue[dir, 0] * (aa + 1);
            int chkY = posy + RobotParam.DirsValue[dir, 1] * (aa + 1);

            if ((enemyRobot.GetRobotData().posX == chkX) && (enemyRobot.GetRobotData().posY == chkY))
            {
                bRes = true;
            }
            if ((chkX < 0) || (chkX >= MapData.MapX))
            {
                continue;
            }
            if ((chkY < 0) || (chkY >= MapData.MapY))
            {
                continue;
            }
            //相手の弾があるか
            for (int ss = 0; ss < VsBattleManager.Instance.mShotList.Count; ss++)
            {
                if (VsBattleManager.Instance.mShotList[ss] == null) { continue; }
                ShotBase shot = VsBattleManager.Instance.mShotList[ss];
                // Shots whose player index equals this robot's array index are skipped, so only
                // the other side's shots count; null slots in the list are skipped as well.
                if (shot.GetPlayerIndex() == cnrllRobot.GetArrayIndex()) { continue; }

                if (shot.IsHitMapPos(chkX, chkY))
                {
                    bRes = true;
                }

            }

 
        }


        return bRes;
    }


    /// <summary>
    /// Integer distance from the two absolute differences x and y: x + (y - x) / 2 when y is
    /// larger, otherwise x. For example, (2, 6) gives 2 + 2 = 4, (5, 3) gives 5, and (1, 4) gives 1
    /// + 1 = 2 because the halving truncates.
    /// </summary>
    public int MathHexLen(int x1, int y1, int x2, int y2)
    {
        int hex = 0;
        int x = Math.Abs(x1 - x2);
        int y = Math.Abs(y1 - y2);

        if (x < y)
        {
            hex = x + (y - x) / 2;
        }

        else
        {
            hex = x;
        }
        return hex;
    }

    /// <summary>
    /// Appends an opening script to the queue: move forward 3hex, turn one step (left for
    /// arrayIndex 0, right for any other index), move forward 1hex, then StartWait. Each
    /// NextActionPos and NextAction pair consumes one entry, oldest first, and entries already
    /// queued stay ahead of these.
    /// </summary>
    public void StartQueueCommand(int arrayIndex)
    {
        CommandInfo.CmdInfo startInfo;

        startInfo = new CommandInfo.CmdInfo();
        startInfo.cmdType = CommandInfo.CommandType.CommandTypeCmdMove;
        startInfo.cmdSub1 = CommandInfo.CommandSub1.CommandSub1MoveFwrd;
        startInfo.cmdSub2 = CommandInfo.CommandSub2.CommandSub2Move3hex;
        queueCommand.Add(startInfo);

        startInfo = new CommandInfo.CmdInfo();
        startInfo.cmdType = CommandInfo.CommandType.CommandTypeCmdTurn;
        startInfo.cmdSub1 = (arrayIndex == 0 ? CommandInfo.CommandSub1.CommandSub1TurnLeft : CommandInfo.CommandSub1.CommandSub1TurnRight);
        startInfo.cmdSub2 = CommandInfo.CommandSub2.CommandSub2Turn1step;
        queueCommand.Add(startInfo);

        startInfo = new CommandInfo.CmdInfo();
        startInfo.cmdType = CommandInfo.CommandType.CommandTypeCmdMove;
        startInfo.cmdSub1 = CommandInfo.CommandSub1.CommandSub1MoveFwrd;
        startInfo.cmdSub2 = CommandInfo.CommandSub2.CommandSub2Move1hex;
        queueCommand.Add(startInfo);

        //戦闘開始パーツを作る
        startInfo = new CommandInfo.CmdInfo();
        startInfo.cmdType = CommandInfo.CommandType.CommandTypeStartWait;
        startInfo.cmdSub1 = CommandInfo.CommandSub1.CommandSub1None;
        startInfo.cmdSub2 = CommandInfo.CommandSub2.CommandSub2None;
        queueCommand.Add(startInfo);

    }

    /// <summary>
    /// Drops every queued command, so the next NextActionPos walks the grid again, or returns Err
    /// if a walk error is stored.
    /// </summary>
    public void DeleteQueueCommand()
    {
        //すべて消し込む
        queueCommand.Clear();
    }

    //現在地を取得
    public VpPos GetVpPos()
    {
        return vpPos;
    }

    //位置座標がラインか
    private bool isCommandLine()
    {
        // This classifier and the three below read the cursor's current cell, and in this class
        // they are called only to classify a failed walk in NextActionPos.
        bool bRes = false;

        CommandInfo.CommandType type = command.GetCommandType(vpPos.GetPosX(), vpPos.GetPosY());
        switch (type)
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
                bRes = true;
                break;
        }

        return bRes;
    }

    //位置座標がコネクターインか
    private bool isCommandConnecterIn()
    {
        bool bRes = false;

        CommandInfo.CommandType type = command.GetCommandType(vpPos.GetPosX(), vpPos.GetPosY());
        switch (type)
        {
            case CommandInfo.CommandType.CommandTypeConnectorInStart:
            case CommandInfo.CommandType.CommandTypeConnectorIn1:
            case CommandInfo.CommandType.CommandTypeConnectorIn2:
            case CommandInfo.CommandType.CommandTypeConnectorIn3:
            case CommandInfo.CommandType.CommandTypeConnectorIn4:
                bRes = true;
                break;
        }

        return bRes;
    }

    //位置座標がコネクターアウトか
    private bool isCommandConnecterOut()
    {
        bool bRes = false;

        CommandInfo.CommandType type = command.GetCommandType(vpPos.GetPosX(), vpPos.GetPosY());
        switch (type)
        {
            case CommandInfo.CommandType.CommandTypeConnectorOutStart:
            case CommandInfo.CommandType.CommandTypeConnectorOut1:
            case CommandInfo.CommandType.CommandTypeConnectorOut2:
            case CommandInfo.CommandType.CommandTypeConnectorOut3:
            case CommandInfo.CommandType.CommandTypeConnectorOut4:
                bRes = true;
                break;
        }

        return bRes;
    }

    //位置座標が命令か
    private bool isCommandCommand()
    {
        bool bRes = false;

        CommandInfo.CommandType type = command.GetCommandType(vpPos.GetPosX(), vpPos.GetPosY());
        switch (type)
        {
            case CommandInfo.CommandType.CommandTypeCmdAttack:
            case CommandInfo.CommandType.CommandTypeCmdCheck:
            case CommandInfo.CommandType.CommandTypeCmdCount:
            case CommandInfo.CommandType.CommandTypeCmdDirection:
            case CommandInfo.CommandType.CommandTypeCmdDistance:
            case CommandInfo.CommandType.CommandTypeCmdMove:
            case CommandInfo.CommandType.CommandTypeCmdRandom:
            case CommandInfo.CommandType.CommandTypeCmdTurn:
                bRes = true;
                break;
        }

        return bRes;
    }

    public void SetVpPos(int x, int y)
    {
        // Sets the cursor position directly, outside the walk, so no trace entry is added and
        // errorType is left as it was.
        vpPos.SetPos(x, y);
    }

    /// <summary>
    /// These three accessors read the loaded grid by cell coordinates.
    /// </summary>
    public CommandInfo.CommandType GetCommandType(int x, int y)
    {
        return command.GetCommandType(x, y);
    }

    public CommandInfo.CommandSub1 GetCommandSub1(int x, int y)
    {
        return command.GetCommandSub1(x, y);
    }

    public CommandInfo.CommandSub2 GetCommandSub2(int x, int y)
    {
        return command.GetCommandSub2(x, y);
    }

    /// <summary>
    /// Reports the sticky walk error. None also covers a failed walk that stopped on a cell
    /// matching no error category.
    /// </summary>
    public ErrorType GetErrorType()
    {
        return errorType;
    }
}
