/*
 * Serializable stage background sound chosen by a NORMAL, LOOP or PATTERN mode. GetAudioClip and
 * GetAudioSourceName switch on the same mode, so the clip and source name stay paired, and in
 * PATTERN mode both follow the current pattern index. The pause and resume flags and the loop
 * delay are stored here and exposed through properties, but no method in this class reads them.
 */
using UnityEngine;

[System.Serializable]
public class StageSoundEntity
{
    public StageSoundEntity.SPIN_SOUND_TYPE spinSoundType;

    public AudioClip normalSoundAudioClip;
    public AudioClip loopSoundAudioClip;

    public AudioClip[] patternSoundAudioClip;

    /// <summary>
    /// Position in the pattern array used only in PATTERN mode; nothing in this class advances or
    /// wraps it.
    /// </summary>
    private int currentPatternSoundIndex = 0;

    private bool isPause = false;
    private bool isResume = false;

    public float loopSoundDelayTime = 2f;
    public float audioVolume = 0.3f;

    public enum SPIN_SOUND_TYPE
    {
		NORMAL = 0,
        LOOP = 1,
        PATTERN = 2
    }

    public int CurrentPatternSoundIndex
    {
        get { return currentPatternSoundIndex; }
        set { currentPatternSoundIndex = value; }
    }

    public float LoopSoundDelayTime
    {
        get { return loopSoundDelayTime; }
        set { loopSoundDelayTime = value; }
    }

    public AudioClip GetAudioClip()
    {
        switch (spinSoundType)
        {
			case StageSoundEntity.SPIN_SOUND_TYPE.LOOP:
                return loopSoundAudioClip;

			case StageSoundEntity.SPIN_SOUND_TYPE.NORMAL:
                return normalSoundAudioClip;

			case StageSoundEntity.SPIN_SOUND_TYPE.PATTERN:
                // Reads the pattern array at the current index, which must lie inside the array.
                return patternSoundAudioClip[currentPatternSoundIndex];

            // Reached only for a value outside the three named members, such as one cast from an
            // integer.
            default:
                return null;
        }
    }

    public string GetAudioSourceName()
    {
        switch (spinSoundType)
        {
			case StageSoundEntity.SPIN_SOUND_TYPE.LOOP:
				return StageSoundEntity.SPIN_SOUND_TYPE.LOOP.ToString();

			case StageSoundEntity.SPIN_SOUND_TYPE.NORMAL:
				return StageSoundEntity.SPIN_SOUND_TYPE.NORMAL.ToString();

			case StageSoundEntity.SPIN_SOUND_TYPE.PATTERN:
				// Appends the pattern index, so index 2 gives "PATTERN2"; the other modes return
				// the bare enum name, so each pattern clip gets its own source name.
				return  StageSoundEntity.SPIN_SOUND_TYPE.PATTERN.ToString() + currentPatternSoundIndex;

            default:
                return null;
        }
    }

    public bool IsPause
    {
        get { return isPause; }
        set { isPause = value; }
    }

    public bool IsResume
    {
        get { return isResume; }
        set { isResume = value; }
    }
}
