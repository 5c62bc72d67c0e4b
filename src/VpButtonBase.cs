/*
 * Base for NGUI buttons on the visual program screen. A click or mouse-up sets this button's
 * flagType in the VisualProgramManager through ButtonPushFlagSet, which subclasses can override.
 * Every frame, Update sorts flagType into a ButtonType and, per type, sets the ButtonModule status
 * On or Off from the manager's current sequence; tutorial steps read from TutorialManager can
 * force Off. Status changes go through ButtonModule using the assigned UIButton and UISprite.
 */
using UnityEngine;

//目印が使うボタンのベース
public class VpButtonBase : VpBase
{
			/// <summary>
			/// Chosen from flagType by GetButtonType; it selects which UpdateButtonColor* routine
			/// decides the status.
			/// </summary>
			public enum ButtonType 
			{
					System,		//システム
					Yes,		//入力そのものの動作に関わる
					No,			//入力そのものの動作に関わる
					On,			//入力して何かの動作が起きるもの
					Delete,		//削除を伴う入力

					Num,
			};


			//変数
			public VisualProgramManager.FlagType flagType;	//自分の識別タイプ
	
			//色変え
	        public UIButton mUiButton;        //自分のUIButton
	        public UISprite mUiButtonSprite;  //変更するUISprite

			//スクリプト単位の変化
			protected ButtonModule mButtonModule = new ButtonModule();

			
			//関数
			//初期化
			public virtual void Awake()
			{
					// Awake runs before Start finds the manager, so the button shows Off until the
					// first Update that has a manager.
					ChangeStatus( ButtonModule.Status.Off );
			}
			public override void Start()
			{
					base.Start();
			}
			
			// Update is called once per frame
			public virtual void Update()
			{
					UpdateButtonColor();
			}

			//状態による色違い
			void UpdateButtonColor() 
			{
				// Without a manager the status stays as last set, which is Off from Awake unless
				// it was changed from outside.
				if( !IsManager() ) {
					return;
				}

				switch( GetButtonType() ) {
				case ButtonType.System:
						UpdateButtonColorSystem();
						break;
				case ButtonType.Delete:
						UpdateButtonColorDelete();
						break;
				case ButtonType.Yes:
						UpdateButtonColorYes();
						break;
				case ButtonType.No:
						UpdateButtonColorNo();
						break;
				case ButtonType.On:
						UpdateButtonColorOn();
						break;
				}
			}
	
			//ボタン押下
			void OnClick()
			{
				if( IsManager() ) {
					ButtonPushFlagSet();
				}
			}

			//状態の変化
			public void ChangeStatus( ButtonModule.Status status )
			{
				mButtonModule.ChangeStatus( status, mUiButton, mUiButtonSprite, string.Empty );
			}
			/// <summary>
			/// Applies the status to another ButtonModule and sprite and passes no UIButton, so
			/// this button's own module is left untouched.
			/// </summary>
			public void ChangeStatus( ButtonModule.Status status, UISprite uiButtonSprite, ButtonModule buttonModule )
			{
				buttonModule.ChangeStatus( status, null, uiButtonSprite, string.Empty );
			}
				
			//ボタンが押されたとき
			void OnMouseUpAsButton() {
				// A mouse release over the same collider is routed to OnClick, so it needs a
				// manager just as a click does.
				OnClick();
			}

			//管理へのフラグセット
			protected virtual void ButtonPushFlagSet()
			{
				GetManager().SetFlag(flagType, true);
			}

	        //ボタンに表示するスプライト変更
	        public void SetSpriteName(string spriteName)
	        {
		        //設定されていたらボタンの画像変更
		        if (mUiButtonSprite != null && mUiButton != null) {
			        // Both sprites are set together, and only when both references exist;
			        // otherwise the call does nothing.
			        mUiButtonSprite.spriteName = spriteName;
			        mUiButton.normalSprite = spriteName;
			        
			        //挙動させる時の基本色を入れておく
					if( mButtonModule != null ) {
				        mButtonModule.SetBaseSpriteName( spriteName );
					}
		        }
	        }
	        public string GetSpriteName()
	        {
		        if (mUiButtonSprite != null) {
			        return mUiButtonSprite.spriteName;
		        }
		        
		        return string.Empty;
	        }
	
			//タイプの取得
			ButtonType GetButtonType()
			{
				// Any flagType not listed below counts as On; for example ButtonUndo gives System
				// and ButtonClear gives Delete.
				ButtonType ret = ButtonType.On;
				switch( flagType )
				{
				case VisualProgramManager.FlagType.ButtonExit:
				case VisualProgramManager.FlagType.ButtonUndo:
				case VisualProgramManager.FlagType.ButtonRedo:
				case VisualProgramManager.FlagType.ButtonTrace:
				case VisualProgramManager.FlagType.ButtonOption:
					ret = ButtonType.System;
					break;

				case VisualProgramManager.FlagType.ButtonClear:
					ret = ButtonType.Delete;
					break;

				case VisualProgramManager.FlagType.ButtonYes:
					ret = ButtonType.Yes;
					break;
	
				case VisualProgramManager.FlagType.ButtonNo:
					ret = ButtonType.No;
					break;
				}

				return ret;
			}

