/*
 * Wraps one Parse row holding two untyped user values, and its ToString prints both values for log
 * output.
 */
using UnityEngine;

using Parse;

[ParseClassName("TblFriend")]
public class FriendModel : ParseObject {

	public FriendModel(){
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
	
	[ParseFieldName("potFriendUser")]
	public object potFriendUser{
		get{
			return GetProperty<object>("potFriendUser");
		}
		
		set{
			SetProperty<object>(value, "potFriendUser");
		}
	}

	/// <summary>
	/// string.Format renders a null argument as empty text, so an unset field shows up blank rather
	/// than throwing.
	/// </summary>
	public override string ToString ()
	{
		return string.Format("[FriendModel : potUser={0}, potFriendUser={1}]", potUser, potFriendUser);
	}
}
