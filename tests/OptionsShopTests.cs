/*
 * The constructor clears the billing test state, the analytics log and the played-sound list,
 * which are static and shared between tests. A purchase is simulated in two steps: TestMarkBought
 * marks a product as owned, then tapping its Buy row unlocks it, while tapping Buy without the
 * mark ends in Error and unlocks nothing. LoadShop creates the billing listener one frame before
 * the shop scene loads, and OpenPanel and ClosePanel each wait 30 frames for the panel slide.
 */
using System.Reflection;
using PrefabEvolution;
using UnityEngine;
using Xunit;

/// <summary>Options panel, shop and purchases, sound, ads, analytics, frame rate and PrefabEvolution's helpers.</summary>
public class OptionsShopTests : GameTest
{
	public OptionsShopTests()
	{
		GoogleIAB.TestReset();
		GoogleAnalytics.Logged.Clear();
		AudioSource.Played.Clear();
	}

	static void Tap(string name)
	{
		Assert.True(UICamera.Tap(GameObject.Find(name)), "tap " + name);
		// Only one frame runs here; tests that need the scene to settle wait longer themselves.
		Engine.Frame();
	}

	// Opens the panel and waits for its slide to finish.
	static void OpenPanel()
	{
		Tap("ButtonOptDown");
		Engine.Frames(30);
	}

	static void ClosePanel()
	{
		Tap("ButtonOptUp");
		Engine.Frames(30);
	}

