// Stand-in for UnityEngine enums (plain .NET replacement, not the engine).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		OSXWebPlayer,
		WindowsWebPlayer,
	}

	public enum SystemLanguage
	{
		English,
		Japanese,
	}

	public enum UserAuthorization
	{
		WebCam = 1,
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
	}

	public enum TextureFormat
	{
		ARGB32,
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61,
	}
}
