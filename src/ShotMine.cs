using UnityEngine;

/// <summary>
/// 地雷
/// A mine lies on the cell where it was placed (its speed is 0) and explodes when the enemy
/// robot comes onto it. A flying robot passes over it (GROUND_ONLY).
/// </summary>
public class ShotMine : ShotBase {

	private int mMapX;
	private int mMapY;

	public void InitMine( int mapx, int mapy ) {
		mMapX = mapx;
		mMapY = mapy;
	}

	// A mine is found by the shot sensor only on its own cell.
	public override bool IsHitMapPos( int mapx, int mapy ) {
		return ( mapx == mMapX ) && ( mapy == mMapY );
	}

	public override void Kill() {
		if ( IsInMap() ) {
			CreateHitEffect().SetAnimationE20();
			SoundManager.Instance.PlayBATTLE( SoundManager.BattleIndex.Hit_Mine, false );
		}
		Destroy( gameObject );
	}
}
