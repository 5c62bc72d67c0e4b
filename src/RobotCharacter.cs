/*
 * Runs one robot in a hex-grid battle, frame by frame. Update applies queued damage, fire, wait
 * drain and solar charge first. It then places the parts, starts the next routine command when one
 * is pending, and steps the current move, attack or turn until it reports done. Attack commands go
 * through attackFuncTbl, indexed by weapon kind. Most handlers only arm RequestTimerModule timers,
 * and UpdateCheckShot polls those timers each frame to spawn shots, effects and throws. In result
 * mode the same object is driven instead by BackupRecord snapshots queued through SetResult and
 * replayed by UpdateResult. Start must run before any attack, and SetTargetRobot before Init.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two kinds of state. robotAction is the state machine's current state. robotActionData
/// holds the scratch values of whichever action is running.
/// </summary>
public class RobotCharacter : VsBase {
	/// <summary>
	/// These are the states switched on in Update. None means idle and ready to ask the routine for
	/// the next command. RobotSequenceNum is only a count and is never assigned as a state in the
	/// shown code.
	/// </summary>
	public enum RobotAction {
		RobotActionNone,
		RobotActionWait,
		RobotActionMove,
		RobotActionAttack,
		RobotActionTurn,
		RobotActionStartWait,
		RobotActionBreak,
		RobotActionEnergyOut,	// エネルギー0で行動終了
		RobotActionShieldBreak,
		RobotSequenceNum
	}

	/// <summary>
	/// Pairs a weapon kind with its handler. Lookups index the table directly by the weapon-kind
	/// integer, so weaponKind is only a label and entry order is what counts.
	/// </summary>
	private struct AttackFuncData {
		public RobotParam.WeaponKind	weaponKind;
		public AttackExecute			Exe;

		public AttackFuncData( RobotParam.WeaponKind s, AttackExecute e ) {
			weaponKind	= s;
			Exe			= e;
		}
	}

	private struct QueueCommandFuncData {
		public CommandInfo.CommandType	cmdType;
		public QueueExecute				Exe;

		public QueueCommandFuncData( CommandInfo.CommandType s, QueueExecute e ) {
			cmdType	= s;
			Exe		= e;
		}
	}

	/// <summary>
	/// Selects which movement animation and sound SetAnimMove starts. Num is a count, not a state.
	/// </summary>
	public enum MoveType {
		Stop,
		Walk,
		Dash,
		Back,
		Num,
	}

	private delegate void AttackExecute( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 );
	private delegate void QueueExecute( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 );

	/// <summary>
	/// Scratch data shared between the Start* setup calls and the IsActionMove, IsActionAttack and
	/// IsActionTurn steppers. isAction stays true while an action runs, and the stepper returning
	/// false tells Update to go idle.
	/// </summary>
	public struct RobotActionData {
		public bool				isAction;
		public float			actionTime;

		public int				attackWeapon;
		public bool				isAttackHit;
		public bool				isAttackWallHit;
		public int				count;
		public int				endCount;
		public int				turnDir;
		public int				targetDir;
		public int				moveHex;
		/// <summary>
		/// This is not a MoveType value. It is the index found in CommandFuncActionMove's
		/// subTypeTable (0 forward, 1 back, 2 dash). It picks a row of five terrain columns in the
		/// leg speed table and an energy column at 15 + moveType.
		/// </summary>
		public int				moveType;
		public int				moveTargetPosX;		// x軸マップ座標
		public int				moveTargetPosY;		// y軸マップ座標
		public int				moveStartPosX;
		public int				moveStartPosY;
		public int				moveNowPosX;		// x軸マップ座標
		public int				moveNowPosY;		// y軸マップ座標
		public int				moveCount;			// ドットを加算する回数
		public int				hexCount;			// 移動を行ったマップ座標の数
		public bool				isDash;
		public int				dashEffCount;
		public bool				isBackMove;
		public int				moveDir;
		/// <summary>
		/// Accumulates GetDeltatime while attacking. It is compared against each collision slot's
		/// frame and against the weapon's total frame to end the attack.
		/// </summary>
		public int				attackTime;
		public bool				moveReturn;
		public bool				attackResetFlag;	// 攻撃座標再設定フラグ
		/// <summary>
		/// Counts down by one per frame from 10 after a hit whose collision etc is 1. When it
		/// reaches 0, isAttackHit clears so the same swing can hit again.
		/// </summary>
		public float			attackResetCount;

		/// <summary>
		/// Clears only the flags. Counters, positions and directions survive until the next Start*
		/// call overwrites them, so each Start* must set every field its stepper reads.
		/// </summary>
		public void Init() {
			isAction		= false;
			isAttackHit		= false;
			isAttackWallHit	= false;
			isDash			= false;
			isBackMove		= false;
		}

		public void StartAttack( int weapon  ) {
			isAction		= true;
			attackWeapon	= weapon;
			attackTime		= 0;
			isAttackHit		= false;
			isAttackWallHit	= false;
			attackResetFlag	= false;
			attackResetCount= 0.0f;
		}

		public void StartMove( int type, int hex, int targetPosX, int targetPosY, int startPosX, int startPosY, int dir, bool dashFlag, bool backMoveFlag ) {
			isAction		= true;
			moveType		= type;
			moveHex			= hex;
			moveCount		= 0;
			hexCount		= 0;
			moveTargetPosX	= targetPosX;
			moveTargetPosY	= targetPosY;
			moveStartPosX	= startPosX;
			moveStartPosY	= startPosY;
			moveNowPosX		= startPosX;
			moveNowPosY		= startPosY;
			moveDir			= dir;
			isDash			= dashFlag;
			isBackMove		= backMoveFlag;
			dashEffCount	= 0;
			moveReturn		= false;
		}

		/// <summary>
		/// turnDir 0 subtracts steps and any other value adds them; the +6 keeps the left operand
		/// positive before %6. Example facing 2: a left turn of 1 step gives (6+2-1)%6 = 1, a right
		/// turn of 1 gives (6+2+1)%6 = 3, and a right turn of 5 from 4 gives 15%6 = 3.
		/// </summary>
		public void StartTurn( int trunDirType, int targetDirPos, int step ) {
			isAction	= true;
			turnDir		= trunDirType;
			if ( trunDirType == 0 ) {
				targetDir	= (6+ targetDirPos - step)%6;
			} else {
				targetDir	= (6+ targetDirPos + step)%6;
			}
		}

		/// <summary>
		/// Reports true on every eleventh call: the count runs 1..11, and the call that pushes it
		/// past 10 resets it to 0. UpdatePartsPosLeg calls this every frame whatever the action,
		/// and CreateDashEffArrange itself checks that a dash animation is playing.
		/// </summary>
		public bool UpdateDashEffCount() {
			bool due = false;

			dashEffCount++;
			if ( dashEffCount > 10 ) {
				dashEffCount	= 0;
				due				= true;
			}
			return due;
		}
	}

	/// <summary>
	/// Produces the vertical bobbing of legs or body by linear interpolation between keyframes from
	/// OffsetData. mStepStart and mStepEnd index the current keyframe pair, and mFrameCount counts
	/// frames since the sequence began. An end keyframe whose frame is 0 marks the end of the list
	/// and loops the sequence.
	/// </summary>
	public struct RobotUpDownData {
		enum AnimType	{
			Stop,
			Move,
			Num
		}

		int			mFrameCount;
		int			mStepStart;
		int			mStepEnd;
		AnimType	mAnimType;
		float		mUpdownYpos;

		public void Init() {
			mAnimType	= AnimType.Stop;
			mFrameCount	= 0;
			mStepStart	= 0;
			mStepEnd	= 1;
		}

		public void ResetStep() {
			mFrameCount	= 0;
			mStepStart	= 0;
			mStepEnd	= 1;
		}

		public void SetAnimTypeStop() {
			mAnimType	= AnimType.Stop;
		}

		public void SetAnimTypeMove() {
			mAnimType	= AnimType.Move;
		}

		/// <summary>
		/// Takes the normal bob path unless all three hold: energy is not above 0, isEnergyDown is
		/// set, and the action is EnergyOut. Only then does the hover sink toward the ground.
		/// </summary>
		public float AddPosY( OffsetData offsetData, int legType, float energy, bool isEnergyDown, RobotCharacter.RobotAction action ) {
			float posY = 0.0f;
			if ( ( energy > 0.0f ) || !isEnergyDown ||
				 ( action != RobotCharacter.RobotAction.RobotActionEnergyOut ) ) {

				switch( mAnimType ) {
				case AnimType.Stop:
					posY = AddPosYStop( offsetData, legType );
					break;
				case AnimType.Move:
					posY = AddPosYMove( offsetData, legType );
					break;
				}
				mUpdownYpos	= posY;
			} else {
				// Lowers the last height by the sink speed each call and clamps it at 0. For
				// example, a height of 0.05 with a speed of 0.02 gives 0.03, then 0.01, then 0.
				// Once it reads 0, UpdatePartsPosLeg lands the hover. If energy is negative rather
				// than 0, this returns 0 and leaves the stored height alone.
				if ( energy == 0.0f ) {
					mUpdownYpos	-= offsetData.GetEnergyOutDownSpeed();
					if ( mUpdownYpos < 0.0f ) {
						mUpdownYpos	= 0.0f;
					}
					posY	= mUpdownYpos;
				}
			}
			return posY;
		}

		/// <summary>
		/// Returns a body offset only while moving on a dash. The start timer wins over the end
		/// timer, and each passes its own elapsed time. Between them the steady dash offset is
		/// looked up with time 0.
		/// </summary>
		public float AddDashPosY( OffsetData offsetData, RobotCharacter.RobotAction robotAction, bool isDash, RequestTimerModule dashStart, RequestTimerModule dashEnd ) {
			float ypos = 0.0f;

			if ( (robotAction == RobotCharacter.RobotAction.RobotActionMove) && isDash ) {
				if ( dashStart.GetFlag() ) {
					ypos = offsetData.GetUpDownDashPosY( OffsetData.DashType.Start, dashStart.GetTime() );
				} else if ( dashEnd.GetFlag() ) {
					ypos = offsetData.GetUpDownDashPosY( OffsetData.DashType.End, dashEnd.GetTime() );
				} else {
					ypos = offsetData.GetUpDownDashPosY( OffsetData.DashType.Move, 0 );
				}
			}
			return ypos;
		}

		/// <summary>
		/// Height is the start keyframe's y plus delta/span times the frames since the start
		/// keyframe. For example, a span of 10 frames, a delta of 0.1, a base of 0 and 5 frames
		/// elapsed give 0.05.
		/// </summary>
		private float AddPosYStop( OffsetData offsetData, int legType ) {
			float	ypos	= 0.0f;

			// Reaching the end keyframe's frame advances to the next pair. If the new end
			// keyframe's frame is 0, ResetStep restarts from pair 0,1 with the counter at 0.
			if( mFrameCount == offsetData.GetUpDownStopFrame( legType, mStepEnd ) ) {
				mStepStart++;
				mStepEnd++;
				if ( offsetData.GetUpDownStopFrame( legType, mStepEnd ) == 0 ) {
					ResetStep();
				}
			}
			int frame	= offsetData.GetUpDownStopFrameLen( legType, mStepStart, mStepEnd );
			// A zero-frame span would divide by zero, so that frame returns 0 instead.
			if ( frame != 0 ) {
				int range	= mFrameCount - offsetData.GetUpDownStopFrame( legType, mStepStart );
				float len	= offsetData.GetUpDownStopPosYLen( legType, mStepStart, mStepEnd );
				ypos		= offsetData.GetUpDownStopPosY( legType, mStepStart ) + len/frame*range;
			}
			mFrameCount++;

			return	ypos;
		}

		/// <summary>
		/// Same interpolation as AddPosYStop but on the move tables. SetAnimMove picks this path
		/// for walking and backing up.
		/// </summary>
		private float AddPosYMove( OffsetData offsetData, int legType ) {
			float	ypos	= 0.0f;

			int endCount	= offsetData.GetUpDownMoveFrame( legType, mStepEnd );
			if( mFrameCount == endCount ) {
				mStepStart++;
				mStepEnd++;
				if ( offsetData.GetUpDownMoveFrame( legType, mStepEnd ) == 0 ) {
					ResetStep();
				}
			}
			int frame	= offsetData.GetUpDownMoveFrameLen( legType, mStepStart, mStepEnd );
			if ( frame != 0 ) {
				int range	= mFrameCount - offsetData.GetUpDownMoveFrame( legType, mStepStart );
				float len	= offsetData.GetUpDownMovePosYLen( legType, mStepStart, mStepEnd );
				ypos		= offsetData.GetUpDownMovePosY( legType, mStepStart ) + len/frame*range;
			}
			mFrameCount++;

			return	ypos;
		}
	}

	/// <summary>
	/// One hit waiting to be applied. mWeaponIndex selects the attacker's weapon parameters, and
	/// mDir is the hit direction used for the shield angle.
	/// </summary>
	public struct DamageInfo {
		public float	mDamage;
		public int		mWeaponIndex;
		public float	mDir;

		public void Init() {
			mDamage			= 0.0f;
			mWeaponIndex	= 0;
			mDir			= 0;
		}

		public void Set( float damage, int weaponIndex, float dir ) {
			mDamage			= damage;
			mWeaponIndex	= weaponIndex;
			mDir			= dir;
		}
	}

	public RobotAction			robotAction;
	/// <summary>
	/// The opponent. Init passes it to the routine module, and CheckPosTarget and CreateHitEffect
	/// read it, so it must be set first.
	/// </summary>
	public RobotCharacter		targetRobot;
	public RobotActionData		robotActionData;
	public RobotUpDownData		robotUpDownData;
	/// <summary>
	/// Only 0 or 1: it indexes Init's start tables. It is also sent as the owner index with every
	/// attack and shot.
	/// </summary>
	private int					mArrayIndex;
	private int					mRobotIndex;
	public RobotParts[]			robotParts;
	public RobotShadow			robotShadow;
	public RobotEff				robotEffGround;
	private RobotEff			mFlameEff;
	private RobotParam			robotData = new RobotParam();
	/// <summary>
	/// Hits queued by AddDamageInfo. UpdateDamage drains and clears the list, except in the Break
	/// and Wait states, where queued hits are kept.
	/// </summary>
	private List<DamageInfo>	mDamageInfo = new List<DamageInfo>();
	/// <summary>
	/// Each timer below is armed by an attack handler calling Init, and UpdateCheckShot updates all
	/// of them every frame. When one's Update returns true, its matching spawn method runs.
	/// </summary>
	private RequestTimerModule	mReqM03Start = new RequestTimerModule();
	private RequestTimerModule	mReqM03End = new RequestTimerModule();
	private RequestTimerModule	mReqA03 = new RequestTimerModule();
	private RequestTimerModule	mReqA04 = new RequestTimerModule();
	private RequestTimerModule	mReqA06 = new RequestTimerModule();
	private RequestTimerModule	mReqA06Eff = new RequestTimerModule();			// E12;
	private RequestTimerModule	mReqA07 = new RequestTimerModule();
	private RequestTimerModule	mReqA08 = new RequestTimerModule();
	private RequestTimerModule	mReqA08Eff = new RequestTimerModule();			// E16;
	private RequestTimerModule	mReqA09 = new RequestTimerModule();
	private RequestTimerModule	mReqA10 = new RequestTimerModule();
	private RequestTimerModule	mReqA12 = new RequestTimerModule();
	private RequestTimerModule	mReqA13_1 = new RequestTimerModule();
	private RequestTimerModule	mReqA13_2 = new RequestTimerModule();
	private RequestTimerModule	mReqA13_3 = new RequestTimerModule();
	private RequestTimerModule	mReqA13Eff_1 = new RequestTimerModule();		// E25
	private RequestTimerModule	mReqA13Eff_2 = new RequestTimerModule();		// E25
	private RequestTimerModule	mReqA13Eff_3 = new RequestTimerModule();		// E25
	private RequestTimerModule	mReqA14 = new RequestTimerModule();
	private RequestTimerModule	mReqA14Eff = new RequestTimerModule();			// E27
	private RequestTimerModule	mReqA15 = new RequestTimerModule();
	private RequestTimerModule	mReqA15Eff = new RequestTimerModule();			// E29
	private RequestTimerModule	mReqE22 = new RequestTimerModule();
	private RequestTimerModule	mReqFireDamage = new RequestTimerModule();
	private RoutineModule		routineModule = new RoutineModule();
	/// <summary>
	/// Set from routineModule.NextActionPos while idle. On the next frame, Que or Next makes Update
	/// call NextAction and then reset this to None.
	/// </summary>
	private RoutineModule.NextActionStep	mNextActionStep;
	/// <summary>
	/// Snapshots queued by SetResult and replayed in order by UpdateResult, which then empties the
	/// list.
	/// </summary>
	private List<CsvdataManager.BackupRecord> mBackupRecord = new List<CsvdataManager.BackupRecord>();
	private bool				mInitFlag;
	/// <summary>
	/// While set, Update skips damage, energy, positioning and the state machine, but still polls
	/// the shot timers.
	/// </summary>
	private bool				mStopRobotFlag;
	private AttackFuncData[]	attackFuncTbl;
	public bool					mResultFlag;
	public VsRobotEnchantFire[] mEnchantFire;
	public VPmManager			mVpmManager;
	/// <summary>
	/// Sound handles returned by PlaySE, -1 until a movement or dash sound has played. StopSE stops
	/// the loop together with its intro.
	/// </summary>
	private int					mMoveSeIndex	= -1;
	private int					mIntroSeIndex	= -1;
	/// <summary>
	/// Set by AddShieldDamage when the shield's hit points reach 0. It is consumed only in the idle
	/// and wait-like states, so a shield break never cuts into a move or attack.
	/// </summary>
	private bool				mReqShieldBreak;


	/// <summary>
	/// Runs base.Start first. It then resets the bob state and every enchant-fire object, and
	/// builds the attack table that CommandFuncActionAttack and UpdateResult index.
	/// </summary>
	public override void Start() {
		base.Start();

		robotUpDownData.Init();
		for ( int i=0; i < mEnchantFire.Length; i++ ) {
			mEnchantFire[i].Init();
		}

		// attackFuncTbl is read as attackFuncTbl[weaponType] with no search, so entries must
		// follow the WeaponKind values in order starting from R_ARM_KNUCKLE. Radar and solar map
		// to AttackNoAction, which clears isAction, so such an attack ends on its first stepper
		// frame.
		attackFuncTbl = new AttackFuncData[] {
			new AttackFuncData( RobotParam.WeaponKind.R_ARM_KNUCKLE, new AttackExecute(AttackRArmKnuckle) ),		// 右アーム・ナックル
			new AttackFuncData( RobotParam.WeaponKind.R_ARM_CHAIN, new AttackExecute(AttackRArmChain) ),			// 右アーム・チェーンウィップ
			new AttackFuncData( RobotParam.WeaponKind.R_ARM_POWER, new AttackExecute(AttackRArmPower) ),			// 右アーム・パワーボール
			new AttackFuncData( RobotParam.WeaponKind.R_ARM_SHIELD, new AttackExecute(AttackRArmShield) ),			// 右アーム・シールド
			new AttackFuncData( RobotParam.WeaponKind.R_OPT_RADER, new AttackExecute(AttackNoAction) ),				// 右オプション・レーダー
			new AttackFuncData( RobotParam.WeaponKind.R_OPT_MINE, new AttackExecute(AttackRArmMine) ),				// 右オプション・マイン
			new AttackFuncData( RobotParam.WeaponKind.R_OPT_FLAME, new AttackExecute(AttackRArmFlame) ),			// 右オプション・フレイム
			new AttackFuncData( RobotParam.WeaponKind.R_OPT_SOLAR, new AttackExecute(AttackNoAction) ),				// 右オプション・ソーラー
			new AttackFuncData( RobotParam.WeaponKind.L_ARM_KNUCKLE, new AttackExecute(AttackLArmKnuckle) ),		// 左アーム・ナックル
			new AttackFuncData( RobotParam.WeaponKind.L_ARM_CANON, new AttackExecute(AttackLArmCanon) ),			// 左アーム・キャノン
			new AttackFuncData( RobotParam.WeaponKind.L_ARM_LASER, new AttackExecute(AttackLArmLaser) ),			// 左アーム・レーザー
			new AttackFuncData( RobotParam.WeaponKind.L_ARM_RIFLE, new AttackExecute(AttackLArmRifle) ),			// 左アーム・ライフル
			new AttackFuncData( RobotParam.WeaponKind.L_OPT_ENERGY, new AttackExecute(AttackLArmEnergy) ),			// 左オプション・エナジータンク
			new AttackFuncData( RobotParam.WeaponKind.L_OPT_ATOMIC, new AttackExecute(AttackLArmAtomic) ),			// 左オプション・アトミック
			new AttackFuncData( RobotParam.WeaponKind.L_OPT_MACHINE, new AttackExecute(AttackLArmMachine) ),		// 左オプション・マシンガン
			new AttackFuncData( RobotParam.WeaponKind.L_OPT_SPARK, new AttackExecute(AttackLArmSpark) ),			// 左オプション・スパーク
			new AttackFuncData( RobotParam.WeaponKind.L_OPT_MISSILE, new AttackExecute(AttackLArmMissile) ),		// 左オプション・ミサイル
		};
	}

	/// <summary>
	/// Lets an outside driver run the private Update, for example while replaying results.
	/// </summary>
	public void ResultUpdate() {
		Update();
	}

	/// <summary>
	/// Order matters here. Damage runs first, so a lethal hit switches to Break and skips part
	/// placement the same frame. Starting a new command happens before the action switch, so a new
	/// action is stepped on the frame it starts.
	/// </summary>
	private void Update() {
		if ( mResultFlag ) {
			UpdateResult();
		} else if ( !mStopRobotFlag ) {
			UpdateDamage();
			UpdateFireDamage();
			UseWaitEnergy();
			UpdateSolarEnergy();

			// In Break the parts and map cell stay frozen so the break animation plays in place.
			if ( robotAction != RobotCharacter.RobotAction.RobotActionBreak ) {
				UpdatePartsPos();
				UpdateRobotPos();
			}

			// NextActionPos set this on an earlier idle frame, so deciding the next step and
			// starting it happen on separate frames.
			switch ( mNextActionStep ) {
			case RoutineModule.NextActionStep.Que:
			case RoutineModule.NextActionStep.Next:
				robotAction			= NextAction();
				mNextActionStep		= RoutineModule.NextActionStep.None;
				break;
			default:
				break;
			}

			switch ( robotAction ) {
			case RobotCharacter.RobotAction.RobotActionNone:
				// A pending shield break takes priority over fetching a command. With no energy
				// the robot parks in EnergyOut. Otherwise the routine advances its position, and
				// the VPM view, when active, is told where the routine now points.
				if ( !UpdateCheckShieldBreak() ) {
					if ( robotData.IsEnergyOut() == true ) {
						robotAction			= RobotCharacter.RobotAction.RobotActionEnergyOut;
					} else {
						mNextActionStep		= routineModule.NextActionPos();

						if ( mVpmManager != null && mVpmManager.gameObject.activeInHierarchy == true ) {
							mVpmManager.CheckBreakPoint( routineModule.GetVpPos().GetPosX(), routineModule.GetVpPos().GetPosY() );
						}
					}
				}
				break;
			case RobotCharacter.RobotAction.RobotActionWait:
				UpdateCheckShieldBreak();
				break;
			case RobotCharacter.RobotAction.RobotActionStartWait:
				UpdateCheckShieldBreak();
				break;
			case RobotCharacter.RobotAction.RobotActionEnergyOut:
				UpdateCheckShieldBreak();
				break;
			case RobotCharacter.RobotAction.RobotActionMove:
				// When the stepper reports done, the flags are cleared and the state goes back to
				// None, so the next command is fetched on a later frame.
				if ( IsActionMove() == false ) {
					robotActionData.Init();
					robotAction		= RobotCharacter.RobotAction.RobotActionNone;
				}
				break;
			case RobotCharacter.RobotAction.RobotActionAttack:
				if ( IsActionAttack() == false ) {
					robotActionData.Init();
					robotAction		= RobotCharacter.RobotAction.RobotActionNone;
				}
				break;
			case RobotCharacter.RobotAction.RobotActionTurn:
				if ( IsActionTurn() == false ) {
					robotActionData.Init();
					robotAction		= RobotCharacter.RobotAction.RobotActionNone;
				}
				break;
			case RobotCharacter.RobotAction.RobotActionBreak:
				break;
			// Stays in ShieldBreak until the mReqA04 timer no longer reports its flag, that is,
			// until the break throw has fired.
			case RobotCharacter.RobotAction.RobotActionShieldBreak:
				if ( mReqA04.GetFlag() == false ) {
					robotAction		= RobotCharacter.RobotAction.RobotActionNone;
				}
				break;
			default:
				break;
			}
		}

		// Runs in every mode, including result replay and a stopped robot, but not in Wait, so
		// pending shots and effects freeze while waiting.
		if ( robotAction != RobotCharacter.RobotAction.RobotActionWait ) {
			UpdateCheckShot();
		}
	}

	/// <summary>
	/// Each queued hit first gets a shield multiplier, then adds fire points, then removes damage
	/// times that multiplier from hit points. For example, damage 10 at rate 0.25 costs 2.5 HP.
	/// Break and Wait skip this and keep the list.
	/// </summary>
	private void UpdateDamage() {
		switch ( robotAction ) {
		case RobotAction.RobotActionBreak:
		case RobotAction.RobotActionWait:
			break;
		default:
			for ( int slot = 0; slot < mDamageInfo.Count; slot++ ) {
				DamageInfo info	= mDamageInfo[slot];

				float rate = AddShieldDamage( info );
				AddFireDamage( info );
				AddDamage( info.mDamage*rate );
			}
			mDamageInfo.Clear();
			break;
		}
	}

	/// <summary>
	/// While the timer runs, each firing subtracts the current FirePoint from hit points, clamped
	/// so a negative FirePoint does no damage. When the timer is idle it is re-armed, so burning
	/// repeats for as long as FirePoint stays above 0.
	/// </summary>
	private void UpdateFireDamage() {
		switch ( robotAction ) {
		case RobotAction.RobotActionBreak:
		case RobotAction.RobotActionWait:
			break;
		default:
			if ( mReqFireDamage.GetFlag() == true ) {
				if ( mReqFireDamage.Update() == true ) {
					AddDamage( robotData.FirePoint > 0 ? robotData.FirePoint : 0 );
				}
			} else {
				mReqFireDamage.Init( 30, 1.0f );
			}
			break;
		}
	}

///////////////////////////////////////
	public void SaveTraceData() {
		routineModule.SaveTraceData();
	}

	public RobotAction GetAction() {
		return	robotAction;
	}

	public int GetRoutinePosX() {
		return	routineModule.GetVpPos().GetPosX();
	}

	public int GetRoutinePosY() {
		return	routineModule.GetVpPos().GetPosY();
	}

	public RoutineModule.ErrorType GetRoutineErr() {
		return routineModule.GetErrorType();
	}

	public int GetArrayIndex() {
		return	mArrayIndex;
	}

	public int GetRobotIndex() {
		return	mRobotIndex;
	}

	/// <summary>
	/// arrayIndex must be 0 or 1, because it indexes the two-entry start tables. Index 0 starts at
	/// cell (2,8) facing 2 with rotationZ 120, and index 1 starts at (12,8) facing 4 with rotationZ
	/// 240. Each rotationZ is dir*60, matching the sector table in IsActionTurn.
	/// </summary>
	public void Init( int robotIndex, int arrayIndex, RobotParam robotParam ) {
		mRobotIndex		= robotIndex;
		robotData		= robotParam;

		int[,] posTable		= new int[,] { {2, 8}, {12, 8} };
		int[] dirTable		= new int[] {2, 4};
		int[] rotationZTable= new int[] {120, 240};

		// Passes targetRobot to the routine, so SetTargetRobot must already have been called.
		routineModule.Init( GetManager(), this, targetRobot, robotIndex );
		routineModule.StartQueueCommand( arrayIndex );

		robotActionData.Init();
		mArrayIndex			= arrayIndex;
		robotData.posX		= posTable[arrayIndex,0];
		robotData.posY		= posTable[arrayIndex,1];
		robotData.dir		= dirTable[arrayIndex];
		robotData.animDir	= robotData.dir;
		robotData.rotationZ	= rotationZTable[arrayIndex];

		SetDefaultPos();
		SetAnimMove( MoveType.Stop );
		robotAction				= RobotAction.RobotActionNone;

		// Fixes the part slots every method relies on: 0 legs, 1 body, 2 weapon 1, 3 weapon 2, 4
		// break part.
		robotParts[0].InitPartsLeg( robotData.legType, robotData.legColor );
		robotParts[1].InitPartsBody( robotData.bodyType, robotData.bodyColor );
		robotParts[2].InitPartsWeapon( robotData.Weapon1Type, robotData.Weapon1Color );
		robotParts[3].InitPartsWeapon( robotData.Weapon2Type, robotData.Weapon2Color );
		robotParts[4].InitBreak();
		robotShadow.SetSprite( robotData.legType );

		robotEffGround.Init();
		if ( IsHoverGroundEnable() == true ) {
			robotEffGround.SetAnimationE02();
		}
		PlaySeHover();
		SetAnimWaitName( robotData.dir );
	}

	/// <summary>
	/// The hover ground effect is shown only on the forest and desert maps.
	/// </summary>
	private bool IsHoverGroundEnable() {
		if ( robotData.legType == (int)RobotData.LEG_TYPE.Hover ) {
			switch ( GetManager().GetMapData().GetMapType() ) {
			case (int)MapData.MapType.Forest:
			case (int)MapData.MapType.Desert:
				return	true;
			default:
				break;
			}
		}
		return	false;
	}

	/// <summary>
	/// Same map check as the hover ground effect, but for any leg type. It gates the dash dust at
	/// the start and end of a dash.
	/// </summary>
	private bool IsDashGroundEnable() {
		switch ( GetManager().GetMapData().GetMapType() ) {
		case (int)MapData.MapType.Forest:
		case (int)MapData.MapType.Desert:
			return	true;
		default:
			break;
		}
		return	false;
	}

	public bool IsRobotActionStartWait() {
		return	robotAction == RobotCharacter.RobotAction.RobotActionStartWait;
	}

	public void StartRobotAction() {
		robotAction		= RobotAction.RobotActionNone;
	}

	public RobotParam GetRobotData() {
		return	robotData;
	}

	public void SetTargetRobot( RobotCharacter robot ) {
		targetRobot	= robot;
	}

	/// <summary>
	/// True when both robots occupy the same grid cell. IsActionMove uses this to bounce a move
	/// back.
	/// </summary>
	private bool CheckPosTarget() {
		bool isSamePos = false;

		if ( (GetRobotData().posX == targetRobot.GetRobotData().posX) &&
			 (GetRobotData().posY == targetRobot.GetRobotData().posY) ) {
			isSamePos	= true;
		}
		
		return	isSamePos;
	}

	private void SetDefaultPos() {

		transform.localPosition = MapData.GetMapPos( robotData.posX, robotData.posY );
	}

	/// <summary>
	/// Scans every cell IsMapInfo marks and keeps the one whose centre is closest to the robot. A
	/// cell counts only within half a cell width and closer than 10. Each improving candidate
	/// overwrites posX/posY and copies its z into the transform while keeping x and y, so the
	/// nearest cell wins. With no candidate the grid position stays unchanged.
	/// </summary>
	private void UpdateRobotPos() {
		float xLen		= MapData.GetMapPosXLen()/2;
		float len		= 10;

		for ( int xCnt = 0; xCnt < MapData.MapX; xCnt++ ) {
			for ( int yCnt = 0; yCnt < MapData.MapY; yCnt++ ) {
				if ( GetManager().IsMapInfo( xCnt, yCnt ) ) {
					Vector3 mapPos	= MapData.GetMapPos( xCnt, yCnt );
					float diff		= Vector3.Distance( mapPos, transform.localPosition );

					if ( (diff <= xLen) && (diff < len) ) {
						len					= diff;
						robotData.posX		= xCnt;
						robotData.posY		= yCnt;

						Vector3 pos			= new Vector3( transform.localPosition.x, transform.localPosition.y, mapPos.z );
						transform.localPosition	= pos;
					}
				}
			}
		}
	}

	private void UpdatePartsPosLeg() {
		OffsetData	offset	= GetManager().GetOffsetData();

		OffsetData.OffsetPass	legOffset = offset.GetOffsetLeg( robotData.legType, robotData.animDir );
		if ( robotData.legType == (int)RobotData.LEG_TYPE.Hover ) {
			// For hover legs the bob goes on the legs. Once energy drains, AddPosY sinks it toward
			// 0.
			float posY = robotUpDownData.AddPosY( offset, robotData.legType, robotData.Energy, robotData.isFlyEnergyDown, robotAction );

			legOffset.yPos	+= posY;
			// The first frame the sinking hover reaches 0 counts as a landing. It stops the hover
			// loop and shows the ground dust where the map allows it. Landing on a water cell
			// deals full maximum HP, which triggers Break.
			if ( robotData.isFly && ( posY <= 0.0f ) ) {
				robotData.isFly	= false;
				StopSeHover();

				if ( IsHoverGroundEnable() == true ) {
					robotEffGround.SetAnimationE03();
				}

				MapData.MapObjectType objectType	= GetManager().GetMapData().GetMapObjectType( robotData.posX, robotData.posY ); 
				if ( objectType == MapData.MapObjectType.RoadWater ) {
					AddDamage( robotData.HitPointMax );
				}
			}
		}

		if ( robotActionData.UpdateDashEffCount() == true ) {
			CreateDashEffArrange();
		}

		// The pass-z table uses index 0 for legs and 1 for the body, while the weapons use their
		// body-specific slot plus 2.
		float offsetZ	= offset.GetOffsetPassZ( 0, robotData.animDir );
		robotParts[0].transform.localPosition	= AddPartsPos( Vector3.zero, legOffset, offsetZ );
	}

	/// <summary>
	/// The body sits on the legs' local position, so the legs must be placed first. The dash offset
	/// always applies, and two-leg and six-leg types also take the bob here rather than on the
	/// legs.
	/// </summary>
	private void UpdatePartsPosBody() {
		OffsetData	offset			= GetManager().GetOffsetData();

		OffsetData.OffsetPass	bodyOffset = offset.GetOffsetBody( robotData.legType, robotData.animDir );
		float posY = robotUpDownData.AddDashPosY( offset, robotAction, robotActionData.isDash, mReqM03Start, mReqM03End );
		bodyOffset.yPos	+= posY;

		if ( ( robotData.legType == (int)RobotData.LEG_TYPE.Trin2 ) ||
			 ( robotData.legType == (int)RobotData.LEG_TYPE.Trin6 ) ) {
			posY = robotUpDownData.AddPosY( offset, robotData.legType, robotData.Energy, robotData.isFlyEnergyDown, robotAction );
			bodyOffset.yPos	+= posY;
		}

		float offsetZ	= offset.GetOffsetPassZ( 1, robotData.animDir );
		robotParts[1].transform.localPosition	= AddPartsPos( robotParts[0].transform.localPosition, bodyOffset, offsetZ );
	}

	private void UpdatePartsPosWeapon1() {
		OffsetData	offset			= GetManager().GetOffsetData();

		OffsetData.OffsetPass	weapon1Offset = offset.GetOffsetWeapon1( robotData.bodyType, robotData.animDir );
		// BodyWeapon1 gives this body's layer slot for weapon 1. Adding 2 moves it past slots 0
		// and 1, which the legs and body use.
		int zIndex = RobotParam.BodyWeapon1[robotData.bodyType] + 2;
		float offsetZ	= offset.GetOffsetPassZ( zIndex, robotData.animDir );

		robotParts[2].transform.localPosition	= AddPartsPos( robotParts[1].transform.localPosition, weapon1Offset, offsetZ );
	}

	private void UpdatePartsPosWeapon2() {
		OffsetData	offset			= GetManager().GetOffsetData();

		OffsetData.OffsetPass	weapon2Offset = offset.GetOffsetWeapon2( robotData.bodyType, robotData.animDir );
		int zIndex = RobotParam.BodyWeapon2[robotData.bodyType]+2;
		float offsetZ	= offset.GetOffsetPassZ( zIndex, robotData.animDir );

		robotParts[3].transform.localPosition	= AddPartsPos( robotParts[1].transform.localPosition, weapon2Offset, offsetZ );
	}

	/// <summary>
	/// Order is required: the body reads the legs' new position, and both weapons read the body's.
	/// </summary>
	private void UpdatePartsPos() {
		UpdatePartsPosLeg();
		UpdatePartsPosBody();
		UpdatePartsPosWeapon1();
		UpdatePartsPosWeapon2();
	}

	/// <summary>
	/// Consumes the shield-break request at most once and starts the break sequence. It returns
	/// true so the idle case skips fetching a command that frame.
	/// </summary>
	private bool UpdateCheckShieldBreak() {
		bool started = false;

		if ( mReqShieldBreak == true ) {
			started				= true;
			mReqShieldBreak		= false;
			AttackRArmShieldBreak();
		}
		return started;
	}

	/// <summary>
	/// x and y are offsets relative to the parent part, while z is absolute, taken straight from
	/// the layer table.
	/// </summary>
	private Vector3 AddPartsPos( Vector3 localPos, OffsetData.OffsetPass offset, float offsetZ ) {

		return	new Vector3( localPos.x+offset.xPos, localPos.y+offset.yPos, offsetZ );
	}

///////////////////////////////////////
	public void AddDamageInfo( float damage, int weaponIndex, float hitDir = 0.0f ) {
		DamageInfo damageInfo;
		damageInfo	= new DamageInfo();
		damageInfo.Set( damage, weaponIndex, hitDir );
		mDamageInfo.Add( damageInfo );
	}

	/// <summary>
	/// Clamps hit points at 0 and enters Break. A negative amount raises hit points, since nothing
	/// here caps them at the maximum.
	/// </summary>
	private void AddDamage( float damage ) {
		robotData.HitPoint	-= damage;
		if ( robotData.HitPoint <= 0.0f ) {
			robotData.HitPoint	= 0.0f;
			SetAnimationBreak();
		}
	}

	/// <summary>
	/// Clearing mNextActionStep stops a command that was about to be fetched from starting after
	/// the break.
	/// </summary>
	private void SetAnimationBreak() {
		robotAction	= RobotAction.RobotActionBreak;

		robotParts[0].SetAnimationBreak();
		robotParts[1].SetAnimationBreak();
		robotParts[2].SetAnimationBreak();
		robotParts[3].SetAnimationBreak();
		robotParts[4].SetAnimationBreak();
		robotShadow.SetAnimationBreak();

		mEnchantFire[0].Init();
		mEnchantFire[1].Init();

		mNextActionStep		= RoutineModule.NextActionStep.None;

		for ( int i=0; i < mEnchantFire.Length; i++ ) {
			mEnchantFire[i].Init();
		}

		robotEffGround.Init();
		StopSeHover();
		PlaySeMoveStop( true );
		PlaySE( SoundManager.BattleIndex.Break_Robot );
	}

	/// <summary>
	/// Returns the fraction of damage that reaches hit points. A weapon whose shieldEnable is true,
	/// or a robot with no shield HP left, gets 1. A robot with a shield arm, in any state except
	/// Attack, Break and ShieldBreak, gets an angle-based rate, and the shield loses
	/// breaker*(1-rate). For example, rate 0.3 with breaker 20 costs the shield 14 and lets 30%
	/// through.
	/// </summary>
	private float AddShieldDamage( DamageInfo damageInfo ) {
		float damageRate= 1.0f;
		RobotData.WeaponParam  weaponParam	= GetManager().GetRobotData().GetWeaponParam( damageInfo.mWeaponIndex );

		if ( weaponParam.shieldEnable == true ) {
			return	damageRate;
		}

		if ( robotData.HitPointShield <= 0 ) {
			return	damageRate;
		}

		if ( ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) ||
			 ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) ) {
			switch ( robotAction ) {
			case RobotAction.RobotActionNone:
			case RobotAction.RobotActionWait:
			case RobotAction.RobotActionMove:
			case RobotAction.RobotActionTurn:
			case RobotAction.RobotActionStartWait:
			case RobotAction.RobotActionEnergyOut:
				damageRate		= GetManager().GetRobotData().GetShieldDamageRateAngle( damageInfo.mDir, robotData.dir );
				robotData.HitPointShield	-= weaponParam.breaker*( 1.0f-damageRate );
				// Hitting 0 only queues the break. UpdateCheckShieldBreak acts on it once the
				// robot is in an idle or wait-like state.
				if ( robotData.HitPointShield <= 0 ) {
					robotData.HitPointShield= 0;
					mReqShieldBreak			= true;
				}
				break;
			default:
				break;
			}
		}
		return	damageRate;
	}

	/// <summary>
	/// Only weapons with a nonzero fire value add fire points. The old value is kept so
	/// CheckEnchantFire can detect a threshold being crossed.
	/// </summary>
	private void AddFireDamage( DamageInfo damageInfo ) {
		RobotData.WeaponParam  weaponParam	= GetManager().GetRobotData().GetWeaponParam( damageInfo.mWeaponIndex );

		if ( weaponParam.fire != 0 ) {
			float firePoint	= robotData.FirePoint;

			robotData.FirePoint	+= weaponParam.fire;
			CheckEnchantFire( robotData.FirePoint, firePoint );
		}
	}

	/// <summary>
	/// Fires only on an upward crossing. Rising from at most 0 into (0,1.5] gives level 1, and
	/// rising from at most 1.5 into (1.5,3] gives level 2. For example, 0 to 2.0 fails the first
	/// band and passes the second, so level 2 applies. Values above 3, or falling values, leave
	/// level 0 and change nothing.
	/// </summary>
	private void CheckEnchantFire( float firePoint, float firePointOld ) {
		int		level	= 	0;
		float[] firelv	= new float[] { 0,
										1.5f,
										3.0f };

		for ( int i = 0; i < firelv.Length-1; i++ ) {
			if ( ( firePointOld <= firelv[i] ) && ( firePoint > firelv[i] ) && ( firePoint <= firelv[i+1] ) ) {
				level	= i+1;
			}
		}

		// Level 1 shows the first fire visual and clears the second, and level 2 swaps them, so at
		// most one is shown.
		switch ( level ) {
		default:
			break;
		case 1:
			mEnchantFire[0].EnchantFire();
			mEnchantFire[1].Init();
			PlaySE( SoundManager.BattleIndex.Hit_Fire );
			break;
		case 2:
			mEnchantFire[0].Init();
			mEnchantFire[1].EnchantFire();
			PlaySE( SoundManager.BattleIndex.Hit_Fire );
			break;
		}
	}

///////////////////////////////////////
	private int GetMoveSpeed( int x, int y ) {

		int legType				= robotData.legType;
		MapData.MapObjectType type = VsBattleManager.Instance.GetMapData().GetMapObjectType( x, y );

		int typeCnt = 0;
		switch( type ) {
		case MapData.MapObjectType.RoadAsphalt:
			typeCnt		= (int)RobotData.MAP_TYPE.Asphalt;
			break;

		case MapData.MapObjectType.RoadForest:
			typeCnt		= (int)RobotData.MAP_TYPE.Frost;
			break;

		case MapData.MapObjectType.RoadDesert1:
			typeCnt		= (int)RobotData.MAP_TYPE.Desert1;
			break;

		case MapData.MapObjectType.RoadDesert2:
			typeCnt		= (int)RobotData.MAP_TYPE.Desert2;
			break;

		case MapData.MapObjectType.RoadWater:
			typeCnt		= (int)RobotData.MAP_TYPE.Ocean;
			break;
		}

		int index = ( 0 + robotActionData.moveType*5 + typeCnt );
		return	(int)VsBattleManager.Instance.GetRobotData().GetRobotMove( legType, index );
	}

	/// <summary>
	/// Energy cost per frame is the move type's energy column (15 + moveType, after the 3×5 speed
	/// block) divided by its terrain-0 speed. For example, energy 6 with speed 12 costs 0.5 per
	/// frame, so one cell at base speed costs 6.
	/// </summary>
	private float GetMoveEnergy() {

		int legType				= robotData.legType;


		int typeSpeedCnt		= ( 0 + robotActionData.moveType*5 );
		int typeEnergyCnt		= ( 15 + robotActionData.moveType );

		int	typeSpeed	= (int)VsBattleManager.Instance.GetRobotData().GetRobotMove( legType, typeSpeedCnt );
		return VsBattleManager.Instance.GetRobotData().GetRobotMove( legType, typeEnergyCnt )/typeSpeed;
	}

	private bool IsActionMove() {

		if ( robotActionData.isAction == false ) {

			return	robotActionData.isAction;
		}


		// While the dash start or end timer runs, the robot does not move. The end timer's firing
		// in UpdateCheckShot is what clears isAction for a dash.
		if ( mReqM03Start.GetFlag() == true ) {

			return	robotActionData.isAction;
		}

		if ( mReqM03End.GetFlag() == true ) {

			return	robotActionData.isAction;
		}


		// Speed comes from the current cell for the first half of the count and from the next cell
		// after that. For example, N=10 and D=20: counts 0–4 use 10, 5 onward use 20, and a cell
		// takes timeDiff = (10+20+1)/2 = 15 frames.
		int nx				= robotActionData.moveNowPosX;
		int ny				= robotActionData.moveNowPosY;
		int dx				= nx + RobotParam.DirsValue[robotActionData.moveDir,0];
		int dy				= ny + RobotParam.DirsValue[robotActionData.moveDir,1];
		int typeSpeedN	= GetMoveSpeed( nx, ny );
		int typeSpeedD	= GetMoveSpeed( dx, dy );
		int typeSpeed		= ( robotActionData.moveCount >= typeSpeedN/2 ) ? typeSpeedD : typeSpeedN;
		float energy		= GetMoveEnergy();
		Vector3 startPos	= MapData.GetMapPos( robotActionData.moveStartPosX, robotActionData.moveStartPosY );
		Vector3 targetPos	= MapData.GetMapPos( robotActionData.moveTargetPosX, robotActionData.moveTargetPosY );

		float distX	= targetPos.x - startPos.x;
		float distY	= targetPos.y - startPos.y;

		// The per-frame step splits the whole start-to-target vector by the cell count and by
		// frames per cell.
		float posX	= distX/robotActionData.moveHex/typeSpeed;
		float posY	= distY/robotActionData.moveHex/typeSpeed;

		int timeDiff		= (typeSpeedN + typeSpeedD + 1)/2;
		// Energy is charged on every stepped frame, including the frame a bounce is set up.
		robotData.useEnergy(energy);

		// Entering the opponent's cell bounces the move once, since moveReturn blocks a second
		// bounce. Past 50% of the cell, it heads one cell back from the current cell; otherwise it
		// returns from the cell ahead to the current cell. moveCount becomes timeDiff minus the
		// elapsed count, so with timeDiff 15 and a count of 6 it becomes 9. This frame does not
		// move.
		if ( (robotActionData.moveReturn == false) && (CheckPosTarget() == true) ) {

			float count = (robotActionData.moveCount*100.0f)/typeSpeed;
			if ( count > 50 ) {
				robotActionData.moveStartPosX	= robotData.posX;
				robotActionData.moveStartPosY	= robotData.posY;
				robotActionData.moveNowPosX		= robotActionData.moveStartPosX;
				robotActionData.moveNowPosY		= robotActionData.moveStartPosY;
				robotActionData.moveTargetPosX	= robotData.posX-RobotParam.DirsValue[robotActionData.moveDir,0];
				robotActionData.moveTargetPosY	= robotData.posY-RobotParam.DirsValue[robotActionData.moveDir,1];
			} else {
				robotActionData.moveStartPosX	= robotData.posX+RobotParam.DirsValue[robotActionData.moveDir,0];
				robotActionData.moveStartPosY	= robotData.posY+RobotParam.DirsValue[robotActionData.moveDir,1];
				robotActionData.moveNowPosX		= robotActionData.moveStartPosX;
				robotActionData.moveNowPosY		= robotActionData.moveStartPosY;
				robotActionData.moveTargetPosX	= robotData.posX;
				robotActionData.moveTargetPosY	= robotData.posY;
			}
			robotActionData.hexCount		= 0;
			robotActionData.moveHex			= 1;
			robotActionData.moveCount		= timeDiff - robotActionData.moveCount;
			robotActionData.moveReturn		= true;
		} else {
			Vector3 mapPos	= MapData.GetMapPos( robotData.posX, robotData.posY );
			Vector3 v = new Vector3( transform.localPosition.x+posX, transform.localPosition.y+posY, mapPos.z );
			transform.localPosition	= v;

			robotActionData.moveCount++;
			// Finishing a cell resets the count and advances hexCount. If energy ran out, moveHex
			// shrinks to the cells done so the move ends here. moveNow takes the cell
			// UpdateRobotPos last settled on.
			if ( robotActionData.moveCount >= timeDiff ) {
				robotActionData.moveCount		= 0;
				robotActionData.hexCount++;

				transform.localPosition	= v;

				if ( robotData.IsEnergyOut() == true ) {
					robotActionData.moveHex		= robotActionData.hexCount;
				}

				robotActionData.moveNowPosX		= robotData.posX;
				robotActionData.moveNowPosY		= robotData.posY;
			}

			// All cells done: the robot snaps to its cell's centre. A walk ends at once, while a
			// dash arms the end timer and stays active until that timer fires.
			if ( robotActionData.hexCount >= robotActionData.moveHex ) {
				SetAnimMove( MoveType.Stop );
				robotActionData.moveHex	= 0;

				if ( robotActionData.isDash == false ) {
					robotActionData.isAction	= false;
				} else {
					mReqM03End.Init( 9, 1.0f );
					if ( IsDashGroundEnable() == true ) {
						robotEffGround.SetAnimationE03();
					}
				}

				Vector3 pos			= MapData.GetMapPos( robotData.posX, robotData.posY );
				transform.localPosition	= pos;
			}

			// Refreshes the grid cell after each step, so CheckPosTarget and the next cell lookup
			// see the new position.
			UpdateRobotPos();
		}

		return	robotActionData.isAction;
	}

	private bool IsActionAttack() {

		if ( robotActionData.isAction == false ) {

			return	robotActionData.isAction;
		}

		// attackWeapon 0 selects weapon slot 1 and 1 selects slot 2, as set by StartAttack.
		int weapon	= ( robotActionData.attackWeapon == 0 ) ? robotData.Weapon1Type : robotData.Weapon2Type;

		if ( robotActionData.isAttackHit == false ) {
			int slot = 0;
			RobotData.WeaponCollisionBase	collistion;
			// Picks the latest collision slot whose frame has been reached. After slot 0, a slot
			// with frame 0 ends the list. For example, frames [0,5,10,0,0] at attackTime 7 give
			// slot 1; at 12 they give slot 2, and slot 3 stops the scan.
			for ( int weaponSlot = 0; weaponSlot < 5; weaponSlot++ ) {
				collistion				= GetManager().GetRobotData().GetWeaponCollistionBase( weapon, weaponSlot );
				if ( robotActionData.attackTime >= collistion.frame ) {
					if ( ( weaponSlot == 0 ) || ( collistion.frame != 0 ) ) {
						slot = weaponSlot;
					} else {
						break;
					}
				}
			}

			collistion				= GetManager().GetRobotData().GetWeaponCollistionBase( weapon, slot );
			float power				= GetManager().GetRobotData().GetWeaponParam( weapon ).power;
			// The hit radius is a tenth of a cell width times the slot's size. The slot's dir is
			// added to the facing, modulo the number of directions.
			float size				= MapData.GetMapPosXLen()*0.1f*collistion.size;
			int dir					= (robotData.dir + collistion.dir)%RobotParam.DirsValue.GetLength(0);
			// Checks cells 1 through len along that direction, sending an attack and a wall check
			// for each. A hit stops checks on later frames, but the remaining cells of this frame
			// are still sent.
			for ( int index = 0; index < collistion.len ; index++ ) {
				int targetPosX 		= robotData.posX +  RobotParam.DirsValue[dir,0] * (index+1);
				int targetPosY 		= robotData.posY +  RobotParam.DirsValue[dir,1] * (index+1);
				Vector3 targetPos	= MapData.GetMapPos( targetPosX, targetPosY );
				Vector3 robotPos	= MapData.GetMapPos( robotData.posX, robotData.posY );
				Vector2 wpos;
				wpos	= new Vector2( targetPos.x, targetPos.y );

				bool hit			= GetManager().sendAttack( mArrayIndex, targetPos, robotPos, size, power, weapon );
				if ( hit == true ) {
					robotActionData.isAttackHit		= true;

					CreateHitEffect();

					// A slot with etc 1 starts the 10-frame countdown that re-enables hits,
					// letting one attack land repeatedly.
					if ( collistion.etc == 1 ) {
						robotActionData.attackResetFlag	= true;
						robotActionData.attackResetCount	= 10.0f;
					}
				}

				bool wallHit			= GetManager().sendAttackWall( transform.localPosition, targetPos, ref wpos,size );
				if ( wallHit == true ) {
					robotActionData.isAttackWallHit		= true;
				}
			}
		} else {
			if ( robotActionData.attackResetFlag == true ) {
				robotActionData.attackResetCount--;
				if ( robotActionData.attackResetCount <= 0.0f ) {
					robotActionData.attackResetCount	= 0.0f;
					robotActionData.attackResetFlag		= false;
					robotActionData.isAttackHit			= false;
				}
			}
		}

		robotActionData.attackTime	+= GetManager().GetDeltatime();

		// The attack ends once attackTime reaches the weapon's frame length, whether or not it
		// hit.
		if ( robotActionData.attackTime >= GetManager().GetRobotData().GetWeaponParam(weapon).frame ) {
			robotActionData.isAction	= false;
		}

		return	robotActionData.isAction;
	}

	/// <summary>
	/// Each frame rotates rotationZ by turnSpeed, with a left turn (turnDir 0) going negative.
	/// turnDirTo is the 60° sector rotationZ is in, and turnDirNow is the sector 30° further on,
	/// which drives the animation early. On a left turn the sector index is shifted up by one, so
	/// just below 120 still reads as 2.
	/// </summary>
	private bool IsActionTurn() {
		if ( robotActionData.isAction == false ) {

			return	robotActionData.isAction;
		}

		float[] angleTbl	= new float[] {
			0.0f, 60.0f, 120.0f,
			180.0f, 240.0f, 300.0f
		};

		float speed			= robotData.turnSpeed;
		int turnDirNow		= 0;
		int turnDirTo		= 0;
		float sign			= ( robotActionData.turnDir == 0 ) ? -1.0f : 1.0f;
		int	next;
		if ( robotActionData.turnDir == 0 ) {
			next = 1;
		} else {
			next = 0;
		}

		// Example turning right from 120 at speed 10 toward direction 3: rotationZ becomes 130,
		// 140 and so on. At 150 the 180 lookahead switches the animation to 3, and at 180
		// turnDirTo reaches 3 and the turn ends.
		robotData.rotationZ	= (360.0f + robotData.rotationZ + speed*sign)%360.0f;
		float angle			= (360.0f + robotData.rotationZ + 30.0f*sign)%360.0f;
		for ( int i=0; i < angleTbl.Length; i++ ) {
			if ( angle >= angleTbl[i] ) {
				turnDirNow	= (angleTbl.Length + i + next) %angleTbl.Length;
			}
			if ( robotData.rotationZ >= angleTbl[i] ) {
				turnDirTo	= (angleTbl.Length + i + next) %angleTbl.Length;
			}
		}
		// dir trails animDir by a frame. Each time the animation sector changes, the next frame
		// copies it into dir and charges turnEnergy once, so cost grows with the sectors passed.
		if ( robotData.dir != robotData.animDir ) {
			robotData.dir	= robotData.animDir;
			robotData.useEnergy( robotData.turnEnergy );
		}

		if ( turnDirTo == robotActionData.targetDir ) {
			robotData.dir		= robotActionData.targetDir;
			robotData.animDir	= robotData.dir;
			robotActionData.isAction	= false;
		} else {
			// Out of energy, the turn stops only where both sectors agree, so the robot settles
			// facing a whole direction.
			if ( (robotData.IsEnergyOut() == true) && (turnDirTo == turnDirNow ) ) {
				robotActionData.targetDir	= turnDirTo;
				robotData.dir				= robotActionData.targetDir;
				robotData.animDir			= robotData.dir;
				robotActionData.isAction	= false;
			} else {
				robotParts[0].SetAnimationDirection( turnDirNow );
				robotParts[1].SetAnimationDirection( turnDirNow );
				robotParts[2].SetAnimationDirection( turnDirNow );
				robotParts[3].SetAnimationDirection( turnDirNow );
				robotData.animDir				= turnDirNow;
			}
		}

		return	robotActionData.isAction;
	}

	/// <summary>
	/// Energy-out wins before the routine is advanced. A command that cannot start, such as a
	/// blocked move or an unaffordable attack, returns None, so the idle case asks again next
	/// frame.
	/// </summary>
	private RobotAction NextAction() {
		RobotAction action		= RobotAction.RobotActionNone;

		if ( robotData.IsEnergyOut() == true ) {
			return	RobotAction.RobotActionEnergyOut;
		}

		routineModule.NextAction( mNextActionStep );

		switch ( routineModule.GetNextActionCmdInfo().cmdType ) {
		case CommandInfo.CommandType.CommandTypeCmdAttack:
			if ( CommandFuncActionAttack( routineModule.GetNextActionCmdInfo() ) == true ) {
				action		= RobotAction.RobotActionAttack;
			}
			break;
		case CommandInfo.CommandType.CommandTypeCmdMove:
			if ( CommandFuncActionMove( routineModule.GetNextActionCmdInfo() ) == true ) {
				action		= RobotAction.RobotActionMove;
			}
			break;
		case CommandInfo.CommandType.CommandTypeCmdTurn:
			if ( CommandFuncActionTurn( routineModule.GetNextActionCmdInfo() ) == true ) {
				action		= RobotAction.RobotActionTurn;
			}
			break;
		case CommandInfo.CommandType.CommandTypeStartWait:
			action		= RobotAction.RobotActionStartWait;
			break;
		}

		return	action;
	}

	private bool CommandFuncActionAttack( CommandInfo.CmdInfo cmdInfo ) {
		bool started = false;

		if ( cmdInfo.cmdSub1 == CommandInfo.CommandSub1.CommandSub1AttackWpn1 ) {
			float useEnergy = GetManager().GetRobotData().GetWeaponParam( robotData.Weapon1Type ).useEnergy;

			// A useEnergy of -2 marks a percentage cost: the command's 10p–90p sub-value times
			// GetEnergy. For example, 30p with GetEnergy 100 costs 30. Any other sub-value leaves
			// the rate at 0 and the cost at 0.
			if ( useEnergy == -2.0f ) {
				float rate	= 0.0f;
				switch( cmdInfo.cmdSub2 ) {
				case CommandInfo.CommandSub2.CommandSub2Attack10p:		rate	= 0.1f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack20p:		rate	= 0.2f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack30p:		rate	= 0.3f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack40p:		rate	= 0.4f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack50p:		rate	= 0.5f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack60p:		rate	= 0.6f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack70p:		rate	= 0.7f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack80p:		rate	= 0.8f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack90p:		rate	= 0.9f;		break;
				}

				useEnergy	= rate*GetManager().GetRobotData().GetEnergy();
			}

			// StartAttack runs before the handler so AttackNoAction can clear isAction. Ammo and
			// energy are deducted only after both checks pass.
			if ( robotData.checkUseWeapon1() && robotData.checkEnergy( useEnergy ) ) {
				robotActionData.StartAttack(0);
				attackFuncTbl[robotData.Weapon1Type].Exe( cmdInfo.cmdSub1, cmdInfo.cmdSub2 );
				robotData.UseWeapon1();
				robotData.useEnergy( useEnergy );
				started	= true;
			}
		}

		// Only one of the two weapon branches can match a given cmdSub1. If neither matches, the
		// result is false.
		if ( cmdInfo.cmdSub1 == CommandInfo.CommandSub1.CommandSub1AttackWpn2 ) {
			float useEnergy = GetManager().GetRobotData().GetWeaponParam( robotData.Weapon2Type ).useEnergy;

			if ( useEnergy == -2.0f ) {
				float rate	= 0.0f;
				switch( cmdInfo.cmdSub2 ) {
				case CommandInfo.CommandSub2.CommandSub2Attack10p:		rate	= 0.1f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack20p:		rate	= 0.2f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack30p:		rate	= 0.3f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack40p:		rate	= 0.4f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack50p:		rate	= 0.5f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack60p:		rate	= 0.6f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack70p:		rate	= 0.7f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack80p:		rate	= 0.8f;		break;
				case CommandInfo.CommandSub2.CommandSub2Attack90p:		rate	= 0.9f;		break;
				}

				useEnergy	= rate*GetManager().GetRobotData().GetEnergy();
			}

			if ( robotData.checkUseWeapon2() && robotData.checkEnergy( useEnergy ) ) {
				robotActionData.StartAttack(1);
				attackFuncTbl[robotData.Weapon2Type].Exe( cmdInfo.cmdSub1, cmdInfo.cmdSub2 );
				robotData.UseWeapon2();
				robotData.useEnergy( useEnergy );
				started	= true;
			}
		}

		return	started;
	}

	private bool CommandFuncActionMove( CommandInfo.CmdInfo cmdInfo ) {
		CommandInfo.CommandSub1[] subTypeTable		= new CommandInfo.CommandSub1[] {CommandInfo.CommandSub1.CommandSub1MoveFwrd, CommandInfo.CommandSub1.CommandSub1MoveBack, CommandInfo.CommandSub1.CommandSub1MoveDash };
		CommandInfo.CommandSub2[] hexCountTable	= new CommandInfo.CommandSub2[] {CommandInfo.CommandSub2.CommandSub2Move1hex, CommandInfo.CommandSub2.CommandSub2Move2hex, CommandInfo.CommandSub2.CommandSub2Move3hex, CommandInfo.CommandSub2.CommandSub2Move4hex, CommandInfo.CommandSub2.CommandSub2Move5hex, CommandInfo.CommandSub2.CommandSub2Move6hex};
		int[] nHexTable								= new int[] {1, 2, 3, 4, 5, 6};
		bool started									= false;
		int hexIndex;
		int moveType;
		// Both lookups leave the loop index at the table length when nothing matches, and that
		// value is used as an index.
		for ( moveType=0; moveType < subTypeTable.Length; moveType++ ) {
			if ( subTypeTable[moveType] == cmdInfo.cmdSub1 ) {
				break;
			}
		}

		for ( hexIndex=0; hexIndex < hexCountTable.Length; hexIndex++ ) {
			if ( hexCountTable[hexIndex] == cmdInfo.cmdSub2 ) {
				break;
			}
		}

		int nHex	= nHexTable[hexIndex];
		int targetPosX;
		int targetPosY;

		targetPosX	= robotData.posX;
		targetPosY	= robotData.posY;
		int dirCnt	= robotData.dir;

		if ( cmdInfo.cmdSub1 == CommandInfo.CommandSub1.CommandSub1MoveBack ) {

			// Backing up turns the direction by half the direction count: with six directions,
			// facing 2 moves toward 5.
			dirCnt	= (dirCnt + RobotParam.DirsValue.GetLength(0)/2)%(RobotParam.DirsValue.GetLength(0));
		}

		// nHex comes back clipped to the free cells. A result of 0 means the way is blocked and no
		// move starts.
		GetMoveTargetPos( ref targetPosX, ref targetPosY, ref nHex, dirCnt );

		if ( nHex > 0 ) {
			switch( cmdInfo.cmdSub1 ) {
			case CommandInfo.CommandSub1.CommandSub1MoveDash:
				SetAnimMove( MoveType.Dash );
				// The dash start timer holds IsActionMove still before motion begins. Dust shows
				// only on maps where IsDashGroundEnable allows it.
				mReqM03Start.Init( 9, 1.0f );
				if ( IsDashGroundEnable() == true ) {
					robotEffGround.SetAnimationE02();
				}
				robotActionData.StartMove( moveType, nHex, targetPosX, targetPosY, robotData.posX, robotData.posY, dirCnt, true, false );
				break;
			case CommandInfo.CommandSub1.CommandSub1MoveFwrd:
				SetAnimMove( MoveType.Walk );
				robotActionData.StartMove( moveType, nHex, targetPosX, targetPosY, robotData.posX, robotData.posY, dirCnt, false, false );
				break;
			case CommandInfo.CommandSub1.CommandSub1MoveBack:
				SetAnimMove( MoveType.Back );
				robotActionData.StartMove( moveType, nHex, targetPosX, targetPosY, robotData.posX, robotData.posY, dirCnt, false, true );
				break;
			}
			started		= true;
		}
		return	started;
	}

	/// <summary>
	/// Always starts. turnDir is 0 for left and 1 for right, and step counts 1–5 sixty-degree
	/// steps.
	/// </summary>
	private bool CommandFuncActionTurn( CommandInfo.CmdInfo cmdInfo ) {
		CommandInfo.CommandSub1[] directionTable	= new CommandInfo.CommandSub1[] { CommandInfo.CommandSub1.CommandSub1TurnLeft, CommandInfo.CommandSub1.CommandSub1TurnRight };
		CommandInfo.CommandSub2[] steplTable		= new CommandInfo.CommandSub2[] { CommandInfo.CommandSub2.CommandSub2Turn1step, CommandInfo.CommandSub2.CommandSub2Turn2step, CommandInfo.CommandSub2.CommandSub2Turn3step, CommandInfo.CommandSub2.CommandSub2Turn4step, CommandInfo.CommandSub2.CommandSub2Turn5step};
		int[] nStepTable							= new int[] {1, 2, 3, 4, 5};
		int turnDir;
		for ( turnDir=0; turnDir < directionTable.Length; turnDir++ ) {
			if ( directionTable[turnDir] == cmdInfo.cmdSub1 ) {
				break;
			}
		}
		int step;
		for ( step=0; step < steplTable.Length; step++ ) {
			if ( steplTable[step] == cmdInfo.cmdSub2 ) {
				break;
			}
		}

		robotActionData.StartTurn( turnDir, robotData.dir, nStepTable[step] );

		return	true;
	}

	/// <summary>
	/// The parts' facing comes from robotData.dir, while the animation name uses the dir argument.
	/// </summary>
	private void SetAnimWaitName( int dir ) {
		robotParts[0].SetAnimationDirection( robotData.dir );
		robotParts[1].SetAnimationDirection( robotData.dir );
		robotParts[2].SetAnimationDirection( robotData.dir );
		robotParts[3].SetAnimationDirection( robotData.dir );

		robotParts[0].SetAnimationDirectionName( dir );
		robotParts[1].SetAnimationDirectionName( dir );
		robotParts[2].SetAnimationDirectionName( dir );
		robotParts[3].SetAnimationDirectionName( dir );
	}

	/// <summary>
	/// Stop clears all three movement flags, since flag defaults to false. A dash uses the stop bob
	/// table. Non-hover legs restart the bob on each change, while hover keeps its phase so its
	/// height does not jump.
	/// </summary>
	private void SetAnimMove( MoveType type ) {
		bool changed = false;

		switch ( type ) {
		case MoveType.Stop:
			SetPartsAnimation( "Walk" );
			SetPartsAnimation( "Dash" );
			SetPartsAnimation( "Back" );
			robotUpDownData.SetAnimTypeStop();
			PlaySeMoveStop();
			changed					= true;
			break;
		case MoveType.Walk:
			SetPartsAnimation( "Walk", true );
			robotUpDownData.SetAnimTypeMove();
			PlaySeMoveWalk();
			changed					= true;
			break;
		case MoveType.Dash:
			SetPartsAnimation( "Dash", true );
			robotUpDownData.SetAnimTypeStop();
			PlaySeMoveDash();
			changed					= true;
			break;
		case MoveType.Back:
			SetPartsAnimation( "Back", true );
			robotUpDownData.SetAnimTypeMove();
			PlaySeMoveWalk();
			changed					= true;
			break;
		}

		if ( changed == true ) {
			if ( robotData.legType != (int)RobotData.LEG_TYPE.Hover ) {
				robotUpDownData.ResetStep();
			}
		}
	}

	public bool GetAnimationDash() {

		return	robotParts[0].GetAnimationDash();
	}

	public bool GetAnimationWalk() {

		return	robotParts[0].GetAnimationWalk();
	}

	public bool GetAnimationBack() {

		return	robotParts[0].GetAnimationBack();
	}

	public int GetAnimationDirection() {

		return	robotParts[0].GetAnimationDirection();
	}

	/// <summary>
	/// Each attack handler starts its animation or timer only for the sub-command it accepts. Other
	/// sub-commands leave the attack to run with no visible effect.
	/// </summary>
	private void AttackRArmKnuckle( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "RArmKnuckle" );
			PlaySE( SoundManager.BattleIndex.Wp_Knuckle );
		}
	}

	private void AttackRArmChain( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "RArmChain" );
			PlaySE( SoundManager.BattleIndex.Wp_Chain );
		}
	}

	private void AttackRArmPower( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "RArmPower" );
			PlaySE( SoundManager.BattleIndex.Wp_Power );
		}
	}

	/// <summary>
	/// The shield only reacts to the remove sub-command: it plays the throw, and the A03 timer
	/// later swaps the shield out and launches it.
	/// </summary>
	private void AttackRArmShield( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackRmv ) {
			SetPartsAnimation( "RArmShieldThrow" );
			mReqA03.Init( 28, 1.0f );
		}
	}

	private void AttackRArmShieldBreak( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		AttackRArmShieldBreak();
	}

	/// <summary>
	/// Replaces the shield in whichever slot holds it with a knuckle, plays the break, and arms
	/// A04, whose firing spawns the broken-shield piece. The robot stays in ShieldBreak until that
	/// timer finishes.
	/// </summary>
	private void AttackRArmShieldBreak() {
		if ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) {
			robotData.Weapon1Type	= (int)RobotParam.WeaponKind.R_ARM_KNUCKLE;
			robotParts[2].InitPartsWeapon( robotData.Weapon1Type, robotData.Weapon1Color );
			robotParts[2].SetAnimationDirection( robotData.dir );
		}

		if ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) {
			robotData.Weapon2Type	= (int)RobotParam.WeaponKind.R_ARM_KNUCKLE;
			robotParts[3].InitPartsWeapon( robotData.Weapon2Type, robotData.Weapon2Color );
			robotParts[3].SetAnimationDirection( robotData.dir );
		}

		SetPartsAnimation( "RArmShieldBreak" );
		mReqA04.Init( 28, 1.0f );

		robotAction	= RobotAction.RobotActionShieldBreak;
		PlaySE( SoundManager.BattleIndex.Break_Shield );
	}

	private void AttackRArmMine( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "RArmMine" );
			mReqA10.Init( 2, 1.0f );
		}
	}

	/// <summary>
	/// Unlike the others, this handler takes no sub-command check. The effect is kept in mFlameEff
	/// so CheckAttackE22Hit can switch it to its hit animation when the E22 timer fires. Each use
	/// replaces the stored reference.
	/// </summary>
	private void AttackRArmFlame( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {

		mFlameEff = Instantiate( Resources.Load<RobotEff>( "VsBattle/VsRobotEff" ) );

		mFlameEff.transform.parent		= this.transform.parent;
		mFlameEff.SetAnimationE22( robotData.dir );

		mFlameEff.transform.localPosition	= new Vector3( this.transform.localPosition.x + robotParts[1].transform.localPosition.x,
			 														 this.transform.localPosition.y + robotParts[1].transform.localPosition.y,
																	 this.transform.localPosition.z + robotParts[1].transform.localPosition.z + RobotParam.DirsDepthEffZ[ robotData.dir ] );
		mReqE22.Init( 6, 1.0f );
		PlaySE( SoundManager.BattleIndex.Wp_Flame );
	}

	private void AttackLArmKnuckle( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "LArmKnuckle" );
			PlaySE( SoundManager.BattleIndex.Wp_Knuckle );
		}
	}

	private void AttackLArmCanon( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "LArmCanon" );
			mReqA06Eff.Init( 16, 1.0f );
			mReqA06.Init( 18, 1.0f );
		}
	}

	/// <summary>
	/// The 10p–90p sub-values become a rate of 1–9. The A07 timer stores it, and ShotA07 uses it
	/// for damage, scale and sound. Any other sub-value fires nothing.
	/// </summary>
	private void AttackLArmLaser( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		bool	fire	= true;
		float	rate	= 1.0f;

		switch ( cmdSub2 ) {
		case CommandInfo.CommandSub2.CommandSub2Attack10p:		rate	= 1.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack20p:		rate	= 2.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack30p:		rate	= 3.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack40p:		rate	= 4.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack50p:		rate	= 5.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack60p:		rate	= 6.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack70p:		rate	= 7.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack80p:		rate	= 8.0f; break;
		case CommandInfo.CommandSub2.CommandSub2Attack90p:		rate	= 9.0f; break;
		default:															fire = false; break;
		}

		if ( fire == true ) {
			SetPartsAnimation(	"LArmLaser"	);
			mReqA07.Init( 6, rate );
		}
	}

	private void AttackLArmRifle( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			SetPartsAnimation( "LArmRifle" );
			mReqA08Eff.Init( 8, 1.0f );
			mReqA08.Init( 9, 1.0f );
		}

		// Removing the rifle turns its slot into a knuckle, then arms the throw that ThrowA09
		// launches.
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackRmv ) {
			if ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.L_ARM_RIFLE ) {
				robotData.Weapon1Type	= (int)RobotParam.WeaponKind.L_ARM_KNUCKLE;
				robotParts[2].InitPartsWeapon( robotData.Weapon1Type, robotData.Weapon1Color );
				robotParts[2].SetAnimationDirection( robotData.dir );
			}

			if ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.L_ARM_RIFLE ) {
				robotData.Weapon2Type	= (int)RobotParam.WeaponKind.L_ARM_KNUCKLE;
				robotParts[3].InitPartsWeapon( robotData.Weapon2Type, robotData.Weapon2Color );
				robotParts[3].SetAnimationDirection( robotData.dir );
			}

			SetPartsAnimation( "LArmRifleThrow" );
			mReqA09.Init( 28, 1.0f );
			PlaySE( SoundManager.BattleIndex.Throw_Rifle );
		}
	}

	/// <summary>
	/// Clearing isAction makes IsActionAttack report done on the next frame.
	/// </summary>
	private void AttackNoAction( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {

		robotActionData.isAction	= false;
	}

	private void AttackLArmEnergy( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			int weapon	= (int)RobotParam.WeaponKind.L_OPT_ENERGY;
			RobotData.WeaponParam  weaponParam	= GetManager().GetRobotData().GetWeaponParam( weapon );

			// A negative useEnergy amount adds energy, here by the tank's power value.
			robotData.useEnergy( -weaponParam.power );
		}
	}

	private void AttackLArmAtomic( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {

			// The atomic is spent: its slot becomes L_OPT_NONE. partsIdx records which part held
			// it so ShotA12 can colour the shot; if both slots held one, slot 3 wins.
			int partsIdx	= 2;

			if ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.L_OPT_ATOMIC ) {
				robotData.Weapon1Type	= (int)RobotParam.WeaponKind.L_OPT_NONE;
				robotParts[2].InitPartsWeapon( robotData.Weapon1Type, robotData.Weapon1Color );
				robotParts[2].SetAnimationDirection( robotData.dir );
				partsIdx	= 2;
			}

			if ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.L_OPT_ATOMIC ) {
				robotData.Weapon2Type	= (int)RobotParam.WeaponKind.L_OPT_NONE;
				robotParts[3].InitPartsWeapon( robotData.Weapon2Type, robotData.Weapon2Color );
				robotParts[3].SetAnimationDirection( robotData.dir );
				partsIdx	= 3;
			}

			SetPartsAnimation(	"LOptAtomic"	);
			mReqA12.Init( 18, 1.0f, partsIdx );
			ShotEffect( "E23" );
			PlaySE( SoundManager.BattleIndex.Wp_Atomic );
		}
	}

	private void AttackLArmMachine( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			PlaySE( SoundManager.BattleIndex.Wp_Mashine );
			// Three rounds, each with its flash one tick before the shot it goes with.
			mReqA13_1.Init( 5, 1.0f );
			mReqA13_2.Init( 15, 1.0f );
			mReqA13_3.Init( 25, 1.0f );
			mReqA13Eff_1.Init( 4, 1.0f );
			mReqA13Eff_2.Init( 14, 1.0f );
			mReqA13Eff_3.Init( 24, 1.0f );
		}
	}

	private void AttackLArmSpark( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			mReqA14Eff.Init( 3, 1.0f );
			mReqA14.Init( 5, 1.0f );
		}
	}

	private void AttackLArmMissile( CommandInfo.CommandSub1 cmdSub1, CommandInfo.CommandSub2 cmdSub2 ) {
		if ( cmdSub2 == CommandInfo.CommandSub2.CommandSub2AttackUse ) {
			mReqA15Eff.Init( 3, 1.0f );
			mReqA15.Init( 5, 1.0f );
		}
	}

///////////////////////////////////////////////////////////////////
	public void GetMoveTargetPos( ref int posx, ref int posy, ref int hex, int dir ) {
		bool jump		= false;
		if ( GetRobotData().legType == (int)RobotData.LEG_TYPE.Hover ) {
			jump	= true;
		}

		int freeHex			= 0;
		for ( int i=0; i < hex; i++ ) {
			int tmpx	= posx + RobotParam.DirsValue[dir,0]*(i+1);
			int tmpy	= posy + RobotParam.DirsValue[dir,1]*(i+1);

			if ( (tmpx < 0) || (tmpx >= MapData.MapX ) ) {
				break;
			}

			if ( (tmpy < 0) || (tmpy >= MapData.MapY ) ) {
				break;
			}

			if ( GetManager().GetMapData().IsObjectMove( tmpx, tmpy, jump ) == true ) {
				break;
			} else {
				freeHex	=i + 1;
			}
		}

		posx	+= RobotParam.DirsValue[dir,0]*freeHex;
		posy	+= RobotParam.DirsValue[dir,1]*freeHex;
		hex		= freeHex;
	}

///////////////////////////////////////////////////////////////////
	public void SetResultFlag( bool flag ) {

		mResultFlag	= flag;
	}

	/// <summary>
	/// Records only queue here. UpdateResult applies them and then empties the list.
	/// </summary>
	public void SetResult( CsvdataManager.BackupRecord backupRecord ) {

		mBackupRecord.Add( backupRecord );
	}

	/// <summary>
	/// Replays every queued record in order, so later records overwrite positions and values from
	/// earlier ones. Side effects such as fire visuals, hit sparks, animation switches and action
	/// starts fire only where a record differs from the state before it.
	/// </summary>
	public void UpdateResult() {
		for ( int i = 0; i < mBackupRecord.Count; i++ ) {
			CsvdataManager.BackupRecord backupRecord	= mBackupRecord[i];
			transform.localPosition						= new Vector3( backupRecord.mPos.x, backupRecord.mPos.y, backupRecord.mPos.z );
			robotParts[0].transform.localPosition		= new Vector3( backupRecord.mPosParts0.x, backupRecord.mPosParts0.y, backupRecord.mPosParts0.z );
			robotParts[1].transform.localPosition		= new Vector3( backupRecord.mPosParts1.x, backupRecord.mPosParts1.y, backupRecord.mPosParts1.z );
			robotParts[2].transform.localPosition		= new Vector3( backupRecord.mPosParts2.x, backupRecord.mPosParts2.y, backupRecord.mPosParts2.z );
			robotParts[3].transform.localPosition		= new Vector3( backupRecord.mPosParts3.x, backupRecord.mPosParts3.y, backupRecord.mPosParts3.z );
			robotData.posX								= backupRecord.mMapPosX;
			robotData.posY								= backupRecord.mMapPosY;
			robotData.HitPoint							= backupRecord.mDamage;
			float beforeFirePoint						= robotData.FirePoint;
			robotData.FirePoint							= backupRecord.mFirePoint;
			CheckEnchantFire( robotData.FirePoint, beforeFirePoint );
			bool beforeHitFlag							= robotActionData.isAttackHit;
			robotActionData.isAttackHit					= backupRecord.mHit;
			// The hit effect plays only on a false-to-true change of the hit flag.
			if ( ( robotActionData.isAttackHit == true ) && ( beforeHitFlag == false ) ) {
				CreateHitEffect();
			}
			robotActionData.isAttackWallHit				= backupRecord.mWallHit;
			robotData.Energy							= backupRecord.mEnergy;
			int	beforeDir								= robotData.dir;
			robotData.dir								= backupRecord.mDir;

			if ( beforeDir != robotData.dir ) {
				robotParts[0].SetAnimationDirection( robotData.dir );
				robotParts[1].SetAnimationDirection( robotData.dir );
				robotParts[2].SetAnimationDirection( robotData.dir );
				robotParts[3].SetAnimationDirection( robotData.dir );
				robotData.animDir			= robotData.dir;
			}

			// Animation flags are compared against the legs' current animation, not against stored
			// booleans.
			if ( GetAnimationWalk() != backupRecord.mAnimWalk ) {
				SetAnimMove( backupRecord.mAnimWalk == true ? MoveType.Walk : MoveType.Stop );
			}

			if ( GetAnimationDash() != backupRecord.mAnimDash ) {
				if ( backupRecord.mAnimDash == true ) {
					robotEffGround.SetAnimationE02();
				} else {
					robotEffGround.SetAnimationE03();
				}
				SetAnimMove( backupRecord.mAnimDash == true ? MoveType.Dash : MoveType.Stop );
			}

			if ( GetAnimationBack() != backupRecord.mAnimBack ) {
				SetAnimMove( backupRecord.mAnimBack == true ? MoveType.Back : MoveType.Stop );
			}

			if ( robotData.isFly != backupRecord.mFly ) {
				if ( backupRecord.mFly == true ) {
					robotEffGround.SetAnimationE02();
				}

				if ( robotData.isFly == true && backupRecord.mFly == false ) {
					robotEffGround.SetAnimationE03();
					StopSeHover();
				}

				robotData.isFly					= backupRecord.mFly;
			}

			// When the recorded action changes to Attack, the handler runs for the command at the
			// recorded routine position, with no energy or ammo checks. Break and ShieldBreak
			// replay their own sequences.
			RobotAction action					= robotAction;
			robotAction							= (RobotAction)backupRecord.mAction;
			CommandInfo.CmdInfo	cmdInfo			= new CommandInfo.CmdInfo();
			cmdInfo.cmdType	= routineModule.GetCommandType( backupRecord.mVpPosX, backupRecord.mVpPosY );
			cmdInfo.cmdSub1	= routineModule.GetCommandSub1( backupRecord.mVpPosX, backupRecord.mVpPosY );
			cmdInfo.cmdSub2	= routineModule.GetCommandSub2( backupRecord.mVpPosX, backupRecord.mVpPosY );
			routineModule.SetVpPos( backupRecord.mVpPosX, backupRecord.mVpPosY );


			if ( action != robotAction ) {
				if ( robotAction == RobotAction.RobotActionAttack ) {
					switch( cmdInfo.cmdSub1 ) {
					case CommandInfo.CommandSub1.CommandSub1AttackWpn1:
						attackFuncTbl[robotData.Weapon1Type].Exe( cmdInfo.cmdSub1, cmdInfo.cmdSub2 );
						robotData.UseWeapon1();
						break;
					case CommandInfo.CommandSub1.CommandSub1AttackWpn2:
						attackFuncTbl[robotData.Weapon2Type].Exe( cmdInfo.cmdSub1, cmdInfo.cmdSub2 );
						robotData.UseWeapon2();
						break;
					}
				}

				if ( robotAction == RobotAction.RobotActionBreak ) {
					SetAnimationBreak();
				}

				if ( robotAction == RobotAction.RobotActionShieldBreak ) {
					AttackRArmShieldBreak();
				}
			}

			if ( ( GetAnimationDash() == true) && (robotActionData.UpdateDashEffCount() == true ) ) {
				CreateDashEffArrange();
			}
		}
		mBackupRecord.Clear();
	}

	public void UpdateCheckShot() {
		// The dash start timer needs no action when it fires; stopping counts as holding
		// IsActionMove still.
		if( mReqM03Start.Update() ) {
		}

		// The dash end timer's firing is what finishes a dash move.
		if ( mReqM03End.Update() ) {
			robotActionData.isAction	= false;
			robotActionData.isDash		= false;
		}

		if ( mReqA03.Update() ) {
			ThrowA03();
		}

		if( mReqA04.Update() ) {
			BreakA04();
		}

		if( mReqA06.Update() ) {
			ShotA06();
		}

		if(	mReqA06Eff.Update() ) {
			ShotA06Eff();
		}

		if( mReqA07.Update() ) {
			ShotA07( mReqA07.GetRate() );
		}

		if( mReqA08.Update() ) {
			ShotA08();
		}

		if(	mReqA08Eff.Update() ) {
			ShotA08Eff();
		}

		if( mReqA09.Update() ) {
			ThrowA09();
		}

		if ( mReqA10.Update() ) {
			ArrangeA10();
		}

		if ( mReqA12.Update() ) {
			ShotA12( mReqA12.GetPartsIdx() );
		}

		if ( mReqA13_1.Update() ) {
			ShotA13();
		}

		if ( mReqA13_2.Update() ) {
			ShotA13();
		}

		if ( mReqA13_3.Update() ) {
			ShotA13();
		}

		if ( mReqA13Eff_1.Update() ) {
			ShotA13Eff();
		}

		if ( mReqA13Eff_2.Update() ) {
			ShotA13Eff();
		}

		if ( mReqA13Eff_3.Update() ) {
			ShotA13Eff();
		}

		if ( mReqA14.Update() ) {
			ShotA14();
		}

		if ( mReqA14Eff.Update() ) {
			ShotA14Eff();
		}

		if ( mReqA15.Update() ) {
			ShotA15();
		}

		if ( mReqA15Eff.Update() ) {
			ShotA15Eff();
		}

		if ( mReqE22.Update() ) {
			CheckAttackE22Hit();
		}
	}

	/// <summary>
	/// These set only animDir. IsActionTurn copies animDir into dir on its next frame and charges
	/// turn energy for the change.
	/// </summary>
	public void TurnF() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.F;
	}

	public void TurnFL() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.FL;
	}

	public void TurnFR() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.FR;
	}

	public void TurnB() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.B;
	}

	public void TurnBL() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.BL;
	}

	public void TurnBR() {
		robotData.animDir	= (int)RobotData.DIR_TYPE.BR;
	}

	private ShotBase ShotNormalBall( RobotParam.WeaponKind weaponKind, float damageRate = 1.0f, float addDir = 0.0f ) {
		ShotBase shot		= Instantiate( Resources.Load<ShotBase>( "VsBattle/VsShot" ) );

		Shot( shot, weaponKind, damageRate, addDir );

		return	shot;
	}

	/// <summary>
	/// Parents the shot beside the robot and offsets it per weapon and facing. It aims along
	/// sin/cos of the facing angle plus addDir, so 0° points along +y. Speed is useSpeed cells per
	/// second spread over fFPS frames. AddShot runs before Init reads GetShotIndex.
	/// </summary>
	private void Shot( ShotBase shot, RobotParam.WeaponKind weaponKind, float damageRate = 1.0f, float addDir = 0.0f, bool moveSpeedUp = false ) {
		if ( shot == null ) {
			return;
		}

		int weapon			= (int)weaponKind;
		shot.transform.parent	= this.transform.parent;

		OffsetData.OffsetPass	pos	= GetManager().GetOffsetData().GetOffsetShot( weapon, robotData.dir );
		OffsetData.OffsetPass	col	= GetManager().GetOffsetData().GetOffsetShotCollision( weapon, robotData.dir );
		shot.transform.localPosition		= new Vector3( this.transform.localPosition.x + pos.xPos,
															 this.transform.localPosition.y + pos.yPos,
															 this.transform.localPosition.z );

		Vector3 dir;
		dir		= new Vector3( Mathf.Sin(( RobotParam.DirsShotAngle[robotData.dir] +addDir)*Mathf.Deg2Rad ),
								Mathf.Cos(( RobotParam.DirsShotAngle[robotData.dir] +addDir)*Mathf.Deg2Rad ) );

		RobotData.WeaponParam  weaponParam	= GetManager().GetRobotData().GetWeaponParam( weapon );
		float moveSpeed = weaponParam.useSpeed* MapData.GetMapPosXLen()/GameManager.fFPS;

		GetManager().AddShot( shot );

		shot.Init( mArrayIndex, dir, moveSpeed, weapon, GetManager(), GetManager().GetShotIndex(), mResultFlag, (RobotData.HEIGHT_TYPE)weaponParam.heightType, robotData.animDir, damageRate, RobotParam.DirsAngle[robotData.dir] + addDir, col, moveSpeedUp );
	}

	/// <summary>
	/// Places the effect at the body plus a depth offset for the facing. An unlisted name gets no
	/// animation but is still placed.
	/// </summary>
	private RobotEff ShotEffect( string animName ) {

		RobotEff eff	= Instantiate( Resources.Load<RobotEff>( "VsBattle/VsRobotEff" ) );
		eff.transform.parent	= this.transform.parent;
		
		switch( animName ) {
		case	"E12":
				eff.SetAnimationE12( robotData.dir );
			 	break;

		case	"E14":
				eff.SetAnimationE14( robotData.dir );
				break;

		case	"E16":
				eff.SetAnimationE16( robotData.dir );
				break;

		case	"E23":
				eff.SetAnimationE23( robotData.dir );
				break;
		case	"E25":
				eff.SetAnimationE25( robotData.dir );
				break;
		case	"E27":
				eff.SetAnimationE27( robotData.dir );
				break;
		case	"E29":
				eff.SetAnimationE29( robotData.dir );
				break;
		}
				
		eff.transform.localPosition	= new Vector3( this.transform.localPosition.x + robotParts[1].transform.localPosition.x,
														 this.transform.localPosition.y + robotParts[1].transform.localPosition.y,
														 this.transform.localPosition.z + robotParts[1].transform.localPosition.z + RobotParam.DirsDepthEffZ[ robotData.dir ] );

		return	eff;
	}

	/// <summary>
	/// Either hit flag sets both, so later hit checks treat the swing as already connected, and the
	/// chain's hit animation plays.
	/// </summary>
	public	void CheckAttackA01Hit() {
		if ( (robotActionData.isAttackHit == true) || (robotActionData.isAttackWallHit == true) ) {
			robotActionData.isAttackHit		= true;
			robotActionData.isAttackWallHit	= true;
			SetPartsAnimation( "RArmChainHit" );
		}
	}

	public	void CheckAttackE22Hit() {
		if ( (robotActionData.isAttackHit == true) || (robotActionData.isAttackWallHit == true) ) {
			if ( mFlameEff != null ) {
				mFlameEff.SetAnimationE22Hit( robotData.dir );
			}
		}
	}

	/// <summary>
	/// Fires after the throw animation delay: it swaps the shield slot for a knuckle, then launches
	/// the shield.
	/// </summary>
	private void ThrowA03() {
		if ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) {
			robotData.Weapon1Type	= (int)RobotParam.WeaponKind.R_ARM_KNUCKLE;
			robotParts[2].InitPartsWeapon( robotData.Weapon1Type, robotData.Weapon1Color );
			robotParts[2].SetAnimationDirection( robotData.dir );
		}

		if ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) {
			robotData.Weapon2Type	= (int)RobotParam.WeaponKind.R_ARM_KNUCKLE;
			robotParts[3].InitPartsWeapon( robotData.Weapon2Type, robotData.Weapon2Color );
			robotParts[3].SetAnimationDirection( robotData.dir );
		}

		WeaponThrow shot	= Instantiate( Resources.Load<WeaponThrow>( "VsBattle/VsShieldThrow" ) );
		Shot( shot, RobotParam.WeaponKind.R_ARM_SHIELD );
		PlaySE( SoundManager.BattleIndex.Throw_Shield );
	}

	private void BreakA04() {

		WeaponThrow shot	= Instantiate( Resources.Load<WeaponThrow>( "VsBattle/VsShieldBreak" ) );
		Shot( shot, RobotParam.WeaponKind.R_ARM_SHIELD );
	}

	private void ThrowA09() {

		WeaponThrow shot	= Instantiate( Resources.Load<WeaponThrow>( "VsBattle/VsRifleThrow" ) );
		Shot( shot, RobotParam.WeaponKind.R_ARM_SHIELD );
	}

	/// <summary>
	/// The mine keeps Shot's setup but is moved to its cell's centre at a fixed z of -2.5.
	/// </summary>
	private	void ArrangeA10() {
		ShotMine mine	= Instantiate( Resources.Load<ShotMine>( "VsBattle/VsMine" ) );

		Shot( mine, RobotParam.WeaponKind.R_OPT_MINE );

		mine.InitMine( robotData.posX, robotData.posY );
		Vector3 pos	= MapData.GetMapPos( robotData.posX, robotData.posY );
		Vector3 v		= new Vector3( pos.x, pos.y, -2.5f );
		mine.transform.localPosition	= v;

		PlaySE( SoundManager.BattleIndex.Wp_Mine );
	}

	private void ShotA06() {

		ShotNormalBall( RobotParam.WeaponKind.L_ARM_CANON );
	}

	/// <summary>
	/// The per-facing offsets are indexed by dir, and the depth ShotEffect added is taken back.
	/// Re-parenting to the robot makes the flash follow it.
	/// </summary>
	private	void ShotA06Eff() {
		RobotEff eff	= ShotEffect( "E12" );
		Vector3[] offsetPos	= new Vector3[]{
			new Vector3(  0.0f,    0.0f, 0.0f ),
			new Vector3( -0.004f,  0.004f, 0.0f ),
			new Vector3( -0.024f, -0.032f, 0.0f ),
			new Vector3( -0.016f,  0.0f, 0.0f ),
			new Vector3(  0.020f, -0.017f, 0.0f ),
			new Vector3(  0.012f,  0.024f, 0.0f ),
		};
		Vector3 pos	= eff.transform.localPosition;

		pos			+= offsetPos[robotData.dir];
		pos.z		-= RobotParam.DirsDepthEffZ[robotData.dir];
		eff.transform.localPosition	= pos;
		eff.transform.parent		= this.transform;

		PlaySE( SoundManager.BattleIndex.Wp_Canon );
	}

	private void ShotA13() {
		ShotBase shot	= Instantiate( Resources.Load<ShotBase>( "VsBattle/VsMachineShot" ) );

		Shot( shot, RobotParam.WeaponKind.L_OPT_MACHINE );
	}

	private	void ShotA13Eff() {
		RobotEff eff	= ShotEffect( "E25" );
		Vector3 pos	= eff.transform.localPosition;
		pos.z		-= RobotParam.DirsDepthEffZ[robotData.dir];
		eff.transform.localPosition	= pos;
		eff.transform.parent		= this.transform;
	}

	/// <summary>
	/// Four spark shots fan out at -8, -2.6, 2.6 and 8 degrees from the facing.
	/// </summary>
	private void ShotA14() {
		float[] angleTbl	= new float[] { -8.0f, -2.6f, 2.6f, 8.0f };

		for ( int i = 0; i < angleTbl.Length; i++ ) {
			ShotBase shot	= Instantiate( Resources.Load<ShotBase>( "VsBattle/VsSparkShot" ) );

			float angle		= angleTbl[i];
			Shot( shot, RobotParam.WeaponKind.L_OPT_SPARK, 1.0f, angle, true );
		}
	}

	private	void ShotA14Eff() {
		RobotEff eff	= ShotEffect( "E27" );
		Vector3 pos	= eff.transform.localPosition;
		pos.z		-= ( RobotParam.DirsDepthEffZ[robotData.dir] + 1.0f );
		eff.transform.localPosition	= pos;
		eff.transform.parent		= this.transform;

		PlaySE( SoundManager.BattleIndex.Wp_Spark );
	}

	private void ShotA15() {
		ShotMissile shot	= Instantiate( Resources.Load<ShotMissile>( "VsBattle/VsMissileShot" ) );

		Shot( shot, RobotParam.WeaponKind.L_OPT_MISSILE, 1.0f, 0.0f, true );

		// Front-facing directions use the E30b animation and back-facing ones use E30a.
		switch ( robotData.dir ) {
		case (int)RobotData.DIR_TYPE.F:
		case (int)RobotData.DIR_TYPE.FR:
		case (int)RobotData.DIR_TYPE.FL:
			shot.SetAnimationE30b();
			break;
		case (int)RobotData.DIR_TYPE.BR:
		case (int)RobotData.DIR_TYPE.B:
		case (int)RobotData.DIR_TYPE.BL:
			shot.SetAnimationE30a();
			break;
		}
	}

	private	void ShotA15Eff() {
		RobotEff eff	= ShotEffect( "E29" );
		Vector3 pos	= eff.transform.localPosition;
		pos.z		-= ( RobotParam.DirsDepthEffZ[robotData.dir] + 1.0f );
		eff.transform.localPosition	= pos;
		eff.transform.parent		= this.transform;

		PlaySE( SoundManager.BattleIndex.Wp_Missile );
	}

	private void ShotA07( float rate ) {
		ShotLaser shot	= Instantiate( Resources.Load<ShotLaser>( "VsBattle/VsLaserShot" ) );
		Shot( shot, RobotParam.WeaponKind.L_ARM_LASER, rate );
		shot.ChangePower( rate );

		// 左腕・レーザーのエフェクト作成と配置
		RobotEff eff	= ShotEffect( "E14" );
		Vector3[] offsetPos	= new Vector3[]{
			new Vector3( 0.0f, 0.0f, 0.0f ),
			new Vector3( 0.0f, 0.0f, 0.0f ),
			new Vector3( -0.021f, -0.041f, 0.0f ),
			new Vector3( 0.0f, 0.0f, 0.0f ),
			new Vector3( 0.024f, -0.012f,  0.0f ),
			new Vector3( 0.0f, 0.020f, 0.0f ),
		};
		Vector3 pos	= eff.transform.localPosition;
		pos			+= offsetPos[robotData.dir];
		eff.transform.localPosition	= pos;

		float[] scale	= new float[] {
			0.0f,
			1.0f, 1.0f, 1.0f,
			1.5f, 1.5f, 1.5f,
			2.0f, 2.0f, 2.0f
		};

		Vector2[] effOffset	= new Vector2[] {
			new Vector2( 116.0f,  60.0f ),
			new Vector2( 154.0f,  65.0f ),
			new Vector2( 181.0f,  79.0f ),
			new Vector2( 165.0f, 101.0f ),
			new Vector2( 121.0f, 103.0f ),
			new Vector2( 100.0f,  83.0f ),
		};

		// The laser rate picks scale and sound: 1–3 give 1.0 and Laser1, 4–6 give 1.5 and Laser2,
		// 7–9 give 2.0 and Laser3.
		int index	= (int)rate;
		float s	= scale[index];
		eff.transform.localScale	= new Vector3( s, s, s );
		Vector3 localPos	= eff.transform.localPosition;
		float diffX	= 140.0f - effOffset[robotData.dir].x;
		float diffY	= 105.0f - effOffset[robotData.dir].y;
		// Keeps the enlarged effect anchored. For facing 0 at scale 1.5, x moves by
		// 0.5*24*0.003125 = 0.0375 and y by 0.5*45*0.003125 ≈ 0.0703.
		localPos.x	+= (s-1.0f)*diffX*0.003125f;
		localPos.y	-= (s-1.0f)*diffY*0.003125f;
		eff.transform.localPosition	= localPos;

		SoundManager.BattleIndex[] seTbl	= new SoundManager.BattleIndex[]{
			SoundManager.BattleIndex.Wp_Laser1,
			SoundManager.BattleIndex.Wp_Laser1,
			SoundManager.BattleIndex.Wp_Laser1,
			SoundManager.BattleIndex.Wp_Laser1,
			SoundManager.BattleIndex.Wp_Laser2,
			SoundManager.BattleIndex.Wp_Laser2,
			SoundManager.BattleIndex.Wp_Laser2,
			SoundManager.BattleIndex.Wp_Laser3,
			SoundManager.BattleIndex.Wp_Laser3,
			SoundManager.BattleIndex.Wp_Laser3,
		};
		PlaySE( seTbl[index] );
	}

	private void ShotA08() {

		ShotBase shot	= Instantiate( Resources.Load<ShotBase>( "VsBattle/VsRifleShot" ) );

		Shot( shot, RobotParam.WeaponKind.L_ARM_RIFLE );
	}

	private	void ShotA08Eff() {

		RobotEff eff	= ShotEffect( "E16" );
		Vector3 pos	= eff.transform.localPosition;
		pos.z		-= RobotParam.DirsDepthEffZ[robotData.dir];
		eff.transform.localPosition	= pos;
		eff.transform.parent		= this.transform;

		PlaySE( SoundManager.BattleIndex.Wp_Rifle );
	}

	/// <summary>
	/// Rotation comes from the per-facing table and colour from the part that held the atomic. z is
	/// shifted by whichever weapon slot is now L_OPT_NONE, with slot 3 taking precedence.
	/// </summary>
	private	void ShotA12( int partsIdx ) {
		ShotAtomic shot	= Instantiate( Resources.Load<ShotAtomic>( "VsBattle/VsAtomicShot" ) );
		float[] angleTbl	= new float[] {
			 0.0f,  0.0f,
			-23.0f,  0.0f,
			 27.0f,  0.0f,
		};
		shot.SetTargetRotate( angleTbl[robotData.dir], robotData.dir );

		int color = robotParts[partsIdx].GetColorIndex();
		ColorData.ColorDataInfo info	= GetManager().GetColorData().GetColor( color );
		shot.mSpriteRenderer.color		= info.mColor;
		Shot( shot, RobotParam.WeaponKind.L_OPT_ATOMIC, 1.0f, 0.0f, true );

		float z	= 0.0f;
		if ( robotData.Weapon1Type == (int)RobotParam.WeaponKind.L_OPT_NONE ) {
			z	= robotParts[2].transform.localPosition.z;
		}
		if ( robotData.Weapon2Type == (int)RobotParam.WeaponKind.L_OPT_NONE ) {
			z	= robotParts[3].transform.localPosition.z;
		}
		Vector3 v	= shot.transform.localPosition;
		v.z			+= z;
		shot.transform.localPosition	= v;
	}

	/// <summary>
	/// waitEnergy is divided by fFPS each frame. For example, 6 at 60 fps drains 0.1 per frame.
	/// </summary>
	private void UseWaitEnergy() {
		robotData.useEnergy( robotData.waitEnergy/GameManager.fFPS );
	}

	private void UpdateSolarEnergy() {
		if ( ( robotData.Weapon2Type != (int)RobotParam.WeaponKind.R_OPT_SOLAR ) && ( robotData.Weapon1Type != (int)RobotParam.WeaponKind.R_OPT_SOLAR ) ) {
			return;
		}

		if ( ( robotData.Weapon2Type != (int)RobotParam.WeaponKind.R_OPT_SOLAR ) && ( robotData.Weapon1Type != (int)RobotParam.WeaponKind.R_OPT_SOLAR ) ) {
			return;
		}

		// Charges in every state except Break, once per frame.
		switch ( robotAction ) {
		case RobotAction.RobotActionNone:
		case RobotAction.RobotActionWait:
		case RobotAction.RobotActionMove:
		case RobotAction.RobotActionAttack:
		case RobotAction.RobotActionTurn:
		case RobotAction.RobotActionStartWait:
		case RobotAction.RobotActionEnergyOut:
		case RobotAction.RobotActionShieldBreak:
			RobotData.WeaponParam  weaponParam	= GetManager().GetRobotData().GetWeaponParam( (int)RobotParam.WeaponKind.R_OPT_SOLAR );
			// Like the energy tank, the panel charges by its power.
			robotData.useEnergy( -weaponParam.power );
			break;
		default:
			break;
		}
	}

	public bool IsFly() {
		return	robotData.isFly;
	}

	/// <summary>
	/// Only two-leg and six-leg bodies restart their bob here; other leg types are left alone.
	/// </summary>
	public void ResetStep() {
		if ( (robotData.legType == (int)RobotData.LEG_TYPE.Trin2) || (robotData.legType == (int)RobotData.LEG_TYPE.Trin6) ) {
			robotUpDownData.ResetStep();
		}
	}

	/// <summary>
	/// Drops a dust puff at the legs' position, and only while the dash animation plays.
	/// </summary>
	private void CreateDashEffArrange() {
		if ( GetAnimationDash() == true ) {
			RobotEff eff	= Instantiate( Resources.Load<RobotEff>( "VsBattle/VsRobotEff" ) );
			eff.transform.parent	= this.transform.parent;
			eff.SetAnimationE02Arrange();
			eff.transform.localPosition	= new Vector3( this.transform.localPosition.x + robotParts[0].transform.localPosition.x,
															 this.transform.localPosition.y + robotParts[0].transform.localPosition.y,
															 this.transform.localPosition.z + robotParts[0].transform.localPosition.z );
		}
	}

	public RoutineModule GetRoutineModule() {
		return	routineModule;
	}

	/// <summary>
	/// Applies the named animation to parts 0–3; the break part 4 is left alone. flag matters only
	/// for Walk, Dash and Back, and an unknown name does nothing.
	/// </summary>
	private void SetPartsAnimation( string animationName, bool flag = false ) {
		for ( int slot = 0; slot < 4; slot++ ) {
			switch ( animationName ) {
			case"RArmShieldThrow":
				robotParts[slot].SetAnimationAttackRArmShieldThrow();
				break;
			case "RArmShieldBreak":
				robotParts[slot].SetAnimationAttackRArmShieldBreak();
				break;
			case "RArmMine":
				robotParts[slot].SetAnimationAttackRArmMine();
				break;
			case "LArmKnuckle":
				robotParts[slot].SetAnimationAttackLArmKnuckle();
				break;
			case "LArmCanon":
				robotParts[slot].SetAnimationAttackLArmCanon();
				break;
			case "LArmLaser":
				robotParts[slot].SetAnimationAttackLArmLaser();
				break;
			case "LArmRifle":
				robotParts[slot].SetAnimationAttackLArmRifle();
				break;
			case "LArmRifleThrow":
				robotParts[slot].SetAnimationAttackLArmRifleThrow();
				break;
			case "LOptAtomic":
				robotParts[slot].SetAnimationAttackLOptAtomic();
				break;
			case "RArmPower":
				robotParts[slot].SetAnimationAttackRArmPower();
				break;
			case "RArmChain":
				robotParts[slot].SetAnimationAttackRArmChain();
				break;
			case "RArmKnuckle":
				robotParts[slot].SetAnimationAttackRArmKnuckle();
				break;
			case "Walk":
				robotParts[slot].SetAnimationWalk( flag );
				break;
			case "Dash":
				robotParts[slot].SetAnimationDash( flag );
				break;
			case "Back":
				robotParts[slot].SetAnimationBack( flag );
				break;
			case "RArmChainHit":
				robotParts[slot].SetAnimationAttackRArmChainHit();
				break;
			}
		}
	}

//-----------------------------------------------------
	public void StopRobotCharacter() {
		mStopRobotFlag	= true;
	}

	public void StartRobotCharacter() {
		mStopRobotFlag	= false;
	}

	public int PlaySE( SoundManager.SeIndex seIndex, bool loop = false ) {
		return	SoundManager.Instance.PlaySE( seIndex, loop );
	}

	public int PlaySE( SoundManager.BattleIndex seIndex, bool loop = false, int loopTarget = -1 ) {
		return	SoundManager.Instance.PlayBATTLE( seIndex, loop, loopTarget );
	}

	public void StopSE( int index, int introIndex ) {
		SoundManager.Instance.StopBATTLE( index, introIndex );
	}

	/// <summary>
	/// Hover keeps its looping sound unless all is true, as on break.
	/// </summary>
	public void PlaySeMoveStop( bool all = false ) {
		if ( all == true ) {
			StopSE( mMoveSeIndex, mIntroSeIndex );
		} else {
			int legType			= robotData.legType;

			switch( legType ) {
			case (int)RobotData.LEG_TYPE.Hover:	break;
			default:
				StopSE( mMoveSeIndex, mIntroSeIndex );
				break;
			}
		}
	}

	/// <summary>
	/// Loops a leg-specific sound chosen by whether the map is Cyber. Hover plays none here because
	/// PlaySeHover already runs its loop.
	/// </summary>
	public void PlaySeMoveWalk() {
		if ( SingletonMonoBehaviour<VsBattleManager>.Instance.GetMapData().GetMapType() == (int)MapData.MapType.Cyber ) {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Trin2:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_2Legs, true );
				break;
			case (int)RobotData.LEG_TYPE.Trin6:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_6Legs, true );
				break;
			case (int)RobotData.LEG_TYPE.Quad:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_4Wheels, true );
				break;
			case (int)RobotData.LEG_TYPE.Crawl:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_Crawler, true );
				break;
			case (int)RobotData.LEG_TYPE.Hover:
				break;
			}
		} else {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Trin2:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_2Legs, true );
				break;
			case (int)RobotData.LEG_TYPE.Trin6:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_6Legs, true );
				break;
			case (int)RobotData.LEG_TYPE.Quad:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_4Wheels, true );
				break;
			case (int)RobotData.LEG_TYPE.Crawl:
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_Crawler, true );
				break;
			case (int)RobotData.LEG_TYPE.Hover:
				break;
			}
		}
	}

	/// <summary>
	/// Only two-leg robots have a dash sound. The loop is tied to the intro's handle, and both
	/// handles are kept for StopSE.
	/// </summary>
	public void PlaySeMoveDash() {
		if ( SingletonMonoBehaviour<VsBattleManager>.Instance.GetMapData().GetMapType() == (int)MapData.MapType.Cyber ) {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Trin2:
				mIntroSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_Dash_Intro );
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Cy_Dash_Loop, true, mIntroSeIndex );
				break;
			}
		} else {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Trin2:
				mIntroSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_Dash_Intro );
				mMoveSeIndex	= PlaySE( SoundManager.BattleIndex.Leg_Co_Dash_Loop, true, mIntroSeIndex );
				break;
			}
		}
	}

	public void PlaySeHover() {
		if ( SingletonMonoBehaviour<VsBattleManager>.Instance.GetMapData().GetMapType() == (int)MapData.MapType.Cyber ) {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Hover:
				mMoveSeIndex			= PlaySE( SoundManager.BattleIndex.Leg_Cy_Hover, true );
				break;
			}
		} else {
			switch( robotData.legType ) {
			case (int)RobotData.LEG_TYPE.Hover:
				mMoveSeIndex			= PlaySE( SoundManager.BattleIndex.Leg_Co_Hover, true );
				break;
			}
		}
	}

	public void StopSeHover() {
		switch( robotData.legType ) {
		case (int)RobotData.LEG_TYPE.Hover:
			StopSE( mMoveSeIndex, mIntroSeIndex );
			break;
		}
	}

	/// <summary>
	/// Places the spark on the opponent, a quarter cell back toward the attacker's facing and half
	/// a cell down. The sound depends on whether the opponent carries a shield.
	/// </summary>
	private void CreateHitEffect() {

		RobotEff eff	= Instantiate( Resources.Load<RobotEff>( "VsBattle/VsRobotEff" ) );
		eff.SetAnimationHit();

		eff.transform.parent		= this.transform.parent;

		float posX = RobotParam.DirsValue[robotData.dir,0], posY = RobotParam.DirsValue[robotData.dir,1];
		eff.transform.localPosition	= new Vector3( targetRobot.transform.localPosition.x + MapData.GetMapPosXLen()/4*-posX,
			 														 targetRobot.transform.localPosition.y + MapData.GetMapPosYLen()/4*-posY - MapData.GetMapPosYLen()/2,
																	 targetRobot.transform.localPosition.z + RobotParam.DirsHitPosZ[robotData.dir] );
		if ( targetRobot.robotData.Weapon1Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ||
			 targetRobot.robotData.Weapon2Type == (int)RobotParam.WeaponKind.R_ARM_SHIELD ) {
			PlaySE( SoundManager.BattleIndex.Hit_Shield );
		} else {
			PlaySE( SoundManager.BattleIndex.Hit_Direct );
		}
	}


	public void DeleteQueueCommand() {
		routineModule.DeleteQueueCommand();
	}
}
