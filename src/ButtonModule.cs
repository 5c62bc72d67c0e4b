using UnityEngine;

/// <summary>
/// ボタン模様替え用<br />
/// </summary>
public class ButtonModule
{

	/// <summary>
	/// ボタンの状態<br />
	/// </summary>
	public enum Status
	{
		None = 0,		// なし.
		Off,			// 押せない.
		On,				// 押せる.
		Select,			// 選択状態.
		Num,			// 数.
	}

	/// <summary>
	/// NGUIのButtonColorのステートを一応定義しておく
	/// </summary>
	/// 
	private enum NGUIButtonColor
	{
		Normal = 0,		// 通常.
		Hover,			// ホバー
		Pressed,		// 押し
		Disabled,		// 無効.
		Num,			// 数.
	};

	/// <summary>
	/// ボタンの状態別スケール<br />
	/// </summary>
	static private Vector3[] mScaleTbl = {
		new Vector3( 1.0f, 1.0f, 1.0f ),		// 通常.
		new Vector3( 1.0f, 1.0f, 1.0f ),		// ホバー
		new Vector3( 0.9f, 0.9f, 1.0f ),		// 押し
		new Vector3( 1.0f, 1.0f, 1.0f ),		// 無効.
	};

	/// <summary>
	/// ボタンの表示時色<br />
	/// NGUIのButtonColorのステート順に合わせておく
	/// </summary>
	static private Color[] mOnColorTbl = {
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),		// 通常.
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),		// ホバー
		new Color( 0.71f, 0.63f, 0.48f, 1.0f ),		// 押し
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),		// 無効.
	};

	/// <summary>
	/// ボタンの非表示時色<br />
	/// </summary>
	static private Color[] mOffColorTbl = {
		new Color( 0.25f, 0.25f, 0.25f, 1.0f ),		// 通常.
		new Color( 0.25f, 0.25f, 0.25f, 1.0f ),		// ホバー
		new Color( 0.25f, 0.25f, 0.25f, 1.0f ),		// 押し
		new Color( 0.25f, 0.25f, 0.25f, 1.0f ),		// 無効.
	};

	/// <summary>
	/// Spriteの色を変える<br />
	/// </summary>
	/// <remarks>
	/// Buttonを使わずに既存のSpriteの色を変えるケース用.
	/// </remarks>
	/// <param name="status">表示状態</param>
	/// <param name="baseSprite">基本Sprite</param>
	static public void ChangeColorSprite( Status status, UISprite baseSprite )
	{
		// 無し
		if( baseSprite == null ){ return; }

		// None is shown like On. Num matches no case, so the colour is left unchanged.
		switch( status ){
			case Status.Off:
				baseSprite.color = mOffColorTbl[0];
				break;
			case Status.None:
			case Status.On:
			case Status.Select:
				baseSprite.color = mOnColorTbl[0];
				break;
		}
	}

	/// <summary>
	/// Labelの色を変える<br />
	/// </summary>
	/// <remarks>
	/// Buttonを使わずに既存のLabelの色を変えるケース用.
	/// </remarks>
	/// <param name="status">表示状態</param>
	/// <param name="baseLabel">基本Label</param>
	static public void ChangeColorLabel( Status status, UILabel baseLabel )
	{
		// 無し
		if( baseLabel == null ){ return; }

		switch( status ){
			case Status.Off:
				baseLabel.color = mOffColorTbl[0];
				break;
			case Status.None:
			case Status.On:
			case Status.Select:
				baseLabel.color = mOnColorTbl[0];
				break;
		}
	}

	/// <summary>
	/// This is the Normal entry of the on-colour table, which is the colour a free-standing sprite
	/// or label gets when On.
	/// </summary>
	static public Color GetOnColor()
	{
		return mOnColorTbl[0];
	}

	static public Color GetOffColor()
	{
		return mOffColorTbl[0];
	}

	/// 基本スプライト名.
	private string mSpriteName = string.Empty;
	
	/// 選択中.
	private Status mStatus;

	/// <summary>
	/// 背景用Sprite名の設定<br />
	/// </summary>
	/// <param name="name">背景画像名</param>
	public void SetBaseSpriteName( string name )
	{
		mSpriteName = name;
	}

	/// <summary>
	/// ステータスを返す<br />
	/// </summary>
	/// <returns />
	public Status GetStatus()
	{
		return mStatus;
	}

	/// <summary>
	/// ステータスを元に切り替える<br />
	/// </summary>
	/// <param name="status">状態</param>
	/// <param name="button">利用しているボタン</param>
	/// <param name="baseSprite">基本スプライト</param>
	/// <param name="spriteName">変更後画像</param>
	public void ChangeStatus( Status status, UIButton button, UISprite baseSprite, string spriteName )
	{
		// 無し
		if( baseSprite == null ){ return; }

		// The sprite's first name is kept as the base image. The Off and On states always restore
		// it, even after Select swaps the image.
		if( mSpriteName == string.Empty ){
			mSpriteName = baseSprite.spriteName;
		}

		if( button != null ){
			// Scale is updated on every call, before the status check, so the pressed shrink
			// follows the button's live NGUI state.
			ChangeStatusScale( status, button, button.gameObject );
		}

		// ステータス更新が必要かどうかの確認
		bool update = false;
		if( mStatus != status ){
			// 前回ステータスと違う
			update = true;
		} else{
			// Repeating the same status still repaints the button if its colour has drifted from
			// the expected one.
			if( mStatus == Status.Off ){
				if( baseSprite.color != mOffColorTbl[0] ){
					update = true;
				}
			} else{
				// ボタンは今ONだけど色が違うので更新が必要
				if( baseSprite.color != mOnColorTbl[0] ){
					update = true;
				}
			}
		}

		if( update == true ){
			// ステータスの設定
			mStatus = status;

			switch( status ){
				case Status.Off:
						baseSprite.color = mOffColorTbl[0];			// base の色.
						if( baseSprite.GetComponent<TweenColor>() != null){
							baseSprite.GetComponent<TweenColor>().enabled = false;
						}
						if( button != null ){
							button.defaultColor = mOffColorTbl[0];		// 通常の色.
							button.hover = mOffColorTbl[1];				// Hoverの色.
							button.pressed = mOffColorTbl[2];			// Pressedの色.
							button.disabledColor = mOffColorTbl[3];		// Disabledの色
							button.normalSprite = mSpriteName;			//起動時、sprite名が取れないことがあるのでセットしておく.
							// The button must have a BoxCollider. Turning it off makes the button
							// untouchable while Off.
							button.GetComponent<BoxCollider>().enabled = false;
						}
						baseSprite.spriteName = mSpriteName;		// 基本画像
					break;

				case Status.On:
					baseSprite.color = mOnColorTbl[0];			// base の色.
					if( baseSprite.GetComponent<TweenColor>() != null){
						baseSprite.GetComponent<TweenColor>().enabled = false;
					}
					if( button != null ){
						button.defaultColor = mOnColorTbl[0];		// 通常の色.
						button.hover = mOnColorTbl[1];				// Hoverの色.
						button.pressed = mOnColorTbl[2];			// Pressedの色.
						button.disabledColor = mOnColorTbl[3];		// Disabledの色
						button.GetComponent<BoxCollider>().enabled = true;
						button.normalSprite = mSpriteName;			//起動時、sprite名が取れないことがあるのでセットしておく.
					}
					baseSprite.spriteName = mSpriteName;		// 基本画像
					break;

				case Status.Select:
					baseSprite.color = mOnColorTbl[0];			// base の色.
					if( baseSprite.GetComponent<TweenColor>() != null){
						baseSprite.GetComponent<TweenColor>().enabled = false;
					}
					if( button != null ){
						button.defaultColor = mOnColorTbl[0];		// 通常の色.
						button.hover = mOnColorTbl[1];				// Hoverの色.
						button.pressed = mOnColorTbl[2];			// Pressedの色.
						button.disabledColor = mOnColorTbl[3];		// Disabledの色
						// With an empty spriteName, Select keeps the current image and only resets
						// the colours.
						if( spriteName != string.Empty ){
							button.normalSprite = spriteName;		// 通常の画像.押すと変わる
						}
						button.GetComponent<BoxCollider>().enabled = true;
					}
					if( spriteName != string.Empty ){
						baseSprite.spriteName = spriteName;			// 基本画像
					}
					break;
			}
		}
	}

	/// <summary>
	/// ステータスを元にスケールをいじる<br />
	/// </summary>
	/// <param name="status">ステータス</param>
	/// <param name="button">ボタン</param>
	/// <param name="target">対象ゲームオブジェクト</param>
	public void ChangeStatusScale( Status status, UIButton button, GameObject target )
	{
		// 最初の状態を記憶する
		if( mBoxCollSize == Vector3.zero ){
			// The target must have a BoxCollider. Its first size is recorded once and is the base
			// for all later resizes. A zero-size collider is captured again on each call.
			mBoxCollSize = target.GetComponent<BoxCollider>().size;
		}
		Vector3 size		= GetStatusScale( status, button );
		Vector3 targetSize	= target.transform.localScale;
		if( targetSize != size ){
			target.transform.localScale = size;

			// button.input areaも連動して拡縮変更
			var coll = target.GetComponent<BoxCollider>();
			if( coll != null ){
				float scaleX = size.x;
				if( scaleX != 1.0f ){
					// This widens the touch area while the button is shrunk. At scale 0.9 the
					// factor is 1/0.9+0.09 ≈ 1.201, so the world-space touch area is about
					// 0.9×1.201 ≈ 1.08 times the original.
					scaleX = 1.0f/scaleX+0.09f;
				}
				target.GetComponent<BoxCollider>().size = mBoxCollSize*scaleX;
			}
		}
	}

	/// <summary>
	/// ボタンの状態別スケールを返す<br />
	/// </summary>
	/// <param name="status">状態</param>
	/// <param name="button">NGUIButton</param>
	/// <returns>スケール</returns>
	public Vector3 GetStatusScale( Status status, UIButton button )
	{
		if(button  == null) {
			return mScaleTbl[0];
		}
		// Only On follows NGUI's hover and pressed state. Off, Select and None always get the
		// Normal scale. The cast relies on NGUIButtonColor matching NGUI's state order.
		NGUIButtonColor state = status == Status.On ? (NGUIButtonColor)button.state : NGUIButtonColor.Normal;

		// The state must be 0 to 3, because the table has exactly four entries in NGUI state
		// order.
		return mScaleTbl[(int)state];
	}

	private Vector3 mBoxCollSize = Vector3.zero;
}
