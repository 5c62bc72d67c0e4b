/*
 * Drives the tutorial chapters through real scenes and checks play index, per-step save flags,
 * window text and analytics. The helpers build a save straight in PlayerPrefs: Prepare writes one
 * TutorialFlag key per row of a freshly initialised TutorialData, FirstRobot adds a finished
 * robot, and Row and Flag map a step number back to its key. Each test then loads a scene,
 * advances frames, taps through the window on show and asserts where the chain stops, ending with
 * no logged engine errors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Tutorial chapters, skip, end-all, the start-up reset, how-to pages and their analytics.</summary>
public class TutorialTests : GameTest
{
	public TutorialTests()
	{
		// Each test starts with an empty analytics log, so its Contains checks see only its own
		// events.
		GoogleAnalytics.Logged.Clear();
	}

	static TutorialData Data()
	{
		TutorialData data = new TutorialData();
		data.Init();
		return data;
	}

	// The save slot (row) of a step.
	static int Row(int index)
	{
		TutorialData data = Data();
		// Steps are matched by mIndex, not by position, so a step number maps to whatever row
		// holds it; an unknown step throws instead of reading some other row's flag.
		for (int i = 0; i < data.GetTutorialNum(); i++)
			if (data.GetTutorial(i).mIndex == index) return i;
		throw new ArgumentException("no step " + index);
	}

	/// <summary>
	/// Rows are padded to three digits, so row 5 reads TutorialFlag_005; a missing key reads as 0
	/// and so counts as not done.
	/// </summary>
	static bool Flag(int index) { return PlayerPrefs.GetInt("TutorialFlag_" + Row(index).ToString("D3")) == 1; }

	// A prepared save: the steps for which done() holds are flagged; the language chosen.
	static void Prepare(Func<int, bool> done, int language = 1)
	{
		TutorialData data = Data();
		// Every row gets an explicit 0 or 1, so no flag from earlier setup carries over.
		for (int i = 0; i < data.GetTutorialNum(); i++)
			PlayerPrefs.SetInt("TutorialFlag_" + i.ToString("D3"), done(data.GetTutorial(i).mIndex) ? 1 : 0);
		PlayerPrefs.SetInt("GameInit", 1);
		// The key keeps its stored spelling; the test passing 0 gets Japanese step text, and the
		// default 1 gives the English text asserted elsewhere.
		PlayerPrefs.SetInt("SystemLanguague", language);
	}

	// A finished robot 0 (as the factory chapter leaves it), listed once.
	static void FirstRobot()
	{
		PlayerPrefs.SetInt("RobotNum", 1);
		PlayerPrefs.SetInt("RobotIndex0", 0);
		PlayerPrefs.SetInt("RobotEnable0", 1);
		PlayerPrefs.SetString("RobotName0", "ROBO");
		foreach (string part in new[] { "Leg", "Body", "Weapon1" })
			PlayerPrefs.SetInt("RobotParts" + part + "0", 0);
		// With RobotNum 1, only this one robot is listed.
		PlayerPrefs.SetInt("RobotPartsWeapon20", 8);
	}

	// The program editor opened on robot 0 from a prepared save, then the given frames.
	static void OpenEditor(Func<int, bool> done, int frames)
	{
		Prepare(done);
		FirstRobot();
		PlayerPrefs.SetInt("VpSelectRobotIndex", 0);
		Engine.LoadScene("RcVisualProgramNgui");
		Engine.Frames(frames);
	}

	static TutorialManager Manager { get { return TutorialManager.Instance; } }

	// The step window on show (the manager's third child), or null.
	static TutorialBase Window()
	{
		Transform t = Manager.transform;
		// Fewer than three children means no window is open, which lets tests loop until a window
		// is gone and assert null after the last step.
		return t.childCount > 2 ? t.GetChild(2).GetComponent<TutorialBase>() : null;
	}

	static string WindowText() { return Window().transform.Find("Item/Text").GetComponent<UILabel>().text; }

	static bool Tap(string path)
	{
		// The result is false when the tap is not taken; tests use that for buttons the current
		// step blocks. The 5 frames let the tap's effect show before asserting.
		bool done = UICamera.Tap(GameObject.Find(path));
		Engine.Frames(5);
		return done;
	}

	// A tap on the open window's exit, then time for it to close and the next step to open.
	static void Close()
	{
		Assert.True(UICamera.Tap(Window().transform.Find("ColExit").gameObject));
		Engine.Frames(30);
	}

	static GameObject Tile(int i)
	{
		// Tiles sit in rows of eight, so tile 9 is row 1, column 1, and tile 0 is row 0, column 0.
		return GameObject.Find("NGUI Root/RobotGrid").transform.GetChild(i / 8).GetChild(i % 8).gameObject;
	}

	[Fact]
	public void HangarFirstChapterLeadsAFreshSaveToTheFactory()
	{
		Engine.LoadScene("RcSplashNgui");
		Engine.Frames(240);

		// No save is prepared, so the chapter starts at step 100 once the splash hands over.
		Assert.Equal(100, Manager.GetPlayIndex());
		Assert.Equal("Welcome!\nBuild a robot, program it and send it to battle.", WindowText());
		Close();
		Assert.True(Flag(100));
		Assert.Equal(101, Manager.GetPlayIndex());
		Close();
		Assert.IsType<TutorialDir>(Window());
		// While the direction window is up, the battle button refuses the tap; only the factory
		// button advances, flagging 102 and moving to 103.
		Assert.False(Tap("NGUI Root/ButtonBattle"));
		Assert.True(Tap("NGUI Root/ButtonFactory"));
		Assert.True(Flag(102));
		Assert.Equal(103, Manager.GetPlayIndex());
		Close();
		Assert.Equal(104, Manager.GetPlayIndex());
		// Step 104 accepts tile 0 and refuses tile 1; step 105 then refuses No, and Yes loads the
		// factory and hands over to step 200.
		Assert.False(UICamera.Tap(Tile(1)));
		Assert.True(UICamera.Tap(Tile(0)));
		Engine.Frames(5);
		Assert.Equal(105, Manager.GetPlayIndex());
		Assert.False(Tap("NGUI Root/ButtonNo"));
		Tap("NGUI Root/ButtonYes");

		Assert.Equal("RcFactoryNgui", Engine.LoadedScene);
		Assert.True(Flag(105));
		Assert.Equal(200, Manager.GetPlayIndex());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleChapterAddsTheSparringRobotOnce()
	{
		// Not while the first chapter waits at the factory button.
		Prepare(i => i <= 102 || i >= 200);
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);
		Assert.NotEqual("RIVAL", PlayerPrefs.GetString("RobotName1"));

		// With every step below 130 done and a finished robot, the hangar opens on 130 and adds
		// robot 1 named RIVAL.
		Prepare(i => i < 130 || i >= 200);
		FirstRobot();
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);

		Assert.Equal(130, Manager.GetPlayIndex());
		Assert.Equal("RIVAL", PlayerPrefs.GetString("RobotName1"));
		Assert.Equal(1, PlayerPrefs.GetInt("RobotEnable1"));
		Close();
		Tap("NGUI Root/ButtonBattle");
		Close();
		Tap("NGUI Root/BattleTypeMenu/ButtonHangarBattle");
		Close();
		Assert.Equal(135, Manager.GetPlayIndex());
		// Step 135 accepts tile 0; step 136 then refuses it and accepts tile 1. The battle stage
		// follows with RobotNum 2, which shows the rival was added once.
		Assert.True(UICamera.Tap(Tile(0)));
		Engine.Frames(5);
		Assert.Equal(136, Manager.GetPlayIndex());
		Assert.False(UICamera.Tap(Tile(0)));
		Assert.True(UICamera.Tap(Tile(1)));
		Engine.Frames(5);

		Assert.Equal(HangarManager.HangarSequence.BattleStage, HangarManager.Instance.GetHangarSeq());
		Assert.Equal(2, PlayerPrefs.GetInt("RobotNum"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ProgramChapterOpensEveryWindowTypeAndEndsAtTheSave()
	{
		// Only steps 300 to 315 are left undone, so the editor opens on 300.
		OpenEditor(i => i < 300 || i > 315, 3);

		HashSet<string> seen = new HashSet<string>();
		for (int step = 300; step < 314; step++)
		{
			Assert.Equal(step, Manager.GetPlayIndex());
			TutorialBase window = Window();
			seen.Add(window.GetType().Name);
			// A window can hold several pages: each 200-frame wait lets a page finish, its text
			// must not show keyword names, and the exit is tapped until the window object is
			// destroyed.
			while (window)
			{
				Engine.Frames(200);
				Assert.DoesNotMatch("Page|Next|Win|Act", WindowText());
				UICamera.Tap(window.transform.Find("ColExit").gameObject);
				Engine.Frames(30);
			}
		}
		// Fourteen steps, 300 to 313, bring up 12 distinct window classes, so some classes serve
		// more than one step.
		Assert.Equal(12, seen.Count);
		Assert.IsType<TutorialDir>(Window());
		// At step 314 the undo button is refused and exit leads to 315, whose prompt refuses No.
		// Closing it logs the end event, flags 315 and leaves play index 0.
		Assert.False(Tap("NGUI Root/SystemMenu/ButtonUndo"));
		Tap("NGUI Root/SystemMenu/ButtonExit");
		Assert.Equal(315, Manager.GetPlayIndex());
		Assert.False(Tap("NGUI Root/Infomation/ButtonNo"));
		Assert.Contains("TutorialEndVisualProgram", GoogleAnalytics.Logged);
		Close();
		Assert.True(Flag(315));
		Assert.Equal(0, Manager.GetPlayIndex());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FirstVpWindowShowsItsPagesWithoutKeywords()
	{
		// Only step 301 is undone, so the editor opens straight on it.
		OpenEditor(i => i != 301, 30);

		Transform window = Window().transform;
		Assert.Equal("Here is how the screen works.", WindowText());
		// On the first page both panels are disabled; the next page enables Win1 while Win2 stays
		// disabled.
		Assert.True(window.Find("Win1/Disable").gameObject.activeSelf);
		Assert.True(window.Find("Win2/Disable").gameObject.activeSelf);
		Close();
		Assert.Equal("The left side is the board where the program is made.", WindowText());
		Assert.False(window.Find("Win1/Disable").gameObject.activeSelf);
		Assert.True(window.Find("Win2/Disable").gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BranchWindowCaptionsLeadToYesThenNo()
	{
		// Only step 308 is undone, so its branch window opens first.
		OpenEditor(i => i != 308, 30);

		Transform window = Window().transform;
		Assert.IsType<TutorialVp8>(Window());
		Assert.Equal("If the enemy exists, it proceeds to", window.Find("Win1/Title/Text").GetComponent<UILabel>().text);
		Assert.Equal("If the enemy does not exist, it proceeds to", window.Find("Win2/Title/Text").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AttackWindowHoldsTheTouchPromptForItsFirstWindow()
	{
		OpenEditor(i => i != 310, 3);
		Assert.IsType<TutorialVp9>(Window());
		Transform window = Window().transform;
		// Frames advance one at a time, up to 600, until Win1 shows, so the waits below count from
		// that moment.
		for (int i = 0; i < 600 && !window.Find("Win1").gameObject.activeSelf; i++)
			Engine.Frame();

		// Win1 holds the prompt 3.5 s; 2 s on, the wait collider is still up.
		Engine.Frames(120);
		Assert.True(window.Find("ColWait").gameObject.activeSelf);
		Assert.False(window.Find("Item/Touch").gameObject.activeSelf);
		// 240 frames in all: at the 60 frames per second that 120 frames for 2 s implies, 3.5 s is
		// 210 frames, so the prompt must now be up.
		Engine.Frames(120);
		Assert.True(window.Find("Item/Touch").gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StepsSpeakTheSavedLanguageAndFollowASwitch()
	{
		// Nothing is done and language 0 is saved, so both the step text and the skip prompt come
		// out in Japanese.
		Prepare(i => false, 0);
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);

		Assert.StartsWith("ロボット工場へようこそ！", WindowText());
		Assert.Equal("次のチュートリアルまでスキップしますか？", Manager.transform.Find("CheckSkip/Message/Label").GetComponent<UILabel>().text);
		Tap("ButtonOptDown");
		Engine.Frames(30);
		// The language switch changes the step already on show, without reopening it.
		Tap("ButtonLangJapanese");

		Assert.StartsWith("Welcome!", WindowText());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkipAsksThenEndsTheChapterWithAFirstRobot()
	{
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);

		// Skip first shows a confirmation; No closes it and leaves the chapter at step 100.
		Tap("ButtonSkip");
		Assert.NotNull(GameObject.Find("CheckSkip"));
		Tap("ButtonNo");
		Assert.Null(GameObject.Find("CheckSkip"));
		Assert.Equal(100, Manager.GetPlayIndex());
		Tap("ButtonSkip");
		// Yes flags the first chapter through 105 but not 110, creates an enabled robot 0 named
		// ROBOT and moves on to 110.
		Tap("ButtonYes");

		Assert.True(Flag(100) && Flag(103) && Flag(105));
		Assert.False(Flag(110));
		Assert.Equal(1, PlayerPrefs.GetInt("RobotEnable0"));
		Assert.Equal("ROBOT", PlayerPrefs.GetString("RobotName0"));
		Assert.Equal(110, Manager.GetPlayIndex());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FactoryChapterEndAndSkipAreLogged()
	{
		// Every step but 224 is done, so the factory opens on 224 and TutorialEndFactory is
		// already logged; skipping then logs TutorialSkipFactory, flags 224 and returns to the
		// hangar.
		Prepare(i => i < 224 || i > 224);
		FirstRobot();
		PlayerPrefs.SetInt("RobotEdit", 0);
		Engine.LoadScene("RcFactoryNgui");
		Engine.Frames(3);

		Assert.Equal(224, Manager.GetPlayIndex());
		Assert.Contains("TutorialEndFactory", GoogleAnalytics.Logged);
		Tap("ButtonSkip");
		Tap("ButtonYes");

		Assert.Contains("TutorialSkipFactory", GoogleAnalytics.Logged);
		Assert.True(Flag(224));
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EndingAllTutorialsLeavesNothingToPlay()
	{
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);
		Close();
		Close();
		// Two closes reach step 102, which waits for the factory button.
		Assert.Equal(102, Manager.GetPlayIndex());

		Tap("NGUI Root/ButtonTutorialEnd");
		Tap("NGUI Root/ButtonFactory");

		// After the end-all button, steps from each chapter, 150, 224 and 315, are flagged, no
		// window is open and nothing is left to play.
		Assert.True(Flag(150) && Flag(224) && Flag(315));
		Assert.Null(Window());
		Assert.Equal(0, Manager.GetPlayIndex());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartMakesEachChapterAllDoneOrAllUndone()
	{
		// A mixed save: the first chapter done through 105, the factory only from 200 to 210, the
		// battle chapter only at 140. At start the factory chapter is cleared, the battle chapter
		// is filled in and the robot count is kept.
		Prepare(i => i <= 105 || (i >= 200 && i <= 210) || i == 140);
		PlayerPrefs.SetInt("RobotNum", 1);
		Engine.LoadScene("RcSplashNgui");
		Engine.Frames(3);

		Assert.True(Flag(100) && Flag(105));
		Assert.False(Flag(200) || Flag(210));
		Assert.True(Flag(130) && Flag(136));
		Assert.Equal(1, PlayerPrefs.GetInt("RobotNum"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartWipesTheSaveWhenTheFirstChapterIsUnfinished()
	{
		// Steps from 102 on are undone, so the first chapter is unfinished and start clears its
		// flags and deletes RobotNum.
		Prepare(i => i <= 101);
		PlayerPrefs.SetInt("RobotNum", 1);
		Engine.LoadScene("RcSplashNgui");
		Engine.Frames(3);

		Assert.False(Flag(100));
		Assert.False(PlayerPrefs.HasKey("RobotNum"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HowtoListOpensPagesAndClosesBackToTheList()
	{
		PlayerPrefs.SetInt("SystemLanguague", 1);
		// The purchase listener is created and given a frame before the shop scene loads.
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Common/PurchaseEventListener"));
		Engine.Frame();
		Engine.LoadScene("RcShopNgui");
		Engine.Frames(3);
		Tap("ButtonOptDown");
		Engine.Frames(30);
		Tap("ButtonHowto");
		Transform grid = GameObject.Find("WindowHowto/Scroll View/UIGrid").transform;
		Assert.Equal(39, grid.childCount);

		// The full list has 39 items; the SubCommand filter leaves 10, with the first placed at
		// the grid origin.
		Tap("SubCommand");
		Assert.Equal(10, grid.childCount);
		Assert.Equal(0f, grid.GetChild(0).localPosition.x);
		Assert.Equal(0f, grid.GetChild(0).localPosition.y);
		Assert.Equal("Move", grid.GetChild(0).Find("Title").GetComponent<UILabel>().text);
		Tap("HowtoItem(Clone)");
		Assert.Contains("HowtoCommand", GoogleAnalytics.Logged);
		Engine.Frames(30);
		UILabel text = GameObject.Find("HowtoText(Clone)/Item/Text").GetComponent<UILabel>();
		Assert.Equal("Moves the robot forward or back by the given number of squares.", text.text);
		// Each exit tap turns to the next page; after the last page the window closes back to the
		// filtered list, and no tutorial flag is written.
		Tap("HowtoText(Clone)/ColExit");
		Assert.Equal("DASH moves faster.", text.text);
		Tap("HowtoText(Clone)/ColExit");
		Engine.Frames(30);

		Assert.Null(GameObject.Find("HowtoText(Clone)"));
		Assert.Equal(10, grid.childCount);
		Assert.False(PlayerPrefs.HasKey("TutorialFlag_000"));
		Assert.Empty(Engine.Errors);
	}
}
