/*
 * Drives the visual program editor scene with simulated touches and taps, checking its sequence
 * state, the cells on its board and what reaches the save. Each test first calls Prepare to fill a
 * SaveManager with robot 1, a four-cell program in column 0 and the chosen robot index, then Open
 * to load the editor, which shows that robot. Tiles are found by grid position among the board's
 * children. Helpers pair fake touches with OnMouseDown and OnMouseOver messages, so press, long
 * press, drag and release reach the tiles as they do in play. Most tests end by asserting that the
 * engine logged no errors.
 */
using UnityEngine;
using Xunit;
using Type = CommandInfo.CommandType;
using Sub1 = CommandInfo.CommandSub1;
using Sub2 = CommandInfo.CommandSub2;

public class EditorTests : GameTest
{
	/// <summary>
	/// The slot every helper and save check uses; changing it moves all tests to another robot.
	/// </summary>
	const int Robot = 1;

	// The Hangar's part: a finished robot 1 (weapons 10 and 4, leg 0) with a short program, chosen
	// for the editor, the tutorial done; its SaveManager stays across the scene load.
	static SaveManager Prepare(int leg = 0)
	{
		SaveManager save = Object.Instantiate(Resources.Load<GameObject>("Common/SaveManager")).GetComponent<SaveManager>();
		TutorialData tutorial = new TutorialData();
		tutorial.Init();
		// The loop bound comes from TutorialData, so every tutorial step is flagged done however
		// many there are.
		for (int i = 0; i < tutorial.GetTutorialNum(); i++)
			save.SetTutorialFlag(i, true);
		// The leg comes from the parameter, so DashIsOfferedOnlyForLeg0 can build the same robot
		// on leg 2.
		save.CreateNewRobot(Robot, true, "ROBO", true, leg, 0, true, 0, 0, true, 10, 0, true, 4, 0, true);
		// Later tests rely on this layout: start (0,0), line (0,1), move (0,2), attack (0,3). Rows
		// 4 and 5 of column 0 stay empty, so touching them opens the create menu.
		Put(save, 0, 0, Type.CommandTypeConnectorOutStart);
		Put(save, 0, 1, Type.CommandTypeLineUD);
		Put(save, 0, 2, Type.CommandTypeCmdMove, Sub1.CommandSub1MoveFwrd, Sub2.CommandSub2Move1hex);
		Put(save, 0, 3, Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2Attack10p);
		save.SetVpSelectRobotIndex(Robot);
		return save;
	}

	/// <summary>
	/// Sub options default to None, which is what connectors and plain lines need.
	/// </summary>
	static void Put(SaveManager save, int x, int y, Type type, Sub1 sub1 = Sub1.CommandSub1None, Sub2 sub2 = Sub2.CommandSub2None)
	{
		save.SetCmdInfo(Robot, x, y, (int)type, (int)sub1, (int)sub2);
	}

	static VisualProgramManager Open()
	{
		Engine.LoadScene("RcVisualProgramNgui");
		// Tests read tiles right after Open, so the board must be built within these three frames.
		Engine.Frames(3);
		return VisualProgramManager.Instance;
	}

	/// <summary>
	/// Read afresh on each use, so an assert sees the sequence after the latest frames.
	/// </summary>
	static VisualProgramManager.VpSequence Seq { get { return VisualProgramManager.Instance.GEtVpSeq(); } }

	/// <summary>
	/// Linear search over the board's children by grid position. Every child must carry a
	/// VpCommand. A position with no tile gives null, and Cell or At on it then throws.
	/// </summary>
	static VpCommand Tile(int x, int y)
	{
		foreach (Transform t in VisualProgramManager.Instance.vpCommandMain.transform)
		{
			VpCommand tile = t.GetComponent<VpCommand>();
			if (tile.GetPosX() == x && tile.GetPosY() == y) return tile;
		}
		return null;
	}

	static CommandInfo.CmdInfo Cell(int x, int y) { return Tile(x, y).mCmdInfo; }

	// A short touch on a tile: pressed, then clicked.
	static void Touch(int x, int y)
	{
		// The press goes to the tile as Unity's mouse event and the release as an NGUI tap. The
		// two frames let the opened menu exist before the next Find.
		Tile(x, y).SendMessage("OnMouseDown");
		Assert.True(UICamera.Tap(Tile(x, y).gameObject));
		Engine.Frames(2);
	}

