using UnityEngine;

public class RobotEff : VsBase
{
    private AnimatorStateInfo mCurrentBaseState;
    public int mDir = 0;
    public bool mDefKill = false;
    //元の画像の読み込みのために必要なデータ
    private static string ERROR_DATA = "ERROR_DATA";

    //Default状態のハッシュ
    private static int DefState = Animator.StringToHash("Base Layer.Def");

    private SpriteRenderer mSpriteRenderer = null;

    //アニメーター
    private Animator mAnim;

    private int mDefCount = 0;

    public override void Awake()
    {
        base.Awake();
        //アニメーターセット
        mAnim = GetComponent<Animator>();
        mSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateDefDell();
        UpdateChangeSprite();
    }

    /// <summary>
    /// DefのKill後のDestroy処理
    /// </summary>
    private void UpdateDefDell()
    {
        // The kill animation is over once the animator is back in the Def (default) state of
        // layer 0 while mDefKill is set.
        mCurrentBaseState = mAnim.GetCurrentAnimatorStateInfo(0);
        //KillフラグがたってDefstateになったら破棄
        if ((mCurrentBaseState.nameHash == DefState) && (mDefKill) && (mDefCount != 0))
        {
            // mDefCount != 0 stops the first Update after a kill request from destroying the
            // object, when the animator may still report Def before the kill animation takes over.
            Destroy(gameObject);
        }
        mDefCount++;
    }

    /// <summary>
    /// 画像の方向の変更
    /// </summary>
    private void UpdateChangeSprite()
    {
        // Runs every frame after the animator has set a sprite, replacing it with the one for
        // mDir.
        if (mSpriteRenderer.sprite != null)
        {
            // The sprite name must hold a type code at index 5 (length 3) and a two-digit
            // animation number at index 9, or Substring or int.Parse throws.
            var name = mSpriteRenderer.sprite.name;

            //キャラのタイプ情報
            var typeStr = name.Substring(5, 3);

            //取り出した情報から変更対象の画像の読み込み情報を変更
            var fileSearchStr = GetSpriteChangeData(typeStr);

            //エラーチェック
            if (fileSearchStr != ERROR_DATA)
            {
                //アニメーション番号を取り出す
                var frame = int.Parse(name.Substring(9, 2));

                //グラフ参照データを取り出し
                var meshStr = fileSearchStr.Substring(5, 3);

                //画像の読み込み情報を変更
                if (fileSearchStr != ERROR_DATA)
                {
                    // Example: fileSearchStr "AL06_E12_", frame 3 and mDir 2 load
                    // "COMMON/E12/AL06_E12_03_D02_C01"; meshStr is the three characters at index 5
                    // of the prefix.
                    var path = "COMMON/" + meshStr + "/" + fileSearchStr + frame.ToString("D2") + "_D" + mDir.ToString("D2") + "_C01";

                    // Resources.Load returns null when no sprite exists at the path, which leaves
                    // the renderer blank and skips the swap on later frames until the animator
                    // assigns a sprite again.
                    mSpriteRenderer.sprite = Resources.Load<Sprite>(path);
                }

            }
        }
    }
    /// <summary>
    /// 変更するキャラのタイプからグラフィックを変更
    /// </summary>
    /// <param name="typeStr"></param>
    /// <returns></returns>
    private string GetSpriteChangeData(string typeStr)
    {
        //返す値
        string retStr = ERROR_DATA;
        //返す値を変更する
        switch (typeStr)
        {
            // Each result is 9 characters, with the type code at index 5, which the caller reads
            // back as the folder name.
            case "E12":
                retStr = "AL06_E12_";
                break;
            case "E14":
                retStr = "AL07_E14_";
                break;
            case "E16":
                retStr = "AL08_E16_";
                break;
            case "E21":
                retStr = "OR03_E21_";
                break;
            case "E22":
                retStr = "OR03_E22_";
                break;
            case "E25":
                retStr = "OL07_E25_";
                break;
            case "E27":
                retStr = "OL08_E27_";
                break;
            case "E29":
                retStr = "OL09_E29_";
                break;
            //オリジナル
            case "E23":
                retStr = "OL06_E23_";
                break;
            case "E33":
                retStr = "OL06_E33_";
                break;
        }
        // Types not listed return ERROR_DATA, and the sprite is left unchanged.
        return retStr;
    }

    /// <summary>
    /// 方向設定
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="animName"></param>
    public void SetKillAnimation(int dir, string animName)
    {
        //アニメーターの状態を変更
        mAnim.Play(animName);

        // dir indexes RobotParam.DirsChangeAnim, so it must be within that array's bounds or this
        // throws.
        mDir = RobotParam.DirsChangeAnim[dir];
        // Setting mDefKill makes the object destroy itself the next time the animator reaches Def.
        mDefKill = true;
        mDefCount = 0;
    }

    /// <summary>
    /// アニメーションの種類を変更
    /// </summary>
    /// <param name="animName"></param>
    public void SetNormalAnimation(string animName)
    {
        //アニメーターの状態を変更
        mAnim.Play(animName);
        // Normal animations use direction 0 and clear the kill flag, so the object is kept when it
        // returns to Def.
        mDir = 0;
        mDefKill = false;
    }

    public void SetNormalAnimation(string animName, int dir)
    {
        //アニメーターの状態を変更
        mAnim.Play(animName);

        mDir = RobotParam.DirsChangeAnim[dir];

        mDefKill = false;
    }

    /// <summary>
    /// 最初に指定するアニメーション
    /// </summary>
    public void Init()
    {
        // Def is the state that UpdateDefDell checks against DefState.
        SetNormalAnimation("Def");
    }

    public void SetAnimationHit()
    {
        SetKillAnimation(0, "EHIT");
    }

    public void SetAnimationShotHit()
    {
        SetKillAnimation(0, "SHIT");
    }

    public void SetAnimationE20()
    {
        SetKillAnimation(0, "E20");
    }

    public void SetAnimationE02()
    {
        SetNormalAnimation("E02");
    }

    public void SetAnimationE02Arrange()
    {
        SetKillAnimation(0, "E02_Arrange");
    }

    public void SetAnimationE03()
    {
        SetNormalAnimation("E03");
    }

    public void SetAnimationE12(int dir)
    {
        SetKillAnimation(dir, "E12");
    }

    public void SetAnimationE14(int dir)
    {
        SetKillAnimation(dir, "E14");
    }

    public void SetAnimationE16(int dir)
    {
        SetKillAnimation(dir, "E16");
    }

    public void SetAnimationE25(int dir)
    {
        SetKillAnimation(dir, "E25");
    }

    public void SetAnimationE21(int dir)
    {
        SetKillAnimation(dir, "E21");
    }

    public void SetAnimationE22(int dir)
    {
        SetKillAnimation(dir, "E22");
    }

    public void SetAnimationE22Hit(int dir)
    {
        SetKillAnimation(dir, "E22_Hit");
    }

    public void SetAnimationE23(int dir)
    {
        SetKillAnimation(dir, "E23");
    }

    public void SetAnimationE33(int dir)
    {
        SetNormalAnimation("E33", dir);
    }

    /// <summary>
    /// OL08
    /// </summary>
    /// <param name="dir"></param>
    public void SetAnimationE27(int dir)
    {
        SetKillAnimation(dir, "E27");
    }

    public void SetAnimationE29(int dir)
    {
        SetKillAnimation(dir, "E29");
    }

}
