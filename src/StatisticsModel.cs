/*
 * Maps one record of the Parse class TblStatisticsModel. A date sits beside registration counts
 * split by platform and ad view counts split by ad network. Every counter is a long read and
 * written through GetProperty and SetProperty. Nothing in this class computes one field from
 * another, so whoever writes a record sets each value on its own.
 */
using System;

using UnityEngine;

using Parse;

[ParseClassName("TblStatisticsModel")]
public class StatisticsModel : ParseObject {
		
		public StatisticsModel () {
			
		}
		
		/// <summary>
		/// Stored through the typed accessor as DateTime. It holds a full date and time, so any
		/// time part set by the caller is kept as given.
		/// </summary>
		[ParseFieldName ("date")]
		public DateTime date {
			get {
				return GetProperty<DateTime> ("date");
			}
			set {
				SetProperty<DateTime> (value, "date");
			}
		}
		
		/// <summary>
		/// The overall registration total is a separate field. It is not derived here from the
		/// Android, iOS, Facebook or Amazon counts that follow.
		/// </summary>
		[ParseFieldName ("registCountAll")]
		public long registCountAll {
			get {
				return GetProperty<long> ("registCountAll");
			}
			set {
				SetProperty<long> (value, "registCountAll");
			}
		}
		
		[ParseFieldName ("registCountAndroid")]
		public long registCountAndroid {
			get {
				return GetProperty<long> ("registCountAndroid");
			}
			set {
				SetProperty<long> (value, "registCountAndroid");
			}
		}
		
		[ParseFieldName ("registCountIOS")]
		public long registCountIOS {
			get {
				return GetProperty<long> ("registCountIOS");
			}
			set {
				SetProperty<long> (value, "registCountIOS");
			}
		}
		
		[ParseFieldName ("registCountFacebook")]
		public long registCountFacebook {
			get {
				return GetProperty<long> ("registCountFacebook");
			}
			set {
				SetProperty<long> (value, "registCountFacebook");
			}
		}
		
		[ParseFieldName ("registCountAmazon")]
		public long registCountAmazon {
			get {
				return GetProperty<long> ("registCountAmazon");
			}
			set {
				SetProperty<long> (value, "registCountAmazon");
			}
		}
		
		/// <summary>
		/// The overall ad view total is likewise stored on its own, apart from the Vungle, AdColony
		/// and UnityAds counts below.
		/// </summary>
		[ParseFieldName ("viewAdCountAll")]
		public long viewAdCountAll {
			get {
				return GetProperty<long> ("viewAdCountAll");
			}
			set {
				SetProperty<long> (value, "viewAdCountAll");
			}
		}
		
		[ParseFieldName ("viewAdCountVungle")]
		public long viewAdCountVungle {
			get {
				return GetProperty<long> ("viewAdCountVungle");
			}
			set {
				SetProperty<long> (value, "viewAdCountVungle");
			}
		}
		
		[ParseFieldName ("viewAdCountAdColony")]
		public long viewAdCountAdColony {
			get {
				return GetProperty<long> ("viewAdCountAdColony");
			}
			set {
				SetProperty<long> (value, "viewAdCountAdColony");
			}
		}
		
		[ParseFieldName ("viewAdCountUnityAds")]
		public long viewAdCountUnityAds {
			get {
				return GetProperty<long> ("viewAdCountUnityAds");
			}
			set {
				SetProperty<long> (value, "viewAdCountUnityAds");
			}
		}
}
