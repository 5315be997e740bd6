/*
 * Maps one record of the Parse class TblCodeDailyBonus onto typed long properties. Each getter and
 * setter passes the same key string that its ParseFieldName attribute declares, so the two strings
 * must stay identical.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblCodeDailyBonus")]
public class CodeDailyBonusModel : ParseObject {
		
		/// <summary>
		/// Parse subclassing needs a public parameterless constructor to create instances from
		/// query results.
		/// </summary>
		public CodeDailyBonusModel () {
			
		}
		
		[ParseFieldName("dayIndex")]
		public long dayIndex {
			get { 
				return GetProperty<long> ("dayIndex");
			}
			set {
				SetProperty<long> (value, "dayIndex");
			}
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
		
		[ParseFieldName("rate")]
		public long rate {
			get { 
				return GetProperty<long> ("rate");
			}
			set {
				SetProperty<long> (value, "rate");
			}
		}
		
		public override string ToString ()
		{
				return string.Format ("[CodeDailyBonusModel: dayIndex={0}, bonusCoins={1}, rate={2}]", dayIndex, bonusCoins, rate);
		}
}
