/*
 * Maps one record of the Parse class TblLogAllAdView. It ties a user reference to a bonus type and
 * to two view counters, each with its own numeric type.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblLogAllAdView")]
public class LogAllAdViewModel : ParseObject {
		
		public LogAllAdViewModel () {
			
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
		
		[ParseFieldName("bonusType")]
		public string bonusType {
			get {
				return GetProperty<string> ("bonusType");	
			}
			set {
				SetProperty<string> (value, "bonusType");	
			}
		}
		
		/// <summary>
		/// This counter is read and written as int, while adViewCount is long, so the two use
		/// different typed accessors.
		/// </summary>
		[ParseFieldName("countOfView24Hour")]
		public int countOfView24Hour {
			get {
				return GetProperty<int> ("countOfView24Hour");	
			}
			set {
				SetProperty<int> (value, "countOfView24Hour");	
			}
		}
		
		[ParseFieldName("adViewCount")]
		public long adViewCount {
			get { 
				return GetProperty<long> ("adViewCount");
			}
			set {
				SetProperty<long> (value, "adViewCount");
			}
		}
}
