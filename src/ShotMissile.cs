using UnityEngine;

/// <summary>
/// ミサイル
/// A missile speeds up after launch. Its animator shows it from the back or from the front.
/// </summary>
public class ShotMissile : ShotBase {

	private Animator mAnim;

	public override void Awake() {
		base.Awake();
		mAnim = GetComponent<Animator>();
	}

	// Flying in a back direction (BR, B, BL).
	public void SetAnimationE30a() {
		if ( mAnim != null ) {
			mAnim.Play( "E30a" );
		}
	}

	// Flying in a front direction (F, FR, FL).
	public void SetAnimationE30b() {
		if ( mAnim != null ) {
			mAnim.Play( "E30b" );
		}
	}
}
