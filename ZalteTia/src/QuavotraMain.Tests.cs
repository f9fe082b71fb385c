/*
 * Runs a station's periodic health checks and carries out commands that a server posts for this
 * station in a database. The polling method reads a command code for the station's client record,
 * turns it into a command name and dispatches it, either to the test run or to emailing a debug
 * file. The test run walks a fixed list of checks; each stores its outcome in TestResGlobals, and
 * some colour form labels found by a segment of their names. The CPU and disk temperature checks
 * read sensors through the OpenHardwareMonitor Computer class and pass success back through the
 * shared field NoExeption_BY_RefreshData, so each reader must run just before its caller tests
 * that flag. The file also trims oversized debug files, keeps the form alive when the user closes
 * it, and builds per-drive free-space bars.
 */
using Microsoft.VisualBasic.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static ZalteTia.QuavotraMain;

namespace ZalteTia
{
    public partial class QuavotraMain : Form
    {
        /// <summary>
        /// Returns true whenever the station's CurrentRemoteCommand value is positive, even when
        /// the command name cannot be read or is not recognised. The command runs synchronously
        /// before the method returns.
        /// </summary>
        private bool TheresAnImidiateActionRequestByServerCommand()
        {
            // Starting at -1 makes the method return false when the lookup below is skipped.
            int RemoteActionCode = -1;

            // A null or empty station name skips the database read entirely.
            if (CurrentStationName !=null && CurrentStationName.Length > 0)
            {
                RemoteActionCode = QuaviNo_AssDB.GetDbVal(RemoteActionCode, "CurrentRemoteCommand", "AssistantClients", "RecordId", CurrentStationTblClientsRecordId, false);
            }

            // e.i on server : run now a "tests" and " report back".
            if (RemoteActionCode > 0) 
            {
                string RecivedRemoteActionCommandName = "N/A";
                DbgSpec("Entered RunAnImidiateActionsByServerCommand(), Remote action Requested Code=" + RemoteActionCode.ToString());
                // The positive code is used as the RecordId of a row in
                // AssistantRemoteControlCommands, whose CommandName says which action to run.
                RecivedRemoteActionCommandName = QuaviNo_AssDB.GetDbVal(RecivedRemoteActionCommandName, "CommandName", "AssistantRemoteControlCommands", "RecordId", RemoteActionCode, false);
                // "N/A" is the starting value, so this skips dispatch when the read left it
                // untouched or returned a name of three characters or fewer; true is still
                // returned.
                if (RecivedRemoteActionCommandName != "N/A" && RecivedRemoteActionCommandName.Length > 3)
                {
                    DoRemotCommandActionByName(RecivedRemoteActionCommandName, RemoteActionCode);
                }
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Matches the name against RemoteActionCommand member names with an exact, case-sensitive
        /// Equals. Both report commands run the same test sequence and differ only in the
        /// checkUpdates flag. Any other name is only logged.
        /// </summary>
        private void DoRemotCommandActionByName(string RecivedRemoteActionCommandName, int RemoteCommandId)
        {
            if(RecivedRemoteActionCommandName.Equals(RemoteActionCommand.SendImidiateReport.ToString()))
            {
                RunSchedRport(false);
            }
            else if (RecivedRemoteActionCommandName.Equals(RemoteActionCommand.UpdatClientSofware.ToString()))
            {
                RunSchedRport(true);
            }
            else if (RecivedRemoteActionCommandName.Equals(RemoteActionCommand.SendEmailDebugFile.ToString()))
            {
                // SendDebugFile returns false unless the mail helper answers "okMail", and a
                // failure here is only logged, never retried.
                if (!SendDebugFile("Dbg"))
                {
                    DbgSpec("inside DoRemotCommandActionByName()," +
                        "" + "Reported Back Failed !! > on Command" +
                        RecivedRemoteActionCommandName
                        );
                }
            }
            else if (RecivedRemoteActionCommandName.Equals(RemoteActionCommand.SendEmailDebugSpecFile.ToString()))
            {
                if (!SendDebugFile("DbgSpec"))
                {
                    DbgSpec("inside DoRemotCommandActionByName()," +
                        "" + "Reported Back Failed !! > on Command" +
                        RecivedRemoteActionCommandName
                        );
                }
            }
            else
            {
                DbgSpec("UnRecognized RemotActionCommandName Recived By DoRemotCommandActionByName() !!");
            }
        }

        /// <summary>
        /// Sends a TestReport online report first and then runs the full test sequence. res starts
        /// at 1 and is not changed in this method, so the test branch is the one taken. Within this
        /// method checkUpdates only decides whether the tests-only line is logged.
        /// </summary>
        private void RunSchedRport(bool checkUpdates = true)
        {
            int res = 1;

            // The online report is sent before any test runs, whatever checkUpdates holds.
            ReportOnlineAt(ReportOnlineType.TestReport);

            if (res == 1)
            {
                runSelectedTests_Part2_Heb();
                if (!checkUpdates)
                {
                    QuaviNo_Ass1.W2Log("Request Was For Tests ONLY , Not With update Version Check", false);
                }
            }
            else
            {
                QuaviNo_Ass1.W2Log(" \t .לצערנו במחשב זה, הלקוח אינו רשאי להוריד עדכון  " +
                    "\r\n\t\t:לבירורים ניתן לחייג לטלפון" +
                    "\r\n 1-700-000-000" +
                    "\r\n\t\t ולציין כי דווחה תקלה מספר 555   "
                    , false);
            }

            // Goes through DbgSpec, which calls W2Log with true, unlike the W2Log calls above,
            // which pass false.
            DbgSpec("finished : RunSchedRport(bool checkUpdates" + checkUpdates.ToString() + ")");


        }

        /// <summary>
        /// The only maintenance step it runs is the debug-file size check.
        /// </summary>
        private void RunOnTestTime_MaintananceOporatinos()
        {

            CheckDebugfilesSize();
            
                
        }

        /// <summary>
        /// This functions needs to run only after computer was full created inorder
        /// to execude the connection strings and ADO functions.
        /// </summary>
        private void runSelectedTests_Part2_Heb()
        {
            // Runs before the per-run fields below are reset.
            getTotalAssistantSoftwareClients();
            List<string> testsList = new List<string>();
            int progPos = 0;
            List<Label> loglabeltList = new List<Label>();
            // Both accumulators are cleared at the start of each run. OpenRecordAssDB appends
            // blacklisted codes to BlackListedProblemCode, so after the run that field lists only
            // this run's codes.
            this.reportedProblemCodes = "";
            BlackListedProblemCode = "";

            AppTestsBar = new System.Windows.Forms.ProgressBar();
            // Each name must match a lower-case case label in the switch below; a name with no
            // matching case falls through the switch and is skipped silently.
            testsList.Add("nod32");
            testsList.Add("antiv");
            testsList.Add("firewall");
            testsList.Add("criterrors");
            testsList.Add("sysrestore");
            testsList.Add("cputemp");
            testsList.Add("hddtemp");
            testsList.Add("sysautoupdates");
            testsList.Add("availableoshdspace");
            // The list is run in reverse, so the order is availableoshdspace, sysautoupdates,
            // hddtemp, cputemp, sysrestore, criterrors, firewall, antiv, nod32. DoTest_Nod32 reads
            // TestAntiVResult, which only DoTest_AntiV sets, so antiv must run before nod32. Keep
            // this in mind before reordering the Add calls or removing the Reverse.
            testsList.Reverse();

            int showProgressValue, maxWait = 100;

            // With the nine entries above, integer division gives 100 / 9 = 11.
            showProgressValue = maxWait / testsList.Count; // ~10 
            string currTest = "";
            // Every test sits in its own try/catch, so an exception is logged through DbgSpecExp
            // and the loop moves on. The sleeps block the calling thread: with both gated tests
            // enabled a run waits 7 × 500 ms plus 2500 ms in hddtemp, 6000 ms in all, and antiv
            // adds no pause.
            foreach (string testName in testsList)
            {


                // The list already holds lower-case names, so ToLower only matters if mixed-case
                // entries are added.
                switch (testName.ToLower())
                {

                    case "antiv":
                        currTest = testName;
                        try
                        {

                            DoTest_AntiV();
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_AntiV();", exc);

                        }
                        break;
                    case "nod32":
                        currTest = testName;
                        Thread.Sleep(500);
                        try
                        {
                            DoTest_Nod32();
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_Nod32();", exc);
                        }
                        break;

                    case "firewall":
                        currTest = testName;

                        Thread.Sleep(500);

                        try
                        {
                            DoTest_FireWall();
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_FireWall();", exc);
                        }
                        break;

                    // This case only records the name and pauses; it runs no check.
                    case "criterrors":
                        currTest = testName;


                        Thread.Sleep(500);
                        break;

                    case "sysrestore":
                        currTest = testName;
                        // When OkToRunSysRetorteTest is false there is no pause, and
                        // TestSysRestore is left as the previous run set it.
                        if (OkToRunSysRetorteTest)
                        {
                            Thread.Sleep(500);
                            try
                            {
                                DoTest_SysRestor();
                            }
                            catch (Exception exc)
                            {
                                DbgSpecExp("trying DoTest_SysRestor(); ", exc);
                            }

                        }
                        break;

                    case "cputemp":
                        currTest = testName;
                        if (OkToRuncpuTest)
                        {
                            Thread.Sleep(500);
                            try
                            {
                                // The limit is passed as text and converted to a double inside
                                // RefreshSensorData, so a non-numeric limit is caught there and
                                // marks the reading as failed.
                                DoTest_CPUTemp("100");
                            }
                            catch (Exception exc)
                            {
                                DbgSpecExp("trying DoTest_CPUTemp();", exc);
                            }
                        }
                        break;

                    case "hddtemp":
                        currTest = testName;

                        Thread.Sleep(500);
                        try
                        {
                            // This case waits 500 ms before the read and 2000 ms after it, 2500 ms
                            // in all.
                            DoTest_HddTemp("100");
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_HddTemp();", exc);
                        }
                        Thread.Sleep(1500);


                        Thread.Sleep(500);
                        break;


                    case "sysautoupdates":
                        currTest = testName;

                        Thread.Sleep(500);
                        try
                        {
                            DoTest_AutoUpdates();
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_AutoUpdates(); ", exc);
                        }
                        break;

                    case "availableoshdspace":
                        Thread.Sleep(500);
                        try
                        {
                            DoTest_SysDriveSpace();
                            // Unlike the other cases, currTest is set only after the check
                            // returns, so if DoTest_SysDriveSpace throws, currTest still holds
                            // "sysautoupdates" from the previous step.
                            currTest = testName;
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying DoTest_SysDriveSpace(); ", exc);
                        }
                        break;

                } /* switch (testName.ToLower()) */


            } /* foreach (string testName in testsList) */

        }/** End Of runSelectedTests *************************************/

        /// <summary>
        /// This and the other one-line DoTest methods store a boolean from TestsFuctions in
        /// TestResGlobals and touch no labels.
        /// </summary>
        private void DoTest_AutoUpdates()
        {
            TestResGlobals.TestAutoUpdates = TestsFuctions.IsAutoUpdatesON();
        }

        private void DoTest_FireWall()
        {
            TestResGlobals.TestFireWall = TestsFuctions.IsFireWallOn();
        }

        /// <summary>
        /// Counts and describes critical errors for the current station. When
        /// TestsFuctions.IsthereCriticalErrors returns false, every label whose third '_' segment
        /// is "CritErrors" gets a green "v". When it returns true, the entries it returns are
        /// counted but kept only in locals.
        /// </summary>
        private void DoTest_CriticalErrors()
        {

            Dictionary<long, string> sysErrs = null;
            // Passed as the first argument of IsthereCriticalErrors, along with the station name.
            int curDaySysErrs = 1;
            string currCompNamez = this.CurrentStationName;

            bool confInitiz = false;
            // confInitiz is true only when the XML station name is set and CurrentStationName has
            // at least two characters; it gates the error count below.
            if (_XmlNods.StationName != null && this.CurrentStationName.Length > 1)
            {
                confInitiz = true;


            }


            TestResGlobals.TestCriticalErrors = TestsFuctions.IsthereCriticalErrors(curDaySysErrs, currCompNamez, out sysErrs);

            List<Label> lbls = GetTestResultsLabels("CritErrors", 2);
            if (!TestResGlobals.TestCriticalErrors)
            {
                foreach (var lb in lbls)
                {
                    lb.ForeColor = Color.LimeGreen;
                    lb.Text = "v";
                }

                DbgSpec("DoTest_CriticalErrors() Returned No EventErrors");
            }
            else
            {
                int nOfErrorsToReport = 0;
                string stationNamez = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CriticalErrors].Key;
                if (sysErrs != null)
                {
                    if (sysErrs.Count > 0) // more than one
                    {
                        // For example, three returned entries with confInitiz true give
                        // nOfErrorsToReport = 3; with confInitiz false the count stays 0.
                        foreach (KeyValuePair<long, string> KeyVal in sysErrs)
                        {

                            if (confInitiz)
                            {
                                nOfErrorsToReport = nOfErrorsToReport + 1;
                            }

                        }
                        string CritErrorDesc = TestsFuctions.StrCritErrorDescription;
                        string testNameByZeroCodez = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CriticalErrors].Value.ToString();
                        testNameByZeroCodez = "";
                        // Clears the shared description text so the next call does not start from
                        // this call's text.
                        TestsFuctions.StrCritErrorDescription = "";
                    }

                }
            }

        }

