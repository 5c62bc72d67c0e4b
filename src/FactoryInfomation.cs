using UnityEngine;

/// <summary>
/// The factory's part description label. It keeps the last kind and index so the text can be
/// rebuilt in another language.
/// </summary>
public class FactoryInfomation : FactoryBase
{
	public UILabel mLabel;
	// Num marks a text given directly by SetInfomation.
	private FactoryInfoData.InfoType mInfoType = FactoryInfoData.InfoType.Num;
	private int mIndex;
	private BaseInfoData.Language mLanguage;
	private FactoryInfoData mInfoData = new FactoryInfoData();

	public string mInfomation = string.Empty;

	void Awake()
	{
		// Loaded here because FactoryManager.Start may set a text before this label's Start.
		if(SingletonMonoBehaviour<SaveManager>.Instance != null)
		{
			mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
		}

		mInfoData.Init();
	}

	public void SetLanguage(BaseInfoData.Language language)
	{
		mLanguage = language;

		if(mInfomation != string.Empty)
		{
			SetInitInfo();
		}
	}

	void Update()
	{
		UpdateInfomation();
	}

	void UpdateInfomation()
	{
		mLabel.text = mInfomation;
	}

	public void ResetInfomation()
	{
		mInfomation = string.Empty;
	}

	void SetInitInfo()
	{
		switch (mInfoType)
		{
			case FactoryInfoData.InfoType.Leg:
				SetInfomationLeg(mIndex);
				break;
			case FactoryInfoData.InfoType.Body:
				SetInfomationBody(mIndex);
				break;
			case FactoryInfoData.InfoType.Weapon:
				SetInfomationWeapon(mIndex);
				break;
			case FactoryInfoData.InfoType.Name:
				SetInfomationName();
				break;
		}
	}

	/// <summary>
	/// Shows the text as given; it is not translated on a language change.
	/// </summary>
	public void SetInfomation(string text)
	{
		mInfoType = FactoryInfoData.InfoType.Num;
		mInfomation = text;
	}

	public void SetInfomationLeg(int index)
	{
		mIndex = index;
		mInfoType = FactoryInfoData.InfoType.Leg;
		mInfomation = mInfoData.GetInfomationLeg(index, (int)mLanguage) ?? string.Empty;
	}

	public void SetInfomationBody(int index)
	{
		mIndex = index;
		mInfoType = FactoryInfoData.InfoType.Body;
		mInfomation = mInfoData.GetInfomationBody(index, (int)mLanguage) ?? string.Empty;
	}

	/// <summary>
	/// index is the absolute weapon index (0 to 16).
	/// </summary>
	public void SetInfomationWeapon(int index)
	{
		mIndex = index;
		mInfoType = FactoryInfoData.InfoType.Weapon;
		mInfomation = mInfoData.GetInfomationWeapon(index, (int)mLanguage) ?? string.Empty;
	}

	public void SetInfomationName()
	{
		mInfoType = FactoryInfoData.InfoType.Name;
		mInfomation = mInfoData.GetInfomationName((int)mLanguage) ?? string.Empty;
	}
}
