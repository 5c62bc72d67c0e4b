/*
 * Builds a scrolling how-to list filtered by the selected tab (Tutorial, Command or Parts), and
 * adds a text panel for an entry passed to CrateHowtoText. OnEnable loads the tutorial table once,
 * reads the saved language and rebuilds the list. Tab buttons routed to OnClick change the filter
 * and rebuild the list.
 */
using UnityEngine;

public class HowtoManager : SingletonMonoBehaviour<HowtoManager> {

    public enum HowtoType
    {
        Tutorial,
        Command,
        Parts,
        /// <summary>
        /// Num counts the tab values; no filter branch compares against it.
        /// </summary>
        Num
    }

    public HowtoItem mHowtoItemPrefab;
    public HowtoText mHowtoTextPrefab;

    /// <summary>
    /// Defaults to Tutorial, the enum's first value, so the first list built after enabling is the
    /// tutorial tab.
    /// </summary>
    private HowtoManager.HowtoType mHowtoType;
    private TutorialData mTutorialData;
    private bool mInit;

    /// <summary>
    /// Read only in OnEnable, so items and text panels built later use the language that was saved
    /// at that moment.
    /// </summary>
    private BaseInfoData.Language mLanguage;

    // Use this for initialization
    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so OnEnable is the first caller; the mInit guard stops
    /// Start and later re-enables from rebuilding the table.
    /// </summary>
    void Init() {
        if (!mInit) {
            mTutorialData = new TutorialData();
            mTutorialData.Init();
            mInit = true;
        }
    }

    void OnEnable() {
        Init();
        mLanguage = (BaseInfoData.Language)SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
        ResetList();
    }

    void ResetList() {

        UIScrollView sv = transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        UIGrid grid = sv.transform.FindChild("UIGrid").GetComponent<UIGrid>();

        // リスト内の要素を削除
        for(int i=0; i<grid.transform.childCount; ++i ) {
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and every old item is removed.
            GameObject.Destroy(grid.transform.GetChild(i).gameObject);
        }
        // The old items leave the grid now, so Reposition below lays out the new ones alone.
        grid.transform.DetachChildren();

        // リストを順次生成
        for(int i=0; i<mTutorialData.GetTutorialNum(); ++i) {
            TutorialData.Tutorial tutorial = mTutorialData.GetTutorial(i);
            // Each entry that passes the filter adds one HowtoItem child, in table order.
            if(EnableTutorial(tutorial, mHowtoType)) {

                GameObject item = NGUITools.AddChild(grid.gameObject, mHowtoItemPrefab.gameObject);
                HowtoItem howtoItem = item.GetComponent<HowtoItem>();
                howtoItem.Init(tutorial, mLanguage);
            }
        }

        // Reposition lays out the new children, and ResetPosition moves the scroll view back to
        // its starting position.
        grid.Reposition();
        sv.ResetPosition();
    }

    /// <summary>
    /// An entry is shown only if its mType is one of the listed types and its scene matches the
    /// tab. A Command scene goes to the Command tab, a Parts scene to the Parts tab, and any other
    /// scene to the Tutorial tab. For example, a Vp3 entry in the Parts scene appears only when
    /// howtoType is Parts.
    /// </summary>
    bool EnableTutorial(TutorialData.Tutorial tutorial, HowtoManager.HowtoType howtoType) {

        // 表示条件を満たしているか判定して
        switch(tutorial.mType) {
        case TutorialData.Type.Tex_tap:
        case TutorialData.Type.Vp1:
        case TutorialData.Type.Vp2:
        case TutorialData.Type.Vp3:
        case TutorialData.Type.Vp4:
        case TutorialData.Type.Vp5:
        case TutorialData.Type.Vp6:
        case TutorialData.Type.Vp7:
        case TutorialData.Type.Vp8:
        case TutorialData.Type.Vp9:
        case TutorialData.Type.Vp10:
        case TutorialData.Type.Vp11:
                break;
        default:
                return false;
        }

        bool rtv = false;
        switch(tutorial.mScene) {
        case TutorialData.Scene.Command:
            if(howtoType==HowtoManager.HowtoType.Command) rtv = true;
            break;
        case TutorialData.Scene.Parts:
            if(howtoType==HowtoManager.HowtoType.Parts) rtv = true;
            break;
        default:
            if(howtoType==HowtoManager.HowtoType.Tutorial) rtv = true;
            break;
        }
        return rtv;
    }

    public void OnClick() {

        UIButton button = UIButton.current;

        // Dispatch uses the pressed button's GameObject name. Pressing the tab that is already
        // selected plays the sound but skips the rebuild.
        switch(button.name) {
        case "SubTutorial":
            SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA, false );
            if(mHowtoType!=HowtoManager.HowtoType.Tutorial) {
                mHowtoType = HowtoManager.HowtoType.Tutorial;
                ResetList();
            }
            break;
        case "SubCommand":
            SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA, false );
            if(mHowtoType!=HowtoManager.HowtoType.Command) {
                mHowtoType = HowtoManager.HowtoType.Command;
                ResetList();
            }
            break;
        case "SubParts":
            SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA, false );
            if(mHowtoType!=HowtoManager.HowtoType.Parts) {
                mHowtoType = HowtoManager.HowtoType.Parts;
                ResetList();
            }
            break;
        default:
            break;
        }

    }


    /// <summary>
    /// Logs a screen view named after the current tab. It then adds a HowtoText under the TextArea
    /// child and initialises it with the entry and the stored language.
    /// </summary>
    public void CrateHowtoText(TutorialData.Tutorial tutorial) {
        
        GameObject parent = transform.FindChild("TextArea").gameObject;

        switch(mHowtoType) {
        case HowtoManager.HowtoType.Tutorial:    
            GoogleAnalytics.instance.LogScreen("HowtoTutorial");
            break;
        case HowtoManager.HowtoType.Command:    
            GoogleAnalytics.instance.LogScreen("HowtoCommand");
            break;
        case HowtoManager.HowtoType.Parts:    
            GoogleAnalytics.instance.LogScreen("HowtoParts");
            break;
        }

        GameObject childObj = NGUITools.AddChild(parent, mHowtoTextPrefab.gameObject);
        HowtoText howtoText = childObj.GetComponent<HowtoText>();
        howtoText.Init(tutorial, mLanguage);
    }
}
