/*
 * Holds one Facebook purchase record in Parse, with typed accessors over the fields listed below.
 * Each accessor reads and writes under the key in its ParseFieldName attribute.
 */
using UnityEngine;

using Parse;

/*
 * 1. 테이블명 : TblPaymentFacebook
 * 2. Field
 * 		- coins
 * 		- paymentID
 * 		- productFacebookID
 * 		- amount
 * 		- currency
 * 		- quantity
 * 		- status
 * 		- signedRequest
 * 		- potPayment
 */
[ParseClassName("TblPaymentFacebook")]
public class PaymentFacebookModel : ParseObject {
	public PaymentFacebookModel(){
	}
	
	/// <summary>
	/// Typed as object, so the stored value comes back uncast.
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
	
	/// <summary>
	/// coins is a long, whereas amount and quantity below are strings, so any arithmetic on them
	/// needs parsing first.
	/// </summary>
	[ParseFieldName("coins")]
	public long coins{
		get{
			return GetProperty<long>("coins");
		}
		
		set{
			SetProperty<long>(value, "coins");
		}
	}	
	
	[ParseFieldName("paymentID")]
	public string paymentID{
		get{
			return GetProperty<string>("paymentID");
		}
		
		set{
			SetProperty<string>(value, "paymentID");
		}
	}	
	
	/// <summary>
	/// Shares its key name with productFacebookID on CodePaymentTypeModel, though the two live in
	/// different Parse classes.
	/// </summary>
	[ParseFieldName("productFacebookID")]
	public string productFacebookID{
		get{
			return GetProperty<string>("productFacebookID");
		}
		
		set{
			SetProperty<string>(value, "productFacebookID");
		}
	}	
	
	[ParseFieldName("amount")]
	public string amount{
		get{
			return GetProperty<string>("amount");
		}
		
		set{
			SetProperty<string>(value, "amount");
		}
	}	
	
	[ParseFieldName("currency")]
	public string currency{
		get{
			return GetProperty<string>("currency");
		}
		
		set{
			SetProperty<string>(value, "currency");
		}
	}	
	
	[ParseFieldName("quantity")]
	public string quantity{
		get{
			return GetProperty<string>("quantity");
		}
		
		set{
			SetProperty<string>(value, "quantity");
		}
	}	
	
	[ParseFieldName("status")]
	public string status{
		get{
			return GetProperty<string>("status");
		}
		
		set{
			SetProperty<string>(value, "status");
		}
	}	
	
	/// <summary>
	/// signedRequest is stored as plain text; nothing here parses or checks it.
	/// </summary>
	[ParseFieldName("signedRequest")]
	public string signedRequest{
		get{
			return GetProperty<string>("signedRequest");
		}
		
		set{
			SetProperty<string>(value, "signedRequest");
		}
	}
}
