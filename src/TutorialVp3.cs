/*
 * Steps through four tutorial stages: ActionAct1 to ActionAct3 each call the next
 * VisualProgramManager stage (4, 5, 6) and replace the cursor coroutine held in mCoroutine,
 * stopping the old one first, and ActionAct4 hides the cursor, calls stage 7 and stops the last
 * animation. The Act calls are expected in order, since ActionAct2 onward stop a coroutine
 * ActionAct1 started.
 */
using UnityEngine;

public class TutorialVp3:TutorialVpBase
{
	public override void	Init(int index ,TutorialData.Tutorial tutorial ,BaseInfoData.Language language)
	{
		base.Init(index, tutorial, language);

		SetItemText();
	}

	public override void	Start()
	{
		base.Start();

		mWait = true;
	}

	protected override void	ActionAct1()
	{
		VisualProgramManager.Instance.ChangeTutorial4();

		// Two point pairs separated by a (0,0) entry, the same layout ActionAct2 uses for its five
		// numbered pairs.
		Vector2[]	path = new Vector2[] {
			new Vector2(-387, 237),
			new Vector2(-387, 87),
			new Vector2(  0,   0),
			new Vector2(-290, 237),
			new Vector2(-290, 87),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct2()
	{
		VisualProgramManager.Instance.ChangeTutorial5();

		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-387, 237),	// 1
			new Vector2(-387, 162),
			new Vector2(  0,   0),
			new Vector2(-290, 237),	// 2
			new Vector2(-290, 162),
			new Vector2(  0,   0),
			new Vector2(-193, 237),	// 3
			new Vector2(-193, 162),
			new Vector2(  0,   0),
			new Vector2(-387, 12),	// 4
			new Vector2(-387, -63),
			new Vector2(  0,   0),
			new Vector2(-290, 12),	// 5
			new Vector2(-290, -63),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct3()
	{
		VisualProgramManager.Instance.ChangeTutorial6();

		StopCoroutine(mCoroutine);
		Vector2[]	path = new Vector2[] {
			new Vector2(-387, 237),
			new Vector2(-387, 87),
			new Vector2(  0,   0),
			new Vector2(-290, 162),
			new Vector2(-290, 12),
		};
		mCoroutine = CursorAnimation(path, 2.0f, 0.0f);
		StartCoroutine(mCoroutine);
	}
	
	protected override void	ActionAct4()
	{
		// Command/Cursor must exist; FindChild returns null for a missing child and GetComponent
		// then throws.
		UISprite	cursor = transform.FindChild("Command/Cursor").GetComponent<UISprite>();
		cursor.gameObject.SetActive(false);

		VisualProgramManager.Instance.ChangeTutorial7();

		StopCoroutine(mCoroutine);
	}
}
