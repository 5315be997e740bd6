using UnityEngine;

using System;
using System.Collections;

using Parse;

/// <summary>
/// Records the purchases of each platform on the Parse backend.
/// </summary>
public class PaymentService : ZFSingletonMonoBehaviour<PaymentService>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator Payment_Android(PaymentModel paymentModel, PaymentAndroidModel androidModel, CompleteCallback callback)
	{
		// pending #9
		yield break;
	}

	public IEnumerator Payment_IOS(PaymentModel paymentModel, PaymentIOSModel iOSModel, CompleteCallback callback)
	{
		// pending #9
		yield break;
	}

	public IEnumerator PaymentFacebook(PaymentModel paymentModel, PaymentFacebookModel facebookModel, Action<bool> callback)
	{
		// pending #9
		yield break;
	}
}
