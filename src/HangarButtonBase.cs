/*
 * Keeps a hangar menu button's look in step with the hangar state and reports its presses. Each
 * frame, flagType is mapped to a ButtonType. That type picks a rule, which turns the manager's
 * current HangarSequence into an On, Off or Select status. For Factory, Battle, VisualProgram,
 * Shop and No, the TutorialManager play index is checked first. The chosen status is passed
 * through ButtonModule to the UIButton and UISprite, together with mSpriteName. A press sets
 * flagType on the manager, but only when IsManager() is true. Subclasses can replace both the
 * status rule and the press action.
 */
using UnityEngine;

public class HangarButtonBase : HangarBase
{
	/// <summary>
	/// Categories that choose which status rule UpdateButtonColor applies; GetButtonType never
	/// returns Num, so Num has no rule.
	/// </summary>
	public enum ButtonType
	{
		System,
		Yes,
		No,
		Factrory,
		Battle,
		VisualProgram,
		On,				// 常にオン
		ScrollNext,
		ScrollBack,
        Shop,
		Off,

		Num
	}

	private delegate void Execute();

	private struct FlagTypeFuncData
	{
		public HangarManager.FlagType type;
		public Execute exe;

		public FlagTypeFuncData(HangarManager.FlagType t, Execute e)
		{
			type = t;
			exe = e;
		}
	}

	/// <summary>
	/// Set per button; it decides both the flag a press sets and, through GetButtonType, which
	/// status rule runs every frame.
	/// </summary>
	public HangarManager.FlagType flagType;
	public UIButton				  mUiButton;
	public UISprite				  mUiButtonSprite;
	/// <summary>
	/// Passed with every status change to ButtonModule; SetSpriteName writes the sprite directly
	/// and leaves this field as it is, so later ChangeStatus calls still receive this value.
	/// </summary>
	public string				  mSpriteName;

	/// <summary>
	/// Each button owns its own module, which applies a status to mUiButton and mUiButtonSprite.
	/// </summary>
	private ButtonModule mButtonModule = new ButtonModule();

	// Use this for initialization
	private void Start ()
	{
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// Status is re-derived every frame, so a status set from outside through ChangeStatus
		// lasts only until the next frame's rule picks one.
		UpdateButtonColor();
	}

	protected virtual void UpdateButtonColor()
	{
		// Every rule below reads GetManager(), so without a manager no status is applied and the
		// button keeps its last look.
		if (IsManager() == false)
			return;

		ButtonType type = GetButtonType();
		switch (type) {
			case ButtonType.System:         UpdateButtonColorSystem();       break;
			case ButtonType.Yes:            UpdateButtonColorYes();          break;
			case ButtonType.No:             UpdateButtonColorNo();           break;
			case ButtonType.Factrory:       UpdateButtonColorFactory();      break;
			case ButtonType.Battle:         UpdateButtonColorBattle();       break;
			case ButtonType.VisualProgram:  UpdateButtonColorVisualProgram();break;
			case ButtonType.On:             UpdateButtonColorOn();           break;
			case ButtonType.ScrollBack:     UpdateButtonColorScrollBack();   break;
			case ButtonType.ScrollNext:     UpdateButtonColorScrollNext();   break;
			case ButtonType.Shop:           UpdateButtonColorShop();         break;

			// Off buttons skip every sequence and tutorial check, so they stay off whatever the
			// hangar state.
			case ButtonType.Off:            ChangeStatus(ButtonModule.Status.Off); break;
		}
    }

    /// <summary>
    /// Both the UI click message and OnMouseUpAsButton end here; without a manager the press is
    /// dropped.
    /// </summary>
    private void OnClick()
    {
        if (IsManager() == true)
            ButtonPushFlagSet();
    }

	/// <summary>
	/// Unity calls this when the mouse is released over the same collider it was pressed on, so
	/// collider-based buttons act like UI clicks.
	/// </summary>
	private void OnMouseUpAsButton()
	{
		OnClick();
	}

	/// <summary>
	/// Public so other code can force a look, though Update may replace it on the next frame.
	/// </summary>
	public void ChangeStatus(ButtonModule.Status status)
	{
		mButtonModule.ChangeStatus(status, mUiButton, mUiButtonSprite, mSpriteName);
	}

