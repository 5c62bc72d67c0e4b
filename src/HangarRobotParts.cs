/*
 * Draws one robot part as a UI2DSprite. SetInfo stores the part type, part index, leg and body
 * indices, colour index and status, and raises mInfoFlag. The next Update consumes the flag once:
 * it loads the sprite from Resources and positions and layers it using offset data. Colour and
 * offset data come from the HangarManager when one exists, otherwise from the FactoryManager
 * singleton. ChangeColor tints the sprite by a given colour times the palette colour, and
 * ResetInfo clears the part back to the -1 indices.
 */
using UnityEngine;

public class HangarRobotParts : HangarBase
{
	// Private 変数
	internal static string[]	LegTypeAnimName = new string[5]
						{
							"M00/LE01",
							"M00/LE02",
							"M00/LE03",
							"M00/LE04",
							"M00/LE05"
						};
	/// <summary>
	/// Indexed by mPartsIndex: 5 legs, 6 bodies, and 17 weapons shared by both weapon slots.
	/// </summary>
	internal static string[]	BodyTypeAnimName = new string[6]
						{
							"M00/BO01",
							"M00/BO02",
							"M00/BO03",
							"M00/BO04",
							"M00/BO05",
							"M00/BO06"
						};
	internal static string[]	WeaponTypeAnimName = new string[17]
						{
							"M00/AR01",
							"M00/AR02",
							"M00/AR03",
							"M00/AR04",
							"M00/OR01",
							"M00/OR02",
							"M00/OR03",
							"M00/OR04",
							"M00/AL05",
							"M00/AL06",
							"M00/AL07",
							"M00/AL08",
							"M00/OL05",
							"M00/OL06",
							"M00/OL07",
							"M00/OL08",
							"M00/OL09"
						};

