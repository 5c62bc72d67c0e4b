/*
 * Drives factory-screen buttons that switch themselves On or Off every frame according to the
 * FactoryManager's current sequence, the tutorial step and the saved robot status, and that send
 * their flag to the manager when clicked. Each frame Update maps flagType to a ButtonType. A
 * per-type routine then picks a status and passes it through ChangeStatus to the shared
 * ButtonModule, which acts on this button's UIButton and UISprite. Both the per-frame update and
 * the click path do nothing while IsManager() reports false. Subclasses override Awake and
 * ButtonPushFlagSet to change the starting state and what a click sends.
 */
using UnityEngine;

public class FactoryButtonBase : FactoryBase
{
	/// <summary>
	/// These are groups of status rules. Several flag types can share one group, and Num only
	/// counts the members; GetButtonType never returns it.
	/// </summary>
	public enum ButtonType
	{
		System = 0,
		Yes,
		No,
		On,
		TweenLeft,
		TweenRight,
        Edit,
        Exit,
        QROpen,     // <redmine:534>
        QRNoOpen,   // <redmine:534>

		Num,
	};
	private delegate void Execute();
	private struct FlagTypeFuncData
	{
		public FactoryManager.FlagType type;
		public Execute exe;
		public FlagTypeFuncData(FactoryManager.FlagType t, Execute e)
		{
			type = t;
			exe = e;
		}
	};


	// Use this for initialization
	public virtual void Awake () {
        // Every button starts Off. The first Update with a manager present applies its real rule,
        // and subclasses that override Awake switch it On after calling this.
        this.ChangeStatus(ButtonModule.Status.Off);
	}

	void Update () 
	{
		UpdateButtonColor();
	}

	void UpdateButtonColor()
	{
		// Without a manager the button keeps its last status, since every per-type routine below
		// reads the manager's sequence or flags.
		if (IsManager() == false)
		{
			return;
		}

		ButtonType type = this.GetButtonType();

		// This runs every frame, so a status set from elsewhere is replaced on the next frame by
		// the rule for this type.
		switch (type)
		{
		case ButtonType.System:
			this.UpdateButtonColorSystem();
			break;
		case ButtonType.Yes:
			this.UpdateButtonColorYes();
			break;
		case ButtonType.No:
			this.UpdateButtonColorNo();
			break;
		case ButtonType.On:
			this.UpdateButtonColorOn();
			break;
		case ButtonType.TweenLeft:
			this.UpdateButtonColorTweenLeft();
			break;
		case ButtonType.TweenRight:
			this.UpdateButtonColorTweenRight();
			break;
		case ButtonType.Edit:
			this.UpdateButtonColorEdit();
			break;
		case ButtonType.Exit:
			this.UpdateButtonColorExit();
			break;
        case ButtonType.QROpen:
            this.UpdateButtonColorQROpen();
            break;
        case ButtonType.QRNoOpen:
            this.UpdateButtonColorQRNoOpen();
            break;
		}
	}

	void OnClick()
	{
		// Clicks are ignored while IsManager() reports false, which matches the guard in
		// UpdateButtonColor.
		if (IsManager())
		{
			this.ButtonPushFlagSet();
		}
	}

	public void ChangeStatus(ButtonModule.Status status)
	{
        // Every status change in this class passes through here, so the module always receives
        // this button's own UIButton and UISprite.
        mButtonModule.ChangeStatus(status, mUiButton, mUiButtonSprite, string.Empty);
	}

	/// <summary>
	/// Unity calls this when the mouse is released over the same collider it was pressed on. It
	/// gives a second route into the same click handling.
	/// </summary>
	void OnMouseUpAsButton ()
	{
		OnClick ();
	}


	public virtual void ButtonPushFlagSet()
	{
		// Sends this button's flag and its local position to the manager. The colour and icon
		// subclasses replace this to send a selection index instead.
		GetManager().SetFlag(flagType, transform.localPosition, true);
	}

	public void SetSpriteName(string spriteName)
	{
		// Both references are required; if either is missing the sprite is left unchanged. Setting
		// normalSprite as well keeps the button from showing its old image when its normal state
		// is redrawn.
		if (mUiButtonSprite != null && mUiButton != null)
		{
			mUiButtonSprite.spriteName = spriteName;
			mUiButton.normalSprite = spriteName;
		}
	}
	

	public string GetSpriteName()
	{
		if (mUiButtonSprite != null)
		{
			return mUiButtonSprite.spriteName;
		}

		// An empty name stands for no sprite. The subclasses treat it as a slot with nothing to
		// select.
		return string.Empty;
	}