	static void Tap(string path)
	{
		// The path is the assert message, so a failed tap names the object that was missing or did
		// not respond.
		Assert.True(UICamera.Tap(GameObject.Find(path)), path);
		Engine.Frames(2);
	}

	static string Sprite(string path) { return GameObject.Find(path).GetComponent<UISprite>().spriteName; }

	/// <summary>
	/// Touches are given in the tile's world x and y; z is dropped.
	/// </summary>
	static Vector2 At(int x, int y) { Vector3 p = Tile(x, y).transform.position; return new Vector2(p.x, p.y); }

	// A finger held on a tile (or moved to one): the touch, and Unity's OnMouseOver to the tile under it.
	static void Hold(int x, int y, Vector2 offset = default(Vector2))
	{
		// The offset lets a finger start on a tile and move off it. A 20-unit nudge turns
		// CommandMove into CommandMoving, and ±5000 drives the board into its pan limits.
		Input.SetTouches(At(x, y) + offset);
		Tile(x, y).SendMessage("OnMouseOver");
		Engine.Frame();
	}

	static void Press(int x, int y)
	{
		// Down first, then held, so a following wait with the finger still down counts as a long
		// press.
		Tile(x, y).SendMessage("OnMouseDown");
		Hold(x, y);
	}

	static void Release()
	{
		// No touches means the finger is lifted; the two frames let the editor commit a move or
		// pan.
		Input.SetTouches();
		Engine.Frames(2);
	}

	[Fact]
	public void OpensOnTheChosenRobotWithItsProgramNameAndPartOptions()
	{
		Prepare();
		Open();

		Assert.Equal("ROBO", GameObject.Find("NGUI Root/RobotName").GetComponent<UILabel>().text);
		Assert.Equal(Type.CommandTypeLineUD, Cell(0, 1).cmdType);
		Assert.Equal(Sub2.CommandSub2Move1hex, Cell(0, 2).cmdSub2);
		Assert.Equal("IF_VP_W03_CM_MOV", Tile(0, 2).mCmdType.GetComponent<UISprite>().spriteName);
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);

