/*
 * Gathers workstation health checks and the text tied to their results. TestResultsGlobals holds
 * one result flag per check, plus a table that maps each check's key string to a description
 * template and a numeric problem code. TestsFuctions runs the checks: four of them hand off to a
 * shared SysInfo instance, one scans running processes, and the critical-error check reads the
 * local System event log. That check builds an HTML table row for each qualifying error and drops
 * events this station has already recorded in the database. StrCritErrorDescription is shared
 * static scratch text written during that scan.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace ZalteTia
{
    /// <summary>
    /// Holds the check results for one run, along with the key strings used to look up each check's
    /// problem description and code.
    /// </summary>
    public class TestResultsGlobals
    {
        /// <summary>
        /// These key strings index DictProblemDescNerrors. Str_CurrentTemp has no entry in that
        /// table.
        /// </summary>
        public readonly string Str_AntiV = "AntiV";
        public readonly string Str_Nod32 = "Nod32";
        public readonly string Str_Nod32LicenceCheck = "Nod32LicenceCheck";
        public readonly string Str_FireWall = "FireWall";
        public readonly string Str_CriticalErrors = "CriticalErrors";
        public readonly string Str_SysRestore = "SysRestore";
        public readonly string Str_SysDriveSpace = "SysDriveSpace";
        public readonly string Str_CpuTempIsOverLimit = "CpuTempIsOverLimit";
        public readonly string Str_HddTempIsOverLimit = "HddTempIsOverLimit";
        public readonly string Str_CurrentTemp = "CurrentTemp";
        public readonly string Str_AutoUpdates = "AutoUpdates";




        /// <summary>
        /// Each flag starts false and is set by whoever runs the matching check.
        /// TestInternetConnection has no key or description entry here.
        /// </summary>
        public bool TestAntiVResult;
        public bool TestNod32;
        public bool TestNod32LicenceDate10;
        public bool TestFireWall;
        public bool TestCriticalErrors;
        public bool TestSysRestore;
        public bool TestSysDriveSpace;
        public bool TestCpuIsOverLimit;
        public bool TestHddIsOverLimit;
        public bool TestAutoUpdates;
        public bool TestInternetConnection;

        public string TestResultCurrentCpuTemp = "";
        public string TestResultCurrentHddTemp = "";
        public string TestResultCurrentDriveSpace = "";
        /// <summary>
        /// Maps a check key to a pair made of a description template and a numeric problem code.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, int>> DictProblemDescNerrors;
        /// <summary>
        /// Fills the description table. Templates containing VAL expect that token to be replaced
        /// by a measured value, such as days left, free space or a temperature. The codes run from
        /// 100 to 107, plus 116 for disk temperature and 201 for the licence check.
        /// </summary>
        public TestResultsGlobals()
        {
            DictProblemDescNerrors = new Dictionary<string, KeyValuePair<string, int>>();
            DictProblemDescNerrors[Str_AntiV] = new KeyValuePair<string, int>("אין אנטי וירוס", 100);
            DictProblemDescNerrors[Str_Nod32] = new KeyValuePair<string, int>("אין Nod32", 101);
            DictProblemDescNerrors[Str_Nod32LicenceCheck] = new KeyValuePair<string, int>("רשיון הNod32 בתחנה זו עומד לפקוע בעוד VAL ימים", 201);
            DictProblemDescNerrors[Str_FireWall] = new KeyValuePair<string, int>("חומת אש אינה פעילה", 102);
            DictProblemDescNerrors[Str_CriticalErrors] = new KeyValuePair<string, int>("תקלה קריטית", 103);
            DictProblemDescNerrors[Str_SysRestore] = new KeyValuePair<string, int>("אין נקודת שיחזור", 104);
            DictProblemDescNerrors[Str_SysDriveSpace] = new KeyValuePair<string, int>(" שטח פנוי בדיסק המערכת נמוך מ VAL", 105);
            DictProblemDescNerrors[Str_CpuTempIsOverLimit] = new KeyValuePair<string, int>("חום מעבד גבוה VAL", 106);
            DictProblemDescNerrors[Str_HddTempIsOverLimit] = new KeyValuePair<string, int>("חום דיסק קשיח גבוה VAL", 116);
            DictProblemDescNerrors[Str_AutoUpdates] = new KeyValuePair<string, int>("לא מופעלים עדכוני מערכת", 107);
        }
    }

    public static class TestsFuctions
    {
        /// <summary>
        /// Scans System log error entries newer than the time window and keeps at most one HTML
        /// report per InstanceId. It returns true whenever at least one report was built, even if
        /// every one of them proves already reported and retALDictOut ends up empty. It returns
        /// false with retALDictOut null when nothing qualifies.
        /// </summary>
        public static bool IsthereCriticalErrors(
            int CurTimeLimitInMinutes,
            string statName,
            out Dictionary<long, string> retALDictOut)
        {
            retALDictOut = null;

            // get event logs from local machine
            System.Diagnostics.EventLog.GetEventLogs(Environment.MachineName);

            using (EventLog eventLog = new EventLog("System"))
            {
                EventLogEntryCollection eventLogEntryColl = eventLog.Entries;
                DateTime now = DateTime.Now;
                // Example: a limit of 60 minutes at 14:00 gives 13:00, so only entries generated
                // strictly after 13:00 are examined.
                DateTime dtPastLimit = now.AddMinutes(-CurTimeLimitInMinutes);
                Dictionary<string, string> dictEventIdToReportStr = new Dictionary<string, string>();
                // The row and cell prefixes come in two sets. One styles events already tied to a
                // case and the other styles new events. Both sets hide the description cell with
                // display:none.
                string strTrDirAssView = "<tr class=\"CssClass_TR_EventIDExists\"><td class=\"CssClass_TD_Exists_ID\">";
                string strTrDirNew = "<tr class=\"CssClass_TR_EventIDNew\"><td class=\"CssClass_TD_New_ID\">";
                string strTdDirAssView = "</td><td style=\"display:none\" class=\"CssClass_TD_ExistsDesc\">";
                string strTdDirNew = "</td><td style=\"display:none\" class=\"CssClass_TD_NewDesc\">";

                foreach (System.Diagnostics.EventLogEntry logEntry in eventLogEntryColl)
                {
                    DateTime timeGenerated = logEntry.TimeGenerated;
                    List<string> lstMsgsToCheck = new List<string> { "problem has been detected", "has been shut down to prevent damage", "" };
                    List<string> lstIdsToCheck = new List<string> { "512", "2", "3" };

                    bool caseExists = false;
                    if (dtPastLimit < timeGenerated)
                    {
                        string thisDir = strTrDirNew;
                        string thisDirDesc = strTdDirNew;
                        if (logEntry.EntryType == EventLogEntryType.Error)
                        {
                            bool bCountNow = false;

                            // A nonzero lookup result for this InstanceId in the cases table marks
                            // the event as already tied to a case, which switches it to the
                            // existing-case styling.
                            if (QuaviNo_AssDB.GetDbVal(0, "CaseID",
                                "tblCases", "CaseAssEvId", logEntry.InstanceId.ToString(), false) != 0)
                            {
                                caseExists = true;
                            }

                            if (caseExists)
                            {
                                thisDir = strTrDirAssView;
                                thisDirDesc = strTdDirAssView;
                            }

                            if (logEntry.Message.Contains("STOP"))
                            {
                                // Only the first qualifying entry for each InstanceId is reported.
                                // Later entries with the same id are skipped.
                                if (!dictEventIdToReportStr.ContainsKey(logEntry.InstanceId.ToString()))
                                {
                                    string encodedMessage = System.Net.WebUtility.HtmlEncode(logEntry.Message);
                                    // Appends the row to the shared static string, then adds the
                                    // encoded message again, and finally wraps everything in the
                                    // prefix and a table.
                                    StrCritErrorDescription +=
                                        thisDir + logEntry.InstanceId + thisDirDesc + encodedMessage + "</td></tr>";
                                    StrCritErrorDescription += encodedMessage;
                                    StrCritErrorDescription = "תקלה קריטית מס'" + "<table>" + StrCritErrorDescription;
                                    StrCritErrorDescription += "</table>";
                                    bCountNow = true;
                                }
                            }

                            else
                            {
                                foreach (string thisMsgToCheck in lstMsgsToCheck)
                                {
                                    if (logEntry.Message.ToLower().Contains(thisMsgToCheck))
                                    {
                                        if (!dictEventIdToReportStr.ContainsKey(logEntry.InstanceId.ToString()))
                                        {
                                            // Unlike the STOP branch, this assignment replaces any
                                            // earlier text, so the report holds just this one row.
                                            StrCritErrorDescription = "תקלה קריטית מס'" + "<table>";
                                            StrCritErrorDescription +=
                                             thisDir + logEntry.InstanceId + thisDirDesc + System.Net.WebUtility.HtmlEncode(logEntry.Message) +
                                              "</td></tr></table>";

                                            bCountNow = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            // The report is stored under the id and the shared scratch string is
                            // cleared. This way the next entry starts empty instead of inheriting
                            // this entry's HTML.
                            if (bCountNow)
                            {
                                dictEventIdToReportStr.Add(logEntry.InstanceId.ToString(), StrCritErrorDescription);
                                StrCritErrorDescription = "";
                            }
                        }
                    }
                }


                if (dictEventIdToReportStr != null)
                {
                    if (dictEventIdToReportStr.Count > 0)
                    {
                        retALDictOut = new Dictionary<long, string>();
                        foreach (var keyValPair in dictEventIdToReportStr)
                        {
                            string thisKey = keyValPair.Key;
                            // Events this station already has in the problems table are left out.
                            // The string key turns back into the numeric InstanceId for the
                            // output.
                            if (!EventReportedAlreadyByThisStation(statName, thisKey))
                            {
                                retALDictOut.Add(Convert.ToInt64(thisKey), keyValPair.Value);
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the problems table already holds a row for this station and event code.
        /// Single quotes in the station name are doubled before it goes into the condition text.
        /// </summary>
        private static bool EventReportedAlreadyByThisStation(string statName, string EventCode)
        {

            long retVal = -1;
            try
            {
                retVal = QuaviNo_AssDB.GetDbVal(retVal, "problemCode",
                                         "tblProblems",
                                         "stationName" + "='" + (statName ?? "").Replace("'", "''") + "' AND " + "problemCode" + "=" + EventCode, false);
            }
            catch (Exception)
            {
            }

            // If the lookup throws, retVal stays at -1, so the event is treated as not yet
            // reported.
            return retVal > 0;
        }
        /// <summary>
        /// Rsi is the instance that the antivirus, firewall, restore and update checks call.
        /// </summary>
        private static SysInfo Rsi = new SysInfo();
        private static SysInfoXP siXP = new SysInfoXP();
        private static SysInfo764 si7_64 = new SysInfo764();
        private static SysInfo864 si8_64 = new SysInfo864();
        private static SysInfo1064 si10_64 = new SysInfo1064();
        private static HtAssProgramSettings _HtAsSetStatic = new HtAssProgramSettings();
        private static HtAssXmlSettingNodes _XmlNodsStatic = new HtAssXmlSettingNodes();
        /// <summary>
        /// Shared between calls and read by callers. Within IsthereCriticalErrors it holds the HTML
        /// for the entry being processed.
        /// </summary>
        public static string StrCritErrorDescription = "";
        /// <summary>
        /// Picks the argument from the OS description. When GetWindowsInfo(2) contains "xp" in any
        /// case, it passes an empty string; otherwise it passes "2".
        /// </summary>
        public static bool IsAntiVirusInstalled()
        {
            var isItXP = Rsi.GetWindowsInfo(2).ToLower().Contains("xp");
            var strOSver2use = "2";
            if (isItXP)
            {
                strOSver2use = "";
                new SysInfoXP();
            }

            return Rsi.isAnAntiVirusSoftwareInstalled(strOSver2use);
        }

        /// <summary>
        /// Reports true if any running process name starts with egui, ekrn or ddsf, ignoring case.
        /// Only process names are checked.
        /// </summary>
        public static bool IsNod32Installed(string pathToDir)
        {
            if (Process.GetProcesses().Where(p => p.ProcessName.ToLower().StartsWith("egui") ||
                                                          p.ProcessName.ToLower().StartsWith("ekrn") ||
                                                          p.ProcessName.ToLower().StartsWith("ddsf")
            ).Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each of these checks returns the matching SysInfo result without changing it.
        /// </summary>
        public static bool IsFireWallOn()
        {
            return Rsi.GetFirewall();
        }

        public static bool IsSysRestoreON()
        {
            return Rsi.isSysResIsOn();
        }

        public static bool IsAutoUpdatesON()
        {
            return Rsi.GetAutoUpdates();
        }



    }
}
