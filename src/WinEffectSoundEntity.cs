/*
 * Serializable clips and volumes for three tiers of win effect: normal, big and ultra. Each name
 * method returns a fixed string that reads no field, so every instance reports the same three
 * source names whichever clips are assigned.
 */
using UnityEngine;

[System.Serializable]
public class WinEffectSoundEntity
{
    private const string WIN_EFFECT_SOUND_NAME = "WinEffectSound";
    private const string BIG_WIN_EFFECT_SOUND_NAME = "BigWinEffectSound";
    private const string ULTRA_WIN_EFFECT_SOUND_NAME = "UltraWinEffectSound";

    public AudioClip winEffectAudioClip;
    public AudioClip bigWinEffectAudioClip;
    public AudioClip ultraWinEffectAudioClip;

    public float winEffectAudioVolume = 0.7f;
    public float bigWinEffectAudioVolume = 0.7f;
    public float ultraWinEffectAudioVolume = 0.7f;

    public string GetWinEffectAudioSourceName()
    {
        return WIN_EFFECT_SOUND_NAME;
    }

    public string GetBigWinEffectAudioSourceName()
    {
        return BIG_WIN_EFFECT_SOUND_NAME;
    }

    public string GetUltraWinEffectAudioSourceName()
    {
        return ULTRA_WIN_EFFECT_SOUND_NAME;
    }
}
