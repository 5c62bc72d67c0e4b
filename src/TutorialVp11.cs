/*
 * Switches between two command objects found under Command1 and Command2: ActionAct1 shows the
 * first and hides the second, ActionAct2 does the reverse, and either side is skipped when its
 * child was not found.
 */
using UnityEngine;

public class TutorialVp11:TutorialVpBase
{
	GameObject	mCommand1;
	GameObject	mCommand2;

	public override void	Init(int index ,TutorialData.Tutorial tutorial ,BaseInfoData.Language language)
	{
		base.Init(index, tutorial, language);
		
		var tf = transform.FindChild("Command1");
		if (tf)
		{
			mCommand1 = tf.gameObject;
		}

		tf = transform.FindChild("Command2");
		if (tf)
		{
			mCommand2 = tf.gameObject;
		}

		SetItemText();
	}

	public override void	Start()
	{
		base.Start();

		// Assigned after base.Start(); the lookups below repeat those in Init and bind the same
		// children.
		mWait = true;

		var tf = transform.FindChild("Command1");
		if (tf)
		{
			mCommand1 = tf.gameObject;
		}

		tf = transform.FindChild("Command2");
		if (tf)
		{
			mCommand2 = tf.gameObject;
		}
	}

	protected override void	ActionAct1()
	{
		if (mCommand1)
		{
			mCommand1.SetActive(true);
		}

		if (mCommand2)
		{
			mCommand2.SetActive(false);
		}
	}
	
	protected override void	ActionAct2()
	{
		if (mCommand1)
		{
			mCommand1.SetActive(false);
		}
		
		if (mCommand2)
		{
			mCommand2.SetActive(true);
		}
	}
}