	// Public 変数
	public RobotParam.PARTS_TYPE	mTypeIndex = RobotParam.PARTS_TYPE.NONE;
	public int						mRobotEnable = 0;
	public int						mPartsIndex = 0;
	public int						mLegIndex = 0;
	public int						mBodyIndex = 0;
	public Color					mColor;
	public int						mColorIndex = 0;
	/// <summary>
	/// Set by SetInfo and cleared by UpdateParts or ResetInfo.
	/// </summary>
	public bool						mInfoFlag = false;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	    UpdateParts();
	}

	/// <summary>
	/// 機体パーツ更新
	/// </summary>
	private void UpdateParts()
	{
		// Clearing the flag first means the sprite loads and is placed once per SetInfo, not every
		// frame.
		if( mInfoFlag ) {
			mInfoFlag = false;

			UpdatePartsSprite();
			UpdatePosition();
		}
	}

	/// <summary>
	/// 色の変更
	/// </summary>
	/// <param name="color">カラー</param>
	public void ChangeColor( Color color )
	{
		// Needs a HangarManager. Without one, the method returns before storing mColor, so the
		// sprite keeps its current tint.
		if( GetManager() == null ) {
			return;
		}

		if( GetManager().GetColorData() == null ) {
			return;
		}

		this.mColor = color;

		ColorData.ColorDataInfo colorData = GetManager().GetColorData().GetColor( mColorIndex );
		// The multiply is component-wise; a tint of (0.5,0.5,0.5,1) halves the palette colour's
		// RGB and keeps its alpha.
		this.GetComponent<UI2DSprite>().color = color * colorData.mColor;
	}

	/// <summary>
	/// パーツのスプライトの設定
	/// </summary>
	private void UpdatePartsSprite()
	{
		// -1 comes from ResetInfo. In both cases the previous sprite stays, which ResetInfo has
		// already set to null.
		if( (this.mPartsIndex == -1) || (this.mRobotEnable == (int)SaveManager.EnableStatus.UnEnable) ) {
			return;
		}

		ColorData.ColorDataInfo colorData = GetColorData().GetColor(mColorIndex);

		// フォルダパス
		string pass = "CO" + colorData.mFolderPath + "/";
		switch( mTypeIndex ) {
		// mPartsIndex has to be within its table (legs 0-4, bodies 0-5, weapons 0-16), or the
		// lookup throws IndexOutOfRangeException.
		case RobotParam.PARTS_TYPE.LEG:		pass += LegTypeAnimName[mPartsIndex];		break;
		case RobotParam.PARTS_TYPE.BODY:	pass += BodyTypeAnimName[mPartsIndex];		break;
		case RobotParam.PARTS_TYPE.WEAPON1:
		case RobotParam.PARTS_TYPE.WEAPON2:	pass += WeaponTypeAnimName[mPartsIndex];	break;
		}

		// ファイル名
		pass += "_M00_00_D01_C" + colorData.mFolderPath;

		// Resources.Load returns null when no asset matches, which leaves the sprite empty.
		this.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>( pass );
	}

	/// <summary>
	/// 位置の調整
	/// </summary>
	private void UpdatePosition()
	{
		OffsetData offsetData = GetOffsetData();
		float addY = 0.0f;
		// A leg index of -1 after ResetInfo gives no vertical offset.
		if( mLegIndex >= 0 ) {
			addY = offsetData.GetOffsetBody( mLegIndex, 6 ).yPos;
			addY *= 320.0f;
		}

		float posZ = 0.0f;
		int passIndex = 0;
		switch( mTypeIndex ) {
		case RobotParam.PARTS_TYPE.LEG:// 脚部
			// The leg stays at Y 0; the body and weapons are raised by the leg offset. Depth
			// passes are 0 for the leg, 1 for the body, and 2 plus the body's mount table entry
			// for weapons.
			posZ = offsetData.GetOffsetPassZ( 0, 6 );
			SetPosition( 0.0f, 0.0f, posZ );
			break;
		case RobotParam.PARTS_TYPE.BODY:// 胴体
			posZ = offsetData.GetOffsetPassZ( 1, 6 );
			SetPosition( 0.0f, addY, posZ );
			break;
		case RobotParam.PARTS_TYPE.WEAPON1:// 武器１
			// mBodyIndex has to be a valid index into RobotParam's weapon tables.
			passIndex = RobotParam.BodyWeapon1[mBodyIndex] + 2;
			posZ = offsetData.GetOffsetPassZ( passIndex, 6 );
			SetPosition( 0.0f, addY, posZ );
			break;
		case RobotParam.PARTS_TYPE.WEAPON2:// 武器２
			passIndex = RobotParam.BodyWeapon2[mBodyIndex] + 2;
			posZ = offsetData.GetOffsetPassZ( passIndex, 6 );
			SetPosition( 0.0f, addY, posZ );
			break;
		}
	}

	/// <summary>
	/// The colour and offset tables of the hangar, or of the factory, whose copy list shows its
	/// robots with these parts.
	/// </summary>
	private ColorData GetColorData()
	{
		return IsManager() ? GetManager().GetColorData() : SingletonMonoBehaviour<FactoryManager>.Instance.GetColorData();
	}

	private OffsetData GetOffsetData()
	{
		return IsManager() ? GetManager().GetOffsetData() : SingletonMonoBehaviour<FactoryManager>.Instance.GetOffsetData();
	}

	/// <summary>
	/// 機体パーツ情報設定
	/// </summary>
	/// <param name="partsType">パーツ種別</param>
	/// <param name="partsIndex">パーツインデクス</param>
	/// <param name="legIndex">脚部インデクス</param>
	/// <param name="bodyIndex">胴体インデクス</param>
	/// <param name="colorIndex">色インデクス</param>
	/// <param name="enable">表示状態</param>
	public void SetInfo( RobotParam.PARTS_TYPE partsType, int partsIndex, int legIndex, int bodyIndex, int colorIndex, int enable )
	{
		mInfoFlag = true;
		mTypeIndex = partsType;
		mPartsIndex = partsIndex;
		mColorIndex = colorIndex;
		mLegIndex = legIndex;
		mBodyIndex = bodyIndex;
		mRobotEnable = enable;
	}

	/// <summary>
	/// パーツ情報のリセット
	/// </summary>
	public void ResetInfo()
	{
		mInfoFlag = false;
		// The -1 values make UpdatePartsSprite and UpdatePosition skip this part until SetInfo
		// runs again.
		mPartsIndex = -1;
		mColorIndex = -1;
		mLegIndex = -1;
		mBodyIndex = -1;
		this.GetComponent<UI2DSprite>().sprite2D = null;
	}

	/// <summary>
	/// 位置をリセット
	/// </summary>
	public void ResetPosition()
	{
		// Z is kept so the layering chosen by SetPosition survives.
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, this.transform.localPosition.z );
	}

	public void AddPosition( float addY )
	{
		// Unlike SetPosition, this does not scale Y and leaves the depth alone.
		this.transform.localPosition = new Vector3( 0.0f, addY, this.transform.localPosition.z );
	}

	public void SetPosition( float addX, float addY, float addZ )
	{
		// Y is scaled by the part's own localScale.y, so offsets stay proportional to the sprite
		// size.
		addY *= this.transform.localScale.y;

		this.transform.localPosition = new Vector3( addX, addY, addZ );

		// Z is compared exactly with these six values; any other Z leaves the sprite depth
		// unchanged.
		if( addZ == 0.00f ) {
			this.GetComponent<UI2DSprite>().depth = 0;
		}
		if( addZ == -0.01f ) {
			this.GetComponent<UI2DSprite>().depth = 1;
		}
		if( addZ == -0.02f ) {
			this.GetComponent<UI2DSprite>().depth = 2;
		}
		if( addZ == -0.03f ) {
			this.GetComponent<UI2DSprite>().depth = 3;
		}
		if( addZ == -0.04f ) {
			this.GetComponent<UI2DSprite>().depth = 4;
		}
		if( addZ == -0.05f ) {
			this.GetComponent<UI2DSprite>().depth = 5;
		}
	}
}
