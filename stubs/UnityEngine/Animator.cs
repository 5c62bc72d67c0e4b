// Stand-in for UnityEngine.Animator: states with a length in frames, a parameter store, and the
// animation events a layout gives each clip, sent to the object by name as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimationEvent
	{
		public int frame;
		public string function;
		public string stringParameter;
	}

	/// <summary>One state of the controller: its clip's length in frames, loop, the state it goes to after, its events.</summary>
	[Serializable]
	public class AnimatorClip
	{
		public string name;
		public int frames = 1;
		public bool loop;
		public string next;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		public AnimatorClip[] clips = new AnimatorClip[0];
		public string defaultState;
		public float speed = 1f;

		string m_State;
		AnimatorClip m_Clip;
		float m_Frame;
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		void Awake()
		{
			if (m_State == null && (defaultState != null || clips.Length > 0)) Play(defaultState ?? clips[0].name);
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		/// <summary>
		/// The layer argument is ignored in this stub, which has a single layer; Unity plays the
		/// state on the given layer.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (string.IsNullOrEmpty(stateName)) return;
			m_State = stateName;
			m_Clip = Array.Find(clips, c => c.name == stateName);
			m_Frame = m_Clip != null ? normalizedTime * m_Clip.frames : 0f;
			Fire(-1f, m_Frame);
		}

		public string CurrentState { get { return m_State; } }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo
			{
				nameHash = StringToHash("Base Layer." + m_State),
				normalizedTime = m_Clip != null && m_Clip.frames > 0 ? m_Frame / m_Clip.frames : 1f,
			};
		}

		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		/// <summary>
		/// In this stub, GetInteger and GetBool return 0 or false for an unknown parameter without
		/// any message, whereas Unity also logs a warning that the parameter does not exist.
		/// </summary>
		public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }

		void Fire(float from, float to)
		{
			if (m_Clip == null) return;
			AnimatorClip clip = m_Clip;
			foreach (AnimationEvent e in clip.events)
				if (e.frame > from && e.frame <= to && m_Clip == clip) gameObject.SendMessage(e.function, e.stringParameter);
		}

		void Update()
		{
			if (m_Clip == null) return;
			float from = m_Frame;
			m_Frame += speed * Time.deltaTime / Time.FrameSeconds;
			Fire(from, m_Frame);
			if (m_Clip == null || m_Frame < m_Clip.frames) return;
			if (m_Clip.loop) { m_Frame -= m_Clip.frames; Fire(-1f, m_Frame); }
			else if (!string.IsNullOrEmpty(m_Clip.next)) Play(m_Clip.next);
			else m_Frame = m_Clip.frames;
		}
	}
}
