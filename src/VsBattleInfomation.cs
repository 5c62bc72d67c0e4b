/*
 * Shows the battle end text for mEndType on a label, in the current language. Awake takes the
 * language from SaveManager, finds the label on the same object if none is set, and fills the
 * label. SetLanguage changes the language and fills the label again.
 */
using UnityEngine;

/// <summary>
/// 戦闘のインフォメーション
/// A label showing the battle end text from RcBattleInfomation in the current language.
/// </summary>
public class VsBattleInfomation : MonoBehaviour {

	public UILabel mLabel;
	public BattleInfoData.End mEndType = BattleInfoData.End.Battle;

	private BaseInfoData.Language mLanguage;
	private BattleInfoData mInfoData = new BattleInfoData();

	void Awake() {
		if ( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
			// Without a SaveManager, the language stays at the enum's zero value.
			mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
		}
		if ( mLabel == null ) {
			mLabel = GetComponent<UILabel>();
		}

		mInfoData.Init();
		UpdateInfomation();
	}

	public void SetLanguage( BaseInfoData.Language language ) {
		mLanguage = language;
		UpdateInfomation();
	}

	void UpdateInfomation() {
		if ( mLabel != null ) {
			mLabel.text = mInfoData.GetInfomationEnd( mEndType, mLanguage );
		}
	}
}
