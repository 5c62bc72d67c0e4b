/*
 * Drives an in-app store screen as a small state machine that waits on PurchaseEventListener for
 * store initialization, purchases and restores. UI code raises flags through SetFlag or
 * SetFlagBuy. Each Update first turns those flags into listener requests and state changes, then
 * polls the listener for the outcome of the current state. When a request finishes, SetItemState
 * rebuilds the scrolled list of product entries from the listener's SKU list and rewrites the
 * restore hint in the chosen language. An options panel prefab is also spawned under the NGUI root
 * in Awake.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// ショップマネージャー
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager> {
	/// <summary>
	/// Indexes into mFlagModule; Num sizes the module in Start, so it must stay the last member.
	/// </summary>
	public enum FlagType {
		None,// なし
		ButtonYes,     //はい
		ButtonNo,     //いいえ
		ButtonBuy,//買う
		ButtonRestore,//復元
		Num,         // 総数
	}

	/// <summary>
	/// Close means waiting for store initialization and Open is idle. UpdateState has no branch for
	/// Error, so only a new button request moves out of it.
	/// </summary>
	public enum State {
		Close,       // 閉じる
		Open,        // 開く
		Restore,     // リストア中
		Buy,         // 購入中
		Error,       // エラーorリストなし
		Num,
	}

	private FlagModule 	mFlagModule;
	/// <summary>
	/// 0 selects the Japanese restore hint and any other value the English one; Start takes it from
	/// SaveManager when that singleton exists.
	/// </summary>
	public int mLanguage;

	private ShopManager.State mState;
	/// <summary>
	/// Product chosen by the last SetFlagBuy call, read when ButtonBuy is handled.
	/// </summary>
	private GoogleSkuInfo mBuySkuInfo;
	private ShopItemData mItemData = new ShopItemData();

	void Awake() {
		
		CreateOption();
	}

	void Start() {
		mFlagModule = new FlagModule(); 
		
		mFlagModule.Init( (int)FlagType.Num );

		if( SingletonMonoBehaviour<SaveManager>.Instance != null ){
			mLanguage = SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
		}
		mItemData.Init();
		mState = ShopManager.State.Close;
	}

	void OnDestroy() {
	}
	private void PopText( string text,float time ){
	}
	void Update() {
		// Buttons are handled before UpdateState, so a Buy or Restore request switches mState
		// first and its outcome is polled in the same frame. Clear comes last, after both have
		// read the flags.
		UpdateButton();
		UpdateState();
		mFlagModule.Clear();
	}
	/// <summary>
	/// ステート更新処理
	/// </summary>
	private void UpdateState(){
		// The state is snapshotted so only one branch runs per frame even though branches reassign
		// mState. Inside a branch the listener is queried again for each outcome.
		ShopManager.State state = mState;	
		if( state == ShopManager.State.Close ){
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateInit() == PurchaseEventListener.State.SuccessEnd ){
				PopText( "Purchase Init Success",1.0f );
				mState = ShopManager.State.Open;
				SetItemState();
			}
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateInit() == PurchaseEventListener.State.Error ){
				PopText( "Purchase Init Failed",1.0f );
				mState = ShopManager.State.Error;
			}
		}else if( state == ShopManager.State.Open ){
			
		}else if( state == ShopManager.State.Restore ){
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateRestore() == PurchaseEventListener.State.SuccessEnd ){
				PopText( "Purchase Restore Success" ,1.0f);
				mState = ShopManager.State.Open;
				SetItemState();
			}
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateRestore() == PurchaseEventListener.State.Error ){
				PopText( "Purchase Restore Failed" ,1.0f);
				mState = ShopManager.State.Error;
				SetItemState();
			}
		}else if( state == ShopManager.State.Buy ){
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateBuy() == PurchaseEventListener.State.SuccessEnd ){
				PopText( "Purchase Buy Success" ,1.0f);
				mState = ShopManager.State.Open;
				SetItemState();
			}
			if( SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetStateBuy() == PurchaseEventListener.State.Error ){
				PopText( "Purchase Buy Failed" ,1.0f);
				// A failed purchase goes back to Open, whereas a failed restore above moves to
				// Error.
				mState = ShopManager.State.Open;
				SetItemState();
			}
		}
	}
	
	private void UpdateButton(){
		if( IsFlag( FlagType.ButtonNo ) ){
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Back );
			GameManager.GameLoadLevel( "RcHangarNgui");
		}
		if( IsFlag( FlagType.ButtonBuy ) ){
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			// Uses the SKU stored by SetFlagBuy; because mState becomes Buy here, UpdateState
			// starts polling GetStateBuy this same frame.
			SingletonMonoBehaviour<PurchaseEventListener>.Instance.RequestBuy( mBuySkuInfo.productId );
			mState = State.Buy;
		}
		if( IsFlag( FlagType.ButtonRestore ) ){
			SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA );
			// Existing entries are removed before restoring; SetItemState rebuilds them once the
			// restore succeeds or fails.
			DeleteItemState();
			SingletonMonoBehaviour<PurchaseEventListener>.Instance.RequestRestore();
			mState = State.Restore;
		}
	}
	/// <summary>
	/// フラグをセットします.
	/// </summary>
	/// <param name="flagTypeIndex">Flag index.</param>
	public void SetFlag( FlagType flagTypeIndex,bool value ){
		mFlagModule.SetFlag( (int)flagTypeIndex,value );
	}
	public void SetFlagBuy( FlagType flagTypeIndex,bool value,GoogleSkuInfo skuInfo ){
		mFlagModule.SetFlag( (int)flagTypeIndex,value );
		mBuySkuInfo = skuInfo;
	}

	///<summary>
	///フラグのチェック.
	///</summary>
	public bool IsFlag( FlagType flagTypeIndex ){
		return mFlagModule.IsFlag((int)flagTypeIndex );
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop runs
	/// and every child is reached. A missing grid path just returns.
	/// </summary>
	private void DeleteItemState(){
		Transform pageGrid = transform.FindChild ("Scroll View/UIGrid");
		if( pageGrid == null ){
			return ;	
		}
		for (int i = 0; i < pageGrid.childCount; i++)
		{
			Destroy (pageGrid.GetChild (i).gameObject);
		}
	}

	private void SetItemState(){
		UILabel restoreMess = transform.FindChild("RestoreMess").GetComponent<UILabel>();
		switch( mLanguage ){
		case 0:
			restoreMess.text = "[Restore]ボタンを押すと購入物が復元します";
			break;
		default:
			restoreMess.text = "When  [Restore] button is pressed, purchases are restored.";
			break;
		}



		UIScrollView scrollview = transform.FindChild( "Scroll View" ).GetComponent<UIScrollView>();
		UIGrid scrollGrid = scrollview.transform.FindChild( "UIGrid" ).GetComponent<UIGrid>();

		if( scrollview == null || scrollGrid == null ){
			return ;	
		}

		DeleteItemState ();
		List<GoogleSkuInfo> skuInfoList =  SingletonMonoBehaviour<PurchaseEventListener>.Instance.GetSkuInfoList();

		// Each SKU's slot id is its position in the listener's ProductId array, found by matching
		// productId; an SKU with no match keeps id 0.
		for( int itemIndex = 0; itemIndex < skuInfoList.Count; itemIndex++ )
		{
			int id = 0;
			for( int productIndex = 0; productIndex < SingletonMonoBehaviour<PurchaseEventListener>.Instance.ProductId.Length;productIndex++ ){
				if( skuInfoList[itemIndex].productId == SingletonMonoBehaviour<PurchaseEventListener>.Instance.ProductId[productIndex] ){
					id = productIndex;
					break;
				}
					
			}
			// 商品アイテムの追加.
			GameObject itemObj = NGUITools.AddChild( scrollGrid.gameObject,Resources.Load<ShopBuyItem>( "Shop/BuyItem" ).gameObject );
			ShopBuyItem item = itemObj.GetComponent<ShopBuyItem>();

			if( item == null ) continue;
			// Init receives the index in the SKU list, which can differ from the slot id used for
			// placement.
			item.Init( itemIndex,skuInfoList[ itemIndex ] );
			// Rows are stacked by slot id, not by list order, 133 units apart: id 0 sits at y 124,
			// id 1 at -9 and id 2 at -142.
			item.transform.localPosition = new Vector3( 0,124-133*id,0 );
		}

		// Called after the rebuild so the scroll view settles against the new contents.
		scrollview.ResetPosition();
	}

	/// <summary>
	/// Changing language rebuilds the whole item list as well as the hint text.
	/// </summary>
	public void SetLanguage( BaseInfoData.Language language ){
		mLanguage = (int)language;
		SetItemState();
	}

	/// <summary>
	/// オプションの生成
	/// </summary>
	private void CreateOption(){
		// The prefab's own local position is copied onto the instance, so it keeps the offset
		// authored on the prefab under the NGUI root.
		GameObject ngui = GameObject.Find( "NGUI Root" );
		GameObject option = (GameObject)Resources.Load("Option/OptionManager");
		GameObject gui = NGUITools.AddChild (ngui,option);
		gui.transform.localPosition = option.transform.localPosition;
	}
}
