/*
 * Decides whether one mobile-device finding applies and, if it does, fills in its rating, wording
 * and list of affected entries. HasIssue switches on the issue type: three cases read a single
 * phone setting through GetPhoneProperty, and every other case asks GetAppsWithPermission which
 * apps hold one permission. Each case builds entries from the phone's line1_number value. Text
 * from an earlier report's issue detail is collected first and re-added, with the previous marker,
 * wherever the current entries do not already cover it. The return value depends only on the Score
 * left in issueDetail after the switch, so a case that does not fire leaves the result to whatever
 * Score the caller passed in.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static NetworkAssessment.Issue;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Fills issueDetail in place and returns true when its Score ends above zero. data
        /// supplies phone settings and per-permission app lists. oldIssueDetail may be null, which
        /// means there are no earlier entries to carry over. issueDetail is passed by ref, but the
        /// method only sets its members and never assigns another object to it. An issue type
        /// without a case below skips the switch and goes straight to the Score test.
        /// </summary>
        public static bool HasIssue(ref MobileIssueDetail issueDetail, MobileAssessmentData data, PciIssueDetail oldIssueDetail)
        {
            // Collects every text piece from the earlier issue's additional-information runs, in
            // run order. Each one becomes a candidate for re-adding with the previous marker once
            // the current entries are known.
            List<string> listAdditionalDetailEntries = new List<string>();
            // With no earlier issue detail this list stays empty, so the carry-over loop in every
            // case below adds nothing.
            if (oldIssueDetail != null)
            {
                // One run can hold several content items, and each is examined separately. A run
                // holding two Text pieces gives two separate entries, not one joined string.
                foreach (Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection contentCollection = run.Content;
                    foreach (IRunContent content in contentCollection)
                    {
                        // Only Text content is kept. Breaks, tabs and any other non-text content
                        // are skipped, and the type test keeps the cast on the next line from
                        // throwing.
                        if (content is Text)
                        {
                            Text detail = (Text)content;
                            // The raw Value is stored with no trimming or de-duplication. If the
                            // same text appears twice in the old detail, both copies reach the
                            // carry-over loop and each is checked on its own.
                            listAdditionalDetailEntries.Add(detail.Value);
                        }
                    }
                }
            }

            // Every case has the same shape. First it detects the condition. If found, or if DEBUG
            // is set, it assigns Probability, Score, Severity, Title, Issue and Recommendation. It
            // then adds the current entries, followed by any earlier entries not already covered.
            // In every case here Probability and Severity receive the same number, while Score
            // varies separately.
            switch (issueDetail.IssueType)
            {
                // Treats the 'location' phone property as a boolean. Each entry in this case is
                // the bare line number, with no app name appended.
                case MobileIssueType.LocationServicesEnabled:
                    try
                    {
                        // Starts false, so any failure inside the inner try below counts as no
                        // issue found.
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        // Fetched outside the inner try. If GetPhoneProperty itself throws,
                        // control skips to the outer catch and the error is logged instead of
                        // being silently ignored.
                        string deviceProperty = data.GetPhoneProperty("location");
                        try
                        {
                            // Convert.ToBoolean accepts 'True' or 'False' in any letter case and
                            // returns false for null. Any other text, such as 'on' or '1', throws
                            // FormatException. The empty catch below swallows it, so foundIssue
                            // stays false.
                            foundIssue = Convert.ToBoolean(deviceProperty);
                            if (foundIssue)
                            {
                                // foundIssue is already true at this point. If this lookup throws,
                                // the issue is still reported, but no device entry is listed for
                                // it.
                                affectedDevices.Add(data.GetPhoneProperty("line1_number"));
                            }
                        }
                        catch (Exception) { }

                        // DEBUG makes this block run even when nothing was detected. In that case
                        // affectedDevices is empty, so only earlier entries, if any, are added.
                        if (foundIssue || DEBUG)
                        {
                            // The lowest rating among the three setting checks: probability and
                            // severity 20, score 10.
                            issueDetail.Probability = 20;
                            issueDetail.Score = 10;
                            issueDetail.Severity = 20;
                            issueDetail.Title = "Location Services Enabled";

                            // The text ends with a non-breaking space, and that character goes
                            // into the report together with the sentence.
                            issueDetail.Issue = "Location services while extremely useful may lead to involuntary personal information disclosure.\u00A0";

                            // This case and the next two set a non-empty Recommendation. Every
                            // permission-based case further down sets it to string.Empty.
                            issueDetail.Recommendation = "Disable location services when not needed.";

                            // Records each current entry as it is added, so the carry-over loop
                            // can tell which earlier entries are already covered.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                // Current entries are added first and without the previous marker.
                                // In the finished detail they therefore come before any
                                // carried-over text.
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            // Relies on the included list being complete. Moving this loop above
                            // the first one would check earlier entries against an empty list.
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                // Whether an earlier entry counts as covered is decided entirely
                                // by ContainsIssueDetailNewLogic. A covered entry is dropped; an
                                // uncovered one is kept.
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    // IncludePreviousMarker tags the entry as coming from the
                                    // earlier report rather than from this scan.
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // An exception from any call in the outer try, AddExtraInformation
                        // included, ends this case early and is only logged. Fields assigned
                        // before the failure stay set, so a failure after Score is assigned still
                        // makes the method return true.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Checks the 'usb_allow' property by substring rather than exact value. After
                // uppercasing, 'enabled' and 'USB_ENABLE' both match, while 'disabled' does not,
                // because 'DISABLED' has no 'ENABLE' inside it.
                case MobileIssueType.USBDebuggingAllowed:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        // As in the location case, an exception from this fetch goes to the outer
                        // catch, because the call sits outside the inner try.
                        string deviceProperty = data.GetPhoneProperty("usb_allow");
                        try
                        {
                            // A null property makes ToUpper throw NullReferenceException inside
                            // the inner try. That is caught and counts as not found.
                            foundIssue = deviceProperty.ToUpper().Contains("ENABLE");
                            if (foundIssue)
                            {
                                // One entry per phone: the line number on its own.
                                affectedDevices.Add(data.GetPhoneProperty("line1_number"));
                            }
                        }
                        catch (Exception) { }

                        // When found, this check rates higher than location services: probability
                        // and severity 80, score 80.
                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "USB Debugging Allowed";

                            issueDetail.Issue = "USB debugging allows interaction between a USB connected computer and your phone. This could potentially cause harm on your phone or the connected computer. It is primarily used for programming purposes.";

                            issueDetail.Recommendation = "Disable USB Debugging when not needed for programming purposes.";

                            // Same two-stage merge as the location case: the current line number
                            // first, then earlier entries the match check does not cover.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            // Example: if the earlier report listed the same line text and the
                            // match check finds it among the current entries, it is not added
                            // again with the marker.
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Every case logs the same fixed prefix, so the type that failed can only
                        // be told from the exception text appended after it.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Unlike the two cases above, the 'sideload_allow' value must equal
                // install_non_market_apps exactly once lowercased. Surrounding spaces or extra
                // text make it a non-match.
                case MobileIssueType.SideLoadAllowed:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        string deviceProperty = data.GetPhoneProperty("sideload_allow");
                        try
                        {
                            // Lowercasing lets 'INSTALL_NON_MARKET_APPS' match as well. A null
                            // value throws here; the empty catch swallows it and foundIssue stays
                            // false.
                            foundIssue = deviceProperty.ToLower().Equals("install_non_market_apps");
                            if (foundIssue)
                            {
                                // Only reached on an exact match; the entry is again the line
                                // number alone.
                                affectedDevices.Add(data.GetPhoneProperty("line1_number"));
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            // Score 85 ranks side-loading just above USB debugging's 80, at the
                            // same probability and severity of 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 85;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Side-loading Allowed";

                            issueDetail.Issue = "Allows the installation of non-market application through direct installation from a browser or storage device.";

                            issueDetail.Recommendation = "Disable side-loading or evaluate the need to continue using it.";

                            // Side-loading produces at most one current entry, so any other
                            // earlier entries are carried over with the marker unless the match
                            // check ties them to that one line.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures are logged and the switch still breaks normally, so the method
                        // always reaches the Score test at the end.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // From here on every case is permission-based. GetAppsWithPermission returns the
                // apps holding the given key, and the issue counts as found when that list holds
                // at least one app.
                case MobileIssueType.BluetoothPrivileged:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        // Called outside the inner try, so an exception here is logged by the
                        // outer catch. A null return instead fails on Count inside the inner try
                        // and is treated as no issue.
                        List<string> appsListWithPermission = data.GetAppsWithPermission("bluetooth_privileged");
                        try
                        {
                            // An empty list means no issue. One app or more means the issue
                            // applies.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                // Read once per case, before the loop, so every entry for this
                                // phone shares the same line text. A null value concatenates as an
                                // empty string, giving entries such as ' / appname'.
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // Entries have the form '<line> / <app>'. If two apps hold the
                                    // permission, two entries are produced, one per app, in the
                                    // order the list returns them.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Score 95, with probability and severity 80.
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Pair Bluetooth without Consent";

                            issueDetail.Issue = "Allows applications to pair bluetooth devices without user interaction, and to allow or disallow phonebook access or message access.";

                            // Only the Issue text describes the risk for this finding;
                            // Recommendation is left empty.
                            issueDetail.Recommendation = string.Empty;

                            // Entries here are the combined '<line> / <app>' strings. The match
                            // check compares earlier text against those strings, not against bare
                            // app names.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                // Example: an earlier entry for an app that no longer holds this
                                // permission has no current counterpart, so it is re-added with
                                // the previous marker.
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // If AddExtraInformation fails partway through the app list, entries added
                        // before the failure remain in issueDetail.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the call_privileged key. It has the same 80/80 rating and score 95 as the
                // Bluetooth case, so the two rank equally.
                case MobileIssueType.CallPrivileged:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("call_privileged");
                        try
                        {
                            // Only the number of apps matters for detection. Which apps they are
                            // affects the entries, not the rating.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                // If this lookup throws, foundIssue is already true and
                                // affectedDevices is still empty. The finding is then reported
                                // with only earlier entries, if any.
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // With DEBUG off, this loop runs at least once whenever the
                                    // issue is reported, because detection required a non-empty
                                    // list.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Initiate Call without Dialer or Consent";

                            issueDetail.Issue = "Allows an application to call any phone number, including emergency numbers, without going through the Dialer user interface for the user to confirm the call being placed.";

                            issueDetail.Recommendation = string.Empty;

                            // Each app entry is recorded as it is added, so duplicates returned by
                            // GetAppsWithPermission are both added and both recorded.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Logged errors do not reset foundIssue or the fields already assigned for
                        // this case.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the brick key. Score 100 is the highest score in this method, shared only
                // with the removable-storage format case.
                case MobileIssueType.Brick:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("brick");
                        try
                        {
                            // Same threshold as the other permission checks: a single app holding
                            // the permission is enough.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // Example: apps A and B both listed gives '<line> / A' and
                                    // '<line> / B', each added without the marker.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Top score, but probability and severity stay at 80 like the other
                            // high-impact permission cases.
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Brick Device";

                            issueDetail.Issue = "Allows the applications to render the phone inoperable. It's use is extremely limited and typically restricted. ";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // As everywhere else, the case breaks after logging, so one failing type
                        // never affects the handling of another call.
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the capture_secure_video_output key. Probability and severity 80 with score
                // 80, the same numbers as USB debugging.
                case MobileIssueType.CaptureSecureVideoOutput:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("capture_secure_video_output");
                        try
                        {
                            // An empty list here leaves every issueDetail field untouched unless
                            // DEBUG is set.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Capture Secure Video";

                            issueDetail.Issue = "Allows an application to capture secure video output. ";

                            issueDetail.Recommendation = string.Empty;

                            // Entries for this permission start the included list from empty;
                            // nothing is shared with other cases or other calls.
                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the change_network_state key. A low rating of 20/20 with score 25, the same
                // numbers as the Wi-Fi state case that follows.
                case MobileIssueType.ChangeNetworkState:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("change_network_state");
                        try
                        {
                            // Any app holding the permission triggers the finding. There is no
                            // allow-list of expected apps in this check.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // The app name is appended exactly as GetAppsWithPermission
                                    // returns it.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 20;
                            issueDetail.Score = 25;
                            issueDetail.Severity = 20;
                            issueDetail.Title = "Change Network State";

                            issueDetail.Issue = "Allows applications to change network connectivity state. ";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the change_wifi_state key and shares every number with the network state
                // case; only the key, title and text differ.
                case MobileIssueType.ChangeWifiState:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("change_wifi_state");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // One entry per app, so a phone with three such apps
                                    // contributes three '<line> / <app>' lines.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 20;
                            issueDetail.Score = 25;
                            issueDetail.Severity = 20;
                            issueDetail.Title = "Change WiFi State";

                            issueDetail.Issue = "Allows applications to change Wi-Fi connectivity state. ";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the clear_app_cache key. Probability and severity 60 with score 45.
                case MobileIssueType.ClearAppCache:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("clear_app_cache");
                        try
                        {
                            // A null app list is handled like an empty one: Count throws inside
                            // the inner try and foundIssue stays false.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 45;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Clear App Cache";

                            issueDetail.Issue = "Allows an application to clear the caches of all installed applications on the device.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the delete_packages key. Rated 80/80 with score 75, below the
                // install-packages case's 95.
                case MobileIssueType.DeletePackages:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("delete_packages");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // The same probability and severity as installing apps, with a Score
                            // 20 points lower.
                            issueDetail.Score = 75;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Uninstall Apps";

                            issueDetail.Issue = "Allows an application to delete/uninstall packages. ";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the factory_test key. Rated 60/60 with score 55.
                case MobileIssueType.FactoryTest:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("factory_test");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        // With DEBUG set, this block fills in the factory test wording even if no
                        // app holds the permission.
                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 55;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Run Factory Test";

                            issueDetail.Issue = "Run as a manufacturer test application, running as the root user. This permissions is rarely required.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the force_back key. Rated 40/40 with score 35.
                case MobileIssueType.ForceBack:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("force_back");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            // One of only two cases rated 40 for probability and severity; the
                            // other is the user profile check.
                            issueDetail.Probability = 40;
                            issueDetail.Score = 35;
                            issueDetail.Severity = 40;
                            issueDetail.Title = "Force Back on Other Apps";

                            issueDetail.Issue = "Allows an application to force a BACK operation on whatever is the top activity.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the inject_events key. Rated 80/80 with score 90, equal to the
                // outgoing-call interception case.
                case MobileIssueType.InjectEvents:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("inject_events");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Score 90 sits between the 85 for side-loading and the 95 for
                            // pairing, calling and installing.
                            issueDetail.Score = 90;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Inject Events";

                            issueDetail.Issue = "Allows an application to inject user events (keys, touch, trackball) into the event stream and deliver them to ANY window, effectively controlling another app.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the install_packages key. Score 95 with probability and severity 80.
                case MobileIssueType.InstallPackages:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("install_packages");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    // Entries for this case use the same '<line> / <app>' form, so
                                    // earlier text carried over from a different permission only
                                    // counts as covered if the match check says so.
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Install Apps";

                            issueDetail.Issue = "Allows an application to install packages.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the mount_format_filesystems key. Score 100, tied with the brick case for
                // the highest in this method.
                case MobileIssueType.MountFormatFilesystems:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("mount_format_filesystems");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Score 100 with probability and severity 80. A finding here outranks
                            // every non-100 case when scores are compared.
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Format Removable Storage";

                            issueDetail.Issue = "Allows formatting file systems for removable storage, effectively wiping out all stored data.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the process_outgoing_calls key. Rated 80/80 with score 90.
                case MobileIssueType.ProcessOutgoingCalls:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("process_outgoing_calls");
                        try
                        {
                            // Even if only system apps are returned, the issue is raised; the
                            // check looks only at the count.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Intercept Outgoing Calls";

                            issueDetail.Issue = "Allows an application to see the number being dialed during an outgoing call with the option to redirect the call to a different number or abort the call altogether.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the read_contacts key. Rated 60/60 with score 50.
                case MobileIssueType.ReadContacts:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("read_contacts");
                        try
                        {
                            // The finding is raised whenever any app holds this permission, even
                            // though the issue text notes some apps need it.
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 50;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Read Contacts";

                            issueDetail.Issue = "Allows an application to read the user's contacts data. Some apps do require this permission for proper operation.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the read_frame_buffer key. Rated 60/60 with score 40, the same numbers as
                // the voicemail case.
                case MobileIssueType.ReadFrameBuffer:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("read_frame_buffer");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Perform Screen Capture";

                            issueDetail.Issue = "Allows an application to take screen shots and more generally get access to the frame buffer data. This could potentially pose a privacy risk.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the read_logs key. Rated 60/60 with score 35.
                case MobileIssueType.ReadLogs:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("read_logs");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            // The same probability and severity as reading contacts, but a lower
                            // score: 35 against 50.
                            issueDetail.Probability = 60;
                            issueDetail.Score = 35;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Read System Level Logs";

                            issueDetail.Issue = "Allows an application to read the low-level system log files. The risk is elevated the system log contain passwords or other sensitive information.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the read_profile key. Rated 40/40 with score 15.
                case MobileIssueType.ReadProfile:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("read_profile");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 40;
                            // Score 15 is the second lowest here; only recording audio scores
                            // lower.
                            issueDetail.Score = 15;
                            issueDetail.Severity = 40;
                            issueDetail.Title = "Read User Profile";

                            issueDetail.Issue = "Allows an application to read the user's personal profile data";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the reboot key. Rated 60/60 with score 42, the only score in this method
                // that is not a multiple of five.
                case MobileIssueType.Reboot:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("reboot");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 42;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Reboot Device";

                            issueDetail.Issue = "Required to be able to reboot the device.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the record_audio key. Rated 20/20 with score 5, the lowest score in this
                // method.
                case MobileIssueType.RecordAudio:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("record_audio");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 20;
                            // Even this lowest score is still above zero, so when this case fires
                            // the method returns true.
                            issueDetail.Score = 5;
                            issueDetail.Severity = 20;
                            issueDetail.Title = "Record Audio";

                            issueDetail.Issue = "Allows an application to record audio. While typically safe, a malicious attacker could use the capability to spy on users.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the write_secure_settings key. Rated 80/80 with score 75, the same numbers
                // as the uninstall case.
                case MobileIssueType.WriteSecureSettings:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("write_secure_settings");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Write Secure Settings";

                            // Only the wording differs from the uninstall case; the detection and
                            // merge steps are identical.
                            issueDetail.Issue = "Allows an application to read or write the secure system settings. Typically, this is not required and any apps using this permissions should be evaluated.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
                // Uses the write_voicemail key. Rated 60/60 with score 40.
                case MobileIssueType.WriteVoicemail:
                    try
                    {
                        bool foundIssue = false;
                        List<string> affectedDevices = new List<string>();
                        List<string> appsListWithPermission = data.GetAppsWithPermission("write_voicemail");
                        try
                        {
                            foundIssue = appsListWithPermission.Count > 0;
                            if (foundIssue)
                            {
                                string line = data.GetPhoneProperty("line1_number");
                                foreach (string app in appsListWithPermission)
                                {
                                    affectedDevices.Add(line + " / " + app);
                                }
                            }
                        }
                        catch (Exception) { }

                        if (foundIssue || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Title = "Modify or Remove Voicemails";

                            issueDetail.Issue = "Allows an application to modify and remove existing voicemails in the system.";

                            issueDetail.Recommendation = string.Empty;

                            List<string> listIncludedAdditionalDetailEntries = new List<string>();
                            foreach (string affectedDevice in affectedDevices)
                            {
                                AddExtraInformation(issueDetail, affectedDevice);
                                listIncludedAdditionalDetailEntries.Add(affectedDevice);
                            }
                            foreach (string additionalDetailEntry in listAdditionalDetailEntries)
                            {
                                if (!listIncludedAdditionalDetailEntries.ContainsIssueDetailNewLogic(additionalDetailEntry))
                                {
                                    // The last case in the switch. Any type not matched by a case
                                    // label leaves issueDetail unchanged.
                                    AddExtraInformation(issueDetail, additionalDetailEntry, IncludePreviousMarker: true);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ReportLogger.Log("Error determining issue: " + exc);
                    }
                    break;
            }

            // The result is not taken from foundIssue, which is local to each case. It is read
            // back from the Score the cases assign.
            bool hasIssue = false;
            // Every case sets a positive Score when it fires (the smallest is 5), so a fired case
            // yields true. Example: with DEBUG off and location reading 'False', Score keeps the
            // caller's value, and an untouched 0 returns false. The caller therefore needs Score
            // at zero or below for a non-match to report no issue.
            if (issueDetail.Score > 0)
            {
                hasIssue = true;
            }
            return hasIssue;
        }
    }
}
