/*
 * Starts the service: loads MainSettings.xml, checks connectivity and first-run state, then
 * gathers a station snapshot and manages a local version file. StartProgram is the entry: it loads
 * the main settings document and can swap in the updater document after merging current values
 * into it. It then binds the named nodes into _XmlNods, calls RunAtStartOfProgram and saves the
 * document back to disk. The later helpers read those bound nodes, so they depend on StartProgram
 * having run first. Flags set here (internet result, test permissions, OS checks) are shared
 * fields that other parts of the class read.
 */
#pragma warning disable CA1416
using ZalteTia;
using Microsoft.CSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml;

using Globals = ZalteTia.QuaviNo_init;
#nullable disable
namespace dorveLin
{
    public partial class Service1 : ServiceBase
    { 
        /// <summary>
        /// Each gate must pass before the next runs: connectivity first, then the
        /// first-run/customer check, and only then is the station info built. When startTechForm1
        /// is set, only the station info and the date/record id are prepared; the name lookup,
        /// online report and version check are skipped.
        /// </summary>
        private void RunAtStartOfProgram(string custid, string sname)
        {
            Rsi = new ZalteTia.SysInfo();
            if (this.LogCurPcInternetConfailure())
            {
                if (this.validateServiceIsOn_FirstPoint_IfNotFirstInstalViaXmlClientID())
                {
                   
                    // The ClientID and StationName nodes bound in StartProgram are passed together
                    // with the machine name and the caller's custid and sname.
                    this.CurStationInfo = new CurStationSystemAlternativeInfo(new XmlNode[2]
                    {
              this._XmlNods.ClientID,
              this._XmlNods.StationName
                    }, Environment.MachineName, custid, sname, true);
                    AppsConditions.AssistantServiceIsActive = true;
                    if (AppsConditions.AssistantServiceIsActive)
                    {
                        // Stored as "HH:mm dd/MM/yyyy", the order produced by GetCurrentDate.
                        this.CurrentDateAsString = this.GetCurrentDate();
                        this.CurrentStationTblClientsRecordId = this.GetCurrStation_TblAssClientRecordId();
                        if (!this.startTechForm1)
                        {
                            this.getTotalAssistantSoftwareClients();
                            this.CurrentStationLogMeInAccountName = this.GetLogMeInName();
                            this.ReportOnlineAt(Service1.ReportOnlineType.StartUp);
                            this.CheckResetVersionIsOn();
                        }
                    }
                }
                 
            }
            else
            {
                QuaviNo_Ass1.W2Log("finished LogCurPcInternetConfailure(), after checking the internet Connection status THIS PC internet is Disconnected !!!");
            }
        }

        private int GetCurrStation_TblAssClientRecordId()
        {
            return 999;
        }

        /// <summary>
        /// Logs softwareVer before any reset; a reset only changes the in-memory node, which
        /// reaches disk when StartProgram calls SaveXmlMainSettings afterwards.
        /// </summary>
        private void CheckResetVersionIsOn()
        {
            QuaviNo_Ass1.W2Log("=======Entered CheckResetVersionIsOn-גרסת איפוס צ'ק נכנס האם ב()=======");

            bool isResetVersionOn = false;
            QuaviNo_Ass1.W2Log("=======isResetVersionOn Value = מתאפס גרסה בערך " + isResetVersionOn.ToString() + "========");

            string verbefore = this._XmlNods.softwareVer.InnerText;
            QuaviNo_Ass1.W2Log("=========Version Before Reset is [" + verbefore + "]גירסה לפני עדכון========");
            if (isResetVersionOn)
            {
                this._XmlNods.softwareVer.InnerText = "0.5";
                QuaviNo_Ass1.W2Log("=========Version AFTER Reset is [" + this._XmlNods.softwareVer.InnerText + "]גירסה אחרי הורדה===========");
            }
            else
            {
                QuaviNo_Ass1.W2Log("AAAGGGG   ***************לא התבצע תהליך איפוס גירסה כי שדה הנתונים בשרת אינו מורה לאפס***********");
            }
        }

