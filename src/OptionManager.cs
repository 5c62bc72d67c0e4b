/*
 * Runs a slide-out options panel as a small state machine. Flags are raised through SetFlag and by
 * the tween-finish callbacks, and each Update runs the handler for the current sequence state and
 * then clears the flag module. The panel cycles PanelUp, TweenDown, PanelDown, TweenUp and back to
 * PanelUp. While the panel is out, a collider object is active, and other scene managers are told
 * when the option window starts and ends. Inside the open panel, the sound mute, Vp debug window
 * and language toggles are written through to SaveManager, and a language change is pushed to the
 * info objects in the scene. Start has to run before Update, because it builds the flag module and
 * the dispatch table.
 */
using UnityEngine;

public class OptionManager : SingletonMonoBehaviour<OptionManager> {

    //! フラグの種類.
    public enum FlagType {

        None,

        ButtonSndOff,       //!< ボタンSnd(スピーカ)off.
        ButtonSndOn,        //!< ボタンSnd(スピーカ)on.
        ButtonTween,        //!< ボタンTween(丸ボタン).
        FinishTweenDown,    //!< Tween Down完了.
        FinishTweenUp,      //!< Tween Up完了.

        ButtonVpOff,        //!< ボタンVp(数字)off
        ButtonVpOn,         //!< ボタンVp(数字)on

        ButtonLangJapanese, //!< 日本語選択
        ButtonLangEnglish,  //!< 英語選択

        ButtonHowto,      //!< チュートリアルへ

        /// <summary>
        /// Num sizes the FlagModule in Start, so a new flag has to be added before it.
        /// </summary>
        Num,                //!< 数.
        
    }

    //! tween の種類.
    public enum TweenType {
        Up,
        UpTween,
        Down,
        DownTween
    }

    //! 操作タイプの種類.
    public enum OptionSequence {
        /// <summary>
        /// None and Num have no entry in the dispatch table, so Update runs no handler in those
        /// states.
        /// </summary>
        None,
        PanelUp,
        TweenUp,
        PanelDown,
        TweenDown,
        Num,
    }

    // デリゲートの作成
    private delegate void Execute();

    // 構造体の作成
    private struct FuncData {
        public OptionManager.OptionSequence OptionSeq;
        /// <summary>
        /// Handler that Update runs while mOptionSeq equals OptionSeq.
        /// </summary>
        public OptionManager.Execute exe;

        public FuncData( OptionManager.OptionSequence s, OptionManager.Execute e ) {
            OptionSeq = s;
            exe = e;
        }
    }

    //! フラグモジュール取得.
    private FlagModule mFlagModule;


    //! 操作フェーズ.
    private OptionManager.OptionSequence mOptionSeq;

    /// <summary>
    /// Built in Start with one entry for each resting or moving state; Update scans it in order.
    /// </summary>
    private OptionManager.FuncData[] OptionSeqFuncTbl;


    //! ボタン: Snd(スピーカ)off.
    private GameObject mButtonSndOff;
    //! ボタン: Snd(スピーカ)on.
    private GameObject mButtonSndOn;
    //! ボタン: Vp(数字)off.
    private GameObject mButtonVpOff;
    //! ボタン: Vp(数字)on.
    private GameObject mButtonVpOn;
    //! ボタン: 日本語.
    private GameObject mButtonJapanese;
    //! ボタン: 英語.
    private GameObject mButtonEnglish;
    //! オプション.
    public GameObject mTweenWindow;
    //! TweenDown.
    private TweenPosition mTweenDown;
    //! TweenUp.
    private TweenPosition mTweenUp;

    public OptionManager.TweenType mTweenType;

    /// <summary>
    /// Start looks this up again by child name, which replaces any value assigned in the inspector.
    /// </summary>
    public GameObject mCollider;
    public GameObject mOptButtonDown;
    public GameObject mOptButtonUp;


    //! Awake.
    void Awake() {
        // Tween Upから始める。
        mTweenType = OptionManager.TweenType.Up;

        // 操作フェーズ初期化.
        mOptionSeq = OptionManager.OptionSequence.PanelUp;

        // オプション取得.
        mTweenDown = mTweenWindow.GetComponents<TweenPosition>()[0];
        // Relies on the window having two TweenPosition components in this order: the first slides
        // the panel down and the second slides it back up.
        mTweenUp = mTweenWindow.GetComponents<TweenPosition>()[1];

        // オプションオフ.
        mTweenDown.enabled = false;
        // Both tweens start disabled, so nothing moves until StartTweenDown or StartTweenUp
        // enables one.
        mTweenUp.enabled = false;
    }

