/*
 * Exposes one Parse row describing a purchasable coin package as typed properties, each backed by
 * GetProperty and SetProperty on the key named in its attribute. Nothing here saves or queries;
 * callers fetch and save these rows through the Parse SDK.
 */
using UnityEngine;

using Parse;

[ParseClassName("TblCodePaymentType")]
public class CodePaymentTypeModel : ParseObject {
	
	public CodePaymentTypeModel(){
	}

	/// <summary>
	/// These three integer ids have the same names as the columns that GetPaymentTypeEntityList in
	/// LocalDataService filters on, where the platform and payment type arrive as enum values cast
	/// to int.
	/// </summary>
	[ParseFieldName("paymentTypeID")]
	public int paymentTypeID{
		get{
			return GetProperty<int>("paymentTypeID");
		}
		
		set{
			SetProperty<int>(value, "paymentTypeID");
		}
	}
	

	[ParseFieldName("packageTypeID")]
	public int packageTypeID{
		get{
			return GetProperty<int>("packageTypeID");
		}
		
		set{
			SetProperty<int>(value, "packageTypeID");
		}
	}
	

	[ParseFieldName("platformTypeID")]
	public int platformTypeID{
		get{
			return GetProperty<int>("platformTypeID");
		}
		
		set{
			SetProperty<int>(value, "platformTypeID");
		}
	}

	/// <summary>
	/// Coins is a long, while the USD price below is a float, so prices keep fractional dollar
	/// amounts at float precision.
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

	[ParseFieldName("videoBonus")]
	public int videoBonus{
		get{
			return GetProperty<int>("videoBonus");
		}
		
		set{
			SetProperty<int>(value, "videoBonus");
		}
	}

	[ParseFieldName("USD")]
	public float USD{
		get{
			return GetProperty<float>("USD");
		}
		
		set{
			SetProperty<float>(value, "USD");
		}
	}

	/// <summary>
	/// Two product identifiers are kept side by side; the Facebook one uses the same key name as
	/// the productFacebookID field of PaymentFacebookModel.
	/// </summary>
	[ParseFieldName("productID")]
	public string productID{
		get{
			return GetProperty<string>("productID");
		}
		
		set{
			SetProperty<string>(value, "productID");
		}
	}

	[ParseFieldName("productFacebookID")]
	public string productFacebookID{
		get{
			return GetProperty<string>("productFacebookID");
		}
		
		set{
			SetProperty<string>(value, "productFacebookID");
		}
	}

	[ParseFieldName("title")]
	public string title{
		get{
			return GetProperty<string>("title");
		}
		
		set{
			SetProperty<string>(value, "title");
		}
	}

	[ParseFieldName("description")]
	public string description{
		get{
			return GetProperty<string>("description");
		}
		
		set{
			SetProperty<string>(value, "description");
		}
	}

	[ParseFieldName("imageURL")]
	public string imageURL{
		get{
			return GetProperty<string>("imageURL");
		}
		
		set{
			SetProperty<string>(value, "imageURL");
		}
	}

	[ParseFieldName("itemURL")]
	public string itemURL{
		get{
			return GetProperty<string>("itemURL");
		}
		
		set{
			SetProperty<string>(value, "itemURL");
		}
	}
}
