/*
 * Runs the random game that RandomGameView has chosen. It draws the type through
 * GiftFreeCoinsDataController. The COINS game pays coins at once through TimeBonusService and
 * waits for the result popup to close. The CHANCE, BOSS_TIME and NORMAL_HIGH games only build a
 * SlotSpinGenerateConfiguration with a swapped reel strip, which callers read through
 * GenerateConfiguration. StartRandomGame clears that configuration first, so one game's strip
 * never carries over into the next game.
 */
using UnityEngine;
using TypeDefine;
using System.Collections;
using System.Collections.Generic;

public class RandomGameController : ZFSingletonMonoBehaviour<RandomGameController>
{
	#region private field
	/// <summary>
	/// Set by the strip games and null after COINS or an unknown type. Callers read it to decide
	/// how the next spin is generated.
	/// </summary>
	private SlotSpinGenerateConfiguration generateConfiguration = null;
	private PopupAdViewResultController popupAdViewResultController = null;
	private FBWatchingVideoView fBWatchingVideoView = null;
    #endregion private field

    #region public, protected method
    public override IEnumerator Initialize()
	{
		// Adds the data controller at runtime when it is missing, so ChooseRandomGameType and
		// GetCoins have a component to call on the same object.
		if (!GetComponent<GiftFreeCoinsDataController>())
        {
			gameObject.AddComponent<GiftFreeCoinsDataController>();
        }

		if (popupAdViewResultController == null)
		{
			// Result popup that GetCoins fills in and then polls until it is closed.
			popupAdViewResultController = CommonUtils<PopupAdViewResultController>.FindOneFromAllObject();
		}
		if (fBWatchingVideoView == null)
		{
			fBWatchingVideoView = CommonUtils<FBWatchingVideoView>.FindOneFromAllObject();
		}

		yield break;
	}

    /// <summary>
    /// 랜덤게임 뽑기
    /// </summary>
    public EnumRandomGameType ChooseRandomGameType()
    {
        return GiftFreeCoinsDataController.instance.GetRandomGameType();
    }    

    

    /// <summary>
    /// 선택된 게임별 실행
    /// </summary>
    public IEnumerator StartRandomGame(EnumRandomGameType gameType)
    {
        // Reset before dispatch, so COINS and unmatched types leave the configuration null.
        generateConfiguration = null;
        switch (gameType)
        {
            case EnumRandomGameType.COINS:
                yield return StartCoroutine(GetCoins());
                break;
            case EnumRandomGameType.CHANCE:
                yield return StartCoroutine(StartChanceStrip());
                break;
            case EnumRandomGameType.BOSS_TIME:
                yield return StartCoroutine(StartBossStrip());
                break;
            case EnumRandomGameType.NORMAL_HIGH:
                yield return StartCoroutine(StartNormalHighStrip());
                break;
            default:
                break;
        }
    }
	#endregion // public, protected method


	/// <summary>
	/// Writable as well as readable, so another component can clear or replace the configuration
	/// once the spin has used it.
	/// </summary>
	public SlotSpinGenerateConfiguration GenerateConfiguration
	{
		get
		{
			return this.generateConfiguration;
		}
		set
		{
			this.generateConfiguration = value;
		}
	}

	#region make result

	/// <summary>
	/// 코인 획득
	/// </summary>
	private IEnumerator GetCoins()
    {
	    int betCoins = SlotController.instance.CurrentBetCoins;
	    int betLines = SlotController.instance.commonConfiguration.limitMatchLineNumber;
	    // Multiplier from the COINS entry, or 1 if there is none.
	    int multiplier = GiftFreeCoinsDataController.instance.GetCoinsMultiplier();
	    bool isCallApi = false;
	    bool isShowAdViewResult = false;
	    // Example: a bet of 100 on 20 lines with multiplier 3 gives 6000, shown as "Total Bet
	    // 2,000 X 3 = 6,000" (separators follow the current culture).
	    long totalCoins = betCoins * betLines * multiplier;

	    if (TimeBonusService.instance != null)
	    {
		    CompleteCallback callback = new CompleteCallback();
		    // The callback runs when the bonus request answers. Only an OK code shows the popup
		    // and sets the flag the wait loop below checks.
		    callback.SetParseCallback((returnCode, obj) =>
		    {
			    LogManager.D("TimeBonusService.CollectBonus, returnCode : " + returnCode);
			    var message = string.Format("Total Bet {0} X {1} = {2}", (betCoins * betLines).ToString("N0"), multiplier, totalCoins.ToString("N0"));
			    if (returnCode == CompleteCallback.OK)
			    {
				    popupAdViewResultController.ShowResultViewAds(null, totalCoins, message);
				    isShowAdViewResult = true;
			    }
		    });
            // Started without waiting on it; the loop below does the waiting instead.
            StartCoroutine(TimeBonusService.instance.CollectBonus_Type(true, BonusType.RandomGameGetCoins, totalCoins, 1, false, string.Empty, callback));

		    // Marks that the server path was taken, so the loop must also wait for
		    // isShowAdViewResult.
		    isCallApi = true;
	    }

	    while (true)
	    {
		    // Polls once per frame. With no TimeBonusService it exits as soon as the popup is
		    // inactive. Otherwise it needs an OK callback and then a closed popup, and only then
		    // refreshes the balance display.
		    if ((!isCallApi || isShowAdViewResult) && !popupAdViewResultController.gameObject.activeSelf)
		    {
			    BalanceController.instance.SetBindingPointBalance();
			    yield break;
		    }
		    yield return null;
	    }
    }

    /// <summary>
    /// 찬스타임
    /// </summary>
    private IEnumerator StartChanceStrip()
    {
        // Each strip game builds a new configuration, so no setting from an earlier game is kept.
        generateConfiguration = new SlotSpinGenerateConfiguration();
        generateConfiguration.SetChangeReelStrip(EnumStripType.CHANCE_ORANGE);
        yield break;
    }

    /// <summary>
    /// 보스타임
    /// </summary>
    private IEnumerator StartBossStrip()
    {
        generateConfiguration = new SlotSpinGenerateConfiguration();
        generateConfiguration.SetChangeReelStrip(EnumStripType.BOSS);
        yield break;
    }

    /// <summary>
    /// 노말하이
    /// </summary>
    private IEnumerator StartNormalHighStrip()
    {
        generateConfiguration = new SlotSpinGenerateConfiguration();
        generateConfiguration.SetChangeReelStrip(EnumStripType.NORMAL_HIGH);
        // Only the NORMAL_HIGH game sets RandomKeepCount, to 3. The other strip games leave it at
        // its default.
        generateConfiguration.RandomKeepCount = 3;
        yield break;
    }
	#endregion
}
