/*
 * Holds the mute switch and per-channel levels that SoundManager applies each frame.
 */
using System;

[Serializable]
public class SoundVolume {
	
	public bool Mute;
	
	public float BGM = 1.0f;
	public float BATTLE = 1.0f;
	public float SE = 1.0f;
	
	public void Init() {
		BGM = 1.0f;
		BATTLE = 1.0f;
		SE = 1.0f;
		Mute = false;
	}
}
