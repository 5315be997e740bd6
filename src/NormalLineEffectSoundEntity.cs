using UnityEngine;

/// <summary>
/// The sound of a matched line of one symbol. Source names join a prefix and the symbol ID, for
/// example "NormalLine_3".
/// </summary>
[System.Serializable]
public class NormalLineEffectSoundEntity
{
	private const string NORMAL_LINE_AUDIO_PREFIX = "NormalLine_";

	public int symbolID;
	public AudioClip audioClip;
	public float volume = 1f;

	public string GetAudioSourceName()
	{
		return NORMAL_LINE_AUDIO_PREFIX + symbolID;
	}
}