	// Use this for initialization
	void Start () {

        // These button lookups have to succeed before UpdateVpChecker and the Set calls below,
        // which use them.
        Transform ButtonOptionMenu = transform.FindChild("Window/WindowMenu");

        // ボタンsnd取得.
        mButtonSndOff = ButtonOptionMenu.FindChild("ButtonSnd/ButtonSndOff").gameObject;
        mButtonSndOn = ButtonOptionMenu.FindChild("ButtonSnd/ButtonSndOn").gameObject;

        // Vp取得.
        mButtonVpOff = ButtonOptionMenu.FindChild("ButtonVp/ButtonVpOff").gameObject;
        mButtonVpOn = ButtonOptionMenu.FindChild("ButtonVp/ButtonVpOn").gameObject;

        // 言語取得.
        mButtonJapanese = ButtonOptionMenu.FindChild("ButtonLang/ButtonLangJapanese").gameObject;
        mButtonEnglish = ButtonOptionMenu.FindChild("ButtonLang/ButtonLangEnglish").gameObject;

        // 押下防止用Collider
        mCollider = transform.FindChild("Collider").gameObject;

        // Runs before the flag module exists; it only touches the colliders of the Vp buttons.
        UpdateVpChecker();

        // フラグ.
        mFlagModule = new FlagModule();
        // One slot for each FlagType value below Num.
        mFlagModule.Init( (int)FlagType.Num );

        // These defaults apply when there is no SaveManager: sound unmuted and the Vp window off.
        int soundMute = 0;
        int vpDebugWindow = 0;
        int language = 0;
        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            soundMute = SingletonMonoBehaviour<SaveManager>.Instance.GetSoundMute();
            vpDebugWindow = SingletonMonoBehaviour<SaveManager>.Instance.GetVpDebugWindow();
            language = SingletonMonoBehaviour<SaveManager>.Instance.GetLanguage();
        }

        // Each Set call also updates which toggle button is visible and writes the same value back
        // to SaveManager.
        if( soundMute == 0 ) {
            SetSoundMuteOff();
        }
        else {
            SetSoundMuteOn();
        }

        if( vpDebugWindow == 0 ) {
            SetVpWindowOff();
        }
        else {
            SetVpWindowOn();
        }

        // Any stored value other than Japanese selects English.
        if( language == (int)BaseInfoData.Language.Japanese ) {
            SetLanguageJapanese();
        }
        else {
            SetLanguageEnglish();
        }

