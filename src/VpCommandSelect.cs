/*
 * Shows a selection mark for a command cell. The mark appears only when the copied command info is
 * selected, with a sprite chosen by the command type, and is hidden otherwise.
 */
using UnityEngine;

public class VpCommandSelect : VpBase
{
	public int mBoardPosX;
	public int mBoardPosY;
	public CommandInfo.CmdInfo mCmdInfo;
	public string mSpriteName;

	public override void Start()
	{
		base.Start();

		mSpriteName = GetComponent<UISprite>().spriteName;

		UpdateSprite();
	}

	public void Init(int x, int y, CommandInfo.CmdInfo cmdInfo)
	{
		mBoardPosX = x;
		mBoardPosY = y;

		SetSpriteIndex(cmdInfo);
		UpdateSprite();
	}

	public void SetSpriteIndex(CommandInfo.CmdInfo cmdInfo)
	{
		mCmdInfo.SetInfo(cmdInfo);

		UpdateSprite();
	}

	void UpdateSprite()
	{
		int selectType = (int)mCmdInfo.cmdType;

		if (CommandInfoEdit.mTypeSpriteName.Length > selectType)
		{
			string spriteName = string.Empty;
			if(mCmdInfo.select)
			{
				spriteName = CommandInfoEdit.mSelectSpriteName[selectType];
			}

			// Because the last name is cached, the sprite is changed only when the choice changes;
			// an empty name disables the sprite.
			if(mSpriteName != spriteName)
			{
				mSpriteName = spriteName;
				if (spriteName == string.Empty)
				{
					GetComponent<UISprite>().enabled = false;
				}
				else
				{
					GetComponent<UISprite>().enabled = true;
					GetComponent<UISprite>().spriteName = spriteName;
				}
			}
		}
	}
}
