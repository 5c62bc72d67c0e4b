using UnityEngine;

/// <summary>
/// VP command edit menu: the robot's option lists (CommandInfoEdit), the value being edited and
/// the option buttons of the edit menus.
/// </summary>
public class EditMenuModule
{
	private CommandInfoEdit		mCommandInfoEdit = new CommandInfoEdit();
	private CommandInfo.CmdInfo	mEditCmdInfo;

	private int		mSub1Index;
	private int		mSub2Index;
	private int		mLineIndex;

	// Option buttons by their mEditMenuIndex, collected from the edit menus on the first Open.
	private bool				mButtonEntry = false;
	private VpEditButtonSub[]	mSub1Button = new VpEditButtonSub[CommandInfoEdit.CommandSub1ListNum];
	private VpEditButtonSub[]	mSub2Button = new VpEditButtonSub[CommandInfoEdit.CommandSub2ListNum];
	private VpEditButtonSub[]	mLineButton = new VpEditButtonSub[CommandInfoEdit.LineSubListNum];

	//*********************************************************************
	// 初期化（武器１、武器２、脚部）
	//*********************************************************************
	public void Init(int weapon1, int weapon2, int leg)
	{
		mCommandInfoEdit.Init(weapon1, weapon2, leg);
	}

	//*********************************************************************
	// 選択肢の取得
	//*********************************************************************
	public CommandInfo.CommandSub1 GetCommandSub1List(CommandInfo.CommandType type, int index)
	{
		return mCommandInfoEdit.GetCommandSub1List(type, index);
	}
	public CommandInfo.CommandSub2 GetCommandSub2List(CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1, int index)
	{
		return mCommandInfoEdit.GetCommandSub2List(type, sub1, index);
	}

	//*********************************************************************
	// 編集中のコマンド情報
	//*********************************************************************
	public CommandInfo.CmdInfo GetEditCmdInfo()
	{
		return mEditCmdInfo;
	}

	//*********************************************************************
	// コマンド編集開始
	//*********************************************************************
	public void OpenCommandEdit(CommandInfo.CmdInfo cmdInfo)
	{
		EntryButton();
		mEditCmdInfo = cmdInfo;

		mSub1Index = GetSub1Index(cmdInfo, CommandInfoEdit.CommandSub1ListNum);
		mEditCmdInfo.cmdSub1 = GetCommandSub1List(cmdInfo.cmdType, mSub1Index);

		for (int i = 0; i < mSub1Button.Length; i++)
		{
			if (mSub1Button[i] != null)
			{
				mSub1Button[i].SetSpriteSub1(GetCommandSub1List(cmdInfo.cmdType, i));
			}
		}
		UpdateSub2(cmdInfo.cmdSub2);
	}