	/// <summary>
	/// Only ever sets the flag to true; nothing in this class clears it. HangarButtonStage replaces
	/// this with a stage-select call.
	/// </summary>
	public virtual void ButtonPushFlagSet()
	{
		GetManager().SetFlag(flagType, true);
	}
	
	/// <summary>
	/// Changes nothing unless both the sprite and the button are assigned, so the two never
	/// disagree.
	/// </summary>
	public void SetSpriteName(string spriteName)
	{
		if ((mUiButtonSprite != null) &&
		    (mUiButton != null)) {
			mUiButtonSprite.spriteName = spriteName;
			mUiButton.normalSprite     = spriteName;
		}
	}

	public string GetSpriteName()
	{
		if (mUiButtonSprite != null) {
			return (mUiButtonSprite.spriteName);
		}
		// An empty string stands for "no sprite assigned".
		return string.Empty;
	}

	// ボタンの種類取得
	private ButtonType GetButtonType()
	{
		// Any flag not listed below falls back to On, which is enabled in every sequence except
		// Option.
		ButtonType result = ButtonType.On;

		switch (flagType) {
			// Option and SaveDelete share the System rule.
			case HangarManager.FlagType.ButtonOption:
			case HangarManager.FlagType.ButtonSaveDelete:
				result = ButtonType.System;

				break;
			case HangarManager.FlagType.ButtonYes:          result = ButtonType.Yes;          break;
			case HangarManager.FlagType.ButtonNo:           result = ButtonType.No;           break;
			case HangarManager.FlagType.ButtonFactory:      result = ButtonType.Factrory;     break;
			case HangarManager.FlagType.ButtonBattle:       result = ButtonType.Battle;       break;
			case HangarManager.FlagType.ButtonVisualProgram:result = ButtonType.VisualProgram;break;
			case HangarManager.FlagType.ButtonScrollBack:   result = ButtonType.ScrollBack;   break;
			case HangarManager.FlagType.ButtonScrollNext:   result = ButtonType.ScrollNext;   break;
			case HangarManager.FlagType.ButtonShop:         result = ButtonType.Shop;         break;

			// Friend and global battle buttons map to Off and are therefore always disabled.
			case HangarManager.FlagType.ButtonFriendBattle:
			case HangarManager.FlagType.ButtonGlobalBattle:
				result = ButtonType.Off;

				break;
		}

		return (result);
	}

	/// <summary>
	/// System buttons are enabled only at the None sequence. An unlisted sequence logs an error and
	/// leaves the status unchanged.
	/// </summary>
	private void UpdateButtonColorSystem()
	{
		switch (GetManager().GetHangarSeq()) {
			case HangarManager.HangarSequence.None:
				ChangeStatus(ButtonModule.Status.On);
				break;
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.BattleDecide:
			case HangarManager.HangarSequence.FactorySelect:
			case HangarManager.HangarSequence.FactoryDecide:
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.VpDecide:
			case HangarManager.HangarSequence.Option:
				ChangeStatus(ButtonModule.Status.Off);
				break;
			default:
				Debug.LogError("UpdateButtonColorSystem def:" + GetManager().GetHangarSeq());
				break;
		}
	}

	/// <summary>
	/// The only rule with no error path: off in Option, on in every other sequence.
	/// </summary>
	private void UpdateButtonColorOn()
	{ 
		switch (GetManager().GetHangarSeq()) {
			case HangarManager.HangarSequence.Option:
				ChangeStatus(ButtonModule.Status.Off);
				break;
			default:
				ChangeStatus(ButtonModule.Status.On);
				break;
		}       
    }

	/// <summary>
	/// Yes is enabled only in the three Decide sequences, and off in every other listed sequence.
	/// </summary>
	private void UpdateButtonColorYes()
	{
		switch (GetManager().GetHangarSeq()) {
			case HangarManager.HangarSequence.None:
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.FactorySelect:
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.Option:
				ChangeStatus(ButtonModule.Status.Off);
				break;

			case HangarManager.HangarSequence.BattleDecide:
			case HangarManager.HangarSequence.FactoryDecide:
			case HangarManager.HangarSequence.VpDecide:
				ChangeStatus(ButtonModule.Status.On);
				break;
			default:
				Debug.LogError("UpdateButtonColorYes def:" + GetManager().GetHangarSeq());
				break;
		}
	}

