/*
 * Represents one command cell on a grid board. Init places the cell from its column and row, and
 * both Init and SetCmdInfo copy command info into child sprites for the type, two sub parts, a
 * line and a selection mark. Taps go to the manager, which opens a create dialog for an empty cell
 * and an edit dialog otherwise.
 */
using UnityEngine;

public class VpCommand : VpBase
{
	public VpCommandSub mCmdType;
	public VpCommandSub	mCmdSub1;
	public VpCommandSub mCmdSub2;
	public VpCommandSub mCmdLine;
	public VpCommandSelect mCmdSelect;

	public int mBoardPosX;
	public int mBoardPosY;
	public CommandInfo.CmdInfo mCmdInfo;
	public bool mTapFlag;
	public float mLastTapTime;

	public override void Start()
	{
		base.Start();

		gameObject.layer = 0;
	}

	public void Init(int x, int y, CommandInfo.CmdInfo cmdInfo)
	{
		mBoardPosX = x;
		mBoardPosY = y;

		mCmdInfo.SetInfo(cmdInfo);

		float baseX = -387;
		float linkX = 97;
		float baseY = 237;
		float linkY = -75;

		// Each column moves the cell 97 units right and each row 75 units down from (-387, 237);
		// for x = 2 and y = 1 the cell sits at (-193, 162).
		float posX = baseX + (x * linkX);
		float posY = baseY + (y * linkY);

		transform.localPosition = new Vector3(posX, posY);
		transform.localScale = new Vector3(0.79f, 0.79f);

		mCmdType.SetSpriteIndex(mCmdInfo.cmdType);
		mCmdSub1.SetSpriteIndex(mCmdInfo.cmdSub1);
		mCmdSub2.SetSpriteIndex(mCmdInfo.cmdSub2);
		// The line sprite is chosen by the first sub part's value, looked up in the line sprite
		// table.
		mCmdLine.SetSpriteIndex(VpCommandSub.CmdInfoType.Line, (int)mCmdInfo.cmdSub1);

		mCmdSelect.Init(x,y,mCmdInfo);
	}

	public void SetCmdInfo(CommandInfo.CmdInfo cmdInfo)
	{
		mCmdInfo.SetInfo(cmdInfo);

		mCmdType.SetSpriteIndex(mCmdInfo.cmdType);
		mCmdSub1.SetSpriteIndex(mCmdInfo.cmdSub1);
		mCmdSub2.SetSpriteIndex(mCmdInfo.cmdSub2);
		mCmdLine.SetSpriteIndex(VpCommandSub.CmdInfoType.Line, (int)mCmdInfo.cmdSub1);

		mCmdSelect.SetSpriteIndex(mCmdInfo);
	}

	public int GetPosX()
	{
		return mBoardPosX;
	}

	public int GetPosY()
	{
		return mBoardPosY;
	}

	void OnMouseDown()
	{
		GetManager().SetFlagOnMouseDown(this);
	}

	void OnMouseOver()
	{
		GetManager().SetFlagOnMouseOver(this);
	}

	void OnClick()
	{
		if(IsManager())
		{
			if (mCmdInfo.cmdType == CommandInfo.CommandType.CommandTypeNone)
			{
				GetManager().SetFlagOpenCreateVpCommand(this);
			}
			else
			{
				GetManager().SetFlagOpenEditVpCommand(this);
			}
		}
	}

	void OnMouseUpAsButton()
	{
		OnClick();
	}

	/// <summary>
	/// Two commands match when both grid coordinates are equal; their command info is not compared.
	/// </summary>
	public bool CheckTheSamePos(VpCommand command)
	{
		bool result = false;
		if (GetPosX() == command.GetPosX() &&
			GetPosY() == command.GetPosY())
		{
			result = true;
		}

		return result;
	}
}
