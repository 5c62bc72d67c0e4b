/*
 * When clicked while a manager is present, hands a message and the path of the exported QR image
 * to SocialConnector for Twitter or Facebook, chosen by mType; None posts nothing.
 */
using UnityEngine;

public class FactoryButtonPost : FactoryBase
{
	public enum ButtonType
	{
		None = 0,
		Twitter,
        FaceBook,

		Num,
	};
	private delegate void Execute();
	
	void OnClick()
	{
		if (IsManager())
		{
            ButtonPushFlagSet();
		}
	}
	
	void OnMouseUpAsButton ()
	{
		OnClick ();
	}
	
	public virtual void ButtonPushFlagSet()
	{
        if(mType == ButtonType.Twitter)
        {
		    SocialConnector.PostMessage(SocialConnector.ServiceType.TWITTER, GetMessage(), GetPostUrl(), FactoryExportQRCode.GetQRimagePath());
        }
        if (mType == ButtonType.FaceBook)
        {
            SocialConnector.PostMessage(SocialConnector.ServiceType.FACEBOOK, GetMessage(), GetPostUrl(), FactoryExportQRCode.GetQRimagePath());
        }
	}

	string GetMessage()
	{
        // Language 0 selects the first text; every other value falls back to the English one.
        int language = SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
        switch (language)
        {
            case 0: return "ロボットを作って勝負しよう！ http://share.example/robot #robotconstruction";
        }
        return "Let's make your robot and fight! http://share.example/robot #robotconstruction";
	}

    string GetPostUrl()
    {
        // The URL argument is always empty, so the only link sent is the one inside the message.
        return string.Empty;
    }

    public ButtonType mType;
    public UITexture mTexture;
}
