// Stand-in for UnityEngine.AudioSource (plain .NET replacement, not the engine): there is no sound device, plays are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// Names of the clips played (unmuted), in order; only tests clear it.
		public static readonly List<string> Played = new List<string>();

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		public float volume = 1f;

		bool m_Playing;
		int m_PlayFrame;

		// A looping clip plays until Stop; any other clip counts as finished one frame after Play.
		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			if (clip == null)
			{
				m_Playing = false;
				return;
			}
			m_Playing = true;
			m_PlayFrame = Time.frameCount;
			if (!mute)
				Played.Add(clip.name);
		}

		// The delay (in samples) is not waited for.
		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			m_Playing = false;
		}

		void Update()
		{
			if (m_Playing && !loop && Time.frameCount > m_PlayFrame)
				m_Playing = false;
		}
	}
}
