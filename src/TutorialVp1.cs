/*
 * A TutorialVpBase page that looks up optional Disable children under Win1 and Win2 and toggles
 * them in its ActionWin overrides. Win0 shows both, Win1 shows only Win2's and Win2 shows only
 * Win1's. A missing child is simply skipped.
 */
using UnityEngine;
	
public class TutorialVp1 : TutorialVpBase
{
	private GameObject		mWin1Disable= null;
	private GameObject		mWin2Disable= null;
	public override void	Init(
		int									index,
		TutorialData.Tutorial				tutorial,
		BaseInfoData.Language				language
		)
	{
		base.Init(index, tutorial, language);

		SetItemText();
	}
	public override void	Start()
	{
		base.Start();
		// Set after base.Start(), so this page begins in the waiting state whatever the base set.
		mWait = true;
		Transform win1Disable				= transform.FindChild("Win1/Disable");
		if(win1Disable){
			mWin1Disable					= win1Disable.gameObject;
		}
		Transform win2Disable				= transform.FindChild("Win2/Disable");
		if(win2Disable){
			mWin2Disable					= win2Disable.gameObject;
		}
	}

	protected override void	ActionWin0()
	{
		if(mWin1Disable){ mWin1Disable.SetActive(true);}
		if(mWin2Disable){ mWin2Disable.SetActive(true);}
	}
	protected override void	ActionWin1()
	{
		if(mWin1Disable){ mWin1Disable.SetActive(false);}
		if(mWin2Disable){ mWin2Disable.SetActive(true);}
	}
	protected override void	ActionWin2()
	{
		if(mWin1Disable){ mWin1Disable.SetActive(true);}
		if(mWin2Disable){ mWin2Disable.SetActive(false);}
	}

}
