/*
 * Checks the Hangar scene. PrepareSave writes robots, tutorial flags, the language and one
 * expansion into PlayerPrefs before Open loads the scene; tests then tap tiles and buttons and
 * check the hangar sequence, the saved selection keys and the next scene loaded. Tile addresses a
 * slot by its overall number, splitting it into a page and a position. This Tap returns whether
 * the tap was accepted and runs one frame, so tests can assert that a tap was refused.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HangarTests : GameTest
{
	// A prepared save: finished robot 0, unfinished 2, friend 3; one bought hangar expansion;
	// the tutorial done unless asked otherwise.
	static void PrepareSave(int language = 1, bool tutorialDone = true)
	{
		TutorialData tutorial = new TutorialData();
		tutorial.Init();
		// Because tutorialDone is part of the loop condition, passing false writes no flags at
		// all.
		for (int i = 0; tutorialDone && i < tutorial.GetTutorialNum(); i++)
			PlayerPrefs.SetInt("TutorialFlag_" + i.ToString("D3"), 1);
		PlayerPrefs.SetInt("GameInit", 1);
		// Language defaults to 1; the page-building test passes 0 and checks the help line in that
		// language.
		PlayerPrefs.SetInt("SystemLanguague", language);
		// The bought expansion gives the hangar a second page, which the "2/2" and "1/2" counters
		// in these tests depend on.
		PlayerPrefs.SetInt("nocon_addhangar_0", 1);
		// Slot 0 is finished (1) with every part; slot 2 is in progress (2) with only a body; slot
		// 3 is imported (3), which shows the secret mark and is refused for visual programming but
		// accepted for battle.
		Robot(0, "ALPHA", 1, 0, 0, 1, 9, 2);
		Robot(2, "********", 2, -1, 2, -1, -1, -1);
		Robot(3, "GAMMA", 3, 1, 3, 2, 4, 1);
	}

	/// <summary>
	/// Unlike the Factory tests' helper, this one takes enable as its third argument and writes one
	/// colour to all four part colour keys.
	/// </summary>
	static void Robot(int i, string name, int enable, int leg, int body, int w1, int w2, int color)
	{
		PlayerPrefs.SetInt("RobotEnable" + i, enable);
		PlayerPrefs.SetString("RobotName" + i, name);
		PlayerPrefs.SetInt("RobotPartsLeg" + i, leg);
		PlayerPrefs.SetInt("RobotPartsBody" + i, body);
		PlayerPrefs.SetInt("RobotPartsWeapon1" + i, w1);
		PlayerPrefs.SetInt("RobotPartsWeapon2" + i, w2);
		foreach (string part in new[] { "Leg", "Body", "Weapon1", "Weapon2" })
			PlayerPrefs.SetInt("RobotColor" + part + i, color);
	}

	static void Open()
	{
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(2);
	}

	/// <summary>
	/// Read on every use, so it follows HangarManager.Instance after each scene load.
	/// </summary>
	static HangarManager.HangarSequence Seq { get { return HangarManager.Instance.GetHangarSeq(); } }

	static GameObject Tile(int i)
	{
		// Eight slots per page: the grid's children are pages and each page's children are tiles,
		// so Tile(9) is page 1, tile 1, and Tile(4) is page 0, tile 4.
		return GameObject.Find("NGUI Root/RobotGrid").transform.GetChild(i / 8).GetChild(i % 8).gameObject;
	}

	static bool Tap(GameObject go)
	{
		// The result is taken before the frame runs, so a refused tap returns false and one frame
		// still passes.
		bool done = UICamera.Tap(go);
		Engine.Frame();
		return done;
	}

	static bool Tap(string path) { return Tap(GameObject.Find(path)); }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void BuildsPagesTilesMarksAndHelpLine()
	{
		PrepareSave(0);
		// BoxTweenIndex 1 opens the hangar on the second page, so page 1 sits at x 0 and the
		// counter reads "2/2".
		PlayerPrefs.SetInt("BoxTweenIndex", 1);
		Open();

		Transform grid = GameObject.Find("NGUI Root/RobotGrid").transform;
		Assert.Equal(2, grid.childCount);
		Assert.Equal(0f, grid.GetChild(1).localPosition.x);
		Assert.Equal("2/2", Text("NGUI Root/BoxNum"));
		Assert.Equal("ALPHA", Tile(0).transform.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("LE01_M00_00_D01_C03", Tile(0).transform.Find("Leg").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("AL06_M00_00_D01_C03", Tile(0).transform.Find("Weapon2").GetComponent<UI2DSprite>().sprite2D.name);
		// Slot 2 shows the unfinished message, slot 9 on page two shows the empty one, and
		// imported slot 3 shows its secret mark.
		Assert.Equal("IF_HA_W01_RF_UNF", Tile(2).transform.Find("Message").GetComponent<UISprite>().spriteName);
		Assert.Equal("IF_HA_W01_RF_EMP", Tile(9).transform.Find("Message").GetComponent<UISprite>().spriteName);
		Assert.True(Tile(3).transform.Find("Secret").gameObject.activeSelf);
		Assert.Equal("ロボットを作って、プログラムして、戦わせよう", Text("NGUI Root/Infomation"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IntegrityPassRepairsTheRobotItRead()
	{
		PrepareSave();
		// The command keys are written for slot 1 while VpSelectRobotIndex names 0. After the
		// load, slot 1's Sub2 value no longer holds the turn-step value, and no command key was
		// created for slot 0.
		Robot(1, "BETA", 1, 0, 0, 0, 8, 0);
		PlayerPrefs.SetInt("RobotCmdType1_0_0", (int)CommandInfo.CommandType.CommandTypeCmdAttack);
		PlayerPrefs.SetInt("RobotCmdSub11_0_0", (int)CommandInfo.CommandSub1.CommandSub1AttackWpn1);
		PlayerPrefs.SetInt("RobotCmdSub21_0_0", (int)CommandInfo.CommandSub2.CommandSub2Turn1step);
		PlayerPrefs.SetInt("VpSelectRobotIndex", 0);
		Open();

		Assert.NotEqual((int)CommandInfo.CommandSub2.CommandSub2Turn1step, PlayerPrefs.GetInt("RobotCmdSub21_0_0"));
		Assert.False(PlayerPrefs.HasKey("RobotCmdType0_0_0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FactoryYesSavesTheSlotAndOpensTheFactory()
	{
		PrepareSave();
		Open();
		// Factory mode followed by a tile leads to FactoryDecide, and Yes writes that tile's slot
		// to RobotEdit, the key the Factory tests set before opening the Factory.
		Tap("NGUI Root/ButtonFactory");
		Tap(Tile(4));
		Assert.Equal(HangarManager.HangarSequence.FactoryDecide, Seq);
		Tap("NGUI Root/ButtonYes");

		Assert.Equal(4, PlayerPrefs.GetInt("RobotEdit"));
		Assert.Equal("RcFactoryNgui", Engine.LoadedScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FactoryNoGoesBackWithoutChoosing()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonFactory");
		Tap(Tile(4));
		Tap("NGUI Root/ButtonNo");

		// No returns to None without writing RobotEdit, so the key is absent rather than holding a
		// slot.
		Assert.Equal(HangarManager.HangarSequence.None, Seq);
		Assert.False(PlayerPrefs.HasKey("RobotEdit"));
	}

	[Fact]
	public void VisualProgramTakesOnlyAFinishedRobot()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonVisualProgram");
		// Unfinished slot 2, imported slot 3 and empty slot 5 each refuse the tap, leaving the
		// hangar in VpSelect; finished slot 0 is then accepted.
		Assert.False(Tap(Tile(2)));
		Assert.False(Tap(Tile(3)));
		Assert.False(Tap(Tile(5)));
		Assert.Equal(HangarManager.HangarSequence.VpSelect, Seq);
		Tap(Tile(0));
		Tap("NGUI Root/ButtonYes");

		Assert.Equal(0, PlayerPrefs.GetInt("VpSelectRobotIndex"));
		Assert.Equal("RcVisualProgramNgui", Engine.LoadedScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleSavesStageAndBothRobots()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonBattle");
		// Hangar battle takes two robots, finished slot 0 and imported slot 3, and then a stage.
		// The slots are compared as a set because which key receives which slot is not asserted.
		Tap("NGUI Root/BattleTypeMenu/ButtonHangarBattle");
		Tap(Tile(0));
		Tap(Tile(3));
		Tap("NGUI Root/BattleStageMenu/Stage2");
		Assert.Equal(HangarManager.HangarSequence.BattleDecide, Seq);
		Assert.Equal("GAMMA", Text("NGUI Root/BattleSelectMenu/Robot2Name"));
		Tap("NGUI Root/ButtonYes");

		Assert.Equal(2, PlayerPrefs.GetInt("SelectMapIndex"));
		Assert.Equal(new HashSet<int> { 0, 3 }, new HashSet<int> { PlayerPrefs.GetInt("VsSelectRobotIndex0"), PlayerPrefs.GetInt("VsSelectRobotIndex1") });
		Assert.Equal("RcVsBattleNgui", Engine.LoadedScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickingTheFirstBattleRobotAgainUnpicksIt()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonBattle");
		Tap("NGUI Root/BattleTypeMenu/ButtonHangarBattle");
		// The unfinished slot is refused as a fighter, and tapping slot 0 a second time unpicks
		// it, so the hangar waits for the first robot again.
		Assert.False(Tap(Tile(2)));
		Tap(Tile(0));
		Tap(Tile(0));

		Assert.Equal(HangarManager.HangarSequence.BattleRobot1, Seq);
	}

	[Fact]
	public void ScrollMovesPagesAndInputWorksAfterIt()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonFactory");
		// ScrollNext saves BoxTweenIndex 1 and updates the counter immediately, but the slide
		// needs 30 frames before page 1 reaches x 0. After scrolling back and waiting, Tile(1) on
		// page 0 can be picked and the index reads 0.
		Tap("NGUI Root/ButtonScrollNext");
		Assert.Equal("2/2", Text("NGUI Root/BoxNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("BoxTweenIndex"));
		Engine.Frames(30);
		Assert.Equal(0f, GameObject.Find("NGUI Root/RobotGrid").transform.GetChild(1).localPosition.x);
		Tap("NGUI Root/ButtonScrollBack");
		Assert.Equal("1/2", Text("NGUI Root/BoxNum"));
		Engine.Frames(30);
		Tap(Tile(1));

		Assert.Equal(HangarManager.HangarSequence.FactoryDecide, Seq);
		Assert.Equal(0, PlayerPrefs.GetInt("BoxTweenIndex"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PressDuringTheScrollIsDropped()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonFactory");
		Tap("NGUI Root/ButtonScrollNext");
		// Tile(8), the first tile of page two, is tapped while the slide is still running. The
		// hangar is still in FactorySelect after the slide ends, so the press was not acted on.
		Tap(Tile(8));
		Engine.Frames(30);

		Assert.Equal(HangarManager.HangarSequence.FactorySelect, Seq);
	}

	[Fact]
	public void ShopButtonOpensTheShop()
	{
		PrepareSave();
		Open();
		Tap("NGUI Root/ButtonShop");

		Assert.Equal("RcShopNgui", Engine.LoadedScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SaveDeleteRebuildsTheHangarEmpty()
	{
		PrepareSave();
		Open();
		// After the delete, the grid has one page even though PrepareSave bought an expansion, and
		// the robot keys are removed rather than zeroed.
		Tap("NGUI Root/ButtonSaveDelete");
		Engine.Frames(2);

		Assert.Equal(1, GameObject.Find("NGUI Root/RobotGrid").transform.childCount);
		Assert.Equal("IF_HA_W01_RF_EMP", Tile(0).transform.Find("Message").GetComponent<UISprite>().spriteName);
		Assert.Equal("1/1", Text("NGUI Root/BoxNum"));
		Assert.False(PlayerPrefs.HasKey("RobotEnable0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialEndFlagsEveryStep()
	{
		// The tutorial is left undone so the end button has flags to set, and each step's flag is
		// then read back through SaveManager.
		PrepareSave(1, false);
		Open();
		Tap("NGUI Root/ButtonTutorialEnd");

		TutorialData data = new TutorialData();
		data.Init();
		for (int i = 0; i < data.GetTutorialNum(); i++)
			Assert.True(SaveManager.Instance.GetTutorialFlag(i));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsOverlayHoldsTheHangarUntilClosed()
	{
		PrepareSave();
		Open();
		// Here the overlay needs 60 frames to slide. While it is down, the Factory button refuses
		// taps; after it closes, the same tap is accepted.
		Tap("NGUI Root/OptionManager(Clone)/ButtonOptDown");
		Engine.Frames(60);
		Assert.Equal(HangarManager.HangarSequence.Option, Seq);
		Assert.False(Tap("NGUI Root/ButtonFactory"));

		Tap("NGUI Root/OptionManager(Clone)/ButtonOptUp");
		Engine.Frames(60);
		Assert.Equal(HangarManager.HangarSequence.None, Seq);
		Assert.True(Tap("NGUI Root/ButtonFactory"));
		Assert.Empty(Engine.Errors);
	}
}