	// The slot of cmdInfo's cmdSub1 among the first count entries; a value not in the list falls back to slot 0.
	private int GetSub1Index(CommandInfo.CmdInfo cmdInfo, int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (GetCommandSub1List(cmdInfo.cmdType, i) == cmdInfo.cmdSub1)
			{
				return i;
			}
		}
		return 0;
	}

	//*********************************************************************
	// ライン編集開始
	//*********************************************************************
	public void OpenLineEdit(CommandInfo.CmdInfo cmdInfo)
	{
		EntryButton();
		mEditCmdInfo = cmdInfo;

		mLineIndex = GetSub1Index(cmdInfo, CommandInfoEdit.LineSubListNum);
		mEditCmdInfo.cmdSub1 = GetCommandSub1List(cmdInfo.cmdType, mLineIndex);

		// The plain line shows the line itself; Yes and No show their line marks.
		for (int i = 0; i < mLineButton.Length; i++)
		{
			if (mLineButton[i] != null)
			{
				CommandInfo.CommandSub1 sub1 = GetCommandSub1List(cmdInfo.cmdType, i);
				mLineButton[i].SetSpriteMain(cmdInfo.cmdType);
				if (sub1 != CommandInfo.CommandSub1.CommandSub1None)
				{
					mLineButton[i].SetSpriteName(CommandInfoEdit.mLineSpriteName[(int)sub1]);
				}
			}
		}
	}

	//*********************************************************************
	// コネクタ編集開始（選択肢なし）
	//*********************************************************************
	public void OpenConnectEdit(CommandInfo.CmdInfo cmdInfo)
	{
		mEditCmdInfo = cmdInfo;
	}

	//*********************************************************************
	// 選択肢の選択
	//*********************************************************************
	public void SetMenuSub1Index(int index)
	{
		mSub1Index = index;
		mEditCmdInfo.cmdSub1 = GetCommandSub1List(mEditCmdInfo.cmdType, index);
		// The sub2 list depends on sub1 (attack weapons).
		UpdateSub2(mEditCmdInfo.cmdSub2);
	}
	public void SetMenuSub2Index(int index)
	{
		mSub2Index = index;
		mEditCmdInfo.cmdSub2 = GetCommandSub2List(mEditCmdInfo.cmdType, mEditCmdInfo.cmdSub1, index);
	}
	public void SetMenuLineIndex(int index)
	{
		mLineIndex = index;
		mEditCmdInfo.cmdSub1 = GetCommandSub1List(mEditCmdInfo.cmdType, index);
	}

	//*********************************************************************
	// カーソルの親（選択中のボタン）
	//*********************************************************************
	public Transform GetCursor1Transform()
	{
		return GetButtonTransform(mSub1Button, mSub1Index);
	}
	public Transform GetCursor2Transform()
	{
		return GetButtonTransform(mSub2Button, mSub2Index);
	}
	public Transform GetCursorLineTransform()
	{
		return GetButtonTransform(mLineButton, mLineIndex);
	}

	//*********************************************************************
	// サブ２の選択肢を更新（同じ値があれば維持）
	//*********************************************************************
	private void UpdateSub2(CommandInfo.CommandSub2 sub2)
	{
		mSub2Index = 0;
		for (int i = 0; i < CommandInfoEdit.CommandSub2ListNum; i++)
		{
			if (GetCommandSub2List(mEditCmdInfo.cmdType, mEditCmdInfo.cmdSub1, i) == sub2)
			{
				mSub2Index = i;
				break;
			}
		}
		mEditCmdInfo.cmdSub2 = GetCommandSub2List(mEditCmdInfo.cmdType, mEditCmdInfo.cmdSub1, mSub2Index);

		for (int i = 0; i < mSub2Button.Length; i++)
		{
			if (mSub2Button[i] != null)
			{
				mSub2Button[i].SetSpriteSub2(GetCommandSub2List(mEditCmdInfo.cmdType, mEditCmdInfo.cmdSub1, i));
			}
		}
	}

	private Transform GetButtonTransform(VpEditButtonSub[] button, int index)
	{
		if (index >= 0 && index < button.Length && button[index] != null)
		{
			return button[index].transform;
		}
		return null;
	}

	//*********************************************************************
	// 編集メニューのボタンを登録
	//*********************************************************************
	private void EntryButton()
	{
		if (mButtonEntry)
		{
			return;
		}
		VisualProgramManager manager = SingletonMonoBehaviour<VisualProgramManager>.Instance;
		if (manager == null)
		{
			return;
		}
		EntryButton(manager.mEditMenuCommand.transform);
		EntryButton(manager.mEditMenuLine.transform);
		mButtonEntry = true;
	}

	private void EntryButton(Transform parent)
	{
		VpEditButtonSub button = parent.GetComponent<VpEditButtonSub>();
		if (button != null)
		{
			int index = button.GetEditMenuIndex();
			switch (button.flagType)
			{
			case VisualProgramManager.FlagType.SelectSub1:
				if (index >= 0 && index < mSub1Button.Length) mSub1Button[index] = button;
				break;
			case VisualProgramManager.FlagType.SelectSub2:
				if (index >= 0 && index < mSub2Button.Length) mSub2Button[index] = button;
				break;
			case VisualProgramManager.FlagType.SelectLine:
				if (index >= 0 && index < mLineButton.Length) mLineButton[index] = button;
				break;
			}
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			EntryButton(parent.GetChild(i));
		}
	}
}
