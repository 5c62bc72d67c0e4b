/*
 * Loads the end-of-battle message text from the RcBattleInfomation CSV resource into a table
 * indexed by message and language, and returns entries by index. Init must run before any lookup,
 * because it both allocates the table and fills it.
 */
using UnityEngine;

public class BattleInfoData : BaseInfoData
{
	/// <summary>
	/// 終了時に表示するデータ
	/// </summary>
	public enum End
	{
		Battle,		//!< 終了
		Num,		//!< 最大数
	}

	/// <summary>
	/// インフォメーションの種類
	/// </summary>
	public enum InfoType
	{
		End,		//!< MENT_END
		Num,		//!< MENT_NUM
	}

	// 表示テキスト
	private string[,] mInfomationEnd;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// The table is End.Num rows by Language.Num columns, which is 1 by 2 with the current
		// enums.
		mInfomationEnd = new string[(int)End.Num, (int)Language.Num];

		LoadRcBattleInfomationFile();
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	public string GetInfomationEnd(End index, Language language)
	{
		return GetInfomationEnd((int)index, (int)language);
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	public string GetInfomationEnd(int index, int language)
	{
		// An index at or past the table size returns an empty string instead of throwing.
		if (index < mInfomationEnd.GetLength(0) && language < mInfomationEnd.GetLength(1))
		{
			return mInfomationEnd[index, language];
		}

		// 範囲外
		return string.Empty;
	}

	/// <summary>
	/// Battleインフォメーション情報の取得
	/// </summary>
	private void LoadRcBattleInfomationFile()
	{
		// CSVファイルから、インフォメーションのテキストを取得
		TextAsset csvFile = Resources.Load("RcBattleInfomation") as TextAsset;
		string[] textLines = csvFile.text.Split("\n"[0]);

		int lines = textLines.Length;
		// A file that ends in a newline leaves an empty last element after Split, so that element
		// is dropped from the line count.
		if (textLines[textLines.Length - 1].Trim() == string.Empty)
		{
			lines -= 1;
		}

		string[] textItem = textLines[0].Split(","[0]);

		int itemLength = textItem.Length;
		if (textItem[textItem.Length - 1].Trim() == string.Empty)
		{
			itemLength -= 1;
		}

		int textIndex;		// テキストを登録する位置

		Debug.Log("Battleインフォメーション(CSV)の読み込み開始");
		for (int i = 0; i < lines; i++)
		{
			textItem = textLines[i].Split(","[0]);    // 「,」毎に要素を取得して配列

			// 行で分岐
			switch (i)
			{
				// IDの列 : 説明文の列
				case (int)InfoType.End + 3:
					// Only CSV row 3 is read (InfoType.End is 0, plus 3), and it maps to slot 0.
					// Column 1 holds Japanese and column 2 English, with each literal backslash-n
					// turned into a line break.
					textIndex = i - ((int)InfoType.End + 3);
					mInfomationEnd[textIndex, (int)Language.Japanese] = textItem[1].Replace("\\n", "\n");
					mInfomationEnd[textIndex, (int)Language.English] = textItem[2].Replace("\\n", "\n");
					break;
				default:
					break;
			}
		}
		Debug.Log("Battleインフォメーション(CSV)の読み込み終了");
	}
}
