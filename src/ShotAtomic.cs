using UnityEngine;

/// <summary>
/// アトミック
/// The atomic flies until it touches the enemy or a wall, or its time runs out, then explodes.
/// The enemy loses a share of its maximum hit point by the distance between the two robots.
/// </summary>
public class ShotAtomic : ShotBase {

	public int mLifeFrame = 60;		// frames until it explodes by itself

	// Share of the enemy's maximum hit point by the distance in cells; 5 or more is no damage.
	private static float[] DamageTable = { 0.5f, 0.4f, 0.3f, 0.2f, 0.1f };

	private int mFrameCount;

	public void SetTargetRotate( float angle, int dir ) {
		this.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, angle );
		if ( mSprite != null && mSpriteRenderer != null && mSprite.Length > dir ) {
			mSpriteRenderer.sprite = mSprite[dir];
		}
	}

	public override void UpdateActionAttack() {
		mFrameCount++;

		bool isHit = false;
		if ( IsTouchTarget() ) {
			isHit = true;
		}
		if ( UpdateAttackWall() ) {
			isHit = true;
		}
		if ( !IsInMap() || ( mFrameCount >= mLifeFrame ) ) {
			isHit = true;
		}

		if ( isHit ) {
			mIsAttackHit = true;
			mVsBattleManager.sendAttackLen( GetTargetIndex(), mWeaponIndex, DamageTable, this.transform.localPosition, mBackupPos );
			Kill();
		}
	}

	// Same reach as sendAttack, without dealing damage.
	private bool IsTouchTarget() {
		RobotCharacter target = mVsBattleManager.robotCharacter[GetTargetIndex()];
		Vector3 pos = GetCollisionPos( this.transform.localPosition );
		float len = GetAttackRadius() + MapData.GetMapPosXLen()/2;
		return Vector2.Distance( new Vector2( pos.x, pos.y ), new Vector2( target.transform.localPosition.x, target.transform.localPosition.y ) ) <= len;
	}

	public override void Kill() {
		if ( IsInMap() ) {
			CreateHitEffect().SetAnimationE20();
			SoundManager.Instance.PlayBATTLE( SoundManager.BattleIndex.Hit_Mine, false );
		}
		Destroy( gameObject );
	}
}
