/*
 * Serializable take-popup and apply-direct clips, each with a volume, for one character type that
 * defaults to Nara. Each name method appends a fixed suffix to the enum name, so Nara gives
 * "Nara_TAKE_POPUP" and "Nara_APPLY_DIRECT".
 */
using UnityEngine;

[System.Serializable]
public class CharacterTakeSoundEntity
{
	public EnumCharacterType characterType = EnumCharacterType.Nara;
	
	public AudioClip takePopupAudioClip;
	public AudioClip applyDirectAudioClip;

	public float takePopupAudioVolume = 0.7f;
	public float applyDirectAudioVolume = 0.7f;

    public const string takePopupPostfix = "_TAKE_POPUP";
    public const string applyDirectPostfix = "_APPLY_DIRECT";

	public string GetTakePopupAudioSourceName()
	{
		return string.Format("{0}{1}", characterType.ToString(), takePopupPostfix);
	}

	public string GetApplyDirectAudioSourceName()
	{
		return string.Format("{0}{1}", characterType.ToString(), applyDirectPostfix);
	}
}
