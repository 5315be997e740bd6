// Stand-in for Stan's Assets' store billing (Android Native's Google Play billing, iOS Native's StoreKit) with
// their singletons. No store is here: set-up succeeds, the store lists no products, nothing is owned, and every
// purchase answers unpaid (declined on Android, cancelled by the player on iOS). Answers arrive on the next frame,
// as the store's do.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>What the stores answer to a purchase. Unpaid; only a test sets answersPaid, for its own run.</summary>
public static class StoreBilling
{
	public static bool answersPaid;

	internal static void Later(MonoBehaviour owner, Action answer)
	{
		owner.StartCoroutine(NextFrame(answer));
	}

	static IEnumerator NextFrame(Action answer)
	{
		yield return null;
		answer();
	}

	internal static T Singleton<T>(ref T instance) where T : MonoBehaviour
	{
		if(instance == null)
		{
			var gameObject = new GameObject(typeof(T).Name);
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			instance = gameObject.AddComponent<T>();
		}
		return instance;
	}
}

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T singleton;

	public static T instance
	{
		get { return StoreBilling.Singleton(ref singleton); }
	}

	public static T Instance
	{
		get { return instance; }
	}
}

public abstract class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T singleton;

	public static T instance
	{
		get { return StoreBilling.Singleton(ref singleton); }
	}

	public static T Instance
	{
		get { return instance; }
	}
}

// Google Play billing (Android Native).

public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}

public class GoogleProductTemplate
{
	public string SKU;
	public string Title;
	public string OriginalJson;
}

public class GooglePurchaseTemplate
{
	public string orderId;
	public string SKU;
	public GooglePurchaseState state;
	public string developerPayload;
	public string token;
	public string originalJson;
}

public class BillingResult
{
	internal BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == 0; }
	}

	public int response { get; private set; }

	public string message { get; private set; }

	public GooglePurchaseTemplate purchase { get; private set; }
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

	public List<GooglePurchaseTemplate> Purchases { get; } = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU)
	{
		return Purchases.Exists(purchase => purchase.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	const int Error = 6;
	const int ItemNotOwned = 8;

	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };

	public AndroidInventory Inventory { get; } = new AndroidInventory();

	public void LoadStore()
	{
		StoreBilling.Later(this, () => ActionBillingSetupFinished(new BillingResult(0, "Setup successful.")));
	}

	public void RetrieveProducDetails()
	{
		StoreBilling.Later(this, () => ActionRetrieveProducsFinished(new BillingResult(0, "Inventory refresh done.")));
	}

	public void Purchase(string SKU)
	{
		StoreBilling.Later(this, () => {
			var purchase = new GooglePurchaseTemplate { SKU = SKU, state = GooglePurchaseState.CANCELED };
			if(!StoreBilling.answersPaid)
			{
				ActionProductPurchased(new BillingResult(Error, "Payment declined.", purchase));
				return;
			}
			// A paid purchase is added to the inventory even when that SKU is already there.
			// Google Play instead refuses a managed product that is owned and not yet consumed,
			// with response 7 (item already owned).
			purchase.state = GooglePurchaseState.PURCHASED;
			purchase.orderId = "GPA." + Guid.NewGuid().ToString("N");
			purchase.token = Guid.NewGuid().ToString("N");
			purchase.originalJson = "{\"orderId\":\"" + purchase.orderId + "\",\"productId\":\"" + SKU + "\",\"purchaseState\":0}";
			Inventory.Purchases.Add(purchase);
			ActionProductPurchased(new BillingResult(0, "Success", purchase));
		});
	}

	public void Consume(string SKU)
	{
		StoreBilling.Later(this, () => {
			GooglePurchaseTemplate purchase = Inventory.Purchases.Find(owned => owned.SKU == SKU);
			if(purchase == null)
			{
				ActionProductConsumed(new BillingResult(ItemNotOwned, "Item not owned.", new GooglePurchaseTemplate { SKU = SKU }));
				return;
			}
			Inventory.Purchases.Remove(purchase);
			ActionProductConsumed(new BillingResult(0, "Successful consume.", purchase));
		});
	}
}

// StoreKit (iOS Native).

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Failed
}

public class ISN_Error
{
	internal ISN_Error(int code, string description)
	{
		Code = code;
		Description = description;
	}

	public int Code { get; private set; }

	public string Description { get; private set; }
}

public class ISN_Result
{
	internal ISN_Result(ISN_Error error = null)
	{
		Error = error;
	}

	public bool IsSucceeded
	{
		get { return Error == null; }
	}

	public ISN_Error Error { get; private set; }
}

public class IOSProductTemplate
{
	public string Id;
	public string DisplayName;
	public string Description;
	public bool IsAvaliable;
}

public class IOSStoreKitResult : ISN_Result
{
	internal IOSStoreKitResult(string productIdentifier, ISN_Error error) : base(error)
	{
		ProductIdentifier = productIdentifier;
		State = error == null ? InAppPurchaseState.Purchased : InAppPurchaseState.Failed;
		if(error != null) return;
		TransactionIdentifier = Guid.NewGuid().ToString("N");
		Receipt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
	}

	public string ProductIdentifier { get; private set; }

	public InAppPurchaseState State { get; private set; }

	public string Receipt { get; private set; }

	public string TransactionIdentifier { get; private set; }

	public string ApplicationUsername { get; private set; }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string receipt;
	public string productIdentifier;
	public string originalJSON;
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	const int PaymentCancelled = 2;

	public static event Action<ISN_Result> OnStoreKitInitComplete = delegate { };
	public static event Action<IOSStoreKitResult> OnTransactionComplete = delegate { };
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete = delegate { };
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete = delegate { };

	public List<IOSProductTemplate> products { get; } = new List<IOSProductTemplate>();

	public void LoadStore()
	{
		StoreBilling.Later(this, () => OnStoreKitInitComplete(new ISN_Result()));
	}

	public void BuyProduct(string productId)
	{
		StoreBilling.Later(this, () => OnTransactionComplete(new IOSStoreKitResult(productId,
			StoreBilling.answersPaid ? null : new ISN_Error(PaymentCancelled, "Payment cancelled."))));
	}
}
