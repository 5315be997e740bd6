// Stand-in for Amazon's in-app purchasing for the Amazon Appstore. No store is here: a purchase answers on the
// next frame, unpaid (the player cancelled), unless a test has set StoreBilling.answersPaid.
using System;
using UnityEngine;

public class AmazonPurchaseResponse
{
	public string RequestId;
	public string Status;
	public string UserId;
	public string Marketplace;
	public string ReceiptId;
	public string Sku;
	public string ProductType;
}

public class AmazonIap : MonoBehaviour
{
	static AmazonIap singleton;

	public static event Action<AmazonPurchaseResponse> PurchaseResponse = delegate { };

	public static AmazonIap Instance
	{
		get { return StoreBilling.Singleton(ref singleton); }
	}

	/// <summary>Asks the store to buy the product; the answer comes through PurchaseResponse with the request id
	/// returned here. Status is "SUCCESSFUL" or "FAILED".</summary>
	public string Purchase(string sku)
	{
		string requestId = Guid.NewGuid().ToString("N");
		StoreBilling.Later(this, () => {
			var response = new AmazonPurchaseResponse { RequestId = requestId, Sku = sku, Status = "FAILED", UserId = SystemInfo.deviceUniqueIdentifier, Marketplace = "US" };
			if(StoreBilling.answersPaid)
			{
				response.Status = "SUCCESSFUL";
				response.ReceiptId = Guid.NewGuid().ToString("N");
				response.ProductType = "CONSUMABLE";
			}
			PurchaseResponse(response);
		});
		return requestId;
	}
}
