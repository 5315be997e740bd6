/*
 * Formats numbers and times for display and computes day boundaries. The GetNumberMK variants
 * shorten large values with a K or M suffix at different thresholds. StringRemainTime combines
 * AddDay and ConvertTimeSpan to show the hours and minutes left until the next local midnight.
 */
using System;
using UnityEngine;

public class FormatUtils
{
		public FormatUtils ()
		{
				
		}

		public static string GetNumberMK (long number)
		{
		
				// The thresholds compare the length of the grouped string, separators included.
				// With comma grouping, 999,999,999 (11 characters) stays whole and 1,234,567,890
				// becomes 1,234,567K.
				string numberString = number.ToString ("N0");	
				if (numberString.Length < 12) {
						return numberString;

				} else if (numberString.Length >= 12 && numberString.Length < 15) {

						number = number / 1000;
						numberString = string.Format ("{0}K", number.ToString ("N0"));

				} else if (numberString.Length >= 15) {
			
						// From 15 characters up, for example 100,000,000,000, the value is divided
						// by a million and truncated, giving 100,000M.
						number = number / 1000000;
						numberString = string.Format ("{0}M", number.ToString ("N0"));
				}
		
				return numberString;
		}

		public static string GetNumberMK_GiftPop (long number)
		{
				string numberString = number.ToString ("N0");	
				// With comma grouping, 6 characters are first reached at 10,000. Division
				// truncates, so 12,999 becomes 12K.
				if (numberString.Length < 6) {
						return numberString;						
				} else {						
						number = number / 1000;
						numberString = string.Format ("{0}K", number.ToString ("N0"));
				}		
				return numberString;
		}

		public static string GetNumberMK_Daily (long number)
		{
				LogManager.D ("GetNumberMK_Daily, number : " + number);
		
				string numberString = number.ToString ("N0");	
				// Values below 10000 print as plain digits with no separators. Larger values print
				// as thousands, truncated and grouped, so 25,999 becomes 25K.
				if (number < 10000) {
						numberString = number.ToString ();
				} else {
						number = number / 1000;
						numberString = string.Format ("{0}K", number.ToString ("N0"));
				}
		
				LogManager.D ("GetNumberMK_Daily, num : " + numberString);
		
				return numberString;
		}

		public static string GetNumberMK_Roulette(long number)
		{
				LogManager.D("GetNumberMK_Roulette, number : "+number);
				
				string numberString = number.ToString();	
				// Same threshold as the daily form but without grouping, so 1234567 becomes 1234K.
				if(number<10000)
				{
						numberString = number.ToString();
				}else{
						number = number / 1000;
						numberString = string.Format("{0}K",number.ToString());
				}
				
				LogManager.D("GetNumberMK_Roulette, num : "+numberString);
				
				return numberString;

		}

		public static int ConvertInteger (string value)
		{
				// -1 is returned for null, empty or non-numeric text and for values outside the
				// int range.
				int integerValue = -1;
	
				try {
						integerValue = int.Parse (value);
				} catch (Exception) {
	
				}
	
				return integerValue;
		}

		/// <summary>
		/// Returns midnight at the start of the local date that lies day days from now. The
		/// yyyy-MM-dd round trip through DateTime.Parse drops the time of day.
		/// </summary>
		public static DateTime AddDay (int day)
		{
				DateTime dt = System.DateTime.Now;
		
				try {
						dt = System.DateTime.Now;
						dt = dt.AddDays (day);
			
						string dtDate = dt.ToString ("yyyy-MM-dd");
			
						LogManager.D ("addDay : " + dtDate);
			
						dt = DateTime.Parse (dtDate);
			
				} catch (Exception e) {

						LogManager.D (e.ToString ());
				}
		
				return dt;
		}

		public static string ConvertTimeSpan (int minute)
		{
				int hour = 0;
				string strTime = string.Empty;
		
				try {
						// 135 minutes gives 02:15. Under 60 minutes the hour stays 0, and D2 only
						// pads, so hours above 99 print with more digits.
						if (minute >= 60) {
								hour = minute / 60;
								minute = minute % 60;
						}
						strTime = hour.ToString ("D2") + ":" + minute.ToString ("D2");
				} catch (Exception e) {
						LogManager.D (e.ToString ());
				}
		
				return strTime;
		}

		public static string StringRemainTime ()
		{		
				DateTime dt = FormatUtils.AddDay (1);
		
				LogManager.D ("nextDay : " + dt.ToString ());
		
				// Minutes until the next midnight, truncated: at 22:30:40 this is 89 minutes,
				// shown as 01:29.
				return FormatUtils.ConvertTimeSpan ((int)( dt - System.DateTime.Now ).TotalMinutes);
		}
		
		public static DateTime ConvertOnlyDate(DateTime dt)
		{
				// Truncates the given date to midnight by the same string round trip that AddDay
				// uses.
				return System.DateTime.Parse(dt.ToString("yyyy-MM-dd")+" 00:00");
		}
}
