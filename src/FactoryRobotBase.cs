using UnityEngine;

/// <summary>
/// One robot tile of the factory's copy list; FactoryManager assigns the sprites and labels.
/// </summary>
public class FactoryRobotBase : FactoryBase {
	// Private 変数
	private int mRobotIndex = 0;
	private bool mIsSelect = false;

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

	/// <summary>
	/// 機体情報設定
	/// </summary>
	/// <param name="robotIndex">機体インデクス</param>
	/// <param name="robotName">機体名</param>
	public void Init( int robotIndex, string robotName )
	{
		mRobotIndex = robotIndex;

		// The saved parts, drawn as in the hangar (weapons by their saved index).
		SaveManager save = SingletonMonoBehaviour<SaveManager>.Instance;
		int enable = save.GetRobotEnable( robotIndex );
		int leg = save.GetRobotLegIndex( robotIndex );
		int body = save.GetRobotBodyIndex( robotIndex );
		if( mRobotPartsLeg != null ) {
			mRobotPartsLeg.SetInfo( RobotParam.PARTS_TYPE.LEG, leg, leg, body, save.GetRobotLegColor( robotIndex ), enable );
		}
		if( mRobotPartsBody != null ) {
			mRobotPartsBody.SetInfo( RobotParam.PARTS_TYPE.BODY, body, leg, body, save.GetRobotBodyColor( robotIndex ), enable );
		}
		if( mRobotPartsWeapon1 != null ) {
			mRobotPartsWeapon1.SetInfo( RobotParam.PARTS_TYPE.WEAPON1, save.GetRobotWeapon1Index( robotIndex ), leg, body, save.GetRobotWeapon1Color( robotIndex ), enable );
		}
		if( mRobotPartsWeapon2 != null ) {
			mRobotPartsWeapon2.SetInfo( RobotParam.PARTS_TYPE.WEAPON2, save.GetRobotWeapon2Index( robotIndex ), leg, body, save.GetRobotWeapon2Color( robotIndex ), enable );
		}

		if( mRobotName != null ) {
			mRobotName.text = robotName;
		}
		// Only finished robots are listed, so no message is shown.
		if( mRobotMessage != null ) {
			mRobotMessage.spriteName = string.Empty;
		}
		SelectFrame( HangarRobot.FrameType.None );
	}

	/// <summary>
	/// 選択フレーム枠の設定
	/// </summary>
	/// <param name="type">タイプ</param>
	public void SelectFrame( HangarRobot.FrameType type )
	{
		mIsSelect = (type == HangarRobot.FrameType.Select) ? true : false;

		if( mRobotSelectFrame == null ) {
			return;
		}

		switch( type ) {
		case HangarRobot.FrameType.None:
			mRobotSelectFrame.spriteName = string.Empty;
			break;
		case HangarRobot.FrameType.Select:
			mRobotSelectFrame.spriteName = "IF_HA_W01_RF_SEL";
			break;
		}
	}

	/// <summary>
	/// 選択中か
	/// </summary>
	public bool IsSelectFrame()
	{
		return mIsSelect;
	}

	/// <summary>
	/// 機体インデクス値取得
	/// </summary>
	public int GetRobotIndex()
	{
		return mRobotIndex;
	}

	/// <summary>
	/// クリック
	/// </summary>
	void OnClick()
	{
		if( IsManager() ) {
			GetManager().SetFlagButtonCopyRobot( FactoryManager.FlagType.ButtonCopyRobot, mRobotIndex );
		}
	}

	/// <summary>
	/// Mouse clicks on the BoxCollider take the same path as the NGUI click.
	/// </summary>
	void OnMouseUpAsButton()
	{
		OnClick();
	}
}
