/*
 * Runs an Amazon store purchase as a coroutine. It subscribes to the store's purchase responses,
 * starts the purchase, and waits frame by frame for the response whose request id matches. A
 * successful response becomes a payment row and an Amazon row, which are handed to PaymentService.
 * PaymentService's return code is then mapped to OK or FAILED on the caller's callback. Initialize
 * does no setup.
 */
using UnityEngine;

using System;
using System.Collections;

using Parse;

/// <summary>
/// A purchase through the Amazon store.
/// </summary>
public class AmazonIAPController : ZFSingletonMonoBehaviour<AmazonIAPController>
{
	private const string STATUS_SUCCESSFUL = "SUCCESSFUL";

	public override IEnumerator Initialize()
	{
		yield break;
	}

	/// <summary>
	/// Buys the product and, once the store answers SUCCESSFUL, saves the payment with its Amazon row
	/// through PaymentService. Completes OK with the entity, or FAILED with the retry message.
	/// </summary>
	public IEnumerator AmazonPayment(PaymentTypeEntity paymentTypeEntity, CompleteCallback callback)
	{
		PaymentUtils.instance.Log(EnumPlatformType.Amazon, "[Payment Step 01] Purchase Start, " + paymentTypeEntity.ToString());

		AmazonPurchaseResponse response = null;
		string requestId = null;
		// The handler keeps only the response to this purchase's request; answers to other
		// requests leave response null.
		Action<AmazonPurchaseResponse> onPurchaseResponse = delegate(AmazonPurchaseResponse r)
		{
			if (r.RequestId == requestId)
				response = r;
		};
		AmazonIap.PurchaseResponse += onPurchaseResponse;
		requestId = AmazonIap.Instance.Purchase(paymentTypeEntity.productID);

		// Waits one frame at a time until the matching response is stored.
		while (response == null)
			yield return null;

		// Unsubscribes so the handler does not outlive this purchase.
		AmazonIap.PurchaseResponse -= onPurchaseResponse;

		PaymentUtils.instance.Log(EnumPlatformType.Amazon, "[Payment Step 02] PurchaseResponse, status : " + response.Status + ", sku : " + response.Sku);

		// Any status other than SUCCESSFUL ends the purchase with the retry message and saves
		// nothing.
		if (response.Status != STATUS_SUCCESSFUL)
		{
			callback.Complete(CompleteCallback.FAILED, Messages.MSG_PAYMENT_RETRY);
			yield break;
		}

		PaymentModel pay = new PaymentModel();
		pay.potUser 			= ParseUser.CurrentUser;
		pay.paymentTypeID 		= paymentTypeEntity.paymentTypeID;
		pay.packageTypeID 		= paymentTypeEntity.packageTypeID;
		pay.platformTypeID 		= paymentTypeEntity.platformTypeID;
		pay.coins 				= paymentTypeEntity.coins;
		pay.videoBonus 			= paymentTypeEntity.videoBonus;
		pay.USD 				= paymentTypeEntity.USD;
		pay.deviceType			= DeviceUtils.CurrentDeviceType();
		// Records the user's coins as read now, before this payment is saved.
		pay.beforePointBalance 	= UserController.instance.GetCoins();
		pay.oneShotPayType		= paymentTypeEntity.oneShotPayType;
		// A one-shot pay type grants no coins, so coins is zeroed; the Amazon row below copies
		// this zeroed value.
		if (string.IsNullOrEmpty(pay.oneShotPayType) == false)	pay.coins = 0;

		PaymentAmazonModel amazon = new PaymentAmazonModel();
		amazon.coins				= pay.coins;
		amazon.requestId			= response.RequestId;
		amazon.amazonUserID			= response.UserId;
		amazon.amazonMarketPlace	= response.Marketplace;
		amazon.receiptID			= response.ReceiptId;
		amazon.sku					= response.Sku;
		amazon.productType			= response.ProductType;
		amazon.status				= response.Status;

		// Turns PaymentService's return code into the caller's result: OK passes the entity back,
		// and any other code gives the retry message.
		CompleteCallback complete = new CompleteCallback();
		complete.SetParseCallback(delegate(int returnCode, object obj)
		{
			LogManager.I("Payment_Amazon, returnCode : " + returnCode);

			if (returnCode == CompleteCallback.OK)
				callback.Complete(CompleteCallback.OK, paymentTypeEntity);
			else
				callback.Complete(CompleteCallback.FAILED, Messages.MSG_PAYMENT_RETRY);
		});

		// Runs the save as a nested coroutine and waits for it to end.
		yield return StartCoroutine(ZFSingletonMonoBehaviour<PaymentService>.instance.Payment_Amazon(pay, amazon, complete));
	}
}
