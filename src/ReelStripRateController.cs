/*
 * Decides which reel strip type each spin uses. Initialize loads per-type rate models into a
 * ReelStripRateInformationEntity, waits for BettingRateConditionController and takes the level's
 * bet condition; JudgementStripType and ChangeReelStripType rely on that coroutine having
 * finished. A non-NORMAL_ROW type is kept for a random number of spins. Otherwise bets accumulate
 * until a threshold, where a roll over 1 to 1000 picks a type, and NORMAL_ROW results raise the
 * rates of incrementable types.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Controller for calculate the result of 2dPartitioningRatio data collection.<br/>
/// Manage list<ReelStripRateModel>
/// </summary>
public class ReelStripRateController : AbstractSlotDataController<ReelStripRateController, EnumStripType, List<ReelStripRateModel>>
{
    //사전에서 접근하기 쉬우려고 만든 캐시 변수
    private ReelStripRateInformationEntity rateInformationEntity; // 레인지 정보에 대한 변수.
    /// <summary>
    /// Stays false until the first NORMAL_ROW roll result after Initialize. That result only sets
    /// the flag, and rates grow from the second one on.
    /// </summary>
    private bool applyRateRule = false;
    /// <summary>
    /// Upper bound of the roulette roll, and the total from which NORMAL_ROW's remaining share is
    /// computed.
    /// </summary>
    private readonly int defaultMaxRate = 1000;

    public override IEnumerator Initialize(int stageNumber)
    {
        yield return StartCoroutine(InitializeData(ReelStripService.instance.GetAllReelStripRate(stageNumber)));
        if (rateInformationEntity == null)
        {
            rateInformationEntity = new ReelStripRateInformationEntity();
        }

        rateInformationEntity.DictReelStripRateModel = data;
        rateInformationEntity.Clear(GetCurrentUserLevelByModel()); // 기본 잭팟 타입으로 초기화
        applyRateRule = false;
        // Polls once per frame because InitializeLevelCondition reads from
        // BettingRateConditionController; if that controller never reports initialized, this
        // coroutine never finishes.
        while (!BettingRateConditionController.instance.Initialized())
        {
            yield return null;
        }
        InitializeLevelCondition();
    }

    /// <summary>
    /// 유저의 레벨을 가져옵니다.
    /// </summary>
    private int GetCurrentUserLevelByModel()
    {
        if (UserController.instance != null)
        {
            LevelEntity userLevelEntity = UserController.instance.CurrentLevelEntity;
            if (userLevelEntity != null)
            {
                return userLevelEntity.ID;
            }
        }
    
        // 레벨 정보가 없으면 default LEVEL 1로 취급합니다.
        return 1;
    }

    /// <summary>
    /// 유저의 레벨을 체크하여 기준 테이블에 대한 RateConditionModel을 초기화 합니다.
    /// </summary>
    private void InitializeLevelCondition()
    {
        int userLevel = GetCurrentUserLevelByModel();
        // That lookup clamps the level to 200 and falls back to the first stored entry. It returns
        // null only when it holds no data, and JudgementStripType reads the result without a null
        // check.
        BettingRatesConditionModel rateCondition = BettingRateConditionController.instance.GetReelStripRateConditionModel(userLevel);
        rateInformationEntity.CurrentRateConditionModel = rateCondition;
    }

    /// <summary>
    /// 강제로 reel strip type을 결정하는 메소드
    /// </summary>
    /// <param name="betLine">현재 배팅 라인값</param>
    /// <param name="betCoins">코인</param>
    /// <param name="configuration">강제로 넣고 싶은 값에 대한 데이터</param>
    /// <returns></returns>
    public ReelStripRateModel ChangeReelStripType(int betLine, long betCoins, SlotSpinGenerateConfiguration configuration)
    {
        // Forces configuration.ChangeReelStripType for the current level. A RandomKeepCount of 0
        // draws the keep length between MinKeepCount and MaxKeepCount; any other value is used as
        // given.
        ReelStripRateModel rateModel = rateInformationEntity.GetRateModelByUserLevel(configuration.ChangeReelStripType, GetCurrentUserLevelByModel());
        rateInformationEntity.CurrentReelStripRateModel = rateModel;
        if (configuration.RandomKeepCount == 0)
        {
            rateInformationEntity.CurrentReelStripRateModel.RandomKeepCount = RNGController.GetRandomRange(rateModel.MinKeepCount, rateModel.MaxKeepCount, RNGController.RANDOM_TYPE.UNITY_RANDOM);
        }
        else
        {
            rateInformationEntity.CurrentReelStripRateModel.RandomKeepCount = configuration.RandomKeepCount;
        }
        rateInformationEntity.CurrentReelStripRateModel.CurrentKeepCount = 1;
        return rateModel;
    }

    /// <summary>
    /// 릴 스트립 모드타입으로 선정하는 메소드<br/>
    /// 랜덤 방식을 이용하며, 기본 잭팟으로 초기화합니다.<br/>
    /// </summary>
    public ReelStripRateModel JudgementStripType(int betLine, long betCoins)
    {
        ReelStripRateModel returnModel = rateInformationEntity.CurrentReelStripRateModel;

        if (returnModel != null && returnModel.StripType != EnumStripType.NORMAL_ROW)
        {
            // Keeps the type for RandomKeepCount spins. With 3, the choosing spin has count 1 and
            // the next two raise it to 2 and 3. The fourth call finds 3 >= 3 and clears the state
            // without adding its bet or rolling.
            if (returnModel.CurrentKeepCount >= returnModel.RandomKeepCount)
            {
                returnModel = null;
                rateInformationEntity.Clear(GetCurrentUserLevelByModel());
                InitializeLevelCondition();
            }
            else
            {
                returnModel.CurrentKeepCount++;
            }
        }
        else
        {
            // Bets accumulate only when there is no model or it is NORMAL_ROW, as lines times
            // coins; for example, 20 lines at 100 adds 2000.
            rateInformationEntity.AccumulateBetCoins += betLine * betCoins;
            BettingRatesConditionModel conditionModel = rateInformationEntity.CurrentRateConditionModel;

            if (rateInformationEntity.AccumulateBetCoins >= conditionModel.TotalBetCoinsCondition)
            {
                // The threshold is raised instead of the total being reset. With condition 10000
                // and increment 5000, the next roll comes once the accumulated total reaches
                // 15000.
                conditionModel.TotalBetCoinsCondition += conditionModel.IncrementBetCoinsCondition;
                _ChooseReelStripType();

                // 노멀로우이면 다음 잭팟을 준비해줍니다.
                if (rateInformationEntity.CurrentReelStripRateModel.StripType == EnumStripType.NORMAL_ROW)
                {
                    // Runs only on a NORMAL_ROW outcome, so the rates climb each time a roll
                    // misses the other types.
                    _IncrementRateAllStripType();
                }
            }
        }
        return rateInformationEntity.CurrentReelStripRateModel;
    }

    /// <summary>
    /// Reel strip 모드에 대한 rate value를 이용하여 모드를 선정함
    /// </summary>
    private void _ChooseReelStripType()
    {
        // Roulette over 1 to 1000, adding each usable type's TotalRate in enum declaration order.
        // If the roll exceeds the summed rates, the current model is kept unchanged.
        int randomIndex = RNGController.GetRandomRange(1, defaultMaxRate, RNGController.RANDOM_TYPE.UNITY_RANDOM);
        // Example: if the usable types in enum order have TotalRate 10, 30 and 960, a roll of 25
        // passes the first (10) and stops at the second (cumulative 40).
        int currentRate = 0;

        LogManager.D(this, "Random Rate : " + randomIndex);
        foreach (EnumStripType type in System.Enum.GetValues(typeof(EnumStripType)))
        {
            if (StripTypeHelper.IsUsableReelStripRate(type))
            {
                ReelStripRateModel model = rateInformationEntity.GetRateModelByUserLevel(type, GetCurrentUserLevelByModel());
                currentRate += model.TotalRate;
                if (randomIndex <= currentRate)
                {
                    rateInformationEntity.CurrentReelStripRateModel = model;
                    rateInformationEntity.CurrentReelStripRateModel.RandomKeepCount = RNGController.GetRandomRange(model.MinKeepCount, model.MaxKeepCount, RNGController.RANDOM_TYPE.UNITY_RANDOM);
                    rateInformationEntity.CurrentReelStripRateModel.CurrentKeepCount = 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// On every call after the first, adds IncrementRate to each incrementable type in the
    /// dictionary, capped at MaxRate, then sets NORMAL_ROW to 1000 minus their sum. Rates 50 and
    /// 100 with increment 10 and caps 60 and 200 become 60 and 110, leaving NORMAL_ROW 830.
    /// </summary>
    private void _IncrementRateAllStripType()
    {
        if (!applyRateRule)
        {
            applyRateRule = true;
        }
        else
        {
            int remainRate = defaultMaxRate;

            foreach(KeyValuePair<EnumStripType, List<ReelStripRateModel>> pair in rateInformationEntity.DictReelStripRateModel)
            {
                if(StripTypeHelper.IsEnableIncrementRateType(pair.Key))
                {
                    ReelStripRateModel model = rateInformationEntity.GetRateModelByUserLevel(pair.Key, GetCurrentUserLevelByModel());
                    model.TotalRate += model.IncrementRate;
                    if (model.TotalRate > model.MaxRate)
                    {
                        model.TotalRate = model.MaxRate;
                    }

                    remainRate -= model.TotalRate;
                }
            }

            if (rateInformationEntity.DictReelStripRateModel.ContainsKey(EnumStripType.NORMAL_ROW))
            {
                ReelStripRateModel model = rateInformationEntity.GetRateModelByUserLevel(EnumStripType.NORMAL_ROW, GetCurrentUserLevelByModel());
                model.TotalRate = remainRate;
            }
        }
    }

    /// <summary>
    /// 잭팟 관련 정보에 대해서 정보를 리셋함
    /// </summary>
    public void Clear()
    {
        // Does the same reset as an expired keep run: clears the rate state for the current level
        // and refetches the bet condition.
        rateInformationEntity.Clear(GetCurrentUserLevelByModel());
        InitializeLevelCondition();
    }

    public Dictionary<EnumStripType, List<ReelStripRateModel>> DictReelStripRateModel
    {
        get
        {
            // Null before Initialize has created the entity; the setter is ignored in that case.
            if (rateInformationEntity != null)
            {
                return rateInformationEntity.DictReelStripRateModel;
            }
            return null;
        }
        set
        {
            if (rateInformationEntity != null)
            {
                rateInformationEntity.DictReelStripRateModel = value;
            }

        }
    }

}
