using UnityEngine;

/// <summary>
/// UIボタン向けのスクリプト
/// クリック時にフラグを立てる
/// </summary>
public class OptionButtonBase : OptionBase {
	public OptionManager.FlagType flagType;	//フラグの指定

	private delegate void Execute();

	/// <summary>
	/// Pairs a flag type with a handler; this class does not use it.
	/// </summary>
	private struct FlagTypeFuncData {
		public OptionManager.FlagType type;
		public Execute exe;

		public FlagTypeFuncData(OptionManager.FlagType t, Execute e)
		{
			type = t;
			exe = e;
		}
	}

	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// フレーム毎の処理
	/// </summary>
	void Update () {
	
	}

	/// <summary>
	/// マウスから左クリックされたかを判定
	/// </summary>
	void OnClick()
	{
		// Clicks are ignored when no manager was found in Start.
		if(IsManager()){
			ButtonPushFlagSet();
		}
	}

	void OnMouseUpAsButton()
	{
		// Lets a collider click outside NGUI set the same flag.
		OnClick();
	}

	/// <summary>
	/// クリックされたらフラグを立てる
	/// </summary>
	void ButtonPushFlagSet()
	{
		// Only sets the flag to true; clearing it is left to the manager or other code.
		GetManager().SetFlag(flagType, true);
	}
}