        /// <summary>
        /// On a first run this returns true without asking the customer DB, since no customer id is
        /// expected yet. Otherwise the result comes from Globals, keyed by the customer id read
        /// from the ClientID node.
        /// </summary>
        private bool validateServiceIsOn_FirstPoint_IfNotFirstInstalViaXmlClientID()
        {
            DbgSpec("Entered ValidateServiceIsOnElseReportFailure()");
         
            if (!ChekIfItIsFirstTimeRun())
            {
                DbgSpec("inside ValidateServiceIsOn, it is NOT FirstTimeRun");
                return Globals.CanInitialiseQuaviNoDbFuncsViaClientCustID(this.CurrentPcOwnersCustId);
            }
            DbgSpec("inside ValidateServiceIsOn, it's FirstTimeRun");
            return true;
        }

        private void ReportOnlineAt(Service1.ReportOnlineType reportType)
        {
            if (reportType != ReportOnlineType.StartUp)
                return;
        }

        /// <summary>
        /// Prefers the LogMeInName node from the settings XML. Only when that node is missing or
        /// blank does it fall back to the HostDescription registry value; if both fail the result
        /// is "N/A".
        /// </summary>
        public string GetLogMeInName()
        {
            string loginName = "N/A";
            bool gotLogMeInName = false;

            if (this._XmlNods.LogMeInName != null && !string.IsNullOrWhiteSpace(this._XmlNods.LogMeInName.InnerText))
            {
                loginName = this._XmlNods.LogMeInName.InnerText;
                // A name counts as found only if it is not "N/A" and longer than 3 characters; a
                // shorter value is still returned.
                if (loginName != "N/A" && loginName.Length > 3)
                    gotLogMeInName = true;
            }
            else if (gotLogMeInName == false)
                TryToGetHostDescriptionViaRegConKey();

            return loginName;

          // This local function writes straight into the enclosing loginName and gotLogMeInName,
          // so a registry hit changes the value GetLogMeInName returns.
          void  TryToGetHostDescriptionViaRegConKey()
            {
                try
                {
                    RegistryKey regConKey1 = Registry.LocalMachine;
                    // The key is opened writable (second argument true), which needs write access
                    // to HKLM; an access failure throws and is logged by the catch below.
                    RegistryKey regConKey2 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\LogMeIn\\V5\\WebSvc", true);
                    if (!(regConKey2 != null))
                        return;
                    // If the value is absent, GetValue returns null and ToString throws; the catch
                    // logs it and loginName keeps "N/A".
                    loginName = regConKey2.GetValue("HostDescription").ToString();
                    ///check login length
                    if (loginName.Length > 1)
                        gotLogMeInName = true;
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log(ex.Message);
                   
                }
            }
        }

        private void getTotalAssistantSoftwareClients()
        {
            try
            {
                String currentMonth=String.Format("{0}/1/{1}", DateTime.Now.Year, DateTime.Now.Month);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }
        }

