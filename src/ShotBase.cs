using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弾丸クラス
/// A shot moves each frame and tests the enemy robot and the walls through the manager. In
/// replay it follows the recorded positions instead.
/// </summary>
public class ShotBase : MonoBehaviour {

	public Sprite[] mSprite;					// sprite per facing direction (optional)
	public SpriteRenderer mSpriteRenderer;

	protected float	mMoveSpeed;					// 移動速度
	protected float	mMoveSpeedMax;
	protected bool	mMoveSpeedUp;				// 加速する
	protected Vector3 mMoveDir;					// 移動方向

	protected int	mPlayerIndex;				// 自分はどちら側か
	protected int	mWeaponIndex;				// 武器番号
	protected bool	mIsAttackHit;				// 攻撃が当たった

	protected VsBattleManager mVsBattleManager;

	protected int	mBallIndex;
	protected RobotData.HEIGHT_TYPE mHeightType;
	protected int	mCharacterDir;				//キャラクターが向いている方向インデックス
	protected float	mDamageRate;				//ダメージ発生率
	protected float	mAngle;						//進行方向の角度
	protected OffsetData.OffsetPass mCollision;	//当たり判定の中心のオフセット
	protected float	mSizeRate = 1.0f;			//当たり判定の大きさの倍率

	protected bool	mResultFlag;				//バックアップデータを参照して、リザルト再生する

	private List<CsvdataManager.BackupBall>	mBackupBall = new List<CsvdataManager.BackupBall>();

	protected Vector3 mBackupPos;				//1フレーム前の座標

	// Frames it takes a speeding-up shot to reach its full speed.
	private const int SPEED_UP_FRAME = 30;

	public virtual void Awake() {
		if ( mSpriteRenderer == null ) {
			mSpriteRenderer = GetComponent<SpriteRenderer>();
		}
	}

	public virtual void Update() {
		if ( !mResultFlag ) {
			if ( !mIsAttackHit ) {
				//バックアップ
				mBackupPos = this.transform.localPosition;

				//移動処理
				if ( mMoveSpeedUp && mMoveSpeed < mMoveSpeedMax ) {
					mMoveSpeed += mMoveSpeedMax/SPEED_UP_FRAME;
					if ( mMoveSpeed > mMoveSpeedMax ) {
						mMoveSpeed = mMoveSpeedMax;
					}
				}
				this.transform.localPosition += mMoveDir * mMoveSpeed;

				//攻撃当たり判定
				UpdateActionAttack();
			}
		} else {
			UpdateResult();
		}
	}

	public void ResultUpdate() {
		Update();
	}

	public void SetResultFlag( bool flag ) {
		mResultFlag = flag;
	}

	public void SetResult( CsvdataManager.BackupBall backupBall ) {
		mBackupBall.Add( backupBall );
	}

	// Applies the records buffered since the last update; a recorded hit ends the shot.
	public void UpdateResult() {
		for ( int i = 0; i < mBackupBall.Count; i++ ) {
			CsvdataManager.BackupBall bb = mBackupBall[i];
			this.transform.localPosition = new Vector3( bb.mPos.x, bb.mPos.y, bb.mPos.z );
			if ( bb.mIsHit && !mIsAttackHit ) {
				mIsAttackHit = true;
				Kill();
				break;
			}
		}
		mBackupBall.Clear();
	}

	/// <summary>
	/// speed is per frame. A speeding-up shot starts at rest and reaches speed after 30 frames.
	/// </summary>
	public void Init( int index, Vector3 dir, float speed, int weapon, VsBattleManager manager, int ballIndex, bool resultFlag, RobotData.HEIGHT_TYPE heightType, int characterDir, float damageRate, float angle, OffsetData.OffsetPass collision, bool moveSpeedUp ) {
		mPlayerIndex	= index;
		mMoveDir		= dir;
		mMoveSpeedMax	= speed;
		mMoveSpeedUp	= moveSpeedUp;
		mMoveSpeed		= moveSpeedUp ? 0.0f : speed;
		mWeaponIndex	= weapon;

		mVsBattleManager = manager;
		mBallIndex		= ballIndex;
		mResultFlag		= resultFlag;
		mHeightType		= heightType;
		mCharacterDir	= characterDir;
		mDamageRate		= damageRate;
		mAngle			= angle;
		mCollision		= collision;

		mBackupPos		= this.transform.localPosition;

		if ( mSprite != null && mSpriteRenderer != null && mSprite.Length > mCharacterDir ) {
			mSpriteRenderer.sprite = mSprite[mCharacterDir];
		}
	}

