/*
 * Plays a slot stage's audio in response to game events. Initialize registers named audio sources
 * for the stage music, the per-reel start, stop and effect sounds, the win tiers, coin counting,
 * line matches and a set of one-off effects. OnEnable and OnDisable attach the handlers to static
 * events on the slot, reel, view and popup classes. Each handler then plays or stops sources by
 * the same names used at registration. The IsPause and IsResume flags on stageSoundEntity are
 * shared by the win effects, ad popups, title screens and the idle timer in Update, and any of
 * these may set or reset them. The per-spin bonus fields are reset in OnSpinBegin and read by the
 * reel-stop and interrupt handlers.
 */
using UnityEngine;
using System;

#region StageSoundController
public class StageSoundController : BaseSoundController
{
	#region Instance
	/// <summary>
	/// Awake assigns this only while it is still null, so the first instance to wake is the one
	/// kept here.
	/// </summary>
	public static StageSoundController instance;
	#endregion

	#region SET - Custom Entity
	/// <summary>
	/// Per-category sound settings. Each entity supplies the clips and volumes, plus the names its
	/// sources are registered and played under.
	/// </summary>
	[Header ("--------------------------")]
	#endregion
	public StageSoundEntity stageSoundEntity;
	public ReelEffectSoundEntity reelEffectSoundEntity;
	public WinEffectSoundEntity winEffectSoundEntity;
	public CoinCountingEffectSoundEntity coinCountingEffectSoundEntity;
	public MatchLineEffectSoundEntity matchLineEffectSoundEntity;

	#region SET - Additional Audio Clips
	/// <summary>
	/// Each fixed source name is passed to _InitializeAudioSource and later to PlaySound/StopSound.
	/// Changing one of these names changes which registered source its handler plays.
	/// </summary>
	public readonly string bonusSymbolAnimationAudioSourceName = "BONUS_ICON_ANIMATION";
	public float bonusSymbolAnimationVolume = 0.7f;
	public AudioClip bonusSymbolAnimationAudioClip;

	public readonly string freeSpinBombClickAudioSourceName = "FREE_SPIN_BOMB_CLICK";
	public float freeSpinBombClickAudioVolume = 0.7f;
	public AudioClip freeSpinBombClickAudioClip;

	public readonly string randomBoxSymbolAudioSourceName = "RANDOM_BOX_SYMBOL";
	public float randomBoxSymbolVolume = 0.7f;
	public AudioClip randomBoxSymbolAudioClip;

	public readonly string symbolBoomEffectAudioSourceName = "SYMBOL_BOOM_EFFECT";
	public float symbolBoomEffectAudioVolume = 0.7f;
	public AudioClip symbolBoomEffectAudioClip;

	public readonly string randomGameSelectingAudioSourceName = "RANDOM_GAME_SELECTING";
	public float randomGameSelectingAudioVolume = 0.7f;
	public AudioClip randomGameSelectingAudioClip;

	public readonly string randomGameSelectedAudioSourceName = "RANDOM_GAME_SELECTED";
	public float randomGameSelectedAudioVolume = 0.7f;
	public AudioClip randomGameSelectedAudioClip;
    #endregion

	/// <summary>
	/// Seconds spent idle with a looping stage sound and no pause or resume running. Update adds to
	/// it, and HandleOnChangeSlotState sets it back to 0 whenever the slot becomes IDLE.
	/// </summary>
	private float nothingHappeningTime;
	/// <summary>
	/// The object passed to LogManager.D as the log context.
	/// </summary>
	private GameObject currentGameObject;
	/// <summary>
	/// The reel-effect source name last started by BonusableReelEffect. HandleOnSpinInterrupted
	/// stops it, and it is empty after OnSpinBegin.
	/// </summary>
	private string currentBonusableAudioSourceName;
	/// <summary>
	/// Set when reel index 2 shows a bonus symbol. While it stays set, each later reel that stops
	/// is also checked for one, and the first reel without a bonus symbol clears it.
	/// </summary>
	private bool keepGoingBonusSymbolEffect;
	/// <summary>
	/// The reel last given a bonusable effect, with -1 meaning none this spin. OnReelSpinStop plays
	/// the fail-stop sound for that reel when it lands without a bonus symbol.
	/// </summary>
	private int bonusableReelIndex = -1;
   
    #region Action : Sound
    /// <summary>
    /// Raised after the win and coin-counting sounds start, and raised again after they stop.
    /// </summary>
    public static event Action OnStartedWinEffectSound;
	public static event Action OnStoppedWinEffectSound;
	#endregion

	public void Awake ()
	{
		// If a second instance wakes while one is already held, it leaves the static reference
		// unchanged but still runs normally.
		if (instance == null)
		{
			instance = this;
		}
		
		// gameObject is cached here so the log calls in the win handlers can use it.
		currentGameObject = gameObject;
	}

