/*
 * Moves a projectile along a fixed direction and speed, tests it against the opposing robot and
 * the walls through VsBattleManager, and on a hit spawns an impact effect, plays a sound and
 * destroys itself. Init must run before the first Update, since the tests read the owner, weapon
 * and manager it stores. In result mode the ball does not simulate; the positions queued by
 * SetResult are replayed by the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弾丸クラス
/// 衝突処理もする。
/// </summary>
[System.Serializable]
public class BallBase : MonoBehaviour {

	public Sprite[] mSprite;
	public SpriteRenderer mSpriteRenderer;

	private float	mMoveSpeed;		// 移動速度
	private Vector3 mMoveDir;		// 移動方向

	private int		mPlayerIndex;	// 自分はどちら側か

	private int		mWeaponIndex;	// 武器番号

	private bool	mIsAttackHit;	// 攻撃が当たった

	private VsBattleManager mVsBattleManager;

	private int		mBallIndex;

	private RobotData.HEIGHT_TYPE mHeightType;

	private int		mCharacterDir;		//キャラクターが向いている方向インデックス

	private float	mDamageRate;		//ダメージ発生率

	private bool	mResultFlag;		//バックアップデータを参照して、リザルト再生する

	private List<CsvdataManager.BackupBall>	mBackupBall;

	/// <summary>
	/// Paired with the current position in every collision query, so the test covers the path
	/// travelled this frame and not just its end point.
	/// </summary>
	private Vector3 mBackupPos;			//1フレーム前の座標

	void Awake()
	{
		// Created in Awake so SetResult can queue records even before Init runs.
		mBackupBall = new List<CsvdataManager.BackupBall>();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {

		if(!mResultFlag){
			// Once a hit is recorded, the ball neither moves nor tests again. Movement is per
			// frame and not scaled by time: speed 0.5 along (1,0,0) adds 0.5 to x on every Update.
			if(!mIsAttackHit)
			{
				//バックアップ
				mBackupPos = this.transform.localPosition;

				//移動処理
				this.transform.localPosition += mMoveDir * mMoveSpeed;//自然のムーヴ

				//攻撃当たり判定
				UpdateActionAttack();
			}
		}else{
			UpdateResult();
		}
	}

	public void ResultUpdate()
	{
		Update ();
	}

	public void SetResult(CsvdataManager.BackupBall backupBall)
	{
		mBackupBall.Add(backupBall);
	}

	public void UpdateResult()
	{
		// Replays the queued records in order. The first record marked as a hit leaves the ball at
		// that position, kills it and stops, so any later records are dropped. The queue is
		// cleared either way, so each record is used once.
		for(int i=0; i<mBackupBall.Count; i++){
			CsvdataManager.BackupBall bb = mBackupBall[i];
			this.transform.localPosition = new Vector3(bb.mPos.x,bb.mPos.y,bb.mPos.z);
			if(bb.mIsHit){
				Kill();
				break;
			}
		}
		mBackupBall.Clear ();
	}

	public void Init(int index,Vector3 dir,float speed,int weapon,VsBattleManager manager,int ballIndex,bool resultFlag,RobotData.HEIGHT_TYPE heightType,int characterDir,float damageRate)
	{
		mPlayerIndex = index;
		mMoveDir = dir;
		mMoveSpeed = speed;
		mWeaponIndex = weapon;

		mVsBattleManager = manager;
		mBallIndex = ballIndex;
		
		mResultFlag = resultFlag;

		mHeightType = heightType;

		mCharacterDir = characterDir;

		mDamageRate = damageRate;
		// mSprite[characterDir] is used only when that entry exists: direction 3 with four sprites
		// picks mSprite[3], while with three sprites the prefab's sprite stays.
		if(mSprite.Length > mCharacterDir){
			mSpriteRenderer.sprite = mSprite[mCharacterDir];
		}
	}

	//攻撃処理
	public virtual void UpdateActionAttack()
	{
		// Both tests run even when the first one hits, so a wall hit can still move the ball to
		// the contact point before Kill places the effect there.
		bool isHit = false;
		// ロボットとの当たり判定
		if (UpdataAttackPlayer()) {
			isHit = true;
		}

		// 壁との当たり判定
		if(UpdataAttackWall()){
			isHit = true;
		}

		//当たってたら死亡処理
		if(isHit){
			mIsAttackHit = true;//攻撃に当たった
			Kill();//死亡処理
		}
	}


	// ロボットに当たったかどうか
	private bool UpdataAttackPlayer() {

		// 自身はどちらのプレイヤーか
		int targetPlayerIndex;
		// Targets the other side: owner 0 aims at player 1, and any other owner aims at player 0.
		if( 0 == mPlayerIndex) {	targetPlayerIndex = 1;	}
		else {						targetPlayerIndex = 0;	}

		// 空を飛んでいる場合は攻撃判定を行わない
		if(mHeightType == RobotData.HEIGHT_TYPE.GROUND_ONLY && mVsBattleManager.IsPlayerFly(targetPlayerIndex))
		{
			return false;
		}
		
		RobotData.WeaponCollisionBase collisionWeapon = mVsBattleManager.GetRobotData ().GetWeaponCollistionBase (mWeaponIndex, 0);
		RobotData.WeaponParam weaponParam = mVsBattleManager.GetRobotData().GetWeaponParam(mWeaponIndex);
		// The hit radius scales the weapon's collision size by the map's X cell length, so size
		// 0.5 with length 32 gives 16. The damage sent is power times mDamageRate, so 20 times 1.5
		// gives 30.
		float attackRadius = (MapData.GetMapPosXLen()) * collisionWeapon.size;
		
		return mVsBattleManager.sendAttack (mPlayerIndex, this.transform.localPosition, mBackupPos, attackRadius, weaponParam.power*mDamageRate,mWeaponIndex,true);
	}

	// 壁に当たったかどうか
	private bool UpdataAttackWall() {
		RobotData.WeaponCollisionBase collisionWeapon = mVsBattleManager.GetRobotData ().GetWeaponCollistionBase (mWeaponIndex, 0);
		float attackRadius = (MapData.GetMapPosXLen()) * collisionWeapon.size;

		Vector2 olPos = new Vector2(0,0);
		Vector2 pos = new Vector2(this.transform.localPosition.x,this.transform.localPosition.y);
		//壁と当たり判定
		if(mVsBattleManager.sendAttackWall (pos, mBackupPos, ref olPos, attackRadius))
		{//壁にダメージ
			this.transform.localPosition = new Vector3(olPos.x, olPos.y, this.transform.localPosition.z);
			return true;
		}
		return false;
	}

	//マップの位置に当たったかどうかを調べる
	public bool IsHitMapPos(int mapx,int mapy)
	{
		RobotData.WeaponCollisionBase collisionWeapon = mVsBattleManager.GetRobotData ().GetWeaponCollistionBase (mWeaponIndex, 0);
		float attackRadius = (MapData.GetMapPosXLen()) * collisionWeapon.size;
		
		Vector2 olPos = new Vector2(0,0);
		Vector2 pos = new Vector2(this.transform.localPosition.x,this.transform.localPosition.y);
		return mVsBattleManager.sendAttackWallMappos (mapx,mapy,pos, mBackupPos, ref olPos, attackRadius);
	}

	//弾丸のインデックスを取得する：複数撃つ弾丸用
	public int GetBallIndex()
	{
		return mBallIndex;
	}

	//攻撃に当たっていたらtrue
	public bool IsAttackHit()
	{
		return mIsAttackHit;
	}

	public virtual void Kill()
	{
		//エフェクトを呼ぶ
		// 攻撃エフェクトを作成
		RobotEff clon = Instantiate( Resources.Load<RobotEff>("VsBattle/VsRobotEff") );
		
		// Parented to the ball's parent rather than the ball, so the effect outlives the Destroy
		// below and shares the local space of the copied position.
		clon.transform.parent = this.transform.parent;
		clon.SetAnimationShotHit();
		
		clon.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);

		int targetPlayerIndex;
		if(mPlayerIndex==0){
			targetPlayerIndex = 1;
		}else{
			targetPlayerIndex = 0;
		}

		//着弾エフェクトは1Fごとにインスタンスしているので一瞬で終わってしまい、
		//聞いてるかどうかがわからないから、シールドの場合は専用のSE着弾したSEを鳴らすことにする
		if(mVsBattleManager.IsTargetUseShield(targetPlayerIndex))
		{
			SoundManager.Instance.PlayBATTLE(SoundManager.BattleIndex.Hit_Shield,false);
		}
		else
		{
			SoundManager.Instance.PlayBATTLE(SoundManager.BattleIndex.Hit_Shot,false);
		}

		Destroy(gameObject);
	}

	public int GetCharacterDir()
	{
		return mCharacterDir;
	}

	public void SetSprite(Sprite sprite)
	{
		mSpriteRenderer.sprite = sprite;
	}
}
