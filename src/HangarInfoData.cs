/*
 * Loads localised information messages for the hangar screens from a CSV text asset and serves
 * them by screen section and language. Init creates one table per section, sized by that section's
 * enum Num and Language.Num, and then fills the tables once from fixed CSV rows. Later calls to
 * Init do nothing. Each section has a pair of getters: the enum overload casts its arguments and
 * hands off to the int overload, which checks the upper bounds of the table before reading it.
 * Init must run before any getter, because the tables are only created there.
 */
using System;
using UnityEngine;

public class HangarInfoData : BaseInfoData
{
    //================================================================
    //	public
    //================================================================
    public enum InfoType
    {
        None	,						//なし
        Factory	,						//ファクトリー
        Battle	,						//バトル
        VisualProgram,					//ビジュアルプログラム
        BattleInfo,						//バトルスタートメニュー
        Top	,							//トップ画面
        Num
    }

    public enum Factory
    {
        Robot1,							//Robot1インフォメーション
        Check,							//チェックインフォメーション
        /// <summary>
        /// Num is not a message: it sets the row count of mInfomationFactory in Init. A new entry
        /// must go above Num and needs a matching CSV row mapped in LoadRcHangarInfomationFile, or
        /// its slot stays null.
        /// </summary>
        Num
    }

    public enum Battle
    {
        Type,							//対戦タイプ
        Robot1,							//Robot1
        Robot2,							//Robot2
        Stage,							//ステージ
        Check,							//OKかキャンセルか
        /// <summary>
        /// These five entries map to CSV rows 7 to 11 in this order, so reordering the enum changes
        /// which message each value returns.
        /// </summary>
        Num
    }

    public enum VisualProgram
    {
        Robot1,							//ロボット1
        Check,							//OKかキャンセルか
        Num
    }

    public enum BattleInfo
    {
        Hangar,							//ハンガー画面
        Friend,							//フレンド画面
        Global,							//世界戦画面
        Num
    }

    public enum TopInfo
    {
        Top,							//トップ画面
        Num
    }

    //================================================================
    //	memeber
    //================================================================
    private string[,] mInfomationFactory;
    /// <summary>
    /// Each table is indexed as [entry, language]. The loader only writes the Japanese and English
    /// columns, so a column for any other Language value stays null.
    /// </summary>
    private string[,] mInfomationBattle;
    private string[,] mInfomationVisualProgram;
    private string[,] mInfomationBattleInfo;
    private string[,] mInfomationTop;
    /// <summary>
    /// Set only after the CSV load returns. A load that throws leaves this false, so the next Init
    /// call allocates the tables and loads again.
    /// </summary>
    private bool mInit;

    //================================================================
    //	method
    //================================================================
    /// <summary>
    /// ハンガー用インフォメーションを初期化
    /// </summary>
	public void Init()
	{
        // 読み込み済みならリターン
        if (mInit)
        {
            // Later calls stop here, so after one successful Init the CSV is never read again and
            // the tables are never reallocated.
            return;
        }
        // インフォメーションデータの確保
        mInfomationFactory = new string[(int)Factory.Num,(int)Language.Num];
        mInfomationBattle = new string[(int)Battle.Num,(int)Language.Num];
        mInfomationVisualProgram = new string[(int)VisualProgram.Num, (int)Language.Num];
        mInfomationBattleInfo = new string[(int)BattleInfo.Num, (int)Language.Num];
        mInfomationTop = new string[(int)TopInfo.Num, (int)Language.Num];
        // インフォメーションデータファイルの読み込み
		LoadRcHangarInfomationFile();
        // 初期化フラグを立てる
        mInit = true;
	}

    /// <summary>
    /// ファクトリー用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">ファクトリーのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>ファクトリー用インフォメーションのメッセージ</returns>
    public string GetInfomationFactory(Factory index, Language language)
    {
        // The enum overloads only cast to int, so they share the bounds handling of the int
        // overload below.
        return GetInfomationFactory((int)index, (int)language);
    }
    /// <summary>
    /// ファクトリー用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">ファクトリーのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>ファクトリー用インフォメーションのメッセージ</returns>
    public string GetInfomationFactory(int index, int language)
    {
        // Only upper bounds are compared, so an index or language at or past the table size
        // returns string.Empty instead of throwing. An entry whose CSV row was never reached
        // returns null, not an empty string.
        if (index < mInfomationFactory.GetLength(0) && language < mInfomationFactory.GetLength(1))
        {
            return mInfomationFactory[index, language];
        }
        return string.Empty;
    }

    /// <summary>
    /// バトル用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">バトルのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>バトル用インフォメーションのメッセージ</returns>
    public string GetInfomationBattle(Battle index, Language language)
    {
        return GetInfomationBattle((int)index, (int)language);
    }
    /// <summary>
    /// バトル用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">バトルのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>バトル用インフォメーションのメッセージ</returns>
    public string GetInfomationBattle(int index, int language)
    {
        // Same bounds rule as the factory getter, against the five-row battle table.
        if (index < mInfomationBattle.GetLength(0) && language < mInfomationBattle.GetLength(1))
        {
            return mInfomationBattle[index, language];
        }
        return string.Empty;
    }

    /// <summary>
    /// ビジュアルプログラム用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">ビジュアルプログラムのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>ビジュアルプログラム用インフォメーションのメッセージ</returns>
    public string GetInfomationVisualProgram(VisualProgram index, Language language)
    {
        return GetInfomationVisualProgram((int)index, (int)language);
    }
    /// <summary>
    /// ビジュアルプログラム用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">ビジュアルプログラムのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>ビジュアルプログラム用インフォメーションのメッセージ</returns>
    public string GetInfomationVisualProgram(int index, int language)
    {
        // Same bounds rule, against the two-row visual program table.
        if (index < mInfomationVisualProgram.GetLength(0) && language < mInfomationVisualProgram.GetLength(1))
        {
            return mInfomationVisualProgram[index, language];
        }
        return string.Empty;
    }

