/*
 * Loads short bilingual description texts for legs, bodies, weapons and one name from the
 * RcFactoryInfomation CSV text asset in Resources, and serves them by item index and language.
 * Init sizes the four tables and then parses the file, so it must run before any getter. Each
 * getter returns string.Empty when the index or language falls past the table bounds.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class FactoryInfoData
	{
		public enum InfoType
		{
			Leg,
			Body,
			Weapon,
			Name,
			Num
		}
		/// <summary>
		/// Each table is [item, language]; Init fixes the item counts at 5, 6, 17 and 1, which
		/// match the CSV row ranges read in LoadRcFactoryInfomationFile.
		/// </summary>
		private string[,] mInfomationLeg;
		private string[,] mInfomationBody;
		private string[,] mInfomationWeapon;
		private string[,] mInfomationName;
		public void Init()
		{
			this.mInfomationLeg = new string[5, (int)BaseInfoData.Language.Num];
			this.mInfomationBody = new string[6, (int)BaseInfoData.Language.Num];
			this.mInfomationWeapon = new string[17, (int)BaseInfoData.Language.Num];
			this.mInfomationName = new string[1, (int)BaseInfoData.Language.Num];
			this.LoadRcFactoryInfomationFile();
		}

		public string GetInfomationLeg(int index, int language)
		{
			// Only the upper bound of language is checked. A slot the file never filled stays
			// null, so a getter can return null rather than string.Empty.
			if (0 <= index && index < this.mInfomationLeg.GetLength(0) && language < this.mInfomationLeg.GetLength(1))
			{
				return this.mInfomationLeg[index, language];
			}
			return string.Empty;
		}
		public string GetInfomationBody(int index, int language)
		{
			if (0 <= index && index < this.mInfomationBody.GetLength(0) && language < this.mInfomationLeg.GetLength(1))
			{
				return this.mInfomationBody[index, language];
			}
			return string.Empty;
		}
		public string GetInfomationWeapon(int index, int language)
		{
			if (0 <= index && index < this.mInfomationWeapon.GetLength(0) && language < this.mInfomationWeapon.GetLength(1))
			{
				return this.mInfomationWeapon[index, language];
			}
			return string.Empty;
		}
		public string GetInfomationName(int language)
		{
			if (language < this.mInfomationName.GetLength(1))
			{
				return this.mInfomationName[0, language];
			}
			return string.Empty;
		}
		private void LoadRcFactoryInfomationFile()
		{
			// The asset text is split on line feeds, and fixed row numbers then pick the data, so
			// header and blank rows outside the listed ranges are skipped.
			TextAsset textAsset = Resources.Load<TextAsset>("RcFactoryInfomation");
			string[] textLines = textAsset.text.Split(new string[]
				{
					"\n"
				}, StringSplitOptions.None);
			string[] textItem;
			int index;
			int lineIndex;
			int itemLength;
			int lineCount = textLines.Length;
			// A trailing newline leaves an empty last element; Trim also treats a last line
			// holding only whitespace as blank, and that line is left out of the loop.
			if (textLines[textLines.Length - 1].Trim() == string.Empty)
			{
				lineCount--;
			}
			textItem = textLines[0].Split(new string[]
				{
					","
				}, StringSplitOptions.None);
			itemLength = textItem.Length;
			if (textItem[textItem.Length - 1].Trim() == string.Empty)
			{
				itemLength--;
			}

			Debug.Log("Factoryインフォメーション(CSV)の読み込み開始");

			for (lineIndex = 0; lineIndex < lineCount; lineIndex++)
			{
				textItem = textLines[lineIndex].Split(new string[]
					{
						","
					}, StringSplitOptions.None);
				// Row ranges map to tables: 3 to 7 go to legs, 10 to 15 to bodies, 18 to 34 to
				// weapons and 37 to the name. Every row in these ranges needs at least three
				// columns, or reading textItem[2] throws.
				switch (lineIndex)
				{
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
					// Example: row 5 becomes leg index 2.
					index = lineIndex - 3;
					// Column 1 is Japanese and column 2 is English. The two-character
					// sequence \n in the file becomes a real line break.
					this.mInfomationLeg[index, (int)BaseInfoData.Language.Japanese] = textItem[1].Replace("\\n", "\n");
					this.mInfomationLeg[index, (int)BaseInfoData.Language.English] = textItem[2].Replace("\\n", "\n");
					break;
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					index = lineIndex - 10;
					this.mInfomationBody[index, (int)BaseInfoData.Language.Japanese] = textItem[1].Replace("\\n", "\n");
					this.mInfomationBody[index, (int)BaseInfoData.Language.English] = textItem[2].Replace("\\n", "\n");
					break;
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
				case 33:
				case 34:
					// 17 rows (18 to 34) fill indexes 0 to 16 of the weapon table.
					index = lineIndex - 18;
					this.mInfomationWeapon[index, (int)BaseInfoData.Language.Japanese] = textItem[1].Replace("\\n", "\n");
					this.mInfomationWeapon[index, (int)BaseInfoData.Language.English] = textItem[2].Replace("\\n", "\n");
					break;
				case 37:
					index = lineIndex - 37;
					this.mInfomationName[index, (int)BaseInfoData.Language.Japanese] = textItem[1].Replace("\\n", "\n");
					this.mInfomationName[index, (int)BaseInfoData.Language.English] = textItem[2].Replace("\\n", "\n");
					break;
				}
			}
			Debug.Log("Factoryインフォメーション(CSV)の読み込み終了");
		}
	}
