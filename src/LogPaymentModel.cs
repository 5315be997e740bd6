/*
 * Maps one Parse payment log row: an untyped user value, the platform id as an int, and free-form
 * log text, each bound to the key named in its attribute.
 */
using UnityEngine;

using Parse;


[ParseClassName("TblLogPayment")]
public class LogPaymentModel : ParseObject {

	public LogPaymentModel(){
	}

	[ParseFieldName("potUser")]
	public object potUser{
		get{
			return GetProperty<object>("potUser");
		}
		
		set{
			SetProperty<object>(value, "potUser");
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

	[ParseFieldName("log")]
	public string log{
		get{
			return GetProperty<string>("log");
		}
		
		set{
			SetProperty<string>(value, "log");
		}
	}
}
