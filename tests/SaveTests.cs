using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void RobotSavedWithSaveManagerIsReadBackFromThePrefsFile()
	{
		SaveManager save = Add<SaveManager>("SaveManager");
		save.SetRobotName(3, "ROBO");
		save.SetRobotLegIndex(3, 2);
		save.SetRobotWeapon1Color(3, 4);
		save.Save();

		Engine.Reset();
		Assert.Null(SaveManager.Instance);
		SaveManager again = Add<SaveManager>("SaveManager");
		Assert.Equal("ROBO", again.GetRobotName(3));
		Assert.Equal(2, again.GetRobotLegIndex(3));
		Assert.Equal(4, again.GetRobotWeapon1Color(3));
	}
}
