/*
 * Shows a description text in a label. mInfoType chooses the category, and the matching enum field
 * chooses the entry. The text is fetched from HangarInfoData in mLanguage, cached in mInfomation,
 * and copied to mLabel every frame. Start and OnEnable both read the saved language, initialise
 * the data and rebuild the text. The setters record their type so SetLanguage can rebuild the same
 * entry later.
 */
using UnityEngine;

public class HangarInfomation : FactoryBase {
	private const string InfoNone = "";

	public UILabel mLabel;
	public HangarInfoData.InfoType  mInfoType;
	public HangarInfoData.Factory	mFactoryType;
	public HangarInfoData.Battle	mBattleType;
	public HangarInfoData.VisualProgram mVisualProgramType;
	public HangarInfoData.BattleInfo mBattleInfoType;
    public HangarInfoData.TopInfo mTopType;

	/// <summary>
	/// Starts from the inspector value and is replaced from SaveManager in Start and OnEnable when
	/// one exists.
	/// </summary>
	public BaseInfoData.Language mLanguage;	// 表示する言語

	HangarInfoData mInfoData = new HangarInfoData();
	/// <summary>
	/// An empty value means nothing is shown, and SetLanguage then skips the rebuild.
	/// </summary>
	public string mInfomation = string.Empty;

	// Use this for initialization
	void Start ()
	{
		if (SingletonMonoBehaviour<SaveManager>.Instance != null) {
			mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
        }

		// 初期化
		mInfoData.Init();

		// 初期数値の補正
		SetInitInfo();
	}

	/// <summary>
	/// Unity runs OnEnable before Start on first activation, so the init and rebuild happen twice
	/// then, and again on each later re-enable to pick up a changed language.
	/// </summary>
	private void OnEnable()
	{
		if (SingletonMonoBehaviour<SaveManager>.Instance != null) {
			mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
        }

		// 初期化
		mInfoData.Init();
		
		// 初期数値の補正
		SetInitInfo();
	}

	
	/// <summary>
	/// With empty text, for example after ResetInfomation, only the language is stored; the next
	/// setter call uses it.
	/// </summary>
	public void SetLanguage(BaseInfoData.Language language) {
		mLanguage = language;

		if (mInfomation != string.Empty) {
			SetInitInfo();
		}
	}

	// Update is called once per frame
	void Update () {
	
		UpdateInfomation();
	}

	/// <summary>
	/// mLabel must be assigned; text changes made by any setter appear within a frame.
	/// </summary>
	private  void UpdateInfomation()
	{
		mLabel.text = mInfomation;
	}

	public void ResetInfomation()
	{
		// mInfoType is kept, so a later SetInitInfo call restores the same entry.
		mInfomation = string.Empty;
	}

	public void SetInitInfo() {
		switch (mInfoType) {
		case HangarInfoData.InfoType.Factory:
			SetInfomationFactory(mFactoryType);
			break;
			
		case HangarInfoData.InfoType.Battle:
			SetInfomationBattle(mBattleType);
			break;
			
		case HangarInfoData.InfoType.VisualProgram:
			SetInfomationVisualProgram(mVisualProgramType);
			break;

		case HangarInfoData.InfoType.BattleInfo:
			SetInfomationBattleInfo( mBattleInfoType );
			break;
            
		case HangarInfoData.InfoType.Top:
            SetInfomationTop(mTopType);
            break;
            
        // None leaves mInfomation unchanged.
        case HangarInfoData.InfoType.None:
            break;
        }
	}

	/// <summary>
	/// ファクトリーのインフォメーション設定
	/// </summary>
	/// <param name="index">Index.</param>
	
	public void SetInfomationFactory(int index)
	{
		// Casts the int straight to the enum, so a plain index such as 2 means Factory value 2;
		// every int overload below works the same way.
		SetInfomationFactory((HangarInfoData.Factory)index);
	}
	
	public void SetInfomationFactory(HangarInfoData.Factory index)
	{
		// Recording the entry and the category lets SetInitInfo rebuild it after a language
		// change.
		mFactoryType = index;
		mInfoType    = HangarInfoData.InfoType.Factory;
		mInfomation  = mInfoData.GetInfomationFactory(index, mLanguage);
	}

	/// <summary>
	/// バトルスタイルのインフォメーション設定
	/// </summary>
	/// <param name="index">Index.</param>
	
	public void SetInfomationBattle(int index)
	{
		SetInfomationBattle((HangarInfoData.Battle)index);
	}

	public void SetInfomationBattle(HangarInfoData.Battle index)
	{
		mBattleType = index;
		mInfoType = HangarInfoData.InfoType.Battle;
		mInfomation = mInfoData.GetInfomationBattle(index, mLanguage);
	}

	/// <summary>
	/// ビジュアルプログラムのインフォメーション設定
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetInfomationVisualProgram(int index)
	{
		SetInfomationVisualProgram((HangarInfoData.VisualProgram)index);
	}
	
	public void SetInfomationVisualProgram(HangarInfoData.VisualProgram index)
	{
		mVisualProgramType = index;
		mInfoType = HangarInfoData.InfoType.VisualProgram;
		mInfomation = mInfoData.GetInfomationVisualProgram(index, mLanguage);
	}

	/// <summary>
	/// バトル情報
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetInfomationBattleInfo(int index)
	{
		SetInfomationBattleInfo((HangarInfoData.BattleInfo)index);
	}
	public void SetInfomationBattleInfo(HangarInfoData.BattleInfo index)
	{
		mBattleInfoType = index;
		mInfoType = HangarInfoData.InfoType.BattleInfo;
		mInfomation = mInfoData.GetInfomationBattleInfo(index, mLanguage);
	}
    
    /// <summary>
    /// Topメニュー説明文
    /// </summary>
    /// <param name="index">パーツ</param>
    public void SetInfomationTop(int index)
    {
        SetInfomationTop((HangarInfoData.TopInfo)index);
    }
    public void SetInfomationTop(HangarInfoData.TopInfo index)
    {
        mTopType = index;
        mInfoType = HangarInfoData.InfoType.Top;
        mInfomation = mInfoData.GetInfomationTop(index, mLanguage);
    }
}
