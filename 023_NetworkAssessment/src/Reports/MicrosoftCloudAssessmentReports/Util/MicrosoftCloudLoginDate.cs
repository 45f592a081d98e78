/*
 * Pairs a date with an activity kind, and the enum fixes LOGON at 0 and OUTLOOK_ACTIVITY at 1.
 */
using System;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudLoginDate {
		public DateTime LoginDate {get;set;}
		public ActivityTypeEnum ActivityType {get;set;}

		public enum ActivityTypeEnum {
			LOGON = 0,
			OUTLOOK_ACTIVITY = 1
		}
	}
}
