/*
 * Drives the robot Factory scene through its UI: robot slots are seeded in PlayerPrefs, the scene
 * is loaded on a chosen slot, NGUI objects are tapped by path under the root, and the tests check
 * the factory's sequence, the saved keys and the labels and sprites shown. Robot and Open set up
 * state that must exist before the scene loads; Open writes the RobotEdit slot and every tutorial
 * flag and only then loads. Tap asserts that the object took the tap, then runs two frames so the
 * next check sees the scene's response. The export and import tests are chained, because an
 * exported QR image becomes the camera image that the import path reads.
 */
using System;
using System.IO;
using CielaSpike.Unity.Barcode;
using UnityEngine;
using Xunit;

public class FactoryTests : GameTest
{
	/// <summary>
	/// Prefix that Tap, Enabled, Info and the direct finds add to their paths; the one find without
	/// it, for the import window clone, searches by bare name instead.
	/// </summary>
	const string Root = "NGUI Root/";

	// A robot as the Factory saves it (weapons by their saved index 0..16).
	static void Robot(int slot, string name, int leg, int body, int weapon1, int weapon2, int enable = 1)
	{
		// The tests use enable 1 for a finished robot, 2 for one still being built and 3 for an
		// imported one. Keys are built by plain concatenation, so weapon 1 of slot 0 is
		// "RobotPartsWeapon10" and weapon 2 of slot 2 is "RobotPartsWeapon22".
		PlayerPrefs.SetInt("RobotEnable" + slot, enable);
		PlayerPrefs.SetString("RobotName" + slot, name);
		PlayerPrefs.SetInt("RobotPartsLeg" + slot, leg);
		PlayerPrefs.SetInt("RobotPartsBody" + slot, body);
		PlayerPrefs.SetInt("RobotPartsWeapon1" + slot, weapon1);
		PlayerPrefs.SetInt("RobotPartsWeapon2" + slot, weapon2);
		// Each colour follows its part: a missing part (negative index) gets colour -1 and a
		// present part gets 0. For example, leg -1 and body 2 on slot 4 store RobotColorLeg4 = -1
		// and RobotColorBody4 = 0.
		PlayerPrefs.SetInt("RobotColorLeg" + slot, leg < 0 ? -1 : 0);
		PlayerPrefs.SetInt("RobotColorBody" + slot, body < 0 ? -1 : 0);
		PlayerPrefs.SetInt("RobotColorWeapon1" + slot, weapon1 < 0 ? -1 : 0);
		PlayerPrefs.SetInt("RobotColorWeapon2" + slot, weapon2 < 0 ? -1 : 0);
	}

	// The Factory opened on a slot, as the Hangar leaves it (tutorials done).
	static FactoryManager Open(int slot)
	{
		// The flag key pads the step index to three digits, so step 7 writes TutorialFlag_007.
		TutorialData tutorials = new TutorialData();
		tutorials.Init();
		for (int i = 0; i < tutorials.GetTutorialNum(); i++) PlayerPrefs.SetInt("TutorialFlag_" + i.ToString("D3"), 1);
		// The slot reaches the scene only through this key, which must be written before the load;
		// the Hangar's Yes button writes the same key (see HangarTests).
		PlayerPrefs.SetInt("RobotEdit", slot);
		Engine.LoadScene("RcFactoryNgui");
		// FactoryManager.Instance is read only after two frames, once the loaded scene has run.
		Engine.Frames(2);
		return FactoryManager.Instance;
	}

	static void Tap(string path)
	{
		// The message names the path, so a refused tap in a long sequence shows which step failed.
		Assert.True(UICamera.Tap(GameObject.Find(Root + path)), "tap " + path);
		Engine.Frames(2);
	}

	/// <summary>
	/// Tests use a button's enabled state as whether that step is offered; for example, Next stays
	/// disabled until a name is accepted.
	/// </summary>
	static bool Enabled(string path)
	{
		return GameObject.Find(Root + path).GetComponent<UIButton>().isEnabled;
	}

	/// <summary>
	/// This label shows either the chosen part's name or a finished robot's win, lose and draw
	/// record.
	/// </summary>
	static string Info()
	{
		return GameObject.Find(Root + "Infomation").GetComponent<UILabel>().text;
	}

