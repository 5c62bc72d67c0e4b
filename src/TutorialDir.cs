/*
 * Places a pointer tutorial item at the position from its tutorial data and turns its Item/Dir
 * child around the z axis by the data's angle. The index given to Init is what TutorialBase later
 * saves as the finished step.
 */
using UnityEngine;
	
public class TutorialDir : TutorialBase
{

	//===========================================================================
	// Init
	//===========================================================================
	public void	Init(
		int							index,
		TutorialData.Tutorial		tutorial
		)
	{
		mTutorial = tutorial;
		GameObject dirObj			= transform.FindChild("Item/Dir").gameObject;

		mIndex						= index;
		transform.localPosition = new Vector3( tutorial.mPosx , tutorial.mPosy );
		dirObj.transform.localRotation = Quaternion.Euler(0,0, tutorial.mPntAngle );
	}
	//===========================================================================
	// Start
	//===========================================================================
	private	void Start()
	{
	}
	//===========================================================================
	// Update
	//===========================================================================
	private	void Update()
	{
		
	}
		
}
