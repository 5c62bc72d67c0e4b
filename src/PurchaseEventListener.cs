/*
 * Wraps Google Play in-app billing through the GoogleIAB plugin and turns its callbacks into
 * states that callers can poll. Each request (init, restore, buy) starts a coroutine that calls
 * GoogleIAB and then waits frame by frame until a GoogleIABManager event handler writes Success or
 * Error into a shared field. The coroutine then publishes its own result, read through
 * GetStateInit, GetStateRestore and GetStateBuy. Restore and buy results are written into
 * SaveManager as per-product purchase flags. Restore runs only after init has reached SuccessEnd;
 * otherwise RequestRestore starts init instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Google Play Storeからの課金処理応答クラス
public class PurchaseEventListener : SingletonMonoBehaviour<PurchaseEventListener>
{
		/// 状態
		public enum State
		{
				None,
				Start,
				Success,
				SuccessEnd,	//成功後消える
				Error,
				Num,
		}

		/// <summary>
		/// The mState* fields are set by the GoogleIABManager event handlers and reset to Start by
		/// the coroutines, which poll them to learn when a plugin call has answered.
		/// </summary>
		private State mStateInit = State.None;
		private State mStateRestore = State.None;
		private State mStateBuy = State.None;
		/// <summary>
		/// The mStateIe* fields are written only by the coroutines and returned by the public
		/// getters, so callers see SuccessEnd or Error only after the whole coroutine has finished.
		/// </summary>
		private State mStateIeInit = State.None;
		private State mStateIeRestore = State.None;
		private State mStateIeBuy = State.None;

		
		//商品ID
        //adローカルだと表示されないかも //https://developer.android.com/guide/topics/ads/in-app-purchase/debug-service-specific.html
        public string[] ProductId = new string[] {
                                "rcr_ad_nodisp",				// 広告除去
                                "rcr_vp_flowchecker",			// ビジュアルプログラム：フローチェッカー
                                "rcr_battlespeed_x2",			// 戦闘倍速
                                "rcr_battlespeed_x2_4",			// 戦闘倍速［急］
                                "rcr_battlespeed_x2_8",			// 戦闘倍速［激］
                                "rcr_hangar_add1",				// 機体保存拡張1(保存数2)
                                "rcr_hangar_add2",				// 機体保存拡張2(保存数4)
                                "rcr_hangar_add3",				// 機体保存拡張3(保存数6)
                                "rcr_hangar_add4",				// 機体保存拡張4(保存数8)
                                "rcr_hangar_add5",				// 機体保存拡張5(保存数20)
                                "rcr_hangar_add6",				// 機体保存拡張6(保存数13)
                                "rcr_hangar_add7",				// 機体保存拡張7(保存数14)
                                "rcr_hangar_add8",				// 機体保存拡張8(保存数15)
                        };

		//Google Play 商品情報一覧
		List<GooglePurchase> mPurchasesList = new List<GooglePurchase>();	//この商品IDに対する購入済み情報が入る
		/// <summary>
		/// Replaced, not appended, on each successful inventory query and handed out by reference
		/// through GetSkuInfoList, so a caller holding the list sees later refreshes.
		/// </summary>
		List<GoogleSkuInfo> mSkuInfoList = new List<GoogleSkuInfo>();


		//Startで呼ばれます。
        void Start()
		{
				DontDestroyOnLoad(gameObject);     //　シーンが変わっても破棄されない
		}
		
		//OnEnableで登録、OnDisableで削除
		void OnEnable()
		{
				// The handlers are attached to static events, so OnDisable removes them again;
				// otherwise the static events would keep calling into a disabled or destroyed
				// listener.
				GoogleIABManager.billingSupportedEvent 						+= billingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent 					+= billingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent 				+= queryInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent 					+= queryInventoryFailedEvent;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	+= purchaseCompleteAwaitingVerificationEvent;
				GoogleIABManager.purchaseSucceededEvent 					+= purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent 						+= purchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent 				+= consumePurchaseSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent 				+= consumePurchaseFailedEvent;

				// Called on every enable, but RequestInit's state guard keeps a second enable from
				// restarting an init that is running or has succeeded.
				RequestInit();	//アプリ開始直後に初期化する
		}
		void OnDisable()
		{
				// Remove all event handlers
				GoogleIABManager.billingSupportedEvent 						-= billingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent 					-= billingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent 				-= queryInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent 					-= queryInventoryFailedEvent;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	 -= purchaseCompleteAwaitingVerificationEvent;
				GoogleIABManager.purchaseSucceededEvent 					-= purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent 						-= purchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent 				-= consumePurchaseSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent 				-= consumePurchaseFailedEvent;
		}

		//初期化要求
		public void RequestInit()
		{
				// Start and Success block a restart; None, or Error (for example after
				// billingNotSupportedEvent), allows a retry.
				if( mStateInit == State.None || mStateInit == State.Error ) {
						StartCoroutine("IeInit");
				}
		}
		private IEnumerator IeInit()
		{
				// mStateInit is set to Start before GoogleIAB.init so that a Success or Error left
				// from an earlier attempt cannot end the wait below at once.
				mStateInit = State.Start;
				mStateIeInit = State.Start;
				
				//課金対応端末か確認
				{
						string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
						GoogleIAB.init(key);
				}

				//完了待ち
				while(true) {
						// Polls once per frame until billingSupportedEvent or
						// billingNotSupportedEvent ends the wait.
						if( mStateInit == State.Success ) {
								break;
						}
						if( mStateInit == State.Error ) {
								break;
						}
						
						yield return null;
				}
								
				//復帰処理
				{
						// Reset to Start so only this query's answer ends the wait. The query runs
						// whether billing init succeeded or failed; queryInventorySucceededEvent
						// fills mPurchasesList and mSkuInfoList, but this path writes no purchase
						// flags to SaveManager.
						mStateRestore = State.Start;
						GoogleIAB.queryInventory( ProductId );
						
						//完了待ち
						while(true) {
								if( mStateRestore == State.Success ) {
										break;
								}
								if( mStateRestore == State.Error ) {
										break;
								}
		
								yield return null;
						}
				}

				//復帰処理後
				{
						// The published result depends only on mStateInit: if billing was
						// supported, a failed inventory query still yields SuccessEnd.
						if( mStateInit == State.Success ) {
								mStateIeInit = State.SuccessEnd;
						}else {
								mStateIeInit = State.Error;
						}
				}
		}
		//初期化状態の取得
		public State GetStateInit()
		{
				return mStateIeInit;
		}



		//復帰処理
		public void RequestRestore()
		{
				// Restore needs a completed init; until then the call becomes an init request, and
				// init itself already queries the inventory.
				if( mStateIeInit == State.SuccessEnd ) {
						StartCoroutine("IeRestore");
				}else {
						//初期化から呼ぶようにする
						RequestInit();
				}
		}
		private IEnumerator IeRestore()
		{
				//状態を保存
				mStateRestore = State.Start;
				mStateIeRestore = State.Start;
				
				//フラグを一時的に初期化(CBとの違い)
				if( SingletonMonoBehaviour<SaveManager>.Instance ) {
						// Every product flag is cleared first, so only products present in the
						// fresh query result end up true; if the query fails, the flags stay
						// cleared.
						SingletonMonoBehaviour<SaveManager>.Instance.SetActivePurchases( ProductId, false );
				}
				
				//復帰処理
				GoogleIAB.queryInventory( ProductId );
				
				//完了待ち
				while(true) {
						if( mStateRestore == State.Success ) {
								break;
						}
						if( mStateRestore == State.Error ) {
								break;
						}

						yield return null;
				}
								
				//復帰処理後
				if( mStateRestore == State.Success ) {
						mStateIeRestore = State.SuccessEnd;

						//購入済みの情報をセーブデータに反映
						for( int i = 0; i < mPurchasesList.Count; i++ )
						{
								//引き取ったデータと購入した商品一覧を比較
								for( int j = 0; j < ProductId.Length; j++ )
				                {
						            // Each returned purchase is matched against ProductId; a
						            // purchase whose productId is not in the list is ignored, and
						            // a product that appears more than once just sets its flag
						            // true again.
						            if( mPurchasesList[i].productId == ProductId[j] ) {	//見つけたら
			
										//マネージャ上へのアイテムの保存
										if( SingletonMonoBehaviour<SaveManager>.Instance ) {
												SingletonMonoBehaviour<SaveManager>.Instance.SetActivePurchases( ProductId[j], true );
										}
							        }
						        }
					    }
				}else {
						mStateIeRestore = State.Error;
				}
		}
		//状態の取得
		public State GetStateRestore()
		{
				return mStateIeRestore;
		}		



	
		//購入処理の依頼
		public void RequestBuy( string productId )
		{
				//勝手に終了
				StartCoroutine("IeBuy", productId);
		}
		private IEnumerator IeBuy(string productId) 
		{
				// Reset to Start so the loop waits for this purchase's own purchaseSucceededEvent
				// or purchaseFailedEvent.
				mStateBuy = State.Start;
				mStateIeBuy = State.Start;
				
				//購入開始
				GoogleIAB.purchaseProduct( productId );
				
				//勝手に終了
				while( true ) {
						if( mStateBuy == State.Success ) {
								break;
						}
						if( mStateBuy == State.Error ) {
								break;
						}

						yield return null;
				}

				if( mStateBuy == State.Success ) {
						mStateIeBuy = State.SuccessEnd;
				}else {
						mStateIeBuy = State.Error;
				}
		}
		//状態の取得
		public State GetStateBuy()
		{
				return mStateIeBuy;
		}

		public List<GoogleSkuInfo> GetSkuInfoList()
		{
				return mSkuInfoList;
		}
		

		// アプリケーション終了時にunbind呼び出し
		void OnApplicationQuit()
		{
				GoogleIAB.unbindService();
		}




		//-----------------------------------------------------------------------

		//ビリング - 課金できます
		void billingSupportedEvent()
		{
				Debug.Log( "billingSupportedEvent" );
				mStateInit = State.Success;
		}


		//ビリング - 課金できません
		void billingNotSupportedEvent( string error )
		{
				Debug.Log( "billingNotSupportedEvent: " + error );
				mStateInit = State.Error;
		}


		//問い合わせ成功(初期化時と復帰時)
		void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
				Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
				Prime31.Utils.logObject( purchases );
				Prime31.Utils.logObject( skus );
				
				// The lists below are replaced wholesale, so mPurchasesList holds only the latest
				// query's purchases, which IeRestore then reads.
				mStateRestore = State.Success;
				
				mPurchasesList.Clear();
				for( int i = 0; i < purchases.Count; i++ ) {
						mPurchasesList.Add( purchases[i] );
				}

				mSkuInfoList.Clear();
				for( int i = 0; i < skus.Count; i++ ) {
						mSkuInfoList.Add( skus[i] );
				}
				
		}


		//問い合わせ失敗(初期化時と復帰時)
		void queryInventoryFailedEvent( string error ) 
		{
				Debug.Log( "queryInventoryFailedEvent: " + error );
				// Ends the wait in IeInit or IeRestore with failure; mPurchasesList and
				// mSkuInfoList keep their previous contents.
				mStateRestore = State.Error;
		}


		void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) 
		{
				Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		}
		

		//購入時の成功
		void purchaseSucceededEvent( GooglePurchase purchase )
		{
				Debug.Log( "purchaseSucceededEvent: " + purchase );
				// Ends IeBuy's wait. The flag for the bought product is written to SaveManager
				// here, not in IeBuy, and a productId not in ProductId leaves SaveManager
				// untouched.
				mStateBuy = State.Success;

				//購入したアイテムをセーブデータに反映
				for( int i = 0; i < ProductId.Length; i++ )
				{
						if( purchase.productId == ProductId[i] ) {	//見つけたら
								//マネージャ上へのアイテムの保存
								if( SingletonMonoBehaviour<SaveManager>.Instance ) {
										SingletonMonoBehaviour<SaveManager>.Instance.SetActivePurchases( ProductId[i], true );
								}
						}
				}
		}


		//購入時の失敗
		void purchaseFailedEvent( string error, int response )
		{
				Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
				// Every failure from the plugin ends the wait the same way; the response code is
				// only logged.
				mStateBuy = State.Error;
				
		}

		//(未使用)アイテムを消費した時
		void consumePurchaseSucceededEvent( GooglePurchase purchase )
		{
				Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		}

		//(未使用)アイテムを消費に失敗した時
		void consumePurchaseFailedEvent( string error )
		{
				Debug.Log( "consumePurchaseFailedEvent: " + error );
		}
}