	private void UpdateButtonColorNo() {
		// The tutorial step is checked before the sequence. Example: at index 103 in BattleType
		// the button is Off, although the sequence alone would give On.
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();

		switch (index) {
		case 131:
		case 133:
		case 135:
		case 136:
		case 138:
		case 140:
		case 103:
		case 104:
		case 105:
		case 113:
		case 114:
			ChangeStatus(ButtonModule.Status.Off);
			return;

		default:
			// Outside those tutorial steps, No is off at None and Option and on in every battle,
			// factory and visual-program sequence.
			switch (GetManager().GetHangarSeq()) {
				case HangarManager.HangarSequence.None:
				case HangarManager.HangarSequence.Option:
					ChangeStatus(ButtonModule.Status.Off);
					break;

				case HangarManager.HangarSequence.BattleType:
				case HangarManager.HangarSequence.BattleRobot1:
				case HangarManager.HangarSequence.BattleRobot2:
				case HangarManager.HangarSequence.BattleStage:
				case HangarManager.HangarSequence.BattleDecide:
				case HangarManager.HangarSequence.FactorySelect:
				case HangarManager.HangarSequence.FactoryDecide:
				case HangarManager.HangarSequence.VpSelect:
				case HangarManager.HangarSequence.VpDecide:
					ChangeStatus(ButtonModule.Status.On);
					break;
				default:
					Debug.LogError("UpdateButtonColorNo def:" + GetManager().GetHangarSeq());
					break;
			}


			break;
		}

	
	}

	private void UpdateButtonColorFactory()
	{
		// Tutorial indices 111 and 131 force Off. Otherwise the button is On at None, Select in
		// both factory sequences, and Off elsewhere.
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();

		switch (index) {
			case 111: 
			case 131: 
				ChangeStatus(ButtonModule.Status.Off);
				return;
			
			default:
				switch (GetManager().GetHangarSeq()) {
					case HangarManager.HangarSequence.None:
						ChangeStatus(ButtonModule.Status.On);
						break;

					case HangarManager.HangarSequence.FactorySelect:
					case HangarManager.HangarSequence.FactoryDecide:
						ChangeStatus(ButtonModule.Status.Select);
						break;

					case HangarManager.HangarSequence.BattleType:
					case HangarManager.HangarSequence.BattleRobot1:
					case HangarManager.HangarSequence.BattleRobot2:
					case HangarManager.HangarSequence.BattleStage:
					case HangarManager.HangarSequence.BattleDecide:
					case HangarManager.HangarSequence.VpSelect:
					case HangarManager.HangarSequence.VpDecide:
					case HangarManager.HangarSequence.Option:
						ChangeStatus(ButtonModule.Status.Off);
						break;
					default:
						Debug.LogError("UpdateButtonColorFactory def:" + GetManager().GetHangarSeq());
						break;
				}
				return;
		}

	}

	private void UpdateButtonColorBattle()
	{
		// Tutorial indices 102 and 111 force Off. Example: an unlisted index with sequence
		// BattleStage gives Select; index 111 with the same sequence gives Off.
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();

		switch (index) {
			case 102: 
			case 111:
				ChangeStatus(ButtonModule.Status.Off);
				return;
			
			default:
				switch (GetManager().GetHangarSeq()) {
					case HangarManager.HangarSequence.None:
						ChangeStatus(ButtonModule.Status.On);
						break;

					case HangarManager.HangarSequence.BattleType:
					case HangarManager.HangarSequence.BattleRobot1:
					case HangarManager.HangarSequence.BattleRobot2:
					case HangarManager.HangarSequence.BattleStage:
					case HangarManager.HangarSequence.BattleDecide:
						ChangeStatus(ButtonModule.Status.Select);
						break;

					case HangarManager.HangarSequence.FactorySelect:
					case HangarManager.HangarSequence.FactoryDecide:
					case HangarManager.HangarSequence.VpSelect:
					case HangarManager.HangarSequence.VpDecide:
					case HangarManager.HangarSequence.Option:
						ChangeStatus(ButtonModule.Status.Off);
						break;

					default:
						Debug.LogError("UpdateButtonColorBattle def:" + GetManager().GetHangarSeq());
						break;
				}
				return;
		}
	}

