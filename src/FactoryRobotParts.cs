using UnityEngine;

/// <summary>
/// One part sprite of the factory's preview robot; the part type is set in the inspector.
/// </summary>
public class FactoryRobotParts : FactoryBase
{
	// Public 変数
	public RobotParam.PARTS_TYPE	mTypeIndex = RobotParam.PARTS_TYPE.NONE;

	/// <summary>
	/// 色の変更が可能か
	/// </summary>
	/// <param name="partsType">パーツ種別</param>
	/// <param name="partsIndex">パーツインデクス</param>
	/// <param name="colorIndex">色インデクス</param>
	/// <returns>true：変更可能</returns>
	public static bool CheckPartsColor( RobotParam.PARTS_TYPE partsType, int partsIndex, int colorIndex )
	{
		// Every part comes in every colour of the colour table.
		if( (partsIndex < 0) || (colorIndex < 0) ) {
			return false;
		}
		return SingletonMonoBehaviour<FactoryManager>.Instance.GetColorData().IsColor( colorIndex );
	}

	/// <summary>
	/// 機体パーツ情報設定
	/// </summary>
	/// <param name="partsIndex">パーツインデクス (weapons: absolute weapon index)</param>
	/// <param name="colorIndex">色インデクス</param>
	public void SetInfo( int partsIndex, int colorIndex )
	{
		string[] animName = null;
		switch( mTypeIndex ) {
		case RobotParam.PARTS_TYPE.LEG:		animName = HangarRobotParts.LegTypeAnimName;		break;
		case RobotParam.PARTS_TYPE.BODY:	animName = HangarRobotParts.BodyTypeAnimName;	break;
		case RobotParam.PARTS_TYPE.WEAPON1:
		case RobotParam.PARTS_TYPE.WEAPON2:	animName = HangarRobotParts.WeaponTypeAnimName;	break;
		}
		// An unset part (-1) is drawn as nothing.
		if( (animName == null) || (partsIndex < 0) || (partsIndex >= animName.Length) ) {
			ResetInfo();
			return;
		}

		ColorData.ColorDataInfo colorData = GetManager().GetColorData().GetColor( colorIndex );

		// Same path as HangarRobotParts: colour folder, part animation name, colour suffix.
		string pass = "CO" + colorData.mFolderPath + "/" + animName[partsIndex] + "_M00_00_D01_C" + colorData.mFolderPath;

		UI2DSprite sprite = this.GetComponent<UI2DSprite>();
		sprite.sprite2D = Resources.Load<Sprite>( pass );
		sprite.color = colorData.mColor;
	}

	/// <summary>
	/// パーツ情報のリセット
	/// </summary>
	public void ResetInfo()
	{
		this.GetComponent<UI2DSprite>().sprite2D = null;
	}

	/// <summary>
	/// 位置の設定
	/// </summary>
	/// <param name="addX">X</param>
	/// <param name="addY">Y (OffsetData units)</param>
	/// <param name="addZ">Z</param>
	public void SetPosition( float addX, float addY, float addZ )
	{
		// OffsetData units to pixels as in HangarRobotParts, then scaled with the part.
		addY *= 320.0f;
		addY *= this.transform.localScale.y;

		this.transform.localPosition = new Vector3( addX, addY, addZ );

		// Draw depth follows the Z offset in steps of -0.01.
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
