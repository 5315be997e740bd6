using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Audio sources by name, and what a sound controller does with them.
/// </summary>
public class BaseSoundController : MonoBehaviour
{
	public bool SoundOff;

	protected bool initialized;
	protected EnumSpinSystemType currentSpinSystemType;

	private const float VOLUME_DOWN_PER_SECOND = 0.1f;

	private readonly Dictionary<string, AudioSource> audioSources = new Dictionary<string, AudioSource>();
	private readonly Dictionary<string, Coroutine> fades = new Dictionary<string, Coroutine>();

	/// <summary>
	/// Builds the sources once every object of the scene is awake.
	/// </summary>
	public virtual void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Stops every source and every fade, so the sources start silent.
	/// </summary>
	public virtual void Initialize()
	{
		foreach (string audioSourceName in new List<string>(fades.Keys))
		{
			_StopFade(audioSourceName);
		}

		foreach (AudioSource audioSource in audioSources.Values)
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// Follows the spin system of the current spin; this runs before the handlers of the subclasses.
	/// </summary>
	public virtual void OnEnable()
	{
		SlotController.OnSpinBegin += _OnSpinSystemBegin;
	}

	public virtual void OnDisable()
	{
		SlotController.OnSpinBegin -= _OnSpinSystemBegin;
	}

	/// <summary>
	/// Gives the name its own source on this object, or sets the clip of the source it already has.
	/// </summary>
	protected void _InitializeAudioSource(string audioSourceName, AudioClip clip, float volume)
	{
		LogManager.D(this, "Initialize Audio Source : " + audioSourceName + " , Audio Clip : " + clip);

		AudioSource audioSource;

		if (audioSources.TryGetValue(audioSourceName, out audioSource) == false || audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSources[audioSourceName] = audioSource;
		}

		audioSource.clip = clip;
		audioSource.volume = volume;
	}

	/// <summary>
	/// Plays the source from its start, unless the sounds are off here or in the user's setting.
	/// </summary>
	protected void PlaySound(string audioSourceName, float volume, bool loop)
	{
		if (SoundOff)
		{
			return;
		}

		if (UserController.instance != null && UserController.instance.UserModel != null && !UserController.instance.UserModel.isSound)
		{
			return;
		}

		AudioSource audioSource = _GetAudioSource(audioSourceName);

		if (audioSource != null)
		{
			_StopFade(audioSourceName);
			audioSource.volume = volume;
			audioSource.loop = loop;
			audioSource.Play();
		}
	}

	/// <summary>
	/// Stops the source, after lowering it to silence over fadeTime when fade is set.
	/// </summary>
	protected void StopSound(string audioSourceName, float fadeTime, bool fade)
	{
		AudioSource audioSource = _GetAudioSource(audioSourceName);

		if (audioSource != null)
		{
			_Fade(audioSourceName, audioSource, fade ? fadeTime : 0f, 0f, audioSource.Stop);
		}
	}

	/// <summary>
	/// Pauses the source, after lowering it to silence over fadeTime when fade is set, then calls onPaused.
	/// </summary>
	protected void _Pause(string audioSourceName, float fadeTime, bool fade, Action<string> onPaused)
	{
		AudioSource audioSource = _GetAudioSource(audioSourceName);

		_Fade(audioSourceName, audioSource, fade ? fadeTime : 0f, 0f, delegate
			{
				if (audioSource != null)
				{
					audioSource.Pause();
				}

				if (onPaused != null)
				{
					onPaused(audioSourceName);
				}
			}
		);
	}

	/// <summary>
	/// Plays a paused source on, bringing it to the volume over fadeTime when fade is set, then calls onResumed.
	/// </summary>
	protected void _Resume(string audioSourceName, float volume, float fadeTime, bool fade, Action<string, float> onResumed)
	{
		AudioSource audioSource = _GetAudioSource(audioSourceName);

		if (audioSource != null)
		{
			audioSource.UnPause();
		}

		_Fade(audioSourceName, audioSource, fade ? fadeTime : 0f, volume, delegate
			{
				if (audioSource != null)
				{
					audioSource.volume = volume;
				}

				if (onResumed != null)
				{
					onResumed(audioSourceName, volume);
				}
			}
		);
	}

	/// <summary>
	/// Lowers the source a step towards silence; called once a frame, it fades the source out.
	/// </summary>
	protected void _VolumeDown(string audioSourceName)
	{
		AudioSource audioSource = _GetAudioSource(audioSourceName);

		if (audioSource != null && audioSource.volume > 0f)
		{
			audioSource.volume = Math.Max(0f, audioSource.volume - VOLUME_DOWN_PER_SECOND * Time.deltaTime);
		}
	}

	private void _OnSpinSystemBegin(EnumStripType stripType)
	{
		currentSpinSystemType = StripTypeHelper.ConvertEnumStripType(stripType);
	}

	private AudioSource _GetAudioSource(string audioSourceName)
	{
		AudioSource audioSource;

		if (string.IsNullOrEmpty(audioSourceName) == false && audioSources.TryGetValue(audioSourceName, out audioSource) && audioSource != null)
		{
			return audioSource;
		}

		LogManager.D(this, "No Audio Source : " + audioSourceName);

		return null;
	}

	/// <summary>
	/// Brings a playing source to the volume over fadeTime and then calls onFaded; with no fade time, or no
	/// playing source, it calls onFaded at once. A new fade of the name replaces the running one.
	/// </summary>
	private void _Fade(string audioSourceName, AudioSource audioSource, float fadeTime, float volume, Action onFaded)
	{
		if (audioSource != null)
		{
			_StopFade(audioSourceName);
		}

		if (fadeTime > 0f && audioSource != null && audioSource.isPlaying && gameObject.activeInHierarchy)
		{
			fades[audioSourceName] = StartCoroutine(_FadeRoutine(audioSourceName, audioSource, fadeTime, volume, onFaded));
		}
		else
		{
			onFaded();
		}
	}

	private IEnumerator _FadeRoutine(string audioSourceName, AudioSource audioSource, float fadeTime, float volume, Action onFaded)
	{
		float fromVolume = audioSource.volume;

		for (float time = 0f; time < fadeTime; time += Time.deltaTime)
		{
			audioSource.volume = fromVolume + (volume - fromVolume) * time / fadeTime;
			yield return null;
		}

		audioSource.volume = volume;
		fades.Remove(audioSourceName);
		onFaded();
	}

	private void _StopFade(string audioSourceName)
	{
		Coroutine fade;

		if (fades.TryGetValue(audioSourceName, out fade))
		{
			StopCoroutine(fade);
			fades.Remove(audioSourceName);
		}
	}
}
