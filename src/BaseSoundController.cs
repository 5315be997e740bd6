using UnityEngine;

using System;

/// <summary>
/// Audio sources by name, and what a sound controller does with them.
/// </summary>
public class BaseSoundController : MonoBehaviour
{
	public bool SoundOff;

	protected bool initialized;
	protected EnumSpinSystemType currentSpinSystemType;

	public virtual void Initialize()
	{
		// pending #6
	}

	public virtual void OnEnable()
	{
		// pending #6
	}

	public virtual void OnDisable()
	{
		// pending #6
	}

	protected void _InitializeAudioSource(string audioSourceName, AudioClip clip, float volume)
	{
		// pending #6
	}

	protected void PlaySound(string audioSourceName, float volume, bool loop)
	{
		// pending #6
	}

	protected void StopSound(string audioSourceName, float fadeTime, bool flag)
	{
		// pending #6
	}

	protected void _Pause(string audioSourceName, float fadeTime, bool flag, Action<string> onPaused)
	{
		// pending #6
	}

	protected void _Resume(string audioSourceName, float volume, float fadeTime, bool flag, Action<string, float> onResumed)
	{
		// pending #6
	}

	protected void _VolumeDown(string audioSourceName)
	{
		// pending #6
	}
}