    /// <summary>
    /// バトルスタートメニュー用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">バトルスタートメニューのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>バトルスタートメニュー用インフォメーションのメッセージ</returns>
    public string GetInfomationBattleInfo(BattleInfo index, Language language)
    {
        return GetInfomationBattleInfo((int)index, (int)language);
    }
    /// <summary>
    /// バトルスタートメニュー用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">バトルスタートメニューのインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>バトルスタートメニュー用インフォメーションのメッセージ</returns>
    public string GetInfomationBattleInfo(int index, int language)
    {
        // Same bounds rule, against the three-row battle start menu table.
        if (index < mInfomationBattleInfo.GetLength(0) && language < mInfomationBattleInfo.GetLength(1))
        {
            return mInfomationBattleInfo[index, language];
        }
        return string.Empty;
    }

    /// <summary>
    /// トップ画面用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">トップ画面のインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>トップ画面用のインフォメーションのメッセージ</returns>
    public string GetInfomationTop(TopInfo index, Language language)
    {
        return GetInfomationTop((int)index, (int)language);
    }
    /// <summary>
    /// トップ画面用インフォメーションのメッセージを取得
    /// </summary>
    /// <param name="index">トップ画面のインフォメーションインデックス</param>
    /// <param name="language">言語</param>
    /// <returns>トップ画面用のインフォメーションのメッセージ</returns>
    public string GetInfomationTop(int index, int language)
    {
        // The top table has one row, so only index 0 can return a message.
        if (index < mInfomationTop.GetLength(0) && language < mInfomationTop.GetLength(1))
        {
            return mInfomationTop[index, language];
        }
        return string.Empty;
    }

    /// <summary>
    /// インフォメーションデータを読み込み
    /// </summary>
    private void LoadRcHangarInfomationFile()
    {
        TextAsset csvFile;		//csvファイル

        // Requires a TextAsset named RcHangarInfomation in a Resources folder. The whole text is
        // read at once and split into lines on '\n'.
        csvFile = Resources.Load("RcHangarInfomation", typeof(TextAsset)) as TextAsset;

        string[] line = csvFile.text.Split('\n');		//行ごとに代入
        string[] pram;							//カンマごとに代入


        int fileLine = line.Length;
        // A file ending in a newline splits into one extra empty element, and dropping it from the
        // count keeps the loop off that blank line. Example: "a\nb\n" gives three elements and
        // fileLine 2.
        if (line[line.Length - 1].Trim() == string.Empty)
        {
            fileLine--;
        }
        pram = line[0].Split(',');
        int fileRow = pram.Length;
        if (pram[pram.Length - 1].Trim() == string.Empty)
        {
            fileRow--;
        }


        Debug.Log("Hangarインフォメーション(CSV)の読み込み開始");
        int index;
        // Only rows below fileLine are visited, so a file that ends before row 22 leaves the later
        // tables partly null.
        for (int y = 0; y < fileLine; y++)
        {
            pram = line[y].Split(',');

            // y is the zero-based row number, and each case picks its section by fixed position.
            // The CSV layout, including its header and blank rows, must not shift.
            switch (y)
            {
            //=================================================ファクトリー=================================================
            case 3:
            case 4:
                // Row 3 becomes Factory.Robot1 and row 4 becomes Factory.Check.
                index = y - 3;
                // Column 0 is skipped, column 1 holds the Japanese text and column 2 the English
                // text. A literal backslash-n in the file becomes a real line break. Because every
                // comma splits the row, message text cannot contain a comma; anything after one
                // would land in a later column.
                mInfomationFactory[index, (int)Language.Japanese] = pram[1].Replace("\\n", "\n");
                mInfomationFactory[index, (int)Language.English] = pram[2].Replace("\\n", "\n");
                break;

            //=================================================バトル=================================================
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
                // Rows 7 to 11 give indices 0 to 4, from Type through Check.
                index = y - 7;
                mInfomationBattle[index, (int)Language.Japanese] = pram[1].Replace("\\n", "\n");
                mInfomationBattle[index, (int)Language.English] = pram[2].Replace("\\n", "\n");
                break;

            //=================================================ビジュアルプログラム=================================================
            case 14:
            case 15:
                // Rows 14 and 15 give VisualProgram.Robot1 and VisualProgram.Check.
                index = y - 14;
                mInfomationVisualProgram[index, (int)Language.Japanese] = pram[1].Replace("\\n", "\n");
                mInfomationVisualProgram[index, (int)Language.English] = pram[2].Replace("\\n", "\n");
                break;

            //=================================================バトルスタートメニュー=================================================
            case 18:
            case 19:
            case 20:
                // Rows 18 to 20 give Hangar, Friend and Global.
                index = y - 18;
                mInfomationBattleInfo[index, (int)Language.Japanese] = pram[1].Replace("\\n", "\n");
                mInfomationBattleInfo[index, (int)Language.English] = pram[2].Replace("\\n", "\n");
                break;

            //=================================================トップ画面=================================================
            case 22:
                // Only row 22 reaches this case, so index is always 0, which is TopInfo.Top.
                index = y - 22;
                mInfomationTop[index, (int)Language.Japanese] = pram[1].Replace("\\n", "\n");
                mInfomationTop[index, (int)Language.English] = pram[2].Replace("\\n", "\n");
                break;

            // Header rows, separator rows and any rows past 22 fall through here and change
            // nothing.
            default:
                break;
            }
        }
        Debug.Log("Hangarインフォメーション(CSV)の読み込み終了");
    }
}
