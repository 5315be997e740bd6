/*
 * Runs in-app purchases for whichever platform the build targets and records each successful
 * purchase through PaymentService. Awake makes the first instance the static instance and starts
 * the Android or iOS store, or adds an AmazonIAPController. Init then finds a PaymentService and
 * subscribes to the static store events, and UnInit removes those subscriptions. Payment stores
 * the requested PaymentTypeEntity and CompleteCallback in fields that the later store callbacks
 * read, so a second Payment call before those callbacks arrive replaces them. The store callbacks
 * build a PaymentModel plus a platform model, pass both to PaymentService and report OK or FAILED
 * through the stored callback; Android purchases are also consumed afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Parse;


public class PaymentUtils : MonoBehaviour {

	/// <summary>
	/// Set only by the first Awake; later instances leave it pointing at that first object.
	/// </summary>
	public static PaymentUtils instance;

	//========================================================================================================
	// Instance Member
	//========================================================================================================
	public PaymentService paymentService;

	/// <summary>
	/// Purchase in progress, set by Payment and read by the callbacks that build a PaymentModel, so
	/// Payment must run before any purchase event arrives.
	/// </summary>
	private PaymentTypeEntity paymentTypeEntity;
	/// <summary>
	/// Caller's completion target from Payment; every path that uses it null-checks it before
	/// calling Complete.
	/// </summary>
	private CompleteCallback callback;
	/// <summary>
	/// Polled each frame by FacebookPayment; FacebookPaymentCallback sets it to true to end that
	/// wait.
	/// </summary>
	private bool facebookPaymentProcessing = false;


	//========================================================================================================
	// MonoBehaviour
	//========================================================================================================
	void Awake()
	{
		LogManager.D("PaymentUtils, Awake");
		
		// Only the first instance becomes the singleton and starts a store; any later instance
		// skips all platform setup.
		if( instance==null )
		{
			instance = this;

            if ( BuildSettings.platformTypeID == EnumPlatformType.Android )
            {
        		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
            }
            else if ( BuildSettings.platformTypeID == EnumPlatformType.IOS )
            {
        		ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
            }
            else if ( BuildSettings.platformTypeID == EnumPlatformType.Amazon )
            {
				// Amazon
				if ( gameObject.GetComponent<AmazonIAPController>() == null )
					gameObject.AddComponent<AmazonIAPController>();
    		}
		}
	}

	//========================================================================================================
	// Member Method
	//========================================================================================================
	public void Init()
	{
		// The service is looked up first through its static instance and then as a component on
		// this GameObject; if both are missing the field stays null and that is only logged.
		if ( paymentService == null )
			paymentService = PaymentService.instance;
		
		if ( paymentService == null )
			paymentService = gameObject.GetComponent<PaymentService>();
		
		LogManager.I ( "paymentService : " + (paymentService==null ? "null" : "ok" ) );



		// The store events are static, so each extra Init call without UnInit adds the handlers
		// again and they then fire once per subscription.
		if ( BuildSettings.platformTypeID == EnumPlatformType.Android )
		{
			AndroidInAppPurchaseManager.ActionProductPurchased 	+= OnProductPurchased;
			AndroidInAppPurchaseManager.ActionProductConsumed 	+= OnProductConsumed;
			AndroidInAppPurchaseManager.ActionBillingSetupFinished 	+= OnBillingConnected;
		}
		else if ( BuildSettings.platformTypeID == EnumPlatformType.IOS )
		{
			IOSInAppPurchaseManager.OnVerificationComplete 		+= OnVerificationComplete;	//IOS
			IOSInAppPurchaseManager.OnStoreKitInitComplete 		+= OnStoreKitInitComplete;	//IOS
			IOSInAppPurchaseManager.OnTransactionComplete 		+= OnTransactionComplete;
			IOSInAppPurchaseManager.OnRestoreComplete 			+= OnRestoreComplete;
		}
	}

	/// <summary>
	/// Removes exactly the handlers Init added, so this object stops receiving store events.
	/// </summary>
	public void UnInit()
	{
		if ( BuildSettings.platformTypeID == EnumPlatformType.Android )
		{
			AndroidInAppPurchaseManager.ActionProductPurchased 	-= OnProductPurchased;
			AndroidInAppPurchaseManager.ActionProductConsumed 	-= OnProductConsumed;
			AndroidInAppPurchaseManager.ActionBillingSetupFinished 	-= OnBillingConnected;
		}
		else if ( BuildSettings.platformTypeID == EnumPlatformType.IOS )
		{
			IOSInAppPurchaseManager.OnVerificationComplete 		-= OnVerificationComplete;	//IOS
			IOSInAppPurchaseManager.OnStoreKitInitComplete 		-= OnStoreKitInitComplete;	//IOS
			IOSInAppPurchaseManager.OnTransactionComplete 		-= OnTransactionComplete;
			IOSInAppPurchaseManager.OnRestoreComplete 			-= OnRestoreComplete;
		}
	}

	/// <summary>
	/// Yields one frame, then saves the entity and callback for the asynchronous callbacks. Only
	/// the Facebook path waits inside this coroutine; the Android, iOS and Amazon paths return as
	/// soon as the purchase is started, and the result arrives later through store events or the
	/// Amazon controller.
	/// </summary>
	public IEnumerator Payment ( PaymentTypeEntity p, CompleteCallback c )
	{
		yield return null;
		
		paymentTypeEntity = p;
		callback = c;
	
		string device = DeviceUtils.CurrentDeviceType();
		
		LogManager.I( "device : " + device );

        if ( BuildSettings.platformTypeID == EnumPlatformType.Facebook )
        {
			// Waits until FacebookPaymentCallback fires; the payment record itself is saved from
			// that callback.
			yield return StartCoroutine( FacebookPayment() );
        }
        else if ( BuildSettings.platformTypeID == EnumPlatformType.Android )
        {
			// If the inventory still lists this product as purchased, a consume is started first;
			// ConsumeProcess waits 3 seconds before its first check, so the Purchase call below is
			// issued before that consume runs.
			bool isProductPurchased = SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.IsProductPurchased ( p.productID );
			Log ( EnumPlatformType.Android, "[Payment Step 01] isProductPurchased : " + isProductPurchased );
			if ( isProductPurchased )
				StartCoroutine ( ConsumeProcess ( p.productID ) );
				
			Log ( EnumPlatformType.Android, "[Payment Step 02] Purchase Start, " + p.ToString() );
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase ( p.productID );
        }
        else if ( BuildSettings.platformTypeID == EnumPlatformType.IOS )
        {
			// The outcome is handled by the OnTransactionComplete handler that Init subscribed.
			ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct ( p.productID );
		}
		else if ( BuildSettings.platformTypeID == EnumPlatformType.Amazon )
		{
			// Amazon receives the entity and callback directly, so the fields set above are not
			// what reports its result.
			StartCoroutine ( AmazonIAPController.instance.AmazonPayment ( p, c ) );
		}
	}

	/// <summary>
	/// Saves a LogPaymentModel row holding the current Parse user, the platform number and the
	/// text. SaveAsync is not awaited: the save finishes in the background, and only exceptions
	/// thrown while starting it are caught and written to LogManager.
	/// </summary>
	public void Log ( EnumPlatformType platformType, string log )
	{
		try
		{
			new LogPaymentModel()
			{
				potUser 		= ParseUser.CurrentUser,
				platformTypeID	= (int)platformType,
				log				= log,
			}.SaveAsync();
		}
		catch ( System.Exception e )
		{
			LogManager.I ( e.ToString() );
		}
	}

	/// <summary>
	/// Starts a separate ConsumeProcess for each listed product that the Android inventory reports
	/// as purchased, whatever the build platform; a null or empty list ends at once. It does not
	/// wait for those consumes, so they keep running after this coroutine ends.
	/// </summary>
	public IEnumerator ConsumeProcess_BeforeData ( List<PaymentTypeEntity> list )
	{
		if ( list == null || list.Count < 1 )
			yield break;

		foreach ( PaymentTypeEntity p in list )
		{
			LogManager.I( "==================================================================" );
			LogManager.I( "ConsumeProcess_BeforeData, Consume [1]: " + p.productID );
			if ( SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased ( p.productID ) )
			{
				StartCoroutine ( ConsumeProcess ( p.productID ) );
				LogManager.I( "ConsumeProcess_BeforeData, Consume [2]: " + p.productID );
			}
		}
	}

	/// <summary>
	/// Grants the selected package without a store. It saves a PaymentModel, adds pay.coins to the
	/// user, raises paymentCount, saves the user, waits two more seconds and then reports OK. The
	/// overlay is keyed by this object's instance ID, so the Show and Hide calls pair up in
	/// ProgressUtils.
	/// </summary>
	IEnumerator PaymentTest()
	{
		LogManager.D( "PaymentUtil.PaymentTest" );

		yield return null;

		ProgressUtils.instance.Show ( instance.GetInstanceID().ToString() );

		PaymentModel pay = new PaymentModel();
		pay.potUser 		= ParseUser.CurrentUser;
		pay.paymentTypeID 	= paymentTypeEntity.paymentTypeID;
		pay.packageTypeID 	= paymentTypeEntity.packageTypeID;
		pay.coins 			= paymentTypeEntity.coins;
		pay.videoBonus 		= paymentTypeEntity.videoBonus;
		pay.USD 			= paymentTypeEntity.USD;
		pay.deviceType		= DeviceUtils.CurrentDeviceType();
		// The balance is read before IncrementCoins, so the record holds the coin count from
		// before the purchase.
		pay.beforePointBalance = UserController.instance.GetCoins();
		pay.oneShotPayType  = paymentTypeEntity.oneShotPayType;
		// Coins become 0 whenever oneShotPayType is non-empty; for example, an entity with 500
		// coins and oneShotPayType set is saved and granted as 0. The other purchase paths apply
		// the same rule.
		if ( string.IsNullOrEmpty( pay.oneShotPayType ) == false )	pay.coins = 0;
		
		var paySave =  pay.SaveAsync();
		
		// The Task is polled each frame because the coroutine cannot await it; the loop only waits
		// for completion, so the grant below happens whether the save succeeded or faulted.
		while ( paySave.IsCompleted == false )
			yield return null;

		UserController.instance.IncrementCoins ( pay.coins );
		UserController.instance.UserModel.paymentCount++;
		
		var userSave = UserController.instance.UserModel.ParseUser.SaveAsync();
		
		while ( userSave.IsCompleted == false )
			yield return null;

		yield return new WaitForSeconds(2.0f);

		if ( callback!=null )
			callback.Complete ( CompleteCallback.OK, paymentTypeEntity );

		ProgressUtils.instance.Hide ( instance.GetInstanceID().ToString() );
	}

	//========================================================================================================
	//IOS Code
	//========================================================================================================
	private void UnlockProducts (string productIdentifier)
	{
		LogManager.D( "UnlockProducts , productIdentifier : " + productIdentifier );
	}

	private void OnVerificationComplete ( IOSStoreKitVerificationResponse res  ) 
	{
		LogManager.D( "OnVerificationComplete , originalJSON : " + res.originalJSON );
		LogManager.D( "OnVerificationComplete , productIdentifier : " + res.productIdentifier );
		LogManager.D( "OnVerificationComplete , receipt : " + res.receipt );
		LogManager.D( "OnVerificationComplete , status : " + res.status );
	}
	
	/// <summary>
	/// On success, logs each loaded product. On failure, shows a one-button alert whose callback
	/// only logs the pressed index, so no retry is started from here.
	/// </summary>
	private void OnStoreKitInitComplete( ISN_Result result ) 
	{
		if ( result.IsSucceeded ) 
		{
			LogManager.D ( "IOSInAppPurchaseManager.instance.products.Count.ToString() : " + IOSInAppPurchaseManager.instance.products.Count.ToString() );

			foreach ( IOSProductTemplate template in IOSInAppPurchaseManager.instance.products ) 
			{
				LogManager.D ( "IOSProductTemplate ID : " + template.Id );
				LogManager.D ( "IOSProductTemplate IsAvaliable : " + template.IsAvaliable );
				LogManager.D ( "IOSProductTemplate DisplayName : " + template.DisplayName );
				LogManager.D ( "IOSProductTemplate Description : " + template.Description );
			}
		} 
		else 
		{
			LogManager.D ( "StoreKit Init Failed, Error code: " + result.Error.Code + "\nError description:" + result.Error.Description );

			AlertUtils.onClickCallback alertCallback = delegate(int index, object obj2){
				LogManager.D ( "AlertUtils callback index : " + index );
			};

			AlertUtils.instance.SetOnClickCallback ( AlertType.Exit, Messages.MSG_PAYMENT_RETRY, alertCallback );
			AlertUtils.instance.SetButtonOnlyOne ();
			AlertUtils.instance.Show ();
		}
	}

	/// <summary>
	/// A Purchased state builds the record from the stored paymentTypeEntity plus the receipt data
	/// and passes both to PaymentService.Payment_IOS. Its return code decides the outcome: OK
	/// forwards the entity to the caller, and any other code forwards FAILED with the retry
	/// message. Restored and all other states report FAILED with null data.
	/// </summary>
	private void OnTransactionComplete ( IOSStoreKitResult response ) 
	{
		LogManager.D( "OnTransactionComplete: ProductIdentifier : " + response.ProductIdentifier );
		LogManager.D( "OnTransactionComplete: state : " + response.State );
		LogManager.D( "OnTransactionComplete: receipt : " + response.Receipt );
		LogManager.D( "OnTransactionComplete: ApplicationUsername : " + response.ApplicationUsername );
		LogManager.D( "OnTransactionComplete: TransactionIdentifier : " + response.TransactionIdentifier );

		if ( response.State.Equals( InAppPurchaseState.Purchased ) ) 
		{
			// If building the models or starting the coroutine throws, the exception is logged
			// locally and to the payment log, and the caller's callback is not invoked.
			try
			{
				PaymentModel pay = new PaymentModel();
				pay.potUser 			= ParseUser.CurrentUser;
				pay.paymentTypeID 		= paymentTypeEntity.paymentTypeID;
				pay.packageTypeID 		= paymentTypeEntity.packageTypeID;
				pay.coins 				= paymentTypeEntity.coins;
				pay.videoBonus 			= paymentTypeEntity.videoBonus;
				pay.USD 				= paymentTypeEntity.USD;
				pay.deviceType			= DeviceUtils.CurrentDeviceType();
				pay.beforePointBalance 	= UserController.instance.GetCoins();
				pay.oneShotPayType		= paymentTypeEntity.oneShotPayType;
				if ( string.IsNullOrEmpty( pay.oneShotPayType ) == false )	pay.coins = 0;

				PaymentIOSModel iOS = new PaymentIOSModel();
                iOS.productIdentifier	= response.ProductIdentifier;
                iOS.receipt				= response.Receipt;
                iOS.applicationUsername	= response.ApplicationUsername;
                iOS.transactionIdentifier	= response.TransactionIdentifier;

				
				CompleteCallback complete = new CompleteCallback();
				complete.SetParseCallback(
					delegate(int returnCode, object obj)
					{
						LogManager.I( "Payment_IOS, returnCode : " + returnCode );
						
						if ( returnCode == CompleteCallback.OK )
						{
							if ( callback != null )
								callback.Complete ( CompleteCallback.OK, paymentTypeEntity );
						}
						else
						{
							if ( callback != null )
								callback.Complete ( CompleteCallback.FAILED, Messages.MSG_PAYMENT_RETRY );
						}
					});
			
				StartCoroutine ( paymentService.Payment_IOS ( pay, iOS, complete ) );
			}
			catch ( System.Exception e )
			{
				LogManager.I ( "Exception : " + e.ToString() );
				Log ( EnumPlatformType.IOS, "[Payment Step 04 - e] Exception : " + e.ToString() );
			}
		}
		else if ( response.State.Equals( InAppPurchaseState.Restored ) ) 
		{
			UnlockProducts( response.ProductIdentifier );

			if ( callback != null )
				callback.Complete ( CompleteCallback.FAILED, null );
		} 
		else 
		{
			if ( callback != null )
				callback.Complete ( CompleteCallback.FAILED, null );
		}
	}

	private void OnRestoreComplete ( IOSStoreKitRestoreResult res ) 
	{
		if ( res.IsSucceeded ) 
		{
			LogManager.D ("Restore Compleated");
		} 
		else 
		{
			LogManager.D ("Error: " + res.Error.Code + ", " + res.Error.Description);
		}
	}





	//========================================================================================================
	//Android Versions
	//========================================================================================================
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
	{
		// Receives a successful Android purchase from OnProductPurchased. It builds the record
		// from the stored entity and the Google purchase fields, starts the PaymentService save
		// and starts consuming the SKU.
		LogManager.I ( "purchase : " + purchase.ToString() );

		Log ( EnumPlatformType.Android, "[Payment Step 04] OnProcessingPurchasedProduct, purchase : " + purchase.ToString() );
		
		// Without a PaymentService the purchase is neither recorded nor consumed, and the caller
		// is never called back.
		if ( paymentService == null )
		{
			LogManager.I ( "paymentService is null" );
			return;
		}
		
		try
		{
			PaymentModel pay = new PaymentModel();
			pay.potUser 			= ParseUser.CurrentUser;
			pay.paymentTypeID 		= paymentTypeEntity.paymentTypeID;
			pay.packageTypeID 		= paymentTypeEntity.packageTypeID;
			pay.coins 				= paymentTypeEntity.coins;
			pay.videoBonus 			= paymentTypeEntity.videoBonus;
			pay.USD 				= paymentTypeEntity.USD;
            pay.deviceType          = DeviceUtils.CurrentDeviceType();
			pay.beforePointBalance 	= UserController.instance.GetCoins();
			pay.oneShotPayType  = paymentTypeEntity.oneShotPayType;
			if ( string.IsNullOrEmpty( pay.oneShotPayType ) == false )	pay.coins = 0;

			PaymentAndroidModel google = new PaymentAndroidModel();
			// Copies pay.coins after the oneShotPayType zeroing above, so both records carry the
			// same amount.
			google.coins		= pay.coins;
			google.orderId 		= purchase.orderId;
			google.productId 	= purchase.SKU;
			google.developerPayload = purchase.developerPayload;
			google.purchaseState= purchase.state.ToString();
			google.purchaseToken= purchase.token;
			
			CompleteCallback complete = new CompleteCallback();
			complete.SetParseCallback(
				delegate(int returnCode, object obj)
				{
					LogManager.I( "Payment_Android, returnCode : " + returnCode );
					
					// Only OK reaches the caller; any other return code is only logged, and the
					// caller gets no Complete call.
					if ( returnCode == CompleteCallback.OK )
					{
						if ( callback != null )
							callback.Complete ( CompleteCallback.OK, paymentTypeEntity );
					}
				});
			
			StartCoroutine ( paymentService.Payment_Android ( pay, google, complete ) );

			// The consume starts at the same time as the record save instead of after it;
			// ConsumeProcess waits 3 seconds before its first check.
			StartCoroutine ( ConsumeProcess ( purchase.SKU ) );
		}
		catch ( System.Exception e )
		{
			LogManager.I ( "Exception : " + e.ToString() );
			Log ( EnumPlatformType.Android, "[Payment Step 04 - e] Exception : " + e.ToString() );
		}
	}

	/// <summary>
	/// Checks up to five times, three seconds apart, until the Android inventory reports sku as
	/// purchased, then calls Consume once and stops. In the worst case, five misses take about 15
	/// seconds and end without consuming. All lines go into one StringBuilder, which is written to
	/// LogManager and, through Log, as a single payment log row.
	/// </summary>
	public IEnumerator ConsumeProcess( string sku )
	{
		StringBuilder log = new StringBuilder();
		log.AppendLine( "ConsumeProcess, Start sku [1]: " + sku );

		int tryCount = 0;
		while ( true )
		{
			tryCount++;

			yield return new WaitForSeconds( 3.0f );

			if ( SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased ( sku ) )
			{
				SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume( sku );
				log.AppendLine( "ConsumeProcess, sku [1]: " + sku + ", true" );
				break;
			}
			else
			{
				log.AppendLine( "ConsumeProcess, sku [1]: " + sku + ", false" );
				log.AppendLine( "ConsumeProcess, sku [2]: " + sku + ", wait , tryCount : " + tryCount );

				// tryCount reaches 5 on the fifth miss, so no more than five checks run.
				if ( tryCount >= 5 )
					break;
			}
		}
		
		log.AppendLine( "ConsumeProcess, END" );
		string logStr = log.ToString();
		LogManager.I( logStr );
		Log ( EnumPlatformType.Android, logStr );
	}

	/// <summary>
	/// Empty; OnProductConsumed calls it after a successful consume.
	/// </summary>
	private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) 
	{
	}
	
	private void OnProductPurchased(BillingResult result) 
	{
		Log ( EnumPlatformType.Android, "[Payment Step 03] OnProductPurchased, result.isSuccess : " + result.isSuccess );

		// Success is passed to OnProcessingPurchasedProduct; a failure is handled below only when
		// a callback is stored.
		if (result.isSuccess) 
		{
			OnProcessingPurchasedProduct (result.purchase);
		}
		else 
		{
			// With no stored callback, a failed purchase is only logged, and the consume for an
			// owned item below is not started.
			if ( callback != null )
			{			
				LogManager.I ( "OnProductPurchased, result.message" + result.message );
				LogManager.I ( "OnProductPurchased, result.response" + result.response );
				LogManager.I ( "OnProductPurchased, result.purchase.SKU" + result.purchase.SKU );

				if ( result.response == 7 ) // BillingResponse.ITEM_ALREADY_OWNED
				{
					// Starts a consume for the owned SKU; the failure is still reported to the
					// caller below.
					StartCoroutine ( ConsumeProcess ( result.purchase.SKU ) );
				}

				string log = string.Format ( "OnProductPurchased, FAILED(-10) | {0} | {1} | {2}", result.message, result.response, result.purchase.SKU );
				LogManager.I ( "OnProductPurchased, msg : " + log );

				string message = Messages.MSG_PAYMENT_RETRY;
				// Response -1005 reports FAILED with an empty message instead of the retry text;
				// every other failure code carries MSG_PAYMENT_RETRY.
				if ( result.response == -1005 )
					message = string.Empty;

				callback.Complete ( CompleteCallback.FAILED, message );
			}
		}

		LogManager.I ( "Purchased Responce: " +  result.response.ToString() + " " + result.message);
		LogManager.I ( result.purchase.originalJson );
	}

	private void OnProductConsumed(BillingResult result) 
	{
		// Success calls the empty OnProcessingConsumeProduct; both branches otherwise only log.
		if (result.isSuccess) 
		{
			LogManager.I ( "Connection Responce : " +  result.response.ToString() + " " + result.message);
			OnProcessingConsumeProduct (result.purchase);
		}
		else
		{
			LogManager.I ( "Connection Responce : " +  result.response.ToString() + " " + result.message);

			LogManager.I ( "result.message" + result.message );
			LogManager.I ( "result.response" + result.response );
		}

		LogManager.I ( "Cousume Responce: " +  result.response.ToString() + " " + result.message);
	}
	
	private void OnBillingConnected(BillingResult result) 
	{
		LogManager.I( "OnBillingConnected" );

		// The handler unsubscribes itself first, so it handles only one billing setup result.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if ( result.isSuccess ) 
		{
			// On success, requests product details and subscribes OnRetrieveProductsFinised for
			// that reply.
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}

		LogManager.I ( "Connection Responce: " +  result.response.ToString() + " " + result.message);
	}
	 
	private void OnRetrieveProductsFinised(BillingResult result) 
	{
		LogManager.I( "OnRetrieveProductsFinised" );

		// Also removes itself after a single call; the inventory contents are only logged and
		// nothing else reads them here.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if ( result.isSuccess ) 
		{
			// show result here!
			LogManager.I ( ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" );
			LogManager.I ( "Success, Billing init complete inventory contains: " +  SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Purchases.Count + " products");
			LogManager.I ( "Loaded products names");
			
			foreach (GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products) 
			{
				LogManager.I ( tpl.Title );
				LogManager.I ( tpl.OriginalJson );
			}
			
			LogManager.I ( ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" );
		}
		else 
		{
			LogManager.I ( "Connection Responce , " +  result.response.ToString() + " " + result.message);
		}

		LogManager.I ( "Connection Responce: " +  result.response.ToString() + " " + result.message);
	}
	
	IEnumerator FacebookPayment()
	{
		LogManager.D ( "Call Facebook Pay Method" );

		// The flag is reset before FB.Canvas.Pay so that a callback from an earlier payment cannot
		// end this wait. If the callback never fires, this coroutine and the Payment coroutine
		// waiting on it never finish.
		facebookPaymentProcessing = false;

		FB.Canvas.Pay ( paymentTypeEntity.itemURL, "purchaseitem", 1, 1, 1, null, null, null , FacebookPaymentCallback );
		
		while ( !facebookPaymentProcessing )
			yield return null;
	}

	void FacebookPaymentCallback ( FBResult fbResult )
	{
		// The flag is set first, so the waiting coroutine ends even on error. An Error, an
		// error_code in the JSON or a null parsed response is only logged, and the stored callback
		// is not called in those cases.
		facebookPaymentProcessing = true;

		if ( fbResult.Error != null ) 
		{
			LogManager.D ( "FB ERROR : " + fbResult.Error );
		} 
		else
		{
			// The Text is parsed with MiniJSON; a body that does not parse to a JSON object gives
			// null here.
			IDictionary response = Facebook.MiniJSON.Json.Deserialize ( fbResult.Text ) as IDictionary;

			LogManager.D( "FB Result : " + fbResult.Text );
			
			if ( response != null && response.Contains( "error_code" ) )
			{
				LogManager.D( "error_code : " + response["error_code"].ToString() );
				LogManager.D( "error_message : " + response["error_message"].ToString() );
				
				Log ( EnumPlatformType.Facebook, "[Facebook Payment Step 01] Exception : " + response["error_code"].ToString()+" : "+response["error_message"].ToString() );
			}
			else if( response != null ) 
			{
				try
				{
					PaymentModel pay = new PaymentModel();
					pay.potUser 			= ParseUser.CurrentUser;
					pay.paymentTypeID 		= paymentTypeEntity.paymentTypeID;
					pay.packageTypeID 		= paymentTypeEntity.packageTypeID;
					// Unlike the other paths, the Facebook record also copies platformTypeID and
					// uses the platform name as its deviceType.
					pay.platformTypeID 		= paymentTypeEntity.platformTypeID;
					pay.coins 				= paymentTypeEntity.coins;
					pay.videoBonus 			= paymentTypeEntity.videoBonus;
					pay.USD 				= paymentTypeEntity.USD;
					pay.deviceType			= EnumPlatformType.Facebook.ToString();
					pay.beforePointBalance 	= UserController.instance.GetCoins();
					pay.oneShotPayType  = paymentTypeEntity.oneShotPayType;
					if ( string.IsNullOrEmpty( pay.oneShotPayType ) == false )	pay.coins = 0;
					
					PaymentFacebookModel facebook 	= new PaymentFacebookModel();
					facebook.coins					= pay.coins;
					facebook.productFacebookID		= paymentTypeEntity.productFacebookID;
					
					// Each response field is copied only when present; a missing field keeps the
					// model's default.
					if( response.Contains( "payment_id" ) )
						facebook.paymentID			= response["payment_id"].ToString();

					if( response.Contains( "amount" ) )
						facebook.amount				= response["amount"].ToString();
					
					if( response.Contains( "currency" ) )
						facebook.currency			= response["currency"].ToString();
					
					if( response.Contains( "quantity" ) )
						facebook.quantity			= response["quantity"].ToString();
						
					if( response.Contains( "status" ) )
						facebook.status				= response["status"].ToString();
						
					if( response.Contains( "signed_request" ) )
						facebook.signedRequest		= response["signed_request"].ToString();
					
					// Here PaymentService reports a bool instead of a return code: true forwards
					// the entity, and false forwards FAILED with null data.
					StartCoroutine ( paymentService.PaymentFacebook ( pay, facebook, delegate(bool succeed)
					{
						if( succeed )
						{
							if ( callback != null )
								callback.Complete ( CompleteCallback.OK, paymentTypeEntity );
						}
						else
						{
							if ( callback != null )
								callback.Complete ( CompleteCallback.FAILED, null );
						}
					} ) );
				}
				catch ( System.Exception e )
				{
					LogManager.E( "Payment Exception : " + e.ToString() );
					
					Log ( EnumPlatformType.Facebook, "[Payment Step 04 - e] Exception : " + e.ToString() );
				}
			}
		}
	}
}
