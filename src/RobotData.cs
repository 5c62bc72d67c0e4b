using UnityEngine;

/// <summary>
/// ロボットのパラメータデータ
/// Battle master data: weapon parameters and hit shapes, part stats, movement cost per leg and
/// terrain, and the battle length. All times are in frames (60 per second).
/// </summary>
public class RobotData {

	public enum HEIGHT_TYPE {
		GROUND_ONLY = 0,	// misses a flying robot
		GROUND_AIR,
	}

	// Clockwise from F; same order as RobotParam.DirsValue.
	public enum DIR_TYPE {
		F = 0,
		FR,
		BR,
		B,
		BL,
		FL,
	}

	// Same order as the leg parts (2 legs, crawler, 6 legs, hover, 4 wheels).
	public enum LEG_TYPE {
		Trin2 = 0,
		Crawl,
		Trin6,
		Hover,
		Quad,
	}

	// Terrain column of the movement table.
	public enum MAP_TYPE {
		Asphalt = 0,
		Frost,
		Desert1,
		Desert2,
		Ocean,
	}

	public struct WeaponParam {
		public float	power;			// damage (the solar and the energy tank: energy)
		public float	useEnergy;		// -2: the command picks 10-90% of GetEnergy()
		public int		frame;			// length of the attack action
		public float	useSpeed;		// shot speed in cells per 60 frames
		public int		heightType;		// HEIGHT_TYPE
		public bool		shieldEnable;	// passes through the shield
		public float	breaker;		// shield damage
		public float	fire;			// fire point added on hit
		public int		num;			// uses, -1 unlimited
	}

	public struct WeaponCollisionBase {
		public int		frame;			// first attack frame of this slot
		public float	size;			// hit radius factor
		public int		dir;			// direction relative to the facing
		public int		len;			// cells tested in front (0: no melee hit)
		public int		etc;			// 1: the hit is re-armed 10 frames later
	}

	private const int	COLLISION_SLOT	= 5;
	private const int	GAME_TIME		= 180 * GameManager.iFPS;	// 3 minutes
	private const float	ENERGY_BASE		= 100.0f;					// energy of a 100% laser
	private const float	SHIELD_POINT	= 200.0f;

	// power, useEnergy, frame, useSpeed, heightType, shieldEnable, breaker, fire, num
	private static float[,] WeaponTable = {
		{  60,  5, 30,  0, 1, 0, 30, 0.0f, -1 },		// R_ARM_KNUCKLE
		{  50,  8, 50,  0, 1, 0, 20, 0.0f, -1 },		// R_ARM_CHAIN
		{ 100, 15, 60,  0, 1, 0, 60, 0.0f, -1 },		// R_ARM_POWER
		{  80, 10, 40,  8, 1, 0, 40, 0.0f, -1 },		// R_ARM_SHIELD (thrown)
		{   0,  0,  1,  0, 1, 0,  0, 0.0f, -1 },		// R_OPT_RADER
		{ 150, 20, 30,  0, 0, 0, 50, 0.0f,  3 },		// R_OPT_MINE
		{  20, 15, 40,  0, 1, 0, 10, 0.8f, -1 },		// R_OPT_FLAME
		{ 0.05f, 0, 1, 0, 1, 0,  0, 0.0f, -1 },		// R_OPT_SOLAR (charges each frame)
		{  60,  5, 30,  0, 1, 0, 30, 0.0f, -1 },		// L_ARM_KNUCKLE
		{  90, 15, 40,  6, 1, 0, 40, 0.0f, 10 },		// L_ARM_CANON
		{  15, -2, 40, 15, 1, 0, 10, 0.0f, -1 },		// L_ARM_LASER (power x 1..9)
		{  50,  8, 30, 10, 1, 0, 20, 0.0f, 15 },		// L_ARM_RIFLE
		{ 150,  0, 30,  0, 1, 0,  0, 0.0f,  2 },		// L_OPT_ENERGY (charges)
		{   0, 50, 60,  3, 1, 1,  0, 0.0f,  1 },		// L_OPT_ATOMIC (damage by distance)
		{  15, 10, 40, 12, 1, 0,  5, 0.0f, 10 },		// L_OPT_MACHINE (3 shots)
		{  12, 10, 30,  8, 1, 0,  5, 0.0f, 10 },		// L_OPT_SPARK (4 shots)
		{ 100, 20, 40,  6, 1, 0, 40, 0.0f,  4 },		// L_OPT_MISSILE
		{   0,  0, 60,  0, 1, 0,  0, 0.0f,  0 },		// L_OPT_NONE (the emptied atomic slot: the atomic's attack runs on it)
	};

