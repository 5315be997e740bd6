/*
 * Typed Parse object for TblPaymentIOS rows, recording an iOS purchase: a product identifier, a
 * receipt, an application username and a transaction identifier, plus a potPayment value. Each
 * property is a thin wrapper that reads and writes the row field of the same name through
 * GetProperty and SetProperty, so nothing is held in fields of this class.
 */
using UnityEngine;
using Parse;


/// <summary>
/// Model for payment IOS
/// </summary>
[ParseClassName("TblPaymentIOS")]
public class PaymentIOSModel : ParseObject
{
    #region Field

    /// <summary>
    /// Typed as object, so whatever value the row holds for this field is returned without
    /// conversion.
    /// </summary>
    [ParseFieldName("potPayment")]
    public object potPayment
    {
        get { return GetProperty<object>("potPayment"); }
        set { SetProperty<object>(value, "potPayment"); }
    }

    /// <summary>
    /// Product ID to purchase
    /// </summary>
    [ParseFieldName("productIdentifier")]
    public string productIdentifier
    {
        // The string fields below follow the same pattern, keyed by the name given in their
        // ParseFieldName attribute.
        get { return GetProperty<string>("productIdentifier"); }
        set { SetProperty<string>(value, "productIdentifier"); }
    }

    /// <summary>
    /// Receipt
    /// </summary>
    [ParseFieldName("receipt")]
    public string receipt
    {
        get { return GetProperty<string>("receipt"); }
        set { SetProperty<string>(value, "receipt"); }
    }

    /// <summary>
    /// Application UUID
    /// </summary>
    [ParseFieldName("applicationUsername")]
    public string applicationUsername
    {
        get { return GetProperty<string>("applicationUsername"); }
        set { SetProperty<string>(value, "applicationUsername"); }
    }

    /// <summary>
    /// Transaction ID from iTunes Connect
    /// </summary>
    [ParseFieldName("transactionIdentifier")]
    public string transactionIdentifier
    {
        get { return GetProperty<string>("transactionIdentifier"); }
        set { SetProperty<string>(value, "transactionIdentifier"); }
    }

    #endregion

}
