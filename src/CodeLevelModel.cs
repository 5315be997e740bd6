/*
 * Maps one record of the Parse class TblCodeLevel onto five long properties, read and written
 * through GetProperty and SetProperty. Unlike the other tables, it has no ToString override.
 */
using UnityEngine;
using Parse;

[ParseClassName("TblCodeLevel")]
public class CodeLevelModel : ParseObject {
		
		public CodeLevelModel () {
			
		}
		
		/// <summary>
		/// Parse keys are case-sensitive, so these upper-case names (ID, EXP, Bet) must match the
		/// server columns exactly.
		/// </summary>
		[ParseFieldName("ID")]
		public long ID {
			get { 
				return GetProperty<long> ("ID");
			}
			set {
				SetProperty<long> (value, "ID");
			}
		}
		
		[ParseFieldName("EXP")]
		public long EXP {
			get { 
				return GetProperty<long> ("EXP");
			}
			set {
				SetProperty<long> (value, "EXP");
			}
		}
		
		[ParseFieldName("ExpInterval")]
		public long ExpInterval {
			get { 
				return GetProperty<long> ("ExpInterval");
			}
			set {
				SetProperty<long> (value, "ExpInterval");
			}
		}
	
		[ParseFieldName("Bet")]
		public long Bet {
			get { 
				return GetProperty<long> ("Bet");
			}
			set {
				SetProperty<long> (value, "Bet");
			}
		}
		
		[ParseFieldName("LevelBonus")]
		public long LevelBonus {
			get { 
				return GetProperty<long> ("LevelBonus");
			}
			set {
				SetProperty<long> (value, "LevelBonus");
			}
		}
}
