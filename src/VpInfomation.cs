/*
 * Shows a localized message in a label. Each SetInfomation method stores the message kind and its
 * index, then fetches the text for the current language from VisualProgramInfoData. Update copies
 * the text to the label every frame, and SetInitInfo rebuilds the text from the stored kind and
 * index after a language change.
 */
using UnityEngine;

public class VpInfomation : FactoryBase
{
	private const string InfoNone = "";

	public UILabel mLabel;
	private VisualProgramInfoData.InfoType mInfoType;
	private VisualProgramInfoData.Save mSaveType;
	private VisualProgramInfoData.Delete mDeleteType;
	private VisualProgramInfoData.Trace mTraceType;
	private BaseInfoData.Language mLanguage;
	private VisualProgramInfoData mInfoData = new VisualProgramInfoData();

	public string mInfomation = string.Empty;

	void Awake()
	{
		if(SingletonMonoBehaviour<SaveManager>.Instance != null)
		{
			// The language keeps its default when no SaveManager instance exists.
			mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
		}

		mInfoData.Init();

		SetInitInfo();
	}

	public void SetLanguage(BaseInfoData.Language language)
	{
		mLanguage = language;

		// Only a message that is currently shown is rebuilt; after ResetInfomation the label stays
		// blank.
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

	public void SetInitInfo()
	{
		// Kinds other than Save, Delete and Trace leave the text as it is.
		switch (mInfoType)
		{
			case VisualProgramInfoData.InfoType.Save:
				SetInfomationSave(mSaveType);
				break;
			case VisualProgramInfoData.InfoType.Delete:
				SetInfomationDelete(mDeleteType);
				break;
			case VisualProgramInfoData.InfoType.Trace:
				SetInfomationTrace(mTraceType);
				break;
		}
	}

	/// <summary>
	/// The int overloads cast straight to the enum, so a number outside it is passed on unchanged.
	/// </summary>
	public void SetInfomationSave(int index)
	{
		SetInfomationSave((VisualProgramInfoData.Save)index);
	}

	public void SetInfomationSave(VisualProgramInfoData.Save index)
	{
		mSaveType = index;
		mInfoType = VisualProgramInfoData.InfoType.Save;
		mInfomation = mInfoData.GetInfomationSave(index, mLanguage);
	}

	public void SetInfomationDelete(int index)
	{
		SetInfomationDelete((VisualProgramInfoData.Delete)index);
	}

	public void SetInfomationDelete(VisualProgramInfoData.Delete index)
	{
		mDeleteType = index;
		mInfoType = VisualProgramInfoData.InfoType.Delete;
		mInfomation = mInfoData.GetInfomationDelete(index, mLanguage);
	}

	public void SetInfomationTrace(int index)
	{
		SetInfomationTrace((VisualProgramInfoData.Trace)index);
	}

	public void SetInfomationTrace(VisualProgramInfoData.Trace index)
	{
		mTraceType = index;
		mInfoType = VisualProgramInfoData.InfoType.Trace;
		mInfomation = mInfoData.GetInfomationTrace(index, mLanguage);
	}
}