	ButtonType GetButtonType()
	{
		// Flag types not listed below, ButtonNew for example, fall back to the On rule.
		ButtonType type = ButtonType.On;

		switch (flagType)
		{
		case FactoryManager.FlagType.ButtonOption:
			type = ButtonType.System;
			break;

		// Next and Yes share one rule, and so do Back and No below.
		case FactoryManager.FlagType.ButtonNext:
		case FactoryManager.FlagType.ButtonYes:
			type = ButtonType.Yes;
			break;
		
		case FactoryManager.FlagType.ButtonBack:
		case FactoryManager.FlagType.ButtonNo:
			type = ButtonType.No;
			break;

		case FactoryManager.FlagType.ButtonBoxTweenLeft:
			type = ButtonType.TweenLeft;
			break;
	
		case FactoryManager.FlagType.ButtonBoxTweenRight:
			type = ButtonType.TweenRight;
			break;

		case FactoryManager.FlagType.ButtonEdit:
			type = ButtonType.Edit;
			break;

		case FactoryManager.FlagType.ButtonExit:
			type = ButtonType.Exit;
			break;

        case FactoryManager.FlagType.ButtonQROpen:
            type = ButtonType.QROpen;
            break;

        case FactoryManager.FlagType.ButtonQRNoOpen:
            type = ButtonType.QRNoOpen;
            break;
		}

		return type;
	}

    void UpdateButtonColorSystem()
    {
        // Every known sequence except Option enables the button. An unknown sequence only logs an
        // error and leaves the previous status in place.
        switch (this.GetManager().GetFactorySeq())
        {
        case FactoryManager.FactorySequence.None:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectMenu:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsBody:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsLeg:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectName:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusMenu:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusParts:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.Option:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectCopy:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ExportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ImportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        default:
            Debug.LogError("UpdateButtonColorSystem def:" + this.GetManager().GetFactorySeq());
            break;
        }
    }

    void UpdateButtonColorYes()
    {
        // This starts false, so sequences with no condition end up Off. So does an unknown
        // sequence, after its error is logged.
        bool isOn = false;

        switch (this.GetManager().GetFactorySeq())
        {
        case FactoryManager.FactorySequence.None:
            isOn = true;
            break;
        case FactoryManager.FactorySequence.SelectMenu:
            // A non-negative index from the manager counts as an available slot; for example, -1
            // leaves Yes Off.
            if (this.GetManager().GetEmptyCursorIndex() >= 0)
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.SelectPartsBody:
            if (this.GetManager().IsBodyEnable())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
            if (this.GetManager().IsWeapon1Enable())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
            if (this.GetManager().IsWeapon2Enable())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.SelectPartsLeg:
            if (this.GetManager().IsLegEnable())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.SelectName:
            if (this.GetManager().IsFactoryName())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.StatusMenu:
            if (this.GetManager().GetEditCursorIndex() >= 0)
            {
                isOn = true;
            }
            break;
        // StatusParts, Option, ExportData and ImportData never enable Yes.
        case FactoryManager.FactorySequence.StatusParts:
            break;
        case FactoryManager.FactorySequence.Option:
            break;
        case FactoryManager.FactorySequence.SelectCopy:
            if (this.GetManager().IsSelectCopyRobot())
            {
                isOn = true;
            }
            break;
        case FactoryManager.FactorySequence.ExportData:
            break;
        case FactoryManager.FactorySequence.ImportData:
            break;
        default:
            Debug.LogError("UpdateButtonColorYes def:" + this.GetManager().GetFactorySeq());
            break;
        }

        if (isOn)
        {
            ChangeStatus(ButtonModule.Status.On);
        }
        else
        {
            ChangeStatus(ButtonModule.Status.Off);
        }
    }

    void UpdateButtonColorNo()
    {
        // Tutorial steps are checked first so that they win over the sequence table. During any
        // listed play index the button is forced Off and the method returns, unless its flagType
        // is ButtonNew, which falls through to the table.
        int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();
        switch (index)
        {
        case 209:
        case 210:
        case 213:
        case 214:
        case 217:
        case 218:
        case 220:
        case 221:
        case 223:
            if (flagType != FactoryManager.FlagType.ButtonNew)
            {
                ChangeStatus(ButtonModule.Status.Off);
                return;
            }
            break;
        }
        // Outside those steps, No is Off in SelectMenu, SelectPartsBody, StatusMenu and Option and
        // On in the other known sequences; for example, SelectPartsWeapon1 at play index 0 gives
        // On.
        switch (this.GetManager().GetFactorySeq())
        {
        case FactoryManager.FactorySequence.None:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectMenu:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectPartsBody:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsLeg:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectName:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusMenu:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.StatusParts:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.Option:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectCopy:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ExportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ImportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        default:
            Debug.LogError("UpdateButtonColorNo def:" + this.GetManager().GetFactorySeq());
            break;
        }
    }

