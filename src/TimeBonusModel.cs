/*
 * Maps one record of the Parse class TblTimeBonus. Each record logs one bonus for a user: the
 * bonus type, step, base and awarded points, a multiple, the balance before the award, and whether
 * an ad was watched. All values pass through GetProperty and SetProperty under the attribute's
 * key. Nothing here links point to basicPoint or multiple, so callers fill in each value.
 */
using UnityEngine;
using System;
using Parse;

[ParseClassName("TblTimeBonus")]
public class TimeBonusModel : ParseObject {
		
		public TimeBonusModel () {
			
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
		
		[ParseFieldName("step")]
		public long step {
			get { 
				return GetProperty<long> ("step");
			}
			set {
				SetProperty<long> (value, "step");
			}
		}
		
		[ParseFieldName("basicPoint")]
		public long basicPoint {
			get { 
				return GetProperty<long> ("basicPoint");
			}
			set {
				SetProperty<long> (value, "basicPoint");
			}
		}
		
		[ParseFieldName("point")]
		public long point {
			get { 
				return GetProperty<long> ("point");
			}
			set {
				SetProperty<long> (value, "point");
			}
		}
		
		/// <summary>
		/// Holds a snapshot of a balance as a plain long. It does not follow later changes to the
		/// user's balance.
		/// </summary>
		[ParseFieldName("beforePointBalance")]
		public long beforePointBalance {
			get { 
				return GetProperty<long> ("beforePointBalance");
			}
			set {
				SetProperty<long> (value, "beforePointBalance");
			}
		}
		
		[ParseFieldName("multiple")]
		public long multiple {
			get { 
				return GetProperty<long> ("multiple");
			}
			set {
				SetProperty<long> (value, "multiple");
			}
		}
		
		/// <summary>
		/// Stored next to viewAdType, which records the ad source as a string. The two are set
		/// independently.
		/// </summary>
		[ParseFieldName("isViewAd")]
		public bool isViewAd {
			get { 
				return GetProperty<bool> ("isViewAd");
			}
			set {
				SetProperty<bool> (value, "isViewAd");
			}
		}
		
		[ParseFieldName("viewAdType")]
		public string viewAdType {
			get { 
				return GetProperty<string> ("viewAdType");
			}
			set {
				SetProperty<string> (value, "viewAdType");
			}
		}
		
		/// <summary>
		/// This timestamp is set by the caller. It is a separate field from the CreatedAt that
		/// Parse fills in on save.
		/// </summary>
		[ParseFieldName("registDT")]
		public DateTime registDT {
			get { 
				return GetProperty<DateTime> ("registDT");
			}
			set {
				SetProperty<DateTime> (value, "registDT");
			}
		}
}
