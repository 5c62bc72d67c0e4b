/*
 * An edit menu button that carries a second sprite next to the base button sprite. Pressing it
 * reports its menu index to the manager as a sub1, sub2 or line choice, depending on flagType.
 * Each frame the second sprite is switched Off while the manager is in the Option sequence and On
 * otherwise.
 */
using UnityEngine;

public class VpEditButtonSub : VpButtonBase
{
	public UISprite mUiButtonSprite2 = null;
	public int mEditMenuIndex = 0;

	private ButtonModule mButtonModule2 = new ButtonModule();

	public override void Awake()
	{
		ChangeStatus(ButtonModule.Status.On);
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();

		UpdateButtonColor2();
	}

	protected override void ButtonPushFlagSet()
	{
		// A button with no sprite name counts as blank, and pressing it reports nothing.
		if (GetSpriteName() != string.Empty)
		{
			if (flagType == VisualProgramManager.FlagType.SelectSub1)
			{
				GetManager().SetFlagSelectSub1(mEditMenuIndex);
			}
			if (flagType == VisualProgramManager.FlagType.SelectSub2)
			{
				GetManager().SetFlagSelectSub2(mEditMenuIndex);
			}
			if (flagType == VisualProgramManager.FlagType.SelectLine)
			{
				GetManager().SetFlagSelectLine(mEditMenuIndex);
			}
		}
	}

	public int GetEditMenuIndex()
	{
		return mEditMenuIndex;
	}

	public bool IsCmdSub1()
	{
		return (flagType == VisualProgramManager.FlagType.SelectSub1);
	}

	public void SetSpriteMain(CommandInfo.CommandType cmdIndex)
	{
		if (CommandInfoEdit.mTypeSpriteName.Length > (int)cmdIndex)
		{
			SetSpriteName(CommandInfoEdit.mTypeSpriteName[(int)cmdIndex]);
			SetSprite2Name(CommandInfoEdit.mTypeSpriteEnableName[(int)cmdIndex]);
		}
	}

	public void SetSpriteSub1(CommandInfo.CommandSub1 cmdIndex)
	{
		if (CommandInfoEdit.mSub1SpriteName.Length > (int)cmdIndex)
		{
			string spriteName = CommandInfoEdit.mSub1SpriteName[(int)cmdIndex];
			SetSpriteName(spriteName);
			// The second sprite is set only for sub entries that have a name, so a blank entry has
			// no second sprite either.
			SetSprite2Name(spriteName == string.Empty ? string.Empty : "IF_VP_W03_CE_ISL");
		}
	}

	public void SetSpriteSub2(CommandInfo.CommandSub2 cmdIndex)
	{
		if (CommandInfoEdit.mSub2SpriteName.Length > (int)cmdIndex)
		{
			string spriteName = CommandInfoEdit.mSub2SpriteName[(int)cmdIndex];
			SetSpriteName(spriteName);
			SetSprite2Name(spriteName == string.Empty ? string.Empty : "IF_VP_W03_CE_ISL");
		}
	}

	public void SetSprite2Name(string spriteName)
	{
		// Both sprites must be assigned; otherwise the call changes nothing, not even the second
		// button module's base name.
		if (mUiButtonSprite2 != null && mUiButton != null)
		{
			mUiButtonSprite2.spriteName = spriteName;

			mButtonModule2.SetBaseSpriteName(spriteName);
		}
	}

	/// <summary>
	/// Update calls this every frame, so the second sprite follows sequence changes without any
	/// separate call.
	/// </summary>
	void UpdateButtonColor2()
	{
		VisualProgramManager.VpSequence vpSeq = GetManager().GEtVpSeq();

		switch (vpSeq)
		{
			case VisualProgramManager.VpSequence.Option:
				ChangeStatus(ButtonModule.Status.Off, mUiButtonSprite2, mButtonModule2);
				break;

			default:
				ChangeStatus(ButtonModule.Status.On, mUiButtonSprite2, mButtonModule2);
				break;
		}
	}
}
