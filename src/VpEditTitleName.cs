/*
 * Sets a title sprite from a command type by indexing its own static name table.
 */
using UnityEngine;

public class VpEditTitleName : VpBase 
{
	/// <summary>
	/// Indexed by CommandInfo.CommandType cast to int; an entry with an empty name leaves the title
	/// sprite blank.
	/// </summary>
	public static string[] mTypeSpriteName = new string[]
	{
		string.Empty,							//! none,
		"IF_VP_W03_CE_N_ATT",					//! attack,
		"IF_VP_W03_CE_N_CHE",					//! check,
		"IF_VP_W03_CE_N_COU",					//! count,
		"IF_VP_W03_CE_N_SER",					//! search,
		"IF_VP_W03_CE_N_DIS",					//! dischange,
		"IF_VP_W03_CE_N_MOV",					//! move,
		"IF_VP_W03_CE_N_RAN",
		"IF_VP_W03_CE_N_TUR",					//! turn,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
	};

	public UISprite mSprite;

    public override void Start()
    {
    }

    void Update()
    {

    }

	public void SetSpriteIndex(CommandInfo.CommandType type)
	{
		// A type past the end of the table leaves the current sprite name unchanged.
		if(mTypeSpriteName.Length > (int)type)
		{
			mSprite.spriteName = mTypeSpriteName[(int)type];
		}
	}
}
