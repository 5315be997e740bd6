/*
 * Serializable sound settings for one character type, OWN or FRIEND, holding an idle, a ready and
 * an attack clip, each with its own volume. Each name method appends a fixed suffix to the enum
 * name, so OWN gives "OWN_IDLE", "OWN_READY" and "OWN_ATTACK", and FRIEND gives "FRIEND_IDLE" and
 * so on.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSoundEntity
{
	public CharacterSoundEntity.CHARACTER_TYPE characterType;
	
	public AudioClip idleAudioClip;
	public AudioClip readyAudioClip;
	public AudioClip attackAudioClip;

	public float idleAudioVolume = 0.7f;
	public float readyAudioVolume = 0.7f;
	public float attackAudioVolume = 0.7f;

	public const string idlePostfix = "_IDLE";
	public const string readyPostfix = "_READY";
	public const string attackPostfix = "_ATTACK";

	public string GetIdleAudioSourceName()
	{
		return string.Format("{0}{1}", characterType.ToString(), idlePostfix);
	}

	public string GetReadyAudioSourceName()
	{
		return string.Format("{0}{1}", characterType.ToString(), readyPostfix);
	}

	public string GetAttackAudioSourceName()
	{
		return string.Format("{0}{1}", characterType.ToString(), attackPostfix);
	}

	public enum CHARACTER_TYPE
	{
		OWN = 0,
		FRIEND = 1
	}
}
