/*
 * Gathers machine details and runs the startup setup for the main form. RunAtStartOfProgram runs a
 * chain of stages: a disk scan, an internet check that keeps a failure log file, service
 * validation, and then station and server setup, with each stage running only when the one before
 * it passed. DisplayCurSysInfo collects hardware, OS and network details through WMI, the registry
 * and helper classes into one record, which goes to the local database and then to the server.
 * checkRegistry adds or removes an HKLM Run value, and initialiseTestsCBX sets the form's option
 * checkboxes from XML settings, finding them through GetAllAppsChkBoxs by a segment of their
 * names. The stages share state through form fields such as Rsi, _XmlNods, TestResGlobals and the
 * OS flags.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace ZalteTia

{
    public partial class QuavotraMain : Form
    {
        /// <summary>
        /// Fills txtModel, txtPartitions and diskStatuses slot by slot for each disk whose WMI
        /// Status is non-empty, and returns an empty string whenever it returns. The outer loop
        /// returns after its first instance, so the inner pass over the disks runs once. When there
        /// are no disks, neither loop runs.
        /// </summary>
        string CheckHDDHealth(bool FirstTime = true)
        {
            string result = "";

            StringCollection propertyNames = new StringCollection();
            // Reads the property names of Win32_DiskDrive once, and the loop below then reads each
            // of them from every instance.
            ManagementClass managementClass = new ManagementClass("Win32_DiskDrive");
            foreach (PropertyData property in managementClass.Properties)
            {
                propertyNames.Add(property.Name);
            }
            int diskSlot = 0;
            int rowY = 1;
            string[] diskStatuses = new string[5];
            foreach (ManagementObject diskInstance in managementClass.GetInstances())
            {
                foreach (string propertyName in propertyNames)
                {
                    // Reads each property of the instance and discards the value.
                    _ = diskInstance[propertyName];
                }
                foreach (ManagementObject disk in managementClass.GetInstances())
                {
                    // A disk with an empty Status is skipped and takes no slot, so slots stay
                    // consecutive.
                    if (disk["Status"].ToString() != "")
                    {
                        string model = disk["Model"].ToString();

                        // Slots 3 and above use the label that puts the drive number before the
                        // model, and slots 0 to 2 use the short form with the model first. In
                        // both, the drive number is the WMI Index plus one.
                        if (diskSlot > 2)
                        {
                            txtModel[diskSlot] = string.Format("כונן {0} דגם {1}", Convert.ToInt32(disk["Index"]) + 1, model);
                        }
                        else
                        {
                            txtModel[diskSlot] = string.Format(" {1}  .{0}", Convert.ToInt32(disk["Index"]) + 1, model);
                        }

                        // Only slot 0 has one partition subtracted. For example, slot 0 with Index
                        // 0, Model "M" and Partitions 3 gives txtModel " M  .1" and txtPartitions
                        // "2", while a later slot with Partitions 3 shows "3".
                        txtPartitions[diskSlot] = (Convert.ToInt32(disk["Partitions"]) - ((diskSlot != 0) ? 0 : 1)).ToString();


                        int extraLines = 0;
                        new Label();
                        new List<SysInfo.LablMemBankLineSet>();
                        if (extraLines > 0)
                        {
                            rowY += 26;
                        }
                        diskStatuses[diskSlot] = disk["Status"].ToString();
                        diskSlot++;
                    }
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// Reads the DATA value from a vendor key under HKEY_USERS\.DEFAULT, opened with write
        /// access. If the key or the value is missing, the null dereference is caught and logged
        /// and an empty string is returned. Failures to open the key for writing end up in the same
        /// catch.
        /// </summary>
        public string getBitdefender()
        {
            string result = "";
            try
            {
                RegistryKey registryKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", true);
                result = registryKey.GetValue("DATA").ToString();
                registryKey.Flush();
                registryKey.Close();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex, false);
            }
            return result;
        }

        /// <summary>
        /// True writes an "Quavotra" Run value holding the executable path in quotes, so a path with
        /// spaces stays one command. False removes the value from the Wow6432Node Run key, when
        /// that key exists (32-bit systems have none), and the native Run key, which must exist,
        /// since OpenSubKey returns null for a missing key and the next call would throw. Writing
        /// under HKLM needs administrator rights, and no exception is caught here.
        /// </summary>
        public void checkRegistry(bool CheckedBox)
        {
            // Each branch below writes this path wrapped in quotes as the value.
            string exePath = Application.ExecutablePath;
            if (CheckedBox)
            {
                // This branch opens the native Run key with OpenSubKey, which returns null when
                // the key is absent. The later branches use CreateSubKey, which opens the key or
                // creates it.
                if (MPC.Info.OSFullName.ToUpper().Contains("XP"))
                {
                    RegistryKey runKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\microsoft\\windows\\currentversion\\run", true);
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Flush();
                    runKey.Close();
                }
                // The branches are separate if statements, so every matching one runs. Each
                // condition makes a new WMI query through CheckMBAndSysTYPE(1), which returns
                // "32Bit" or "64Bit", or an empty string on a WMI error; in that last case no
                // bitness branch writes anything. The lower-cased OS name is matched on "dows 7",
                // so "Windows 7 Professional" matches.
                if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("dows 7"))
                {
                    // Records the detected OS and bitness in a form field along with the write.
                    IsWin7_32 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\currentversion\\Run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                }
                if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
                {
                    IsWin10_32 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\microsoft\\Windows\\Currentversion\\run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                }
                // The 64-bit branches write under Wow6432Node, the registry view Windows keeps for
                // 32-bit programs. The match on "dows 8" also catches names such as "Windows 8.1".
                if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("dows 8"))
                {
                    IsWin8_64 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                }
                if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("dows 7"))
                {
                    IsWin7_64 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                }
                if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
                {
                    IsWin10_64 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                }
                if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
                {
                    IsWin10_64 = true;
                    RegistryKey runKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run");
                    runKey.SetValue("Quavotra", "\"" + exePath + "\"");
                    runKey.Close();
                    return;
                }
            }
            else
            {
                // The null-conditional calls skip the Wow6432Node key when it is absent.
                // DeleteValue with false does not throw when the value is missing.
                RegistryKey wow64RunKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run", true);
                wow64RunKey?.DeleteValue("Quavotra", false);
                wow64RunKey?.Close();
                RegistryKey runKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\microsoft\\windows\\currentversion\\run", true);
                runKey.DeleteValue("Quavotra", false);
                runKey.Close();
            }
        }

        /// <summary>
        /// T picks the query. With 0, the default, it reads Win32_BaseBoard and returns
        /// "Manufacturer : Product". With any other value it reads Win32_ComputerSystem and returns
        /// "64Bit" when SystemType contains "64", as in "x64-based PC", and "32Bit" otherwise, as
        /// for "X86-based PC". When there are several instances, the last one wins. Only
        /// ManagementException is caught and logged, leaving the empty result; other exceptions
        /// reach the caller.
        /// </summary>
        public string CheckMBAndSysTYPE(int T = 0)
        {
            string result = "";
            string baseBoardQuery = "SELECT * FROM Win32_BaseBoard";
            string query = "SELECT * FROM Win32_ComputerSystem";

            if (T == 0)
            {
                query = baseBoardQuery;
            }
            try
            {
                foreach (ManagementObject system in new ManagementObjectSearcher("root\\CIMV2", query).Get())
                {
                    if (T == 0)
                    {
                        string manufacturer = system["Manufacturer"].ToString();
                        string product = system["Product"].ToString();
                        result = manufacturer + " : " + product;
                    }
                    else if (system["SystemType"].ToString().Contains("64"))
                    {
                        result = "64Bit";
                    }
                    else
                    {
                        result = "32Bit";
                    }
                }
            }
            catch (ManagementException ex)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message, false);
            }
            return result;
        }

        /// <summary>
        /// Replaces Rsi with a fresh SysInfo, then runs a disk scan whose exceptions are logged and
        /// ignored. After that each stage gates the next: the internet check, service validation,
        /// building the station info from the ClientID and StationName XML nodes, the machine name,
        /// custid and sname, and then the SQL service connection.
        /// </summary>
        private void RunAtStartOfProgram(string custid, string sname)
        {
            Rsi = new SysInfo();
            try
            {
                CheckHDDHealth(false);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
            // When the internet check fails, only the log line in the else branch runs and the
            // method ends.
            bool firstPass = LogCurPcInternetConfailure();
            if (firstPass)
            {
                bool secondPass = validateServiceIsOn_FirstPoint_IfNotFirstInstalViaXmlClientID();
                if (secondPass)
                {
                    bool connectionIsWorking = false;
                    System.Xml.XmlNode[] stationNodes = new System.Xml.XmlNode[] {
                       _XmlNods.ClientID,
                       _XmlNods.StationName
                    };


                    this.CurStationInfo = new CurStationSystemAlternativeInfo(stationNodes,
                           System.Environment.MachineName
                           , custid, sname, true);

                    // The constructor reports through its out parameter whether the connection
                    // works, and it must finish before the flag is copied into
                    // AppsConditions.AssistantServiceIsActive, which gates everything after it.
                    this.sqlSetViaService = new IxtevoSqlServiceGetData(out connectionIsWorking, CurStationInfo.StationInfoFull);


                    AppsConditions.AssistantServiceIsActive = connectionIsWorking;
                    if (AppsConditions.AssistantServiceIsActive)
                    {
                        CurrentDateAsString = GetCurrentDate();
                        CurrentStationTblClientsRecordId =
                     this.GetCurrStation_TblAssClientRecordId();

                        // When startTechForm1 is set, the follow-up lookups are skipped. The date
                        // and the record id are still set.
                        if (!startTechForm1)
                        {
                            getTotalAssistantSoftwareClients();

                            CurrentStationLogMeInAccountName = GetLogMeInName();
                            ReportOnlineAt(QuavotraMain.ReportOnlineType.StartUp);

                            CheckResetVersionIsOn();
                        }


                    }
                }
            }
            else
            {
                QuaviNo_Ass1.W2Log("finished LogCurPcInternetConfailure(), after checking the internet Connection status THIS PC internet is Disconnected !!!", false);
            }
        }

        /// <summary>
        ///  עד שתהיה אפשרות לבדוק האם קימת התקנת ברירת מחדל
        /// </summary>

        private int GetCurrStation_TblAssClientRecordId()
        {
            return 999;
        }


        /// <summary>
        /// Reads ResetVer from tblConfigurations where RecordId is 1, passing the current false
        /// value together with the table, the key column and the key. When the result is true, the
        /// softwareVer XML node text becomes "0.5". Only the in-memory node changes here, and the
        /// version is logged before and after.
        /// </summary>
        private void CheckResetVersionIsOn()
        {
            QuaviNo_Ass1.W2Log("=======Entered CheckResetVersionIsOn-גרסת איפוס צ'ק נכנס האם ב()=======", false);
            bool isResetVersionOn = false;
            isResetVersionOn = QuaviNo_AssDB.GetDbVal(isResetVersionOn
                , "ResetVer"
                , "tblConfigurations"
                , "RecordId", 1, false);
            QuaviNo_Ass1.W2Log("=======isResetVersionOn Value = מתאפס גרסה בערך " + isResetVersionOn.ToString() + "========", false);
            string curXmlVer = _XmlNods.softwareVer.InnerText;
            QuaviNo_Ass1.W2Log("=========Version Before Reset is [" + curXmlVer + "]גירסה לפני עדכון========", false);


            if (isResetVersionOn == true)
            {
                _XmlNods.softwareVer.InnerText = "0.5";
                QuaviNo_Ass1.W2Log("=========Version AFTER Reset is [" + _XmlNods.softwareVer.InnerText + "]גירסה אחרי הורדה===========", false);

            }
            else
            {
                QuaviNo_Ass1.W2Log("AAAGGGG   ***************לא התבצע תהליך איפוס גירסה כי שדה הנתונים בשרת אינו מורה לאפס***********", false);
            }
        }

        /// <summary>
        /// On a first run this returns true without checking anything. Otherwise the result comes
        /// from QuaviNo_init for CurrentPcOwnersCustId, and a false result stops
        /// RunAtStartOfProgram before any station setup.
        /// </summary>
        private bool validateServiceIsOn_FirstPoint_IfNotFirstInstalViaXmlClientID()
        {
            DbgSpec("Entered ValidateServiceIsOnElseReportFailure()");
            bool retVal = false;
            if (!ChekIfItIsFirstTimeRun())
            {
                DbgSpec("inside ValidateServiceIsOn, it is NOT FirstTimeRun");
                retVal
                    = QuaviNo_init.CanInitialiseQuaviNoDbFuncsViaClientCustID(CurrentPcOwnersCustId);


            }
            else
            {
                DbgSpec("inside ValidateServiceIsOn, it's FirstTimeRun");
                retVal = true;
            }

            return retVal;
        }


        private void ReportOnlineAt(ReportOnlineType reportType)
        {
            switch (reportType)
            {
                case ReportOnlineType.StartUp:

                    break;
                case ReportOnlineType.Timer:
                    break;
                case ReportOnlineType.Btn:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the LogMeInName XML node text whenever that node exists and is not blank, even if
        /// the text is "N/A" or short. The registry is read only when the node is missing or blank.
        /// </summary>
        public string GetLogMeInName()
        {
            string result = "N/A";
            bool breakbcDone = false;
            if (this._XmlNods.LogMeInName != null && !string.IsNullOrWhiteSpace(this._XmlNods.LogMeInName.InnerText))
            {
                result = this._XmlNods.LogMeInName.InnerText;
                if (result != "N/A" && result.Length > 3)
                {
                    breakbcDone = true;
                }
            }
            else if (!breakbcDone)
            {
                try
                {
                    RegistryKey currentUser = Registry.LocalMachine;
                    // Reads HostDescription from a vendor WebSvc key in HKLM, opened with write
                    // access. A missing key leaves "N/A". A missing value makes ToString throw
                    // before the assignment, so the exception is logged and "N/A" is returned.
                    RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\LogMeIn\\V5\\WebSvc", true);
                    if (registryKey != null)
                    {
                        result = registryKey.GetValue("HostDescription").ToString();
                        if (result.Length > 1)
                        {
                            breakbcDone = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log(ex.Message, false);
                }
            }
            return result;
        }

        private void getTotalAssistantSoftwareClients()
        {
            string bdate = "";
            try
            {
                bdate = string.Format("{0}/1/{1}", DateTime.Now.Year,
                            DateTime.Now.Month);

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Gathers the station details into one QuavotraRecords object, saves it to the local SQLite
        /// file and sends it to the server. An exception while gathering is logged by the outer
        /// catch, and then nothing is stored.
        /// </summary>
        private void DisplayCurSysInfo(string custID, string stationid, string version, string SerialNumber)
        {
            try
            {
                #region gather all system info
                Rsi = new SysInfo();
                Rsi.GetWindowsVer();
                this.GetPC_HddInfo();
                string Cpu = Rsi.GetCpuInfo();
                string SysMan = QuaviNo_Ass1.getManufacturer();
                string VideoC = QuaviNo_Ass1.getGraphicsCard();
                string WorkGroup = QuaviNo_Ass1.GetWorkGroup();
                string Motherboard = QuaviNo_Ass1.GetMotherboard();
                string NetSpeed = QuaviNo_Ass1.GetInterfaceSpeedAndQueue();
                string RouterIP = QuaviNo_Ass1.GetRouterIP();
                string ComputerType = QuaviNo_Ass1.checkComputerType();
                string BatteryInfo = "";
                // Battery details are read only when the computer type text is exactly "laptop";
                // otherwise the field stays empty.
                if (ComputerType == "laptop")
                {
                    BatteryInfo = QuaviNo_Ass1.getBatteryInfo();
                }
                string Bios = "Legacy";
                // Bios is "Legacy" unless the UEFI check returns true.
                if (QuaviNo_Ass1.IsWindowsUEFI()) { Bios = "UEFI"; }
                // Download and Upload speed
                List<string> strInternetSpeed = QuaviNo_Ass1.GetInternetSpeed();
                string cpu = CpuDetection.GetCpu().ToString() ?? "";
                string memory = RamDetection.RamPercentOccupied().ToString() ?? "";
                string Downloadspeed = "0";
                // Entry 0 of the speed list is the download speed and entry 1 is the upload speed.
                // A missing entry gives "0", so an empty list gives "0" for both.
                if (strInternetSpeed.Count() > 0)
                {
                    Downloadspeed = strInternetSpeed[0];
                }
                string Uploadspeed = "0";
                if (strInternetSpeed.Count() > 1)
                {
                    Uploadspeed = strInternetSpeed[1];
                }
                string ramMem = Rsi.GetRamMemoryAvailable1();
                // Called again for its side effects: it refreshes
                // TestResGlobals.TestInternetConnection, which the record below reads, and it
                // updates the failure log file. Its return value is not used.
                LogCurPcInternetConfailure();
                // A CPU name that contains the Pentium 4 or Celeron text turns off OkToRuncpuTest.
                if (Cpu.Contains("ntel(R) Pentium(R) 4") || Cpu.Contains("ntel(R) Celeron(R)"))
                {
                    OkToRuncpuTest = (false);
                    OkToRuncpuTest = (false);

                }
                // Joins GetWindowsInfo(2) with "Microsoft" removed, GetWindowsInfo(4) and the
                // "32Bit" or "64Bit" from CheckMBAndSysTYPE(1), separated by commas. The result
                // also sets CurrentOsInfo and the XP flag, which is matched case-insensitively on
                // "xp".
                string OsInfo = Rsi.GetWindowsInfo(2).Replace("Microsoft", "") + ", " + Rsi.GetWindowsInfo(4) + ", " + CheckMBAndSysTYPE(1);
                CurrentOsInfo = OsInfo;
                this.currentOsIsWinXp = OsInfo.ToLower().Contains("xp");

                //no System Restore
                if (OsInfo.ToLower().Contains("server 2003"))
                {
                    this.OkToRunSysRetorteTest = false;
                }

                // totRamSlot and TotalRam stay at -1, so the record gets TotalRamSlots "-1" and
                // TotalRam "-1GB", because Math.Round(-1, 2) is -1.
                int totRamSlot = -1;
                List<Label> ramBanksAsListLbls = new List<Label>();
                double TotalRam = -1;
                string hdd = "";
                // The disk and address lists are stored as JSON arrays of dictionaries, or as
                // empty strings when a list is empty.
                List<Dictionary<string, string>> listOfDestToHdds = Rsi.GetDisksInfo();
                if (listOfDestToHdds.Count() > 0)
                {
                    hdd = JsonConvert.SerializeObject(listOfDestToHdds);
                }

                string ipAdrs = "";
                List<Dictionary<string, string>> presentedAdrsListAsDictList = Rsi.GetAllIPAddresses();
                if (presentedAdrsListAsDictList.Count() > 0)
                {
                    ipAdrs = JsonConvert.SerializeObject(presentedAdrsListAsDictList);
                }
                #region testprocessessMethods
                // Firewall program Firewall publish
                bool FireWall
                    = Rsi.GetFirewall();
                // Sytem restore
                bool SysRestore
                    = Rsi.isSysResIsOn();

                #endregion testprocessessMethods
                string PcName = System.Windows.Forms.SystemInformation.ComputerName;
                string operationSystemActivated =
                     QuaviNo_Ass1.IsGenuineWindows()
                     ? "Activated" : "Deactivated";
                QuavotraRecords stationRecord = new QuavotraRecords();
                #region QuavotraRecordsAssingment
                stationRecord.OS = this.CurrentOsInfo;
                stationRecord.stationid = stationid;
                stationRecord.AntiVResult = TestResGlobals.TestAntiVResult.ToString() ?? "";
                stationRecord.FireWall = FireWall.ToString() ?? "";
                stationRecord.SysRestore = SysRestore.ToString() ?? "";
                stationRecord.netcon = TestResGlobals.TestInternetConnection.ToString() ?? "";
                stationRecord.cName = PcName;
                stationRecord.PcName = PcName;
                stationRecord.myip = Rsi.GetExternalIPAddress();
                stationRecord.IP = ipAdrs;
                stationRecord.CPUNAME = Cpu;
                stationRecord.RouterIP = RouterIP;

                stationRecord.downloadspeed = Downloadspeed;
                stationRecord.uploadspeed = Uploadspeed;
                stationRecord.TotalRamSlots = totRamSlot.ToString();
                stationRecord.TotalRam = string.Format("{0}GB", Math.Round(TotalRam, 2));
                stationRecord.HDD = hdd;
                stationRecord.cpu = cpu;
                stationRecord.memory = memory;

                stationRecord.ComputerType = ComputerType;
                stationRecord.Bios = Bios;
                stationRecord.BatteryInfo = BatteryInfo;
                stationRecord.Ram = ramMem;
                // UpDatetime is written month first as MM/dd/yyyy, while GetCurrentDate writes the
                // day first.
                stationRecord.UpDatetime = DateTime.Now.ToString("MM/dd/yyyy");
                stationRecord.SerialNumber = SerialNumber;
                stationRecord.custID = custID;
                stationRecord.stationid = stationid;
                stationRecord.AssVer = version;
                stationRecord.Manufacturer = SysMan;
                stationRecord.Videocard = VideoC;
                stationRecord.WorkGroup = WorkGroup;
                stationRecord.Motherboard = Motherboard;
                stationRecord.NetSpeed = NetSpeed;
                stationRecord.operationSystemActivated = operationSystemActivated;
                #endregion QuavotraRecordsAssingment
                string stationRecordJson = JsonConvert.SerializeObject(stationRecord);

                // The record is saved when any one of OS, PcName, custID or stationid is
                // non-empty. A null custID or stationid also passes this test, since null != "" is
                // true.
                if (stationRecord.OS != "" || stationRecord.PcName != "" || custID != "" || stationid != "")
                {

                    try
                    {
                        // Both tables are created before every insert or update. The local save
                        // and the server send each have their own try, so a failure in one still
                        // lets the other run.
                        localDB.CreateTempratureRecords(this.sqlite_conn);
                        localDB.CreateQuavotraRecords(this.sqlite_conn);
                        localDB.InsertUpdateQuavotraRecord(this.sqlite_conn, stationRecord);
                    }

                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }

                    try
                    {
                        General.updateezipcrecords(stationRecord);
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                }
                #endregion gather all system info
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        private void TrayMenuContext()
        {
            try
            {
                // Binds ContextMenuStrip1 to QUAVOTRA and lays it out right to left. It clears any
                // existing items first so that a second call does not duplicate them, then adds
                // five items wired to the open, update, debug-report, support and exit handlers,
                // and finally makes the control visible.
                QUAVOTRA.ContextMenuStrip = ContextMenuStrip1;

                QUAVOTRA.ContextMenuStrip.RightToLeft = RightToLeft.Yes;
                QUAVOTRA.ContextMenuStrip.Items.Clear();


                QUAVOTRA.ContextMenuStrip.Items.Add("פתח", null, Openezipc_Click);
                QUAVOTRA.ContextMenuStrip.Items.Add("בדוק עדכונים", null, Update_Click);
                QUAVOTRA.ContextMenuStrip.Items.Add("שלח דוח תקלות", null, Senddebug_Click);
                QUAVOTRA.ContextMenuStrip.Items.Add("קריאת שרות", null, Opensupport_Click);

                QUAVOTRA.ContextMenuStrip.Items.Add("יציאה", null, MenuExit_Click);

                QUAVOTRA.Visible = true;
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Every block applies the same rule: read an XML setting's text, collect the checkboxes
        /// whose name segment matches, and set each one. "0" unchecks, any other non-empty text
        /// such as "1" checks, and empty text also checks. The first two settings match on name
        /// segment 2 and the test settings on segment 3, and each list is also kept in a FormCtrls
        /// field.
        /// </summary>
        private void initialiseTestsCBX()
        {

            string ProgramShouldRunAtStartup = _XmlNods.ProgramShouldRunAtStartup.InnerText;
            FormCtrls.AllProgShldRunStartUp_CBX = GetAllAppsChkBoxs("ProgramShouldRunAtStartup", 2);
            foreach (CheckBox CurCBX in FormCtrls.AllProgShldRunStartUp_CBX)
            {
                // Only this loop and the HddTemp loop catch errors per box: they log the box and
                // go on to the next one.
                try
                {
                    if (ProgramShouldRunAtStartup.Length > 0)
                    {

                        if (ProgramShouldRunAtStartup == "0")
                        { CurCBX.Checked = (false); }
                        else { CurCBX.Checked = (true); }
                    }
                    else
                    {
                        CurCBX.Checked = (true);
                    }
                }
                catch (Exception ex)
                {
                    DbgSpec("CurCBX " + CurCBX.Name +
                        " -> " + ex.Message);

                }

            }
            string allowAutoUpdate = _XmlNods.AllowAutoUpdate.InnerText;
            FormCtrls.AllAlwProgAutoUp_CBX = GetAllAppsChkBoxs("AllowAutoUpdate", 2);
            foreach (CheckBox CurCBX in FormCtrls.AllAlwProgAutoUp_CBX)
            {
                if (allowAutoUpdate.Length > 0)
                {

                    if (allowAutoUpdate == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestAntiV = _XmlNods.AllowTestAntiV.InnerText;
            FormCtrls.AllAllowTestAntiV_CBX = GetAllAppsChkBoxs("AntiV", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestAntiV_CBX)
            {
                if (AllowTestAntiV.Length > 0)
                {

                    if (AllowTestAntiV == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestNod32 =
                _XmlNods.AllowTestNod32.InnerText;
            FormCtrls.AllAllowTestNod32_CBX = GetAllAppsChkBoxs("Nod32", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestNod32_CBX)
            {
                if (AllowTestNod32.Length > 0)
                {

                    if (AllowTestNod32 == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestFireWall =
                _XmlNods.AllowTestFirwWall.InnerText;
            FormCtrls.AllAllowTestFireWall_CBX = GetAllAppsChkBoxs("FireWall", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestFireWall_CBX)
            {
                if (AllowTestFireWall.Length > 0)
                {

                    if (AllowTestFireWall == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestCritErrors =
                _XmlNods.AllowTestCritErrors.InnerText;
            FormCtrls.AllAllowTestCritErrors_CBX = GetAllAppsChkBoxs("CritErrors", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestCritErrors_CBX)
            {
                if (AllowTestCritErrors.Length > 0)
                {

                    if (AllowTestCritErrors == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestSysRestore =
                _XmlNods.AllowTestRestorePoint.InnerText;
            FormCtrls.AllAllowTestSysRestore_CBX = GetAllAppsChkBoxs("SysRestore", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestSysRestore_CBX)
            {
                if (AllowTestSysRestore.Length > 0)
                {

                    if (AllowTestSysRestore == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }
            string AllowTestSysAutoUpdates =
                _XmlNods.AllowTestWindowsAutoUpdates.InnerText;
            FormCtrls.AllAllowTestSysAutoUpdates_CBX = GetAllAppsChkBoxs("SysAutoUpdates", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestSysAutoUpdates_CBX)
            {
                if (AllowTestSysAutoUpdates.Length > 0)
                {

                    if (AllowTestSysAutoUpdates == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }

            string AllowTestAvailableOsHdSpace =
                _XmlNods.AllowTestSystemDiskSpace.InnerText;
            FormCtrls.AllAllowTestAvailableOsHdSpace_CBX = GetAllAppsChkBoxs("AvailableOsHdSpace", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestAvailableOsHdSpace_CBX)
            {
                if (AllowTestAvailableOsHdSpace.Length > 0)
                {

                    if (AllowTestAvailableOsHdSpace == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }

            string AllowTestCpuTempOverLimit =
                 _XmlNods.AllowTestCpuTempOverLimit.InnerText;
            // If the lookup throws, the FormCtrls field keeps whatever list it held before, and
            // the loop below walks that list.
            try
            {
                FormCtrls.AllAllowTestCpuTemp_CBX = GetAllAppsChkBoxs("CpuTemp", 3);
            }
            catch (Exception ex)
            {
                DbgSpecExp("AllowTestCpuTemp_Val", ex,
                    " FormCtrls.AllAllowTestCpuTemp_CBX", FormCtrls.AllAllowTestCpuTemp_CBX);
            }

            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestCpuTemp_CBX)
            {
                if (AllowTestCpuTempOverLimit.Length > 0)
                {

                    if (AllowTestCpuTempOverLimit == "0")
                    { CurCBX.Checked = (false); }
                    else { CurCBX.Checked = (true); }
                }
                else
                {
                    CurCBX.Checked = (true);
                }
            }

            string AllowTestHddTemp =
                _XmlNods.AllowTestHddTempOverLimit.InnerText;
            FormCtrls.AllAllowTestHddTemp_CBX = GetAllAppsChkBoxs("HddTemp", 3);
            foreach (CheckBox CurCBX in FormCtrls.AllAllowTestHddTemp_CBX)
            {
                try
                {
                    if (AllowTestHddTemp.Length > 0)
                    {

                        if (AllowTestHddTemp == "0")
                        { CurCBX.Checked = (false); }
                        else { CurCBX.Checked = (true); }
                    }
                    else
                    {
                        CurCBX.Checked = (true);
                    }
                }
                catch (Exception ex)
                {
                    // The log call passes a null checkbox rather than the box that failed.
                    DbgSpecExp("initAllTestsCbx working on last hdd", ex, "CurCBX",
                        (CheckBox)null);

                }
            }
        }

        /// <summary>
        /// Searches only the form's first TabControl, and only three levels down: its pages, each
        /// page's direct children, and those children's direct CheckBoxes. A name matches when its
        /// '_'-separated part at SplitPosition equals testName exactly, with case counting. For
        /// example, "a_b_c_AntiV" splits into four parts, and at position 3 the part is "AntiV".
        /// Names with too few parts are skipped by the length check.
        /// </summary>
        private List<CheckBox> GetAllAppsChkBoxs(string testName, int SplitPosition)
        {

            List<CheckBox> AllCheckBoxs = new List<CheckBox>();
            List<TabControl> tabControls = this.Controls.OfType<TabControl>().ToList();
            TabControl FirstTabControl = tabControls.FirstOrDefault();
            // On a form without a TabControl, FirstTabControl is null and this loop throws outside
            // the try, so the exception reaches the caller.
            foreach (Control item in FirstTabControl.Controls)
            {
                try
                {
                    foreach (var ctrl in item.Controls)
                    {

                        List<CheckBox> lst = ((Control)ctrl).Controls.OfType<CheckBox>().ToList();
                        foreach (var innerCtrl in lst)
                        {
                            if (innerCtrl.Name.Split('_').Length > SplitPosition)
                            {
                                if (innerCtrl.Name.Split('_')[SplitPosition].Equals(testName))
                                {
                                    AllCheckBoxs.Add((CheckBox)innerCtrl);
                                }
                            }
                        }


                    }

                }
                catch (Exception ex)
                {
                    // An exception inside one page is logged and that page is skipped. Matches
                    // already found are kept.
                    DbgSpecExp("GetAllAppsChkBoxs Cur testname " + testName, ex,
                        "cur control ( foreach item)", item);
                    QuaviNo_Ass1.W2Log("Exception " + ex, false);
                }

            }
            return AllCheckBoxs;
        }



        private string GetCurrentDate()
        {
            // Formats the text as "dd/MM/yyyy HH:mm" and then swaps the two halves so the time
            // comes first, giving "HH:mm dd/MM/yyyy". In a custom format, '/' becomes the current
            // culture's date separator.
            string currDate = String.Format("{0:dd/MM/yyyy HH:mm}", DateTime.Now);
            currDate = currDate.Split(' ')[1] + " " + currDate.Split(' ')[0];
            return currDate;
        }

        /// <summary>
        /// Stores the connectivity result in TestResGlobals.TestInternetConnection first and
        /// returns it. When the machine is offline on a first run, the method logs and returns
        /// false without touching the file.
        /// </summary>
        private bool LogCurPcInternetConfailure()
        {
            bool FileExists = false;
            bool connToWeb = AppsConditions.IsConnectedToInternet();
            int lines = -1;
            TestResGlobals.TestInternetConnection = connToWeb;
            string path = Path.Combine(_HtAsSet.PathToProgDir, "internetConnFailed.txt");





            try
            {
                // If the existence check throws, the error is logged and FileExists stays false.
                FileExists = File.Exists(path);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex, false);
            }

            if (connToWeb == false &&
            ChekIfItIsFirstTimeRun() == true)
            {
                QuaviNo_Ass1.W2Log("The software will not be able to run due to an internet connection problem " + Environment.NewLine +
                 "Please make sure the modem is connected and try again", false);
                return false;

            }

            if (connToWeb == true)
            {
                #region Details noticed when there is internet connection 
                if (FileExists == true)
                {
                    QuaviNo_Ass1.W2Log("This pc had internet connectinon issues Check intenetConncectivity file :\r\n\t " + path, false);

                    lines = File.ReadAllLines(path).Count();
                }
                // The file is deleted only when it holds more than five lines. For example, five
                // logged failures are kept, and after a sixth the next online check deletes the
                // file.
                if (lines > 5 && File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    fileInfo.Delete();
                }
                #endregion Details noticed when there is internet connection 
            }
            else
            {
                #region Details noticed when there is no internet connection
                string str = "";
                // Each offline check adds one timestamped line, creating the file when it is
                // missing.
                str = str + "[" + DateTime.Now.ToString("dd/MM/yy HH:mm") + "] Failed Iternent Connection!\r\n";
                if (File.Exists(path) == false)
                {
                    File.WriteAllText(path, str);
                }
                else
                {
                    File.AppendAllText(path, str);
                }
                #endregion Details noticed when there is no internet connection 

            }
            return connToWeb;
        }

    }




}