	// Slot 0 of each weapon: frame, size, dir, len, etc. The other slots are empty.
	private static float[,] CollisionTable = {
		{ 0, 1.0f, 0, 1, 0 },		// R_ARM_KNUCKLE
		{ 0, 1.0f, 0, 2, 1 },		// R_ARM_CHAIN
		{ 0, 2.0f, 0, 1, 0 },		// R_ARM_POWER
		{ 0, 0.3f, 0, 0, 0 },		// R_ARM_SHIELD
		{ 0, 0.0f, 0, 0, 0 },		// R_OPT_RADER
		{ 0, 0.0f, 0, 0, 0 },		// R_OPT_MINE
		{ 0, 1.0f, 0, 2, 0 },		// R_OPT_FLAME
		{ 0, 0.0f, 0, 0, 0 },		// R_OPT_SOLAR
		{ 0, 1.0f, 0, 1, 0 },		// L_ARM_KNUCKLE
		{ 0, 0.2f, 0, 0, 0 },		// L_ARM_CANON
		{ 0, 0.2f, 0, 0, 0 },		// L_ARM_LASER
		{ 0, 0.1f, 0, 0, 0 },		// L_ARM_RIFLE
		{ 0, 0.0f, 0, 0, 0 },		// L_OPT_ENERGY
		{ 0, 0.3f, 0, 0, 0 },		// L_OPT_ATOMIC
		{ 0, 0.1f, 0, 0, 0 },		// L_OPT_MACHINE
		{ 0, 0.1f, 0, 0, 0 },		// L_OPT_SPARK
		{ 0, 0.2f, 0, 0, 0 },		// L_OPT_MISSILE
		{ 0, 0.0f, 0, 0, 0 },		// L_OPT_NONE
	};

	// Per leg: hit point, turnSpeed, turnEnergy, waitEnergy.
	private static float[,] LegTable = {
		{ 300, 5, 1.0f, 1.0f },		// Trin2
		{ 400, 3, 1.5f, 1.2f },		// Crawl
		{ 350, 4, 1.2f, 1.1f },		// Trin6
		{ 200, 6, 0.8f, 1.5f },		// Hover
		{ 300, 5, 1.0f, 0.9f },		// Quad
	};

	// Per leg: frames per cell for forward, back and dash on each MAP_TYPE (index moveType*5 +
	// terrain), then the energy per cell for forward, back and dash (index 15 + moveType).
	private static float[,] MoveTable = {
		{ 20, 24, 28, 30, 20,  28, 32, 36, 40, 28,  10, 12, 14, 16, 10,  3.0f, 3.0f, 6.0f },	// Trin2
		{ 28, 28, 26, 26, 28,  34, 34, 32, 32, 34,  14, 14, 13, 13, 14,  4.0f, 4.0f, 8.0f },	// Crawl
		{ 24, 24, 24, 24, 24,  30, 30, 30, 30, 30,  12, 12, 12, 12, 12,  3.5f, 3.5f, 7.0f },	// Trin6
		{ 18, 18, 20, 20, 16,  24, 24, 26, 26, 22,   9,  9, 10, 10,  8,  4.0f, 4.0f, 8.0f },	// Hover
		{ 14, 22, 30, 34, 14,  20, 28, 36, 40, 20,   8, 11, 15, 17,  8,  2.5f, 2.5f, 5.0f },	// Quad
	};

	// Per body: hit point, energy.
	private static float[,] BodyTable = {
		{ 600, 1200 },
		{ 700, 1100 },
		{ 500, 1400 },
		{ 800, 1000 },
		{ 650, 1200 },
		{ 550, 1300 },
	};

	// Share of the damage that passes the shield, by the angle between the facing and the
	// attacker: front, front side, back side, back.
	private static float[] ShieldRateTable = { 0.25f, 0.5f, 0.75f, 1.0f };

	private WeaponParam[]			mWeaponParam;
	private WeaponCollisionBase[]	mWeaponCollision;

	//初期化
	public void Init() {
		int weaponCount	= WeaponTable.GetLength(0);
		mWeaponParam		= new WeaponParam[weaponCount];
		mWeaponCollision	= new WeaponCollisionBase[weaponCount];

		for ( int i = 0; i < weaponCount; i++ ) {
			mWeaponParam[i].power			= WeaponTable[i,0];
			mWeaponParam[i].useEnergy		= WeaponTable[i,1];
			mWeaponParam[i].frame			= (int)WeaponTable[i,2];
			mWeaponParam[i].useSpeed		= WeaponTable[i,3];
			mWeaponParam[i].heightType		= (int)WeaponTable[i,4];
			mWeaponParam[i].shieldEnable	= WeaponTable[i,5] != 0;
			mWeaponParam[i].breaker			= WeaponTable[i,6];
			mWeaponParam[i].fire			= WeaponTable[i,7];
			mWeaponParam[i].num				= (int)WeaponTable[i,8];

			mWeaponCollision[i].frame		= (int)CollisionTable[i,0];
			mWeaponCollision[i].size		= CollisionTable[i,1];
			mWeaponCollision[i].dir			= (int)CollisionTable[i,2];
			mWeaponCollision[i].len			= (int)CollisionTable[i,3];
			mWeaponCollision[i].etc			= (int)CollisionTable[i,4];
		}
	}