        /// <summary>
        /// Checks whether the drive holding PathToProgDir has enough free space against a limit of
        /// 1, formatted as "1Gb" for the message. TestSysDriveSpace holds the negation of
        /// IsLowSpaceDisk, so true means enough space and the matching labels get a green "v".
        /// </summary>
        private void DoTest_SysDriveSpace()
        {
            string minSpaceByGb = "";
            short minSpace = 1;
            minSpaceByGb = string.Format("{0}Gb", minSpace);
            TestResGlobals.TestSysDriveSpace = !Rsi.IsLowSpaceDisk(minSpace, _HtAsSet.PathToProgDir);

            // Selects labels whose third '_' segment is exactly "SysDriveSpaceLimit", for example
            // "x_y_SysDriveSpaceLimit".
            List<Label> lbls = GetTestResultsLabels("SysDriveSpaceLimit", 2);
            if (TestResGlobals.TestSysDriveSpace)
            {
                foreach (var lb in lbls)
                {
                    lb.ForeColor = Color.LimeGreen;
                    lb.Text = "v";
                }
            }
            else
            {
                // The "VAL" placeholder in the problem text is replaced by the limit, for example
                // "1Gb".
                var probTestName = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_SysDriveSpace].Key.Replace("VAL", minSpaceByGb);
                var problemCode = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_SysDriveSpace].Value;
            }
        }

        /// <summary>
        /// Reads CPU temperature sensors and sets TestCpuIsOverLimit. The shared flag starts true
        /// and any caught exception turns it false, which is what DoTest_CPUTemp checks afterwards.
        /// </summary>
        private void RefreshSensorData(string NumUpDown_TestCpuTempOverLimit)
        {
            NoExeption_BY_RefreshData = true;
            Computer computer = new Computer();
            List<string> ComptempList;

            try
            {
                // Only the CPU group is enabled, so CPU sensors are what this method is set up to
                // read.
                computer.CPUEnabled = true;
                computer.Open();
            }
            catch (Exception exc)
            {
                NoExeption_BY_RefreshData = false;
                QuaviNo_Ass1.W2Log("Exception on Temp function : computer.Open()\r\n\t==>" + exc.Message, false);
            }
            ComptempList = new List<string>();
            if (NoExeption_BY_RefreshData)
            {
                try
                {
                    QuaviNo_Ass1.W2Log("NoExeption_BY_RefreshData : " + NoExeption_BY_RefreshData.ToString(), false);
                    foreach (IHardware hw in computer.Hardware)
                    {
                        QuaviNo_Ass1.W2Log("HdSens1.HardwareType: " + hw.HardwareType.ToString(), false);
                        if (hw.HardwareType == HardwareType.HDD)
                        {

                            hw.Update();
                            foreach (var HdSens1 in hw.Sensors)
                            {

                            }



                        }


                        if (hw.HardwareType == HardwareType.CPU)
                        {



                            hw.Update();
                            foreach (ISensor HdSens in hw.Sensors)
                            {



                                if (HdSens.SensorType == SensorType.Temperature)
                                {
                                    try
                                    {
                                        QuaviNo_Ass1.W2Log("Current CPU  s = " + HdSens.Value.ToString(), false);
                                        // Only positive readings are kept; null or zero values are
                                        // dropped.
                                        if (HdSens.Value != null && HdSens.Value > 0)
                                        {
                                            // ToString here and double.TryParse below both use the
                                            // current culture, so a decimal value such as 52.5
                                            // converts back to the same number.
                                            ComptempList.Add(HdSens.Value.ToString());


                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        NoExeption_BY_RefreshData = false;
                                        QuaviNo_Ass1.W2Log("Exception on Temp function    if (s.Value != null && s.Value > 0):" + exc.Message, false);
                                    }


                                }

                            }


               
                        }


                    }

                    // Close sits inside the same try as the loop, so an exception thrown during
                    // the loop jumps to the catch before Close runs.
                    computer.Close();
                }
                catch (Exception exc)
                {
                    NoExeption_BY_RefreshData = false;
                    QuaviNo_Ass1.W2Log("Exception on Temp function : hw.Update();\r\n\t==>" + exc.Message, false);
                }

            }


            if (ComptempList != null && NoExeption_BY_RefreshData)
            {
                TestResGlobals.TestResultCurrentCpuTemp = "";
                try
                {
                    if (ComptempList.Count > 0)
                    {
                        // The last collected value wins. For example, readings 45, 52 and 61 give
                        // "61", and with limit "100" the check 61 > 100 leaves TestCpuIsOverLimit
                        // false.
                        TestResGlobals.TestResultCurrentCpuTemp = ComptempList.Last();
                        // A one-character value such as "9" skips the comparison, so
                        // TestCpuIsOverLimit keeps whatever value it had.
                        if (TestResGlobals.TestResultCurrentCpuTemp.Length > 1)
                        {
                            try
                            {
                                double result;
                                if (double.TryParse(TestResGlobals.TestResultCurrentCpuTemp, out result))
                                {
                                    TestResGlobals.TestCpuIsOverLimit = (result > Convert.ToDouble(NumUpDown_TestCpuTempOverLimit));

                                    QuaviNo_Ass1.W2Log("Current CPU  Temp = " + TestResGlobals.TestResultCurrentCpuTemp.ToString()
                                        + " ℃ NumUpDown_TestCpuTempOverLimit - " + NumUpDown_TestCpuTempOverLimit, false);
                                }

                            }
                            catch (Exception exc)
                            {
                                NoExeption_BY_RefreshData = false;
                                QuaviNo_Ass1.W2Log("Exception on Temp function : Convert Temp String Results To Double:\r\n=====>" + exc.Message, false);
                            }
                        }

                    }

                }
                catch (Exception e)
                {
                    NoExeption_BY_RefreshData = false;
                    QuaviNo_Ass1.W2Log("Exception Throwm in teplistCPU, Error:\r\n\t===>" + e.Message, false);
                }


            }
        }

        /// <summary>
        /// Returns the first temperature reading found on the first HDD that has one, or -1 when no
        /// HDD temperature sensor is found.
        /// </summary>
        public static float GetHardDriveTemperature()
        {
            var computer = new Computer();
            computer.Open();
            computer.CPUEnabled = true;
            computer.GPUEnabled = true;
            computer.HDDEnabled = true;

            float temperature = -1;
            foreach (var hardware in computer.Hardware)
            {
                if (hardware.HardwareType == HardwareType.HDD)
                {
                    hardware.Update();
                    foreach (var sensor in hardware.Sensors)
                    {
                        if (sensor.SensorType == SensorType.Temperature)
                        {
                            temperature = (float)sensor.Value;
                            break;
                        }
                    }
                    if (temperature != -1)
                        break;
                }
            }
            computer.Close();

            return temperature;
        }

        /// <summary>
        /// Reads the ACPI thermal zone through WMI, where CurrentTemperature is in tenths of a
        /// kelvin. For example, 3032 gives (3032 − 2732) / 10 = 30.0 °C. Only the first zone is
        /// used, and the method returns -1 when the query yields none.
        /// </summary>
        public float GetCpuTemperature()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSAcpi_ThermalZoneTemperature");

            foreach (ManagementObject thermalZone in searcher.Get())
            {

                return (float)((Convert.ToDouble(thermalZone["CurrentTemperature"].ToString())) - 2732d) / 10;
            }
            return -1;

        }

        /// <summary>
        /// Depends on RefreshSensorData having just set NoExeption_BY_RefreshData, since this
        /// method reads that field after the call. Nothing is evaluated when the reading failed.
        /// </summary>
        private void DoTest_CPUTemp(string NumUpDown_TestCpuTempOverLimit)
        {
            try
            {
                RefreshSensorData(NumUpDown_TestCpuTempOverLimit);
            }
            catch (Exception exc)
            {
                QuaviNo_Ass1.W2Log("CPU Exited With Exception: " + exc.Message, false);
            }

            if (NoExeption_BY_RefreshData)
            {
                if (TestResGlobals.TestCpuIsOverLimit || !NoExeption_BY_RefreshData)
                {
                    // The "VAL" placeholder is filled with the current reading followed by a fixed
                    // suffix.
                    var probTestName = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CpuTempIsOverLimit].Key.Replace("VAL",
                    TestResGlobals.TestResultCurrentCpuTemp.ToString() + " מעלות"
                    );

                    var problemCode = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CpuTempIsOverLimit].Value;
                }
                // The reading and the over-limit flag are reset after use, so the next run starts
                // from "0" and false; this happens only when the reading succeeded.
                TestResGlobals.TestResultCurrentCpuTemp = "0";
                TestResGlobals.TestCpuIsOverLimit = false;


            }
        }

        /// <summary>
        /// Works like RefreshSensorData but enables only the HDD group, logs every sensor it sees
        /// and keeps the first temperature rather than the last.
        /// </summary>
        private void HddSensorData(string hddtmplimit)
        {
            NoExeption_BY_RefreshData = true;
            Computer computer = new Computer();
            List<string> tepHddList;

            try
            {
                computer.HDDEnabled = true;
                computer.Open();
                QuaviNo_Ass1.W2Log("HddSensorData", false);
            }
            catch (Exception exc)
            {
                NoExeption_BY_RefreshData = false;
                QuaviNo_Ass1.W2Log("Exception on Temp function : computer.Open()\r\n\t==>" + exc.Message, false);
            }

            tepHddList = new List<string>();
            if (NoExeption_BY_RefreshData)
            {
                foreach (IHardware hw in computer.Hardware)
                {
                    QuaviNo_Ass1.W2Log("HardwareType" + hw.HardwareType.ToString(), false);
                    if (hw.HardwareType == HardwareType.HDD)
                    {
                        hw.Update();
                        foreach (ISensor HdSens in hw.Sensors)
                        {
                            QuaviNo_Ass1.W2Log("HdSens.Hardware: " + HdSens.Hardware + "\r\n"
                                + HdSens.Identifier + "\r\nHdSens.Name: " + HdSens.Name + "\r\nHdSens.SensorType: " + HdSens.SensorType.ToString() + "\r\nHdSens.value: " + HdSens.Value, false);
                            if (HdSens.SensorType == SensorType.Temperature)
                            {
                                try
                                {
                                    if (HdSens.Value != null && HdSens.Value > 0)
                                    {
                                        tepHddList.Add(HdSens.Value.ToString());
                                    }

                                }
                                catch (Exception exc)
                                {
                                    NoExeption_BY_RefreshData = false;
                                    QuaviNo_Ass1.W2Log("Exception on Hard Disk Temp function  if (HdSens.Value != null && HdSens.Value > 0):" + exc.Message, false);
                                }
                            }
                            
                        }
                    }
                }

            }

            // Close runs outside the try blocks, so it is reached even when Open failed.
            computer.Close();

            if (tepHddList != null && NoExeption_BY_RefreshData)
            {
                TestResGlobals.TestResultCurrentHddTemp = "";
                try
                {
                    if (tepHddList.Count > 0)
                    {
                        // For example, a first reading of "38" with limit "100" gives 38 > 100, so
                        // TestHddIsOverLimit is false.
                        TestResGlobals.TestResultCurrentHddTemp = tepHddList.First();
                        if (TestResGlobals.TestResultCurrentHddTemp.Length > 1)
                        {
                            try
                            {
                                double result;

                                if (!string.IsNullOrEmpty(TestResGlobals.TestResultCurrentHddTemp) && double.TryParse(TestResGlobals.TestResultCurrentHddTemp, out result))
                                {
                                    TestResGlobals.TestHddIsOverLimit = (result > Convert.ToDouble(hddtmplimit));


                                }

                            }
                            catch (Exception exc)
                            {
                                NoExeption_BY_RefreshData = false;
                                QuaviNo_Ass1.W2Log("Exception Error on Hard Disk Temp function : Convert Temp String Results To Double:\r\n=====>" + exc.Message, false);
                            }
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("Did not Find Current Hdd Temp", false);
                        }
                    }
                    else
                    {
                        // An empty reading list clears the success flag, so DoTest_HddTemp skips
                        // its result block; the CPU reader has no such branch.
                        NoExeption_BY_RefreshData = false;
                    }
                }
                catch (Exception e)
                {
                    NoExeption_BY_RefreshData = false;
                    QuaviNo_Ass1.W2Log("Exception Throwm in teplistHdd, Error:\r\n\t===>" + e.Message, false);
                }
            }
        }




        /// <summary>
        /// When the user closes the window, the close is cancelled and the form is only hidden, so
        /// the process keeps running. Other close reasons, such as a system shutdown or an
        /// Application.Exit call, close the form normally.
        /// </summary>
        private void MyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void DoTest_HddTemp(string hddtemp)
        {
            QuaviNo_Ass1.W2Log("Entered DoTest_HddTemp()", false);
            // Values left from an earlier run are cleared before the read, so a failed read cannot
            // report an old temperature.
            TestResGlobals.TestResultCurrentHddTemp = "0";
            TestResGlobals.TestHddIsOverLimit = false;
            try
            {

                HddSensorData(hddtemp);
            }
            catch (Exception exc)
            {
                QuaviNo_Ass1.W2Log("Exited DoTest_HddTemp() Exception" + exc.Message, false);
            }
            if (NoExeption_BY_RefreshData)
            {
                if (TestResGlobals.TestHddIsOverLimit)
                {
                    var probTestName = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_HddTempIsOverLimit].Key.Replace("VAL",
                   TestResGlobals.TestResultCurrentHddTemp.ToString() + " מעלות"
                   );

                    var problemCode = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_HddTempIsOverLimit].Value;



                }
                DbgSpec("Results HddTemp (TestResGlobals.TestResultCurrentHddTemp) is:" + TestResGlobals.TestResultCurrentHddTemp);

                // Rounds to a whole degree, for example "38.6" gives 39. This conversion is not in
                // a try, so a non-numeric value throws to the hddtemp catch in
                // runSelectedTests_Part2_Heb.
                double currTempOfHdd = Math.Round(Convert.ToDouble(TestResGlobals.TestResultCurrentHddTemp), 0);
            }



        }

        private void DoTest_SysRestor()
        {
            TestResGlobals.TestSysRestore = TestsFuctions.IsSysRestoreON();
        }

        private void DoTest_AntiV()
        {
            TestResGlobals.TestAntiVResult = TestsFuctions.IsAntiVirusInstalled();
        }

        /// <summary>
        /// Reads the BlackListedEventIds text from the database on every call, splits it on commas
        /// and compares each piece, untrimmed, with the code's decimal text. For example, with
        /// "5,12, 30" the code 12 matches, but 30 does not, because its piece is " 30".
        /// </summary>
        bool currentProblemIsBlackListed(long ProblemCode)
        {
            var vals = QuaviNo_AssDB.GetDbVal("", "BlackListedEventIds",
                "AssistantClients", "RecordId", CurrentStationTblClientsRecordId, false)
                .Split(new char[] { ',' })
                .Where((bl) =>
                {
                    if (bl.Equals(ProblemCode.ToString()))
                        return true;
                    return false;
                });
            return (vals.Any());
        }

        /// <summary>
        /// A blacklisted code is appended to BlackListedProblemCode with a ", " separator and the
        /// method stops; for example, codes 12 and 40 give "12, 40, ". Otherwise each single quote
        /// in the description is replaced by the text &amp;quot; before it is logged.
        /// </summary>
        public void OpenRecordAssDB(string ProbDesc,long ProblemCode)
        {

            if (currentProblemIsBlackListed(ProblemCode))
            {
                this.BlackListedProblemCode = this.BlackListedProblemCode + ProblemCode.ToString() + ", ";
                return;

            }


            StringBuilder tmpSb = new StringBuilder();

            ProbDesc = ProbDesc.Replace("'", @"&quot;");
            QuaviNo_Ass1.W2Log("ProbDesc:\r\n" + ProbDesc, false);
            string stationNamez = this.CurrentStationLogMeInAccountName;
        }

        /// <summary>
        /// The process check runs only after DoTest_AntiV has set TestAntiVResult to true, and the
        /// licence check runs only when that process check succeeds.
        /// </summary>
        private void DoTest_Nod32()
        {
            if (TestResGlobals.TestAntiVResult)
            {
                TestResGlobals.TestNod32 = IsNod32Installed(_HtAsSet.PathToProgDir);
                if (TestResGlobals.TestNod32)
                {
                    DoTest_Nod32LicenceCheck();
                }
            }



        }

        /// <summary>
        /// Detection uses only running processes whose lower-cased name starts with "egui", "ekrn"
        /// or "ddsf"; with none of these running the result is false.
        /// </summary>
        private bool IsNod32Installed(string pathToDir)
        {
            Process[] AvPs = Process.GetProcesses()
            .Where((p) =>
            {
                if ((p.ProcessName.ToLower().StartsWith("egui")
                || p.ProcessName.ToLower().StartsWith("ekrn")
                || p.ProcessName.ToLower().StartsWith("ddsf")
                ))
                {
                    return true;
                }
                return false;
            })
            .ToArray();
            if (AvPs.Any())
            {
                return true;
            }


            return false;

        }

        /// <summary>
        /// Returns true only when the reported day count is greater than MinDays, and sets
        /// OdaysLeft to the count only when it returns false. For example, "25" with MinDays 10
        /// gives true with OdaysLeft -10000, while "7" gives false with OdaysLeft 7.
        /// </summary>
        private bool IsNod32LicenceTimeLeftMoreThan(int MinDays, out int OdaysLeft)
        {
            int minimumPass = 10000;
            OdaysLeft = -10000;
            bool returnVal = false;
            string VirusSoftwareLicenceLeft = Rsi.GetEsetLicenseInfo(SysInfo.EsetI.LI_ExpirationNotifyDays);
            // int.TryParse writes 0 when it fails, so unparsable text leaves minimumPass at 0,
            // which gives false with OdaysLeft 0.
            int.TryParse(VirusSoftwareLicenceLeft, out minimumPass);
            if (minimumPass != 10000)
            {
                returnVal = minimumPass > MinDays;

            }
            if (!returnVal)
            {

                OdaysLeft = minimumPass;
            }

            // Text containing "1970" forces false, even after a count above MinDays has been read.
            if (VirusSoftwareLicenceLeft.Contains("1970"))
            {
                returnVal = false;
            }
            return returnVal;
        }

        private void DoTest_Nod32LicenceCheck()
        {
            // Returns early, before anything is stored or coloured, when the text from
            // Rsi.GetWindowsInfo(2) contains "dows 10".
            if (Rsi.GetWindowsInfo(2).Contains("dows 10")) { return; }


            TestResGlobals.TestNod32LicenceDate10 = IsNod32LicenceTimeLeftMoreThan(10, out int OdaysLeft);
            // A passing check also returns before any label is touched, so the labels keep the
            // colour they already have.
            if (TestResGlobals.TestNod32LicenceDate10)
            {

                return;
            }

            // Selects labels whose second '_' segment is exactly "Nod32CheckLicence".
            List<Label> labels = GetTestResultsLabels("Nod32CheckLicence", 1);
            {
                foreach (Label label in labels)
                {

                    label.ForeColor = Color.Red;
                }
            }

            string ODaysLeftString = OdaysLeft.ToString();
            AppsConditions.TestOfNod32DoneAndLicenseLesThan10 = true;

            var probTestName = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_Nod32LicenceCheck].Key.Replace("VAL",
                ODaysLeftString
                );

            // For a negative count the description swaps one fixed phrase for another and drops
            // the minus sign, so -3 is shown as "3".
            if (OdaysLeft < 0)
            {
                probTestName = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_Nod32LicenceCheck].Key.Replace("עומד לפקוע בעוד", "הסתיים לפני ")
               .Replace("VAL", ODaysLeftString.Replace("-", ""));
            }

            var problemCode = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_Nod32LicenceCheck].Value;
            var remainingDays = OdaysLeft;
        }

        /// <summary>
        /// Searches only the first TabControl placed directly on the form, then its pages, then the
        /// Labels that sit directly inside each page's child controls. The form must contain a
        /// TabControl at that level. For example, "lbl_res_CritErrors" matches testName
        /// "CritErrors" at position 2, while "lbl_CritErrors" has only two segments and is skipped.
        /// </summary>
        private List<Label> GetTestResultsLabels(string testName, int SplitPosition)
        {
            List<Label> labels = new List<Label>();
            foreach (Control CurrentTopTab in this.Controls.OfType<TabControl>().FirstOrDefault().Controls)
            {
                foreach (Control Section in CurrentTopTab.Controls)
                {
                    foreach (Label label in Section.Controls.OfType<Label>())
                    {
                        if (label.Name.Split(new char[] { '_' }).Length > SplitPosition)
                        {
                            if (label.Name.Split(new char[] { '_' })[SplitPosition].Equals(testName))
                            {
                                labels.Add(label);
                            }
                        }
                    }
                }
            }

            return labels;
        }

        /// <summary>
        /// Deletes the main debug file and the spec debug file, each only when it is larger than
        /// 500000 bytes, and then logs each file's size. Each file has its own try, so a failure on
        /// the first does not stop the second.
        /// </summary>
        private void CheckDebugfilesSize()
        {

			FileInfo FiDbgSpec = null;
			FileInfo FiDbg = null;


			QuaviNo_Ass1.W2Log("Entered First Maintanance Func -> CheckDebugfilesSize()\r\n" +
			"\t\t\t if Debug Files > 0.5 Mb Delete File...", false);
            bool FiDbgSpecDeleted = false;
            bool FiDbgDeleted = false;
            long FiDbgSpecLen = 0L;
            long FiDbgLen = 0L;
            string deleteStat = "Deleted Dbg";
            string isDeleted = "DidNotDeleteYET";
            try
            {

                if (File.Exists(_HtAsSet.DebugFilePath))
                {
                    FiDbg = new FileInfo(_HtAsSet.DebugFilePath);
                    FiDbgLen = FiDbg.Length;
                    // For example, a file of 600000 bytes is deleted and logged as 600000 bytes at
                    // delete time, while a file of 300000 bytes is kept. A missing file is logged
                    // as 0 bytes.
                    if (FiDbgLen > 500000L)
                    {

                        FiDbg.Delete();
                        // Each deletion is followed by a 5-second pause that blocks the calling
                        // thread.
                        Thread.Sleep(5000);
                        QuaviNo_Ass1.W2Log("Deleted Main Debug File", false);
                        FiDbgDeleted = true;
                    }

                }


            }
            catch (Exception exc)
            {
                DbgSpecExp("Delete FiDbg", exc, "FiDbg", FiDbg);
            }

            try
            {

                if (File.Exists(_HtAsSet.DebugSpecFilePath))
                {
                    FiDbgSpec = new FileInfo(_HtAsSet.DebugSpecFilePath);
                    FiDbgSpecLen = FiDbgSpec.Length;
                    if (FiDbgSpecLen > 500000L)
                    {

                        FiDbgSpec.Delete();
                        FiDbgSpecDeleted = true;
                        Thread.Sleep(5000);
                        QuaviNo_Ass1.W2Log("Deleted  Debug Spec File", false);
                    }

                }


            }
            catch (Exception exc)
            {
                DbgSpecExp("Delete FiDbgSpec", exc, "FiDbgSpec", FiDbgSpec);
            }



            QuaviNo_Ass1.W2Log("Exiting CheckDebugfilesSize()", false);
            if (FiDbgDeleted)
            {
                QuaviNo_Ass1.W2Log("Main Debug File Size At Delete Time was " + FiDbgLen + " Bytes, File Status: " + deleteStat + " .", false);
            }
            else
            {
                QuaviNo_Ass1.W2Log("Main DebugFile Size Is " + FiDbgLen + " Bytes, File Status: " + isDeleted + " .", false);
            }
            if (FiDbgSpecDeleted)
            {
                QuaviNo_Ass1.W2Log("Debug Spec File Size At Delete Time was " + FiDbgSpecLen + " Bytes, File Status: " + deleteStat + " .", false);

            }
            else
            {
                QuaviNo_Ass1.W2Log("Debug Spec Size Is " + FiDbgSpecLen + " Bytes, File Status: " + isDeleted + " .", false);
            }
        }


        /// <summary>
        /// Checks whether the server still holds a requested action
        /// for this station before reporting back.
        /// </summary>
        private void ReportBackWithOKRecivedCommand
        (
        string CommandNameToReportBack, int RemoteActionCode
        )
        {
            // Reads the station's CurrentRemoteCommand again. When it is positive but
            // CurrentStationTblClientsRecordId is zero or negative, only a diagnostic line is
            // written.
            int CurrRemoteActionCode = -1;
            CurrRemoteActionCode = QuaviNo_AssDB.GetDbVal(-1, "CurrentRemoteCommand", "AssistantClients", "RecordId", CurrentStationTblClientsRecordId, false);
            if (CurrRemoteActionCode > 0)
            {
                if (CurrentStationTblClientsRecordId <= 0)
                {
                    DbgSpec("inside ReportBackWithOKRecivedCommand(), +" +
                        "" + "\r\n\t\t=====>>>" +
                        "Problem With int RecordId Of TblClients To Set and Update Report back , RecordId Was NOT Fetched");
                }
            }


        }

        /// <summary>
        /// Any type name other than the exact text "DbgSpec" sends the main debug file. The
        /// recipient, subject and body are written into the shared mail object's fields before the
        /// send, and success means the send returned "okMail".
        /// </summary>
        private bool SendDebugFile(string DebugFileTypeName)
        {

            string reportMsg = CurStationInfo.StationInfoFull;
            string CurrDbgFpath = _HtAsSet.DebugFilePath;
            mail.aReciver = "info@support.example";
            mail.bSubject = " קובץ דיבאג של:  " + CurStationInfo.stationName;
            // The body wraps the full station description in right-to-left HTML.
            mail.cBody = "<div dir=rtl>מידע זה התקבל מתחנה עם הנתונים הבאים<br />" + reportMsg + "<br/> <srong>ראה קובץ דיבאג מצורף<srong></div>";
            mail.dSender = "debug@support.example";
            mail.eReciver2 = "info@support.example";
            if (DebugFileTypeName.Equals("DbgSpec"))
            {

                CurrDbgFpath = _HtAsSet.DebugSpecFilePath;
            }

            if (mail.dSendIxtevo(CurrDbgFpath).Equals("okMail"))
            {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Writes the line through W2Log with true as the second argument.
        /// </summary>
        private void DbgSpec(string Line)
        {
            QuaviNo_Ass1.W2Log(Line, true);
        }

        /// <summary>
        /// Builds a free/total text per fixed drive letter and shows a progress bar of free space
        /// for each drive. Drives that are null, optical, RAM, removable, without a root, network
        /// or not ready are skipped, and so are drives under 16 whole GiB.
        /// </summary>
        private Dictionary<string, string> GetPC_HddInfo()
        {
            Dictionary<string, string> HddsInfoKeyVal = new Dictionary<string, string>();
            try
            {
                int posy1 = 1;
                DriveInfo[] CurrntDrives = DriveInfo.GetDrives();
                foreach (DriveInfo currDrive in CurrntDrives)
                {
                    DriveInfo CurrDriveInf = Rsi.HdInfo(currDrive.ToString());
                    if (CurrDriveInf == null)
                    {
                        continue;
                    }
                    if (CurrDriveInf.DriveType == DriveType.CDRom ||
                        CurrDriveInf.DriveType == DriveType.Ram ||
                        CurrDriveInf.DriveType == DriveType.Removable ||
                        CurrDriveInf.DriveType == DriveType.NoRootDirectory ||
                        CurrDriveInf.DriveType == DriveType.Network
                        || !CurrDriveInf.IsReady
                        )
                    {
                        continue;
                    }
                    string HddiskLetter = CurrDriveInf.Name.ToCharArray().First().ToString();
                    // Integer division by 1024³ truncates to whole GiB, for example 511 GiB plus a
                    // fraction becomes 511; the test below then keeps only drives of 16 GiB or
                    // more.
                    long hddSpaceAllgb = CurrDriveInf.TotalSize / (1024 * 1024 * 1024);
                    if (hddSpaceAllgb > 15)
                    {
                        long hddSpaceFreegb = CurrDriveInf.AvailableFreeSpace / (1024 * 1024 * 1024);
                        // Each shown drive moves 13 pixels lower, so the first bar sits at y = 14
                        // and the second at y = 27.
                        posy1 = posy1 + 13;

                        double hddSpaceAllgbDouble = Math.Round(Convert.ToDouble(hddSpaceAllgb), 2);
                        Color lp_color = Color.Red;
                        double hddCapcity_val = -1;
                        try
                        {
                            // For example, 120 GiB free of 476 gives about 25.2, which
                            // Convert.ToInt64 rounds to 25 for the bar.
                            hddCapcity_val = (Convert.ToDouble(hddSpaceFreegb) / Convert.ToDouble(hddSpaceAllgb)) * 100;
                            pgbrHddcap[HddiskLetter] = new progressBarRob(HddiskLetter, Convert.ToInt64(hddCapcity_val), null, new Point(100, posy1), lp_color).progresbarRobLocal;
                            // A repeated drive letter overwrites the earlier entry, both here and
                            // in pgbrHddcap.
                            HddsInfoKeyVal[HddiskLetter] = hddSpaceFreegb.ToString() + "/" + hddSpaceAllgb.ToString() + "Gb";                           
                            pgbrHddcap[HddiskLetter].Show();
                        }
                        catch (Exception exc)
                        {
                            DbgSpecExp("trying meter precentege", exc, "meter", hddCapcity_val);
                        }

                    }/* End OF if(hddSpaceAllgb>15) */
                    else
                    {
                        DbgSpec("CurrDrive Is Less than 15 Gb");
                    }

                }/* End of foreach (DriveInfo currDrive in CurrntDrives)*/
            }
            catch (Exception ex)
            {
                // An exception outside the per-drive try ends the loop, but the entries gathered
                // so far are still returned.
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }



            return HddsInfoKeyVal;

        } /* End Of Method GetPC_HddInfo */





    }/* End of" public partial class QuavotraMain : Form */

}
