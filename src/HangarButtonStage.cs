/*
 * A stage-select button: a press sends mStageIndex to the manager's stage-select call instead of
 * setting a flag, and at tutorial index 138 every stage except index 1 is forced Off.
 */
using UnityEngine;

[System.Serializable]
public class HangarButtonStage : HangarButtonBase
{
	public int mStageIndex = 0;

	private void Start ()
	{
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();

	}
	public override void ButtonPushFlagSet()
	{
		GetManager().SetFlagStageSelect(mStageIndex);
	}

    protected override void UpdateButtonColor()
    {
		int index = SingletonMonoBehaviour<TutorialManager>.Instance.GetPlayIndex ();
		switch (index) {
		case 138:
			if(mStageIndex != 1 )
			{
				ChangeStatus(ButtonModule.Status.Off);
				return;
			}
			break;

		default:
			break;
		}
		base.UpdateButtonColor();
    }
}
