/*
 * Plays the buttons' click sound: Initialize makes the CLICK audio source only when a clip is set,
 * and Play sends each AUDIO_TYPE to its source and volume, not looping.
 */
using UnityEngine;

/// <summary>
/// The sounds of the buttons.
/// </summary>
public class EventSoundController : BaseSoundController
{
	public enum AUDIO_TYPE
	{
		CLICK
	}

	public static EventSoundController instance;

	public readonly string clickAudioSourceName = "CLICK";
	public float clickAudioVolume = 0.7f;
	public AudioClip clickAudioClip;

	/// <summary>
	/// The first instance to wake stays the static one.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public override void Initialize()
	{
		initialized = false;

		base.Initialize();

		if (clickAudioClip != null)
		{
			_InitializeAudioSource(clickAudioSourceName, clickAudioClip, clickAudioVolume);
		}

		initialized = true;
	}

	public void Play(AUDIO_TYPE audioType)
	{
		switch (audioType)
		{
		case AUDIO_TYPE.CLICK:
			PlaySound(clickAudioSourceName, clickAudioVolume, false);
			break;
		}
	}
}
