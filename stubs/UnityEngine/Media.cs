// Stand-in for Unity's Sprite, AudioClip, AudioSource, AudioListener and Animator (Unity 5.0). Nothing is
// drawn or heard: a sprite or clip is a blank asset, an audio source keeps its play state, and an animator
// keeps its parameters and plays placeholder clips whose events call methods on the object's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;

		[SerializeField]
		float m_Volume = 1f;

		[SerializeField]
		float m_SpatialBlend;

		[SerializeField]
		bool m_Loop;

		bool paused;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = value; }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		// A placeholder clip has no length, so it plays until stopped.
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying = isPlaying || paused;
			paused = false;
		}
	}

	public class Animator : Behaviour
	{
		[SerializeField]
		bool m_ApplyRootMotion;

		[SerializeField]
		List<(string parameter, string method, float time)> m_Clips = new List<(string, string, float)>();

		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public bool applyRootMotion
		{
			get { return m_ApplyRootMotion; }
			set { m_ApplyRootMotion = value; }
		}

		/// <summary>Host side: the placeholder clip that plays while the parameter is on has an event that
		/// calls the method the given seconds after the clip starts.</summary>
		public void AddClipEvent(string parameter, string method, float time)
		{
			m_Clips.Add((parameter, method, time));
		}

		/// <summary>Turning a parameter on starts its clip; turning it off stops the clip's coming events.</summary>
		public void SetBool(string name, bool value)
		{
			parameters.TryGetValue(name, out bool wasOn);
			parameters[name] = value;
			if(!value) Engine.Unschedule(this, name);
			else if(!wasOn)
			{
				foreach(var clipEvent in m_Clips)
				{
					if(clipEvent.parameter == name) Engine.Schedule(this, name, clipEvent.method, clipEvent.time);
				}
			}
		}

		public void Rebind()
		{
			parameters.Clear();
			Engine.Unschedule(this, null);
		}
	}
}
