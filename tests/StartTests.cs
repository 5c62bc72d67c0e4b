/*
 * Starts from the splash scene and checks when and how it hands over to the hangar: at 240 frames
 * the hangar is idle with its robot, one object per manager tag and no errors; at 170 frames it is
 * still absent after the splash sound, and 20 frames later it exists.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashOpensTheHangarWithOneSaveManagerAndOneSoundManager()
	{
		Engine.LoadScene("RcSplashNgui");
		Engine.Frames(240);

		Assert.Equal("RcHangarNgui", Engine.LoadedScene);
		Assert.Equal(HangarManager.HangarSequence.None, HangarManager.Instance.GetHangarSeq());
		Assert.NotNull(GameObject.Find("HangarRobot(Clone)"));
		Assert.Single(GameObject.FindGameObjectsWithTag("SaveManager"));
		Assert.Single(GameObject.FindGameObjectsWithTag("SoundManager"));
		Assert.Single(GameObject.FindGameObjectsWithTag("TutorialManager"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HangarWaitsForSplashEndAfterTheSplashSound()
	{
		// The play log is cleared first, so the Contains check sees only sounds from this run.
		AudioSource.Played.Clear();
		Engine.LoadScene("RcSplashNgui");
		Engine.Frames(170);

		Assert.Equal("RcSplashNgui", Engine.LoadedScene);
		Assert.Null(HangarManager.Instance);
		Assert.Contains("Splash_Image", AudioSource.Played);
		Engine.Frames(20);
		Assert.NotNull(HangarManager.Instance);
	}
}