	[Fact]
	public void OpeningASlotResumesAtItsFirstUnfinishedStep()
	{
		// Slot 4 is in progress (enable 2), with no leg, a body and only weapon 1. Opening it
		// lands on weapon-1 selection, and the saved weapon value 5 shows as list index 1.
		Robot(4, "********", -1, 2, 5, -1, 2);
		FactoryManager factory = Open(4);
		Assert.Equal(FactoryManager.FactorySequence.SelectPartsWeapon1, factory.GetFactorySeq());
		Assert.Equal(1, factory.GetWeapon1Index());
		Assert.Equal("右オプション・マイン", Info());

		// Slot 6 has no keys at all, and opening it lands on the menu rather than a selection
		// step.
		Assert.Equal(FactoryManager.FactorySequence.SelectMenu, Open(6).GetFactorySeq());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NewRobotIsBuiltPartByPartAndFinishedWhenNamed()
	{
		FactoryManager factory = Open(0);
		Tap("WindowModeEmpty/ButtonNew");
		Tap("ButtonNext");
		Tap("WindowSelectParts/Icon1");
		Tap("SelectColor/ButtonColor2");
		// After the first part and colour are picked, and before any name is given, the slot
		// already counts as in progress (2).
		Assert.Equal(2, PlayerPrefs.GetInt("RobotEnable0"));
		Tap("ButtonNext");
		Tap("WindowSelectParts/Icon3");
		Tap("ButtonNext");
		Tap("WindowSelectParts/Icon4");
		Tap("ButtonNext");
		Tap("WindowSelectParts/Icon3");
		Tap("ButtonNext");
		Assert.Equal(FactoryManager.FactorySequence.SelectName, factory.GetFactorySeq());

		UILabel name = GameObject.Find(Root + "WindowSelectName/NameInput").GetComponent<UILabel>();
		// Each refused name is set directly on the input label and given two frames, and Next must
		// stay disabled for both names.
		foreach (string refused in new[] { "********", "" })
		{
			name.text = refused;
			Engine.Frames(2);
			Assert.False(Enabled("ButtonNext"), refused);
		}
		name.text = "ROBO";
		Engine.Frames(2);
		Tap("ButtonNext");

		// Naming finishes the robot: the sequence moves to the parts status view and the enable
		// value drops from 2 to 1.
		Assert.Equal(FactoryManager.FactorySequence.StatusParts, factory.GetFactorySeq());
		Assert.Equal(1, PlayerPrefs.GetInt("RobotEnable0"));
		Assert.Equal("ROBO", PlayerPrefs.GetString("RobotName0"));
		Assert.Equal(new[] { 1, 2, 11, 16, 3 }, new[] { PlayerPrefs.GetInt("RobotPartsBody0"), PlayerPrefs.GetInt("RobotColorBody0"),
			PlayerPrefs.GetInt("RobotPartsWeapon10"), PlayerPrefs.GetInt("RobotPartsWeapon20"), PlayerPrefs.GetInt("RobotPartsLeg0") });
		// The drawn body sprite is checked by name, which ties the saved body and colour to what
		// the scene shows.
		Assert.Equal("BO02_M00_00_D01_C03", GameObject.Find(Root + "Robot/Body").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FinishedRobotShowsItsRecordAndItsPartsCanBeChanged()
	{
		Robot(2, "ACE", 0, 0, 2, 9);
		PlayerPrefs.SetInt("BattleWinCount2", 3);
		PlayerPrefs.SetInt("BattleLoseCount2", 1);
		PlayerPrefs.SetInt("BattleDrawCount2", 2);
		FactoryManager factory = Open(2);
		Assert.Equal(FactoryManager.FactorySequence.StatusMenu, factory.GetFactorySeq());
		// The label is built from the three counters written above, so 3, 1 and 2 give "Win_3
		// Lose_1 Draw_2".
		Assert.Equal("Win_3 Lose_1 Draw_2", Info());

		Tap("WindowModeEdit/ButtonEdit");
		Tap("ButtonNext");
		Tap("WindowStatusParts/ButtonPartsWeapon2");
		Tap("WindowSelectParts/Icon2");
		// Weapon 2 changes from 9 to 10 while enable stays 1, so changing one weapon on a finished
		// robot does not reopen construction.
		Assert.Equal(10, PlayerPrefs.GetInt("RobotPartsWeapon22"));
		Assert.Equal(1, PlayerPrefs.GetInt("RobotEnable2"));
		Assert.Equal("左アーム・レーザー", Info());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChangingTheBodyClearsBothWeapons()
	{
		Robot(1, "ACE", 0, 0, 2, 9);
		Open(1);
		Tap("WindowModeEdit/ButtonEdit");
		Tap("ButtonNext");
		Tap("WindowStatusParts/ButtonPartsBody");
		Tap("WindowSelectParts/Icon3");
		// A new body stores 3, resets both weapons to -1 and moves the robot from finished (1)
		// back to in progress (2).
		Assert.Equal(new[] { 3, -1, -1, 2 }, new[] { PlayerPrefs.GetInt("RobotPartsBody1"),
			PlayerPrefs.GetInt("RobotPartsWeapon11"), PlayerPrefs.GetInt("RobotPartsWeapon21"), PlayerPrefs.GetInt("RobotEnable1") });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AColourThePartDoesNotHaveFallsBackToColourZero()
	{
		Robot(1, "ACE", 0, 0, 2, 9);
		FactoryManager factory = Open(1);
		Tap("WindowModeEdit/ButtonEdit");
		Tap("ButtonNext");
		Tap("WindowStatusParts/ButtonPartsLeg");
		Tap("SelectColor/ButtonColor4");
		// Colour 4 is accepted for this leg.
		Assert.Equal(4, factory.GetLegColorIndex());

		// Colour 5, sent straight through SetFlagButtonSelect, is not offered for this leg, so
		// both the live index and the saved RobotColorLeg1 fall back to 0 after one frame.
		factory.SetFlagButtonSelect(FactoryManager.FlagType.ButtonColor, true, 5);
		Engine.Frames(1);
		Assert.Equal(0, factory.GetLegColorIndex());
		Assert.Equal(0, PlayerPrefs.GetInt("RobotColorLeg1"));
	}

	[Fact]
	public void CopyListCopiesTheTappedRobotIntoTheSlot()
	{
		Robot(0, "ONE", 0, 0, 0, 8);
		Robot(1, "TWO", 4, 5, 11, 7);
		FactoryManager factory = Open(5);
		Tap("WindowModeEmpty/ButtonCopy");
		Tap("ButtonNext");
		Transform grid = GameObject.Find(Root + "WindowSelectCopy/RobotGrid").transform;
		// With robots in slots 0 and 1, the list opened from slot 5 holds two tiles in slot order,
		// so child 1 is "TWO".
		Assert.Equal(2, grid.childCount);
		Transform tile = grid.GetChild(1);
		Assert.Equal("TWO", tile.GetComponentInChildren<UILabel>().text);
		Assert.Equal("BO06_M00_00_D01_C01", tile.Find("RobotBody(Clone)").GetChild(1).GetComponent<UI2DSprite>().sprite2D.name);

		// The tap goes to the robot clone inside the tile, not to the tile itself. It bypasses Tap
		// because this path is relative to the tile, not to Root.
		Assert.True(UICamera.Tap(tile.Find("FactoryRobot(Clone)").gameObject));
		Engine.Frames(2);
		Tap("ButtonNext");
		// Next copies the name and all four parts into slot 5 and goes straight to the parts
		// status step, skipping construction.
		Assert.Equal(FactoryManager.FactorySequence.StatusParts, factory.GetFactorySeq());
		Assert.Equal("TWO", PlayerPrefs.GetString("RobotName5"));
		Assert.Equal(new[] { 4, 5, 11, 7 }, new[] { PlayerPrefs.GetInt("RobotPartsLeg5"), PlayerPrefs.GetInt("RobotPartsBody5"),
			PlayerPrefs.GetInt("RobotPartsWeapon15"), PlayerPrefs.GetInt("RobotPartsWeapon25") });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CopyListOpenedAgainStartsWithNothingSelected()
	{
		// Four robots fill the list. Left is tapped and given 30 frames for its slide to finish
		// before a robot is picked, after which Next and Right are both enabled.
		for (int i = 0; i < 4; i++) Robot(i, "R" + i, 0, 0, 0, 8);
		Open(6);
		Tap("WindowModeEmpty/ButtonCopy");
		Tap("ButtonNext");
		Tap("WindowSelectCopy/ButtonBoxTweenLeft");
		Engine.Frames(30);
		Assert.True(UICamera.Tap(GameObject.Find(Root + "WindowSelectCopy/RobotGrid").transform.GetChild(0).Find("FactoryRobot(Clone)").gameObject));
		Engine.Frames(2);
		Assert.True(Enabled("ButtonNext"));
		Assert.True(Enabled("WindowSelectCopy/ButtonBoxTweenRight"));

		// Going back and reopening rebuilds the list: it still has four tiles, nothing is selected
		// (Next off) and the paging buttons are back to their opening state with only Left
		// enabled.
		Tap("ButtonBack");
		Tap("WindowModeEmpty/ButtonCopy");
		Tap("ButtonNext");
		Assert.Equal(4, GameObject.Find(Root + "WindowSelectCopy/RobotGrid").transform.childCount);
		Assert.False(Enabled("ButtonNext"));
		Assert.False(Enabled("WindowSelectCopy/ButtonBoxTweenRight"));
		Assert.True(Enabled("WindowSelectCopy/ButtonBoxTweenLeft"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeletedRobotIsGoneAndTheHangarOpens()
	{
		// Deleting and confirming with Next removes the slot's keys entirely (HasKey is false, not
		// zeroed) and loads the Hangar.
		Robot(3, "BYE", 0, 0, 0, 8);
		Open(3);
		Tap("WindowModeEdit/ButtonDelete");
		Tap("ButtonNext");
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.False(PlayerPrefs.HasKey("RobotEnable3"));
		Assert.False(PlayerPrefs.HasKey("RobotName3"));
		Assert.Empty(Engine.Errors);
	}

	// Exports slot 0 as QR code and returns the image file it wrote.
	string ExportQR()
	{
		Open(0);
		Tap("WindowModeEdit/ButtonExport");
		Tap("ButtonNext");
		// Every export uses this same file under persistentDataPath, so the import test copies it
		// elsewhere before using it as the camera picture.
		string png = Path.Combine(Application.persistentDataPath, "QRimage.png");
		Assert.True(File.Exists(png));
		return png;
	}

	[Fact]
	public void ExportWritesTheQRImageShowsItAndPostsIt()
	{
		Robot(0, "QR", 1, 2, 6, 14);
		string png = ExportQR();
		FactoryExportQRCode qr = GameObject.Find(Root + "WindowExport/QRCode").GetComponent<FactoryExportQRCode>();
		// The QR text must match SaveManager's export string for slot 0 with false, and a texture
		// must have been built from it.
		Assert.Equal(SaveManager.Instance.ExportRobotData(0, false), qr.mText);
		Assert.NotNull(qr.mTexture.mainTexture);

		Tap("WindowExport/ButtonQRNoOpen");
		Assert.EndsWith(",1", qr.mText);
		Assert.True(FactoryManager.Instance.IsQROpen());

		// Posts is cleared first so that Posts[0] is this tap's post, which must carry the
		// exported image path.
		SocialConnector.Posts.Clear();
		Tap("WindowExport/ButtonTwitter");
		Assert.Equal(SocialConnector.ServiceType.TWITTER, SocialConnector.Posts[0].Service);
		Assert.Equal(png, SocialConnector.Posts[0].ImagePath);
		Assert.Empty(Engine.Errors);
	}

	// Opens the import window on an empty slot with the camera showing the image.
	FactoryManager Import(int slot, string image)
	{
		// Callers clear this variable in finally, so a failed assertion does not leave it set for
		// later tests.
		Environment.SetEnvironmentVariable("GAME_CAMERA_IMAGE", image);
		FactoryManager factory = Open(slot);
		Tap("WindowModeEmpty/ButtonImport");
		Tap("ButtonNext");
		// Ten frames give the import window time to read the image before the caller checks the
		// result.
		Engine.Frames(10);
		return factory;
	}

	[Fact]
	public void ImportedClosedQRGivesAFriendRobotThatCannotBeEdited()
	{
		// Slot 0 is exported and its image copied into the save folder as the camera picture, so
		// the import reads exactly what export wrote.
		Robot(0, "QR", 1, 2, 6, 14);
		string image = Path.Combine(SaveFolder, "camera.png");
		File.Copy(ExportQR(), image);
		try
		{
			FactoryManager factory = Import(7, image);
			Assert.Equal(FactoryManager.FactorySequence.StatusMenu, factory.GetFactorySeq());
			// The imported robot is stored with enable 3 and the exported name and parts, Edit is
			// disabled for it, and the import window clone is gone.
			Assert.Equal(3, PlayerPrefs.GetInt("RobotEnable7"));
			Assert.Equal("QR", PlayerPrefs.GetString("RobotName7"));
			Assert.Equal(14, PlayerPrefs.GetInt("RobotPartsWeapon27"));
			Assert.False(Enabled("WindowModeEdit/ButtonEdit"));
			Assert.Null(GameObject.Find("ImportWindow(Clone)"));
			Assert.Empty(Engine.Errors);
		}
		finally { Environment.SetEnvironmentVariable("GAME_CAMERA_IMAGE", null); }
	}

	[Fact]
	public void ImportRefusesAnImageWithoutCodeAndACodeThatIsNoRobot()
	{
		// Two images that must be refused: a 64x64 texture with no code, and a valid QR code whose
		// text is not robot data.
		string blank = Path.Combine(SaveFolder, "blank.png");
		Texture2D white = new Texture2D(64, 64, TextureFormat.ARGB32, false);
		File.WriteAllBytes(blank, white.EncodeToPNG());
		string text = Path.Combine(SaveFolder, "text.png");
		EncodeResult code = Barcode.GetEncoder(BarcodeType.QR_CODE, new QrCodeEncodeOptions()).Encode("RCR,not a robot", 200, 200);
		Texture2D t = new Texture2D(code.Dots.Width, code.Dots.Height, TextureFormat.ARGB32, false);
		t.SetPixels32(code.GetPixels());
		File.WriteAllBytes(text, t.EncodeToPNG());
		try
		{
			foreach (string image in new[] { blank, text })
			{
				// Each pass reloads the scene through Import. The factory stays on the import
				// step, and slot 8 gets no enable key, so GetInt returns the default 0.
				FactoryManager factory = Import(8, image);
				Assert.Equal(FactoryManager.FactorySequence.ImportData, factory.GetFactorySeq());
				Assert.Equal(0, PlayerPrefs.GetInt("RobotEnable8"));
			}
			// Back from the import step returns to the menu.
			Tap("ButtonBack");
			Assert.Equal(FactoryManager.FactorySequence.SelectMenu, FactoryManager.Instance.GetFactorySeq());
			Assert.Empty(Engine.Errors);
		}
		finally { Environment.SetEnvironmentVariable("GAME_CAMERA_IMAGE", null); }
	}

	[Fact]
	public void ExitSavesAndOpensTheHangar()
	{
		// Exit writes PlayerPrefs.json into the test's save folder, which GameTest sets as the
		// data path, and then loads the Hangar.
		Open(0);
		Tap("ButtonExit");
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.True(File.Exists(Path.Combine(SaveFolder, "PlayerPrefs.json")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsOverlayPausesTheFactoryAndReturnsToTheStep()
	{
		// The options slide needs 30 frames. While it is down, the sequence is Option and Exit is
		// disabled; closing it returns to the step that was current, here the empty slot's menu.
		FactoryManager factory = Open(0);
		Tap("OptionManager/ButtonOptDown");
		Engine.Frames(30);
		Assert.Equal(FactoryManager.FactorySequence.Option, factory.GetFactorySeq());
		Assert.False(Enabled("ButtonExit"));

		Tap("OptionManager/ButtonOptUp");
		Engine.Frames(30);
		Assert.Equal(FactoryManager.FactorySequence.SelectMenu, factory.GetFactorySeq());
		Assert.True(Enabled("WindowModeEmpty/ButtonNew"));
		Assert.Empty(Engine.Errors);
	}
}
