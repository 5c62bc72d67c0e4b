/*
 * Test parallelization is off for the assembly because every test sets the same process-wide
 * environment variable and resets the shared Engine; each test's folder is a new GUID under the
 * temp path and is deleted on Dispose, with IOException ignored.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in afresh on its own empty save folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string SaveFolder;

	protected GameTest()
	{
		SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveFolder);
		Environment.SetEnvironmentVariable(Application.DataPathVariable, SaveFolder);
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}

	protected static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
}
