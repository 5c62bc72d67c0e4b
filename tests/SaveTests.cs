/*
 * Checks that robot data set on a SaveManager and saved survives an engine reset, and that a CSV
 * export onto an existing file replaces all of its content.
 */
using System.IO;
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

	[Fact]
	public void RobotExportedOverALongerFileLeavesNoStaleTail()
	{
		SaveManager save = Add<SaveManager>("SaveManager");
		save.SetRobotName(0, "ROBO");
		CsvdataManager csv = Add<CsvdataManager>("CsvdataManager");
		string folder = SaveFolder + "/";
		csv.CsvExport(0, folder, "new.csv");
		// 5000 characters of '9' are written first; an export that only overwrote the start of the
		// file would leave the rest, and old.csv would then differ from new.csv.
		File.WriteAllText(folder + "old.csv", new string('9', 5000));
		csv.CsvExport(0, folder, "old.csv");

		Assert.Equal(File.ReadAllText(folder + "new.csv"), File.ReadAllText(folder + "old.csv"));
	}
}
