using UnityEngine;

using System;
using System.Collections;
using System.Threading.Tasks;

using Parse;

/// <summary>
/// Records the purchases of each platform on the Parse backend.
/// </summary>
public class PaymentService : ZFSingletonMonoBehaviour<PaymentService>
{
	private const string PROGRESS_NAME = "PAYMENT_SERVICE";

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator Payment_Android(PaymentModel paymentModel, PaymentAndroidModel androidModel, CompleteCallback callback)
	{
		return SavePayment(paymentModel, androidModel, callback);
	}

	public IEnumerator Payment_IOS(PaymentModel paymentModel, PaymentIOSModel iOSModel, CompleteCallback callback)
	{
		return SavePayment(paymentModel, iOSModel, callback);
	}

	public IEnumerator Payment_Amazon(PaymentModel paymentModel, PaymentAmazonModel amazonModel, CompleteCallback callback)
	{
		return SavePayment(paymentModel, amazonModel, callback);
	}

	public IEnumerator PaymentFacebook(PaymentModel paymentModel, PaymentFacebookModel facebookModel, Action<bool> callback)
	{
		CompleteCallback complete = new CompleteCallback();
		complete.SetParseCallback((returnCode, obj) => callback(returnCode == CompleteCallback.OK));
		return SavePayment(paymentModel, facebookModel, complete);
	}

	/// <summary>
	/// Saves the payment and the store's row that points at it, then credits the payment's coins
	/// (0 for a one-shot) and counts the payment on the saved user. Completes OK with the payment,
	/// or FAILED when a save fails.
	/// </summary>
	private IEnumerator SavePayment(PaymentModel paymentModel, ParseObject storeModel, CompleteCallback callback)
	{
		Task t = paymentModel.SaveAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		storeModel["potPayment"] = paymentModel;
		t = storeModel.SaveAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		UserController.instance.IncrementCoins(paymentModel.coins);
		UserController.instance.UserModel.paymentCount++;
		t = UserController.instance.UserModel.ParseUser.SaveAsync();
		yield return callback.Wait(t, callback.isShowProgress, PROGRESS_NAME);
		if (t.IsFaulted || t.IsCanceled)
		{
			yield break;
		}

		callback.Complete(CompleteCallback.OK, paymentModel);
	}
}
