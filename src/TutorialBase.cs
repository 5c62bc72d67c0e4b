/*
 * Base for tutorial popups that records the popup's step in save data once, whether it leaves
 * through ReqestDestory or is destroyed some other way. It also builds a page's text by joining
 * the strings before it. CursorAnim is a small helper that steps a point toward a target on each
 * call until both axes arrive.
 */
using UnityEngine;
	
public class TutorialBase : MonoBehaviour
{
	protected int mIndex = -1;	// SaveDataへのセットに利用する (-1: no tutorial step, as for a how-to page)
	protected TutorialData.Tutorial mTutorial;

	/// <summary>
	/// ReqestDestory calls SetFlag, and the Destroy that follows leads to OnDestroy calling it
	/// again; this flag makes the second call do nothing.
	/// </summary>
	private bool mSetFlag = false;

	//===========================================================================
	// OnDestroy
	//===========================================================================
	private void OnDestroy()
	{
		SetFlag();
	}
	//===========================================================================
	// ReqestDestory
	//===========================================================================
	public void ReqestDestory()
	{
		SetFlag();
		Destroy(gameObject);
	}
	//===========================================================================
	// SetFlag
	//===========================================================================
	private void SetFlag()
	{
		if(mSetFlag || mIndex < 0)
			return ;
		// Without a SaveManager instance nothing is written and mSetFlag stays false, so a later
		// call can still set the flag.
		if(SaveManager.Instance)
		{
			SaveManager.Instance.SetTutorialFlag(mIndex,true);
			mSetFlag = true;
		}
	}
	/// <summary>
	/// The result is the front text followed by texts[index]. For example, with texts
	/// {"Page","A","Next","B","C"} and index 4, the front text is "AB", so the result is "ABC".
	/// </summary>
	public string GetPageText(string[] texts,int index)
	{
		string ret = string.Empty;
		ret += GetPageTextFront(texts,index);
		ret += texts[index];
		return ret;
	}
	public string GetPageTextFront(string[] texts,int index)
	{
		string ret = string.Empty;
		// Scans backward from the entry just before index, prepending each kept entry so the array
		// order is kept. "Page" ends the scan by setting i to -1, and the loop's i-- then takes it
		// below zero. Listed marker strings are skipped. With index 0, nothing is scanned.
		for( int i=index-1 ; i >= 0 ; i-- )
		{
			switch(texts[i]){
			case "Page":
				i= -1;
				break;
			case "Next":
			case "Win":
			case "Win0":
			case "Win1":
			case "Win2":
			case "Win3":
			case "Win4":
			case "Win5":
			case "Act":
			case "Act0":
			case "Act1":
			case "Act2":
			case "Act3":
			case "Act4":
			case "Act5":
				break;

			default:
				ret = texts[i] + ret;
				break;
			}
		}
		return ret;
	}
	//===========================================================================
	// SetLanguage
	//===========================================================================
	public virtual void SetLanguage( BaseInfoData.Language language)
	{
	}
	//===========================================================================
	// class CursorAnim
	//===========================================================================
	/// <summary>
	/// Moves a point toward a target at a fixed step on each axis; both axes step at the same
	/// speed, so a diagonal path is not straight.
	/// </summary>
	public class CursorAnim
	{
		private Vector2 movePos;
		private Vector2 startPos;
		private Vector2 targetPos;
		private Vector2 diff;
		private float xdir;
		private float ydir;
		private bool  xEnd;
		private bool  yEnd;
		private float moveSpeed;

		public void Init(Vector2 sPos , Vector2 tPos , float speed)
		{
			movePos = sPos;
			startPos = sPos;
			targetPos = tPos;

			diff = targetPos - startPos;
			// Each axis gets a sign of -1, 0 or 1, and Move multiplies it by the speed.
			xdir = diff.x == 0 ? 0 : (diff.x > 0 ? 1 : -1);
			ydir = diff.y == 0 ? 0 : (diff.y > 0 ? 1 : -1);

			xEnd=false;
			yEnd=false;

			moveSpeed = speed;
		}
		public void Move()
		{
			if(IsMoveEnd())
				return ;

			// An axis stops once it has passed its target.
			if(!xEnd) movePos.x += xdir * moveSpeed;
			if(!yEnd) movePos.y += ydir * moveSpeed;

			// An axis with no direction counts as arrived after the first step. The checks are
			// strict, so landing exactly on the target does not end an axis; the next step must
			// pass it. Example: from (0,0) to (10,3) at speed 4, step one gives (4,4) and ends y,
			// step two gives x=8, and step three gives x=12, which ends x and snaps to (10,3).
			if(xdir == 0)
			{
				xEnd = true;
			}
			else
			if(xdir < 0)
			{
				if(targetPos.x > movePos.x)
				{
					xEnd = true;
				}
			}
			else
			if(xdir > 0)
			{
				if(targetPos.x < movePos.x)
				{
					xEnd = true;
				}
			}

			if(ydir == 0)
			{
				yEnd = true;
			}
			else
			if(ydir < 0)
			{
				if(targetPos.y > movePos.y)
				{
					yEnd = true;
				}
			}
			else
			if(ydir > 0)
			{
				if(targetPos.y < movePos.y)
				{
					yEnd = true;
				}
			}

			if(IsMoveEnd())
			{
				// Snapping removes the overshoot of the last step, so the final position equals
				// the target exactly.
				movePos = targetPos;
			}

		}
		public bool IsMoveEnd()
		{
			return (xEnd && yEnd) ? true : false;
		}
		public Vector2 MovePos(){ return movePos;}
	} ;
}
