/*
 * Turns stored Outlook usage JSON into per-user email statistics and draws them as charts in a
 * Word report. PopulateOutlookUserDetailData reads the report row for a given day span, parses its
 * JSON array, and fills four parallel per-user lists (sent, received, read, unread) plus an
 * optional map of last-activity dates. AddOutlookCharts draws the date-based sent and received
 * charts from PopulateEmailsData, then ranks the per-user lists into three top-10 bar charts, with
 * page breaks and optional bookmarks between sections. The remaining helpers rank senders, sum
 * counts, format an "as of" label and test a series for any positive value.
 */
using Independentsoft.Office.Word;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
	public partial class MicrosoftCloudReportHelperNA
	{

		/// <summary>
		/// Convenience overload for callers that need only the four count lists. It passes a
		/// throwaway dictionary to the full overload, so last-activity dates are collected and then
		/// dropped.
		/// </summary>
		public static void PopulateOutlookUserDetailData(CloudData data, int dayParam, ref List<KeyValuePair<string, long>>? displayNameAndEmailsSentLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsReceivedLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsReadLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsUnreadLastDaysKvpList)
		{
			Dictionary<string, DateTime> displayNameAndLastActivity = new Dictionary<string, DateTime>();
			PopulateOutlookUserDetailData(data, dayParam, ref displayNameAndEmailsSentLastDaysKvpList, ref displayNameAndEmailsReceivedLastDaysKvpList, ref displayNameAndEmailsReadLastDaysKvpList, ref displayNameAndEmailsUnreadLastDaysKvpList, ref displayNameAndLastActivity);
		}

		/// <summary>
		/// Each JSON element that yields a displayName adds exactly one entry to each of the four
		/// lists, so index i refers to the same user in all of them. Callers must pass non-null
		/// lists, because the adds use the null-forgiving operator. A name that appears in several
		/// elements or rows is added again each time, not merged. In the last-activity map, a later
		/// date for the same name overwrites the earlier one.
		/// </summary>
		public static void PopulateOutlookUserDetailData(CloudData data, int dayParam, ref List<KeyValuePair<string, long>>? displayNameAndEmailsSentLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsReceivedLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsReadLastDaysKvpList, ref List<KeyValuePair<string, long>>? displayNameAndEmailsUnreadLastDaysKvpList, ref Dictionary<string, DateTime> displayNameAndLastActivity)
		{
			bool aggregateMultiRows = true;

			DataTable dt = new DataTable();

			// The report name is built from the day count. For example, dayParam 30 queries the
			// row named 'OutlookUserDetailD30'. Every matching row is processed in turn.
			string dataString = data.db.GetDataTable("select data from reports where name = 'OutlookUserDetailD" + dayParam + "'", ref dt);

			foreach (DataRow row in dt.Rows)
			{
				// If one row's JSON fails to parse, or an element throws outside its own guards,
				// the rest of that row is skipped. Rows already processed and later rows are still
				// used.
				try
				{
					string reportData = SQLiteDatabase.GetStringFromDataRow(row, "data");

					JArray? arr = JArray.Parse(reportData);

					foreach (var i in arr.Children())
					{
						string displayName = "";
						bool displayNameExists = false;
						// An element is skipped only when reading displayName throws. Every later
						// field has its own guard, so one bad field never drops the whole user.
						try
						{
							displayName = (string)i["displayName"];
							displayNameExists = true;
						}
						catch (Exception) { }
						if (!displayNameExists) continue;


						long sendCount = 0;
						// A missing or non-numeric sendCount leaves the value at 0. The user is
						// still added with that 0, which keeps the four lists aligned.
						try
						{
							string scStr = (string)i["sendCount"];
							sendCount = Int64.Parse(scStr);
						}
						catch (Exception) { }

						displayNameAndEmailsSentLastDaysKvpList!.Add(new KeyValuePair<string, long>(displayName, sendCount));

						long recvCount = 0;
						try
						{
							string rcStr = (string)i["receiveCount"];
							recvCount = Int64.Parse(rcStr);
						}
						catch (Exception) { }

						displayNameAndEmailsReceivedLastDaysKvpList!.Add(new KeyValuePair<string, long>(displayName, recvCount));

						long readCount = 0;
						try
						{
							string rcStr = (string)i["readCount"];
							readCount = Int64.Parse(rcStr);
						}
						catch (Exception) { }
						displayNameAndEmailsReadLastDaysKvpList!.Add(new KeyValuePair<string, long>(displayName, readCount));

						// Unread is derived rather than read from the JSON, and it is clamped at
						// zero. For example, received 20 and read 5 gives 15, while received 12
						// and read 15 gives -3, which becomes 0.
						long unreadCount = recvCount - readCount;
						if (unreadCount < 0) unreadCount = 0;

						displayNameAndEmailsUnreadLastDaysKvpList!.Add(new KeyValuePair<string, long>(displayName, unreadCount));

						// An unparsable or missing lastActivityDate leaves the map unchanged for
						// this user. The count lists have already been filled at this point.
						try
						{
							DateTime lastActivityDate = DateTime.Parse((string)i["lastActivityDate"]);
							displayNameAndLastActivity[displayName] = lastActivityDate;
						}
						catch (Exception) { }
					}
				}
				catch (Exception) { }
			}
		}



		/// <summary>
		/// Runs the same query and element filtering as PopulateOutlookUserDetailData but fills
		/// only the name-to-last-activity map. For a repeated name, the last parsed date wins, and
		/// existing entries in the caller's dictionary may be overwritten.
		/// </summary>
		public static void PopulateDisplayNameAndLastActivityDateDict(CloudData data, int dayParam, ref Dictionary<string, DateTime> displayNameAndLastActivity)
		{
			DataTable dt = new DataTable();

			string dataString = data.db.GetDataTable("select data from reports where name = 'OutlookUserDetailD" + dayParam + "'", ref dt);

			foreach (DataRow row in dt.Rows)
			{
				try
				{
					string reportData = SQLiteDatabase.GetStringFromDataRow(row, "data");

					JArray? arr = JArray.Parse(reportData);

					foreach (var i in arr.Children())
					{
						string displayName = "";
						bool displayNameExists = false;
						try
						{
							displayName = (string)i["displayName"];
							displayNameExists = true;
						}
						catch (Exception) { }
						if (!displayNameExists) continue;

						try
						{
							DateTime lastActivityDate = DateTime.Parse((string)i["lastActivityDate"]);
							displayNameAndLastActivity[displayName] = lastActivityDate;
						}
						catch (Exception) { }
					}
				}
				catch (Exception) { }
			}
		}


		/// <summary>
		/// Chooses axis tick spacing so that longer spans stay readable. A value of 90 gives a tick
		/// every two weeks labelled day-month-year. A value of 180 gives monthly ticks labelled
		/// month-year. Any other value leaves the caller's settings as they were.
		/// </summary>
		public static void AdjustDateTimeSettings(int dayParam, ref DateTimeIntervalType dateTimeIntervalType, ref int dateTimeInterval, ref string dateFormat)
		{
			if (dayParam == 90)
			{
				dateTimeIntervalType = DateTimeIntervalType.Weeks;
				dateTimeInterval = 2;
				dateFormat = "MMM-dd-yy";
			}
			if (dayParam == 180)
			{
				dateTimeIntervalType = DateTimeIntervalType.Months;
				dateTimeInterval = 1;
				dateFormat = "MMM-yy";
			}
		}


		/// <summary>
		/// Writes the Outlook section in a fixed order. The order is: the sent chart, an optional
		/// discrepancy notice, a page break, the received/read chart, a page break, an optional
		/// heading and bookmark, the top senders chart, a page break, the top receivers chart, a
		/// page break, and finally the top unread chart. Each bookmark is placed just before its
		/// section, and only when its id is non-null. Any section without data gets a bold-italic
		/// "not available" line instead of a chart.
		/// </summary>
		public static void AddOutlookCharts(WordDocument doc, IReportStyle reportStyle, CloudData data, int dayParam, bool showDiscrepanciesNotice = false, string? emailSentBookId = null, string? emailRcvBookId = null,
			string? mostActiveUsersBookId = null, string? mostActiveUsersTitle = null, string? top10sendersBookId = null,
			string? top10rcvBookId = null, string? top10leastReadBookId = null)
		{
			// These defaults stand for 30-day style output: daily ticks and an empty format
			// string. AdjustDateTimeSettings replaces them only for 90 or 180.
			DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days;
			int dateTimeInterval = 1;
			string dateFormat = "";
			int axisXAngle = 36;

			AdjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref dateTimeInterval, ref dateFormat);


			List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLastDaysKvpList = new List<KeyValuePair<DateTime, long>>();
			List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLastDaysKvpList = new List<KeyValuePair<DateTime, long>>();
			List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLastDaysKvpList = new List<KeyValuePair<DateTime, long>>();

			PopulateEmailsData(data, dayParam, ref dateTimeAndEmailsSentLastDaysKvpList,
				ref dateTimeAndEmailsReceivedLastDaysKvpList, ref dateTimeAndEmailsReadLastDaysKvpList);

			if (emailSentBookId != null) OfficeWordAPIUtil.AddBookmark(emailSentBookId, doc);
			// An empty series produces a text placeholder instead of an empty chart. The bookmark
			// above is still added, so it marks the placeholder.
			if (dateTimeAndEmailsSentLastDaysKvpList.Count > 0)
			{
				using (MemoryStream chartEmailsSentLastDaysImageMemoryStream = new MemoryStream())
				{
					OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(IL8NHelper._getstring(category, "S93", "Emails Sent in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days"),
							chartEmailsSentLastDaysImageMemoryStream, reportStyle, dateTimeAndEmailsSentLastDaysKvpList, "", System.Drawing.Color.SkyBlue, dateTimeIntervalType, dateTimeInterval, dateFormat, axisXAngle);

					// The rendered chart stream is embedded scaled to 866 by 271. The stream is
					// disposed by the using block only after the paragraph has been added.
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartEmailsSentLastDaysImageMemoryStream, 866, 271, HorizontalAlignmentType.Center));
				}
			}
			else
				AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S93", "Emails Sent in Past ") + dayParam + IL8NHelper._getstring(category, "S95", " Days Data is not available."));

			if (showDiscrepanciesNotice) OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S389", "(There may be discrepancies in emails sent counts reported by Microsoft's Outlook User Detail and Outlook Activity Summary Data.)"), HorizontalAlignmentType.Right, false, true, false);

			OfficeWordAPIUtil.AddPageBreak(doc);
			if (emailRcvBookId != null) OfficeWordAPIUtil.AddBookmark(emailRcvBookId, doc);
			// The combined chart is drawn if either series has data. Read values go in as the
			// green series and received values as the black series.
			if (dateTimeAndEmailsReadLastDaysKvpList.Count > 0 || dateTimeAndEmailsReceivedLastDaysKvpList.Count > 0)
			{
				using (MemoryStream chartEmailsReceivedLastDaysImageMemoryStream = new MemoryStream())
				{
					OtherCharts.GetDateTimeXDecimalYStackedColumnLineChartImage(IL8NHelper._getstring(category, "S96", "Emails Received in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days"),
					  chartEmailsReceivedLastDaysImageMemoryStream, reportStyle, dateTimeAndEmailsReadLastDaysKvpList, IL8NHelper._getstring(category, "S97", "# Read in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days"), System.Drawing.Color.Green,
					  dateTimeAndEmailsReceivedLastDaysKvpList, IL8NHelper._getstring(category, "S98", "# Received in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days"), System.Drawing.Color.Black, dateTimeIntervalType, dateTimeInterval, dateFormat, axisXAngle, Docking.Bottom);

					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(chartEmailsReceivedLastDaysImageMemoryStream, 866, 271, HorizontalAlignmentType.Center));
				}
			}
			else
				AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S96", "Emails Received in Past ") + dayParam + IL8NHelper._getstring(category, "S95", " Days Data is not available."));


			List<KeyValuePair<string, long>> displayNameAndEmailsSentLastDaysKvpList = new List<KeyValuePair<string, long>>();
			List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLastDaysKvpList = new List<KeyValuePair<string, long>>();
			List<KeyValuePair<string, long>> displayNameAndEmailsReadLastDaysKvpList = new List<KeyValuePair<string, long>>();
			List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLastDaysKvpList = new List<KeyValuePair<string, long>>();

			// The per-user lists come from the short overload, so last-activity dates are not kept
			// here.
			PopulateOutlookUserDetailData(data, dayParam, ref displayNameAndEmailsSentLastDaysKvpList,
				ref displayNameAndEmailsReceivedLastDaysKvpList, ref displayNameAndEmailsReadLastDaysKvpList, ref displayNameAndEmailsUnreadLastDaysKvpList);


			OfficeWordAPIUtil.AddPageBreak(doc);

			// The heading is written only when a bookmark id is also given. A title passed without
			// mostActiveUsersBookId is ignored.
			if (mostActiveUsersBookId != null)
			{
				if (mostActiveUsersTitle != null)
				{
					OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, mostActiveUsersTitle, "Heading 1");
					AddEmptyPara(doc);
					AddEmptyPara(doc);
				}

				OfficeWordAPIUtil.AddBookmark(mostActiveUsersBookId, doc);
			}

			if (top10sendersBookId != null) OfficeWordAPIUtil.AddBookmark(top10sendersBookId, doc);
			var sortable = new List<KeyValuePair<string, long>>();
			sortable.AddRange(displayNameAndEmailsSentLastDaysKvpList);
			// Ranks by count from highest to lowest and breaks ties alphabetically by name. For
			// example, A=5, B=5, C=9 orders as C, A, B.
			sortable = sortable.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();

			// The row count is capped at 10. With 4 senders, rows becomes 4 and the arrays below
			// have length 4.
			int rows = 10;
			if (sortable.Count < 10)
			{
				rows = sortable.Count;
			}

			sortable = sortable.Take(rows).ToList();

			string[] top10SendersDisplayNamesArray = new string[sortable.Count];
			long[] top10SendersValuesArray = new long[sortable.Count];
			for (int i = 0; i < sortable.Count; i++)
			{
				top10SendersDisplayNamesArray[i] = sortable[i].Key;
				top10SendersValuesArray[i] = sortable[i].Value;
			}

			// The chart is built only when at least one user was ranked. Users with a count of 0
			// still count toward this.
			if (sortable.Count > 0)
			{
				List<string> seriesNames = new List<string>();
				seriesNames.Add(IL8NHelper._getstring(category, "S99", "# Sent"));


				string title = IL8NHelper._getstring(category, "S100", "Top 10 Most Active Senders in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days");

				// Both arrays are reversed before charting, so the bar chart receives the ranking
				// smallest-first while names and values stay paired.
				var chartTop10SendersImage = ChartsAndGraphs.Horizontal3DBarChart(
					top10SendersDisplayNamesArray.Reverse().ToArray(),
					top10SendersValuesArray.Reverse().ToArray(), title, "", seriesNames,
					false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");

				// The image is embedded at 44 percent of its pixel size. For example, 2000 by 1000
				// becomes 880 by 440. The image is disposed once the paragraph holds it.
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartTop10SendersImage, chartTop10SendersImage!.Width * 44 / 100, chartTop10SendersImage.Height * 44 / 100));
				chartTop10SendersImage.Dispose();
			}
			else
				AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S100", "Top 10 Most Active Senders in Past ") + dayParam + IL8NHelper._getstring(category, "S95", " Days Data is not available."));


			OfficeWordAPIUtil.AddPageBreak(doc);
			if (top10rcvBookId != null) OfficeWordAPIUtil.AddBookmark(top10rcvBookId, doc);

			var sortable2 = new List<KeyValuePair<string, long>>();
			sortable2.AddRange(displayNameAndEmailsReceivedLastDaysKvpList);
			// Applies the same ranking and tie-breaking as the senders chart, but to received
			// counts.
			sortable2 = sortable2.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();

			int rows2 = 10;
			if (sortable2.Count < 10)
			{
				rows2 = sortable2.Count;
			}

			sortable2 = sortable2.Take(rows2).ToList();

			string[] top10RcvDisplayNamesArray = new string[sortable2.Count];
			long[] top10RcvValuesArray = new long[sortable2.Count];
			for (int i = 0; i < sortable2.Count; i++)
			{
				top10RcvDisplayNamesArray[i] = sortable2[i].Key;
				top10RcvValuesArray[i] = sortable2[i].Value;
			}

			if (sortable2.Count > 0)
			{
				List<string> seriesNames = new List<string>();
				seriesNames.Add(IL8NHelper._getstring(category, "S101", "# Received"));

				string title = IL8NHelper._getstring(category, "S102", "Top 10 Most Active Receivers in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days");

				var chartTop10RcvImage = ChartsAndGraphs.Horizontal3DBarChart(
					top10RcvDisplayNamesArray.Reverse().ToArray(),
					top10RcvValuesArray.Reverse().ToArray(), title, "", seriesNames,
					false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");

				// Receivers and the unread chart use 45 percent scaling, unlike the 44 percent
				// used for senders.
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartTop10RcvImage, chartTop10RcvImage!.Width * 45 / 100, chartTop10RcvImage.Height * 45 / 100));
				chartTop10RcvImage.Dispose();
			}
			else
				AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S102", "Top 10 Most Active Receivers in Past ") + dayParam + IL8NHelper._getstring(category, "S95", " Days Data is not available."));


			OfficeWordAPIUtil.AddPageBreak(doc);
			if (top10leastReadBookId != null) OfficeWordAPIUtil.AddBookmark(top10leastReadBookId, doc);



			var sortable3 = new List<KeyValuePair<string, long>>();
			sortable3.AddRange(displayNameAndEmailsUnreadLastDaysKvpList);
			// Ranks the clamped unread values, so users who read more than they received sort as
			// 0.
			sortable3 = sortable3.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();

			int rows3 = 10;
			if (sortable3.Count < 10)
			{
				rows3 = sortable3.Count;
			}

			sortable3 = sortable3.Take(rows3).ToList();

			string[] top10UnreadDisplayNamesArray = new string[sortable3.Count];
			long[] top10UnreadValuesArray = new long[sortable3.Count];
			for (int i = 0; i < sortable3.Count; i++)
			{
				top10UnreadDisplayNamesArray[i] = sortable3[i].Key;
				top10UnreadValuesArray[i] = sortable3[i].Value;
			}

			if (sortable3.Count > 0)
			{
				List<string> seriesNames = new List<string>();
				seriesNames.Add(IL8NHelper._getstring(category, "S103", "# Unread"));

				string title = IL8NHelper._getstring(category, "S104", "Top 10 Least Read in Past ") + dayParam + IL8NHelper._getstring(category, "S94", " Days");

				var chartTop10LeastReadImage = ChartsAndGraphs.Horizontal3DBarChart(
					top10UnreadDisplayNamesArray.Reverse().ToArray(),
					top10UnreadValuesArray.Reverse().ToArray(), title, "", seriesNames,
					false, true, new ChartSettings(reportStyle.GetAlphaValue()), "FF6700");

				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartTop10LeastReadImage, chartTop10LeastReadImage!.Width * 45 / 100, chartTop10LeastReadImage.Height * 45 / 100));
				chartTop10LeastReadImage.Dispose();
			}
			else
				AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S104", "Top 10 Least Read in Past ") + dayParam + IL8NHelper._getstring(category, "S95", " Days Data is not available."));
		}

		/// <summary>
		/// Applies the same ranking as AddOutlookCharts and replaces both ref arrays with new
		/// arrays of length min(10, n). A null list makes AddRange throw. An empty list yields two
		/// empty arrays.
		/// </summary>
		public static void GetOutlookTop10Senders(ref string[] top10SendersDisplayNamesArray, ref long[] top10SendersValuesArray, List<KeyValuePair<string, long>>? displayNameAndEmailsSentLastDaysKvpList)
		{
			var sortable = new List<KeyValuePair<string, long>>();
			sortable.AddRange(displayNameAndEmailsSentLastDaysKvpList!);
			sortable = sortable.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();

			int rows = 10;
			if (sortable.Count < 10)
			{
				rows = sortable.Count;
			}

			sortable = sortable.Take(rows).ToList();

			top10SendersDisplayNamesArray = new string[sortable.Count];
			top10SendersValuesArray = new long[sortable.Count];

			for (int i = 0; i < sortable.Count; i++)
			{
				top10SendersDisplayNamesArray[i] = sortable[i].Key;
				top10SendersValuesArray[i] = sortable[i].Value;
			}
		}

		/// <summary>
		/// Sums the counts of the top ten senders. For example, top values 50, 30 and 20 give 100.
		/// Fewer than ten users simply sums them all, and an empty list gives 0.
		/// </summary>
		public static long GetOutlookTop10DidCount(List<KeyValuePair<string, long>>? displayNameAndEmailsSentLastDaysKvpList)
		{
			string[] top10SendersDisplayNamesArray = null;
			long[] top10SendersValuesArray = null;

			GetOutlookTop10Senders(ref top10SendersDisplayNamesArray, ref top10SendersValuesArray, displayNameAndEmailsSentLastDaysKvpList);

			long count = 0;
			if (top10SendersValuesArray != null)
			{
				if (top10SendersValuesArray.Length > 0)
				{
					count = 0;
					foreach (long val in top10SendersValuesArray)
					{
						count += val;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Totals every value in the series. A null or empty list returns 0.
		/// </summary>
		public static long GetOutlookEmailsCount(List<KeyValuePair<DateTime, long>> dateTimeAndEmailsLastDaysKvpList)
		{
			long count = 0;
			if (dateTimeAndEmailsLastDaysKvpList != null)
			{
				if (dateTimeAndEmailsLastDaysKvpList.Count > 0)
				{
					foreach (KeyValuePair<DateTime, long> kvp in dateTimeAndEmailsLastDaysKvpList)
					{
						count += kvp.Value;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Uses the date of the first entry in the list, so the label depends on the order in which
		/// the list was filled. A null or empty list returns an empty string, and the date is
		/// always formatted as yyyy-MM-dd.
		/// </summary>
		public static string GetOutlookEmailsAsOfLastDateString(List<KeyValuePair<DateTime, long>> dateTimeAndEmailsLastDaysKvpList)
		{
			string s = "";
			if (dateTimeAndEmailsLastDaysKvpList != null)
			{
				if (dateTimeAndEmailsLastDaysKvpList.Count > 0)
				{
					s = IL8NHelper._getstring(category, "S105", "As of ") + dateTimeAndEmailsLastDaysKvpList[0].Key.ToString("yyyy-MM-dd");
				}
			}

			return s;
		}

		/// <summary>
		/// Returns true as soon as any value is strictly greater than zero has been counted; zeros
		/// and negatives do not count. A null or empty list returns false.
		/// </summary>
		public static bool HasValuesAboveZero(List<KeyValuePair<DateTime, decimal>> dateTimeDecimalKvpList)
		{
			if (dateTimeDecimalKvpList != null)
			{
				if (dateTimeDecimalKvpList.Count > 0)
				{
					int count = 0;
					foreach (KeyValuePair<DateTime, decimal> kvp in dateTimeDecimalKvpList)
					{
						if (kvp.Value > 0)
						{
							count++;
						}
					}

					if (count > 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Long-valued twin of the decimal overload with the same rule: true only if at least one
		/// value is greater than zero, and false for null or empty input.
		/// </summary>
		public static bool HasValuesAboveZero(List<KeyValuePair<DateTime, long>> dateTimeDecimalKvpList)
		{
			if (dateTimeDecimalKvpList != null)
			{
				if (dateTimeDecimalKvpList.Count > 0)
				{
					int count = 0;
					foreach (KeyValuePair<DateTime, long> kvp in dateTimeDecimalKvpList)
					{
						if (kvp.Value > 0)
						{
							count++;
						}
					}

					if (count > 0)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