        /// <summary>
        /// Collects OS, hardware, network and test-result data into one QuavotraRecords record.
        /// That record goes to the local SQLite table and then to the remote update, each in its
        /// own try. Side effects: the OkToRuncpuTest, currentOsIsWinXp and OkToRunSysRetorteTest
        /// flags are updated here for later tests. Any exception not caught by an inner block is
        /// logged by the outer catch, and nothing is stored.
        /// </summary>
        private void DisplayCurSysInfo(string custID,
            
        string stationid,string version, string SerialNumber)
        {
            try
            {
                this.Rsi = new ZalteTia.SysInfo();
                string windowsVer = this.Rsi.GetWindowsVer().ToString();
                this.GetPC_HddInfo();
                string cpuinfo = this.Rsi.GetCpuInfo();
                string siteManufacturer = QuaviNo_Ass1.getManufacturer();
                string ComputerGraphicsCard = QuaviNo_Ass1.getGraphicsCard();
                string ComputerWorkGroup = QuaviNo_Ass1.GetWorkGroup();
                string ComputerMotherBoard = QuaviNo_Ass1.GetMotherboard();
                string NetSpeedInterface = QuaviNo_Ass1.GetInterfaceSpeedAndQueue();
                string RouterIP = QuaviNo_Ass1.GetRouterIP();
                string COMPUTERTYPE = QuaviNo_Ass1.checkComputerType();
                string BatteryInfo = QuaviNo_Ass1.getBatteryInfo();
                string bios = "Legacy";
                if (QuaviNo_Ass1.IsWindowsUEFI())
                    bios = "UEFI";
                // GetInternetSpeed's list is read by position: [0] is download and [1] is upload.
                // Each defaults to "0" when the list is too short, so an empty list gives "0"/"0".
                List<string> InternetSpeed = QuaviNo_Ass1.GetInternetSpeed();
                string cpuUsage = CpuDetection.GetCpu().ToString() ?? "";
                string ramPercentOccupied = RamDetection.RamPercentOccupied().ToString() ?? "";
                string downloadSpeed = "0";
                if (InternetSpeed.Count<string>() > 0)
                    downloadSpeed = InternetSpeed[0];
                string uploadSpeed = "0";
                if (InternetSpeed.Count<string>() > 1)
                    uploadSpeed = InternetSpeed[1];
                string Ram = this.Rsi.GetRamMemoryAvailable1();
                // Two older processor families, matched by substring, turn off the CPU test.
                if (cpuinfo.Contains("ntel(R) Pentium(R) 4") || cpuinfo.Contains("ntel(R) Celeron(R)"))
                {
                    this.OkToRuncpuTest = false;
                   
                }
                // Joins parts 2 and 4 of the Windows info, with "Microsoft" removed, plus
                // CheckMBAndSysTYPE(1), separated by ", ". The XP and Server 2003 checks below
                // search this combined text case-insensitively.
                this.CurrentOsInfo = this.Rsi.GetWindowsInfo(2).Replace("Microsoft", "") + ", " + this.Rsi.GetWindowsInfo(4) + ", " + this.CheckMBAndSysTYPE(1);
                this.currentOsIsWinXp = this.CurrentOsInfo.ToLower().Contains("xp");
                if (this.CurrentOsInfo.ToLower().Contains("server 2003"))
                    this.OkToRunSysRetorteTest = false;

                // These stay at -1, so the record stores TotalRamSlots "-1" and TotalRam "-1GB"
                // (Math.Round(-1, 2) is -1).
                int TotalRamSlots = -1;
                Double TotalMemory = -1;
                string HddInfoFormatted = "";

                // A failure while reading disks is swallowed, leaving HDD as an empty string
                // rather than aborting the whole snapshot.
                try
                {
                    // Get HDD information
                    List<Dictionary<string, string>> disks = Rsi.GetDisksInfo();
                    if (disks.Count() > 0)
                    {
                        // Convert the list of dictionaries to a JSON string
                        HddInfoFormatted = JsonConvert.SerializeObject(disks);
                    }
                }
                catch (Exception)
                {
                }

                string IP = "";
                List<Dictionary<string, string>> allIpAddresses = Rsi.GetAllIPAddresses();
                if (allIpAddresses.Count() > 0)
                {
                    // Convert the list of dictionaries to a JSON string
                    IP = JsonConvert.SerializeObject(allIpAddresses);
                }

                string allDns = "";
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in adapters)
                {
                    IPAddressCollection dns = ni.GetIPProperties().DnsAddresses;
                    if (dns.Count > 0)
                    {
                        foreach (IPAddress dnsAdd in dns)
                        {
                            allDns = allDns + dnsAdd.ToString() + ",";
                        }
                    }
                }

                bool firewall = Rsi.GetFirewall();
                bool sysres = Rsi.isSysResIsOn();
                string machinename = System.Environment.GetEnvironmentVariable("COMPUTERNAME");

                string windows_act = QuaviNo_Ass1.IsGenuineWindows() ? "Activated" : "Deactivated";

                ZalteTia.QuavotraRecords Startupdata = new ZalteTia.QuavotraRecords();
                Startupdata.OS = this.CurrentOsInfo;
                Startupdata.stationid = stationid;
                Startupdata.AntiVResult = TestResGlobals.TestAntiVResult.ToString() ?? "";
                Startupdata.FireWall = firewall.ToString() ?? "";
                Startupdata.SysRestore = sysres.ToString() ?? "";
                Startupdata.netcon = TestResGlobals.TestInternetConnection.ToString() ?? "";
                Startupdata.cName = machinename;
                Startupdata.PcName = machinename;
                Startupdata.myip = Rsi.GetExternalIPAddress();
                Startupdata.IP = IP;
                Startupdata.DnsIP = allDns;
                Startupdata.CPUNAME = cpuinfo;
                Startupdata.RouterIP = RouterIP;
                Startupdata.downloadspeed = downloadSpeed;
                Startupdata.uploadspeed = uploadSpeed;
                Startupdata.TotalRamSlots = TotalRamSlots.ToString();
                Startupdata.TotalRam = "" + $"{System.Math.Round(TotalMemory, 2)}" + "GB";
                Startupdata.HDD = HddInfoFormatted;
                Startupdata.cpu = cpuUsage;
                Startupdata.memory = ramPercentOccupied;
                Startupdata.ComputerType = COMPUTERTYPE;
                Startupdata.Bios = bios;
                Startupdata.BatteryInfo = BatteryInfo;
                Startupdata.Ram = Ram;
                // Uses MM/dd/yyyy, a different order from GetCurrentDate's dd/MM/yyyy.
                Startupdata.UpDatetime = System.DateTime.Now.ToString("MM/dd/yyyy");
                Startupdata.SerialNumber = SerialNumber;
                Startupdata.custID = custID;
                Startupdata.stationid = stationid;
                Startupdata.AssVer = version;
                Startupdata.Manufacturer = siteManufacturer;
                Startupdata.Videocard = ComputerGraphicsCard;
                Startupdata.WorkGroup = ComputerWorkGroup;
                Startupdata.Motherboard = ComputerMotherBoard;
                Startupdata.NetSpeed = NetSpeedInterface;
                Startupdata.operationSystemActivated = windows_act;
                // JsonInput is built from the filled record.
                string JsonInput = JsonConvert.SerializeObject(Startupdata);
                

                    // The record is stored when at least one of OS, PcName, custID or stationid is
                    // non-empty.
                    if (Startupdata.OS != "" || Startupdata.PcName != "" || custID != "" || stationid != "")
                    {

                        // CreateQuavotraRecords runs before the insert/update so the table is in
                        // place; an error here is logged and does not stop the remote update
                        // below.
                        try
                        {
                            localDB.CreateQuavotraRecords(sqlite_conn);
                        localDB.InsertUpdateQuavotraRecord(sqlite_conn, Startupdata);
                        }

                         
                        catch (Exception ex)
                        {
                            QuaviNo_Ass1.W2Log("Exception " + ex);
                        }
                        try
                        {
                            General.updateezipcrecords(Startupdata);
                        }

                      
                        catch (Exception ex)
                        {
                            QuaviNo_Ass1.W2Log("Exception " + ex);
                        }
                    }
                
            }

            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }
        }

        /// <summary>
        /// Formats as "dd/MM/yyyy HH:mm", splits on the space and swaps the halves. For example
        /// "01/02/2030 09:15" becomes "09:15 01/02/2030".
        /// </summary>
        private string GetCurrentDate()
        {
            string st = string.Format("{0:dd/MM/yyyy HH:mm}", DateTime.Now);
            string res = st.Split(' ')[1] + " " + st.Split(' ')[0];//display date as: HH:mm dd/MM/yyyy
            return res;
        }

        /// <summary>
        /// Returns the live connectivity result and also stores it in
        /// TestResGlobals.TestInternetConnection, which DisplayCurSysInfo reports as netcon.
        /// Failures are appended as timestamped lines to internetConnFailed.txt in the program
        /// folder.
        /// </summary>
        private bool LogCurPcInternetConfailure()
        {
            bool failFileExists = false;

            bool conn = AppsConditions.IsConnectedToInternet();
            int failCounter = -1;
            TestResGlobals.TestInternetConnection = conn;
            var failFileLogPath = Path.Combine(_HtAsSet.PathToProgDir, "internetConnFailed.txt");
            try
            {
                failFileExists = File.Exists(failFileLogPath);
            }
            catch (Exception applicationException)
            {
                QuaviNo_Ass1.W2Log("error " + applicationException);
            }

            // Offline on a first run is fatal: the method returns false before writing a failure
            // line, so the log file is untouched in that case.
            if (!conn && this.ChekIfItIsFirstTimeRun())
            {
                QuaviNo_Ass1.W2Log("The software will not be able to run due to an internet connection problem " +
                    Environment.NewLine + "Please make sure the modem is connected and try again");

                return false;
            }

            if (conn)
            {
                // failCounter stays -1 when the file is absent. Once connectivity is back and the
                // file holds more than 5 lines (e.g. 6 logged failures), the file is deleted and
                // the count starts over.
                if (failFileExists)
                    failCounter = File.ReadAllLines(failFileLogPath).Count<string>();
                if ((failCounter > 5) && (File.Exists(failFileLogPath)))
                    new FileInfo(failFileLogPath).Delete();
            }
            else
            {
                string failString = "";
                // Each failure adds one line such as "[dd/MM/yy HH:mm] Failed Iternent
                // Connection!", ending in CRLF, so the line count above equals the number of
                // failures.
                failString = failString + "[" + DateTime.Now.ToString("dd/MM/yy HH:mm") + "] Failed Iternent Connection!" + "\r\n";
                if (!File.Exists(failFileLogPath))
                    File.WriteAllText(failFileLogPath, failString);
                else
                    File.AppendAllText(failFileLogPath, failString);
            }
            return conn;
        }

        /// <summary>
        /// The order matters. Paths are set before loading, the document is checked before nodes
        /// are bound, and nodes are bound before RunAtStartOfProgram reads them. The save comes
        /// last, so changes made during startup (such as softwareVer) are written to
        /// MainSettings.xml.
        /// </summary>
        private bool StartProgram(string custid,string sname)
        {
             this._HtAsSet.HtAss_XML_UPDATER = XmlFactory.LoadXmlUpdater();
             this._HtAsSet.xmlFilePath = Path.Combine(this._HtAsSet.PathToProgDir, "MainSettings.xml");
             this._HtAsSet.DebugFilePath = Path.Combine(this._HtAsSet.PathToProgDir, "Debug.txt");
             this._HtAsSet.DebugSpecFilePath = Path.Combine(this._HtAsSet.PathToProgDir, "DebugSpecfic.txt");
            this._HtAsSet.HtAss_Xml = new XmlDocument();
            
            // This call's return value is ignored; success is judged by the document itself. A
            // document with fewer than 2 child nodes (e.g. never loaded, or holding only a root
            // and no declaration) fails startup.
            this.OKLoadedXmlMainSettingFile();
            if ((this._HtAsSet.HtAss_Xml == null) || (this._HtAsSet.HtAss_Xml.ChildNodes.Count < 2))
                return DoFailedLoadingMainSettingsXML();
            // UPDATE_XMLSETTINGS first copies the current values into the updater document. When
            // it succeeds, the updater document replaces the main one, so the file later saved
            // keeps the updater's layout with the old values.
            if (!this.startTechForm1 && this.UPDATE_XMLSETTINGS())
                this._HtAsSet.HtAss_Xml = this._HtAsSet.HtAss_XML_UPDATER;
            
            this._XmlNods = new HtAssXmlSettingNodes();
            this._XmlNods.Root = this._HtAsSet.HtAss_Xml.DocumentElement;
            // The ClientID element must exist: GetElementsByTagName(...)[0] yields null when there
            // is no match, and InnerText is read on the next use without a check.
            this._XmlNods.ClientID = this._XmlNods.Root.GetElementsByTagName("ClientID")[0];
            try
            {
                // InternetInstall is optional; a failure while binding it is ignored.
                this._XmlNods.InternetInstall = this._XmlNods.Root.GetElementsByTagName("InternetInstall")[0];
            }
            catch (Exception)
            {
            }
            if (this._XmlNods.ClientID.InnerText.Length > 0)
            {
                this.CurrentPcOwnersCustId = this._XmlNods.ClientID.InnerText;
            }
            else
            {
                QuaviNo_Ass1.W2Log("After Checking Client id ElementsTextLength, its-לאחר בדיקת זיהוי לקוח אורך טקסט אלמנטים, < 0,\r\n ==>CurrentPcOwnersCustId=" +
                    this.CurrentPcOwnersCustId, true);
            }
            this._XmlNods.FirstTimeRun = this._XmlNods.Root.GetElementsByTagName("FirstTimeRun")[0];
            this._XmlNods.TotalClientsInstalled = this._XmlNods.Root.GetElementsByTagName("TotalClientsInstalled")[0];
            this._XmlNods.StationName = this._XmlNods.Root.GetElementsByTagName("StationName")[0];
            // A station name is used only when longer than 1 character; apostrophes are replaced
            // with "&quot;".
            if ((this._XmlNods.StationName != null) && (this._XmlNods.StationName.InnerText.Length > 1))
                this.CurrentStationName = this._XmlNods.StationName.InnerText.Replace("'", "&quot;");

            // Each of these nodes is null when its tag is absent, so code reading them must check
            // for null, as GetLogMeInName and ChekIfItIsFirstTimeRun do.
            this._XmlNods.LogMeInName = this._XmlNods.Root.GetElementsByTagName("LogMeInName")[0];
            this._XmlNods.ClientMail = this._XmlNods.Root.GetElementsByTagName("ClientMail")[0];
            this._XmlNods.ClientPhone = this._XmlNods.Root.GetElementsByTagName("ClientPhone")[0];
            this._XmlNods.ClientSkypName = this._XmlNods.Root.GetElementsByTagName("ClientSkypName")[0];
            this._XmlNods.softwareVer = this._XmlNods.Root.GetElementsByTagName("softwareVer")[0];
            this._XmlNods.updateStopper = this._XmlNods.Root.GetElementsByTagName("updateStopper")[0];
            this._XmlNods.updateTime = this._XmlNods.Root.GetElementsByTagName("updateTime")[0];
            this._XmlNods.ProgramShouldRunAtStartup = this._XmlNods.Root.GetElementsByTagName("ProgramShouldRunAtStartup")[0];
            this._XmlNods.AllowAutoUpdate = this._XmlNods.Root.GetElementsByTagName("AllowAutoUpdate")[0];
            this._XmlNods.AllowTestAntiV = this._XmlNods.Root.GetElementsByTagName("AllowTestAntiV")[0];
            this._XmlNods.AllowTestNod32 = this._XmlNods.Root.GetElementsByTagName("AllowTestNod32")[0];
            this._XmlNods.AllowTestFirwWall = this._XmlNods.Root.GetElementsByTagName("AllowTestFirwWall")[0];
            this._XmlNods.AllowTestCritErrors = this._XmlNods.Root.GetElementsByTagName("AllowTestCritErrors")[0];
            this._XmlNods.AllowTestRestorePoint = this._XmlNods.Root.GetElementsByTagName("AllowTestRestorePoint")[0];
            this._XmlNods.AllowTestWindowsAutoUpdates = this._XmlNods.Root.GetElementsByTagName("AllowTestWindowsAutoUpdates")[0];
            this._XmlNods.AllowTestSystemDiskSpace = this._XmlNods.Root.GetElementsByTagName("AllowTestSystemDiskSpace")[0];
            this._XmlNods.TestSystemDiskSpaceLimit = this._XmlNods.Root.GetElementsByTagName("TestSystemDiskSpaceLimit")[0];
            this._XmlNods.AllowTestCpuTempOverLimit = this._XmlNods.Root.GetElementsByTagName("AllowTestCpuTempOverLimit")[0];
            this._XmlNods.AllowTestHddTempOverLimit = this._XmlNods.Root.GetElementsByTagName("AllowTestHddTempOverLimit")[0];
            this._XmlNods.TestCpuTempOverLimitLimit = this._XmlNods.Root.GetElementsByTagName("TestCpuTempOverLimitLimit")[0];
            this._XmlNods.TestHddTempOverLimitLimit = this._XmlNods.Root.GetElementsByTagName("TestHddTempOverLimitLimit")[0];
            XmlNode hddTempOverLimitLimit = this._XmlNods.TestHddTempOverLimitLimit;
            string message = string.Format("UPDATE {0} SET {1} = '{2}' WHERE {3} = {4}", "tblCustomers", "MailAssistant", 2, "custID", this._XmlNods.ClientID.InnerText);

            this.RunAtStartOfProgram(custid, sname);
            
            this.SaveXmlMainSettings();
            return true;
        }

        /// <summary>
        /// Walks the updater's top-level elements and merges values for "testRes" and "Settings";
        /// other names leave the stage flags true. Returns false when the updater is missing or has
        /// fewer than 2 child nodes. It also stops at the first element whose stage reports false.
        /// </summary>
        private bool UPDATE_XMLSETTINGS()
        {
            if ((this._HtAsSet.HtAss_XML_UPDATER == null) || (this._HtAsSet.HtAss_XML_UPDATER.ChildNodes.Count < 2))
                return false;

            bool ret = true;
            foreach (XmlElement xmlNode in _HtAsSet.HtAss_XML_UPDATER.DocumentElement)
            {
                bool stage1 = true;
                bool stage2 = true;
                bool stage3 = true;
                switch (xmlNode.Name)
                {
                    case "testRes":
                        {
                            stage1 = UpdateXMLStage1_tests(xmlNode);
                            break;
                        }
                    case "Settings":
                        {
                            stage2 = UpdateXMLStage2_settings(xmlNode);
                            break;
                        }
                }
                ret = stage1 && stage2 && stage3;
                if (ret == false) break;
            }
            return ret;
        }
        /// <summary>
        /// For each child of the updater section, it searches every top-level section of the main
        /// document for a child with the same name and copies that value into the updater. The
        /// break only leaves the innermost loop, so if two main sections hold the same name, the
        /// later section's value wins. Names with no match keep the updater's default.
        /// </summary>
        private bool UpdateXMLStage1_tests(XmlElement UpdaterFirstMain)
        {
            XmlDocument oxml = this._HtAsSet.HtAss_Xml;
            foreach (XmlNode stg1 in UpdaterFirstMain)
            {
                foreach (XmlElement stg2 in oxml.DocumentElement)
                {
                    foreach (XmlNode stg3 in stg2)
                    {
                        if (stg3.Name.Equals(stg1.Name))
                        {
                            stg1.InnerText = stg3.InnerText;
                            break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Applies the same name-matching copy as UpdateXMLStage1_tests, to the updater's Settings
        /// section.
        /// </summary>
        private bool UpdateXMLStage2_settings(XmlElement UpdaterSecondMain)
        {
            XmlDocument oxml = this._HtAsSet.HtAss_Xml;
            foreach (XmlNode stg1 in UpdaterSecondMain)
            {
                foreach (XmlElement stg2 in oxml.DocumentElement)
                {
                    foreach (XmlNode stg3 in stg2)
                    {
                        if (stg3.Name.Equals(stg1.Name))
                        {
                            stg1.InnerText = stg3.InnerText;
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Loads MainSettings.xml into the XmlDocument already created by StartProgram. A missing
        /// file or a load exception leaves that document empty, which StartProgram then detects by
        /// its child count.
        /// </summary>
        private bool OKLoadedXmlMainSettingFile()
        {
            bool ret = false;
            try
            {
                if (File.Exists(this._HtAsSet.xmlFilePath))
                    this._HtAsSet.HtAss_Xml.Load(this._HtAsSet.xmlFilePath);
                else
                {
                    ret = DoFailedLoadingMainSettingsXML();
                    return ret;
                }
            }
            catch (Exception ex)
            {
                DbgSpecExp("DoFailedLoadingMainSettingsXML()", ex, "retOfDoFailedLoadingMainSettingsXML", ret);
             }
            return ret;
        }

        private bool DoFailedLoadingMainSettingsXML()
        {
            DbgSpec("DoFailedLoadingMainSettingsXML() retOfDoFailedLoadingMainSettingsXML");
            return false;
        }

        /// <summary>
        /// Writes HtAss_Xml back to xmlFilePath; a write failure is only logged, so in-memory
        /// changes can be lost without stopping the service.
        /// </summary>
        private void SaveXmlMainSettings()
        {
            try
            {
                this._HtAsSet.HtAss_Xml.Save(this._HtAsSet.xmlFilePath);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error saving XML-חיסכון שגיאה"+ex.Message);
            }
        }

        /// <summary>
        /// A first run means a FirstTimeRun value of exactly 1. A missing or empty node counts as
        /// not first run, and non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        private bool ChekIfItIsFirstTimeRun()
        {
            if ((this._XmlNods.FirstTimeRun != null) && (this._XmlNods.FirstTimeRun.InnerText.Length > 0))
                return Convert.ToInt32(this._XmlNods.FirstTimeRun.InnerText) == 1;
            DbgSpec("לא הושג מידע אודות איתחול תוכנה ראשוני");
            DbgSpec("FirstTimeRun N?A");
            return false;
        }

        /// <summary>
        /// Reads the currentversion field from currentversion.json in the current directory. It
        /// returns an empty string when the file is missing or cannot be parsed.
        /// </summary>
        private string getCurrentVersion()
        {
            string currentversion = "";
            try
            {
                string currentversionjsonfile = "currentversion.json";
                string currentversionpath = QuaviNo_init.CurrDir() + "\\" + currentversionjsonfile;

                if (checkfile(currentversionpath))
                {
                    using (StreamReader file1 = System.IO.File.OpenText(currentversionpath))
                    {
                        dynamic rdj = JsonConvert.DeserializeObject(file1.ReadToEnd());
                        currentversion = rdj.currentversion.Value;


                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }
            return currentversion;
        }

        /// <summary>
        /// Fetches the remote version JSON and compares its currentversion with the local file.
        /// Equal versions end the method with nothing changed. A different version replaces the
        /// local file with the downloaded text and then runs downloadZipAndUpdate. With no local
        /// file, the downloaded text is only written, without running an update. Any network or
        /// parse error is logged.
        /// </summary>
        private void Update_Click(
        object sender,
        EventArgs e)
        {
            
            try
            {
                string currentversionjsonfile = "currentversion.json";
                string currentversionpath = QuaviNo_init.CurrDir() + "\\" + currentversionjsonfile;
                string updatelink = "https://downloads.example/Programs/version/currentversion.json";

                using (var wc = new System.Net.WebClient())
                {
                    string downloadedString = wc.DownloadString(updatelink);
                    dynamic rdj2 = JsonConvert.DeserializeObject(downloadedString);

                    var latestVersion = rdj2.currentversion.Value;
                    ///Delete File
                    if (checkfile(currentversionpath))
                    {
                        string localVersion;
                        using (StreamReader file1 = System.IO.File.OpenText(currentversionpath))
                        {
                            dynamic rdj = JsonConvert.DeserializeObject(file1.ReadToEnd());
                            localVersion = rdj.currentversion.Value;
                        }
                        if (localVersion == latestVersion)
                            return;
                        // The local file is replaced before the update runs, so if the update
                        // fails the file already records the new version.
                        File.Delete(currentversionpath);
                        makefile(currentversionpath, downloadedString);
                        ///Run Update
                        downloadZipAndUpdate();
                    }
                    else
                    {
                        ///makefile
                        makefile(currentversionpath, downloadedString);
                    }


                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }
        }
    }
}
