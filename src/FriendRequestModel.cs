/*
 * Wraps one Parse row pairing a sending user value with a receiving user value, both read and
 * written as plain objects, plus a ToString for logs.
 */
using UnityEngine;

using Parse;

[ParseClassName("TblFriend_Request")]
public class FriendRequestModel : ParseObject {

	public FriendRequestModel(){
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
	/// A null field appears as empty text, because string.Format renders null arguments that way.
	/// </summary>
	public override string ToString ()
	{
		return string.Format("[FriendRequestModel: potSendUser={0}, potReceiveUser={1}]", potSendUser, potReceiveUser);
	}
}
