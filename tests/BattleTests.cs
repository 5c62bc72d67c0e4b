using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;
using Type = CommandInfo.CommandType;
using Sub1 = CommandInfo.CommandSub1;
using Sub2 = CommandInfo.CommandSub2;
using Kind = RobotParam.WeaponKind;
using Seq = VsBattleManager.GameSequence;

public class BattleTests : GameTest
{
	struct Cmd
	{
		public Type type;
		public Sub1 sub1;
		public Sub2 sub2;
		public Cmd(Type t, Sub1 s1 = Sub1.CommandSub1None, Sub2 s2 = Sub2.CommandSub2None) { type = t; sub1 = s1; sub2 = s2; }
	}

	static readonly Cmd Use1 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2AttackUse);
	static readonly Cmd Use2 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2AttackUse);
	static readonly Cmd Remove1 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2AttackRmv);
	static readonly Cmd Remove2 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2AttackRmv);
	static readonly Cmd Laser1At90 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2Attack90p);
	static readonly Cmd Laser1At30 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2Attack30p);
	static readonly Cmd Laser1At10 = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2Attack10p);
	static readonly Cmd Step = new Cmd(Type.CommandTypeCmdMove, Sub1.CommandSub1MoveFwrd, Sub2.CommandSub2Move1hex);
	static readonly Cmd StepBack = new Cmd(Type.CommandTypeCmdMove, Sub1.CommandSub1MoveBack, Sub2.CommandSub2Move1hex);
	static readonly Cmd TurnRight = new Cmd(Type.CommandTypeCmdTurn, Sub1.CommandSub1TurnRight, Sub2.CommandSub2Turn1step);
	static readonly Cmd TurnLeft = new Cmd(Type.CommandTypeCmdTurn, Sub1.CommandSub1TurnLeft, Sub2.CommandSub2Turn1step);
	static readonly Cmd[] None = new Cmd[0];

	// After the fixed opening both robots stand two cells apart on row 10, robot A (slot 0) at
	// (6,10) facing FR and robot B (slot 1) at (8,10) facing FL. A step forward takes A to (7,9),
	// next to B, and a turn right then faces B.
	static readonly Cmd[] ToB = { Step, TurnRight };

	SaveManager save;

	SaveManager Save
	{
		get
		{
			if (save == null)
			{
				GameObject go = new GameObject("SaveManager");
				go.tag = "SaveManager";
				save = go.AddComponent<SaveManager>();
			}
			return save;
		}
	}

	static VsBattleManager Manager { get { return VsBattleManager.Instance; } }
	static RobotCharacter Robot(int slot) { return Manager.robotCharacter[slot]; }
	static RobotParam Data(int slot) { return Manager.robotCharacter[slot].GetRobotData(); }

	void SetCell(int robot, int x, int y, Cmd c)
	{
		Save.SetCmdInfo(robot, x, y, (int)c.type, (int)c.sub1, (int)c.sub2);
	}

	// A finished robot whose program runs `opening` once down column 0, then `loop` over and over
	// down column 1 (connector 1 leads from the end of either column to the top of column 1).
	void Build(int robot, string name, int leg, int body, Kind w1, Kind w2, Cmd[] opening, Cmd[] loop)
	{
		Save.CreateNewRobot(robot, true, name, true, leg, 0, true, body, 0, true, (int)w1, 0, true, (int)w2, 0, true);
		SetCell(robot, 0, 0, new Cmd(Type.CommandTypeConnectorOutStart));
		for (int y = 0; y < opening.Length; y++)
			SetCell(robot, 0, y + 1, opening[y]);
		SetCell(robot, 0, opening.Length + 1, new Cmd(Type.CommandTypeConnectorIn1));
		SetCell(robot, 1, 0, new Cmd(Type.CommandTypeConnectorOut1));
		for (int y = 0; y < loop.Length; y++)
			SetCell(robot, 1, y + 1, loop[y]);
		SetCell(robot, 1, loop.Length + 1, new Cmd(Type.CommandTypeConnectorIn1));
	}

	// Replaces the loop of column 1 by a branch on `sensor`: Yes runs `yes` (down column 1), No
	// runs `no` (down column 2); both go back to the top.
	void SensorLoop(int robot, Cmd sensor, Cmd yes, Cmd no)
	{
		SetCell(robot, 1, 1, sensor);
		SetCell(robot, 1, 2, new Cmd(Type.CommandTypeLineUD, Sub1.CommandSub1LineYes));
		SetCell(robot, 1, 3, yes);
		SetCell(robot, 1, 4, new Cmd(Type.CommandTypeConnectorIn1));
		SetCell(robot, 2, 1, new Cmd(Type.CommandTypeLineDL, Sub1.CommandSub1LineNo));
		SetCell(robot, 2, 2, no);
		SetCell(robot, 2, 3, new Cmd(Type.CommandTypeConnectorIn1));
	}

	static readonly Cmd EnemyInFront = new Cmd(Type.CommandTypeCmdDirection, Sub1.CommandSub1DirsFront, Sub2.CommandSub2DirsEnmy);

	// Loads the battle with robot `a` in slot 0 and `b` in slot 1; its first frame simulates and
	// records the whole fight, then the replay starts.
	void Fight(int stage, int a = 0, int b = 1)
	{
		Save.SetVsBattleInfo(stage, a, b);
		Engine.LoadScene("RcVsBattleNgui");
		Engine.Frame();
	}

	static void RunTo(Seq seq, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && Manager.GetGameSeq() != seq; i++)
			Engine.Frame();
		Assert.Equal(seq, Manager.GetGameSeq());
	}

	static GameObject Find(string path) { return GameObject.Find(path); }

	static void Tap(string path)
	{
		Assert.True(UICamera.Tap(Find(path)), path);
		Engine.Frame();
	}

	static void TouchScreen()
	{
		Input.SetTouches(Vector2.zero);
		Engine.Frame();
		Input.SetTouches();
		Engine.Frame();
	}

	static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

	static string RecordFile { get { return Path.Combine(Application.persistentDataPath, "RcrExportRecord.csv"); } }

	// The values one field of one robot took in the record (only changes are written).
	static List<float> Recorded(string key, int slot)
	{
		List<float> list = new List<float>();
		foreach (string line in File.ReadAllLines(RecordFile))
		{
			string[] f = line.Split(',');
			if (f[0] == key && f.Length > 2 && f[1] == slot.ToString())
				list.Add(float.Parse(f[2], CultureInfo.InvariantCulture));
		}
		return list;
	}

	// The hit point lost at each recorded change.
	static List<float> Hits(int slot)
	{
		List<float> hp = Recorded("damage", slot);
		List<float> hits = new List<float>();
		for (int i = 1; i < hp.Count; i++)
			hits.Add((float)System.Math.Round(hp[i - 1] - hp[i], 2));
		return hits;
	}

	static int Count(List<float> list, float value) { return list.FindAll(v => System.Math.Abs(v - value) < 0.01f).Count; }

	static bool Seen(string name, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (Find(name + "(Clone)") != null) return true;
			Engine.Frame();
		}
		return false;
	}

	// ---- jobs ----

	[Fact]
	public void TwoSavedRobotsFightToAKnockoutCountedOnBothAndATapReturnsToTheHangar()
	{
		// The hunter steps forward, then turns right until it sees the enemy in front and punches.
		Build(3, "HUNTER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, new[] { Step }, None);
		SensorLoop(3, EnemyInFront, Use1, TurnRight);
		Build(1, "TARGET", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });

		Fight(3, 3, 1);
		Assert.True(Find("BattleMap/Desert").activeSelf);
		Assert.Null(Find("BattleMap/Asphalt"));
		Assert.Null(Find("NGUI Root/VpDebugWindow"));
		Assert.Equal("HUNTER", Label("NGUI Root/Player1/Name"));
		Assert.Equal("TARGET", Label("NGUI Root/Player2/Name"));
		Assert.Equal("HUNTER", Label("NGUI Root/BattleMessage/StartMessPanel/Name1"));

		RunTo(Seq.GameEnd);
		Assert.Equal(7, Data(0).posX);
		Assert.Equal(9, Data(0).posY);
		Assert.Equal((int)RobotData.DIR_TYPE.BR, Data(0).dir);
		Assert.Equal(Data(0).HitPointMax, Data(0).HitPoint);
		Assert.Equal(0f, Data(1).HitPoint);
		Assert.Equal(RobotCharacter.RobotAction.RobotActionBreak, Robot(1).GetAction());

		// The banner comes 2 s after a knockout, the prompt 2 s later.
		Engine.Frames(125);
		Assert.Equal("HUNTER", Label("NGUI Root/BattleMessage/EndWin1MessPanel/Name"));
		Assert.Null(Find("NGUI Root/BattleMessage/EndWin1MessPanel/TimeUp"));
		Engine.Frames(125);
		Assert.Equal("画面をタップしてください", Label("NGUI Root/BattleMessage/EndWin1MessPanel/TapScreen"));
		Assert.Equal(new[] { 1, 0, 0, 0, 1, 0 }, new[] {
			Save.GetBattleWinCount(3), Save.GetBattleLoseCount(3), Save.GetBattleDrawCount(3),
			Save.GetBattleWinCount(1), Save.GetBattleLoseCount(1), Save.GetBattleDrawCount(1) });
		Assert.Empty(Engine.Errors);

		TouchScreen();
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Engine.Frames(5);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFightIsRecordedToTheExportFileAndReplayedFromItAtSpeedOne()
	{
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Fight(1);

		// The whole fight is already in the file, down to the knockout.
		string[] lines = File.ReadAllLines(RecordFile);
		Assert.Equal("Frame,0", lines[0]);
		Assert.Equal(0f, Recorded("damage", 1)[Recorded("damage", 1).Count - 1]);
		List<float> hits = Hits(1);
		Assert.All(hits.GetRange(0, hits.Count - 1), h => Assert.Equal(60f, h));

		// The replay starts from the opening and follows the record, one record a frame.
		Assert.Equal(Seq.StartWaitCut, Manager.GetGameSeq());
		Assert.Equal(Data(1).HitPointMax, Data(1).HitPoint);
		RunTo(Seq.PlayingCut);
		float time = Manager.GetGameTime();
		Engine.Frames(10);
		Assert.Equal(time + 10, Manager.GetGameTime());
		// Not bought: the speed button stays at x1.
		Tap("NGUI Root/ButtonSpeed1");
		Assert.True(Find("NGUI Root/ButtonSpeed1").activeSelf);
		Assert.Equal(1f, Time.timeScale);

		RunTo(Seq.GameEnd);
		Assert.Equal(0f, Data(1).HitPoint);
		Assert.Equal(Recorded("damage", 0)[Recorded("damage", 0).Count - 1], Data(0).HitPoint);
		// After the end the robots are live again and only the standby drain goes on.
		Assert.Equal(Recorded("energy", 1)[Recorded("energy", 1).Count - 1], Data(1).Energy, 1);
		Assert.Equal(1, Save.GetBattleWinCount(0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoughtSpeedsReplaySeveralRecordsAFrameAndTheButtonCyclesBackToOne()
	{
		Save.SetNoconBattlespeedx4(true);
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Fight(1);
		RunTo(Seq.PlayingCut);

		Tap("NGUI Root/ButtonSpeed1");
		Assert.True(Find("NGUI Root/ButtonSpeed2").activeSelf);
		float time = Manager.GetGameTime();
		Engine.Frames(10);
		Assert.Equal(time + 20, Manager.GetGameTime());

		Tap("NGUI Root/ButtonSpeed2");
		Assert.True(Find("NGUI Root/ButtonSpeed4").activeSelf);
		Assert.Equal(4f, Time.timeScale);
		time = Manager.GetGameTime();
		Engine.Frames(10);
		Assert.Equal(time + 40, Manager.GetGameTime());

		// x8 is not bought: back to x1.
		Tap("NGUI Root/ButtonSpeed4");
		Assert.True(Find("NGUI Root/ButtonSpeed1").activeSelf);
		Assert.Null(Find("NGUI Root/ButtonSpeed4"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExitAsksFirstNoGoesOnWithTheFightAndYesReturnsToTheHangar()
	{
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Fight(1);
		RunTo(Seq.PlayingCut);

		Tap("NGUI Root/ButtonExit");
		Assert.Equal(Seq.ExitCheck, Manager.GetGameSeq());
		Assert.NotNull(Find("NGUI Root/ExitInfomation/ButtonYes"));
		float time = Manager.GetGameTime();
		Engine.Frames(30);
		Assert.Equal(time, Manager.GetGameTime());
		Assert.Equal(0f, Time.timeScale);

		Tap("NGUI Root/ExitInfomation/ButtonNo");
		Assert.Equal(Seq.PlayingCut, Manager.GetGameSeq());
		Assert.Null(Find("NGUI Root/ExitInfomation"));
		Assert.Equal(1f, Time.timeScale);
		time = Manager.GetGameTime();
		Engine.Frames(30);
		Assert.Equal(time + 30, Manager.GetGameTime());

		Tap("NGUI Root/ButtonExit");
		Tap("NGUI Root/ExitInfomation/ButtonYes");
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.Equal(0, Save.GetBattleWinCount(0) + Save.GetBattleLoseCount(0));
	}

	[Fact]
	public void TheBoughtTraceWindowFollowsEitherProgramStopsStepsAndResumesAndTheTracesAreSaved()
	{
		Save.SetNoconVpChecker(true);
		Save.SetVpDebugWindowOn();
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Fight(1);

		// The simulation saved both programs' last cells for the editor's review.
		Assert.True(Save.GetTraceCountNum(0) > 0);
		// x + 100 y: the last cells are in the loop of column 1.
		Assert.Equal(1, Save.GetTracePos(0, Save.GetTraceCountNum(0) - 1) % 100);
		Assert.Equal(0, Save.GetTraceError(0));

		RunTo(Seq.PlayingCut);
		VpTraceManager trace = VpTraceManager.Instance;
		Assert.Equal(0, trace.GetPlayerIndex());
		// Robot 0's program as icons: start, step, turn, connectors, attack.
		List<string> icons = new List<string>();
		foreach (Transform t in Find("NGUI Root/VpDebugWindow/CommandPanel").transform)
			if (t.GetComponent<UI2DSprite>() != null) icons.Add(t.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal(new[] { "CONNECT_OUT_START", "MOVE_FWRD_1HEX", "TURN_RIGHT_1STEP", "CONNECT_IN_1", "CONNECT_OUT_1", "ATTACK_WPN1_USE", "CONNECT_IN_1" }, icons);
		Assert.Equal("エラーはありません", Label("NGUI Root/VpDebugWindow/MessagePanel/Message"));
		Engine.Frames(60);
		Transform select = Find("NGUI Root/VpDebugWindow/CommandPanel/Select").transform;
		Assert.Equal(Robot(0).GetRoutinePosX() * 28.5f, select.localPosition.x, 3);

		Tap("NGUI Root/VpDebugWindow/ButtonPanel/VsButtonStop");
		Assert.Equal(Seq.BreakPoint, Manager.GetGameSeq());
		Assert.NotNull(Find("NGUI Root/VpDebugWindow/ButtonPanel/VsButtonStart"));
		float time = Manager.GetGameTime();
		Engine.Frames(20);
		Assert.Equal(time, Manager.GetGameTime());

		Tap("NGUI Root/VpDebugWindow/ButtonPanel/VsButtonPl1");
		Assert.Equal(1, trace.GetPlayerIndex());
		Assert.Equal(Robot(1).GetRoutinePosY() * -22f, select.localPosition.y, 3);

		// One step, then paused again.
		Tap("NGUI Root/VpDebugWindow/ButtonPanel/VsButtonNext");
		Engine.Frames(20);
		Assert.Equal(Seq.BreakPoint, Manager.GetGameSeq());
		Assert.Equal(time + 1, Manager.GetGameTime());

		Tap("NGUI Root/VpDebugWindow/ButtonPanel/VsButtonStart");
		Assert.Equal(Seq.PlayingCut, Manager.GetGameSeq());
		Engine.Frames(20);
		Assert.True(Manager.GetGameTime() > time + 20);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResultModeRecordsToTheResultPathDeletesBothRobotsAndQuits()
	{
		string folder = Path.Combine(SaveFolder, "results") + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(folder);
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Save.StartResultModeInfo(folder);

		Fight(4);

		string[] files = Directory.GetFiles(folder, "*_RCRResult_PUNCHER_TURNER_Map3.csv");
		Assert.Single(files);
		Assert.Contains("damage,1,0", File.ReadAllText(files[0]));
		Assert.False(File.Exists(RecordFile));
		Assert.False(Save.IsRobotEnable(0));
		Assert.False(Save.IsRobotEnable(1));
		Assert.False(Save.IsResultMode());
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsOverTheBattleHoldTheReplayAndCanSwitchOnTheBoughtTraceWindow()
	{
		Save.SetNoconVpChecker(true);
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
		Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
		Fight(1);
		RunTo(Seq.PlayingCut);
		Assert.Null(Find("NGUI Root/VpDebugWindow"));

		Tap("OptionManager(Clone)/ButtonOptDown");
		Engine.Frames(30);
		Assert.Equal(Seq.Option, Manager.GetGameSeq());
		float time = Manager.GetGameTime();
		Tap("OptionManager(Clone)/Window/WindowMenu/ButtonVp/ButtonVpOff");
		Assert.NotNull(Find("NGUI Root/VpDebugWindow"));
		Assert.Equal(1, Save.GetVpDebugWindow());
		Engine.Frames(30);
		Assert.Equal(time, Manager.GetGameTime());

		Tap("OptionManager(Clone)/ButtonOptUp");
		Engine.Frames(30);
		Assert.Equal(Seq.PlayingCut, Manager.GetGameSeq());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Manager.GetGameTime() > time);
		Assert.Empty(Engine.Errors);
	}

	// ---- how a fight ends (IsGameEnd) ----

	[Fact]
	public void AtTimeUpTheRobotWithMoreHitPointsWins()
	{
		Save.SetNoconBattlespeedx8(true);
		// One punch, then both stand still to the end.
		Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, new[] { Step, TurnRight, Use1 }, None);
		Build(1, "STILL", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, None);
		Fight(2);
		Assert.Equal(new List<float> { 60f }, Hits(1));

		RunTo(Seq.PlayingCut);
		Tap("NGUI Root/ButtonSpeed1");
		Tap("NGUI Root/ButtonSpeed2");
		Tap("NGUI Root/ButtonSpeed4");
		Assert.Equal(8f, Time.timeScale);
		RunTo(Seq.GameEnd, 2000);
		Assert.Equal("0:00", Label("NGUI Root/Timer"));
		Engine.Frames(2);
		Assert.True(Find("NGUI Root/BattleMessage/EndWin1MessPanel/TimeUp").activeSelf);
		Assert.Equal(1, Save.GetBattleWinCount(0));
		Assert.Equal(1, Save.GetBattleLoseCount(1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WhenBothRobotsRunOutOfEnergyWithEqualHitPointsItIsADraw()
	{
		// Lasers fired away from each other until the energy is gone.
		Cmd[] burn = { Laser1At90, Laser1At30, Laser1At10 };
		Build(0, "LEFT", 0, 3, Kind.L_ARM_LASER, Kind.L_ARM_KNUCKLE, None, burn);
		Build(1, "RIGHT", 0, 3, Kind.L_ARM_LASER, Kind.L_ARM_KNUCKLE, None, burn);
		Fight(1);
		Assert.Empty(Hits(0));
		Assert.Empty(Hits(1));

		RunTo(Seq.GameEnd, 4000);
		Assert.Equal(RobotCharacter.RobotAction.RobotActionEnergyOut, Robot(0).GetAction());
		Assert.Equal(RobotCharacter.RobotAction.RobotActionEnergyOut, Robot(1).GetAction());
		Assert.True(Manager.GetGameTime() < Manager.GetRobotData().GetGameTime());
		Engine.Frames(125);
		Assert.NotNull(Find("NGUI Root/BattleMessage/EndDrawMessPanel"));
		Assert.Equal(1, Save.GetBattleDrawCount(0));
		Assert.Equal(1, Save.GetBattleDrawCount(1));
		Assert.Empty(Engine.Errors);
	}

	// ---- weapons ----

	[Fact]
	public void MeleeWeaponsHitTheNextCellAndTheFlameSetsItOnFire()
	{
		Build(0, "BOXER", 0, 0, Kind.R_ARM_POWER, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1, Use2 });
		Build(1, "BURNER", 0, 2, Kind.R_ARM_CHAIN, Kind.R_OPT_FLAME, None, new[] { Use1, Use2 });
		Fight(1);

		// Power ball 100, knuckle 60; the chain (50) hits again within one swing; the flame hits
		// for 20 and adds 0.8 fire points, which burn that much every 30 frames.
		List<float> onA = Hits(0), onB = Hits(1);
		Assert.Equal(onB.Count, Count(onB, 100f) + Count(onB, 60f));
		Assert.True(Count(onB, 100f) > 0 && Count(onB, 60f) > 0);
		Assert.True(Count(onA, 50f) > Count(onA, 20f) + 1);
		Assert.True(Count(onA, 0.8f) > 0);
		Assert.Equal(new List<float> { 0.8f, 1.6f, 2.4f }, Recorded("firePoint", 0).GetRange(0, 3));

		// The burning robot shows the first fire level.
		for (int i = 0; i < 2000 && Data(0).FirePoint == 0f; i++)
			Engine.Frame();
		Assert.True(Robot(0).transform.Find("Fire1").gameObject.activeSelf);
		Assert.False(Robot(0).transform.Find("Fire2").gameObject.activeSelf);

		RunTo(Seq.GameEnd);
		Assert.Equal(0f, Data(0).HitPoint);
		Engine.Frames(125);
		Assert.Equal("BURNER", Label("NGUI Root/BattleMessage/EndWin2MessPanel/Name"));
		Assert.Equal(1, Save.GetBattleLoseCount(0));
		Assert.Equal(1, Save.GetBattleWinCount(1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheRadarLetsTheDirectionSensorSeeEightCellsInsteadOfFive()
	{
		// A watches its front (FR) and fires the cannon at what it sees; B walks to the sixth
		// cell on that line, (12,4), and stays there.
		Build(0, "WATCHER", 0, 0, Kind.R_OPT_RADER, Kind.L_ARM_CANON, None, None);
		SensorLoop(0, EnemyInFront, Use2, Use1);
		Build(1, "WALKER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, new[] { TurnRight, TurnRight,
			new Cmd(Type.CommandTypeCmdMove, Sub1.CommandSub1MoveFwrd, Sub2.CommandSub2Move4hex), TurnLeft, Step }, None);
		Fight(1);

		Assert.NotEmpty(Hits(1));
		Assert.Equal(90f, Hits(1)[0]);
		RunTo(Seq.PlayingCut);
		Assert.True(Seen("VsShot", 2000));
		Assert.Equal(12, Data(1).posX);
		Assert.Equal(4, Data(1).posY);
		Assert.Equal(6, Manager.MathHexLen(Data(0).posX, Data(0).posY, Data(1).posX, Data(1).posY));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheShieldBlocksByTheAngleOfTheHitAndBreaksIntoAThrownShot()
	{
		Build(0, "SHIELD", 0, 0, Kind.R_ARM_SHIELD, Kind.L_ARM_KNUCKLE, ToB, None);
		Build(1, "GUNNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_CANON, None, new[] { Use2, Use1 });
		Fight(1);

		// Hits from the front pass a quarter (cannon 90 -> 22.5, knuckle 60 -> 15) until the
		// shield is spent; then the robot throws it off (the break shot hits B for 80) and takes
		// full hits.
		List<float> onA = Hits(0);
		int broken = onA.IndexOf(90f);
		Assert.True(broken > 0);
		Assert.All(onA.GetRange(1, broken - 1), h => Assert.True(h == 22.5f || h == 15f, h.ToString()));
		Assert.Contains((float)RobotCharacter.RobotAction.RobotActionShieldBreak, Recorded("action", 0));
		Assert.Equal(new List<float> { 80f }, Hits(1));

		Assert.True(Seen("VsShieldBreak", 2000));
		Assert.Equal((int)Kind.R_ARM_KNUCKLE, Data(0).Weapon1Type);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShotsFlyToTheTargetAndThrownWeaponsLeaveAKnuckle()
	{
		Build(0, "THROWER", 0, 0, Kind.R_ARM_SHIELD, Kind.L_ARM_RIFLE, ToB, new[] { Use2, Remove1, Remove2, Use1 });
		Build(1, "BEAMER", 0, 2, Kind.L_ARM_LASER, Kind.L_OPT_MACHINE, None, new[] { Laser1At90, Laser1At30, Use2 });
		Fight(1);

		// Rifle 50, thrown shield and thrown rifle 80 each, then knuckles 60; laser 15 per
		// power step (90% -> 135, 30% -> 45), machine gun 15 a bullet, three a burst.
		List<float> onA = Hits(0), onB = Hits(1);
		Assert.True(Count(onB, 50f) > 0 && Count(onB, 80f) == 2 && Count(onB, 60f) > 0);
		Assert.True(Count(onA, 135f) > 0 && Count(onA, 45f) > 0 && Count(onA, 15f) >= 3);
		// Energy: the 90% laser costs 90 of it, the 30% one 30.
		List<float> energyB = Recorded("energy", 1);
		List<float> spent = new List<float>();
		for (int i = 1; i < energyB.Count; i++)
			if (energyB[i - 1] - energyB[i] > 5f) spent.Add((float)System.Math.Round(energyB[i - 1] - energyB[i]));
		Assert.Contains(90f, spent);
		Assert.Contains(30f, spent);

		Assert.True(Seen("VsRifleShot", 2000));
		Assert.True(Seen("VsMachineShot", 2000));
		Assert.True(Seen("VsShieldThrow", 2000));
		Assert.True(Seen("VsRifleThrow", 2000));
		Assert.Equal((int)Kind.R_ARM_KNUCKLE, Data(0).Weapon1Type);
		Assert.Equal((int)Kind.L_ARM_KNUCKLE, Data(0).Weapon2Type);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MinesCatchGroundRobotsMissilesAndSparksFly()
	{
		// A lays a mine where it stands and backs off; B walks onto it, then both shoot.
		Build(0, "MINER", 0, 0, Kind.R_OPT_MINE, Kind.L_OPT_MISSILE, new[] { Use1, StepBack }, new[] { Use2 });
		Build(1, "SPARKER", 0, 2, Kind.R_OPT_RADER, Kind.L_OPT_SPARK, new[] { TurnRight, TurnLeft, Step, TurnLeft, Step }, new[] { Use2 });
		Fight(1);

		List<float> onA = Hits(0), onB = Hits(1);
		Assert.Equal(150f, onB[0]);
		Assert.Equal(onB.Count - 1, Count(onB, 100f));
		Assert.Equal(onA.Count, Count(onA, 12f) + Count(onA, 24f) + Count(onA, 36f) + Count(onA, 48f));

		Assert.True(Seen("VsMine", 300));
		Assert.True(Seen("VsMissileShot", 2000));
		// Fired facing up the screen (FR), it shows its front animation.
		Assert.Equal("E30b", Find("VsMissileShot(Clone)").GetComponent<Animator>().CurrentState);
		Assert.True(Seen("VsSparkShot", 2000));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheAtomicHitsByDistanceAndLeavesItsSlotEmptyTheTankAndTheSunRefillEnergy()
	{
		Build(0, "ATOMIC", 0, 0, Kind.R_OPT_SOLAR, Kind.L_OPT_ATOMIC, ToB, new[] { Use2, Use1 });
		Build(1, "TANK", 0, 2, Kind.L_ARM_LASER, Kind.L_OPT_ENERGY, None, new[] { Laser1At90, Laser1At90, Laser1At90, Use2 });
		Fight(1);

		// One cell apart: 40% of B's maximum hit point.
		Assert.Equal(new List<float> { 0.4f * 800f }, Hits(1));
		List<float> energyB = Recorded("energy", 1);
		int refills = 0;
		for (int i = 1; i < energyB.Count; i++)
			if (System.Math.Abs(energyB[i] - energyB[i - 1] - 150f) < 0.1f) refills++;
		Assert.Equal(2, refills);
		// The solar panel charges a little every frame once A has spent energy on the atomic.
		List<float> energyA = Recorded("energy", 0);
		int charges = 0;
		for (int i = 1; i < energyA.Count; i++)
			if (energyA[i] > energyA[i - 1]) charges++;
		Assert.True(charges > 100);

		Assert.True(Seen("VsAtomicShot", 2000));
		Assert.Equal((int)Kind.L_OPT_NONE, Data(0).Weapon2Type);
		Assert.Empty(Engine.Errors);
	}

	// Runs the body with a locale that writes and reads "0,5" for a half, as a device may.
	static void InCommaLocale(System.Action body)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { body(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void OffsetTableGivesEveryLegItsBobbingWhateverTheLocale()
	{
		InCommaLocale(() =>
		{
			OffsetData offset = new OffsetData();
			offset.Init();
			Assert.Equal(0.005f, offset.GetUpDownStopPosY(0, 1));
			for (int leg = 0; leg < 5; leg++)
				Assert.NotEqual(0f, offset.GetUpDownMovePosY(leg, 1));
		});
	}

	[Fact]
	public void RecordAndReplayKeepTheirFieldsUnderACommaLocale()
	{
		InCommaLocale(() =>
		{
			Build(0, "PUNCHER", 0, 0, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, ToB, new[] { Use1 });
			Build(1, "TURNER", 0, 2, Kind.R_ARM_KNUCKLE, Kind.L_ARM_KNUCKLE, None, new[] { TurnRight });
			Fight(1);

			string[] lines = File.ReadAllLines(RecordFile);
			Assert.All(System.Array.FindAll(lines, l => l.StartsWith("rbpos,")), l => Assert.Equal(6, l.Split(',').Length));
			string[] last = System.Array.FindLast(lines, l => l.StartsWith("rbpos,0,")).Split(',');
			RunTo(Seq.GameEnd);
			Assert.Equal(float.Parse(last[2], CultureInfo.InvariantCulture), Robot(0).transform.localPosition.x, 3);
			Assert.Empty(Engine.Errors);
		});
	}
}
