using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// チュートリアルデータ. Row order is the save slot of each step's flag (TutorialFlag_NNN), so
/// rows must keep their order.
/// </summary>
public class TutorialData
{
	/// <summary>
	/// シーン
	/// </summary>
	public enum Scene
	{
		Splash,
		Hangar,
		Factory,
		Parts,			// how-to only
		VisualProgram,
		Command,		// how-to only
		Battle,
	}

	/// <summary>
	/// 表示タイプ
	/// </summary>
	public enum Type
	{
		None,
		Dir,
		Tex_tap,
		Vp1,
		Vp2,
		Vp3,
		Vp4,
		Vp5,
		Vp6,
		Vp7,
		Vp8,
		Vp9,
		Vp10,
		Vp11,
	}

	/// <summary>
	/// チュートリアル1ステップ
	/// </summary>
	public class Tutorial
	{
		public Scene mScene;
		public int mIndex;			// 0: how-to only
		public int mStartIndex;		// step that must be done first (0: none)
		public int mEndIndex;		// last step of the chapter
		public Type mType;
		public bool mSkip;
		public bool mFirstRobot;
		public bool mReset;
		public float mPosx;
		public float mPosy;
		public int mWinSizex;
		public int mWinSizey;
		public float mPntAngle;
		public string mTitleJp;
		public string mTitleEn;
		public string mTextJp;		// pages split by '@'
		public string mTextEn;
	}

	private List<Tutorial> mTutorial = new List<Tutorial>();

	public void Init()
	{
		mTutorial.Clear();
		LoadTutorialDataFile();
	}

	public int GetTutorialNum()
	{
		return mTutorial.Count;
	}

	/// <summary>
	/// Out of range gives null.
	/// </summary>
	public Tutorial GetTutorial(int index)
	{
		if (index >= 0 && index < mTutorial.Count)
		{
			return mTutorial[index];
		}
		return null;
	}

	/// <summary>
	/// RcTutorialData: one header line, then per step
	/// Scene,Index,StartIndex,EndIndex,Type,Skip,FirstRobot,Reset,PosX,PosY,WinSizeX,WinSizeY,PntAngle,TitleJp,TitleEn,TextJp,TextEn
	/// with enum names for Scene and Type and 0/1 for the flags. TextEn is the last column and may
	/// contain commas; a literal \n becomes a line break. A missing file gives no steps.
	/// </summary>
	private void LoadTutorialDataFile()
	{
		TextAsset csvFile = Resources.Load<TextAsset>("RcTutorialData");
		if (csvFile == null)
		{
			Debug.Log("RcTutorialData not found: no tutorial");
			return;
		}

		string[] line = csvFile.text.Split('\n');
		for (int y = 1; y < line.Length; y++)
		{
			string[] pram = line[y].TrimEnd('\r').Split(',');
			// 空行は無視
			if (pram.Length < 17 || pram[0].Trim() == string.Empty)
			{
				continue;
			}

			Tutorial tutorial = new Tutorial();
			tutorial.mScene = (Scene)Enum.Parse(typeof(Scene), pram[0].Trim());
			tutorial.mIndex = ParseInt(pram[1]);
			tutorial.mStartIndex = ParseInt(pram[2]);
			tutorial.mEndIndex = ParseInt(pram[3]);
			tutorial.mType = (Type)Enum.Parse(typeof(Type), pram[4].Trim());
			tutorial.mSkip = ParseInt(pram[5]) != 0;
			tutorial.mFirstRobot = ParseInt(pram[6]) != 0;
			tutorial.mReset = ParseInt(pram[7]) != 0;
			tutorial.mPosx = ParseFloat(pram[8]);
			tutorial.mPosy = ParseFloat(pram[9]);
			tutorial.mWinSizex = ParseInt(pram[10]);
			tutorial.mWinSizey = ParseInt(pram[11]);
			tutorial.mPntAngle = ParseFloat(pram[12]);
			tutorial.mTitleJp = pram[13].Replace("\\n", "\n");
			tutorial.mTitleEn = pram[14].Replace("\\n", "\n");
			tutorial.mTextJp = pram[15].Replace("\\n", "\n");
			tutorial.mTextEn = string.Join(",", pram, 16, pram.Length - 16).Replace("\\n", "\n");
			mTutorial.Add(tutorial);
		}
		Debug.Log("チュートリアルデータ読み込み: " + mTutorial.Count);
	}

	private static int ParseInt(string text)
	{
		return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
	}

	private static float ParseFloat(string text)
	{
		return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
	}
}
