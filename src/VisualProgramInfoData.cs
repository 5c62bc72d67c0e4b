/*
 * Holds the Save, Delete and Trace message strings in Japanese and English, read from the CSV text
 * resource RcVisualProgramInfomation. Init must run before any getter, because it allocates the
 * three tables, sized by each enum's Num and by Language.Num, and then fills them from fixed CSV
 * lines. Each getter accepts enum or int indices and returns string.Empty when the message or
 * language index is at or past the table size.
 */
using UnityEngine;
using CielaSpike;



public class VisualProgramInfoData : BaseInfoData {

	public enum InfoType{
		Save,
		Delete,
		Trace,
		Num,
	}
	public enum Save{
		Exit,
		Num,
	}
	public enum Delete{
		Del,
		Num,
	}
	public enum Trace{
		NONE,
		ERROR1,
		ERROR2,
		ERROR3,
		ERROR4,
		ERROR5,
		ERROR6,
		ERROR7,
		ERROR8,
		ERROR9,
		Num,
	}


	private string[,] mInfomationSave;
	private string[,] mInfomationDelete;

	private string[,] mInfomationTrace;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VisualProgramInfoData (){
	}


	/// <summary>
	/// Calling Init again allocates new empty tables and reloads the file.
	/// </summary>
	public void Init(){
		//インフォメーションメッセージの格納用
		mInfomationSave = new string[(int)Save.Num,(int)Language.Num];
		mInfomationDelete = new string[(int)Delete.Num,(int)Language.Num];
		mInfomationTrace   = new string[(int)Trace.Num,(int)Language.Num];

		LoadRcVisualProgramInfomationFile ();
	}

	/// <summary>
	/// The enum overloads cast to int and defer to the int versions below.
	/// </summary>
	public string GetInfomationSave(Save index, Language language){
		return GetInfomationSave ((int)index, (int)language);
	}
	public string GetInfomationSave(int index, int language){
		if (index < mInfomationSave.GetLength (0) && language < mInfomationSave.GetLength (1)) {
			return mInfomationSave [index, language];
		}
		return string.Empty;
	}

	public string GetInfomationDelete(Delete index, Language language){
		return GetInfomationDelete ((int)index, (int)language);
	}
	public string GetInfomationDelete(int index, int language){
		if(index < mInfomationDelete.GetLength(0) && language < mInfomationDelete.GetLength(1)){
			return mInfomationDelete[index,language];
		}
		return string.Empty;
	}

	public string GetInfomationTrace(Trace index, Language language){
		return GetInfomationTrace ((int)index, (int)language);
	}
	public string GetInfomationTrace(int index, int language){
		if(index < mInfomationTrace.GetLength(0) && language < mInfomationTrace.GetLength(1)){
			return mInfomationTrace[index,language];
		}
		return string.Empty;
	}

	/// <summary>
	/// VisualProgramインフォメーション読み込み(テキスト)
	/// </summary>
	private void LoadRcVisualProgramInfomationFile(){
		TextAsset textAsset = Resources.Load<TextAsset>("RcVisualProgramInfomation");
		string[] paramLine = textAsset.text.Split (new string[1] {"\n"}, System.StringSplitOptions.None);
		string[] paramParse;
		int index;
		int i;
		int lineNum;
		int paramNum;

		lineNum = paramLine.Length;
		// A trailing newline leaves an empty last element, which is dropped from the line count.
		if(paramLine[paramLine.Length-1].Trim() == string.Empty){
			lineNum--;
		}
		paramParse = paramLine[0].Split (new string[1] {","}, System.StringSplitOptions.None);
		paramNum = paramParse.Length;
		if(paramParse[paramParse.Length-1].Trim() == string.Empty){
			paramNum--;
		}
		Debug.Log ("VisualProgramインフォメーション(CSV)の読み込み開始");
		for (i = 0; i < lineNum; i++) {
			paramParse = paramLine[i].Split (new string[1] {","}, System.StringSplitOptions.None);
			//パラメータを読み込み
			switch(i){
			case (int)Save.Exit + 3:
				index = i -3;
				// Column 1 holds Japanese and column 2 English, and each two-character \n sequence
				// in the text becomes a real line break.
				mInfomationSave [index,(int)Language.Japanese] = paramParse[1].Replace("\\n","\n");	//日本語
				mInfomationSave [index,(int)Language.English] = paramParse[2].Replace("\\n","\n");	//英語
				break;
			case ((int)Delete.Del) + 6:
				index = i -6;
				mInfomationDelete [index,(int)Language.Japanese] = paramParse[1].Replace("\\n","\n");	//日本語
				mInfomationDelete [index,(int)Language.English] = paramParse[2].Replace("\\n","\n");	//英語
				break;
			case (int)Trace.NONE + 9:
			case (int)Trace.ERROR1+ 9:
			case (int)Trace.ERROR2 + 9:
			case (int)Trace.ERROR3+ 9:
			case (int)Trace.ERROR4 + 9:
			case (int)Trace.ERROR5+ 9:
			case (int)Trace.ERROR6+ 9:
			case (int)Trace.ERROR7+ 9:
				index = i -9;
				mInfomationTrace [index,(int)Language.Japanese] = paramParse[1].Replace("\\n","\n");	//日本語
				mInfomationTrace [index,(int)Language.English] = paramParse[2].Replace("\\n","\n");	//英語
				break;
			}

		}
		Debug.Log ("VisualProgramインフォメーション(CSV)の読み込み終了");

	}
}