	public int GetGameTime() {
		return	GAME_TIME;
	}

	public float GetEnergy() {
		return	ENERGY_BASE;
	}

	public WeaponParam GetWeaponParam( int weapon ) {
		if ( ( weapon < 0 ) || ( weapon >= mWeaponParam.Length ) ) {
			return	new WeaponParam();
		}
		return	mWeaponParam[weapon];
	}

	// An unknown weapon or a slot past 0 returns an empty slot (frame 0), which ends the list.
	public WeaponCollisionBase GetWeaponCollistionBase( int weapon, int slot ) {
		if ( ( weapon < 0 ) || ( weapon >= mWeaponCollision.Length ) || ( slot != 0 ) ) {
			return	new WeaponCollisionBase();
		}
		return	mWeaponCollision[weapon];
	}

	public float GetRobotMove( int legType, int index ) {
		return	MoveTable[LegIndex( legType ), index];
	}

	/// <summary>
	/// hitDir is the angle from the hit point back to the attacker (GetAim), dir the robot's
	/// facing. Returns the share of the damage that gets through.
	/// </summary>
	public float GetShieldDamageRateAngle( float hitDir, int dir ) {
		float diff	= ( hitDir - RobotParam.DirsShotAngle[dir] ) % 360.0f;
		if ( diff < 0.0f ) {
			diff	+= 360.0f;
		}
		if ( diff > 180.0f ) {
			diff	= 360.0f - diff;
		}

		if ( diff < 30.0f ) {
			return	ShieldRateTable[0];
		}
		if ( diff < 90.0f ) {
			return	ShieldRateTable[1];
		}
		if ( diff < 150.0f ) {
			return	ShieldRateTable[2];
		}
		return	ShieldRateTable[3];
	}

	/// <summary>
	/// Builds the battle state of the robot chosen for this player slot. Position and direction
	/// are set later by RobotCharacter.Init.
	/// </summary>
	public RobotParam CreateRobotParam( SaveManager saveManager, int player, int mapType ) {
		RobotParam param	= new RobotParam();
		int robotIndex		= saveManager.GetVsSelectRobotIndex( player );

		param.name			= saveManager.GetRobotName( robotIndex );
		param.legType		= LegIndex( saveManager.GetRobotLegIndex( robotIndex ) );
		param.legColor		= saveManager.GetRobotLegColor( robotIndex );
		param.bodyType		= BodyIndex( saveManager.GetRobotBodyIndex( robotIndex ) );
		param.bodyColor		= saveManager.GetRobotBodyColor( robotIndex );
		param.Weapon1Type	= WeaponIndex( saveManager.GetRobotWeapon1Index( robotIndex ) );
		param.Weapon1Color	= saveManager.GetRobotWeapon1Color( robotIndex );
		param.Weapon2Type	= WeaponIndex( saveManager.GetRobotWeapon2Index( robotIndex ) );
		param.Weapon2Color	= saveManager.GetRobotWeapon2Color( robotIndex );

		param.HitPointMax	= BodyTable[param.bodyType,0] + LegTable[param.legType,0];
		param.HitPoint		= param.HitPointMax;
		param.EnergyMax		= BodyTable[param.bodyType,1];
		param.Energy		= param.EnergyMax;
		param.FirePoint		= 0.0f;

		param.HitPointShield	= 0.0f;
		if ( ( param.Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) ||
			 ( param.Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) ) {
			param.HitPointShield	= SHIELD_POINT;
		}

		param.Weapon1NumMax	= mWeaponParam[param.Weapon1Type].num;
		param.Weapon1Num	= param.Weapon1NumMax;
		param.Weapon2NumMax	= mWeaponParam[param.Weapon2Type].num;
		param.Weapon2Num	= param.Weapon2NumMax;

		param.turnSpeed		= LegTable[param.legType,1];
		param.turnEnergy	= LegTable[param.legType,2];
		param.waitEnergy	= LegTable[param.legType,3];
		param.isFly			= param.legType == (int)LEG_TYPE.Hover;
		param.isFlyEnergyDown	= param.isFly;

		return	param;
	}

	// Out-of-range part indices (an unfinished robot) fall back to part 0.
	private static int LegIndex( int index ) {
		return	( index >= 0 && index < LegTable.GetLength(0) ) ? index : 0;
	}

	private static int BodyIndex( int index ) {
		return	( index >= 0 && index < BodyTable.GetLength(0) ) ? index : 0;
	}

	private static int WeaponIndex( int index ) {
		return	( index >= 0 && index < WeaponTable.GetLength(0) ) ? index : (int)RobotParam.WeaponKind.L_OPT_NONE;
	}
}
