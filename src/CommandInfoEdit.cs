/*
 * Holds the option tables for a command editor: for each command type, which first-level options
 * (sub1) and second-level values (sub2) may be chosen, plus static sprite-name tables for drawing
 * them. Init builds every table from the two equipped weapon kinds and the leg value, and must run
 * before any getter or check, because the tables stay null until then. GetCommandSub1List and
 * GetCommandSub2List read one slot, while CheckIntegritySub1 and CheckIntegritySub2 search a whole
 * row to tell whether a value is allowed. For the attack type, sub2 lookups go to a per-weapon
 * table chosen by the sub1 value instead of the shared table.
 */
using UnityEngine;

public class CommandInfoEdit
	{
		/// <summary>
		/// Slots per type row in commandSub1List; Init fills at most seven of them (the check row),
		/// and CheckIntegritySub1 scans all ten.
		/// </summary>
		public const int CommandSub1ListNum = 10;
		/// <summary>
		/// Slots per type row in the three sub2 tables; the check row in Init fills all ten, so an
		/// eleventh value written there would throw IndexOutOfRangeException.
		/// </summary>
		public const int CommandSub2ListNum = 10;
		public const int LineSubListNum = 3;
	/// <summary>
	/// Twenty-nine entries: twenty-eight copies of one sprite name followed by an empty string at
	/// index 28.
	/// </summary>
	public static string[] mSelectSpriteName = new string[]{"IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL","IF_VP_W03_SEL",string.Empty};
	/// <summary>
	/// Twenty-nine entries indexed 0 to 28: empty at both ends, CM_ names at 1 to 8, LN_ names at 9
	/// to 17 and CN_ names at 18 to 27; the 1 to 17 span lines up with the type rows Init fills in
	/// commandSub1List, with 9 to 17 being the rows that only get Yes and No.
	/// </summary>
	public static string[] mTypeSpriteName = new string[]
		{
			string.Empty,
			"IF_VP_W03_CM_ATT",
			"IF_VP_W03_CM_CHE",
			"IF_VP_W03_CM_COU",
			"IF_VP_W03_CM_SER",
			"IF_VP_W03_CM_DIS",
			"IF_VP_W03_CM_MOV",
			"IF_VP_W03_CM_RAN",
			"IF_VP_W03_CM_TUR",
			"IF_VP_W03_LN_H",
			"IF_VP_W03_LN_W",
			"IF_VP_W03_LN_LT",
			"IF_VP_W03_LN_RT",
			"IF_VP_W03_LN_RU",
			"IF_VP_W03_LN_LU",
			"IF_VP_W03_LN_CR",
			"IF_VP_W03_LN_RH",
			"IF_VP_W03_LN_LH",
			"IF_VP_W03_CN_OST",
			"IF_VP_W03_CN_O1",
			"IF_VP_W03_CN_O2",
			"IF_VP_W03_CN_O3",
			"IF_VP_W03_CN_O4",
			"IF_VP_W03_CN_IST",
			"IF_VP_W03_CN_I1",
			"IF_VP_W03_CN_I2",
			"IF_VP_W03_CN_I3",
			"IF_VP_W03_CN_I4",
			string.Empty
		};
	/// <summary>
	/// Same 29-entry layout as mTypeSpriteName: one CE_ISL name for indexes 1 to 8, one LE_ISE name
	/// for 9 to 27, empty at 0 and 28.
	/// </summary>
	public static string[] mTypeSpriteEnableName = new string[]
		{
			string.Empty,
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_CE_ISL",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			"IF_VP_W03_LE_ISE",
			string.Empty
		};
	/// <summary>
	/// Twenty-eight entries, non-empty only at 26 and 27, which are exactly the two indexes left
	/// empty at the end of mSub1SpriteName.
	/// </summary>
	public static string[] mLineSpriteName = new string[]
		{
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
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"IF_VP_W03_LE_YES",
			"IF_VP_W03_LE_NO"
		};
	/// <summary>
	/// Twenty-eight entries, empty at 0, 26 and 27; several names repeat (WPN1, WPN2, NO, BACK), so
	/// one sprite serves more than one index.
	/// </summary>
	public static string[] mSub1SpriteName = new string[]
		{
			string.Empty,
			"IF_VP_W03_CE_WPN1",
			"IF_VP_W03_CE_WPN2",
			"IF_VP_W03_CE_TIME",
			"IF_VP_W03_CE_SLF_E",
			"IF_VP_W03_CE_SLF_D",
			"IF_VP_W03_CE_ENE_E",
			"IF_VP_W03_CE_ENE_D",
			"IF_VP_W03_CE_WPN1",
			"IF_VP_W03_CE_WPN2",
			"IF_VP_W03_CE_NO",
			"IF_VP_W03_CE_FRONT",
			"IF_VP_W03_CE_FR_R",
			"IF_VP_W03_CE_BK_R",
			"IF_VP_W03_CE_BACK",
			"IF_VP_W03_CE_BK_L",
			"IF_VP_W03_CE_FR_L",
			"IF_VP_W03_CE_ENMY",
			"IF_VP_W03_CE_AT_RB",
			"IF_VP_W03_CE_AT_BT",
			"IF_VP_W03_CE_FWRD",
			"IF_VP_W03_CE_BACK",
			"IF_VP_W03_CE_DASH",
			"IF_VP_W03_CE_NO",
			"IF_VP_W03_CE_LEFT",
			"IF_VP_W03_CE_RIGHT",
			string.Empty,
			string.Empty
		};
	/// <summary>
	/// Sixty-two entries, empty at 0; the 1H to 8H run is followed by a second 1H to 6H run, so
	/// those sprites are shared across indexes.
	/// </summary>
	public static string[] mSub2SpriteName = new string[]
		{
			string.Empty,
			"IF_VP_W03_CE_USE",
			"IF_VP_W03_CE_0PD",
			"IF_VP_W03_CE_10PD",
			"IF_VP_W03_CE_20PD",
			"IF_VP_W03_CE_30PD",
			"IF_VP_W03_CE_40PD",
			"IF_VP_W03_CE_50PD",
			"IF_VP_W03_CE_60PD",
			"IF_VP_W03_CE_70PD",
			"IF_VP_W03_CE_80PD",
			"IF_VP_W03_CE_90PD",
			"IF_VP_W03_CE_1C",
			"IF_VP_W03_CE_2C",
			"IF_VP_W03_CE_3C",
			"IF_VP_W03_CE_4C",
			"IF_VP_W03_CE_5C",
			"IF_VP_W03_CE_6C",
			"IF_VP_W03_CE_7C",
			"IF_VP_W03_CE_8C",
			"IF_VP_W03_CE_9C",
			"IF_VP_W03_CE_ENMY",
			"IF_VP_W03_CE_THING",
			"IF_VP_W03_CE_AT_RB",
			"IF_VP_W03_CE_AT_BT",
			"IF_VP_W03_CE_1H",
			"IF_VP_W03_CE_2H",
			"IF_VP_W03_CE_3H",
			"IF_VP_W03_CE_4H",
			"IF_VP_W03_CE_5H",
			"IF_VP_W03_CE_6H",
			"IF_VP_W03_CE_7H",
			"IF_VP_W03_CE_8H",
			"IF_VP_W03_CE_1H",
			"IF_VP_W03_CE_2H",
			"IF_VP_W03_CE_3H",
			"IF_VP_W03_CE_4H",
			"IF_VP_W03_CE_5H",
			"IF_VP_W03_CE_6H",
			"IF_VP_W03_CE_13P",
			"IF_VP_W03_CE_25P",
			"IF_VP_W03_CE_38P",
			"IF_VP_W03_CE_50P",
			"IF_VP_W03_CE_63P",
			"IF_VP_W03_CE_75P",
			"IF_VP_W03_CE_88P",
			"IF_VP_W03_CE_100P",
			"IF_VP_W03_CE_1S",
			"IF_VP_W03_CE_2S",
			"IF_VP_W03_CE_3S",
			"IF_VP_W03_CE_4S",
			"IF_VP_W03_CE_5S",
			"IF_VP_W03_CE_RMV",
			"IF_VP_W03_CE_10P",
			"IF_VP_W03_CE_20P",
			"IF_VP_W03_CE_30P",
			"IF_VP_W03_CE_40P",
			"IF_VP_W03_CE_50P",
			"IF_VP_W03_CE_60P",
			"IF_VP_W03_CE_70P",
			"IF_VP_W03_CE_80P",
			"IF_VP_W03_CE_90P"
		};
	/// <summary>
	/// Allowed sub1 values by [command type, slot]; CommandSub1None marks a free slot, and filled
	/// slots need not start at 0 (rows 9 to 17 leave slot 0 free).
	/// </summary>
	private CommandInfo.CommandSub1[,] commandSub1List;
	/// <summary>
	/// Allowed sub2 values by [command type, slot] for every type whose lookup does not go to a
	/// weapon table.
	/// </summary>
	private CommandInfo.CommandSub2[,] commandSub2List;
	/// <summary>
	/// Attack sub2 values when weapon 1 is chosen; sized like commandSub2List, but Init fills only
	/// its row 1.
	/// </summary>
	private CommandInfo.CommandSub2[,] commandSub2List_Weapon1;
	/// <summary>
	/// Counterpart of commandSub2List_Weapon1 for weapon 2, filled by the same rules from the
	/// weapon2 argument.
	/// </summary>
	private CommandInfo.CommandSub2[,] commandSub2List_Weapon2;
	private void Start()
		{
		}
		private void Update()
		{
		}
		/// <summary>
		/// Rebuilds all four tables from scratch, so a second call discards earlier contents.
		/// weapon1 and weapon2 are compared with RobotParam.WeaponKind values, and a leg of 0 adds
		/// the dash move. Rows are written by hard-coded number up to 17, so CommandTypeNum must be
		/// above 17.
		/// </summary>
		public void Init(int weapon1, int weapon2, int leg)
		{
			// Every slot of every table is reset to None first, so any slot not named below reads
			// as free.
			this.commandSub1List = new CommandInfo.CommandSub1[(int)CommandInfo.CommandType.CommandTypeNum, CommandSub1ListNum];
			for (int i = 0; i < (int)CommandInfo.CommandType.CommandTypeNum; i++)
			{
				for (int j = 0; j < CommandSub1ListNum; j++)
				{
					this.commandSub1List[i, j] = CommandInfo.CommandSub1.CommandSub1None;
				}
			}
			this.commandSub2List = new CommandInfo.CommandSub2[(int)CommandInfo.CommandType.CommandTypeNum, CommandSub2ListNum];
			for (int i = 0; i < (int)CommandInfo.CommandType.CommandTypeNum; i++)
			{
				for (int j = 0; j < CommandSub2ListNum; j++)
				{
					this.commandSub2List[i, j] = CommandInfo.CommandSub2.CommandSub2None;
				}
			}
			this.commandSub2List_Weapon1 = new CommandInfo.CommandSub2[(int)CommandInfo.CommandType.CommandTypeNum, CommandSub2ListNum];
			for (int i = 0; i < (int)CommandInfo.CommandType.CommandTypeNum; i++)
			{
				for (int j = 0; j < CommandSub2ListNum; j++)
				{
					this.commandSub2List_Weapon1[i, j] = CommandInfo.CommandSub2.CommandSub2None;
				}
			}
			this.commandSub2List_Weapon2 = new CommandInfo.CommandSub2[(int)CommandInfo.CommandType.CommandTypeNum, CommandSub2ListNum];
			for (int i = 0; i < (int)CommandInfo.CommandType.CommandTypeNum; i++)
			{
				for (int j = 0; j < CommandSub2ListNum; j++)
				{
					this.commandSub2List_Weapon2[i, j] = CommandInfo.CommandSub2.CommandSub2None;
				}
			}
			// Row 1 offers two sub1 options, and each one selects which weapon table supplies the
			// sub2 values.
			this.commandSub1List[1, 0] = CommandInfo.CommandSub1.CommandSub1AttackWpn1;
			this.commandSub1List[1, 1] = CommandInfo.CommandSub1.CommandSub1AttackWpn2;
			// These flags record whether a weapon kind matched a special case, so the plain
			// default further down applies only when neither case did.
			bool weapon1Set = false;
			bool weapon2Set = false;
			// Laser: nine percentage values, 10p to 90p, go into slots 0 to 8; slot 9 stays None.
			if (weapon1 == (int)RobotParam.WeaponKind.L_ARM_LASER)
			{
				this.commandSub2List_Weapon1[1, 0] = CommandInfo.CommandSub2.CommandSub2Attack10p;
				this.commandSub2List_Weapon1[1, 1] = CommandInfo.CommandSub2.CommandSub2Attack20p;
				this.commandSub2List_Weapon1[1, 2] = CommandInfo.CommandSub2.CommandSub2Attack30p;
				this.commandSub2List_Weapon1[1, 3] = CommandInfo.CommandSub2.CommandSub2Attack40p;
				this.commandSub2List_Weapon1[1, 4] = CommandInfo.CommandSub2.CommandSub2Attack50p;
				this.commandSub2List_Weapon1[1, 5] = CommandInfo.CommandSub2.CommandSub2Attack60p;
				this.commandSub2List_Weapon1[1, 6] = CommandInfo.CommandSub2.CommandSub2Attack70p;
				this.commandSub2List_Weapon1[1, 7] = CommandInfo.CommandSub2.CommandSub2Attack80p;
				this.commandSub2List_Weapon1[1, 8] = CommandInfo.CommandSub2.CommandSub2Attack90p;
				weapon1Set = true;
			}
			if (weapon2 == (int)RobotParam.WeaponKind.L_ARM_LASER)
			{
				this.commandSub2List_Weapon2[1, 0] = CommandInfo.CommandSub2.CommandSub2Attack10p;
				this.commandSub2List_Weapon2[1, 1] = CommandInfo.CommandSub2.CommandSub2Attack20p;
				this.commandSub2List_Weapon2[1, 2] = CommandInfo.CommandSub2.CommandSub2Attack30p;
				this.commandSub2List_Weapon2[1, 3] = CommandInfo.CommandSub2.CommandSub2Attack40p;
				this.commandSub2List_Weapon2[1, 4] = CommandInfo.CommandSub2.CommandSub2Attack50p;
				this.commandSub2List_Weapon2[1, 5] = CommandInfo.CommandSub2.CommandSub2Attack60p;
				this.commandSub2List_Weapon2[1, 6] = CommandInfo.CommandSub2.CommandSub2Attack70p;
				this.commandSub2List_Weapon2[1, 7] = CommandInfo.CommandSub2.CommandSub2Attack80p;
				this.commandSub2List_Weapon2[1, 8] = CommandInfo.CommandSub2.CommandSub2Attack90p;
				weapon2Set = true;
			}
			// Rifle or shield: Use in slot 0 and Rmv in slot 1.
			if (weapon1 == (int)RobotParam.WeaponKind.L_ARM_RIFLE || weapon1 == (int)RobotParam.WeaponKind.R_ARM_SHIELD)
			{
				this.commandSub2List_Weapon1[1, 0] = CommandInfo.CommandSub2.CommandSub2AttackUse;
				this.commandSub2List_Weapon1[1, 1] = CommandInfo.CommandSub2.CommandSub2AttackRmv;
				weapon1Set = true;
			}
			if (weapon2 == (int)RobotParam.WeaponKind.L_ARM_RIFLE || weapon2 == (int)RobotParam.WeaponKind.R_ARM_SHIELD)
			{
				this.commandSub2List_Weapon2[1, 0] = CommandInfo.CommandSub2.CommandSub2AttackUse;
				this.commandSub2List_Weapon2[1, 1] = CommandInfo.CommandSub2.CommandSub2AttackRmv;
				weapon2Set = true;
			}
			// Any other kind gets Use alone. Example: weapon1 = L_ARM_RIFLE and weapon2 =
			// R_OPT_RADER give weapon 1 [Use, Rmv, None, ...] and weapon 2 [Use, None, ...].
			if (!weapon1Set)
			{
				this.commandSub2List_Weapon1[1, 0] = CommandInfo.CommandSub2.CommandSub2AttackUse;
			}
			if (!weapon2Set)
			{
				this.commandSub2List_Weapon2[1, 0] = CommandInfo.CommandSub2.CommandSub2AttackUse;
			}
			// Row 2 gets seven sub1 options and ten percentage values from 0p to 90p, which fill
			// the sub2 row completely.
			this.commandSub1List[2, 0] = CommandInfo.CommandSub1.CommandSub1CheckTime;
			this.commandSub1List[2, 1] = CommandInfo.CommandSub1.CommandSub1CheckSlfE;
			this.commandSub1List[2, 2] = CommandInfo.CommandSub1.CommandSub1CheckSlfD;
			this.commandSub1List[2, 3] = CommandInfo.CommandSub1.CommandSub1CheckEndE;
			this.commandSub1List[2, 4] = CommandInfo.CommandSub1.CommandSub1CheckEndD;
			this.commandSub1List[2, 5] = CommandInfo.CommandSub1.CommandSub1CheckWpn1;
			this.commandSub1List[2, 6] = CommandInfo.CommandSub1.CommandSub1CheckWpn2;
			this.commandSub2List[2, 0] = CommandInfo.CommandSub2.CommandSub2Check0p;
			this.commandSub2List[2, 1] = CommandInfo.CommandSub2.CommandSub2Check10p;
			this.commandSub2List[2, 2] = CommandInfo.CommandSub2.CommandSub2Check20p;
			this.commandSub2List[2, 3] = CommandInfo.CommandSub2.CommandSub2Check30p;
			this.commandSub2List[2, 4] = CommandInfo.CommandSub2.CommandSub2Check40p;
			this.commandSub2List[2, 5] = CommandInfo.CommandSub2.CommandSub2Check50p;
			this.commandSub2List[2, 6] = CommandInfo.CommandSub2.CommandSub2Check60p;
			this.commandSub2List[2, 7] = CommandInfo.CommandSub2.CommandSub2Check70p;
			this.commandSub2List[2, 8] = CommandInfo.CommandSub2.CommandSub2Check80p;
			this.commandSub2List[2, 9] = CommandInfo.CommandSub2.CommandSub2Check90p;
			// Row 3 has a single sub1 option, with counts 1 to 9 in slots 0 to 8.
			this.commandSub1List[3, 0] = CommandInfo.CommandSub1.CommandSub1Count_;
			this.commandSub2List[3, 0] = CommandInfo.CommandSub2.CommandSub2Count1cnt;
			this.commandSub2List[3, 1] = CommandInfo.CommandSub2.CommandSub2Count2cnt;
			this.commandSub2List[3, 2] = CommandInfo.CommandSub2.CommandSub2Count3cnt;
			this.commandSub2List[3, 3] = CommandInfo.CommandSub2.CommandSub2Count4cnt;
			this.commandSub2List[3, 4] = CommandInfo.CommandSub2.CommandSub2Count5cnt;
			this.commandSub2List[3, 5] = CommandInfo.CommandSub2.CommandSub2Count6cnt;
			this.commandSub2List[3, 6] = CommandInfo.CommandSub2.CommandSub2Count7cnt;
			this.commandSub2List[3, 7] = CommandInfo.CommandSub2.CommandSub2Count8cnt;
			this.commandSub2List[3, 8] = CommandInfo.CommandSub2.CommandSub2Count9cnt;
			// Row 4: six directions in sub1 and four targets in sub2.
			this.commandSub1List[4, 0] = CommandInfo.CommandSub1.CommandSub1DirsFront;
			this.commandSub1List[4, 1] = CommandInfo.CommandSub1.CommandSub1DirsFrR;
			this.commandSub1List[4, 2] = CommandInfo.CommandSub1.CommandSub1DirsBkR;
			this.commandSub1List[4, 3] = CommandInfo.CommandSub1.CommandSub1DirsBack;
			this.commandSub1List[4, 4] = CommandInfo.CommandSub1.CommandSub1DirsBkL;
			this.commandSub1List[4, 5] = CommandInfo.CommandSub1.CommandSub1DirsFrL;
			this.commandSub2List[4, 0] = CommandInfo.CommandSub2.CommandSub2DirsEnmy;
			this.commandSub2List[4, 1] = CommandInfo.CommandSub2.CommandSub2DirsThing;
			this.commandSub2List[4, 2] = CommandInfo.CommandSub2.CommandSub2DirsAtRb;
			this.commandSub2List[4, 3] = CommandInfo.CommandSub2.CommandSub2DirsAtBt;
			// Row 5: three sub1 options with distances of 1 to 5 hex.
			this.commandSub1List[5, 0] = CommandInfo.CommandSub1.CommandSub1DissEnmy;
			this.commandSub1List[5, 1] = CommandInfo.CommandSub1.CommandSub1DissAtRb;
			this.commandSub1List[5, 2] = CommandInfo.CommandSub1.CommandSub1DissAtBt;
			this.commandSub2List[5, 0] = CommandInfo.CommandSub2.CommandSub2Diss1hex;
			this.commandSub2List[5, 1] = CommandInfo.CommandSub2.CommandSub2Diss2hex;
			this.commandSub2List[5, 2] = CommandInfo.CommandSub2.CommandSub2Diss3hex;
			this.commandSub2List[5, 3] = CommandInfo.CommandSub2.CommandSub2Diss4hex;
			this.commandSub2List[5, 4] = CommandInfo.CommandSub2.CommandSub2Diss5hex;
			// A radar on either weapon extends the distances to 8 hex in slots 5 to 7; without it
			// those slots stay None, so CheckIntegritySub2 rejects 6 to 8 hex.
			if (weapon1 == (int)RobotParam.WeaponKind.R_OPT_RADER || weapon2 == (int)RobotParam.WeaponKind.R_OPT_RADER)
			{
				this.commandSub2List[5, 5] = CommandInfo.CommandSub2.CommandSub2Diss6hex;
				this.commandSub2List[5, 6] = CommandInfo.CommandSub2.CommandSub2Diss7hex;
				this.commandSub2List[5, 7] = CommandInfo.CommandSub2.CommandSub2Diss8hex;
			}
			this.commandSub1List[6, 0] = CommandInfo.CommandSub1.CommandSub1MoveFwrd;
			this.commandSub1List[6, 1] = CommandInfo.CommandSub1.CommandSub1MoveBack;
			// Dash is offered only when leg is 0; for any other leg, slot 2 of row 6 stays None.
			if (leg == 0)
			{
				this.commandSub1List[6, 2] = CommandInfo.CommandSub1.CommandSub1MoveDash;
			}
			this.commandSub2List[6, 0] = CommandInfo.CommandSub2.CommandSub2Move1hex;
			this.commandSub2List[6, 1] = CommandInfo.CommandSub2.CommandSub2Move2hex;
			this.commandSub2List[6, 2] = CommandInfo.CommandSub2.CommandSub2Move3hex;
			this.commandSub2List[6, 3] = CommandInfo.CommandSub2.CommandSub2Move4hex;
			this.commandSub2List[6, 4] = CommandInfo.CommandSub2.CommandSub2Move5hex;
			this.commandSub2List[6, 5] = CommandInfo.CommandSub2.CommandSub2Move6hex;
			// Row 7: one sub1 option with eight chance values from 13p to 100p.
			this.commandSub1List[7, 0] = CommandInfo.CommandSub1.CommandSub1Random_;
			this.commandSub2List[7, 0] = CommandInfo.CommandSub2.CommandSub2Random13p;
			this.commandSub2List[7, 1] = CommandInfo.CommandSub2.CommandSub2Random25p;
			this.commandSub2List[7, 2] = CommandInfo.CommandSub2.CommandSub2Random38p;
			this.commandSub2List[7, 3] = CommandInfo.CommandSub2.CommandSub2Random50p;
			this.commandSub2List[7, 4] = CommandInfo.CommandSub2.CommandSub2Random63p;
			this.commandSub2List[7, 5] = CommandInfo.CommandSub2.CommandSub2Random75p;
			this.commandSub2List[7, 6] = CommandInfo.CommandSub2.CommandSub2Random88p;
			this.commandSub2List[7, 7] = CommandInfo.CommandSub2.CommandSub2Random100p;
			// Row 8: right or left, 1 to 5 steps.
			this.commandSub1List[8, 0] = CommandInfo.CommandSub1.CommandSub1TurnRight;
			this.commandSub1List[8, 1] = CommandInfo.CommandSub1.CommandSub1TurnLeft;
			this.commandSub2List[8, 0] = CommandInfo.CommandSub2.CommandSub2Turn1step;
			this.commandSub2List[8, 1] = CommandInfo.CommandSub2.CommandSub2Turn2step;
			this.commandSub2List[8, 2] = CommandInfo.CommandSub2.CommandSub2Turn3step;
			this.commandSub2List[8, 3] = CommandInfo.CommandSub2.CommandSub2Turn4step;
			this.commandSub2List[8, 4] = CommandInfo.CommandSub2.CommandSub2Turn5step;
			// Rows 9 to 17 each get Yes in slot 1 and No in slot 2, leaving slot 0 None; their
			// sub2 rows stay all None, as do row 0 and every row above 17.
			this.commandSub1List[9, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[9, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[10, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[10, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[11, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[11, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[12, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[12, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[13, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[13, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[14, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[14, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[15, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[15, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[16, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[16, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
			this.commandSub1List[17, 1] = CommandInfo.CommandSub1.CommandSub1LineYes;
			this.commandSub1List[17, 2] = CommandInfo.CommandSub1.CommandSub1LineNo;
		}
		/// <summary>
		/// Direct read of one slot: an index outside the table throws IndexOutOfRangeException, and
		/// a call before Init throws NullReferenceException.
		/// </summary>
		public CommandInfo.CommandSub1 GetCommandSub1List(int type, int index)
		{
			return this.commandSub1List[type, index];
		}
		/// <summary>
		/// Enum overload of the method above, casting type to its row number.
		/// </summary>
		public CommandInfo.CommandSub1 GetCommandSub1List(CommandInfo.CommandType type, int index)
		{
			return this.commandSub1List[(int)type, index];
		}
		/// <summary>
		/// For attack, a sub1 of Wpn1 or Wpn2 reads that weapon's table. Any other sub1 falls through
		/// to the shared row 1, which is all None.
		/// </summary>
		public CommandInfo.CommandSub2 GetCommandSub2List(int type, int sub1, int index)
		{
			// Only the attack row of the weapon tables is ever consulted, because the same type
			// value indexes them.
			if (type == (int)CommandInfo.CommandType.CommandTypeCmdAttack)
			{
				if (sub1 == (int)CommandInfo.CommandSub1.CommandSub1AttackWpn1)
				{
					return this.commandSub2List_Weapon1[type, index];
				}
				if (sub1 == (int)CommandInfo.CommandSub1.CommandSub1AttackWpn2)
				{
					return this.commandSub2List_Weapon2[type, index];
				}
			}
			return this.commandSub2List[type, index];
		}
		/// <summary>
		/// Passes the enum values through as integers to the overload above.
		/// </summary>
		public CommandInfo.CommandSub2 GetCommandSub2List(CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1, int index)
		{
			return this.GetCommandSub2List((int)type, (int)sub1, index);
		}
		/// <summary>
		/// Returns true when sub1 sits in any of the ten slots of the type's row. Searching for
		/// CommandSub1None succeeds whenever the row has a free slot, for example row 3, where only
		/// slot 0 is used.
		/// </summary>
		public bool CheckIntegritySub1(CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1)
		{
			for (int i = 0; i < CommandSub1ListNum; i++)
			{
				if (this.commandSub1List[(int)type, i] == sub1)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Follows the same routing as GetCommandSub2List: for attack, sub1 selects the weapon
		/// table to search, and an attack sub1 other than Wpn1 or Wpn2 returns false without
		/// reading the shared table. For every other type, sub1 is ignored and the shared row is
		/// searched. Example: with a laser as weapon 1, Attack with Wpn1 and Attack50p is found in
		/// slot 4 and returns true.
		/// </summary>
		public bool CheckIntegritySub2(CommandInfo.CommandType type, CommandInfo.CommandSub1 sub1, CommandInfo.CommandSub2 sub2)
		{
			for (int i = 0; i < CommandSub2ListNum; i++)
			{
				// The type and sub1 tests give the same result on every pass; only the slot i
				// advances.
				if (type == CommandInfo.CommandType.CommandTypeCmdAttack)
				{
					if (sub1 == CommandInfo.CommandSub1.CommandSub1AttackWpn1)
					{
						if (this.commandSub2List_Weapon1[(int)type, i] == sub2)
						{
							return true;
						}
					}
					else if (sub1 == CommandInfo.CommandSub1.CommandSub1AttackWpn2 && this.commandSub2List_Weapon2[(int)type, i] == sub2)
					{
						return true;
					}
				}
				else if (this.commandSub2List[(int)type, i] == sub2)
				{
					return true;
				}
			}
			return false;
		}
	}
