/*
 * Serializable clips and volumes for a coin-counting sound and its stop sound. Both name methods
 * return fixed strings that read no field, so every instance reports the same two names.
 */
using UnityEngine;

[System.Serializable]
public class CoinCountingEffectSoundEntity
{
    private const string COIN_COUNTING_SOUND_NAME = "CoinCounting";
    private const string STOP_COIN_COUNTING_SOUND_NAME = "StopCoinCounting";

    public AudioClip coinCountingAudioClip;
    public AudioClip stopCoinCountingAudioClip;

    public float coinCountingAudioVolume = 0.7f;
    public float stopCoinCountingAudioVolume = 0.7f;

    public string GetCoinCountingAudioSourceName()
    {
        return COIN_COUNTING_SOUND_NAME;
    }

    public string GetStopCoinCountingAudioSourceName()
    {
        return STOP_COIN_COUNTING_SOUND_NAME;
    }
}
