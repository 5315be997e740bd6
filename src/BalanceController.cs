/*
 * Drives the slot screen's top bar: the coin balance, bet and total-bet texts with their replay
 * animators, the home, shop, option and free-bonus buttons, and an idle timer that opens the
 * free-bonus video popup by itself. OnEnable wires the button listeners and static events and
 * OnDisable unwires them, so the two must stay paired. SetBindingPointBalance compares the user's
 * coin figures with cached ones; on a gain it replays the balance animator and hands a count-up to
 * SlotCountingCountroller, otherwise it writes the text directly. FixedUpdate runs one ads check
 * at a time, each lasting about twenty seconds, and consecutive idle checks trigger the auto
 * popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BalanceController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake only; a later controller never replaces it.
	/// </summary>
	public static BalanceController instance;
	public Text balanceText;
	public Animator effactBalance;
	public float timeAfterCounting = 0.3f;
	public float timeAnimatorBalance = 3f;
	public Text betText;
	public Animator effactBetBalance;
	public Text totalBetText;
	public Animator effactTotalBetBalance;
	public Button btnHome;
	public Button btnShop;
	public Button btnOption;
	public Image imgWatchingVideoShader;
	public Image imgWatchingVideoGaugeBar;
	public Button btnPopupWatchFreeBonus;
	public GameObject effactLevelUpBet;
	public GameObject newMarkShop;
	public GameObject blackBase;
	public PopupShopController popupShopController;
	public PopupOptionController popupOptionController;
	public PopupRouletteController popupRouletteController;
	private PopupWatchFreeBonusController popupWatchFreeBonusController;
	/// <summary>
	/// True while a CheckAvaibleAds coroutine is in flight, so FixedUpdate does not start another
	/// one on every physics step.
	/// </summary>
	private bool isCheckByFixedUpdate;
	/// <summary>
	/// Counts consecutive 20-second checks that found the bar idle; any top-bar button or an auto
	/// popup resets it.
	/// </summary>
	private int nonActionCount;
	/// <summary>
	/// Coin figures seen by the last SetBindingPointBalance call, used to skip repeat calls with
	/// unchanged values.
	/// </summary>
	private long beforeCoins;
	private long coins;
	/// <summary>
	/// Pending AnimatorBalanceOff, kept so that a new gain can cancel it and restart the timer.
	/// </summary>
	private Coroutine coroutineAnimatorBalanceOff;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		LogManager.D("BalanceController, Awake");
	}

	public IEnumerator Start()
	{
		// Waits frame by frame for UserController, because SetNewMarkShop reads its user model.
		while (UserController.instance == null) {
			yield return null;
		}
		SetNewMarkShop();
		yield break;
	}

	public void OnEnable()
	{
		LogManager.D("BalanceController, OnEnable");
		// Cached after the first lookup, so later enables skip the search.
		if (popupWatchFreeBonusController == null) {
			popupWatchFreeBonusController = CommonUtils<PopupWatchFreeBonusController>.FindOneFromAllObject();
		}
		if (UserController.instance != null && UserController.instance.UserModel != null) {
			long watchFreeBonusCount = UserController.instance.UserModel.watchFreeBonusCount;
			instance.SetWatchFreeBonusCount(watchFreeBonusCount);
		}
		// OnIngTextCounting is subscribed per bet count in StartCountingBetCoins, not here;
		// OnDisable removes both handlers.
		SlotCountingCountroller.OnEndCounting += OnEndCounting;
		// Listeners are added on every enable, and _removeAddListener clears them on disable;
		// without that pairing each re-enable would stack another handler on each button.
		_initAddListener();
		UserController.onChangeDay += onChangeDay;
	}

	public void OnDisable()
	{
		LogManager.D("BalanceController, OnDisable");
		SlotCountingCountroller.OnEndCounting -= OnEndCounting;
		SlotCountingCountroller.OnIngTextCounting -= OnIngTextCounting;
		_removeAddListener();
		UserController.onChangeDay -= onChangeDay;
	}

	private void FixedUpdate()
	{
		if (isCheckByFixedUpdate) {
			return;
		}
		isCheckByFixedUpdate = true;
		StartCoroutine(CheckAvaibleAds());
	}

	public void CheckAvaibleAdsReady()
	{
		if (AdsInitializer.instance == null) {
			return;
		}
		// The shader image is shown only while an ad reports ready and is hidden otherwise.
		if (AdsInitializer.instance.IsReadyAdvertise(false)) {
			if (imgWatchingVideoShader != null) {
				imgWatchingVideoShader.gameObject.SetActive(true);
			}
		}
		else if (imgWatchingVideoShader != null) {
			imgWatchingVideoShader.gameObject.SetActive(false);
		}
	}

	private IEnumerator CheckAvaibleAds()
	{
		yield return null;
		LogManager.D("Stage, CheckAvaibleAds, nonActionCount : " + nonActionCount);
		CheckAvaibleAdsReady();
		yield return new WaitForSeconds(20f);
		// The flag is cleared after the wait whatever happens below, so the next FixedUpdate
		// starts a new cycle.
		isCheckByFixedUpdate = false;
		if (popupWatchFreeBonusController != null) {
			// A check counts as idle only when the video button is interactable and both the shop
			// and option popups exist and are closed; otherwise the count is left as it is, not
			// reset.
			if (popupWatchFreeBonusController.btnWatchingVideo.interactable && popupShopController != null && !popupShopController.gameObject.activeSelf && popupOptionController != null && !popupOptionController.gameObject.activeSelf) {
				nonActionCount++;
				// With WaitNonActionAutoWatchVideo at 3, the popup opens on the third idle check,
				// about 60 seconds in; if no ad is ready, the count keeps rising and the popup
				// opens at the first later check that finds one.
				if (nonActionCount >= BuildSettings.instance.WaitNonActionAutoWatchVideo && AdsInitializer.instance != null && AdsInitializer.instance.IsReadyAdvertise(false)) {
					// Closes the other popups so that the video popup opens alone.
					if (PopupTimeBonusController.instance != null && PopupTimeBonusController.instance.objPopup.activeSelf) {
						PopupTimeBonusController.instance.Hide();
					}
					if (PopupProfileController.instance != null && PopupProfileController.instance.gameObject.activeSelf) {
						PopupProfileController.instance.CheckPopupClose();
					}
					if (PopupLobbyShopController.instance != null && PopupLobbyShopController.instance.gameObject.activeSelf) {
						PopupLobbyShopController.instance.gameObject.SetActive(false);
					}
					if (StageProductPopupController.instance != null && StageProductPopupController.instance.GetProductPopupView() != null && !StageProductPopupController.instance.GetProductPopupView().PopupClosed) {
						StageProductPopupController.instance.GetProductPopupView().gameObject.SetActive(false);
					}
					// Turning it off first makes the activation below a fresh one, even if the
					// popup was already open.
					if (popupWatchFreeBonusController.gameObject.activeSelf) {
						popupWatchFreeBonusController.gameObject.SetActive(false);
					}
					nonActionCount = 0;
					popupWatchFreeBonusController.SetAutoWatchVideo(true);
					popupWatchFreeBonusController.gameObject.SetActive(true);
					if (blackBase != null && !blackBase.activeSelf) {
						blackBase.SetActive(true);
					}
					popupWatchFreeBonusController.SetBlackBase(blackBase);
				}
			}
		}
		yield break;
	}

	public void ClearNonActionCount()
	{
		nonActionCount = 0;
		if (BuildSettings.instance.DebugMode) {
			LogManager.D("ClearNonActionCount, nonActionCount : " + nonActionCount);
		}
	}

	/// <summary>
	/// Every handler resets the idle count; the home, shop and option handlers log exceptions
	/// instead of letting them escape, while the free-bonus handler has no such guard.
	/// </summary>
	private void _initAddListener()
	{
		if (btnHome != null) {
			btnHome.onClick.AddListener(delegate {
				try {
					ClearNonActionCount();
					if (SlotController.instance != null) {
						SlotController.instance.PopupShowExit();
					}
				}
				catch (Exception ex) {
					LogManager.D(ex.ToString());
				}
			});
		}
		if (btnShop != null) {
			btnShop.onClick.AddListener(delegate {
				try {
					ClearNonActionCount();
					if (popupShopController != null) {
						// The callback refreshes the shop's new mark.
						popupShopController.Show(delegate
						{
							SetNewMarkShop();
						});
					}
				}
				catch (Exception ex) {
					LogManager.D(ex.ToString());
				}
			});
		}
		if (btnOption != null) {
			btnOption.onClick.AddListener(delegate {
				LogManager.D("btnOption.onClick");
				try {
					ClearNonActionCount();
					if (popupOptionController != null) {
						popupOptionController.Show();
					}
				}
				catch (Exception ex) {
					LogManager.D(ex.ToString());
				}
			});
		}
		if (btnPopupWatchFreeBonus != null) {
			btnPopupWatchFreeBonus.onClick.AddListener(delegate {
				ClearNonActionCount();
				LogManager.D("btnPopupWatchFreeBonus.onClick");
				if (popupWatchFreeBonusController != null) {
					// The backdrop is shown before the popup opens and is then handed to it.
					if (blackBase != null && !blackBase.activeSelf) {
						blackBase.SetActive(true);
					}
					popupWatchFreeBonusController.gameObject.SetActive(true);
					popupWatchFreeBonusController.SetBlackBase(blackBase);
				}
			});
		}
	}

	private void _removeAddListener()
	{
		if (btnHome != null) {
			btnHome.onClick.RemoveAllListeners();
		}
		if (btnShop != null) {
			btnShop.onClick.RemoveAllListeners();
		}
		if (btnOption != null) {
			btnOption.onClick.RemoveAllListeners();
		}
		if (btnPopupWatchFreeBonus != null) {
			btnPopupWatchFreeBonus.onClick.RemoveAllListeners();
		}
	}

	/// <summary>
	/// Example: a before value of 1,000 and coins of 1,500 take the gain branch, which replays the
	/// animator and counts up from 1,000 to 1,500; a before value of 2,000 and coins of 1,500 write
	/// the text directly, unless the animator is still running.
	/// </summary>
	public void SetBindingPointBalance()
	{
		long beforeApplyUserCoins = UserController.instance.GetBeforeApplyUserCoins();
		long coins = UserController.instance.GetCoins();
		if (beforeCoins == beforeApplyUserCoins && this.coins == coins) {
			return;
		}
		beforeCoins = beforeApplyUserCoins;
		this.coins = coins;
		// A before value of 0 falls to the else branch, so the balance is written without
		// counting.
		if (beforeApplyUserCoins > 0L && beforeApplyUserCoins < coins) {
			LogManager.I(string.Format("BalanceController, [+], beforeCoins : {0}, coins : {1}, ingAnimator : {2}", beforeApplyUserCoins, coins, effactBalance.enabled));
			if (effactBalance == null) {
				return;
			}
			AnimatorBalanceOn();
			// Writing coins back as the before value means the next call sees no gain and does not
			// count again.
			UserController.instance.UserModel.BeforeApplyUserCoins = coins;
			StartCoroutine(StartCountingCoins(beforeApplyUserCoins, coins));
		}
		else {
			// beforeCoins here is the field just set to beforeApplyUserCoins.
			if (beforeCoins == coins) {
				return;
			}
			LogManager.I(string.Format("BalanceController, [-], beforeCoins : {0}, coins : {1}, ingAnimator : {2}", beforeApplyUserCoins, coins, effactBalance.enabled));
			// While the animator runs, AnimatorBalanceOff writes the final value when it ends.
			if (!effactBalance.enabled) {
				SetBalanceText(UserController.instance.GetCoins());
			}
		}
	}

	/// <summary>
	/// Cancels any pending off timer, then cycles the animator off and on along with its object.
	/// Flipping applyRootMotion twice leaves it at its old value. A new off timer is then started.
	/// </summary>
	public void AnimatorBalanceOn()
	{
		LogManager.I("BalanceController, AnimatorBalanceOn");
		if (coroutineAnimatorBalanceOff != null) {
			StopCoroutine(coroutineAnimatorBalanceOff);
			coroutineAnimatorBalanceOff = null;
		}
		effactBalance.enabled = false;
		effactBalance.gameObject.SetActive(false);
		effactBalance.gameObject.SetActive(true);
		effactBalance.applyRootMotion = !effactBalance.applyRootMotion;
		effactBalance.applyRootMotion = !effactBalance.applyRootMotion;
		effactBalance.enabled = true;
		coroutineAnimatorBalanceOff = StartCoroutine(AnimatorBalanceOff());
	}

	public void AnimatorBetOn()
	{
		LogManager.I("BalanceController, AnimatorBetOn");
		// Uses the same replay sequence but has no off timer, so the animator stays enabled.
		effactBetBalance.enabled = false;
		effactBetBalance.gameObject.SetActive(false);
		effactBetBalance.gameObject.SetActive(true);
		effactBetBalance.applyRootMotion = !effactBetBalance.applyRootMotion;
		effactBetBalance.applyRootMotion = !effactBetBalance.applyRootMotion;
		effactBetBalance.enabled = true;
	}

	public void AnimatorTotalBetOn()
	{
		LogManager.I("BalanceController, AnimatorTotalBetOn");
		effactTotalBetBalance.enabled = false;
		effactTotalBetBalance.gameObject.SetActive(false);
		effactTotalBetBalance.gameObject.SetActive(true);
		effactTotalBetBalance.applyRootMotion = !effactTotalBetBalance.applyRootMotion;
		effactTotalBetBalance.applyRootMotion = !effactTotalBetBalance.applyRootMotion;
		effactTotalBetBalance.enabled = true;
	}

	/// <summary>
	/// Runs for one frame plus timeAnimatorBalance (3 s by default), disables the animator, then
	/// after 0.2 s more writes the current coins, about 3.2 s in all.
	/// </summary>
	private IEnumerator AnimatorBalanceOff()
	{
		LogManager.I("BalanceController, AnimatorBalanceOff [1]");
		yield return null;
		yield return new WaitForSeconds(timeAnimatorBalance);
		if (effactBalance != null) {
			effactBalance.enabled = false;
		}
		yield return new WaitForSeconds(0.2f);
		SetBalanceText(UserController.instance.GetCoins());
		effactBalance.enabled = false;
		LogManager.I("BalanceController, AnimatorBalanceOff [2]");
		yield break;
	}

	private IEnumerator StartCountingCoins(long beforeCoins, long coins)
	{
		LogManager.I("BalanceController, StartCountingCoins");
		yield return null;
		// Delays the count by timeAfterCounting, 0.3 s by default.
		yield return new WaitForSeconds(timeAfterCounting);
		Text[] txtArr = new Text[] {
			balanceText
		};
		SlotCountingCountroller.instance.SetNumberText(txtArr, beforeCoins, coins, false);
		yield break;
	}

	public IEnumerator StartCountingBetCoins(long beforeCoins, long coins)
	{
		LogManager.I("BalanceController, StartCountingBetCoins beforeCoins : " + beforeCoins);
		LogManager.I("BalanceController, StartCountingBetCoins coins : " + coins);
		yield return null;
		yield return new WaitForSeconds(timeAfterCounting);
		Text[] txtArr = new Text[] {
			betText
		};
		// The handler is removed in OnEndCounting or OnDisable, so each bet count subscribes once
		// for the length of one count.
		SlotCountingCountroller.OnIngTextCounting += OnIngTextCounting;
		SlotCountingCountroller.instance.SetNumberText(txtArr, beforeCoins, coins, false);
		yield break;
	}

	private void OnIngTextCounting(long number)
	{
		LogManager.D("OnIngTextCounting, number : " + number);
		// Ticks above the user's bet are ignored. With a bet of 100, limitMatchLineNumber at 20
		// and a tick of 50, the total reads 1,000.
		if (number > UserController.instance.UserModel.betCoins) {
			return;
		}
		SetTotalBetText(number * SlotController.instance.commonConfiguration.limitMatchLineNumber);
	}

	public void SetWatchFreeBonusCount(long count)
	{
		if (imgWatchingVideoGaugeBar != null) {
			// Equals count / 10, so a count of 3 fills 0.3; Image clamps the value, so 10 or more
			// shows a full bar.
			imgWatchingVideoGaugeBar.fillAmount = count * 10f / 100f;
		}
	}

	public void SetBalanceText(long balance)
	{
		if (balanceText != null) {
			// The balance is abbreviated by FormatUtils, while the bet and total use N0 group
			// separators, e.g. 12345 gives "$ 12,345" in a comma culture.
			balanceText.text = string.Format("$ {0}", FormatUtils.GetNumberMK(balance));
		}
	}

	public void SetBetText(long betCoins)
	{
		if (betText != null) {
			betText.text = string.Format("$ {0}", betCoins.ToString("N0"));
		}
	}

	public void SetTotalBetText(long totalBetCoins)
	{
		if (totalBetText != null) {
			totalBetText.text = string.Format("$ {0}", totalBetCoins.ToString("N0"));
		}
	}

	private void SetNewMarkShop()
	{
		if (newMarkShop != null && UserController.instance != null && UserController.instance.UserModel != null) {
			// With a maximum of 3 and 1 used, 2 remain and the mark is shown; with all 3 used, it
			// is hidden.
			int remainingFreeBonusCount = BuildSettings.instance.MaxCountOfFreeBonus - UserController.instance.UserModel.countOfFreeBonus;
			newMarkShop.SetActive(remainingFreeBonusCount > 0);
		}
	}

	private void onChangeDay()
	{
		SetNewMarkShop();
	}

	public void ShowEffectLevelUp()
	{
		LogManager.D("ShowEffactLevelUp");
		if (effactLevelUpBet != null) {
			// The Animator is enabled and its object toggled so the effect plays again from the
			// start.
			effactLevelUpBet.GetComponent<Animator>().enabled = true;
			effactLevelUpBet.SetActive(false);
			effactLevelUpBet.SetActive(true);
		}
	}

	private void OnEndCounting()
	{
		// Fires at the end of any count, balance counts included; removing a handler that is not
		// subscribed does nothing.
		SlotCountingCountroller.OnIngTextCounting -= OnIngTextCounting;
	}
}
