/*
 * Shows a ReelStripRateModel's three rates and two keep counts in input fields. SetRateModel fills
 * the fields and keeps the model. GetRateModel parses the fields back into that kept model.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimulatorRateView : MonoBehaviour
{
    public EnumStripType enumStripType;
    private ReelStripRateModel rateModel;

    public InputField basicRate;
    public InputField incrementRate;
    public InputField maxRate;

    public InputField minKeepCount;
    public InputField maxKeepCount;

    public ReelStripRateModel GetRateModel()
    {
        // int.Parse throws on empty or non-numeric text, so each of the five fields must hold a
        // whole number.
        int br = int.Parse(basicRate.text);
        int ir = int.Parse(incrementRate.text);
        int mr = int.Parse(maxRate.text);

        int minKeep = int.Parse(minKeepCount.text);
        int maxKeep = int.Parse(maxKeepCount.text);

        rateModel.BasicRate = br;
        rateModel.IncrementRate = ir;
        rateModel.MaxRate = mr;

        rateModel.MinKeepCount = minKeep;
        rateModel.MaxKeepCount = maxKeep;

        return rateModel;
    }

    public void SetRateModel(ReelStripRateModel model)
    {
        this.basicRate.text = model.BasicRate.ToString();
        this.incrementRate.text = model.IncrementRate.ToString();
        this.maxRate.text = model.MaxRate.ToString();

        this.minKeepCount.text = model.MinKeepCount.ToString();
        this.maxKeepCount.text = model.MaxKeepCount.ToString();

        rateModel = model;
    }
}