    void UpdateButtonColorOn()
    {
        // Play index 223 disables every button of this type, whatever its flag or the current
        // sequence.
        int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();
        switch (index)
            {
            case 223:
                ChangeStatus(ButtonModule.Status.Off);
                return;
            }
        // Otherwise the button is On in every known sequence but Option, and an unknown sequence
        // logs an error and keeps the last status.
        switch (this.GetManager().GetFactorySeq())
        {
        case FactoryManager.FactorySequence.None:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectMenu:
            this.ChangeStatus(ButtonModule.Status.On);
                break;
        case FactoryManager.FactorySequence.SelectPartsBody:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsLeg:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectName:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusMenu:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusParts:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.Option:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectCopy:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ExportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ImportData:
            ChangeStatus(ButtonModule.Status.On);
            break;
        default:
            Debug.LogError("UpdateButtonColorOn def:" + this.GetManager().GetFactorySeq());
            break;
        }
    }

	void UpdateButtonColorEdit()
	{
		// Option is the only sequence in which Edit is always Off. An unknown sequence logs an
		// error and keeps the last status.
		switch (this.GetManager().GetFactorySeq())
		{
		case FactoryManager.FactorySequence.None:
        case FactoryManager.FactorySequence.SelectMenu:
        case FactoryManager.FactorySequence.SelectPartsBody:
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
        case FactoryManager.FactorySequence.SelectPartsLeg:
        case FactoryManager.FactorySequence.SelectName:
        case FactoryManager.FactorySequence.StatusMenu:
        case FactoryManager.FactorySequence.StatusParts:
        case FactoryManager.FactorySequence.SelectCopy:
        case FactoryManager.FactorySequence.ExportData:
        case FactoryManager.FactorySequence.ImportData:
            // A Friend robot-enable status disables editing in every sequence but Option.
            if (SingletonMonoBehaviour<SaveManager>.Instance.GetRobotEnable() == (int)SaveManager.EnableStatus.Friend)
            {
                this.ChangeStatus(ButtonModule.Status.Off);
            }
            else
            {
                ChangeStatus(ButtonModule.Status.On);
            }
			break;
		case FactoryManager.FactorySequence.Option:
			this.ChangeStatus(ButtonModule.Status.Off);
			break;
		default:
			Debug.LogError("UpdateButtonColorOn def:" + this.GetManager().GetFactorySeq());
			break;
		}
	}

    void UpdateButtonColorExit()
    {
        // This is the same tutorial override as for No, with its own list of play indices. Buttons
        // whose flag is not ButtonNew are forced Off and skip the sequence table.
        int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();
        switch (index)
        {
        case 201:
        case 202:
        case 206:
        case 207:
        case 210:
        case 211:
        case 214:
        case 215:
        case 218:
        case 219:
        case 220:
        case 221:
        case 222:
            if (flagType != FactoryManager.FlagType.ButtonNew)
            {
                ChangeStatus(ButtonModule.Status.Off);
                return;
            }
            break;
        }
        // Without a tutorial override, Exit is On in every known sequence but Option.
        switch (this.GetManager().GetFactorySeq())
        {
        case FactoryManager.FactorySequence.None:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectMenu:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsBody:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon1:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsWeapon2:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectPartsLeg:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.SelectName:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusMenu:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.StatusParts:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.Option:
            this.ChangeStatus(ButtonModule.Status.Off);
            break;
        case FactoryManager.FactorySequence.SelectCopy:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ExportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        case FactoryManager.FactorySequence.ImportData:
            this.ChangeStatus(ButtonModule.Status.On);
            break;
        default:
            Debug.LogError("UpdateButtonColorOn def:" + this.GetManager().GetFactorySeq());
            break;
        }
    }

	void UpdateButtonColorTweenLeft()
	{
		// Only SelectCopy can enable this button, and only while the manager allows moving left.
		// Every other known sequence, and an unknown one after logging, leaves it Off.
		bool isOn = false;

		switch (this.GetManager().GetFactorySeq())
		{
		case FactoryManager.FactorySequence.None:
			break;
		case FactoryManager.FactorySequence.SelectMenu:
			break;
		case FactoryManager.FactorySequence.SelectPartsBody:
		case FactoryManager.FactorySequence.SelectPartsWeapon1:
		case FactoryManager.FactorySequence.SelectPartsWeapon2:
		case FactoryManager.FactorySequence.SelectPartsLeg:
		case FactoryManager.FactorySequence.SelectName:
			break;
		case FactoryManager.FactorySequence.StatusMenu:
			break;
		case FactoryManager.FactorySequence.StatusParts:
			break;
		case FactoryManager.FactorySequence.Option:
			break;
		case FactoryManager.FactorySequence.SelectCopy:
			if (this.GetManager().IsBoxTweenLeftEnable())
			{
				isOn = true;
			}
			break;
        case FactoryManager.FactorySequence.ExportData:
            break;
        case FactoryManager.FactorySequence.ImportData:
            break;
        default:
			Debug.LogError("UpdateButtonColorTweenLeft def:" + this.GetManager().GetFactorySeq());
			break;
		}

		if (isOn)
		{
			ChangeStatus(ButtonModule.Status.On);
		}
		else
		{
			ChangeStatus(ButtonModule.Status.Off);
		}
	}

