using UnityEngine;

/// <summary>
/// プレイヤー情報の表示
/// One player's panel: robot name, energy and hit point gauges, and the uses left of both
/// weapons. A gauge is drawn by scaling its x to the remaining share.
/// </summary>
public class VsBattleIndicator : MonoBehaviour {

	public UILabel	mRobotName;
	public UISprite	mEnergyGauge;
	public UISprite	mDamageGauge;
	public UILabel	mWeapon1Num;
	public UILabel	mWeapon2Num;

	private string	mName = string.Empty;
	private Vector3	mEnergyScale = Vector3.one;
	private Vector3	mDamageScale = Vector3.one;

	void Awake() {
		if ( mEnergyGauge != null ) {
			mEnergyScale = mEnergyGauge.transform.localScale;
		}
		if ( mDamageGauge != null ) {
			mDamageScale = mDamageGauge.transform.localScale;
		}
	}

	public void SetRobotName( string name ) {
		mName = name;
		if ( mRobotName != null ) {
			mRobotName.text = name;
		}
	}

	public string GetRobotName() {
		return mName;
	}

	public void SetWeaponInfo( int weapon1Num, int weapon1Type, int weapon2Num, int weapon2Type ) {
		UpdateWeaponInfo( weapon1Num, weapon2Num );
	}

	public void UpdateEnergyInfo( float energy, float energyMax ) {
		SetGauge( mEnergyGauge, mEnergyScale, energy, energyMax );
	}

	public void UpdateDamageInfo( float hitPoint, float hitPointMax ) {
		SetGauge( mDamageGauge, mDamageScale, hitPoint, hitPointMax );
	}

	public void UpdateWeaponInfo( int weapon1Num, int weapon2Num ) {
		SetNum( mWeapon1Num, weapon1Num );
		SetNum( mWeapon2Num, weapon2Num );
	}

	private void SetGauge( UISprite gauge, Vector3 scale, float value, float max ) {
		if ( gauge == null ) {
			return;
		}
		float rate = ( max > 0.0f ) ? value / max : 0.0f;
		if ( rate < 0.0f ) {
			rate = 0.0f;
		}
		if ( rate > 1.0f ) {
			rate = 1.0f;
		}
		gauge.transform.localScale = new Vector3( scale.x * rate, scale.y, scale.z );
	}

	// A negative count is unlimited.
	private void SetNum( UILabel label, int num ) {
		if ( label != null ) {
			label.text = ( num < 0 ) ? "--" : num.ToString();
		}
	}
}
