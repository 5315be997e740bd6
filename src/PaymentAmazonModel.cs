/*
 * Holds one Amazon purchase record in Parse, with typed accessors over the fields listed below.
 * Each accessor reads and writes under the key in its ParseFieldName attribute.
 */
using UnityEngine;

using Parse;

/*
 * 1. 테이블명 : TblPaymentAmazon
 * 2. 필드
 * 		- coins
 * 		- requestId
 * 		- amazonUserID
 * 		- amazonMarketPlace
 * 		- receiptID
 * 		- sku
 * 		- productType
 * 		- status
 * 		- potPayment
 */
[ParseClassName("TblPaymentAmazon")]
public class PaymentAmazonModel : ParseObject {
	public PaymentAmazonModel(){
	}
	
	/// <summary>
	/// potPayment is typed as object, so the stored value comes back uncast and callers convert it
	/// themselves.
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
	/// coins is the only numeric field, a long. Every other purchase detail, including status and
	/// productType, is kept as a string exactly as given.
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
	
	/// <summary>
	/// The key string passed to GetProperty and SetProperty must stay identical to the attribute's
	/// name, or the property and its declared field would point at different stored values.
	/// </summary>
	[ParseFieldName("requestId")]
	public string requestId{
		get{
			return GetProperty<string>("requestId");
		}
		
		set{
			SetProperty<string>(value, "requestId");
		}
	}

	
	[ParseFieldName("amazonUserID")]
	public string amazonUserID{
		get{
			return GetProperty<string>("amazonUserID");
		}
		
		set{
			SetProperty<string>(value, "amazonUserID");
		}
	}

	
	[ParseFieldName("amazonMarketPlace")]
	public string amazonMarketPlace{
		get{
			return GetProperty<string>("amazonMarketPlace");
		}
		
		set{
			SetProperty<string>(value, "amazonMarketPlace");
		}
	}

	
	[ParseFieldName("receiptID")]
	public string receiptID{
		get{
			return GetProperty<string>("receiptID");
		}
		
		set{
			SetProperty<string>(value, "receiptID");
		}
	}

	
	[ParseFieldName("sku")]
	public string sku{
		get{
			return GetProperty<string>("sku");
		}
		
		set{
			SetProperty<string>(value, "sku");
		}
	}

	
	[ParseFieldName("productType")]
	public string productType{
		get{
			return GetProperty<string>("productType");
		}
		
		set{
			SetProperty<string>(value, "productType");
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
}