		// Weapon 10 offers nine graded attacks, weapon 4 only Use.
		Touch(0, 3);
		Assert.Equal(VisualProgramManager.VpSequence.CommandEdit, Seq);
		// Sub2_0 through Sub2_8 hold the nine grades, 10% to 90%.
		Assert.Equal("IF_VP_W03_CE_10P", Sprite("NGUI Root/EditMenuCommand/Sub2_0"));
		Assert.Equal("IF_VP_W03_CE_90P", Sprite("NGUI Root/EditMenuCommand/Sub2_8"));
		Tap("NGUI Root/EditMenuCommand/Sub1_1");
		Assert.Equal("IF_VP_W03_CE_USE", Sprite("NGUI Root/EditMenuCommand/Sub2_0"));
		// An empty sprite name marks an unused option slot.
		Assert.Equal("", Sprite("NGUI Root/EditMenuCommand/Sub2_1"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlacesALineOnAnEmptyCellFromTheLineTab()
	{
		Prepare();
		Open();

		// (0,4) is empty, so the touch opens CommandCreate and marks the cell selected until
		// something is placed.
		Touch(0, 4);
		Assert.Equal(VisualProgramManager.VpSequence.CommandCreate, Seq);
		Assert.True(Cell(0, 4).select);
		Tap("NGUI Root/CreateMenuCommand/TabLine");
		Assert.Null(GameObject.Find("NGUI Root/CreateMenuCommand"));
		Tap("NGUI Root/CreateMenuLine/LineLR");

		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeLineLR, Cell(0, 4).cmdType);
		Assert.False(Cell(0, 4).select);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EditsACommandsOptionsAndYesWritesThemBack()
	{
		Prepare();
		Open();

		Touch(0, 2);
		// The picks stay in the menu until Yes: the cell below still reads MoveFwrd. Going by the
		// final asserts, Sub1_2 is dash and Sub2_2 is three cells.
		Tap("NGUI Root/EditMenuCommand/Sub1_2");
		Tap("NGUI Root/EditMenuCommand/Sub2_2");
		Assert.NotNull(GameObject.Find("NGUI Root/EditMenuCommand/Sub2_2/Sub2Cursor"));
		Assert.Equal(Sub1.CommandSub1MoveFwrd, Cell(0, 2).cmdSub1);
		Tap("NGUI Root/EditMenuCommand/ButtonYes");

		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeCmdMove, Cell(0, 2).cmdType);
		Assert.Equal(Sub1.CommandSub1MoveDash, Cell(0, 2).cmdSub1);
		Assert.Equal(Sub2.CommandSub2Move3hex, Cell(0, 2).cmdSub2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LineOptionsAreTheYesAndNoMarksAndCancelKeepsTheCell()
	{
		Prepare();
		Open();

		Touch(0, 1);
		Assert.Equal("IF_VP_W03_LE_YES", Sprite("NGUI Root/EditMenuLine/Line_1"));
		Tap("NGUI Root/EditMenuLine/Line_2");
		// Cancel drops the No mark picked just before, so the line keeps sub option None.
		Tap("NGUI Root/EditMenuLine/ButtonCancel");
		Assert.Equal(Sub1.CommandSub1None, Cell(0, 1).cmdSub1);

		Touch(0, 1);
		Tap("NGUI Root/EditMenuLine/Line_2");
		Tap("NGUI Root/EditMenuLine/ButtonYes");
		Assert.Equal(Sub1.CommandSub1LineNo, Cell(0, 1).cmdSub1);
		Assert.Equal("IF_VP_W03_LE_NO", Tile(0, 1).mCmdLine.GetComponent<UISprite>().spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DashIsOfferedOnlyForLeg0()
	{
		Prepare(leg: 2);
		Open();

		Touch(0, 2);
		Assert.Equal("IF_VP_W03_CE_BACK", Sprite("NGUI Root/EditMenuCommand/Sub1_1"));
		// On leg 2 the dash slot is blank, and the Yes below leaves the cell moving forward.
		Assert.Equal("", Sprite("NGUI Root/EditMenuCommand/Sub1_2"));
		// An empty slot cannot be chosen.
		Tap("NGUI Root/EditMenuCommand/Sub1_2");
		Tap("NGUI Root/EditMenuCommand/ButtonYes");
		Assert.Equal(Sub1.CommandSub1MoveFwrd, Cell(0, 2).cmdSub1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeletesOneCellAndTheWholeBoardOnlyAfterYes()
	{
		Prepare();
		Open();

		Touch(0, 2);
		// The edit menu's Clear deletes at once and touches only this cell. The system Clear below
		// waits in DellAllInfomaion for Yes.
		Tap("NGUI Root/EditMenuCommand/ButtonClear");
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Assert.Equal(Type.CommandTypeLineUD, Cell(0, 1).cmdType);

		Tap("NGUI Root/SystemMenu/ButtonClear");
		Assert.Equal(VisualProgramManager.VpSequence.DellAllInfomaion, Seq);
		Assert.Equal("すべてのコマンドを削除しますか？", GameObject.Find("NGUI Root/Infomation/Label").GetComponent<UILabel>().text);
		Tap("NGUI Root/Infomation/ButtonNo");
		Assert.Equal(Type.CommandTypeLineUD, Cell(0, 1).cmdType);

		Tap("NGUI Root/SystemMenu/ButtonClear");
		Tap("NGUI Root/Infomation/ButtonYes");
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		// Rows 0 to 3 are the whole prepared program.
		for (int y = 0; y < 4; y++) Assert.Equal(Type.CommandTypeNone, Cell(0, y).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClearDeletesALongPressedSelection()
	{
		Prepare();
		Open();

		// Holding 45 frames selects (0,1) in move mode. The following touch adds (0,2), and Clear
		// removes both selected cells, leaving (0,3).
		Press(0, 1);
		Engine.Frames(45);
		Release();
		Touch(0, 2);
		Tap("NGUI Root/SystemMenu/ButtonClear");

		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeNone, Cell(0, 1).cmdType);
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Assert.Equal(Type.CommandTypeCmdAttack, Cell(0, 3).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LongPressSelectsDragMovesAndReleaseCommits()
	{
		Prepare();
		Open();

		Press(0, 1);
		Engine.Frames(45);
		Assert.Equal(VisualProgramManager.VpSequence.CommandMove, Seq);
		Release();
		Touch(0, 2);
		Assert.True(Cell(0, 1).select && Cell(0, 2).select);

		Press(0, 2);
		// Moving the held finger 20 units off the tile starts the drag.
		Hold(0, 2, new Vector2(20, 0));
		Assert.Equal(VisualProgramManager.VpSequence.CommandMoving, Seq);
		// The finger moves from (0,2) to (2,3), one column and row past the middle step. That
		// shifts the selection by (+2,+1): (0,1) lands on (2,2) and (0,2) on (2,3).
		Hold(1, 2);
		Hold(2, 3);
		// During the drag the source cells already read empty; the release only commits the new
		// place.
		Assert.Equal(Type.CommandTypeNone, Cell(0, 1).cmdType);
		Release();

		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeLineUD, Cell(2, 2).cmdType);
		Assert.Equal(Type.CommandTypeCmdMove, Cell(2, 3).cmdType);
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Assert.Equal(Type.CommandTypeCmdAttack, Cell(0, 3).cmdType);
		Assert.False(Cell(2, 2).select);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LongPressOnAnEmptyCellDoesNotSelectAndTappingTheLastSelectedCellEndsMoveMode()
	{
		Prepare();
		Open();

		// (3,3) is empty, so a long press there leaves the sequence at None.
		Press(3, 3);
		Engine.Frames(45);
		Release();
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);

		Press(0, 1);
		Engine.Frames(45);
		Release();
		// Touching the only selected cell ends move mode with the cell unchanged and deselected.
		Touch(0, 1);
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeLineUD, Cell(0, 1).cmdType);
		Assert.False(Cell(0, 1).select);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UndoAndRedoStepThroughTheEdits()
	{
		Prepare();
		Open();

		Touch(0, 2);
		Tap("NGUI Root/EditMenuCommand/ButtonClear");
		Touch(0, 3);
		Tap("NGUI Root/EditMenuCommand/ButtonClear");

		// The first undo restores the later clear, at (0,3), while (0,2) is still empty.
		Tap("NGUI Root/SystemMenu/ButtonUndo");
		Assert.Equal(Type.CommandTypeCmdAttack, Cell(0, 3).cmdType);
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Tap("NGUI Root/SystemMenu/ButtonUndo");
		Tap("NGUI Root/SystemMenu/ButtonUndo");
		Assert.Equal(Type.CommandTypeCmdMove, Cell(0, 2).cmdType);
		// Redo brings back the clear of (0,2) but leaves (0,3) restored.
		Tap("NGUI Root/SystemMenu/ButtonRedo");
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Assert.Equal(Type.CommandTypeCmdAttack, Cell(0, 3).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SystemButtonsAreOffWhileAMenuIsOpen()
	{
		Prepare();
		Open();

		Touch(0, 5);
		// While the create menu is open, the system buttons reject taps, so Tap here returns false
		// instead of failing an assert.
		Assert.False(UICamera.Tap(GameObject.Find("NGUI Root/SystemMenu/ButtonUndo")));
		Assert.False(UICamera.Tap(GameObject.Find("NGUI Root/SystemMenu/ButtonExit")));
		Tap("NGUI Root/CreateMenuCommand/ButtonCancel");
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
		Assert.Equal(Type.CommandTypeNone, Cell(0, 5).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PinchZoomsAndDragPansTheBoardClampedAtItsEdges()
	{
		Prepare();
		Transform board = Open().vpCommandMain.transform;

		Input.SetTouches(new Vector2(-100, 0), new Vector2(100, 0));
		Engine.Frames(8);
		Input.SetTouches(new Vector2(-150, 0), new Vector2(150, 0));
		Engine.Frame();
		Assert.Equal(2f, board.localScale.x);
		Input.SetTouches(new Vector2(-125, 0), new Vector2(125, 0));
		Engine.Frame();
		Assert.Equal(1.5f, board.localScale.x, 3);
		Release();

		// Both drags overshoot far past the edges, so the board stops at its clamp on each axis
		// whichever way it is pushed.
		Press(4, 4);
		Hold(4, 4, new Vector2(5000, 5000));
		Release();
		Assert.Equal(225f, board.localPosition.x, 3);
		Assert.Equal(0.5f * 1230 + 1000, board.localPosition.y, 3);
		Press(4, 4);
		Hold(4, 4, new Vector2(-5000, -5000));
		Release();
		Assert.Equal(-225f, board.localPosition.x, 3);
		Assert.Equal(0.5f * -280, board.localPosition.y, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExitWithYesSavesTheProgramAndTheNextVisitShowsIt()
	{
		SaveManager save = Prepare();
		Open();

		Touch(0, 5);
		// Going by the save checks below, the turn tab places a one-step right turn on the empty
		// cell (0,5).
		Tap("NGUI Root/CreateMenuCommand/CmdTurn");
		Tap("NGUI Root/SystemMenu/ButtonExit");
		Assert.Equal("プログラムを保存して終了しますか？", GameObject.Find("NGUI Root/Infomation/Label").GetComponent<UILabel>().text);
		Tap("NGUI Root/Infomation/ButtonYes");

		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.Equal((int)Type.CommandTypeCmdTurn, save.GetCmdType(Robot, 0, 5));
		Assert.Equal((int)Sub1.CommandSub1TurnRight, save.GetCmdSub1(Robot, 0, 5));
		Assert.Equal((int)Sub2.CommandSub2Turn1step, save.GetCmdSub2(Robot, 0, 5));
		Assert.False(save.IsCmdInfoLast());

		// The second visit rebuilds the board from the save, showing the new turn beside the old
		// move.
		Open();
		Assert.Equal(Type.CommandTypeCmdTurn, Cell(0, 5).cmdType);
		Assert.Equal(Type.CommandTypeCmdMove, Cell(0, 2).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExitWithNoLeavesTheSaveAndOneUndoBringsTheUnsavedWorkBack()
	{
		SaveManager save = Prepare();
		Open();

		Touch(0, 2);
		Tap("NGUI Root/EditMenuCommand/ButtonClear");
		Tap("NGUI Root/SystemMenu/ButtonExit");
		// No returns to the hangar without writing. On the next visit one undo reapplies the
		// clear, so the unsaved edit survives in the undo history.
		Tap("NGUI Root/Infomation/ButtonNo");

		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.Equal((int)Type.CommandTypeCmdMove, save.GetCmdType(Robot, 0, 2));
		Open();
		Assert.Equal(Type.CommandTypeCmdMove, Cell(0, 2).cmdType);
		Tap("NGUI Root/SystemMenu/ButtonUndo");
		Assert.Equal(Type.CommandTypeNone, Cell(0, 2).cmdType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShowsTheLastBattlesErrorOnceAndTraceStepsThroughItsCells()
	{
		SaveManager save = Prepare();
		save.SetTraceError(Robot, 2);
		save.SetTraceCountNum(Robot, 3);
		// Trace positions pack a cell as x + 100 y: 0 + 100·1 is (0,1), and 4 + 100·15 is (4,15).
		save.SetTracePos(Robot, 0, 0 + 100 * 1);
		save.SetTracePos(Robot, 1, 0 + 100 * 2);
		save.SetTracePos(Robot, 2, 4 + 100 * 15);
		Transform board = Open().vpCommandMain.transform;

		Assert.Equal(VisualProgramManager.VpSequence.ErrorMessage, Seq);
		Assert.Equal("コマンドの次へ進むラインがありません", GameObject.Find("NGUI Root/Infomation/Label").GetComponent<UILabel>().text);
		Assert.True(Cell(4, 15).select);
		Assert.Equal(888f, board.localPosition.y);
		// The error code is reset when it is shown, which is why the last Open comes up with no
		// message.
		Assert.Equal(0, save.GetTraceError(Robot));
		Tap("NGUI Root/Infomation/ButtonYes");
		Assert.False(Cell(4, 15).select);

		// Each Trace tap moves the selection along the saved positions in order; by the fourth tap
		// it rests on (4,15).
		Tap("NGUI Root/SystemMenu/ButtonTrace");
		Assert.True(Cell(0, 1).select);
		Tap("NGUI Root/SystemMenu/ButtonTrace");
		Assert.True(Cell(0, 2).select && !Cell(0, 1).select);
		Tap("NGUI Root/SystemMenu/ButtonTrace");
		Tap("NGUI Root/SystemMenu/ButtonTrace");
		Assert.True(Cell(4, 15).select);
		Assert.Empty(Engine.Errors);

		// Seen once: the next visit opens without the message.
		Open();
		Assert.Equal(VisualProgramManager.VpSequence.None, Seq);
	}

	[Fact]
	public void DialogsSpeakTheSavedLanguage()
	{
		SaveManager save = Prepare();
		save.SetLanguageEnglish();
		// One trace count is enough for the saved error to show when the editor opens.
		save.SetTraceError(Robot, 7);
		save.SetTraceCountNum(Robot, 1);
		Open();

		Assert.Equal("A connector leads nowhere.", GameObject.Find("NGUI Root/Infomation/Label").GetComponent<UILabel>().text);
		Tap("NGUI Root/Infomation/ButtonYes");
		Tap("NGUI Root/SystemMenu/ButtonClear");
		Assert.Equal("Delete all commands?", GameObject.Find("NGUI Root/Infomation/Label").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}
}
