using UnityEngine;

using System.Collections;

/// <summary>
/// A purchase through the Amazon store.
/// </summary>
public class AmazonIAPController : ZFSingletonMonoBehaviour<AmazonIAPController>
{
	public override IEnumerator Initialize()
	{
		yield break;
	}

	public IEnumerator AmazonPayment(PaymentTypeEntity paymentTypeEntity, CompleteCallback callback)
	{
		// pending #9
		yield break;
	}
}