        // デリゲートリストの作成
        OptionSeqFuncTbl = new FuncData[] {
                // OptionSeq, 関数
                new FuncData( OptionManager.OptionSequence.PanelUp, OptionSeqPanelUp),
                new FuncData( OptionManager.OptionSequence.TweenUp, OptionSeqTweenUp),
                new FuncData( OptionManager.OptionSequence.PanelDown, OptionSeqPanelDown),
                new FuncData( OptionManager.OptionSequence.TweenDown, OptionSeqTweenDown),
            };


    }

    // Update is called once per frame
    void Update()
    {

        // フラグチェック - 処理決定
        foreach (OptionManager.FuncData d in OptionSeqFuncTbl) {
            // Only the first matching entry runs, so at most one handler runs per frame.
            if (d.OptionSeq == mOptionSeq) {
                // The flags are cleared right after dispatch. A flag set before this Update is
                // seen once; a flag set after it waits for the next Update.
                d.exe();
                break;
            }
        }

        // フラグクリア.
        mFlagModule.Clear();
    }

    private void SetOptionSeq( OptionManager.OptionSequence seq ) {
        mOptionSeq = seq;
    }

    public OptionManager.OptionSequence GetOptionSeq() {
        return mOptionSeq;
    }

    /// <summary>
    /// Flags raised here are read by this object's next Update and then cleared.
    /// </summary>
    public void SetFlag( OptionManager.FlagType flagTypeIndex, bool value ) {
        mFlagModule.SetFlag( (int)flagTypeIndex, value );
    }

    public bool IsFlag( OptionManager.FlagType flagTypeIndex ) {
        return mFlagModule.IsFlag( (int)flagTypeIndex );
    }

    /// <summary>
    /// Only one button press is handled per frame, and the order of this chain gives ButtonTween
    /// priority.
    /// </summary>
    private void OptionSeqPanelDown() {

        // ボタンTween.
        if( IsFlag( OptionManager.FlagType.ButtonTween ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Option, false );
            }

            StartTweenUp();
        }
        // ボタンSndOff.
        else if( IsFlag( OptionManager.FlagType.ButtonSndOff ) ) {
            // The visible toggle button is the one for the current state, so pressing it switches
            // to the opposite state. ButtonSndOff is shown while muted, so its press unmutes, and
            // ButtonSndOn mutes.
            SetSoundMuteOff();
        }
        // ボタンSndOn.
        else if( IsFlag( OptionManager.FlagType.ButtonSndOn ) ) {
            SetSoundMuteOn();
        }
        // ボタンVpOff
        else if( IsFlag( OptionManager.FlagType.ButtonVpOff ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB, false );
            }
            // ButtonVpOff is shown while the window is off, so pressing it turns the window on;
            // ButtonVpOn does the reverse.
            SetVpWindowOn();
        }
        // ボタンVpOn
        else if( IsFlag( OptionManager.FlagType.ButtonVpOn ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB, false );
            }
            SetVpWindowOff();
        }

        // ボタン日本語.
        else if( IsFlag( OptionManager.FlagType.ButtonLangJapanese ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB, false );
            }
            // The Japanese button is shown while Japanese is active, so its press switches to
            // English, and the English button switches back to Japanese.
            SetLanguageEnglish();
        }
        // ボタン英語.
        else if( IsFlag( OptionManager.FlagType.ButtonLangEnglish ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonB, false );
            }
            SetLanguageJapanese();
        }

        // ボタンチュートリアル.
        else if( IsFlag( OptionManager.FlagType.ButtonHowto ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_CommonA, false );
            }
            // Swaps the menu page for the how-to page inside the open panel; TweenFinishUp
            // restores the menu page when the panel closes.
            transform.FindChild("Window/WindowMenu").gameObject.SetActive(false);
            transform.FindChild("Window/WindowHowto").gameObject.SetActive(true);            
        }
    }

    /// <summary>
    /// In the closed resting state only ButtonTween is handled, and every other flag is ignored.
    /// </summary>
    private void OptionSeqPanelUp() {
        // あたり判定チェック.
        if( IsFlag( OptionManager.FlagType.ButtonTween ) ) {
            if( SoundManager.Instance != null ) {
                SoundManager.Instance.PlaySE( SoundManager.SeIndex.Ui_Option, false );
            }

            // Moves the sequence to TweenDown, so the following frames wait in OptionSeqTweenDown.
            StartTweenDown();

            // 他Mgrの操作フラグを反転.
            SendManagerTweenStart();
        }
    }

    private void OptionSeqTweenDown() {
        // FinishTweenDown is raised by TweenFinishDown. Until then the state stays in TweenDown
        // and button flags are ignored.
        if( IsFlag( OptionManager.FlagType.FinishTweenDown ) ) {
            SetOptionSeq( OptionManager.OptionSequence.PanelDown );
        }
    }

    private void OptionSeqTweenUp() {
        // Waits for TweenFinishUp to raise FinishTweenUp before the panel returns to the closed
        // resting state.
        if( IsFlag( OptionManager.FlagType.FinishTweenUp ) ) {
            SetOptionSeq( OptionManager.OptionSequence.PanelUp );
        }
    }

    /// <summary>
    /// ResetToBeginning replays the tween from its start even after an earlier run. The collider
    /// turns on here and turns off only in TweenFinishUp, so it covers the whole time the panel is
    /// out.
    /// </summary>
    public void StartTweenDown() {
        mTweenDown.enabled = true;
        mTweenDown.ResetToBeginning();

        mCollider.SetActive( true );

        SetOptionSeq( OptionManager.OptionSequence.TweenDown );
    }

    /// <summary>
    /// Leaves the collider on; it stays active until TweenFinishUp.
    /// </summary>
    public void StartTweenUp() {
        mTweenUp.enabled = true;
        mTweenUp.ResetToBeginning();

        SetOptionSeq( OptionManager.OptionSequence.TweenUp );
    }

    /// <summary>
    /// Disables both tweens so that neither runs again, and shows the up button in place of the
    /// down button. It then raises FinishTweenDown, so the next Update moves the state to
    /// PanelDown.
    /// </summary>
    public void TweenFinishDown() {
        mTweenDown.enabled = false;
        mTweenUp.enabled = false;
        
        mOptButtonDown.SetActive( false );
        mOptButtonUp.SetActive( true );

        SetFlag( OptionManager.FlagType.FinishTweenDown, true );
    }

    /// <summary>
    /// Mirrors TweenFinishDown for closing. It also turns the collider off, tells the other
    /// managers the option window ended, and resets the pages so the next opening starts on the
    /// menu.
    /// </summary>
    public void TweenFinishUp() {
        mTweenDown.enabled = false;
        mTweenUp.enabled = false;

        mOptButtonDown.SetActive( true );
        mOptButtonUp.SetActive( false );

        SetFlag( OptionManager.FlagType.FinishTweenUp, true );

        mCollider.SetActive( false );

        // 他Mgrの操作フラグを反転.
        SendManagerTweenEnd();

        transform.FindChild("Window/WindowMenu").gameObject.SetActive(true);
        transform.FindChild("Window/WindowHowto").gameObject.SetActive(false); 
    }

    /// <summary>
    /// Each manager gets the flag only if its singleton exists in the scene; FactoryManager also
    /// receives this object's local position.
    /// </summary>
    private void SendManagerTweenStart() {
        if( SingletonMonoBehaviour<HangarManager>.Instance != null ) {
            SingletonMonoBehaviour<HangarManager>.Instance.SetFlag( HangarManager.FlagType.OptionStart, true );
        }

        if( SingletonMonoBehaviour<FactoryManager>.Instance != null ) {
            SingletonMonoBehaviour<FactoryManager>.Instance.SetFlag( FactoryManager.FlagType.OptionStart, transform.localPosition, true );
        }

        if( SingletonMonoBehaviour<VisualProgramManager>.Instance != null ) {
            SingletonMonoBehaviour<VisualProgramManager>.Instance.SetFlag( VisualProgramManager.FlagType.OptionStart, true );
        }

        if( SingletonMonoBehaviour<VsBattleManager>.Instance != null ) {
            SingletonMonoBehaviour<VsBattleManager>.Instance.SetFlag( VsBattleManager.FlagType.OptionStart, true );
        }
    }

    /// <summary>
    /// Mirrors SendManagerTweenStart but sends the OptionEnd flag.
    /// </summary>
    private void SendManagerTweenEnd() {
        if( SingletonMonoBehaviour<HangarManager>.Instance != null ) {
            SingletonMonoBehaviour<HangarManager>.Instance.SetFlag( HangarManager.FlagType.OptionEnd, true );
        }

        if( SingletonMonoBehaviour<FactoryManager>.Instance != null ) {
            SingletonMonoBehaviour<FactoryManager>.Instance.SetFlag( FactoryManager.FlagType.OptionEnd, transform.localPosition, true );
        }

        if( SingletonMonoBehaviour<VisualProgramManager>.Instance != null ) {
            SingletonMonoBehaviour<VisualProgramManager>.Instance.SetFlag( VisualProgramManager.FlagType.OptionEnd, true );
        }

        if( SingletonMonoBehaviour<VsBattleManager>.Instance != null ) {
            SingletonMonoBehaviour<VsBattleManager>.Instance.SetFlag( VsBattleManager.FlagType.OptionEnd, true );
        }
    }

    /// <summary>
    /// Shows the SndOff button while muted, mutes the SoundManager volume and saves the setting.
    /// Each step is skipped when its singleton is missing.
    /// </summary>
    private void SetSoundMuteOn() {
        mButtonSndOff.SetActive( true );
        mButtonSndOn.SetActive( false );

        if( SoundManager.Instance != null ) {
            SoundManager.Instance.volume.Mute = true;
        }

        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            SingletonMonoBehaviour<SaveManager>.Instance.SetSoundMuteOn();
        }
    }

    private void SetSoundMuteOff() {
        mButtonSndOff.SetActive( false );
        mButtonSndOn.SetActive( true );

        if( SoundManager.Instance != null ) {
            SoundManager.Instance.volume.Mute = false;
        }

        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            SingletonMonoBehaviour<SaveManager>.Instance.SetSoundMuteOff();
        }
    }

    /// <summary>
    /// Besides saving, this tells VsBattleManager to show its Vp debug window, but only if that
    /// manager is present.
    /// </summary>
    private void SetVpWindowOn() {
        mButtonVpOff.SetActive( false );
        mButtonVpOn.SetActive( true );

        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            SingletonMonoBehaviour<SaveManager>.Instance.SetVpDebugWindowOn();
        }

        if( SingletonMonoBehaviour<VsBattleManager>.Instance != null ) {
            SingletonMonoBehaviour<VsBattleManager>.Instance.SetVpDebugWindowOn();
        }
    }

    private void SetVpWindowOff() {
        mButtonVpOn.SetActive( false );
        mButtonVpOff.SetActive( true );

        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            SingletonMonoBehaviour<SaveManager>.Instance.SetVpDebugWindowOff();
        }

        if( SingletonMonoBehaviour<VsBattleManager>.Instance != null ) {
            SingletonMonoBehaviour<VsBattleManager>.Instance.SetVpDebugWindowOff();
        }
    }

    private void SetLanguageJapanese() {
        SetLanguage( BaseInfoData.Language.Japanese );
    }

    private void SetLanguageEnglish() {
        SetLanguage( BaseInfoData.Language.English );
    }

    /// <summary>
    /// Button visibility changes even without a SaveManager. Saving and pushing the language to the
    /// scene happen only when a SaveManager exists.
    /// </summary>
    private void SetLanguage( BaseInfoData.Language language ) {
        mButtonJapanese.SetActive( language == BaseInfoData.Language.Japanese ? true : false );
        mButtonEnglish.SetActive( language == BaseInfoData.Language.English ? true : false );

        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            if( language == BaseInfoData.Language.Japanese ) {
                SingletonMonoBehaviour<SaveManager>.Instance.SetLanguageJapanese();
            }

            if( language == BaseInfoData.Language.English ) {
                SingletonMonoBehaviour<SaveManager>.Instance.SetLanguageEnglish();
            }

            // Every object tagged InfomationTag gets the language for each info or shop component
            // it carries, and one object can carry several.
            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag( "InfomationTag" );
            foreach( GameObject go in taggedObjects ) {
                HangarInfomation hInfomation = go.GetComponent<HangarInfomation>();
                if( hInfomation != null ) {
                    hInfomation.SetLanguage( language );
                }
                FactoryInfomation fInfomation = go.GetComponent<FactoryInfomation>();
                if( fInfomation != null ) {
                    fInfomation.SetLanguage( language );
                }
                VpInfomation vpInfomation = go.GetComponent<VpInfomation>();
                if( vpInfomation != null ) {
                    vpInfomation.SetLanguage( language );
                }
                VsBattleInfomation vsInfomation = go.GetComponent<VsBattleInfomation>();
                if( vsInfomation != null ) {
                    vsInfomation.SetLanguage( language );
                }
                ShopManager shopManager = go.GetComponent<ShopManager>();
                if( shopManager != null ) {
                    shopManager.SetLanguage( language );
                }
            }

            // These singletons are tested through UnityEngine.Object's implicit bool conversion
            // instead of a != null comparison.
            if( SingletonMonoBehaviour<TutorialManager>.Instance ) {
                SingletonMonoBehaviour<TutorialManager>.Instance.SetLanguage( language );
            }

            if( SingletonMonoBehaviour<VpTraceManager>.Instance ) {
                SingletonMonoBehaviour<VpTraceManager>.Instance.SetLanguage( language );
            }
        }
    }

    /// <summary>
    /// Both Vp toggle colliders are enabled only when a SaveManager exists and IsNoconVpChecker
    /// returns true; otherwise the Vp button cannot be pressed. Start calls this, and it is public
    /// so it can be refreshed later.
    /// </summary>
    public void UpdateVpChecker() {
        bool result = false;
        if( SingletonMonoBehaviour<SaveManager>.Instance != null ) {
            if( SingletonMonoBehaviour<SaveManager>.Instance.IsNoconVpChecker() ) {
                result = true;
            }
        }

        mButtonVpOn.GetComponent<Collider>().enabled = result;
        mButtonVpOff.GetComponent<Collider>().enabled = result;
    }
}
