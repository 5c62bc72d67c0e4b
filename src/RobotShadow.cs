using UnityEngine;

/// <summary>
/// ロボットの影
/// The shadow under a robot; its shape depends on the leg type.
/// </summary>
public class RobotShadow : MonoBehaviour {

	public Sprite[] mSprite;		// one per leg type

	private SpriteRenderer GetSpriteRenderer() {
		return GetComponent<SpriteRenderer>();
	}

	public void SetSprite( int legType ) {
		SpriteRenderer sr = GetSpriteRenderer();
		if ( sr == null ) {
			return;
		}
		sr.enabled = true;
		if ( mSprite != null && legType >= 0 && legType < mSprite.Length ) {
			sr.sprite = mSprite[legType];
		}
	}

	// The shadow goes away with the destroyed robot.
	public void SetAnimationBreak() {
		SpriteRenderer sr = GetSpriteRenderer();
		if ( sr != null ) {
			sr.enabled = false;
		}
	}
}
