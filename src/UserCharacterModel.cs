/*
 * Maps one record of the Parse class TblUserCharacter. It pairs a user reference, returned as a
 * plain object, with an int character id.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblUserCharacter")]
public class UserCharacterModel : ParseObject {
		public UserCharacterModel () {
			
		}
		
		[ParseFieldName("potUser")]
		public object potUser {
			get { 
				return GetProperty<object> ("potUser");
			}
			set {
				SetProperty<object> (value, "potUser");
			}
		}
		
		[ParseFieldName("characterID")]
		public int characterID {
			get { 
				return GetProperty<int> ("characterID");
			}
			set {
				SetProperty<int> (value, "characterID");
			}
		}
}
