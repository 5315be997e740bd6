/*
 * Maps one record of the Parse class TblUserDevice, linking a user reference to a device type and
 * a device token string. Both strings go through the typed accessors under their attribute key.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblUserDevice")]
public class UserDeviceModel : ParseObject {
		
		public UserDeviceModel () {
			
		}
		
		/// <summary>
		/// The getter returns a plain object, so callers cast the stored user reference themselves.
		/// </summary>
		[ParseFieldName("potUser")]
		public object potUser {
			get { 
				return GetProperty<object> ("potUser");
			}
			set {
				SetProperty<object> (value, "potUser");
			}
		}
		
		[ParseFieldName("deviceType")]
		public string deviceType {
			get { 
				return GetProperty<string> ("deviceType");
			}
			set {
				SetProperty<string> (value, "deviceType");
			}
		}
		
		[ParseFieldName("deviceToken")]
		public string deviceToken {
			get { 
				return GetProperty<string> ("deviceToken");
			}
			set {
				SetProperty<string> (value, "deviceToken");
			}
		}
}
