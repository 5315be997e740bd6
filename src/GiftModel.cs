/*
 * Holds one gift row in Parse: two untyped user values, a point amount, a received flag, the send
 * time and a character id, each bound to the key in its attribute.
 */
using UnityEngine;

using System;
using Parse;

[ParseClassName("TblGift")]
public class GiftModel : ParseObject {

	public GiftModel(){
	}

	[ParseFieldName("potSendUser")]
	public object potSendUser{
		get{
			return GetProperty<object>("potSendUser");
		}
		
		set{
			SetProperty<object>(value, "potSendUser");
		}
	}
	
	[ParseFieldName("potReceiveUser")]
	public object potReceiveUser{
		get{
			return GetProperty<object>("potReceiveUser");
		}
		
		set{
			SetProperty<object>(value, "potReceiveUser");
		}
	}	

	/// <summary>
	/// point is a long, so amounts beyond the int range are kept without truncation.
	/// </summary>
	[ParseFieldName("point")]
	public long point{
		get{
			return GetProperty<long>("point");
		}
		
		set{
			SetProperty<long>(value, "point");
		}
	}	

	/// <summary>
	/// The flag is stored as an int rather than a bool, and nothing here limits its range; it holds
	/// whatever value callers write.
	/// </summary>
	[ParseFieldName("isReceive")]
	public int isReceive{
		get{
			return GetProperty<int>("isReceive");
		}
		
		set{
			SetProperty<int>(value, "isReceive");
		}
	}	

	[ParseFieldName("sendDT")]
	public DateTime sendDT{
		get{
			return GetProperty<DateTime>("sendDT");
		}
		
		set{
			SetProperty<DateTime>(value, "sendDT");
		}
	}

	[ParseFieldName("characterID")]
	public int characterID{
		get{
			return GetProperty<int>("characterID");
		}
		
		set{
			SetProperty<int>(value, "characterID");
		}
	}
}
