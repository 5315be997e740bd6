/*
 * Runs the intro sequence for a bonus round and hands the final result to BonusGameResultView.
 * StartBonusGame resets the overlays, prepares the spin controller and buttons for the chosen
 * type, raises the effect events with timed waits, and then hides the intro overlays. A
 * multiply-wild round then runs its wild selection before revealing symbols. Finally a bonus round
 * spins on its own, while a multiply-wild round waits for the player's spin. Reset shows the title
 * and fire effect again and hides the intro, so every run starts from the same state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class BonusGameView : ZFSingletonMonoBehaviour<BonusGameView> {

	/// <summary>
	/// Static events for effect and sound listeners; each is raised only when at least one handler
	/// is attached.
	/// </summary>
	public static event Action OnShowBoomEffect;
	public static event Action OnShowBonusTitle;
	public static event Action OnShowSymbols;

	public GameObject blackBase;

	// BonusGame Intro
	public GameObject bonusGameIntroGameObject;
	public GameObject bonusGameTitleGameObject;

	public GameObject fireEffectGameObject;

	// BonusGame Result
	public BonusGameResultView bonusGameResultView;

	public float bonusGameIntroPlayTime = 3f;
	public float showBonusSymbolPlayTime = 3f;
	public float startBonusGamePlayIntervalTime = 1f;
	public float reelStopLimitTime = 10f;

	public override IEnumerator Initialize() {
		
		Reset();
		yield break;
	}

	public IEnumerator StartBonusGame(EnumBonusGameType bonusGameType = EnumBonusGameType.BONUS_GAME) {

		Reset();

		// Without an intro object, every step inside this block is skipped, including BonusGame
		// controller initialization and the symbol reveal.
		if(bonusGameIntroGameObject != null) {

			bonusGameIntroGameObject.SetActive(true);

			if(bonusGameType == EnumBonusGameType.BONUS_GAME) {
                
				BonusGameSpinSystemController.instance.Initialize();
                BonusGameSpinSystemController.instance.HideAllSymbols();


                StageButtonView.instance.InitializeButtons(EnumStripType.BONUS_GAME);

                TotalWinView.instance.Show();
			}
			else if(bonusGameType == EnumBonusGameType.MULTIPLY_WILD) {
                MultiplyWildBonusGameSpinSystemController.instance.Clear();
                MultiplyWildBonusGameSpinSystemController.instance.HideAllSymbols();
                StageButtonView.instance.InitializeButtons(EnumStripType.MULTIPLY_WILD);

                if (ReelBGView.instance != null) {
                    ReelBGView.instance.ShowBG(EnumStripType.MULTIPLY_WILD);
                }
            }      

			if(OnShowBoomEffect != null) {
				OnShowBoomEffect();
			}

			yield return new WaitForSeconds(0.8f);

			if(blackBase != null) {
				blackBase.SetActive(true);
			}

			if(OnShowBonusTitle != null) {
				// Sound is switched on only when the title event has listeners.
				BonusGameSystemSoundController.instance.SoundOff = false;
				OnShowBonusTitle();
			}

			if(bonusGameType == EnumBonusGameType.BONUS_GAME) {
                
                BonusGameSpinSystemController.instance.ShowBonusSymbols();

                if (OnShowSymbols != null) {
					OnShowSymbols();
				}
			}

			yield return new WaitForSeconds(this.bonusGameIntroPlayTime);
		}

		// Hidden after the intro; Reset turns the title and fire effect back on for the next run.
		if(bonusGameTitleGameObject != null) {
			bonusGameTitleGameObject.SetActive(false);
		}

		if(blackBase != null) {
			blackBase.SetActive(false);
		}

		if(fireEffectGameObject != null) {
			fireEffectGameObject.SetActive(false);
		}

		// Multiply-wild symbols are revealed only after the wild selection coroutine completes,
		// whereas BONUS_GAME symbols appear during the intro.
		if(bonusGameType == EnumBonusGameType.MULTIPLY_WILD) {
			yield return StartCoroutine(MultiplyWildView.instance.Initialize());
			yield return StartCoroutine(MultiplyWildView.instance.ShowSelectWildSymbol());

            MultiplyWildBonusGameSpinSystemController.instance.Initialize();
            MultiplyWildBonusGameSpinSystemController.instance.ShowBonusSymbols();

            if (OnShowSymbols != null) {
				OnShowSymbols();
			}
		}

		yield return new WaitForSeconds(this.startBonusGamePlayIntervalTime);
        
        // A bonus round spins automatically; a multiply-wild round enables the spin button and
        // sets the slot to READY for the player.
        if(bonusGameType == EnumBonusGameType.BONUS_GAME) {
            StartCoroutine(BonusGameSpinSystemController.instance.StartSpinProcess(null));
        }
        else {

            StageButtonView.instance.EnableSpinButton();
            SlotController.instance.SetSlotState(SlotState.READY, null);
        }
	}

    public void ShowBonusGameResult(BonusGameResult bonusGameResult) {

        if(bonusGameResultView != null) {

            if (LogManager.EnableDebugLog)  LogManager.D(this, bonusGameResult.ToString());

            // The result is assigned before activation because the view's OnEnable reads it to
            // fill its texts.
            bonusGameResultView.BonusGameResult = bonusGameResult;
            bonusGameResultView.gameObject.SetActive(true);
        }
    }

	public void Reset() {

		if(bonusGameIntroGameObject != null) {
			bonusGameIntroGameObject.SetActive(false);
		}

		if(bonusGameTitleGameObject != null) {
			bonusGameTitleGameObject.SetActive(true);
		}

		if(fireEffectGameObject != null) {
			fireEffectGameObject.SetActive(true);
		}
	}
}