	private void UpdateButtonColorVisualProgram()
	{
		// Tutorial indices 102 and 131 force Off. Otherwise the button is On at None, Select in
		// VpSelect and VpDecide, and Off elsewhere.
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();
		
		switch (index) {
			case 102: 
			case 131: 
				ChangeStatus(ButtonModule.Status.Off);
				return;
			
			default:
				switch (GetManager().GetHangarSeq()) {
					case HangarManager.HangarSequence.None:
						ChangeStatus(ButtonModule.Status.On);
						break;

					case HangarManager.HangarSequence.VpSelect:
					case HangarManager.HangarSequence.VpDecide:
						ChangeStatus(ButtonModule.Status.Select);
						break;

					case HangarManager.HangarSequence.BattleType:
					case HangarManager.HangarSequence.BattleRobot1:
					case HangarManager.HangarSequence.BattleRobot2:
					case HangarManager.HangarSequence.BattleStage:
					case HangarManager.HangarSequence.BattleDecide:
					case HangarManager.HangarSequence.FactorySelect:
					case HangarManager.HangarSequence.FactoryDecide:
					case HangarManager.HangarSequence.Option:
						ChangeStatus(ButtonModule.Status.Off);
						break;
					default:
						Debug.LogError("UpdateButtonColorVisualProgram def:" + GetManager().GetHangarSeq());
						break;
				}
				return;
		}


	}

	/// <summary>
	/// In the robot, factory and visual-program sequences, the manager's IsButtonBackEnable decides
	/// the status; the other listed sequences are always Off.
	/// </summary>
	private void UpdateButtonColorScrollBack() {
		switch (GetManager().GetHangarSeq()) {
			case HangarManager.HangarSequence.None:
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.BattleDecide:
			case HangarManager.HangarSequence.Option:
				ChangeStatus(ButtonModule.Status.Off);
				break;

			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.FactorySelect:
			case HangarManager.HangarSequence.FactoryDecide:
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.VpDecide:
				if (GetManager().IsButtonBackEnable() == true) {
					ChangeStatus(ButtonModule.Status.On);
				} else {
					ChangeStatus(ButtonModule.Status.Off);
				}
				break;
			default:
				Debug.LogError("UpdateButtonColorVisualProgram def:" + GetManager().GetHangarSeq());
				break;
		}
	}

	/// <summary>
	/// Mirrors the back rule, but asks IsButtonNextEnable instead.
	/// </summary>
	private void UpdateButtonColorScrollNext() {
		switch (GetManager().GetHangarSeq()) {
			case HangarManager.HangarSequence.None:
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.BattleDecide:
			case HangarManager.HangarSequence.Option:
				ChangeStatus(ButtonModule.Status.Off);
				break;
			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.FactorySelect:
			case HangarManager.HangarSequence.FactoryDecide:
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.VpDecide:
				if (GetManager().IsButtonNextEnable() == true) {
					ChangeStatus(ButtonModule.Status.On);
				} else {
					ChangeStatus(ButtonModule.Status.Off);
				}
				break;
			default:
				Debug.LogError("UpdateButtonColorVisualProgram def:" + GetManager().GetHangarSeq());
				break;
		}

	}

	private void UpdateButtonColorShop()
	{
		// Tutorial indices 102, 111 and 131 force Off. Otherwise Shop is On only at the None
		// sequence.
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();
		
		switch (index) {
		case 102:
		case 111:
		case 131:
			ChangeStatus(ButtonModule.Status.Off);
			return;
			
		default:
			switch (GetManager().GetHangarSeq()) {
				case HangarManager.HangarSequence.None:
					ChangeStatus(ButtonModule.Status.On);
					break;

				case HangarManager.HangarSequence.BattleType:
				case HangarManager.HangarSequence.BattleRobot1:
				case HangarManager.HangarSequence.BattleRobot2:
				case HangarManager.HangarSequence.BattleStage:
				case HangarManager.HangarSequence.BattleDecide:
				case HangarManager.HangarSequence.FactorySelect:
				case HangarManager.HangarSequence.FactoryDecide:
				case HangarManager.HangarSequence.VpSelect:
				case HangarManager.HangarSequence.VpDecide:
				case HangarManager.HangarSequence.Option:
					ChangeStatus(ButtonModule.Status.Off);
					break;
				default:
			Debug.LogError("UpdateButtonColorVisualProgram def:" + GetManager().GetHangarSeq());
					break;
			}
			return;
		}
		
		
	}
}
