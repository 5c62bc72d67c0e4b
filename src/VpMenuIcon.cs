/*
 * A menu icon that reports its command type to the manager when pressed and returns to On each
 * time it is enabled.
 */
using UnityEngine;

public class VpMenuIcon : VpButtonBase 
{
	public CommandInfo.CommandType type;

	public override void Awake()
	{
		ChangeStatus(ButtonModule.Status.On);
	}

	public override void Start()
	{
		base.Start();
	}

	public void OnEnable()
	{
		ChangeStatus(ButtonModule.Status.On);
	}

	protected override void ButtonPushFlagSet()
	{
		GetManager().SetFlagSelectTypeIcon(type);
	}
}
