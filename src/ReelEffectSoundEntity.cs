/*
 * Serializable reel sounds for one spin-system type. Reel start, reel effect, effect stop and stop
 * each have a clip array cycled by its own index, and fail-stop has a single clip. Each name
 * getter and its matching clip getter read the same index, so a name stays paired with its clip
 * until the matching Increment method moves that index to the next clip. Names join the
 * spin-system type, a fixed prefix, the reel index and, except for fail-stop, the current clip
 * index, so each reel and clip slot gets its own source name.
 */
using UnityEngine;

[System.Serializable]
public class ReelEffectSoundEntity
{
    private const string REEL_START_SOUND_PREFIX = "ReelStart";
    private const string REEL_EFFECT_SOUND_PREFIX = "ReelEffect";
    private const string REEL_EFFECT_STOP_SOUND_PREFIX = "ReelEffectStop";
    private const string REEL_EFFECT_FAIL_STOP_SOUND_PREFIX = "ReelEffectFailStop";
    private const string REEL_STOP_SOUND_PREFIX = "ReelStop";
	
	public EnumSpinSystemType spinSystemType;


	/// <summary>
	/// Each array is read at its own current index below, so it needs at least one clip before its
	/// clip getter is called.
	/// </summary>
	public AudioClip[] reelStartAudioClip;
    public AudioClip[] reelEffectAudioClip;
    public AudioClip[] reelEffectStopAudioClip;
    public AudioClip reelEffectFailStopAudioClip;
    public AudioClip[] reelStopAudioClip;

	/// <summary>
	/// Cycling positions into the clip arrays, starting at 0; a value set through a property must
	/// lie between 0 and the array length minus one for the matching clip getter to index
	/// correctly.
	/// </summary>
	private int currentReelStartAudioSourceIndex = 0;
    private int currentReelEffectAudioSourceIndex = 0;
    private int currentReelEffectStopAudioSourceIndex = 0;
    private int currentReelStopAudioSourceIndex = 0;

    public float reelStartAudioVolume = 0.7f;
    public float reelEffectAudioVolume = 0.7f;
    public float reelEffectStopAudioVolume = 0.7f;
    public float reelEffectFailStopAudioVolume = 0.7f;
    public float reelStopAudioVolume = 0.7f;

	public int CurrentReelStartAudioSourceIndex
	{
		get { return currentReelStartAudioSourceIndex; }
		set { currentReelStartAudioSourceIndex = value; }
	}

    public int CurrentReelEffectAudioSourceIndex
    {
        get { return currentReelEffectAudioSourceIndex; }
        set { currentReelEffectAudioSourceIndex = value; }
    }

    public int CurrentReelEffectStopAudioSourceIndex
    {
        get { return currentReelEffectStopAudioSourceIndex; }
        set { currentReelEffectStopAudioSourceIndex = value; }
    }

	public int CurrentReelStopAudioSourceIndex
	{
		get { return currentReelStopAudioSourceIndex; }
		set { currentReelStopAudioSourceIndex = value; }
	}

	/// <summary>
	/// For spin type T, reel 2 and start index 1 this gives "TReelStart21". A null or empty start
	/// array yields an empty string instead of a name.
	/// </summary>
	public string GetReelStartAudioSourceName(int reelIndex)
	{
		if (reelStartAudioClip != null && reelStartAudioClip.Length > 0)
		{
			return string.Format("{0}{1}{2}{3}", spinSystemType.ToString(), REEL_START_SOUND_PREFIX, reelIndex, currentReelStartAudioSourceIndex);
		}
		
		return string.Empty;
	}
	
	public AudioClip GetReelStartAudioClip()
	{
		return reelStartAudioClip[currentReelStartAudioSourceIndex];
	}

