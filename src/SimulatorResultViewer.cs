using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SimulatorResultViewer : MonoBehaviour
{
    // 총 스핀 횟수를 보여주는 Text.
    public Text textTotalSpinCount;
    // 당첨 횟수를 보여주는 Text.
    public Text textWinCount;
    // 돈을 보여주는 Text.
    public Text textBalance;
    // 당첨 확률을 보여주는 Text.
    public Text textWinProbability;
    // 당첨 금액을 보여주는 Text.
    public Text textTotalWinCoins;
    // 보너스 게임 횟수를 보여주는 Text.
    public Text textBonusGameCount;
    // 프리스핀 횟수를 보여주는 Text.
    public Text textFreeSpinTotalCount;
    // 보너스 게임 금액을 보여주는 Text.
    public Text textBonusGameWinCoins;
    // 총 베팅 금액을 보여주는 Text.
    public Text textTotalBetCoins;
    // 페이아웃 퍼센트를 보여주는 Text.
    public Text textPayout;
    // 줄별 SymbolCount 보여주는 Prefab.
    public GameObject countInRowPrefab;
    // 줄별 SymbolCount가 붙을 Container.
    public GameObject containerCountInRow;

    // 줄별 SymbolCount Clone이 들어가는 리스트.
    private Dictionary<int, GameObject> dicCountInRow;
    private SimulatorResultViewerEntity simulatorResultViewerEntity;

    public void Awake()
    {
        // Every spin calculated through CoroutineCalculate raises this event. The extra spins this
        // viewer runs itself for free-spin and multiply-wild bonuses go through Calculate, which
        // raises none, so they are tallied only as bonus coins.
        SlotSpinCalculator.CompletedCalculate += GetSpinResult;
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public void Reset()
    {
        // Entity 초기화.
        simulatorResultViewerEntity = new SimulatorResultViewerEntity();

        // dicCountInRow 초기화.
        if(dicCountInRow == null)
        {
            dicCountInRow = new Dictionary<int, GameObject>();
        }
        else
        {
            // The row objects are Unity objects, so they are destroyed as well as removed from the
            // dictionary. Otherwise old rows would stay under the container after a reset.
            foreach (var item in dicCountInRow)
            {
                Destroy(item.Value);
            }
            dicCountInRow.Clear();
        }
        // List 초기화.
        if(!string.IsNullOrEmpty(textTotalSpinCount.text))
        {
            // The count is set to "0" only when the label already has text, so a label left empty
            // stays empty until its first update.
            textTotalSpinCount.text = "0";

        }
        if (!string.IsNullOrEmpty(textWinCount.text))
        {
            textWinCount.text = "0";
        }
        if (!string.IsNullOrEmpty(textBalance.text))
        {
            textBalance.text = "0";
        }
        if (!string.IsNullOrEmpty(textWinProbability.text))
        {
            textWinProbability.text = "0%";
        }
        if (!string.IsNullOrEmpty(textTotalWinCoins.text))
        {
            textTotalWinCoins.text = "0";
        }
        if (!string.IsNullOrEmpty(textBonusGameCount.text))
        {
            textBonusGameCount.text = "0";
        }
        if (!string.IsNullOrEmpty(textFreeSpinTotalCount.text))
        {
            textFreeSpinTotalCount.text = "0";
        }
        if (!string.IsNullOrEmpty(textBonusGameWinCoins.text))
        {
            textBonusGameWinCoins.text = "0";
        }
        if (!string.IsNullOrEmpty(textTotalBetCoins.text))
        {
            textTotalBetCoins.text = "0";
        }
        if (!string.IsNullOrEmpty(textPayout.text))
        {
            textPayout.text = "0%";
        }
        // ReelStrip 초기화.
        SimulatorReelStripResultController.instance.Initialize();
    }

    /// <summary>
    /// 각종 데이터를 View에 갱신.
    /// </summary>
    /// <param name="result">결과 객체.</param>
    private void GetSpinResult(SlotSpinResultEntity result)
    {
        // 1. 스핀 횟수 갱신.
        UpdateTotalSpinCountView();
        // 2. 총 베팅 코인 Update.
        UpdateTotalBetCoins(result.BetCoins * result.BetLines);

        // 3. 당첨이 된 경우.
        if (result.TotalWinCoins > 0)
        {
            // 3-1. 당첨 횟수 갱신.
            UpdateWinCountView();
            // 3-2. 토탈 당첨 금액 갱신.
            UpdateTotalWinCoins(result.TotalWinCoins);
            // 3-3. 줄별 당첨 갱신.
            UpdateCountInRow(result.NormalMatchList);
        }

        // 4. 보너스 게임 이 된 경우.
        if (result.BonusMatch != null)
        {
            // 4-1. 보너스 게임 횟수 갱신.
            UpdateBonusGameCountView();
            // 4-2. 보너스 게임 금액 갱신.
            if(SlotController.instance.commonConfiguration.bonusGameType == EnumBonusGameType.BONUS_GAME)
            {
                // Bonus coins are credited to the win total only after the base win, so the payout
                // line below includes both.
                UpdateBonusWinCoinsView(result);
            }else if(SlotController.instance.commonConfiguration.bonusGameType == EnumBonusGameType.MULTIPLY_WILD)
            {
                UpdateMultiplyWildBonusWinCoinsView(result);
            }else
            {
                // Any bonus type other than BONUS_GAME and MULTIPLY_WILD is handled as free spins.
                UpdateFreeSpinWinCoinsView(result);
            }   
        }
        
        // 5. 당첨 확률 Update.
        UpdateWinProbabilityView();
        // 6. 스트립 세팅.
        SimulatorReelStripResultController.instance.SetResult(result.ReelStripRateModel.StripType, result.TotalWinCoins);
        // 7. 페이아웃 계산.
        UpdatePayout();
    }

    /// <summary>
    /// 스핀 횟수 View 갱신.
    /// </summary>
    private void UpdateTotalSpinCountView()
    {
        if(textTotalSpinCount != null)
        {
            // 글자가 비어있는 경우.
            if(string.IsNullOrEmpty(textTotalSpinCount.text))
            {
                textTotalSpinCount.text = "0";
            }

            // The entity holds the real counts, and the label is only a formatted copy of them
            // with group separators from "N0".
            simulatorResultViewerEntity.TotalSpinCount++;
            textTotalSpinCount.text = simulatorResultViewerEntity.TotalSpinCount.ToString("N0");
        }
    }

    /// <summary>
    /// 당첨 횟수 View 갱신.
    /// </summary>
    private void UpdateWinCountView()
    {
        if (textWinCount != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textWinCount.text))
            {
                textWinCount.text = "0";
            }
            
            simulatorResultViewerEntity.WinCount++;
            textWinCount.text = simulatorResultViewerEntity.WinCount.ToString("N0");
        }
    }

    /// <summary>
    /// 당첨 확륭.
    /// </summary>
    private void UpdateWinProbabilityView()
    {
        // 당첨 확률 계산.
        float winProbability = (float)simulatorResultViewerEntity.WinCount / simulatorResultViewerEntity.TotalSpinCount * 100;
        // Text
        if (textWinProbability != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textWinProbability.text))
            {
                textWinProbability.text = "0%";
            }
            
            textWinProbability.text = string.Format("{0:0.00}%", winProbability);
        }
    }

    /// <summary>
    /// 토탈 당첨 금액 View Update.
    /// </summary>
    /// <param name="winCoins">당첨 금액.</param>
    private void UpdateTotalWinCoins(long winCoins)
    {
        if(textTotalWinCoins != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textTotalWinCoins.text))
            {
                textTotalWinCoins.text = "0";
            }

            simulatorResultViewerEntity.TotalWinCoins += winCoins;
            textTotalWinCoins.text = simulatorResultViewerEntity.TotalWinCoins.ToString("N0");
        }
    }

    /// <summary>
    /// 보너스 게임 횟수 View 갱신.
    /// </summary>
    private void UpdateBonusGameCountView()
    {
        if (textBonusGameCount != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textBonusGameCount.text))
            {
                textBonusGameCount.text = "0";
            }
            
            simulatorResultViewerEntity.BonusGameCount++;
            textBonusGameCount.text = simulatorResultViewerEntity.BonusGameCount.ToString("N0");
        }
    }

    /// <summary>
    /// 프리스핀 전체 횟수 증가.
    /// </summary>
    private void UpdateFreeSpinTotalCountView(int freeSpinCount)
    {
        if(textFreeSpinTotalCount != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textFreeSpinTotalCount.text))
            {
                textFreeSpinTotalCount.text = "0";
            }

            simulatorResultViewerEntity.FreeSpinTotalCount += freeSpinCount;
            textFreeSpinTotalCount.text = simulatorResultViewerEntity.FreeSpinTotalCount.ToString("N0");
        }
    }

    /// <summary>
    /// 보너스 게임 당첨 금액 View 갱신.
    /// </summary>
    private void UpdateBonusWinCoinsView(SlotSpinResultEntity result)
    {
        if(textBonusGameWinCoins != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textBonusGameWinCoins.text))
            {
                textBonusGameWinCoins.text = "0";
            }

            // BonusGameResult.
            BonusGameResult bonusGameResult = new BonusGameResult((int)result.BetCoins);

            // 보너스게임 Spin.
            for(int i = 1; i <=5; i++)
            {
                // 릴에서 뽑은 갯수.
                int selectedCount = BonusGameRateController.instance.GetSelectCount(i);
                // 스트립 종류, 갯수에 따른 값.
                BonusGameScoreModel bonusGameScore = BonusGameScoreController.instance.GetScoreByReelIndex(i, result.ReelStripRateModel.StripType);

                // 하나의 릴에 대한 보너스게임 코인 설정.
                bonusGameResult.AddBonusGameResultPerReel(selectedCount, bonusGameScore);
            }

            // BonusCoins 갱신.
            simulatorResultViewerEntity.TotalBonusGameWinCoins += bonusGameResult.TotalCoins;
            // View 갱신.
            textBonusGameWinCoins.text = simulatorResultViewerEntity.TotalBonusGameWinCoins.ToString("N0");
            // 총 당첨금액 갱신.
            UpdateTotalWinCoins(bonusGameResult.TotalCoins);
        }
    }

    /// <summary>
    /// 프리스핀 보너스 게임 당첨 금액 View 갱신.
    /// </summary>
    /// <param name="result">결과.</param>
    private void UpdateFreeSpinWinCoinsView(SlotSpinResultEntity result)
    {
        if (textBonusGameWinCoins != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textBonusGameWinCoins.text))
            {
                textBonusGameWinCoins.text = "0";
            }

            // 프리스핀에 표준 스트립에 대한 스코어.
            BonusGameScoreModel freeSpinScore = FreeSpinSystemController.instance.GetFreeSpinInformation(result.ReelStripRateModel.StripType);
            // 프리스핀 엔트리.
            FreeSpinEntity freeSpinEntity = new FreeSpinEntity(SlotController.instance.commonConfiguration.stageNumber, freeSpinScore.Score);

            // 프리스핀 보너스게임 당첨금액.
            long freeSpinTotalCoins = 0;

            // 프리스핀 횟수만큼 FreeSpin Spin.
            SlotSpinGenerateConfiguration slotSpinGenerateConfiguration = new SlotSpinGenerateConfiguration(false, true, false);
            // TotalFreeSpinCount comes from the stage number and the strip's free-spin score, and
            // the same value is added to the free-spin count label.
            for (int i = 0; i < freeSpinEntity.TotalFreeSpinCount; i++)
            {
                SlotSpinEntity slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity(slotSpinGenerateConfiguration);
                // Each free spin is calculated through the same calculator, so its total is summed
                // here and then added to the bonus total and the overall win total.
                SlotSpinResultEntity slotSpinResultEntity = SlotSpinCalculator.instance.Calculate(slotSpinEntity);

                freeSpinTotalCoins += slotSpinResultEntity.TotalWinCoins;
            }

            // BonusCoins 갱신.
            simulatorResultViewerEntity.TotalBonusGameWinCoins += freeSpinTotalCoins;
            // View 갱신.
            textBonusGameWinCoins.text = simulatorResultViewerEntity.TotalBonusGameWinCoins.ToString("N0");
            // 프리스핀 Count View 갱신.
            UpdateFreeSpinTotalCountView(freeSpinEntity.TotalFreeSpinCount);
            // 총 당첨금액 갱신.
            UpdateTotalWinCoins(freeSpinTotalCoins);
        }
    }

    /// <summary>
    /// Multiply Wild 보너스 게임 당첨 금액 View 갱신.
    /// </summary>
    /// <param name="result">결과.</param>
    private void UpdateMultiplyWildBonusWinCoinsView(SlotSpinResultEntity result)
    {
        if (textBonusGameWinCoins != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textBonusGameWinCoins.text))
            {
                textBonusGameWinCoins.text = "0";
            }
            
            SlotSpinGenerateConfiguration slotSpinGenerateConfiguration = new SlotSpinGenerateConfiguration(false, false, true);
            // Label 값.
            int selectedCount = BonusGameRateController.instance.GetSelectCount(-1);
            
            // 보너스 게임 스코어.
            BonusGameScoreModel bonusGameScore = BonusGameScoreController.instance.GetScoreBySelectedCount(-1, result.ReelStripRateModel.StripType, selectedCount);

            MultiplyWildBonusEntity multiplyWildBonusEntity = new MultiplyWildBonusEntity();
            // Entity 세팅.
            multiplyWildBonusEntity.MultiplyWildReelIndex = 3;
            multiplyWildBonusEntity.MultiplyWildValue = bonusGameScore.Score;
            int rewardSymbol = RNGController.GetRandomRange(11, 14, RNGController.RANDOM_TYPE.UNITY_RANDOM);
            multiplyWildBonusEntity.SelectMultiplyWildSymbol = rewardSymbol;

            // Entity 세팅.
            slotSpinGenerateConfiguration.MultiplyWildBonusEntity = multiplyWildBonusEntity;
            SlotSpinEntity slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity(slotSpinGenerateConfiguration);
            // The multiply-wild bonus is one extra generated spin, and its whole win is credited
            // as bonus coins and also added to the overall win total.
            SlotSpinResultEntity slotSpinResultEntity = SlotSpinCalculator.instance.Calculate(slotSpinEntity);

            // BonusCoins 갱신.
            simulatorResultViewerEntity.TotalBonusGameWinCoins += slotSpinResultEntity.TotalWinCoins;
            // View 갱신.
            textBonusGameWinCoins.text = simulatorResultViewerEntity.TotalBonusGameWinCoins.ToString("N0");
            // 총 당첨금액 갱신.
            UpdateTotalWinCoins(slotSpinResultEntity.TotalWinCoins);
        }
    }

    /// <summary>
    /// Total Bet Coins View 갱신.
    /// </summary>
    /// <param name="betCoins">베팅 금액.</param>
    private void UpdateTotalBetCoins(long betCoins)
    {
        if(textTotalBetCoins != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textTotalBetCoins.text))
            {
                textTotalBetCoins.text = "0";
            }

            simulatorResultViewerEntity.TotalBetCoins += betCoins;
            textTotalBetCoins.text = simulatorResultViewerEntity.TotalBetCoins.ToString("N0");
        }
    }

    /// <summary>
    /// 줄별 SymbolCount View 갱신.
    /// </summary>
    /// <param name="normalMatchResultList">SymbolCount 데이터.</param>
    private void UpdateCountInRow(List<NormalMatchLineResult> normalMatchResultList)
    {
        for (int i = 0; i < normalMatchResultList.Count; i++)
        {
            NormalMatchLineResult matchResult = normalMatchResultList[i];

            GameObject countInRow = null;
            // One row object is created per symbol ID, the first time that symbol wins a line, and
            // is reused for later wins.
            if (!dicCountInRow.ContainsKey(matchResult.MatchSymbol))
            {
                countInRow = (GameObject)Instantiate(countInRowPrefab);
                countInRow.transform.SetParent(containerCountInRow.transform);
                countInRow.SetActive(true);

                // 갯수 세팅.
                for(int j =0; j< countInRow.transform.childCount; j++)
                {
                    Transform child = countInRow.transform.GetChild(j);
                    child.gameObject.GetComponent<Text>().text = "0";
                }

                Transform symbolIDTransform = countInRow.transform.FindChild("SymbolID");
                symbolIDTransform.gameObject.GetComponent<Text>().text = string.Format("{0:00}", matchResult.MatchSymbol);

                // 저장.
                dicCountInRow.Add(matchResult.MatchSymbol, countInRow);
            }
            else
            {
                countInRow = dicCountInRow[matchResult.MatchSymbol];
            }

            
            Text countText = null;

            // Only 3, 4 and 5 in a row have labels. Any other match count leaves countText null
            // and nothing is counted.
            if(matchResult.MatchCount == 3)
            {
                GameObject inRowObject = countInRow.transform.FindChild("3InRow").gameObject;
                countText = inRowObject.GetComponent<Text>();

            }else if(matchResult.MatchCount == 4)
            {
                GameObject inRowObject = countInRow.transform.FindChild("4InRow").gameObject;
                countText = inRowObject.GetComponent<Text>();
            }
            else if (matchResult.MatchCount == 5)
            {
                GameObject inRowObject = countInRow.transform.FindChild("5InRow").gameObject;
                countText = inRowObject.GetComponent<Text>();
            }

            if (countText != null)
            {
                // 초기값.
                if (string.IsNullOrEmpty(countText.text))
                {
                    countText.text = "00";
                }

                // The count is stored only as the label text, so the label must always hold an
                // integer. It is shown with at least two digits, for example "07".
                int count = int.Parse(countText.text) + 1;
                countText.text = string.Format("{0:00}", count);
            }
        }
    }

    /// <summary>
    /// 페이아웃 View.
    /// </summary>
    private void UpdatePayout()
    {
        // The payout percentage is total won over total bet times 100. Total won includes bonus
        // coins, so 1,000 bet and 950 won shows "95.00%".
        float payout = (float)simulatorResultViewerEntity.TotalWinCoins / simulatorResultViewerEntity.TotalBetCoins * 100;

        if(textPayout != null)
        {
            // 글자가 비어있는 경우.
            if (string.IsNullOrEmpty(textPayout.text))
            {
                textPayout.text = "0%";
            }

            textPayout.text = string.Format("{0:0.00}%", payout);
        }
    }
}
