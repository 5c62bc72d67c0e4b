/*
 * Loads colour entries from the RcDataColor CSV resource into a list in file order and returns
 * them by list position. Init must be called first. A lookup outside the loaded range falls back
 * to the entry at position 0, which is ColorType.Type1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorData
{
	/// <summary>
	/// WindowやItem等に使われるカラー
	/// </summary>
	public enum ColorType
	{
		Type1,			//!< Type1
		Type2,			//!< Type2
		Type3,			//!< Type3
		Type4,			//!< Type4
		Type5,			//!< Type5
		Num,			//!< ColorTypeの種類数
	}

	// 実際のデータ
	private List<ColorDataInfo> mInfo = new List<ColorDataInfo>();

#region ColorDataInfo
	/// <summary>
	/// カラーデータ
	/// </summary>
	public struct ColorDataInfo
	{
		/// <summary>
		/// This is read from column 0, but lookups use list position rather than this value.
		/// </summary>
		public int mIndex;			//!< Index
		public string mFolderPath;	//!< ファイルの格納されているフォルダパス
		public Color32 mColor;		//!< カラーデータ
	}
#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		LoadCsvColorData();
	}

	/// <summary>
	/// 取得可能な範囲か
	/// </summary>
	public bool IsColor(int index)
	{
		// Returns true when index is below the number of loaded entries.
		return index < mInfo.Count ? true : false;
	}

	/// <summary>
	/// カラー情報を取得
	/// </summary>
	public ColorData.ColorDataInfo GetColor(int index)
	{
		// 範囲内ならそのデータを返却
		if (index >= 0 && index < mInfo.Count)
		{
			return mInfo[index];
		}

		// 範囲外はデフォルトの色を返却
		return mInfo[(int)(ColorType.Type1)];
	}

	private void LoadCsvColorData()
	{
		Debug.Log("カラー情報読み込み");
		TextAsset csvFile = Resources.Load("RcDataColor") as TextAsset;
		string[] textLines = csvFile.text.Split("\n"[0]);

		int lines = textLines.Length;
		// A trailing newline leaves an empty final element after Split, so that element is left
		// out of the row count.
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

		for (int i = 0; i < lines; i++)
		{
			textItem = textLines[i].Split(","[0]);    // 「,」毎に要素を取得して配列


			// 行で分岐
			switch (i)
			{
				case 0:		// 1行目の情報は不要
					continue;
				default:
					{
						// データが無い場合は無視
						if (textItem[0].Trim() == string.Empty)
						{
							continue;
						}

						ColorDataInfo info = new ColorDataInfo();
						// Each data row is index, folder path, then red, green, blue and alpha as
						// integers from 0 to 255. byte.Parse throws on any non-numeric or
						// out-of-range value.
						info.mIndex = int.Parse(textItem[0]);
						info.mFolderPath = textItem[1];

						byte r, g, b, a;
						r = byte.Parse(textItem[2]);
						g = byte.Parse(textItem[3]);
						b = byte.Parse(textItem[4]);
						a = byte.Parse(textItem[5]);

						info.mColor = new Color32(r, g, b, a);

						// Entries are appended in file order, so a row skipped for a blank first
						// column shifts every later colour down one position.
						mInfo.Add(info);
					}
					break;
			}
		}
	}
}