	/// <summary>
	/// Adds one and wraps by subtracting the length once, so with 3 clips the index runs 0, 1, 2,
	/// 0; a single subtraction is enough while the index starts inside the array.
	/// </summary>
	public void IncrementReeStartAudioSourceIndex()
	{
		currentReelStartAudioSourceIndex = currentReelStartAudioSourceIndex +  1;

		if (currentReelStartAudioSourceIndex >= reelStartAudioClip.Length)
		{
			currentReelStartAudioSourceIndex -= reelStartAudioClip.Length;
		}
	}

    /// <summary>
    /// Unlike the start name, this builds the name without checking the effect array first.
    /// </summary>
    public string GetReelEffectAudioSourceName(int reelIndex)
    {
        return string.Format("{0}{1}{2}{3}", spinSystemType.ToString(), REEL_EFFECT_SOUND_PREFIX, reelIndex, currentReelEffectAudioSourceIndex);
    }

	public AudioClip GetReelEffectAudioClip()
	{
        return reelEffectAudioClip[currentReelEffectAudioSourceIndex];
	}

    /// <summary>
    /// Same wrap as the start index: with 2 effect clips the index alternates 0, 1, 0.
    /// </summary>
    public void IncrementReeEffectAudioSourceIndex()
    {
        currentReelEffectAudioSourceIndex = currentReelEffectAudioSourceIndex + 1;

        if (currentReelEffectAudioSourceIndex >= reelEffectAudioClip.Length)
        {
            currentReelEffectAudioSourceIndex -= reelEffectAudioClip.Length;
        }
    }

    public string GetReelEffectStopAudioSourceName(int reelIndex)
    {
        return string.Format("{0}{1}{2}{3}", spinSystemType.ToString(), REEL_EFFECT_STOP_SOUND_PREFIX, reelIndex, currentReelEffectStopAudioSourceIndex);
    }

    /// <summary>
    /// Has no clip index because there is only one fail-stop clip, so reel 3 gives
    /// "TReelEffectFailStop3" for spin type T.
    /// </summary>
    public string GetReelEffectFailStopAudioSourceName(int reelIndex)
    {
        return string.Format("{0}{1}{2}", spinSystemType.ToString(), REEL_EFFECT_FAIL_STOP_SOUND_PREFIX, reelIndex);
    }

    public AudioClip GetReelEffectFailStopAudioClip()
    {
        return reelEffectFailStopAudioClip;
    }

    public AudioClip GetReelEffectStopAudioClip()
    {
        return reelEffectStopAudioClip[currentReelEffectStopAudioSourceIndex];
    }

    /// <summary>
    /// Wraps the effect-stop index over the effect-stop array the same way, independent of the
    /// effect index.
    /// </summary>
    public void IncrementReeEffectStopAudioSourceIndex()
    {
        currentReelEffectStopAudioSourceIndex = currentReelEffectStopAudioSourceIndex + 1;

        if (currentReelEffectStopAudioSourceIndex >= reelEffectStopAudioClip.Length)
        {
            currentReelEffectStopAudioSourceIndex -= reelEffectStopAudioClip.Length;
        }
    }

	/// <summary>
	/// Same layout as the start name, e.g. "TReelStop40" for reel 4 at index 0, with no empty-array
	/// check.
	/// </summary>
	public string GetReelStopAudioSourceName(int reelIndex)
	{
		return string.Format("{0}{1}{2}{3}", spinSystemType.ToString(), REEL_STOP_SOUND_PREFIX, reelIndex, currentReelStopAudioSourceIndex);
	}
	
	public AudioClip GetReelStopAudioClip()
	{
		return reelStopAudioClip[currentReelStopAudioSourceIndex];
	}

	/// <summary>
	/// Wraps the stop index over the stop array, so each call moves to the next stop clip.
	/// </summary>
	public void IncrementReeStopAudioSourceIndex()
	{
		currentReelStopAudioSourceIndex = currentReelStopAudioSourceIndex +  1;

		if (currentReelStopAudioSourceIndex >= reelStopAudioClip.Length)
		{
			currentReelStopAudioSourceIndex -= reelStopAudioClip.Length;
		}
	}
}
