using UnityEngine;

/// <summary>
/// 炎上エフェクト
/// The burning effect on a robot, one object per fire level. While shown it follows the body at
/// the fire position for the robot's facing.
/// </summary>
public class VsRobotEnchantFire : VsBase {

	// Row of OffsetData.GetOffsetFirePos.
	public enum FirePos {
		Fire1 = 0,
		Fire2,
	}

	public FirePos mFirePos;
	public RobotCharacter mRobotCharacter;		// 所属するロボット

	public override void Awake() {
		base.Awake();
		if ( mRobotCharacter == null && transform.parent != null ) {
			mRobotCharacter = transform.parent.GetComponent<RobotCharacter>();
		}
	}

	void Update() {
		UpdatePosition();
	}

	//非表示
	public void Init() {
		gameObject.SetActive( false );
	}

	//炎上開始
	public void EnchantFire() {
		gameObject.SetActive( true );
		UpdatePosition();
	}

	private void UpdatePosition() {
		if ( mRobotCharacter == null || GetManager() == null || GetManager().GetOffsetData() == null ) {
			return;
		}
		OffsetData.OffsetPass offset = GetManager().GetOffsetData().GetOffsetFirePos( mFirePos, mRobotCharacter.GetRobotData().animDir );
		Vector3 body = mRobotCharacter.robotParts[1].transform.localPosition;
		transform.localPosition = new Vector3( body.x + offset.xPos, body.y + offset.yPos, body.z + RobotParam.DirsHitPosZ[mRobotCharacter.GetRobotData().animDir] );
	}
}
