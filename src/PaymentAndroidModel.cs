/*
 * Holds one Android purchase record in Parse, with each property reading and writing the stored
 * value under the key named in its attribute.
 */
using UnityEngine;

using Parse;

/*
 * 1. 테이블명 : TblPaymentAndroid
 * 2. 필드
 * 		- coins
 * 		- orderId
 * 		- productId
 * 		- developerPayload
 * 		- purchaseTime
 * 		- purchaseState
 * 		- purchaseToken
 * 		- potPayment
 */
[ParseClassName("TblPaymentAndroid")]
public class PaymentAndroidModel : ParseObject {
	public PaymentAndroidModel(){
	}
	
	/// <summary>
	/// Typed as object, so the stored value is returned uncast and callers convert it themselves.
	/// </summary>
	[ParseFieldName("potPayment")]
	public object potPayment{
		get{
			return GetProperty<object>("potPayment");
		}
		
		set{
			SetProperty<object>(value, "potPayment");
		}
	}	
	
	[ParseFieldName("coins")]
	public long coins{
		get{
			return GetProperty<long>("coins");
		}
		
		set{
			SetProperty<long>(value, "coins");
		}
	}
	
	[ParseFieldName("orderId")]
	public string orderId{
		get{
			return GetProperty<string>("orderId");
		}
		
		set{
			SetProperty<string>(value, "orderId");
		}
	}

	
	[ParseFieldName("productId")]
	public string productId{
		get{
			return GetProperty<string>("productId");
		}
		
		set{
			SetProperty<string>(value, "productId");
		}
	}

	
	[ParseFieldName("developerPayload")]
	public string developerPayload{
		get{
			return GetProperty<string>("developerPayload");
		}
		
		set{
			SetProperty<string>(value, "developerPayload");
		}
	}

	
	/// <summary>
	/// purchaseTime and purchaseState are stored as strings rather than numbers, so callers must
	/// parse them before using them as a time or a state value.
	/// </summary>
	[ParseFieldName("purchaseTime")]
	public string purchaseTime{
		get{
			return GetProperty<string>("purchaseTime");
		}
		
		set{
			SetProperty<string>(value, "purchaseTime");
		}
	}

	
	[ParseFieldName("purchaseState")]
	public string purchaseState{
		get{
			return GetProperty<string>("purchaseState");
		}
		
		set{
			SetProperty<string>(value, "purchaseState");
		}
	}

	
	/// <summary>
	/// purchaseToken is kept as given; nothing here checks or changes it.
	/// </summary>
	[ParseFieldName("purchaseToken")]
	public string purchaseToken{
		get{
			return GetProperty<string>("purchaseToken");
		}
		
		set{
			SetProperty<string>(value, "purchaseToken");
		}
	}
}
