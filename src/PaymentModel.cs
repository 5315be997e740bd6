/*
 * Typed Parse object for TblPayment rows, recording one payment: payment, package and platform
 * type IDs, a coin amount, a video bonus, a USD amount, the balance before the payment, a device
 * type and a one-shot pay type, plus a potUser value. Every property reads and writes the row
 * field of the same name through GetProperty and SetProperty.
 */
using UnityEngine;
using Parse;

/// <summary>
/// Model for payment
/// </summary>
[ParseClassName("TblPayment")]
public class PaymentModel : ParseObject
{
    #region Field

    /// <summary>
    /// Typed as object, so the stored value comes back without conversion.
    /// </summary>
    [ParseFieldName("potUser")]
    public object potUser
    {
        get { return GetProperty<object>("potUser"); }
        set { SetProperty<object>(value, "potUser"); }
    }

    [ParseFieldName("paymentTypeID")]
    public int paymentTypeID
    {
        get { return GetProperty<int>("paymentTypeID"); }
        set { SetProperty<int>(value, "paymentTypeID"); }
    }

    [ParseFieldName("packageTypeID")]
    public int packageTypeID
    {
        get { return GetProperty<int>("packageTypeID"); }
        set { SetProperty<int>(value, "packageTypeID"); }
    }

    [ParseFieldName("platformTypeID")]
    public int platformTypeID
    {
        get { return GetProperty<int>("platformTypeID"); }
        set { SetProperty<int>(value, "platformTypeID"); }
    }

    /// <summary>
    /// Coin amounts and the balance use long, while the type IDs and video bonus use int.
    /// </summary>
    [ParseFieldName("coins")]
    public long coins
    {
        get { return GetProperty<long>("coins"); }
        set { SetProperty<long>(value, "coins"); }
    }

    [ParseFieldName("videoBonus")]
    public int videoBonus
    {
        get { return GetProperty<int>("videoBonus"); }
        set { SetProperty<int>(value, "videoBonus"); }
    }

    /// <summary>
    /// Held as float, a binary type, so a decimal price such as 0.99 is kept as the nearest float
    /// value.
    /// </summary>
    [ParseFieldName("USD")]
    public float USD
    {
        get { return GetProperty<float>("USD"); }
        set { SetProperty<float>(value, "USD"); }
    }

    [ParseFieldName("beforePointBalance")]
    public long beforePointBalance
    {
        get { return GetProperty<long>("beforePointBalance"); }
        set { SetProperty<long>(value, "beforePointBalance"); }
    }

    [ParseFieldName("deviceType")]
    public string deviceType
    {
        get { return GetProperty<string>("deviceType"); }
        set { SetProperty<string>(value, "deviceType"); }
    }

    [ParseFieldName("oneShotPayType")]
    public string oneShotPayType
    {
        get { return GetProperty<string>("oneShotPayType"); }
        set { SetProperty<string>(value, "oneShotPayType"); }
    }

    #endregion

}
