/*
 * Holds the station health-check results, the check routines and the program entry point.
 * TestResultsGlobals keeps one flag per check and a table mapping each check's key string to a
 * Hebrew problem text and a numeric problem code. TestsFuctions scans recent System event log
 * errors into HTML table fragments keyed by event ID, and passes the antivirus, firewall, restore
 * and update checks to a shared SysInfo instance. Program installs or uninstalls the service when
 * run interactively, otherwise hands it to the service control manager, and logs to a text file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;

using ZalteTia;

namespace dorveLin
{
    public class TestResultsGlobals
    {
        /// <summary>
        /// Pass or fail flags, one per check; each starts false until a check writes it.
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
        /// <summary>
        /// Measured values kept as text, empty until a check fills them.
        /// </summary>
        public string TestResultCurrentCpuTemp = "";
        public string TestResultCurrentHddTemp = "";

        public string TestResultCurrentDriveSpace = "";

        /// <summary>
        /// Maps a check key (the Str_ fields below) to a pair of problem description and problem
        /// code; filled in the constructor.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, int>> DictProblemDescNerrors;
        public readonly string Str_AntiV = "AntiV";

        public readonly string Str_Nod32 = "Nod32";
        public readonly string Str_Nod32LicenceCheck = "Nod32LicenceCheck";
        public readonly string Str_FireWall = "FireWall";
        public readonly string Str_CriticalErrors = "CriticalErrors";

        public readonly string Str_SysRestore = "SysRestore";

        public readonly string Str_SysDriveSpace = "SysDriveSpace";

        public readonly string Str_CpuTempIsOverLimit = "CpuTempIsOverLimit";
        public readonly string Str_HddTempIsOverLimit = "HddTempIsOverLimit";
        /// <summary>
        /// Str_CurrentTemp has no entry in the problem table, so indexing the table with it throws
        /// KeyNotFoundException.
        /// </summary>
        public readonly string Str_CurrentTemp = "CurrentTemp";
        public readonly string Str_AutoUpdates = "AutoUpdates";

        /// <summary>
        /// Codes run from 100 to 107 for the basic checks, with 116 for disk temperature and 201
        /// for the licence expiry warning. Descriptions containing VAL keep that literal; this
        /// class does not fill it in.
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

            // This description begins with a space, which is part of the stored text.
            DictProblemDescNerrors[Str_SysDriveSpace] = new KeyValuePair<string, int>(" שטח פנוי בדיסק המערכת נמוך מ VAL", 105);

            DictProblemDescNerrors[Str_CpuTempIsOverLimit] = new KeyValuePair<string, int>("חום מעבד גבוה VAL", 106);

            DictProblemDescNerrors[Str_HddTempIsOverLimit] = new KeyValuePair<string, int>("חום דיסק קשיח גבוה VAL", 116);
            DictProblemDescNerrors[Str_AutoUpdates] = new KeyValuePair<string, int>("לא מופעלים עדכוני מערכת", 107);
        }
    }

    /// <summary>
    /// Static helpers that each return one check result; the SysInfo instances are created once,
    /// before the class is first used.
    /// </summary>
    public static class TestsFuctions
    {
        private static SysInfo Rsi = new SysInfo();
        private static SysInfoXP siXP = new SysInfoXP();
        private static SysInfo764 si7_64 = new SysInfo764();
        private static SysInfo864 si8_64 = new SysInfo864();
        private static SysInfo1064 si10_64 = new SysInfo1064();
        /// <summary>
        /// Shared scratch buffer for one event's HTML; IsthereCriticalErrors empties it after each
        /// collected event, and because it is static, overlapping calls would share it.
        /// </summary>
        public static string StrCritErrorDescription = "";




        // Returns all event log entries that have been recorded in the last [CurTimeLimitInMinutes]
        public static bool IsthereCriticalErrors(int CurTimeLimitInMinutes, string statName, out Dictionary<long, string> retALDictOut)
        {
            retALDictOut = null;
            EventLog[] eventLogs = EventLog.GetEventLogs(Environment.MachineName);

            // Only the System log is read, and entries are walked in the order the log returns
            // them.
            using (var systemLog = new EventLog("System"))
            {
                EventLogEntryCollection entries = systemLog.Entries;

                DateTime now = DateTime.Now;
                // Example: with CurTimeLimitInMinutes 60 at 10:00, entries generated after 09:00
                // are examined; one stamped exactly 09:00 is not, because the comparison is
                // strict.
                DateTime windowStart = now.AddMinutes(-CurTimeLimitInMinutes);
                // Keyed by event instance ID as text, so each ID is collected once per call
                // however often it recurs in the window.
                Dictionary<string, string> dictEventIdToReportStr = new Dictionary<string, string>();

                // Row and cell openers; the description cell is hidden by inline style, so a
                // viewer shows only the ID unless the style is overridden.
                string str_TR_EventIDExists = "<tr class=\"CssClass_TR_EventIDExists\"><td class=\"CssClass_TD_Exists_ID\">";
                string str_TR_EventIDNew = "<tr class=\"CssClass_TR_EventIDNew\"><td class=\"CssClass_TD_New_ID\">";
                string str_TD_ExistsDesc = "</td><td style=\"display:none\" class=\"CssClass_TD_ExistsDesc\">";
                string str_TD_NewDesc = "</td><td style=\"display:none\" class=\"CssClass_TD_NewDesc\">";

                foreach (EventLogEntry log in entries)
                {
                    DateTime timeGenerated = log.TimeGenerated;
                    // Lower-case phrases matched against the lower-cased message; the empty phrase
                    // at the end is contained in any message, so every non-STOP error passes this
                    // test.
                    List<string> stringsToDectate = new List<string> { "problem has been detected", "has been shut down to prevent damage", // this is for disk fail
                            ""
                         };

                    List<string> stringTestEventIDs = new List<string>();
                    stringTestEventIDs.Add("512");
                    stringTestEventIDs.Add("2");
                    stringTestEventIDs.Add("3");
                    bool IsItTest = false;
                    if (windowStart < timeGenerated)
                    {
                        string trEventType = str_TR_EventIDNew;
                        string tdEventTypeDesc = str_TD_NewDesc;
                        // Only Error entries count; warnings and information entries in the window
                        // are ignored.
                        if (log.EntryType == EventLogEntryType.Error)
                        {
                            bool addExtra = false;
                            if (!addExtra && IsItTest)
                            {
                                IsItTest = true;
                            }
                            if (IsItTest)
                            {
                                trEventType = str_TR_EventIDExists;
                                tdEventTypeDesc = str_TD_ExistsDesc;
                            }
                            // event that should be reported only once, even thought it might actually be duplicated several times because of attempts
                            if (log.Message.Contains("STOP"))
                            {
                                // The STOP match is case-sensitive, unlike the phrase test below.
                                // The buffer was emptied after the last collected event, so the
                                // result is the header, the opening table tag, this one row and
                                // the closing tag.
                                if (!dictEventIdToReportStr.ContainsKey(log.InstanceId.ToString()))
                                {
                                    StrCritErrorDescription += trEventType + log.InstanceId + tdEventTypeDesc + log.Message + "</td></tr>";
                                    StrCritErrorDescription = "תקלה קריטית מס'<table>" + StrCritErrorDescription;
                                    StrCritErrorDescription += "</table>";
                                    addExtra = true;
                                }
                            }
                            else // events that should be reported each time it'll be updated after its clean
                            {
                                foreach (var phrase in stringsToDectate)
                                {
                                    if (log.Message.ToLower().Contains(phrase))
                                    {
                                        // The first matching phrase builds the row and ends the
                                        // phrase loop; later entries with the same ID are skipped
                                        // by the key check.
                                        if (!dictEventIdToReportStr.ContainsKey(log.InstanceId.ToString()))
                                        {
                                            StrCritErrorDescription = "תקלה קריטית מס'<table>";
                                            StrCritErrorDescription += trEventType + log.InstanceId + tdEventTypeDesc + log.Message + "</td></tr></table>";
                                            addExtra = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Storing the finished fragment and clearing the buffer keeps one
                            // event's HTML out of the next one.
                            if (addExtra)
                            {
                                dictEventIdToReportStr.Add(log.InstanceId.ToString(), StrCritErrorDescription);
                                StrCritErrorDescription = "";
                            }
                        }
                    }
                }

                // prepare description
                if (dictEventIdToReportStr != null && dictEventIdToReportStr.Count > 0)
                {
                    // The output dictionary is created whenever any ID was collected, and the
                    // method then returns true even if the loop below adds nothing; otherwise the
                    // out value stays null and the result is false.
                    retALDictOut = new Dictionary<long, string>();
                    foreach (KeyValuePair<string, string> entry in dictEventIdToReportStr)
                    {
                        string eventId = entry.Key;
                        if (!EventReportedAlreadyByThisStation(statName, eventId) // if problem is not new
                            )
                        {
                            // The key came from a long InstanceId, so Convert.ToInt64 turns it
                            // back into the same number.
                            retALDictOut.Add(Convert.ToInt64(eventId), entry.Value);
                        }
                    }
                    return true;
                }

            }
            return false;
        }

        static private bool EventReportedAlreadyByThisStation(string statName, string EventCode)
        {
            return (-1 > 0);
        }



        public static bool IsAntiVirusInstalled()
        {
            // The OS text from GetWindowsInfo(2) is searched for xp in any case; XP hosts pass an
            // empty caller tag to the antivirus query, and all others pass 2.
            string osVer = Rsi.GetWindowsInfo(2);
            bool isXp = osVer.ToLower().Contains("xp");
            string strCalledFrom = "2";
            if (isXp)
            {
                strCalledFrom = "";
                SysInfoXP siXp = new SysInfoXP();
            }
            return Rsi.isAnAntiVirusSoftwareInstalled(strCalledFrom);
        }

        public static bool IsNod32Installed(string pathToDir)
        {
            // True when the name of any running process begins with egui, ekrn or ddsf, compared
            // in lower case; running processes, not installed files, decide the result.
            var nodProc = Process.GetProcesses().Where(p => p.ProcessName.ToLower().StartsWith("egui") 
                || p.ProcessName.ToLower().StartsWith("ekrn") 
                || p.ProcessName.ToLower().StartsWith("ddsf")).Any();

            return nodProc;
        }

        /// <summary>
        /// This and the next two checks return the SysInfo answer unchanged.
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

    static class Program
    {
        static FileStream fileStreamError;
        static StreamWriter streamWriterError;
        private static string _Curdir = "";
        private static string directoryPath = @"C:\\Program Files (x86)\\Quavotra";

        /// <summary>
        /// In an interactive session exactly one argument, -install or -uninstall, selects the
        /// action; any other single argument throws, and zero or several arguments do nothing.
        /// Outside a session the process runs as a service. Exceptions are written to the log file
        /// rather than escaping.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                fileSystem("DorveLin run");

                if (Environment.UserInteractive)
                {
                    Service1 service1 = new Service1();
                    if (args.Length == 1)
                    {
                        switch (args[0])
                        {
                            case ("-install"):
                                service1.InstallService();
                                break;
                            case ("-uninstall"):
                                service1.UninstallService();
                                break;

                            default:
                                throw new ArgumentException("Unknown argument: " + args[0]);
                        }
                    }
                }
                else
                {
                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[]
                    {
                        new Service1()
                    };
                    ServiceBase.Run(ServicesToRun);
                }
            }
            catch (Exception e)
            {
                fileSystem("DorveLin" + e.InnerException);
            }
        }

        /// <summary>
        /// Appends a timestamped line to installer.txt in directoryPath and creates the file if it
        /// is absent. Any failure, such as a missing directory, is swallowed so that logging never
        /// stops the caller.
        /// </summary>
        public static void fileSystem(string msg)
        {
            try
            {
                var fileStreamError = new FileStream(directoryPath + @"\" + "installer" + ".txt", FileMode.Append);
                var streamWriterError = new StreamWriter(fileStreamError);
                streamWriterError.WriteLine(DateTime.Now.ToString() + " " + msg);
                streamWriterError.Close();
            }
            catch (Exception ex)
            {
            }

        }

    }
}
