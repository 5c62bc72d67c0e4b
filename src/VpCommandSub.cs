/*
 * Drives one sprite of a command cell from a kind and an index. Each SetSpriteIndex overload
 * records which table to use and the index, and UpdateSprite looks up the name in the matching
 * CommandInfoEdit table.
 */
using UnityEngine;

public class VpCommandSub : VpBase
{
	public enum CmdInfoType
	{
		None = 0,
		Type,
		Sub1,
		Sub2,
		Line,
		Num,
	};
	/// <summary>
	/// None and Num match no case in UpdateSprite, so they give an empty name and hide the sprite.
	/// </summary>
	public CmdInfoType mType = CmdInfoType.None;
	public int mSpriteIndex = 0;
	private string mSpriteName;

	public override void Start()
	{
		base.Start();

		mSpriteName = GetComponent<UISprite>().spriteName;
	}

	public void SetSpriteIndex(CommandInfo.CommandType spriteIndex)
	{
		mType = CmdInfoType.Type;
		mSpriteIndex = (int)spriteIndex;

		UpdateSprite();
	}

	public void SetSpriteIndex(CommandInfo.CommandSub1 spriteIndex)
	{
		mType = CmdInfoType.Sub1;
		mSpriteIndex = (int)spriteIndex;

		UpdateSprite();
	}

	public void SetSpriteIndex(CommandInfo.CommandSub2 spriteIndex)
	{
		mType = CmdInfoType.Sub2;
		mSpriteIndex = (int)spriteIndex;

		UpdateSprite();
	}

	public void SetSpriteIndex(CmdInfoType type, int spriteIndex)
	{
		mType = type;
		mSpriteIndex = spriteIndex;

		UpdateSprite();
	}

	void UpdateSprite()
	{
		string spriteName = string.Empty;

		switch(mType)
		{
			case CmdInfoType.Type:
				// An index at or past the end of the table leaves the name empty, which hides the
				// sprite instead of throwing.
				if (CommandInfoEdit.mTypeSpriteName.Length > mSpriteIndex)
				{
					spriteName = CommandInfoEdit.mTypeSpriteName[mSpriteIndex];
				}
			break;

			case CmdInfoType.Sub1:
				if (CommandInfoEdit.mSub1SpriteName.Length > mSpriteIndex)
				{
					spriteName = CommandInfoEdit.mSub1SpriteName[mSpriteIndex];
				}
				break;

			case CmdInfoType.Sub2:
				if (CommandInfoEdit.mSub2SpriteName.Length > mSpriteIndex)
				{
					spriteName = CommandInfoEdit.mSub2SpriteName[mSpriteIndex];
				}
				break;

			case CmdInfoType.Line:
				if (CommandInfoEdit.mLineSpriteName.Length > mSpriteIndex)
				{
					spriteName = CommandInfoEdit.mLineSpriteName[mSpriteIndex];
				}
				break;
		}

		// mSpriteName is read from the sprite in Start; a later update that yields the same name
		// does no work.
		if (mSpriteName != spriteName)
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
