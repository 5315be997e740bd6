using UnityEngine;

/// <summary>
/// The sounds of the bonus game: its music from the title to the result, in place of the stage's music,
/// which SlotController turns on again when the round ends, and the sound of each revealed score or miss.
/// </summary>
public class BonusGameSystemSoundController : BaseSoundController
{
	public static BonusGameSystemSoundController instance;

	public readonly string bonusGameAudioSourceName = "BONUS_GAME";
	public float bonusGameAudioVolume = 1f;
	public AudioClip bonusGameAudioClip;

	public readonly string scoreAudioSourceName = "BONUS_GAME_SCORE";
	public float scoreAudioVolume = 1f;
	public AudioClip scoreAudioClip;

	public readonly string missAudioSourceName = "BONUS_GAME_MISS";
	public float missAudioVolume = 1f;
	public AudioClip missAudioClip;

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

		if (bonusGameAudioClip != null)
		{
			_InitializeAudioSource(bonusGameAudioSourceName, bonusGameAudioClip, bonusGameAudioVolume);
		}

		if (scoreAudioClip != null)
		{
			_InitializeAudioSource(scoreAudioSourceName, scoreAudioClip, scoreAudioVolume);
		}

		if (missAudioClip != null)
		{
			_InitializeAudioSource(missAudioSourceName, missAudioClip, missAudioVolume);
		}

		initialized = true;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		BonusGameView.OnShowBonusTitle += HandleOnShowBonusTitle;
		SymbolsEffectController.OnStartSymbolEffect += HandleOnStartSymbolEffect;
		BonusGameSpinSystemController.OnShowBonusGameResult += HandleOnShowBonusGameResult;
		MultiplyWildBonusGameSpinSystemController.OnShowBonusGameResult += HandleOnShowBonusGameResult;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		BonusGameView.OnShowBonusTitle -= HandleOnShowBonusTitle;
		SymbolsEffectController.OnStartSymbolEffect -= HandleOnStartSymbolEffect;
		BonusGameSpinSystemController.OnShowBonusGameResult -= HandleOnShowBonusGameResult;
		MultiplyWildBonusGameSpinSystemController.OnShowBonusGameResult -= HandleOnShowBonusGameResult;
	}

	private void HandleOnShowBonusTitle()
	{
		StageSoundController.instance.SoundOff = true;
		PlaySound(bonusGameAudioSourceName, bonusGameAudioVolume, true);
	}

	private void HandleOnStartSymbolEffect(BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE effectType)
	{
		if (effectType == BonusGameResultSymbolEffectView.BONUS_EFFECT_TYPE.MISS)
		{
			PlaySound(missAudioSourceName, missAudioVolume, false);
		}
		else
		{
			PlaySound(scoreAudioSourceName, scoreAudioVolume, false);
		}
	}

	/// <summary>
	/// The music ends with the round; the title turns the sounds on again for the next one.
	/// </summary>
	private void HandleOnShowBonusGameResult(BonusGameResult bonusGameResult)
	{
		StopSound(bonusGameAudioSourceName, 1f, true);
		SoundOff = true;
	}
}