	public void Update ()
	{
		// The idle fade only applies to the LOOP spin sound while the slot sits IDLE.
		if (SlotController.instance.CurrentSlotState == SlotState.IDLE && stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
		{
			// Volume Down
			if (stageSoundEntity.LoopSoundDelayTime <= nothingHappeningTime)
			{
				// Once the timer reaches LoopSoundDelayTime it stops increasing, so this branch
				// runs every frame until the state changes. For example, with a 5s delay at 60fps
				// it starts after about 300 idle frames.
				_VolumeDown (stageSoundEntity.GetAudioSourceName());
			}
			else if (stageSoundEntity.IsPause == false && stageSoundEntity.IsResume == false)
			{
				// The timer pauses while a pause or resume of the stage sound is in progress.
				nothingHappeningTime += Time.deltaTime;
			}
		}
	}

	public override void Initialize ()
	{
		// initialized stays false through base setup and every registration below, and only
		// becomes true after all of them finish.
		initialized = false;

		base.Initialize ();

		// 세부 사운드에 대한 초기화
		_InitializeStageSound ();
		// Each reel-related source is registered per reel, for reel indices 1 through
		// numberOfReels.
		_InitializeReelSound ();
        _InitializeWinEffectSound ();
        _InitializeCoinCountingEffectSound ();
		_InitializeMatchLineSound ();


        // Each optional clip gets a source only when it is assigned. A handler for an unassigned
        // clip then asks PlaySound for a name that was never registered here.
        if (bonusSymbolAnimationAudioClip != null)
        {
            _InitializeAudioSource(bonusSymbolAnimationAudioSourceName, bonusSymbolAnimationAudioClip, bonusSymbolAnimationVolume);
        }

        if (freeSpinBombClickAudioClip != null)
        {
            _InitializeAudioSource(freeSpinBombClickAudioSourceName, freeSpinBombClickAudioClip, freeSpinBombClickAudioVolume);
        }

        if (randomBoxSymbolAudioClip != null)
        {
            _InitializeAudioSource(randomBoxSymbolAudioSourceName, randomBoxSymbolAudioClip, randomBoxSymbolVolume);
        }

        if (symbolBoomEffectAudioClip != null)
        {
            _InitializeAudioSource(symbolBoomEffectAudioSourceName, symbolBoomEffectAudioClip, symbolBoomEffectAudioVolume);
        }

        if (randomGameSelectingAudioClip != null)
        {
            _InitializeAudioSource(randomGameSelectingAudioSourceName, randomGameSelectingAudioClip, randomGameSelectingAudioVolume);
        }

        if (randomGameSelectedAudioClip != null)
        {
            _InitializeAudioSource(randomGameSelectedAudioSourceName, randomGameSelectedAudioClip, randomGameSelectedAudioVolume);
        }

        initialized = true;
	}

    public override void OnEnable()
	{
		base.OnEnable ();
        // Every += in this method has a matching -= in OnDisable. A handler added here without its
        // removal there would stay attached to a static event after this component is disabled.
        SlotController.OnSpinBegin += OnSpinBegin;
		ReelController.OnReelSpinBegin += OnReelSpinStart;
        ReelController.OnReelStopEffect += OnReelSpinStop;
        SlotController.OnBonusableEffect += BonusableReelEffect;
        SlotController.OnSpinStop += OnSpinStop;
		SlotController.OnChangeSlotState += HandleOnChangeSlotState;
		SlotWinEffectController.OnStartWinEffect += OnStartWinEffect;
		SlotWinEffectController.OnStopWinEffect += OnStopWinEffect;
		SlotController.OnStartBonusSymbolMatchEffect += OnStartBonusSymbolMatchEffect;
		SlotController.OnStartEachLineMatchEffect += OnStartEachLineMatchEffect;
		ChanceSystemView.OnShowChanceTitle += HandleOnShowChanceTitle;
		BonusGameView.OnShowBonusTitle += HandleOnShowBonusTitle;
		// Free-spin titles reuse the bonus-title handler, so both stop the stage sound the same
		// way.
		FreeSpinSystemView.OnShowFreeSpinTitle += HandleOnShowBonusTitle;
		BossSystemView.OnShowBossTitle += HandleOnShowBossTitle;
		SlotController.OnSpinInterrupted += HandleOnSpinInterrupted;
		NormalSpinSystemController.OnShowBonusSymbolAnimation += HandleOnShowBonusSymbolAnimation;
		ChanceSpinSystemController.OnShowBonusSymbolAnimation += HandleOnShowBonusSymbolAnimation;
		PopupAdViewResultController.OnStartAdViewResult += HandleOnStartAdViewResult;
		PopupAdViewResultController.OnFinishAdViewResult += HandleOnFinishAdViewResult;
		FreeSpinSymbolEffectView.OnEffectBombFire += HandleOnClickEventOccured;
		SymbolsEffectController.OnShowRandomBoxSymbol += HandleOnShowRandomBoxSymbol;
		SymbolsEffectController.OnShowSymbolBoomEffect += HandleOnShowSymbolBoomEffect;
		RandomGameView.OnShowRandomGameSelecting += HandleOnShowRandomGameSelecting;
		RandomGameView.OnShowRandomGameSelected += HandleOnShowRandomGameSelected;
    }

    public override void OnDisable()
	{
		base.OnDisable ();
        SlotController.OnSpinBegin -= OnSpinBegin;
		ReelController.OnReelSpinBegin -= OnReelSpinStart;
        ReelController.OnReelStopEffect -= OnReelSpinStop;
        SlotController.OnBonusableEffect -= BonusableReelEffect;
        SlotController.OnSpinStop -= OnSpinStop;
		SlotController.OnChangeSlotState -= HandleOnChangeSlotState;
		SlotWinEffectController.OnStartWinEffect -= OnStartWinEffect;
		SlotWinEffectController.OnStopWinEffect -= OnStopWinEffect;
		SlotController.OnStartBonusSymbolMatchEffect -= OnStartBonusSymbolMatchEffect;
		SlotController.OnStartEachLineMatchEffect -= OnStartEachLineMatchEffect;
		ChanceSystemView.OnShowChanceTitle -= HandleOnShowChanceTitle;
		BonusGameView.OnShowBonusTitle -= HandleOnShowBonusTitle;
		FreeSpinSystemView.OnShowFreeSpinTitle -= HandleOnShowBonusTitle;
		BossSystemView.OnShowBossTitle -= HandleOnShowBossTitle;
		SlotController.OnSpinInterrupted -= HandleOnSpinInterrupted;
		NormalSpinSystemController.OnShowBonusSymbolAnimation -= HandleOnShowBonusSymbolAnimation;
		ChanceSpinSystemController.OnShowBonusSymbolAnimation -= HandleOnShowBonusSymbolAnimation;
		PopupAdViewResultController.OnStartAdViewResult -= HandleOnStartAdViewResult;
		PopupAdViewResultController.OnFinishAdViewResult -= HandleOnFinishAdViewResult;
		FreeSpinSymbolEffectView.OnEffectBombFire -= HandleOnClickEventOccured;
		SymbolsEffectController.OnShowRandomBoxSymbol -= HandleOnShowRandomBoxSymbol;
		SymbolsEffectController.OnShowSymbolBoomEffect -= HandleOnShowSymbolBoomEffect;
		RandomGameView.OnShowRandomGameSelecting -= HandleOnShowRandomGameSelecting;
		RandomGameView.OnShowRandomGameSelected -= HandleOnShowRandomGameSelected;
	}

	private void _InitializeStageSound ()
	{
		// Non-pattern types register a single stage source. PATTERN registers one source per entry
		// in patternSoundAudioClip.
		if (stageSoundEntity.spinSoundType != StageSoundEntity.SPIN_SOUND_TYPE.PATTERN)
		{
			if (stageSoundEntity.GetAudioClip () != null)
			{
				_InitializeAudioSource (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.GetAudioClip (), stageSoundEntity.audioVolume);
			}
		}
		else
		{
			for (int i = 0; i < stageSoundEntity.patternSoundAudioClip.Length; i++)
			{
				// A null clip at the current pattern index is skipped, but the index still
				// advances below.
				if (stageSoundEntity.GetAudioClip () != null)
				{
					_InitializeAudioSource (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.GetAudioClip (), stageSoundEntity.audioVolume);
				}

				// Advancing the pattern index once per clip, empty or not, wrapping at the array
				// length, registers every pattern clip under its own name; with 3 clips starting at
				// 0 the index goes 1, 2, then 3 wraps to 0, so it ends where it began.
				stageSoundEntity.CurrentPatternSoundIndex++;

				if (stageSoundEntity.CurrentPatternSoundIndex >= stageSoundEntity.patternSoundAudioClip.Length)
				{
					stageSoundEntity.CurrentPatternSoundIndex -= stageSoundEntity.patternSoundAudioClip.Length;
				}
			}
		}
	}

    private void _InitializeReelSound ()
	{
		// For every reel, one source is registered per clip in the array, and the entity's
		// rotating index advances after each. With 5 reels and 3 start clips this makes 15
		// registrations.
		for (int i = 1; i <= SlotController.instance.commonConfiguration.numberOfReels; i++)
		{
			if (reelEffectSoundEntity.reelStartAudioClip != null && reelEffectSoundEntity.reelStartAudioClip.Length > 0)
			{
				for (int j = 0; j < reelEffectSoundEntity.reelStartAudioClip.Length; j++)
				{
					_InitializeAudioSource (reelEffectSoundEntity.GetReelStartAudioSourceName (i), reelEffectSoundEntity.GetReelStartAudioClip (), reelEffectSoundEntity.reelStartAudioVolume);
					reelEffectSoundEntity.IncrementReeStartAudioSourceIndex ();
				}
			}
		}

		for (int i = 1; i <= SlotController.instance.commonConfiguration.numberOfReels; i++)
		{
			if (reelEffectSoundEntity.reelEffectAudioClip != null && reelEffectSoundEntity.reelEffectAudioClip.Length > 0)
			{
                for (int j = 0; j < reelEffectSoundEntity.reelEffectAudioClip.Length; j++)
				{
					_InitializeAudioSource (reelEffectSoundEntity.GetReelEffectAudioSourceName (i), reelEffectSoundEntity.GetReelEffectAudioClip (), reelEffectSoundEntity.reelEffectAudioVolume);
					reelEffectSoundEntity.IncrementReeEffectAudioSourceIndex ();
				}
			}
		}

		for (int i = 1; i <= SlotController.instance.commonConfiguration.numberOfReels; i++)
		{
			if (reelEffectSoundEntity.reelEffectStopAudioClip != null && reelEffectSoundEntity.reelEffectStopAudioClip.Length > 0)
			{
				for (int j = 0; j < reelEffectSoundEntity.reelEffectStopAudioClip.Length; j++)
				{
					_InitializeAudioSource (reelEffectSoundEntity.GetReelEffectStopAudioSourceName (i), reelEffectSoundEntity.GetReelEffectStopAudioClip (), reelEffectSoundEntity.reelEffectStopAudioVolume);
					reelEffectSoundEntity.IncrementReeEffectStopAudioSourceIndex ();
				}
			}
		}

        // The fail-stop clip is a single clip, not an array, so each reel gets exactly one
        // registration. The null check is done once for all reels.
        if(reelEffectSoundEntity.reelEffectFailStopAudioClip != null)
        {
            for (int i = 1; i <= SlotController.instance.commonConfiguration.numberOfReels; i++)
            {
                _InitializeAudioSource (reelEffectSoundEntity.GetReelEffectFailStopAudioSourceName (i), reelEffectSoundEntity.GetReelEffectFailStopAudioClip (), reelEffectSoundEntity.reelEffectFailStopAudioVolume);
                reelEffectSoundEntity.IncrementReeEffectStopAudioSourceIndex ();
            }
        }
		
		// When a clip array is null or empty, that kind of sound gets no sources for any reel.
		for (int i = 1; i <= SlotController.instance.commonConfiguration.numberOfReels; i++)
		{
			if (reelEffectSoundEntity.reelStopAudioClip != null && reelEffectSoundEntity.reelStopAudioClip.Length > 0)
			{
				for (int j = 0; j < reelEffectSoundEntity.reelStopAudioClip.Length; j++)
				{
					_InitializeAudioSource (reelEffectSoundEntity.GetReelStopAudioSourceName (i), reelEffectSoundEntity.GetReelStopAudioClip (), reelEffectSoundEntity.reelStopAudioVolume);
					reelEffectSoundEntity.IncrementReeStopAudioSourceIndex ();
				}
			}
		}
	}

    private void _InitializeWinEffectSound ()
	{
		// Each win tier is registered only when its clip is assigned. OnStartWinEffect and
		// OnStopWinEffect use these same names.
		if (winEffectSoundEntity.winEffectAudioClip != null)
		{
			_InitializeAudioSource (winEffectSoundEntity.GetWinEffectAudioSourceName (), winEffectSoundEntity.winEffectAudioClip, winEffectSoundEntity.winEffectAudioVolume);
		}

		if (winEffectSoundEntity.bigWinEffectAudioClip != null)
		{
			_InitializeAudioSource (winEffectSoundEntity.GetBigWinEffectAudioSourceName (), winEffectSoundEntity.bigWinEffectAudioClip, winEffectSoundEntity.bigWinEffectAudioVolume);
		}

		if (winEffectSoundEntity.ultraWinEffectAudioClip != null)
		{
			_InitializeAudioSource (winEffectSoundEntity.GetUltraWinEffectAudioSourceName (), winEffectSoundEntity.ultraWinEffectAudioClip, winEffectSoundEntity.ultraWinEffectAudioVolume);
		}
	}

    private void _InitializeCoinCountingEffectSound ()
	{
		// Coin counting uses two sources: a looping count started with any win, and a one-shot
		// played when the win effect stops.
		if (coinCountingEffectSoundEntity.coinCountingAudioClip != null)
		{
			_InitializeAudioSource (coinCountingEffectSoundEntity.GetCoinCountingAudioSourceName (), coinCountingEffectSoundEntity.coinCountingAudioClip, coinCountingEffectSoundEntity.coinCountingAudioVolume);
		}

		if (coinCountingEffectSoundEntity.stopCoinCountingAudioClip != null)
		{
			_InitializeAudioSource (coinCountingEffectSoundEntity.GetStopCoinCountingAudioSourceName (), coinCountingEffectSoundEntity.stopCoinCountingAudioClip, coinCountingEffectSoundEntity.stopCoinCountingAudioVolume);
		}
	}

	private void _InitializeMatchLineSound ()
	{
		if (matchLineEffectSoundEntity.bonusIconAudioClip != null)
		{
			_InitializeAudioSource (matchLineEffectSoundEntity.GetBonusIconAudioSourceName (), matchLineEffectSoundEntity.bonusIconAudioClip, matchLineEffectSoundEntity.bonusIconAudioVolume);
		}

		if (matchLineEffectSoundEntity.scatterIconAudioClip != null)
		{
			_InitializeAudioSource (matchLineEffectSoundEntity.GetScatterIconAudioSourceName (), matchLineEffectSoundEntity.scatterIconAudioClip, matchLineEffectSoundEntity.scatterIconAudioVolume);
		}

		if (matchLineEffectSoundEntity.wildIconAudioClip != null)
		{
			_InitializeAudioSource (matchLineEffectSoundEntity.GetWildIconAudioSourceName (), matchLineEffectSoundEntity.wildIconAudioClip, matchLineEffectSoundEntity.wildIconAudioVolume);
		}

		// Each NormalMatchLineSoundList entry with a clip gets its own source.
		// OnStartEachLineMatchEffect then finds the entry by its matched symbol.
		if (matchLineEffectSoundEntity.NormalMatchLineSoundList != null && matchLineEffectSoundEntity.NormalMatchLineSoundList.Count > 0)
		{
			for (int i = 0; i < matchLineEffectSoundEntity.NormalMatchLineSoundList.Count; i++)
			{
				NormalLineEffectSoundEntity normalLineEffectSoundEntity = matchLineEffectSoundEntity.NormalMatchLineSoundList [i];

				if (normalLineEffectSoundEntity.audioClip != null)
				{
					_InitializeAudioSource (normalLineEffectSoundEntity.GetAudioSourceName (), normalLineEffectSoundEntity.audioClip, normalLineEffectSoundEntity.volume);
				}
			}
		}
	}

	#region Sound
	#region Stage Sound
	private void OnSpinBegin (EnumStripType enumStripType)
	{
		// During free spins, bonus games and multiply-wild spins the stage sound is not restarted,
		// and the per-spin bonus fields below are not reset either.
		if (currentSpinSystemType == EnumSpinSystemType.FREE_SPIN || currentSpinSystemType == EnumSpinSystemType.BONUS_GAME || currentSpinSystemType == EnumSpinSystemType.MULTIPLY_WILD)
		{
			return;
		}

		// The handler only acts if the slot is already in SPINNING when the event arrives.
		if(SlotController.instance.CurrentSlotState == SlotState.SPINNING)
		{
			if (stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
			{
				// LOOP and PATTERN make the same call here. For PATTERN the source name depends on
				// CurrentPatternSoundIndex, which OnSpinStop advances.
				PlaySound (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, true);
			}
			else if (stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.PATTERN)
			{
				PlaySound (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, true);
			}
			else
			{
				// For any other sound type on a boss strip, the sound starts only when
				// CurrentKeepCount is 1. On later kept boss spins it is not started again.
				ReelStripRateModel reelStripRateModel = SlotController.instance.SlotSpinEntity.ReelStripRateModel;

				if (StripTypeHelper.IsBossStrip (reelStripRateModel.StripType))
				{
					if (reelStripRateModel.CurrentKeepCount == 1)
					{
						PlaySound (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, true);
					}
				}
				else
				{
					PlaySound (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, true);
				}
			}

			// The bonus tracking from the previous spin is cleared so that its reel index, source
			// name and chain flag cannot affect this spin.
			bonusableReelIndex = -1;
			currentBonusableAudioSourceName = string.Empty;

			keepGoingBonusSymbolEffect = false;
		}
	}

	private void OnReelSpinStart (int reelIndex)
	{
		// The reel-start index advances after each play, so repeated starts step through the
		// entity's start clips.
		PlaySound (reelEffectSoundEntity.GetReelStartAudioSourceName (reelIndex), reelEffectSoundEntity.reelStartAudioVolume, false);
		reelEffectSoundEntity.IncrementReeStartAudioSourceIndex ();
	}

    private void OnReelSpinStop (int reelIndex, System.Collections.Generic.List<GameObject> activeSymbols)
	{
		bool hasBonusSymbol = false;

		// Bonus symbols are checked on reel index 2, and on any later reel while the chain flag
		// from that reel is still set. Every active symbol must carry a SymbolEntity, because its
		// symbolIndex is read directly.
		if (reelIndex == 2 || keepGoingBonusSymbolEffect)
		{
			for (int i = 0; i < activeSymbols.Count; i++)
			{
				if (SymbolInformation.instance.IsBonusSymbol (activeSymbols [i].GetComponent<SymbolEntity>().symbolIndex))  
				{
					if (reelIndex == 2)
					{
						// Only reel index 2 can start the chain. Later reels in the chain just
						// keep it going by having a bonus symbol.
						keepGoingBonusSymbolEffect = true;
					}

					hasBonusSymbol = true;
					break;
				}
			}
		}

		// On a chance strip that will spin again, every reel is checked for bonus symbols, whether
		// or not the chain is running.
		if (StripTypeHelper.IsChanceStrip (SlotController.instance.SlotSpinEntity.ReelStripRateModel.StripType) && ChanceSpinSystemController.instance.SpinAgain == true)
		{
			for (int i = 0; i < activeSymbols.Count; i++)
			{
				if (SymbolInformation.instance.IsBonusSymbol (activeSymbols [i].GetComponent<SymbolEntity>().symbolIndex))  
				{
					hasBonusSymbol = true;
					break;
				}
			}
		}

		// There are three outcomes. If the spin is not interrupted and a bonus symbol was found,
		// the effect-stop sound plays. Else, if this reel is the one BonusableReelEffect marked,
		// the fail-stop sound plays. Otherwise the plain stop sound plays, which is also the only
		// outcome on an interrupted spin.
		if (SlotController.instance.Interrupted == false && hasBonusSymbol == true)
		{
			PlaySound (reelEffectSoundEntity.GetReelEffectStopAudioSourceName (reelIndex), reelEffectSoundEntity.reelEffectStopAudioVolume, false);
			reelEffectSoundEntity.IncrementReeEffectStopAudioSourceIndex ();
		}
		else if (bonusableReelIndex != -1 && bonusableReelIndex == reelIndex && SlotController.instance.Interrupted == false)
		{
			PlaySound (reelEffectSoundEntity.GetReelEffectFailStopAudioSourceName (reelIndex), reelEffectSoundEntity.reelEffectFailStopAudioVolume, false);
		}
        else
        {
            PlaySound (reelEffectSoundEntity.GetReelStopAudioSourceName (reelIndex), reelEffectSoundEntity.reelStopAudioVolume, false);
            reelEffectSoundEntity.IncrementReeStopAudioSourceIndex ();
        }

		// A reel without a bonus symbol ends the chain. For example, bonus symbols on reels 2 and
		// 3 and none on reel 4 clear the flag at 4, so reel 5 is not checked unless the
		// chance-strip rule applies.
		if (hasBonusSymbol == false && keepGoingBonusSymbolEffect == true)
		{
			keepGoingBonusSymbolEffect = false;
		}
	}

	private void BonusableReelEffect (int reelIndex)
	{
		// On an interrupted spin nothing is recorded, so later reel stops fall through to the
		// plain stop sound.
		if (SlotController.instance.Interrupted == false)
		{
			// The name is saved before playing so HandleOnSpinInterrupted can stop this exact
			// source.
			currentBonusableAudioSourceName = reelEffectSoundEntity.GetReelEffectAudioSourceName (reelIndex);

			PlaySound (currentBonusableAudioSourceName, reelEffectSoundEntity.reelEffectAudioVolume, false);
			reelEffectSoundEntity.IncrementReeEffectAudioSourceIndex ();

			bonusableReelIndex = reelIndex;
		}
	}

	private void OnSpinStop ()
	{
		// LOOP and PATTERN are stopped the same way. Any other spin sound type keeps playing past
		// the end of the spin.
		if (stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
		{
			StopSound (stageSoundEntity.GetAudioSourceName (), 1f, true);
		}
		else if (stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.PATTERN)
		{
			StopSound (stageSoundEntity.GetAudioSourceName (), 1f, true);
			// Advances to the next pattern clip for the following spin, wrapping at the array
			// length. With 3 clips, index 2 becomes 3 and wraps to 0.
			stageSoundEntity.CurrentPatternSoundIndex++;

			if (stageSoundEntity.CurrentPatternSoundIndex >= stageSoundEntity.patternSoundAudioClip.Length)
			{
				stageSoundEntity.CurrentPatternSoundIndex -= stageSoundEntity.patternSoundAudioClip.Length;
			}
		}
		else
		{
			// Do nothing;
		}
	}

	private void OnStartWinEffect (SlotWinEffectController.EFFECT_TYPE effectType)
	{
		// Each tier plays only its own sound. An effect type outside these three cases plays no
		// tier sound, but coin counting below still starts.
		switch (effectType)
		{
		case SlotWinEffectController.EFFECT_TYPE.WIN:
			PlaySound (winEffectSoundEntity.GetWinEffectAudioSourceName (), winEffectSoundEntity.winEffectAudioVolume, true);
			break;
		case SlotWinEffectController.EFFECT_TYPE.BIG_WIN:
			PlaySound (winEffectSoundEntity.GetBigWinEffectAudioSourceName (), winEffectSoundEntity.bigWinEffectAudioVolume, true);
			break;
		case SlotWinEffectController.EFFECT_TYPE.ULTRA_WIN:
			PlaySound (winEffectSoundEntity.GetUltraWinEffectAudioSourceName (), winEffectSoundEntity.ultraWinEffectAudioVolume, true);
			break;
		}

		// Coin counting starts for every win effect type, and OnStopWinEffect stops it.
		PlaySound (coinCountingEffectSoundEntity.GetCoinCountingAudioSourceName (), coinCountingEffectSoundEntity.coinCountingAudioVolume, true);

		if (OnStartedWinEffectSound != null)
		{
			OnStartedWinEffectSound.Invoke ();
		}

		// Loop 사운드가 있는 경우 Pause
		if (effectType != SlotWinEffectController.EFFECT_TYPE.WIN && stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D (currentGameObject, "Pause Stage Sound : " + stageSoundEntity.GetAudioSourceName ());
			}

			// IsPause guards against starting a second pause. It also stops Update's idle timer
			// while it is set.
			if (stageSoundEntity.IsPause == false)
			{
				stageSoundEntity.IsPause = true;

				// The callback clears IsPause only when it gets the stage source name while the
				// flag is still set. If a title handler or the IDLE state has already reset the
				// flag, the callback does nothing.
				_Pause (stageSoundEntity.GetAudioSourceName (), 1f, false, delegate (string playName)
					{
						if (playName == stageSoundEntity.GetAudioSourceName () && stageSoundEntity.IsPause == true)
						{
							stageSoundEntity.IsPause = false;
						}
					}
				);
			}
		}
	}

	private void OnStopWinEffect (SlotWinEffectController.EFFECT_TYPE effectType)
	{
		// Each tier stops only the sound that OnStartWinEffect started for the same type, so the
		// start and stop calls must pass matching types.
		switch (effectType)
		{
		case SlotWinEffectController.EFFECT_TYPE.WIN:
			StopSound (winEffectSoundEntity.GetWinEffectAudioSourceName (), 1f, true);
			break;
		case SlotWinEffectController.EFFECT_TYPE.BIG_WIN:
			StopSound (winEffectSoundEntity.GetBigWinEffectAudioSourceName (), 1f, true);
			break;
		case SlotWinEffectController.EFFECT_TYPE.ULTRA_WIN:
			StopSound (winEffectSoundEntity.GetUltraWinEffectAudioSourceName (), 1f, true);
			break;
		}

		StopSound (coinCountingEffectSoundEntity.GetCoinCountingAudioSourceName (), 1f, true);
		// The stop-coin one-shot plays right after the counting sound is stopped.
		PlaySound (coinCountingEffectSoundEntity.GetStopCoinCountingAudioSourceName (), coinCountingEffectSoundEntity.stopCoinCountingAudioVolume, false);

		if (OnStoppedWinEffectSound != null)
		{
			OnStoppedWinEffectSound.Invoke ();
		}

		// Loop 사운드가 있는 경우 Resume
		if (effectType != SlotWinEffectController.EFFECT_TYPE.WIN && stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
		{
			if (LogManager.EnableDebugLog)
			{
				LogManager.D (currentGameObject, "Resume Stage Sound : " + stageSoundEntity.GetAudioSourceName ());
			}

			// IsResume guards against starting a second resume, and it has the same hold on
			// Update's idle timer as IsPause.
			if (stageSoundEntity.IsResume == false)
			{
				stageSoundEntity.IsResume = true;

				// The sound resumes at the entity's configured audioVolume. The callback clears
				// IsResume the same way the pause callback clears IsPause.
				_Resume (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, 1f, 
					false, 
					delegate (string playName, float volume) 
					{
						if (playName == stageSoundEntity.GetAudioSourceName () && stageSoundEntity.IsResume == true)
						{
							stageSoundEntity.IsResume = false;
						}
					}
				);
			}
		}
	}
	#endregion

	#region Match Line Effect Sound
	private void OnStartBonusSymbolMatchEffect (BonusMatchResult result)
	{
		// The result is not inspected, so every bonus symbol match plays the same sound.
		PlaySound (matchLineEffectSoundEntity.GetBonusIconAudioSourceName (), matchLineEffectSoundEntity.bonusIconAudioVolume, false);
	}

	private void OnStartEachLineMatchEffect (NormalMatchLineResult result)
	{
		// A line with a wild symbol plays the wild sound instead of the matched symbol's own
		// sound.
		if (result.HasWildSymbol == true)
		{
			PlaySound (matchLineEffectSoundEntity.GetWildIconAudioSourceName (), matchLineEffectSoundEntity.wildIconAudioVolume, false);
		}
		else
		{
			NormalLineEffectSoundEntity normalLineEffectSoundEntity = matchLineEffectSoundEntity.GetNormalLineMatchEffectSoundEntity (result.MatchSymbol);

			// A symbol with no configured line entry plays nothing.
			if (normalLineEffectSoundEntity != null)
			{
				PlaySound (normalLineEffectSoundEntity.GetAudioSourceName (), normalLineEffectSoundEntity.volume, false);
			}
		}
	}
	#endregion

	private void HandleOnShowChanceTitle ()
	{
		// Both flags are cleared before stopping the sound, so a later pause or resume can start
		// again. This also lets Update's idle timer run again.
		stageSoundEntity.IsPause = false;
		stageSoundEntity.IsResume = false;
		StopSound (stageSoundEntity.GetAudioSourceName (), 1f, true);


	}

	private void HandleOnShowBonusTitle ()
	{
		// Same reset as the chance title, for both bonus and free-spin titles.
		stageSoundEntity.IsPause = false;
		stageSoundEntity.IsResume = false;
		StopSound (stageSoundEntity.GetAudioSourceName (), 1f, true);


	}

	private void HandleOnChangeSlotState (SlotState slotState)
	{
		if (slotState == SlotState.IDLE)
		{
			if (stageSoundEntity.spinSoundType == StageSoundEntity.SPIN_SOUND_TYPE.LOOP)
			{
				// Leftover pause or resume flags are cleared on IDLE so they do not block the next
				// win pause or the idle timer.
				if (stageSoundEntity.IsPause == true || stageSoundEntity.IsResume == true)
				{
					stageSoundEntity.IsPause = false;
					stageSoundEntity.IsResume = false;
				}
			}

			// The timer is reset on every IDLE, whatever the spin sound type, so the fade delay is
			// counted from this point.
			nothingHappeningTime = 0f;
		}
	}

	private void HandleOnShowBossTitle ()
	{
		// Same reset and stop as the chance and bonus titles.
		stageSoundEntity.IsPause = false;
		stageSoundEntity.IsResume = false;
		StopSound (stageSoundEntity.GetAudioSourceName (), 1f, true);


	}

	private void HandleOnSpinInterrupted ()
	{
		// Only the last bonusable reel effect is stopped. After OnSpinBegin the name is empty and
		// nothing is stopped.
		if (string.IsNullOrEmpty (currentBonusableAudioSourceName) == false)
		{
			StopSound (currentBonusableAudioSourceName, 1f, false);
		}
	}

	private void HandleOnShowBonusSymbolAnimation ()
	{
		// The sound is stopped first so that a second trigger restarts it from the beginning.
		StopSound (bonusSymbolAnimationAudioSourceName, 1f, false);
		PlaySound (bonusSymbolAnimationAudioSourceName, bonusSymbolAnimationVolume, false);
	}

	private void HandleOnStartAdViewResult ()
	{
		// Unlike the win-effect pause, this applies to any spin sound type, not only LOOP. It
		// shares the IsPause guard, so a pause already in progress is not started again.
		if (stageSoundEntity.IsPause == false)
		{
			stageSoundEntity.IsPause = true;

			_Pause (stageSoundEntity.GetAudioSourceName (), 1f, false, delegate (string playName)
				{
					if (playName == stageSoundEntity.GetAudioSourceName () && stageSoundEntity.IsPause == true)
					{
						stageSoundEntity.IsPause = false;
					}
				}
			);
		}
	}

	private void HandleOnFinishAdViewResult ()
	{
		// Mirrors HandleOnStartAdViewResult and shares the IsResume guard with OnStopWinEffect.
		if (stageSoundEntity.IsResume == false)
		{
			stageSoundEntity.IsResume = true;

			_Resume (stageSoundEntity.GetAudioSourceName (), stageSoundEntity.audioVolume, 1f, 
				false, 
				delegate (string playName, float volume) 
				{
					if (playName == stageSoundEntity.GetAudioSourceName () && stageSoundEntity.IsResume == true)
					{
						stageSoundEntity.IsResume = false;
					}
				}
			);
		}
	}

    void HandleOnClickEventOccured()
	{
		// Stopped before playing so that quick repeated clicks restart the sound.
		StopSound (freeSpinBombClickAudioSourceName, 1f, false);
		PlaySound (freeSpinBombClickAudioSourceName, freeSpinBombClickAudioVolume, false);
	}

	void HandleOnShowRandomBoxSymbol()
	{
		// Unlike the neighbouring handlers, this plays without stopping first.
		PlaySound(randomBoxSymbolAudioSourceName, randomBoxSymbolVolume, false);
	}

	void HandleOnShowSymbolBoomEffect()
	{
		// Stopped before playing so that each boom restarts the sound.
		StopSound (symbolBoomEffectAudioSourceName, 1f, false);
		PlaySound (symbolBoomEffectAudioSourceName, symbolBoomEffectAudioVolume, false);
	}

	void HandleOnShowRandomGameSelecting()
	{
		PlaySound (randomGameSelectingAudioSourceName, randomGameSelectingAudioVolume, false);
	}

	void HandleOnShowRandomGameSelected()
	{
		StopSound (randomGameSelectingAudioSourceName, 1f, false);
		// The looping selection sound is stopped before the result sound plays, so the two do not
		// overlap.
		PlaySound (randomGameSelectedAudioSourceName, randomGameSelectedAudioVolume, false);
	}
	#endregion
}
#endregion
