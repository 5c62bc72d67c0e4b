/*
 * A clickable control with no per-frame work. A click, or a mouse release over its collider,
 * passes checkboxIndex to the manager's stage-select call, but only when IsManager() is true. It
 * sets no display state of its own.
 */
using UnityEngine;

public class HangarCheckboxBase : HangarBase
{
	private delegate void Execute();

	private struct FlagTypeFuncData
	{
		public HangarManager.FlagType type;
		public Execute exe;
		
		public FlagTypeFuncData(HangarManager.FlagType t, Execute e)
		{
			type = t;
			exe = e;
		}
	}

	public HangarManager.FlagType flagType;
	public int	checkboxIndex = 0;

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	private void OnClick()
	{
		if (IsManager() == true)
			ButtonPushFlagSet();
	}
	
	private void OnMouseUpAsButton()
	{
		OnClick();
	}
	
	private void ButtonPushFlagSet()
    {
		GetManager().SetFlagStageSelect(checkboxIndex);
	}
}
