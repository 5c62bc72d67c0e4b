/*
 * Runs a three-step tutorial page: each Act step tells VisualProgramManager to move to the
 * matching stage (1, 2, 3) and replaces the coroutine in mCoroutine with a new panel or cursor
 * animation, stopping the previous one first. Start must run before ActionAct2 and ActionAct3,
 * which use the Question and Warning objects it finds.
 */
using System.Collections;
using UnityEngine;

public class TutorialVp2:TutorialVpBase
{
	GameObject	mQues;
	GameObject	mWarn;

	public override void	Init(int index ,TutorialData.Tutorial tutorial ,BaseInfoData.Language language)
	{
		base.Init(index, tutorial, language);

		SetItemText();
	}

	public override void	Start()
	{
		base.Start();

		mWait = true;

		mQues = transform.FindChild("Command/Question").gameObject;
		mWarn = transform.FindChild("Command/Warning").gameObject;
	}

	/// <summary>
	/// Started by name in ActionAct2 and not stopped by ActionAct3, so if ActionAct3 comes within
	/// 3.5 s this still swaps the sprite on the now hidden Question object.
	/// </summary>
	IEnumerator	ActionChageYajirushi()
	{
		mQues.SetActive(true);

		yield return new WaitForSeconds(3.5f);

		mQues.GetComponent<UISprite>().spriteName = "UI_TU_DIR";
	}

	protected override void	ActionAct1()
	{
		VisualProgramManager.Instance.ChangeTutorial1();

		mCoroutine = PanelAnimation(transform.FindChild("Command/Panel").localPosition, Vector3.one);
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct2()
	{
		VisualProgramManager.Instance.ChangeTutorial2();

		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-387, 237),
			new Vector2(-387, 87),
			new Vector2(-290, 87),
			new Vector2(-290, -63),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);

		StartCoroutine("ActionChageYajirushi");
	}
	
	protected override void	ActionAct3()
	{
		VisualProgramManager.Instance.ChangeTutorial3();

		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-387, 237),
			new Vector2(-387, -63),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 2.0f);
		StartCoroutine(mCoroutine);

		mQues.SetActive(false);
		mWarn.SetActive(true);
	}
}
