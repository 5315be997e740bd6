/*
 * Maps one record of the Parse class TblCodeDailyMulti onto typed long properties. It has the same
 * shape as the daily bonus record, but multiBonus takes the place of bonusCoins.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblCodeDailyMulti")]
public class CodeDailyMultiModel : ParseObject {
		
		/// <summary>
		/// Parse needs a public parameterless constructor to create instances when it materializes
		/// fetched rows.
		/// </summary>
		public CodeDailyMultiModel () {
			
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
		
		[ParseFieldName("multiBonus")]
		public long multiBonus {
			get { 
				return GetProperty<long> ("multiBonus");
			}
			set {
				SetProperty<long> (value, "multiBonus");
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
				return string.Format ("[CodeDailyMultiModel: dayIndex={0}, multiBonus={1}, rate={2}]", dayIndex, multiBonus, rate);
		}
}
