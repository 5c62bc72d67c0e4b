/*
 * Shows one saved robot as a hangar slot. Init reads the robot's status, part indices and colour
 * indices from SaveManager and hands them to the four HangarRobotParts children through SetInfo.
 * It also sets the name, the status message, the secret label and, when sorting, the grid
 * position. Every frame, UpdateColor decides from the HangarManager sequence and the tutorial step
 * whether the slot is active, scales the button, and retints all widgets and the collider only
 * when that state flips. Clicks pass IsClick's own per-sequence filter before the index is
 * reported to the manager with SetFlagSelectRobot.
 */
using UnityEngine;

public class HangarRobot : HangarBase {
	// Private 変数
	private int mRobotIndex = 0;
	/// <summary>
	/// Holds a SaveManager.EnableStatus value as an int, set in Init and read by the colour, click
	/// and message logic.
	/// </summary>
	private int mEnable = 0;
	private bool mIsSort = false;

	// Public 変数
	public UILabel mRobotName = null;
	public UISprite mRobotFrame = null;
	public UISprite mRobotBody = null;
	public UISprite mRobotSelectFrame = null;
	public UISprite mRobotMessage = null;
	public UI2DSprite mRobotEnable = null;
	public HangarRobotParts mRobotPartsLeg = null;
	public HangarRobotParts mRobotPartsBody = null;
	public HangarRobotParts mRobotPartsWeapon1 = null;
	public HangarRobotParts mRobotPartsWeapon2 = null;
	public UILabel mSecret = null;
	private int mBodyIndex = 0;
	private int mLegIndex = 0;
	private int mWeapon1Index = 0;
	private int mWeapon2Index = 0;
	private int mBodyColor = 0;
	private int mLegColor = 0;
	private int mWeapon1Color = 0;
	private int mWeapon2Color = 0;
	/// <summary>
	/// Last tint applied. It starts as transparent black, so the first UpdateColor applies a tint
	/// unless the on or off colour equals it; later frames skip all widget work while the tint is
	/// unchanged.
	/// </summary>
	private Color mBackupColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
	public UIButton mButton = null;
	/// <summary>
	/// Grid layout: the first slot sits at the start point, each column moves right by POS_ADD_X
	/// and each row moves down by POS_ADD_Y, with the static column and row counts wrapping the
	/// index.
	/// </summary>
	public float POS_START_X = -268.0f;
	public float POS_START_Y = 114.0f;
	public float POS_ADD_X = 177.0f;
	public float POS_ADD_Y = 240.0f;
	public static int ROBOT_MASS_X_NUM = 4;
	public static int ROBOT_MASS_Y_NUM = 2;
	ButtonModule mButtonModule = new ButtonModule();

	public enum FrameType
	{
		None,
		Select,
		Num,
	}

	public enum MessageType
	{
		Empty,
		None,
		Unfinished,
		Friend,
		Num,
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		UpdateColor();
	}

