/*
 * Plain holder for a time bonus check: whether a bonus may be claimed, the opened step, and the
 * last time. lastDateTime keeps DateTime.MinValue until it is assigned.
 */
using System;

public class TimeBonusCanBean {
		public bool isCanBonus;
		public int openStepID;
		public DateTime lastDateTime;
		
		public TimeBonusCanBean ()
		{
				isCanBonus = false;
				openStepID = 0;
		}
		
		public override string ToString ()
		{
				return string.Format ("[TimeBonusCanBean] isCanBonus : {0}, openStep : {1}, lastDateTime : {2}", isCanBonus, openStepID, lastDateTime);
		}
}
