/*
 * Drives a shop button: each frame it picks the button's On/Off status from its flag type and the
 * option menu's sequence, and when pressed it reports the press to the shop manager as a flag.
 * Every status change goes through one ButtonModule, which is handed the button and sprite to
 * update. Presses are ignored unless IsManager() is true, and the buy button also passes along the
 * SKU info stored earlier by SetSkuInfo.
 */
using UnityEngine;

public class ShopButtonBase : ShopBase {

	public ShopManager.FlagType mflagType;		// ボタンが持つフラグの種類
	public UIButton mUiButton;
	public UISprite mUiButtonSprite;			// NGUIで表示される選択ボタンのメッシュ(battleModeの管理になる)

	/// <summary>
	/// Stays null until SetSkuInfo is called, and is then passed as-is with a buy press.
	/// </summary>
	private GoogleSkuInfo	mSkuInfo = null;
	private ButtonModule	mButtonModule = new ButtonModule();
	/*===========================================================================*/
	/*!
	 *	@brief	メンバ方一旦初期化
	 */
	/*===========================================================================*/
	private void Awake()
	{
		// The button starts Off before Start runs; Update then resets it on each frame.
		ChangeStatus(ButtonModule.Status.Off);
	}

	/*===========================================================================*/
	/*!
	 *	@brief	開始時処理
	 */
	/*===========================================================================*/
	public override void Start()
	{
		base.Start();
	}

	/*===========================================================================*/
	/*!
	 *	@brief	毎フレームの処理
	 */
	/*===========================================================================*/
	private void Update()
	{
		UpdateButtonColor();
	}

	/*===========================================================================*/
	/*!
	 *	@brief	ステータス変更
	 *	@param	status			制御するステータス
	 */
	/*===========================================================================*/
	public void ChangeStatus(ButtonModule.Status status)
	{
		mButtonModule.ChangeStatus(status, mUiButton, mUiButtonSprite, string.Empty);
	}


	/*===========================================================================*/
	/*!
	 *	@brief	ボタンの表示を現在の進行度により変更
	 */
	/*===========================================================================*/
	private void UpdateButtonColor()	{
		if (IsManager() == false)		{
			return;
		}

		switch(mflagType)	{

		// No and Restore are enabled only while the option panel is closed (PanelUp); Yes is always
		// forced off here.
		case ShopManager.FlagType.ButtonNo:
		case ShopManager.FlagType.ButtonRestore:
			if (OptionManager.Instance.GetOptionSeq() == OptionManager.OptionSequence.PanelUp) {
				ChangeStatus(ButtonModule.Status.On);
			} else {
				ChangeStatus(ButtonModule.Status.Off);
			}
			break;
		case ShopManager.FlagType.ButtonYes:
			ChangeStatus(ButtonModule.Status.Off);
			break;

		default:
			// Other flag types pass the module's current status back in, so a status set through
			// the public ChangeStatus is kept rather than overwritten.
			ChangeStatus(mButtonModule.GetStatus());
			break;
		}
	}

	private void OnClick()
	{
		if (IsManager() == true)
		{
			ButtonPushFlagSet();
		}
	}

	/// <summary>
	/// Unity calls this for a press and release on this object's collider, so mouse presses take
	/// the same path as OnClick.
	/// </summary>
	private void OnMouseUpAsButton()
	{
		OnClick();
	}

	/*===========================================================================*/
	/*!
	 *	@brief	ボタンが押されたとtきのフラグ制御
	 */
	/*===========================================================================*/
	private void ButtonPushFlagSet()
	{
        // Only the buy flag carries the SKU info; every other flag type is set to true through
        // SetFlag.
        if (mflagType == ShopManager.FlagType.ButtonBuy)
        {
            GetManager().SetFlagBuy(mflagType, true, mSkuInfo);
        }
        else
        {
            GetManager().SetFlag(mflagType, true);
        }
	}

	public void SetSkuInfo( GoogleSkuInfo skuInfo ){
		mSkuInfo = skuInfo;
	}
}