	//攻撃処理
	public virtual void UpdateActionAttack() {
		bool isHit = false;
		// ロボットとの当たり判定
		if ( UpdateAttackPlayer() ) {
			isHit = true;
		}

		// 壁との当たり判定
		if ( UpdateAttackWall() ) {
			isHit = true;
		}

		// A shot that leaves the map ends like a hit, so the replay removes it too.
		if ( !IsInMap() ) {
			isHit = true;
		}

		//当たってたら死亡処理
		if ( isHit ) {
			mIsAttackHit = true;
			Kill();
		}
	}

	protected int GetTargetIndex() {
		return ( mPlayerIndex == 0 ) ? 1 : 0;
	}

	protected float GetAttackRadius() {
		RobotData.WeaponCollisionBase collisionWeapon = mVsBattleManager.GetRobotData().GetWeaponCollistionBase( mWeaponIndex, 0 );
		return MapData.GetMapPosXLen() * collisionWeapon.size * mSizeRate;
	}

	// Centre of the hit test: the shot position plus the collision offset.
	protected Vector3 GetCollisionPos( Vector3 pos ) {
		return new Vector3( pos.x + mCollision.xPos, pos.y + mCollision.yPos, pos.z );
	}

	// ロボットに当たったかどうか
	protected virtual bool UpdateAttackPlayer() {
		// 空を飛んでいる場合は攻撃判定を行わない
		if ( mHeightType == RobotData.HEIGHT_TYPE.GROUND_ONLY && mVsBattleManager.IsPlayerFly( GetTargetIndex() ) ) {
			return false;
		}

		RobotData.WeaponParam weaponParam = mVsBattleManager.GetRobotData().GetWeaponParam( mWeaponIndex );
		return mVsBattleManager.sendAttack( mPlayerIndex, GetCollisionPos( this.transform.localPosition ), GetCollisionPos( mBackupPos ), GetAttackRadius(), weaponParam.power*mDamageRate, mWeaponIndex );
	}

	// 壁に当たったかどうか
	protected bool UpdateAttackWall() {
		Vector2 olPos = new Vector2( 0, 0 );
		if ( mVsBattleManager.sendAttackWall( GetCollisionPos( this.transform.localPosition ), GetCollisionPos( mBackupPos ), ref olPos, GetAttackRadius() ) ) {
			// Moves the shot to the impact point, so the effect shows there.
			this.transform.localPosition = new Vector3( olPos.x - mCollision.xPos, olPos.y - mCollision.yPos, this.transform.localPosition.z );
			return true;
		}
		return false;
	}

	//マップの位置に当たったかどうかを調べる
	public virtual bool IsHitMapPos( int mapx, int mapy ) {
		Vector2 olPos = new Vector2( 0, 0 );
		return mVsBattleManager.sendAttackWallMappos( mapx, mapy, GetCollisionPos( this.transform.localPosition ), GetCollisionPos( mBackupPos ), ref olPos, GetAttackRadius() );
	}

	// Inside the map area, with one cell of margin.
	protected bool IsInMap() {
		Vector3 min = MapData.GetMapPos( -1, MapData.MapY );
		Vector3 max = MapData.GetMapPos( MapData.MapX, -1 );
		Vector3 pos = this.transform.localPosition;
		return ( min.x <= pos.x && pos.x <= max.x && min.y <= pos.y && pos.y <= max.y );
	}

	//弾丸のインデックスを取得する：複数撃つ弾丸用
	public int GetBallIndex() {
		return mBallIndex;
	}

	public int GetPlayerIndex() {
		return mPlayerIndex;
	}

	//攻撃に当たっていたらtrue
	public bool IsAttackHit() {
		return mIsAttackHit;
	}

	public virtual void Kill() {
		if ( IsInMap() ) {
			CreateHitEffect().SetAnimationShotHit();

			//シールドの場合は専用のSEを鳴らす
			if ( mVsBattleManager != null && mVsBattleManager.IsTargetUseShield( GetTargetIndex() ) ) {
				SoundManager.Instance.PlayBATTLE( SoundManager.BattleIndex.Hit_Shield, false );
			} else {
				SoundManager.Instance.PlayBATTLE( SoundManager.BattleIndex.Hit_Shot, false );
			}
		}
		Destroy( gameObject );
	}

	// The effect is parented to the shot's parent, so it outlives the shot.
	protected RobotEff CreateHitEffect() {
		RobotEff clon = Instantiate( Resources.Load<RobotEff>( "VsBattle/VsRobotEff" ) );
		clon.transform.parent = this.transform.parent;
		clon.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z );
		return clon;
	}
}
