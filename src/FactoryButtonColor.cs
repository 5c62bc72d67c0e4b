/*
 * A selection button that starts On and, when clicked, reports its index to the manager only while
 * it shows a sprite.
 */
using UnityEngine;

public class FactoryButtonColor : FactoryButtonBase
{
	public int mButtonIndex;
	public FactoryManager.FactorySequence mSeqIndex;

	public override void Awake()
	{
		base.Awake();
		this.ChangeStatus(ButtonModule.Status.On);
	}

	public override void ButtonPushFlagSet()
	{
		if (GetSpriteName() != string.Empty)
		{
			GetManager().SetFlagButtonSelect(flagType, true, mButtonIndex);
		}
	}
}
