using UnityEngine;

public class BaseInfoData
{
	/// <summary>
	/// 言語
	/// </summary>
	public enum Language
	{
		Japanese,		//!< 日本語
		English,		//!< 英語
		/// <summary>
		/// Count of languages, used as an array dimension, so it must stay last.
		/// </summary>
		Num,			//!< 言語の種類数
	}
}
