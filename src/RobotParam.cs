using UnityEngine;

/// <summary>
/// ロボットのパラメータ
/// One robot's battle state, built by RobotData.CreateRobotParam, plus the direction and weapon
/// mount tables shared by the battle, hangar and factory.
/// </summary>
public class RobotParam {

	public enum PARTS_TYPE {
		NONE,
		LEG,
		BODY,
		WEAPON1,
		WEAPON2,
	}

	// The value is the saved weapon index and the row of every weapon table, so the order is
	// fixed. L_OPT_NONE is the empty slot left after the atomic is fired.
	public enum WeaponKind {
		R_ARM_KNUCKLE = 0,	// 右アーム・ナックル
		R_ARM_CHAIN,		// 右アーム・チェーンウィップ
		R_ARM_POWER,		// 右アーム・パワーボール
		R_ARM_SHIELD,		// 右アーム・シールド
		R_OPT_RADER,		// 右オプション・レーダー
		R_OPT_MINE,			// 右オプション・マイン
		R_OPT_FLAME,		// 右オプション・フレイム
		R_OPT_SOLAR,		// 右オプション・ソーラー
		L_ARM_KNUCKLE,		// 左アーム・ナックル
		L_ARM_CANON,		// 左アーム・キャノン
		L_ARM_LASER,		// 左アーム・レーザー
		L_ARM_RIFLE,		// 左アーム・ライフル
		L_OPT_ENERGY,		// 左オプション・エナジータンク
		L_OPT_ATOMIC,		// 左オプション・アトミック
		L_OPT_MACHINE,		// 左オプション・マシンガン
		L_OPT_SPARK,		// 左オプション・スパーク
		L_OPT_MISSILE,		// 左オプション・ミサイル
		L_OPT_NONE,			// 左オプション・なし
		Num,
	}

	// Mount of each body's weapon slots: 0 right option, 1 right arm, 2 left option, 3 left arm.
	// Value + 2 is the part row of OffsetData.GetOffsetPassZ.
	public static int[] BodyWeapon1 = { 1, 3, 0, 1, 1, 3 };
	public static int[] BodyWeapon2 = { 3, 2, 2, 0, 2, 0 };

	// Map step of each direction, clockwise from F (up the screen): F, FR, BR, B, BL, FL.
	public static int[,] DirsValue = new int[,] {
		{  0, -2 },
		{  1, -1 },
		{  1,  1 },
		{  0,  2 },
		{ -1,  1 },
		{ -1, -1 },
	};

	// Facing angle in degrees, clockwise from +y.
	public static float[] DirsAngle = { 0.0f, 60.0f, 120.0f, 180.0f, 240.0f, 300.0f };

	// Angle from a cell centre to the neighbour centre in that direction (the map cells are wider
	// than high, so the side directions are not multiples of 60).
	public static float[] DirsShotAngle = { 0.0f, 63.435f, 116.565f, 180.0f, 243.435f, 296.565f };

	// Depth added to effects at the body: behind it when facing up, in front when facing down.
	public static float[] DirsDepthEffZ = { 0.005f, 0.005f, -0.005f, -0.005f, -0.005f, 0.005f };

	// Depth added to a hit effect on the target, so it is drawn in front of it.
	public static float[] DirsHitPosZ = { -0.005f, -0.005f, -0.005f, -0.005f, -0.005f, -0.005f };

	// Animator "direction" value, which is also the _Dnn number in the sprite names.
	public static int[] DirsChangeAnim = { 1, 2, 3, 4, 5, 6 };

	// パーツ
	public string	name;
	public int		legType;
	public int		legColor;
	public int		bodyType;
	public int		bodyColor;
	public int		Weapon1Type;
	public int		Weapon1Color;
	public int		Weapon2Type;
	public int		Weapon2Color;

	// 体力とエネルギー
	public float	HitPoint;
	public float	HitPointMax;
	public float	HitPointShield;
	public float	Energy;
	public float	EnergyMax;
	public float	FirePoint;

	// 武器の残り回数（-1は無制限）
	public int		Weapon1Num;
	public int		Weapon1NumMax;
	public int		Weapon2Num;
	public int		Weapon2NumMax;

	// 脚部の性能
	public float	waitEnergy;			// energy per 60 frames while standing by
	public float	turnSpeed;			// degrees per frame
	public float	turnEnergy;			// energy per 60 degrees
	public bool		isFly;
	public bool		isFlyEnergyDown;	// sinks to the ground when the energy runs out

	// 位置と向き
	public int		posX;
	public int		posY;
	public int		dir;
	public int		animDir;
	public float	rotationZ;

	public bool IsEnergyOut() {
		return	Energy <= 0.0f;
	}

	// A negative value charges. The energy stays within 0..EnergyMax.
	public void useEnergy( float energy ) {
		Energy	-= energy;
		if ( Energy < 0.0f ) {
			Energy	= 0.0f;
		}
		if ( Energy > EnergyMax ) {
			Energy	= EnergyMax;
		}
	}

	public bool checkEnergy( float energy ) {
		return	Energy >= energy;
	}

	public bool checkUseWeapon1() {
		return	IsUseWeapon( Weapon1Type, Weapon1Num );
	}

	public bool checkUseWeapon2() {
		return	IsUseWeapon( Weapon2Type, Weapon2Num );
	}

	public void UseWeapon1() {
		if ( Weapon1Num > 0 ) {
			Weapon1Num--;
		}
	}

	public void UseWeapon2() {
		if ( Weapon2Num > 0 ) {
			Weapon2Num--;
		}
	}

	// A knuckle is always usable: it also replaces a thrown shield or rifle, whose used-up count
	// stays in the slot.
	private static bool IsUseWeapon( int type, int num ) {
		if ( ( type < 0 ) || ( type >= (int)WeaponKind.L_OPT_NONE ) ) {
			return	false;
		}
		if ( ( type == (int)WeaponKind.R_ARM_KNUCKLE ) || ( type == (int)WeaponKind.L_ARM_KNUCKLE ) ) {
			return	true;
		}
		return	num != 0;
	}
}