	/// <summary>
	/// 機体情報設定
	/// </summary>
	/// <param name="robotIndex">機体インデクス</param>
	/// <param name="robotName">機体名</param>
	/// <param name="isSort">ソートを行うか</param>
	public void Init( int robotIndex, string robotName, bool isSort )
	{
		mRobotIndex = robotIndex;
		mIsSort = isSort;

		// Every read is keyed by the same robotIndex and has to come before the SetInfo calls and
		// UpdateSelectMessage, which use these fields.
		mEnable = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotEnable( robotIndex );

		mBodyIndex = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotBodyIndex( robotIndex );
		mLegIndex = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotLegIndex( robotIndex );
		mWeapon1Index = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotWeapon1Index( robotIndex );
		mWeapon2Index = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotWeapon2Index( robotIndex );

		mBodyColor = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotBodyColor( robotIndex );
		mLegColor = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotLegColor( robotIndex );
		mWeapon1Color = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotWeapon1Color( robotIndex );
		mWeapon2Color = SingletonMonoBehaviour<SaveManager>.Instance.GetRobotWeapon2Color( robotIndex );

		if( mRobotPartsLeg != null ) {
			// Each part also gets the leg and body indices, not only its own index, because
			// HangarRobotParts raises parts by a leg-based offset and picks weapon depth from the
			// body. The sprites are built on the parts' next Update.
			mRobotPartsLeg.SetInfo( RobotParam.PARTS_TYPE.LEG, mLegIndex, mLegIndex, mBodyIndex, mLegColor, mEnable );
		}
		if( mRobotPartsBody != null ) {
			mRobotPartsBody.SetInfo( RobotParam.PARTS_TYPE.BODY, mBodyIndex, mLegIndex, mBodyIndex, mBodyColor, mEnable );
		}
		if( mRobotPartsWeapon1 != null ) {
			mRobotPartsWeapon1.SetInfo( RobotParam.PARTS_TYPE.WEAPON1, mWeapon1Index, mLegIndex, mBodyIndex, mWeapon1Color, mEnable );
		}
		if( mRobotPartsWeapon2 != null ) {
			mRobotPartsWeapon2.SetInfo( RobotParam.PARTS_TYPE.WEAPON2, mWeapon2Index, mLegIndex, mBodyIndex, mWeapon2Color, mEnable );
		}

		if( mSecret != null ) {
			// The secret label shows only for the Friend status.
			mSecret.gameObject.SetActive( (mEnable == (int)SaveManager.EnableStatus.Friend) ? true : false );
		}

		if( mRobotName != null ) {
			mRobotName.text = robotName;
		}
		UpdateSelectMessage();

		// Without sorting, the slot keeps the position it has in the scene.
		if( mIsSort ) {
			Vector3 posSrc = GetRobotPos( mRobotIndex );
			this.transform.localPosition = posSrc;
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void Delete()
	{
		GameObject.Destroy( this.gameObject );
	}

	/// <summary>
	/// 色の更新
	/// </summary>
	private void UpdateColor()
	{
		// Stays false with no manager or an unlisted sequence. Battle sequences accept Enable and
		// Friend, Vp sequences accept only Enable, and Factory sequences accept every status,
		// including empty and unfinished.
		bool isOn = false;
		if( IsManager() ) {
			switch( GetManager().GetHangarSeq() ) {
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.BattleDecide:
				if( (mEnable == (int)SaveManager.EnableStatus.Enable) || (mEnable == (int)SaveManager.EnableStatus.Friend) ) {
					isOn = true;
				}
				break;
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.VpDecide:
				if( mEnable == (int)SaveManager.EnableStatus.Enable ) {
					isOn = true;
				}
				break;
			case HangarManager.HangarSequence.FactorySelect:
			case HangarManager.HangarSequence.FactoryDecide:
				isOn = true;
				break;
			}
		}

		//--------------------------------------------------------------
		// チュートリアル状態で非表示
		if( this.mRobotIndex == 0 ) {
			if( SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex() == 136 ) {
				isOn = false;
			}
		}
		else {
			switch( SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex() ) {
			case 104:
			case 105:
			case 113:
			case 114:
			case 135:
				isOn = false;
				break;
			case 136:
				if( this.mRobotIndex != 1 ) {
					isOn = false;
				}
				break;
			}
		}
		//--------------------------------------------------------------

		ButtonModule.Status status = isOn ? ButtonModule.Status.On : ButtonModule.Status.Off;
		// Runs every frame, unlike the tint below, which is applied only on a change.
		mButtonModule.ChangeStatusScale( status, mButton, this.gameObject );

		Color addColor = isOn ? ButtonModule.GetOnColor() : ButtonModule.GetOffColor();
		if( mBackupColor != addColor ) {
			mBackupColor = addColor;
			if( mRobotName != null ) {
				mRobotName.color = addColor;
			}
			if( mRobotFrame != null ) {
				mRobotFrame.color = addColor;
			}
			if( mRobotSelectFrame != null ) {
				mRobotSelectFrame.color = addColor;
			}
			if( mRobotMessage != null ) {
				mRobotMessage.color = addColor;
			}
			if( mRobotEnable != null ) {
				// The enable sprite is shown only while the slot is on.
				mRobotEnable.gameObject.SetActive( (isOn) ? true : false );
			}
			if( mRobotBody != null ) {
				mRobotBody.color = addColor;
			}
			if( mRobotPartsLeg != null ) {
				mRobotPartsLeg.ChangeColor( addColor );
			}
			if( mRobotPartsBody != null ) {
				mRobotPartsBody.ChangeColor( addColor );
			}
			if( mRobotPartsWeapon1 != null ) {
				mRobotPartsWeapon1.ChangeColor( addColor );
			}
			if( mRobotPartsWeapon2 != null ) {
				mRobotPartsWeapon2.ChangeColor( addColor );
			}
			if( mSecret != null ) {
				mSecret.color = addColor;
			}
			// Greyed slots lose their collider, so mouse events stop reaching them; the object
			// needs a BoxCollider or this line throws.
			this.GetComponent<BoxCollider>().enabled = isOn;
		}
	}

	/// <summary>
	/// Reapplies each part's stored tint. ChangeColor multiplies it again by that part's current
	/// colour-data entry, which picks up a changed colour index or palette.
	/// </summary>
	public void UpdatePartsColor()
	{
		if( mRobotPartsLeg != null ) {
			mRobotPartsLeg.ChangeColor( mRobotPartsLeg.mColor );
		}
		if( mRobotPartsBody != null ) {
			mRobotPartsBody.ChangeColor( mRobotPartsBody.mColor );
		}
		if( mRobotPartsWeapon1 != null ) {
			mRobotPartsWeapon1.ChangeColor( mRobotPartsWeapon1.mColor );
		}
		if( mRobotPartsWeapon2 != null ) {
			mRobotPartsWeapon2.ChangeColor( mRobotPartsWeapon2.mColor );
		}
	}

	/// <summary>
	/// 機体インデクスとHangarRobotのインデクスが一致するかどうか
	/// </summary>
	/// <param name="selectIndex">機体インデクス</param>
	/// <returns>true：一致、false：一致しない</returns>
	public bool CheckRobotIndex( int selectIndex )
	{
		return (selectIndex == mRobotIndex) ? true : false;
	}

	/// <summary>
	/// 機体インデクスから表示座標（X,Y,Z）を取得
	/// </summary>
	/// <param name="robotIndex">機体インデクス</param>
	/// <returns>座標</returns>
	private Vector3 GetRobotPos( int robotIndex )
	{
		// Integer division picks the row. For example, index 5 gives column 5%4=1, so
		// x=-268+177=-91, and row (5/4)%2=1, so y=114-240=-126. Index 8 wraps back to column 0,
		// row 0 at (-268,114).
		float xPos = POS_START_X + (Mathf.FloorToInt( robotIndex % ROBOT_MASS_X_NUM ) * POS_ADD_X);
		float yPos = POS_START_Y - (Mathf.FloorToInt( robotIndex / ROBOT_MASS_X_NUM ) % ROBOT_MASS_Y_NUM) * POS_ADD_Y;
		float zPos = 0.0f;
		return new Vector3( xPos, yPos, zPos );
	}

	/// <summary>
	/// 選択フレーム枠の設定
	/// </summary>
	/// <param name="type">タイプ</param>
	public void SelectFrame( FrameType type )
	{
		if( mRobotSelectFrame == null ) {
			return;
		}

		switch( type ) {
		case FrameType.None:
			// Num and other values leave the sprite unchanged.
			mRobotSelectFrame.spriteName = string.Empty;
			break;
		case FrameType.Select:
			mRobotSelectFrame.spriteName = "IF_HA_W01_RF_SEL";
			break;
		}
	}

	/// <summary>
	/// 機体情報のメッセージの更新
	/// </summary>
	private void UpdateSelectMessage()
	{
		// A status not listed here leaves the message sprite as it was.
		switch( mEnable ) {
		case (int)SaveManager.EnableStatus.UnEnable:// 空
			SelectMessage( HangarRobot.MessageType.Empty );
			break;
		case (int)SaveManager.EnableStatus.Enable:// 完成
		case (int)SaveManager.EnableStatus.Friend:// スケルトン
			SelectMessage( HangarRobot.MessageType.None );
			break;
		case (int)SaveManager.EnableStatus.Doing:// 未完成
			SelectMessage( HangarRobot.MessageType.Unfinished );
			break;
		}
	}

	/// <summary>
	/// 機体情報のメッセージ
	/// </summary>
	/// <param name="type">タイプ</param>
	public void SelectMessage( MessageType type )
	{
		if( mRobotMessage == null ) {
			return;
		}

		switch( type ) {
		case MessageType.None:
		// Friend draws no message, the same as None.
		case MessageType.Friend:
			mRobotMessage.spriteName = string.Empty;
			break;
		case MessageType.Empty:
			mRobotMessage.spriteName = "IF_HA_W01_RF_EMP";
			break;
		case MessageType.Unfinished:
			mRobotMessage.spriteName = "IF_HA_W01_RF_UNF";
			break;
		}
	}

	/// <summary>
	/// クリック
	/// </summary>
	void OnClick()
	{
		// The click counts only with a manager present and IsClick passing; the manager receives
		// this slot's robot index.
		if( IsManager() && IsClick() ) {
			GetManager().SetFlagSelectRobot( mRobotIndex );
		}
	}

	/// <summary>
	/// Mouse clicks on the collider take the same checked path as NGUI clicks.
	/// </summary>
	void OnMouseUpAsButton()
	{
		OnClick();
	}

	/// <summary>
	/// クリック判定処理
	/// </summary>
	/// <returns>true：クリック可能、false：クリック不可</returns>
	private bool IsClick()
	{
		// Defaults to clickable, so Factory sequences and any other sequence allow every status.
		// Battle rejects empty and unfinished robots, and Vp also rejects Friend, matching
		// UpdateColor's Vp rule.
		bool clickable = true;
		if( IsManager() ) {
			switch( GetManager().GetHangarSeq() ) {
			case HangarManager.HangarSequence.BattleType:
			case HangarManager.HangarSequence.BattleRobot1:
			case HangarManager.HangarSequence.BattleRobot2:
			case HangarManager.HangarSequence.BattleStage:
			case HangarManager.HangarSequence.BattleDecide:
				if( (mEnable == (int)SaveManager.EnableStatus.UnEnable) || (mEnable == (int)SaveManager.EnableStatus.Doing) ) {
					clickable = false;
				}
				break;
			case HangarManager.HangarSequence.VpSelect:
			case HangarManager.HangarSequence.VpDecide:
				if( (mEnable == (int)SaveManager.EnableStatus.UnEnable) || (mEnable == (int)SaveManager.EnableStatus.Doing) || (mEnable == (int)SaveManager.EnableStatus.Friend) ) {
					clickable = false;
				}
				break;
			}
		}

		return clickable;
	}

	/// <summary>
	/// 機体インデクス値取得
	/// </summary>
	public int GetRobotIndex()
	{
		return mRobotIndex;
	}

	/// <summary>
	/// 表示状態取得
	/// </summary>
	public int GetRobotEnable()
	{
		return mEnable;
	}

	/// <summary>
	/// 胴体インデクス値取得
	/// </summary>
	public int GetBodyIndex()
	{
		return mBodyIndex;
	}

	/// <summary>
	/// 脚部インデクス値取得
	/// </summary>
	public int GetLegIndex()
	{
		return mLegIndex;
	}

	/// <summary>
	/// 武器１インデクス値取得
	/// </summary>
	public int GetWeapon1Index()
	{
		return mWeapon1Index;
	}

	/// <summary>
	/// 武器２インデクス値取得
	/// </summary>
	public int GetWeapon2Index()
	{
		return mWeapon2Index;
	}

	/// <summary>
	/// 胴体の色インデクス値取得
	/// </summary>
	public int GetBodyColor()
	{
		return mBodyColor;
	}

	/// <summary>
	/// 脚部の色インデクス値取得
	/// </summary>
	public int GetLegColor()
	{
		return mLegColor;
	}

	/// <summary>
	/// 武器１の色インデクス値取得
	/// </summary>
	public int GetWeapon1Color()
	{
		return mWeapon1Color;
	}

	/// <summary>
	/// 武器２の色インデクス値取得
	/// </summary>
	public int GetWeapon2Color()
	{
		return mWeapon2Color;
	}

	/// <summary>
	/// 未完成判定処理
	/// </summary>
	/// <returns>true：未完成状態、false：未完成状態以外</returns>
	public bool IsUnfinished()
	{
		return (mEnable == (int)SaveManager.EnableStatus.Doing) ? true : false;
	}

	/// <summary>
	/// 作成OK判定処理
	/// </summary>
	/// <returns>true：作成OKの状態、false：作成OKの状態以外</returns>
	public bool IsEnable()
	{
		// False for Friend, even though the Battle sequences treat Friend as usable.
		return (mEnable == (int)SaveManager.EnableStatus.Enable) ? true : false;
	}
}