			//displayTypeによる色変更（システム系ボタン）
			void UpdateButtonColorSystem()
			{
					int playIndex = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();

					// When playIndex is 314, every system button except ButtonExit is set Off and
					// the sequence check is skipped; ButtonExit falls through to the normal check
					// below.
					switch( playIndex ) {
					//チュートリアル
					case 314:	//おつかい1戦闘中は出口だけ有効
								switch( flagType ) {
								case VisualProgramManager.FlagType.ButtonExit:
										break;
	
								default:
										ChangeStatus( ButtonModule.Status.Off );
										return;
								}
								break;
					}

					// Sequences not listed here leave the status unchanged from the previous
					// frame.
					switch (GetManager().GEtVpSeq()) {
					case VisualProgramManager.VpSequence.None:
					case VisualProgramManager.VpSequence.CommandMove:
					case VisualProgramManager.VpSequence.CommandMoving:
							ChangeStatus( ButtonModule.Status.On );
							break;
							
					case VisualProgramManager.VpSequence.CommandCreate:
					case VisualProgramManager.VpSequence.CommandEdit:
					case VisualProgramManager.VpSequence.DellAllInfomaion:
					case VisualProgramManager.VpSequence.ErrorMessage:
					case VisualProgramManager.VpSequence.ExitInfomation:
					case VisualProgramManager.VpSequence.Option:
							ChangeStatus(ButtonModule.Status.Off);
							break;
					}
			}

			//displayTypeによる色変更（削除系ボタン）
			void UpdateButtonColorDelete()
			{
					int playIndex = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();

					switch( playIndex ) {
					//チュートリアル
					case 314:	//おつかい1戦闘中は無効
							// Unlike the system buttons, no Delete button is exempt at playIndex
							// 314.
							ChangeStatus( ButtonModule.Status.Off );
							return;
					}

					// Differs from the system buttons in CommandEdit, where a Delete button stays
					// On.
					switch (GetManager().GEtVpSeq()) {
					case VisualProgramManager.VpSequence.None:
					case VisualProgramManager.VpSequence.CommandEdit:
					case VisualProgramManager.VpSequence.CommandMove:
					case VisualProgramManager.VpSequence.CommandMoving:
							ChangeStatus(ButtonModule.Status.On);
							break;
					
					case VisualProgramManager.VpSequence.CommandCreate:
					case VisualProgramManager.VpSequence.DellAllInfomaion:
					case VisualProgramManager.VpSequence.ErrorMessage:
					case VisualProgramManager.VpSequence.ExitInfomation:
					case VisualProgramManager.VpSequence.Option:
							ChangeStatus(ButtonModule.Status.Off);
							break;
					}
			}
	
			//displayTypeによる色変更（true系ボタン）
			void UpdateButtonColorYes()
			{
					// Yes is On in CommandEdit, DellAllInfomaion, ErrorMessage and ExitInfomation,
					// and Off in the other listed sequences.
					switch (GetManager().GEtVpSeq()) {
					case VisualProgramManager.VpSequence.None:
					case VisualProgramManager.VpSequence.CommandCreate:
					case VisualProgramManager.VpSequence.CommandMove:
					case VisualProgramManager.VpSequence.CommandMoving:
					case VisualProgramManager.VpSequence.Option:
							ChangeStatus(ButtonModule.Status.Off);
							break;
					
					case VisualProgramManager.VpSequence.CommandEdit:
					case VisualProgramManager.VpSequence.DellAllInfomaion:
					case VisualProgramManager.VpSequence.ErrorMessage:
					case VisualProgramManager.VpSequence.ExitInfomation:
							ChangeStatus(ButtonModule.Status.On);
							break;
					}
			}

			//displayTypeによる色変更（false系ボタン）
			void UpdateButtonColorNo()
			{
					int playIndex = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex();
					switch( playIndex ) {
					//チュートリアル
					case 315:	//虫眼鏡使いかたの時だけNOボタンを使用不可に誘導
							ChangeStatus( ButtonModule.Status.Off );
							return;
					}


					// No is On only in DellAllInfomaion and ExitInfomation; in CommandEdit and
					// ErrorMessage only the Yes button is On.
					switch (GetManager().GEtVpSeq()) {
					case VisualProgramManager.VpSequence.None:
					case VisualProgramManager.VpSequence.CommandCreate:
					case VisualProgramManager.VpSequence.CommandEdit:
					case VisualProgramManager.VpSequence.CommandMove:
					case VisualProgramManager.VpSequence.CommandMoving:
					case VisualProgramManager.VpSequence.ErrorMessage:
					case VisualProgramManager.VpSequence.Option:
							ChangeStatus(ButtonModule.Status.Off);
							break;

					case VisualProgramManager.VpSequence.DellAllInfomaion:
					case VisualProgramManager.VpSequence.ExitInfomation:
							ChangeStatus(ButtonModule.Status.On);
							break;
					}
			}
	
			//displayTypeによる色変更
			void UpdateButtonColorOn()
			{
					// On-type buttons are Off only while the Option sequence is active; the
					// default arm covers every other sequence.
					switch (GetManager().GEtVpSeq()) {
					case VisualProgramManager.VpSequence.Option:
							ChangeStatus(ButtonModule.Status.Off);
							break;

					default:
							ChangeStatus(ButtonModule.Status.On);
							break;
					}
			}
	
			//チェンジ関数
			private delegate void Execute();

			//タイプによってデータが違う
			private struct FlagTypeFuncData
			{
					public VisualProgramManager.FlagType type;
					public Execute Exe;
			
					/// <summary>
					/// A struct constructor has to assign every field before it returns, so both
					/// type and Exe are set here.
					/// </summary>
					public FlagTypeFuncData(VisualProgramManager.FlagType t, Execute e)
					{
							type = t;
							Exe = e;
					}
			};
}
