using UnityEngine;

/// <summary>
/// レーザー
/// The laser power (1..9) is already its damage rate; it also sets the beam size, with the
/// same steps as the muzzle effect: 1-3 x1.0, 4-6 x1.5, 7-9 x2.0.
/// </summary>
public class ShotLaser : ShotBase {

	public void ChangePower( float rate ) {
		float scale = 1.0f;
		if ( rate >= 7.0f ) {
			scale = 2.0f;
		} else if ( rate >= 4.0f ) {
			scale = 1.5f;
		}
		mSizeRate = scale;
		this.transform.localScale = new Vector3( scale, scale, 1.0f );
	}
}
