/*
 * Sets a tutorial list entry's Title label from a tutorial record in the chosen language and, when
 * clicked, asks the HowtoManager singleton to build the text window for that stored record.
 */
using UnityEngine;

public class HowtoItem : MonoBehaviour {
	private TutorialData.Tutorial mTutorial = null;

	public HowtoItem()
	{

	}
	
	public void Init(TutorialData.Tutorial tutorial, BaseInfoData.Language language)
	{
		mTutorial = tutorial;
		
		// Any language other than Japanese or English leaves the Title label unchanged.
		switch(language)
		{
		case BaseInfoData.Language.Japanese:
			transform.FindChild("Title").GetComponent<UILabel>().text = mTutorial.mTitleJp;
			break;
		case BaseInfoData.Language.English:
			transform.FindChild("Title").GetComponent<UILabel>().text = mTutorial.mTitleEn;
			break;
		}
	}
	
	/// <summary>
	/// マウスのクリックを受け取りたいボタンアイテムに設定して置く
	/// </summary>
	public void ClickCreateHowtoText()
	{
		SingletonMonoBehaviour<HowtoManager>.Instance.CrateHowtoText(mTutorial);
	}
}
