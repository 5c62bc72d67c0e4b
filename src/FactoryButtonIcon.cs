/*
 * Shows a part icon on one of up to six selection buttons and reports the button's index to the
 * manager when clicked. Each frame it compares the manager's sequence with the one cached in
 * mSeqIndex. Only when the sequence changes does it pick a sprite from the static tables by
 * mButtonIndex, with the weapon tables chosen by the current body index. The chosen name goes to
 * both the visible sprite and the ButtonModule's base sprite. After that, the tutorial play index
 * decides On or Off, and a click is forwarded only while the sprite name is non-empty.
 */
using UnityEngine;

public class FactoryButtonIcon : FactoryButtonBase
{
	public int mButtonIndex;
	public FactoryManager.FactorySequence mSeqIndex;

	/// <summary>
	/// Each table holds six entries indexed by mButtonIndex, so mButtonIndex must stay within 0 to
	/// 5. An empty entry leaves the slot without an icon, and ButtonPushFlagSet then ignores clicks
	/// on it.
	/// </summary>
	static string[] LegIconName = {
		"IF_FA_W01_P_2LE",
		"IF_FA_W01_P_CRA",
		"IF_FA_W01_P_6LE",
		"IF_FA_W01_P_HOV",
		"IF_FA_W01_P_4WH",
		string.Empty,
	};
	
	static string[] BodyIconName = {
		"IF_FA_W01_P_BO1",
		"IF_FA_W01_P_BO2",
		"IF_FA_W01_P_BO3",
		"IF_FA_W01_P_BO4",
		"IF_FA_W01_P_BO5",
		"IF_FA_W01_P_BO6",
	};
	
	static string[] WeaponRAIconName = {
		"IF_FA_W01_P_RAKN",
		"IF_FA_W01_P_RACH",
		"IF_FA_W01_P_RAPO",
		"IF_FA_W01_P_RASH",
		string.Empty,
		string.Empty,
	};
	
	static string[] WeaponROIconName = {
		"IF_FA_W01_P_RORA",
		"IF_FA_W01_P_ROMI",
		"IF_FA_W01_P_ROFL",
		"IF_FA_W01_P_ROSO",
		string.Empty,
		string.Empty,
	};
	
	static string[] WeaponLAIconName = {
		"IF_FA_W01_P_LAKN",
		"IF_FA_W01_P_LACA",
		"IF_FA_W01_P_LALA",
		"IF_FA_W01_P_LARI",
		string.Empty,
		string.Empty,
	};
	
	static string[] WeaponLOIconName = {
		"IF_FA_W01_P_LOEN",
		"IF_FA_W01_P_LOAT",
		"IF_FA_W01_P_LOMA",
		"IF_FA_W01_P_LOSP",
		"IF_FA_W01_P_LOMI",
		string.Empty,
	};

	public override void Awake()
	{
		base.Awake();
		this.ChangeStatus(ButtonModule.Status.On);
	}

	void Update()
	{
		UpdateIcon();
	}

	void UpdateIcon()
	{
		if (GetManager() != null)
		{
			FactoryManager.FactorySequence seq = GetManager().GetFactorySeq();
			// mSeqIndex caches the last sequence seen, so icons are rebuilt once per sequence
			// change. If its scene value already equals the current sequence, no icon is set until
			// the sequence changes.
			if (mSeqIndex != seq)
			{
				string spriteName = string.Empty;
				int bodyIndex = GetManager().GetBodyIndex();

				mSeqIndex = seq;
                switch (mSeqIndex)
				{
				// Option returns before the sprite is touched, so the previous icons stay visible
				// and the tutorial check below is skipped for that frame.
				case FactoryManager.FactorySequence.Option:
					return;
                case FactoryManager.FactorySequence.SelectPartsBody:
					spriteName = BodyIconName[mButtonIndex];
					break;
                case FactoryManager.FactorySequence.SelectPartsWeapon1:
					// Weapon1 table by body index: bodies 0, 3 and 4 use the RA table, 1 and 5 the
					// LA table, and 2 the RO table. Any other body index leaves the name empty.
					switch (bodyIndex)
					{
					case 0:
						spriteName = WeaponRAIconName[mButtonIndex];
						break;
					case 1:
						spriteName = WeaponLAIconName[mButtonIndex];
						break;
					case 2:
						spriteName = WeaponROIconName[mButtonIndex];
						break;
					case 3:
						spriteName = WeaponRAIconName[mButtonIndex];
						break;
					case 4:
						spriteName = WeaponRAIconName[mButtonIndex];
						break;
					case 5:
						spriteName = WeaponLAIconName[mButtonIndex];
						break;
					}
					break;
                case FactoryManager.FactorySequence.SelectPartsWeapon2:
					// For example, body 2 with button 3 takes entry 3 of the LO table. Bodies 1
					// and 4 also use LO, bodies 3 and 5 use RO, and body 0 uses LA.
					switch (bodyIndex)
					{
					case 0:
						spriteName = WeaponLAIconName[mButtonIndex];
						break;
					case 1:
						spriteName = WeaponLOIconName[mButtonIndex];
						break;
					case 2:
						spriteName = WeaponLOIconName[mButtonIndex];
						break;
					case 3:
						spriteName = WeaponROIconName[mButtonIndex];
						break;
					case 4:
						spriteName = WeaponLOIconName[mButtonIndex];
						break;
					case 5:
						spriteName = WeaponROIconName[mButtonIndex];
						break;
					}
					break;
                case FactoryManager.FactorySequence.SelectPartsLeg:
					spriteName = LegIconName[mButtonIndex];
					break;
				}
				// Sequences without a case, such as SelectMenu, arrive here with an empty name,
				// which clears the icon.
				this.SetSpriteName(spriteName);
                mButtonModule.SetBaseSpriteName(spriteName);
			}
            // Checked every frame. During the listed tutorial indices every button but index 0 is
            // switched Off, while index 0 keeps its current status; any other index switches all
            // buttons On.
            int tutorialIndex = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();
            switch (tutorialIndex)
            {
                case 206:
                case 207:
                case 210:
                case 211:
                case 214:
                case 215:
                case 218:
                case 219:
                    if (mButtonIndex != 0)
                    {
                        ChangeStatus(ButtonModule.Status.Off);
                    }
                    break;
                default:
                    ChangeStatus(ButtonModule.Status.On);
                    break;
            }
		}
    }

	public override void ButtonPushFlagSet()
	{
		if (GetSpriteName() != string.Empty)
		{
			GetManager().SetFlagButtonSelect(flagType, true, mButtonIndex);
		}
		
	}
}