	void UpdateButtonColorTweenRight()
	{
		// Mirrors the left-arrow rule, using IsBoxTweenRightEnable instead.
		bool isOn = false;
		
		switch (this.GetManager().GetFactorySeq())
		{
		case FactoryManager.FactorySequence.None:
			break;
		case FactoryManager.FactorySequence.SelectMenu:
			break;
		case FactoryManager.FactorySequence.SelectPartsBody:
		case FactoryManager.FactorySequence.SelectPartsWeapon1:
		case FactoryManager.FactorySequence.SelectPartsWeapon2:
		case FactoryManager.FactorySequence.SelectPartsLeg:
		case FactoryManager.FactorySequence.SelectName:
			break;
		case FactoryManager.FactorySequence.StatusMenu:
			break;
		case FactoryManager.FactorySequence.StatusParts:
			break;
		case FactoryManager.FactorySequence.Option:
			break;
		case FactoryManager.FactorySequence.SelectCopy:
			if (this.GetManager().IsBoxTweenRightEnable())
			{
				isOn = true;
			}
			break;
        case FactoryManager.FactorySequence.ExportData:
            break;
        case FactoryManager.FactorySequence.ImportData:
            break;
        default:
			Debug.LogError("UpdateButtonColorTweenRight def:" + this.GetManager().GetFactorySeq());
			break;
		}
		
		if (isOn)
		{
			ChangeStatus(ButtonModule.Status.On);
		}
		else
		{
			ChangeStatus(ButtonModule.Status.Off);
		}
	}

    void ChangeColorChild(ButtonModule.Status state)
    {
        // Applies the status colour to the labels of direct children only, so grandchildren are
        // not visited. GetComponent yields null for a child without a UILabel.
        for (int i = 0; i < this.transform.childCount; ++i)
        {
            ButtonModule.ChangeColorLabel(state, this.transform.GetChild(i).GetComponent<UILabel>());
        }
    }

    /// <summary>
    /// <redmine:534>
    /// </summary>
    void UpdateButtonColorQROpen()
    {
        // The same Friend status that blocks editing also disables both QR buttons.
        if (SingletonMonoBehaviour<SaveManager>.Instance.GetRobotEnable() == (int)SaveManager.EnableStatus.Friend)
        {
            this.ChangeStatus(ButtonModule.Status.Off);
            ChangeColorChild(ButtonModule.Status.Off);
            return;
        }

        // When not blocked, QROpen follows IsQROpen(). It also recolours its child labels, so
        // their text changes together with the button.
        if (this.GetManager().IsQROpen())
        {
            ChangeStatus(ButtonModule.Status.On);
            ChangeColorChild(ButtonModule.Status.On);
        }
        else
        {
            ChangeStatus(ButtonModule.Status.Off);
            ChangeColorChild(ButtonModule.Status.Off);
        }
    }

    /// <summary>
    /// <redmine:534>
    /// </summary>
    void UpdateButtonColorQRNoOpen()
    {
        if (SingletonMonoBehaviour<SaveManager>.Instance.GetRobotEnable() == (int)SaveManager.EnableStatus.Friend)
        {
            this.ChangeStatus(ButtonModule.Status.Off);
            ChangeColorChild(ButtonModule.Status.Off);
            return;
        }

        // This is the inverse of QROpen, so once the Friend check passes exactly one of the two QR
        // buttons is On; for example, IsQROpen() true gives QROpen On and QRNoOpen Off.
        if (this.GetManager().IsQROpen())
        {
            ChangeStatus(ButtonModule.Status.Off);
            ChangeColorChild(ButtonModule.Status.Off);
        }
        else
        {
            ChangeStatus(ButtonModule.Status.On);
            ChangeColorChild(ButtonModule.Status.On);
        }
    }

    public SaveManager GetSaveManager()
    {
        // Accessor for the SaveManager singleton that the Edit and QR rules read.
        return SingletonMonoBehaviour<SaveManager>.Instance;
    }

    /// <summary>
    /// Created together with the component, so it already exists when Awake calls ChangeStatus. It
    /// is protected so that the icon subclass can set its base sprite name.
    /// </summary>
    protected ButtonModule mButtonModule = new ButtonModule();

	/// <summary>
	/// Set in the scene. It selects the ButtonType rule each frame and is the flag sent to the
	/// manager on click.
	/// </summary>
	public FactoryManager.FlagType flagType;
	public UIButton mUiButton;
	public UISprite mUiButtonSprite;
}
