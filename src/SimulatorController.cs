/*
 * Runs a slot simulation from inputs typed into UI fields. Start waits until the slot controller
 * is initialized, then loads the simulator's reel strips and rate settings in that order. Run
 * copies those strips and rates into the shared reel-strip and rate controllers, reads the count,
 * line limit and symbol IDs from the fields, and then starts a coroutine that generates and scores
 * that many spins one at a time. The simulating flag blocks a second Run until the coroutine ends.
 * Input errors go to the result text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SimulatorController : MonoBehaviour
{
    #region [Editor] public field

    public GameObject wildSymbolIDObj;

    public GameObject bonusSymbolIDObj;

    public GameObject simulationCountObj;

    public GameObject limitLineNumberObj;

    public GameObject resultTextObj;

    #endregion

    #region public member variable

    public SlotCommonConfiguration slotCommonConfiguration;

    #endregion

    #region [HideInInspector] private member variable

    [HideInInspector]
    private SlotSpinEntity slotSpinEntity;

    [HideInInspector]
    private bool hasError = false;

    [HideInInspector]
    private bool simulating = false;

    [HideInInspector]
    private SlotSpinCalculator calculateSlotSpin;

    [HideInInspector]
    private SimulatorResultViewer simulatorResultViewer;

    [HideInInspector]
    private int simulationCount = -1;

    [HideInInspector]
    private int limitLineNumber = 99;

    #endregion

    #region public methods

    public void Awake()
    {
        // Reuses a SlotSpinCalculator already on this object, or adds one, so Simulation always
        // has a calculator.
        calculateSlotSpin = gameObject.GetComponent<SlotSpinCalculator>();
        if (calculateSlotSpin == null)
        {
            calculateSlotSpin = gameObject.AddComponent<SlotSpinCalculator>();
        }

        // May be null, so Run checks it before calling Reset.
        simulatorResultViewer = GetComponent<SimulatorResultViewer>();
    }

    public IEnumerator Start()
    {
        // Polls each frame until the slot controller exists and reports itself initialized,
        // because the simulator controllers below write into its configuration.
        while (SlotController.instance == null ||
               SlotController.instance.Initialized() == false)
        {
            yield return null;
        }

        yield return StartCoroutine(SimulatorReelStripsController.instance.Initialize());

        // The rate controller is awaited separately and is initialized only after the reel strips
        // have finished.
        while (SimulatorRateController.instance == null)
        {
            yield return null;
        }

        yield return StartCoroutine(SimulatorRateController.instance.Initialize());
    }

    public void Run()
    {
        // Ignores presses while a simulation coroutine is running.
        if (simulating == true)
        {
            return;
        }

        hasError = false;

        // All four steps run even after an earlier one fails, so every missing input is reported
        // at once; hasError then stops the run.
        InitializeReelStrip();
        InitializeReelStripRate();
        InitializeConfiguration();
        InitializeSpecialSymbol();

        if (true == hasError)
        {
            return;
        }

        SlotController.instance.commonConfiguration.limitMatchLineNumber = limitLineNumber;
        // Every simulated spin uses a fixed bet of 10 coins.
        SlotController.instance.CurrentBetCoins = 10;

        simulating = true;
        if (simulatorResultViewer != null)
        {
            simulatorResultViewer.Reset();
        }

        StartCoroutine(Simulation());
    }

    public void Save()
    {
    }

    #endregion

    #region private Initialize methods

    private void InitializeReelStrip()
    {
        // Each listed strip type is copied into the shared data, overwriting an existing entry or
        // adding a new one.
        SimulatorReelStripsController.instance.FinishSave();
        List<EnumStripType> list = new List<EnumStripType>
        {
            EnumStripType.NORMAL_ROW,
            EnumStripType.NORMAL_HIGH,
            EnumStripType.BOSS,
            EnumStripType.CHANCE_BLUE,
            EnumStripType.CHANCE_GREEN,
            EnumStripType.CHANCE_ORANGE,
            EnumStripType.FREE_SPIN,
            EnumStripType.MULTIPLY_WILD,
        };

        for (int i = 0; i < list.Count; i++)
        {
            EnumStripType strip = list[i];
            if (ReelStripDataController.instance.Data.ContainsKey(strip) == true)
            {
                ReelStripDataController.instance.Data[strip] = SimulatorReelStripsController.instance.GetReelStripData(strip);
            }
            else
            {
                ReelStripDataController.instance.Data.Add(strip, SimulatorReelStripsController.instance.GetReelStripData(strip));
            }

        }
    }

    private void InitializeReelStripRate()
    {
        // Replaces the whole rate dictionary with one model per strip type. FREE_SPIN and
        // MULTIPLY_WILD get strips above but no rate entry here.
        Dictionary<EnumStripType, List<ReelStripRateModel>> dictReelStripRateModel = new Dictionary<EnumStripType, List<ReelStripRateModel>>();
        dictReelStripRateModel.Add(EnumStripType.NORMAL_ROW, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.NORMAL_ROW) });
        dictReelStripRateModel.Add(EnumStripType.NORMAL_HIGH, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.NORMAL_HIGH) });
        dictReelStripRateModel.Add(EnumStripType.BOSS, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.BOSS) });
        dictReelStripRateModel.Add(EnumStripType.CHANCE_BLUE, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.CHANCE_BLUE) });
        dictReelStripRateModel.Add(EnumStripType.CHANCE_GREEN, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.CHANCE_GREEN) });
        dictReelStripRateModel.Add(EnumStripType.CHANCE_ORANGE, new List<ReelStripRateModel> { SimulatorRateController.instance.GetRateModel(EnumStripType.CHANCE_ORANGE) });
        ReelStripRateController.instance.DictReelStripRateModel = dictReelStripRateModel;
    }

    private void InitializeConfiguration()
    {
        var sim_count = simulationCountObj.GetComponent<InputField>();
        if (string.IsNullOrEmpty(sim_count.text) == true)
        {
            // Returns before reading the line limit, so an empty count reports only this one
            // message.
            ErrorMessage("Input Simulation Count!!!!");
            return;
        }

        // int.Parse throws on text that is not a whole number, and a count of zero or less makes
        // Simulation do no spins.
        simulationCount = int.Parse(sim_count.text);

        var line_count = limitLineNumberObj.GetComponent<InputField>();
        if (string.IsNullOrEmpty(line_count.text) == true)
        {
            ErrorMessage("Input Limit Line Number!!!!");
            return;
        }

        limitLineNumber = int.Parse(line_count.text);
    }

    private void InitializeSpecialSymbol()
    {
        // An unassigned field is skipped and leaves the current ID in place; an assigned but empty
        // field is an error.
        if (wildSymbolIDObj != null)
        {
            var wild_id = wildSymbolIDObj.GetComponent<InputField>();
            if (string.IsNullOrEmpty(wild_id.text) == true)
            {
                ErrorMessage("Input Wild Symbol ID");
                return;
            }

            SymbolInformation.instance.WildSymbolID = int.Parse(wild_id.text);
        }

        if (bonusSymbolIDObj != null)
        {
            var bonus_id = bonusSymbolIDObj.GetComponent<InputField>();
            if (string.IsNullOrEmpty(bonus_id.text) == true)
            {
                ErrorMessage("Input Bonus Symbol ID");
                return;
            }

            SymbolInformation.instance.BonusSymbolID = int.Parse(bonus_id.text);
        }

        // Adds IDs 71 through 79, nine in all, on every Run.
        for (int i = 71; i < 80; ++i)
        {
            SymbolInformation.instance.AddBossSymbolID(i);
        }
    }

    #endregion

    #region helper methods

    private void ErrorMessage(string message)
    {
        var result_text = resultTextObj.GetComponent<Text>();
        result_text.color = Color.red;
        result_text.fontSize = 30;

        // The text is never cleared here, so messages from earlier runs stay and new ones are
        // added on their own lines.
        if (string.IsNullOrEmpty(result_text.text) == true)
        {
            result_text.text = message;
        }
        else
        {
            result_text.text += "\n" + message;
        }

        hasError = true;
    }

    private IEnumerator Simulation()
    {
        int count = 0;
        while (count < simulationCount)
        {
            slotSpinEntity = ReelStripGenerator.instance.GenerateSlotSpinEntity();

            // For chance strips, when reels 1 and 2 (zero-based) show a bonus symbol and reel 3
            // does not, reel 3 is regenerated up to retryCount times. It stops at the first draw
            // that shows a bonus.
            if (StripTypeHelper.IsChanceStrip(slotSpinEntity.ReelStripRateModel.StripType))
            {
                int retryCount = RNGController.GetRandomRange(1, 2, RNGController.RANDOM_TYPE.UNITY_RANDOM);

                if (CheckHasBonusSymbol(slotSpinEntity.ReelSpinEntities[1]) &&
                    CheckHasBonusSymbol(slotSpinEntity.ReelSpinEntities[2]) &&
                    CheckHasBonusSymbol(slotSpinEntity.ReelSpinEntities[3]) == false)
                {
                    for (int i = 0; i < retryCount; ++i)
                    {
                        var newReelSpinEntity = ReelStripGenerator.instance.GenerateReelSpinEntity(4, SlotController.instance.commonConfiguration, slotSpinEntity.ReelStripRateModel.StripType);
                        slotSpinEntity.ReelSpinEntities[3] = newReelSpinEntity;
                        if (CheckHasBonusSymbol(slotSpinEntity.ReelSpinEntities[3]) == true)
                        {
                            break;
                        }
                    }
                }
            }

            // Waits for each spin's calculation to finish before generating the next, so the
            // shared slotSpinEntity is never replaced mid-calculation.
            yield return StartCoroutine(calculateSlotSpin.CoroutineCalculate(slotSpinEntity));

            count++;
        }

        // Clears the flag so Run can start again.
        simulating = false;
    }

    private bool CheckHasBonusSymbol(ReelSpinEntity reelSpinEntity)
    {
        // A null reel counts as having no bonus symbol; otherwise any one bonus symbol in
        // CalculateReelStrip makes the result true.
        if (reelSpinEntity != null)
        {
            for (int i = 0; i < reelSpinEntity.CalculateReelStrip.Length; ++i)
            {
                if (SymbolInformation.instance.IsBonusSymbol(reelSpinEntity.CalculateReelStrip[i]) == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion
}
