/*
 * Serializable sound settings for matched-line effects: one clip and volume each for the bonus,
 * scatter and wild icons, plus a list of per-symbol entries for ordinary lines. The icon volumes
 * default to 1 rather than 0.7, and the icon name methods return fixed strings. The public list
 * field and its property read and write the same storage.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MatchLineEffectSoundEntity
{
    private const string BONUS_ICON_AUDIO_NAME = "BonusIconAudio";
    private const string SCATTER_ICON_AUDIO_NAME = "ScatterIconAudio";
    private const string WILD_ICON_AUDIO_NAME = "WildIconAudio";
	
	public AudioClip bonusIconAudioClip;
    public AudioClip scatterIconAudioClip;
    public AudioClip wildIconAudioClip;

    public float bonusIconAudioVolume = 1f;
    public float scatterIconAudioVolume = 1f;
    public float wildIconAudioVolume = 1f;

	public List<NormalLineEffectSoundEntity> normalMatchLineSoundList;

   	public List<NormalLineEffectSoundEntity> NormalMatchLineSoundList
	{
		get { return normalMatchLineSoundList; }
		set { normalMatchLineSoundList = value; }
	}

    public string GetBonusIconAudioSourceName()
    {
        return BONUS_ICON_AUDIO_NAME;
    }

    public string GetScatterIconAudioSourceName()
    {
        return SCATTER_ICON_AUDIO_NAME;
    }

    public string GetWildIconAudioSourceName()
    {
        return WILD_ICON_AUDIO_NAME;
    }

	/// <summary>
	/// Linear scan that returns the first entry whose symbolID matches, so with duplicate IDs the
	/// later entries are never returned; with no match or an empty list it returns null.
	/// </summary>
	public NormalLineEffectSoundEntity GetNormalLineMatchEffectSoundEntity(int symbolID)
	{
		for (int i = 0; i < normalMatchLineSoundList.Count; i++)
		{
			if (normalMatchLineSoundList[i].symbolID == symbolID)
			{
				return normalMatchLineSoundList[i];
			}
		}

		return null;
	}
	
}
