/*
 * Maps one record of the Parse class TblCodeVideoFreeBonus onto two long properties. Each accessor
 * reuses its attribute's key string.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblCodeVideoFreeBonus")]
public class CodeVideoFreeBonusModel : ParseObject {
		
		/// <summary>
		/// Parse needs a public parameterless constructor to create instances from fetched data.
		/// </summary>
		public CodeVideoFreeBonusModel () {
			
		}
		
		[ParseFieldName("bonusCoins")]
		public long bonusCoins {
			get { 
				return GetProperty<long> ("bonusCoins");
			}
			set {
				SetProperty<long> (value, "bonusCoins");
			}
		}
		
		[ParseFieldName("videoBonus")]
		public long videoBonus {
			get { 
				return GetProperty<long> ("videoBonus");
			}
			set {
				SetProperty<long> (value, "videoBonus");
			}
		}
		
		public override string ToString ()
		{
				return string.Format ("[CodeVideoFreeBonusModel: bonusCoins={0}, videoBonus={1}]", bonusCoins, videoBonus);
		}
}