	// The Buy button of the shop row listing the product.
	static GameObject BuyButton(string sku)
	{
		// Rows are matched on the title label that holds the product id.
		Transform grid = GameObject.Find("NGUI Root/ShopManager/Scroll View/UIGrid").transform;
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform row = grid.GetChild(i);
			if (row.FindChild("LabelInfoTitle").GetComponent<UILabel>().text == sku)
				return row.FindChild("ButtonBuy").gameObject;
		}
		// Returns null when no row lists the id.
		return null;
	}

	static void Buy(string sku)
	{
		Assert.True(UICamera.Tap(BuyButton(sku)), "buy " + sku);
		Engine.Frames(2);
	}

	// The billing listener comes from the first scene and keeps itself across loads.
	static void LoadShop()
	{
		// The listener is instantiated from Resources and given a frame, then three frames let the
		// shop build its rows.
		Object.Instantiate(Resources.Load<GameObject>("Common/PurchaseEventListener"));
		Engine.Frame();
		Engine.LoadScene("RcShopNgui");
		Engine.Frames(3);
	}

	[Fact]
	public void OptionPanelSlidesDownAndUpPausingTheHangar()
	{
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);
		OptionManager option = OptionManager.Instance;

		// Right after the tap the sequence is TweenDown, and 30 frames later it is PanelDown. The
		// panel's collider is active and the hangar is in Option only while the panel is down.
		Tap("ButtonOptDown");
		Assert.Equal(OptionManager.OptionSequence.TweenDown, option.GetOptionSeq());
		Engine.Frames(30);
		Assert.Equal(OptionManager.OptionSequence.PanelDown, option.GetOptionSeq());
		Assert.True(option.mCollider.activeSelf);
		Assert.Equal(HangarManager.HangarSequence.Option, HangarManager.Instance.GetHangarSeq());

		ClosePanel();
		Assert.Equal(OptionManager.OptionSequence.PanelUp, option.GetOptionSeq());
		Assert.False(option.mCollider.activeSelf);
		Assert.Equal(HangarManager.HangarSequence.None, HangarManager.Instance.GetHangarSeq());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SoundMuteTogglesAndIsSavedAndShown()
	{
		LoadShop();
		OpenPanel();

		// ButtonSndOn mutes: the saved flag becomes 1, the volume is muted and the On button is
		// replaced by Off. Reloading the shop still shows Off, so the state comes back from the
		// save.
		Tap("ButtonSndOn");
		Assert.Equal(1, SaveManager.Instance.GetSoundMute());
		Assert.True(SoundManager.Instance.volume.Mute);
		Assert.NotNull(GameObject.Find("ButtonSndOff"));
		Assert.Null(GameObject.Find("ButtonSndOn"));

		LoadShop();
		Assert.NotNull(GameObject.Find("ButtonSndOff"));
		OpenPanel();
		Tap("ButtonSndOff");
		Assert.Equal(0, SaveManager.Instance.GetSoundMute());
		Assert.False(SoundManager.Instance.volume.Mute);
		Assert.NotNull(GameObject.Find("ButtonSndOn"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LanguageSwitchIsSavedAndAppliedToInformationLabels()
	{
		Engine.LoadScene("RcHangarNgui");
		Engine.Frames(3);
		UILabel info = GameObject.Find("NGUI Root/Infomation").GetComponent<UILabel>();
		string before = info.text;
		OpenPanel();

		// Only the button matching the current language is shown and tapped. Each tap flips the
		// saved value between 0 and 1, so two taps restore both the value and the label text.
		Tap(SaveManager.Instance.GetLanguage() == 0 ? "ButtonLangJapanese" : "ButtonLangEnglish");
		Engine.Frame();
		int language = SaveManager.Instance.GetLanguage();
		Assert.NotNull(GameObject.Find(language == 0 ? "ButtonLangJapanese" : "ButtonLangEnglish"));
		Assert.NotEqual(before, info.text);

		Tap(language == 0 ? "ButtonLangJapanese" : "ButtonLangEnglish");
		Engine.Frame();
		Assert.Equal(1 - language, SaveManager.Instance.GetLanguage());
		Assert.Equal(before, info.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShopHintFollowsTheLanguage()
	{
		LoadShop();
		OpenPanel();
		Tap(SaveManager.Instance.GetLanguage() == 0 ? "ButtonLangJapanese" : "ButtonLangEnglish");
		string hint = GameObject.Find("NGUI Root/ShopManager/RestoreMess").GetComponent<UILabel>().text;
		// The restore hint starts with that prefix exactly when the language is 0.
		Assert.Equal(SaveManager.Instance.GetLanguage() == 0, hint.StartsWith("[Restore]ボタン"));
	}

	[Fact]
	public void TraceWindowSwitchWorksOnlyOnceBought()
	{
		LoadShop();
		OpenPanel();
		// Before the purchase, the trace button refuses the tap and the flag stays 0.
		Assert.False(UICamera.Tap(GameObject.Find("ButtonVpOff")));
		Assert.Equal(0, SaveManager.Instance.GetVpDebugWindow());
		ClosePanel();

		// Once marked and bought, the button toggles the saved flag from 0 to 1 and back to 0.
		GoogleIAB.TestMarkBought("rcr_vp_flowchecker");
		Buy("rcr_vp_flowchecker");
		OpenPanel();
		Tap("ButtonVpOff");
		Assert.Equal(1, SaveManager.Instance.GetVpDebugWindow());
		Assert.NotNull(GameObject.Find("ButtonVpOn"));
		Tap("ButtonVpOn");
		Assert.Equal(0, SaveManager.Instance.GetVpDebugWindow());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShopListsEveryProductAndAnUnpaidPurchaseUnlocksNothing()
	{
		LoadShop();
		Transform grid = GameObject.Find("NGUI Root/ShopManager/Scroll View/UIGrid").transform;
		// There is one row per product id in the listener.
		Assert.Equal(PurchaseEventListener.Instance.ProductId.Length, grid.childCount);
		Transform row = BuyButton("rcr_hangar_add1").transform.parent;
		Assert.Equal("0", row.FindChild("LabelMoney").GetComponent<UILabel>().text);
		Assert.Equal("rcr_hangar_add1", row.FindChild("LabelInfoText").GetComponent<UILabel>().text);

		// Without TestMarkBought the purchase ends in Error, no hangar page is unlocked and the
		// Buy collider stays enabled.
		Buy("rcr_hangar_add1");
		Assert.Equal(PurchaseEventListener.State.Error, PurchaseEventListener.Instance.GetStateBuy());
		Assert.False(SaveManager.Instance.IsNoconAddHangar(0));
		Assert.True(BuyButton("rcr_hangar_add1").GetComponent<BoxCollider>().enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoughtHangarPageShowsInTheHangarAfterNo()
	{
		LoadShop();
		// A completed purchase sets nocon_addhangar_0 to 1, the same key HangarTests.PrepareSave
		// writes, and disables Buy. No then loads the Hangar, whose counter reads "1/2".
		GoogleIAB.TestMarkBought("rcr_hangar_add1");
		Buy("rcr_hangar_add1");
		Assert.Equal(1, PlayerPrefs.GetInt("nocon_addhangar_0"));
		Assert.False(BuyButton("rcr_hangar_add1").GetComponent<BoxCollider>().enabled);

		Tap("ButtonNo");
		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Engine.Frames(3);
		Assert.Equal("1/2", GameObject.Find("NGUI Root/BoxNum").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoughtBattleSpeedIsOfferedInBattle()
	{
		LoadShop();
		// The x4 product enables speeds 2 and 4 in battle, but not 8.
		GoogleIAB.TestMarkBought("rcr_battlespeed_x2_4");
		Buy("rcr_battlespeed_x2_4");
		Engine.LoadScene("RcVsBattleNgui");
		Engine.Frames(3);
		Assert.True(VsBattleManager.Instance.IsAnimSpeed2());
		Assert.True(VsBattleManager.Instance.IsAnimSpeed4());
		Assert.False(VsBattleManager.Instance.IsAnimSpeed8());
	}

	[Fact]
	public void RestoreUnlocksEachBoughtProductAndClearsTheOthers()
	{
		LoadShop();
		SaveManager save = SaveManager.Instance;
		// x8 is bought first, then the billing state is reset and every other product is marked.
		GoogleIAB.TestMarkBought("rcr_battlespeed_x2_8");
		Buy("rcr_battlespeed_x2_8");
		Assert.True(save.IsNoconBattlespeedx8());
		GoogleIAB.TestReset();
		foreach (string sku in PurchaseEventListener.Instance.ProductId)
			if (sku != "rcr_battlespeed_x2_8") GoogleIAB.TestMarkBought(sku);

		// Restore turns on each marked product and turns x8 back off, so the saved flags follow
		// the store's state rather than adding to the save; the box count then reads 8.
		Tap("ButtonRestore");
		Engine.Frame();
		Assert.True(save.IsNoconAdNondisplay());
		Assert.True(save.IsNoconVpChecker());
		Assert.True(save.IsNoconBattlespeedx2());
		Assert.True(save.IsNoconBattlespeedx4());
		Assert.False(save.IsNoconBattlespeedx8());
		Assert.Equal(8, save.GetBoxNum());
		Assert.True(GameObject.Find("ButtonVpOff").GetComponent<Collider>().enabled);
		Assert.Equal(PurchaseEventListener.Instance.ProductId.Length,
			GameObject.Find("NGUI Root/ShopManager/Scroll View/UIGrid").transform.childCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdBannerStaysUntilAdRemovalIsBought()
	{
		LoadShop();
		// Buying ad removal leaves the banner manager in the current scene, and only the next shop
		// load skips creating it.
		Assert.NotNull(AdstirManager.Instance);

		GoogleIAB.TestMarkBought("rcr_ad_nodisp");
		Buy("rcr_ad_nodisp");
		Assert.NotNull(AdstirManager.Instance);
		LoadShop();
		Assert.Null(AdstirManager.Instance);
		Assert.Null(GameObject.Find("AdstirManager"));
	}

	[Fact]
	public void SoundsPlayWithPitchAndVolumeAndAreSilentWhileMuted()
	{
		LoadShop();
		SoundManager sound = SoundManager.Instance;
		// The restore tap's click sound shows that playback is recorded.
		Tap("ButtonRestore");
		Assert.Contains("Ui_CommonA", AudioSource.Played);

		sound.volume.SE = 0.5f;
		sound.SetBATTLEPitch(2f);
		int slot = sound.PlayBATTLE(SoundManager.BattleIndex.Hit_Direct);
		Engine.Frame();
		AudioSource[] sources = sound.GetComponents<AudioSource>();
		// The SE volume appears on source 1, and the battle pitch appears on the source at 17 plus
		// the returned slot, so slot 0 reads sources[17].
		Assert.Equal(2f, sources[1 + 16 + slot].pitch);
		Assert.Equal(0.5f, sources[1].volume);
		Assert.Contains("Hit_Direct", AudioSource.Played);

		// Played is cleared after the mute tap so that tap's own click does not count; after that,
		// neither play method adds anything.
		OpenPanel();
		Tap("ButtonSndOn");
		Engine.Frame();
		AudioSource.Played.Clear();
		sound.PlaySE(SoundManager.SeIndex.Ui_Back);
		sound.PlayBATTLE(SoundManager.BattleIndex.Wp_Laser1);
		Assert.Empty(AudioSource.Played);
	}

	[Fact]
	public void EachSceneNameIsLoggedOnceOnItsFirstFrame()
	{
		// Ten frames after loading, only SceneShop is logged. No loads the Hangar, which adds
		// SceneHangar once.
		LoadShop();
		Engine.Frames(10);
		Assert.Equal(new[] { "SceneShop" }, GoogleAnalytics.Logged);
		Tap("ButtonNo");
		Engine.Frames(10);
		Assert.Equal(new[] { "SceneShop", "SceneHangar" }, GoogleAnalytics.Logged);
	}

	[Fact]
	public void OneSetsTheTargetFrameRateFromItsInspectorValue()
	{
		// Writing -1 first means the 60 can only come from the loaded scene.
		Application.targetFrameRate = -1;
		LoadShop();
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void PrefabEvolutionHelpersKeepExpandedStateShowTargetsAndSetHideFlags()
	{
		// Expanded is kept per Id outside the instance, so a new group with Id 9101 reads true and
		// one with 9102 reads false.
		new ExposedPropertyGroup { Id = 9101 }.Expanded = true;
		Assert.True(new ExposedPropertyGroup { Id = 9101 }.Expanded);
		Assert.False(new ExposedPropertyGroup { Id = 9102 }.Expanded);

		GameObject target = new GameObject("Target");
		// Setting m_IsActive on the wrapper sets activeSelf on the wrapped object.
		GameObjectWrapper wrapper = new GameObjectWrapper(target);
		wrapper.m_IsActive = false;
		Assert.False(target.activeSelf);
		wrapper.m_IsActive = true;
		Assert.True(target.activeSelf);

		// HideFlagsSet is static and non-public, so it is reached by reflection. Passing true ORs
		// the flag in; passing false clears only that flag and leaves NotEditable set.
		MethodInfo set = typeof(GameObjectWrapper).Assembly.GetType("PrefabEvolution.PEHideFlagsUtility")
			.GetMethod("HideFlagsSet", BindingFlags.Static | BindingFlags.NonPublic);
		target.hideFlags = HideFlags.NotEditable;
		set.Invoke(null, new object[] { target, HideFlags.HideInHierarchy, true });
		Assert.Equal(HideFlags.NotEditable | HideFlags.HideInHierarchy, target.hideFlags);
		set.Invoke(null, new object[] { target, HideFlags.HideInHierarchy, false });
		Assert.Equal(HideFlags.NotEditable, target.hideFlags);
	}
}
