/*
 * Gathers Windows system, security and hardware details for display and for the QuaviNo_Ass1.W2Log
 * calls. Registry reads go through RegValue, which GetWindowsInfo, GetWindowsVer and
 * GetEsetLicenseInfo build on, and isSysResIsOn in turn uses GetWindowsInfo. WMI queries report
 * antivirus products, the update service, memory slots and the processor, and COM firewall objects
 * give the firewall state. GetMemoryBanksAvailable also builds Label controls inside a
 * caller-supplied GroupBox, positioned below an existing label that must already be in it. The
 * only shared state is the system directory and drive fields and the MPC object, all set when an
 * instance is created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Policy;
using System.Drawing;
using NetFwTypeLib;

namespace ZalteTia
{
    /// <summary>
    /// Members are instance methods with no ordering between calls; each query opens its own
    /// registry key, WMI searcher or COM object.
    /// </summary>
    public class SysInfo764
    {

        /// <summary>
        /// Selector for GetEsetLicenseInfo, numbered from 0; only the two LI_Expiration members
        /// produce a value there, and every other member yields "N/A".
        /// </summary>
        public enum EsetI
        {
            ProductName=0,
            ProductVersion,
            AppDataDir,
            InstallDir,
            LI_UserName,
            LI_LicenseType,
            LI_ExpirationDate,
            LI_ExpirationNotifyDays
        }
        //Net.Firewall
        public INetFwMgr GetFwMgr()
        {
            // Creates the COM object registered under this class id and casts it to INetFwMgr;
            // each call makes a new instance.
            return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }
        public INetFwProfile GetProfile()
        {
            // Reads the profile through LocalPolicy on a freshly created manager, so a failure to
            // create the COM object surfaces here as an exception that GetFirewall catches.
            return this.GetFwMgr().LocalPolicy.CurrentProfile;
        }
        //Reg
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            // keyName is a full path that starts with the hive name, as in
            // "HKEY_LOCAL_MACHINE\\SOFTWARE"; per Registry.GetValue, a missing key gives null and
            // a missing value gives defaultValue.
            return Registry.GetValue(keyName, valueName, defaultValue);
        }
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            // Set from the hive switch below; a hive with no matching branch leaves it null.
            RegistryKey rKey = null;
            // Returned unchanged when the subkey does not exist, so a missing key yields an empty
            // string rather than null.
            string Rvalue = "";

            if (Hive == RegistryHive.ClassesRoot)
            {
                rKey = Registry.ClassesRoot;
            }
            else if (Hive == RegistryHive.CurrentUser)
            {
                rKey = Registry.CurrentUser;
            }
            else if (Hive == RegistryHive.LocalMachine)
            {
                rKey = Registry.LocalMachine;
            }
            else if (Hive == RegistryHive.Users)
            {
                rKey = Registry.Users;
            }
            else if (Hive == RegistryHive.PerformanceData)
            {
                rKey = Registry.PerformanceData;
            }
            else if (Hive == RegistryHive.CurrentConfig)
            {
                rKey = Registry.CurrentConfig;
            }
            else if (Hive == RegistryHive.DynData)
            {
                rKey = Registry.DynData;
            }

            try
            {
                // A null rKey makes this call throw; the exception lands in the catch below.
                RegistryKey rk = rKey.OpenSubKey(Key);
                if (rk != null)
                {
                    // When the key exists but the value does not, GetValue returns null and
                    // ToString throws, which the catch turns into a message box and a null return.
                    Rvalue = rk.GetValue(ValueName).ToString();
                }
            }
            catch (Exception e)
            {
                // Shows the error to the user in a dialog, so this method is meant to be called on
                // a thread that can display UI.
                MessageBox.Show(e.Message);
                Rvalue = null;
            }
            // Three outcomes: the value text, "" for a missing key, or null after any exception.
            return Rvalue;
        }
        //Sys
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// Takes the first character of the system directory, so "C:\\Windows\\system32" gives "C";
        /// HdInfo and IsLowSpaceDisk match drives by this letter.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));
        /// <summary>
        /// Matches drive root names case-insensitively by prefix, so "c" finds "C:\\"; when no
        /// drive matches, FirstOrDefault returns null.
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {
            if (DriveInfo.GetDrives()
                .Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives()
                .Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower()))
                .FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Returns the position of the drive whose first letter equals DrivL, or -1 if none
        /// matches.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int _res = -1;
            int q = 0;

            DriveInfo[] drives = DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                q = i;
                string driveChar = drives[i].Name.ToLower();
                if (driveChar.ToCharArray()[0].ToString().Equals("c"))
                {
                    // A C drive that is not first in the list is reported one position lower. With
                    // drives A:, C: and D:, asking for "c" gives 0, "a" gives 0 and "d" gives 2.
                    if (i > 0) q -= 1;
                }
                // Only the first character of the name is compared, so DrivL is expected to be a
                // single letter.
                if (driveChar.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                {
                    return q;
                }
            }
            return _res;
        }
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {
            if (HdInfo(this.SystemDriveL) != null)
            {
                try
                {
                    long freeSpaceG;
                    // Integer division truncates to whole gigabytes: 5.9 GB free becomes 5, so
                    // with AlertLevel 6 the result is true and with AlertLevel 5 it is false.
                    freeSpaceG = (HdInfo(this.SystemDriveL).TotalFreeSpace / 1024 / 1024 / 1024);
                    return freeSpaceG < AlertLevel;
                }
                catch (Exception e)
                {
                    MessageBox.Show("אין אות כונן כזו" + e.ToString());
                    // Any exception while reading free space reports "not low" after showing the
                    // Hebrew message together with the exception text.
                    return false;
                }
            }
            // No drive matching the system drive letter also reports "not low".
            return false;
        }
        /// <summary>
        /// Visual Basic Computer object used by GetWindowsInfo for the OS name, OS version and
        /// physical memory size.
        /// </summary>
        private Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

        public string GetEsetLicenseInfo(EsetI EI)
        {
            string retRes = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    double _expDate = 0;
                    // A missing value or unparsable text leaves _expDate at 0, which gives the
                    // date 01/01/1970 below.
                    double.TryParse(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate"), out _expDate);

                    // Treats the value as seconds after 1970/01/01 00:00:00: 86400 gives
                    // 02/01/1970 once formatted.
                    DateTime dateExp = DateAndTime.DateAdd("s", _expDate, (object)"1970/01/01 00:00:00");
                    retRes = dateExp.ToString("dd/MM/yyyy");
                    break;

                case EsetI.LI_ExpirationNotifyDays:
                    int result = 0;
                    // Calls itself for the formatted date and parses it back with the same
                    // pattern, then counts whole days from today: an expiry 10 days ahead gives
                    // "10" and a past one gives a negative number.
                    result = (DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today)).Days;
                    retRes = result.ToString();
                    break;
                default:
                    break;
            }
            return retRes;
        }
        //Net.Firewall
        public bool GetFirewall()
        {
            try
            {
                // Any failure creating the firewall objects or reading the profile is reported as
                // a disabled firewall.
                return this.GetProfile().FirewallEnabled;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public string GetLanIPAddress()
        {
            string MyIP = null;
            try
            {
                IPAddress[] addrArray;

                // Resolves the local host name to its address list through DNS.
                addrArray = Dns.GetHostByName(Dns.GetHostName()).AddressList;

                // Each pass overwrites MyIP, so the last address in the list is returned; an empty
                // list or an exception leaves it null.
                for (int i = 0; i <= (addrArray.GetUpperBound(0)); i++)
                {
                    MyIP = addrArray[i].ToString();
                }
            }
            catch (Exception WinsockERRTry)
            {
                // The exception text is handed to QuaviNo_Ass1.W2Log and the method still returns
                // whatever MyIP holds.
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + WinsockERRTry.Message, false);
            }
            return MyIP;
        }

        //Sys.System
        public string GetWindowsInfo(int i)
        {
            string str;
            try
            {
                switch (i)
                {
                    case 0:
                        // Cases 0 and 1 go through RegValue, so they return "" for a missing key
                        // and null after a read error.
                        return this.RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                    case 1:
                        return this.RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                    case 2:
                        // Shortens "Professional" to "Pro" in the OS name; isSysResIsOn reads this
                        // text to detect older releases.
                        return MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                    case 3:
                        return this.MPC.Info.OSVersion.ToString();
                    case 4:
                        return Environment.OSVersion.ServicePack;
                    case 5:
                        // Divides by 1073741824 (1024 cubed) and rounds to one decimal: 8589934592
                        // bytes gives "8".
                        return Math.Round((Convert.ToInt64(this.MPC.Info.TotalPhysicalMemory) / 1073741824.0), 1).ToString();
                }
                str = null;
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                // An exception in any case is passed to QuaviNo_Ass1.W2Log and turns into a null
                // result.
                str = null;
            }
            return str;
        }
        //Sys.Restore
        public bool isSysResIsOn()
        {
            RegistryKey r = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore");
            // A null OS name becomes "", which is treated as a newer release and takes the
            // RPSessionInterval branch.
            string nVer = (GetWindowsInfo(2) ?? "").ToLower();
            if (!nVer.Contains("xp") && !nVer.Contains("server 2003"))
            {
                // Convert.ToString of a null object gives "", so a missing key or value returns
                // false below.
                string s = Convert.ToString(r?.GetValue("RPSessionInterval"));
                if (string.IsNullOrEmpty(s))
                {
                    return false;
                }
                // Newer releases count as on only when RPSessionInterval reads exactly "1".
                return s.Equals(@"1");
            }
            // Releases whose name contains "xp" or "server 2003" use DisableSR instead, where "0"
            // means restore is on.
            string sr = Convert.ToString(r?.GetValue("DisableSR"));
            if (string.IsNullOrEmpty(sr))
            {
                return false;
            }
            return sr.Equals(@"0");
        }
        //Security.Antivirus
        public bool isAnAntiVirusSoftwareInstalled(string CenterType) // (AV Type "" or "AntiSpyware") 
        {
            bool _ret = false;
            string listOFAF = "";
            QuaviNo_Ass1.W2Log(@"Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            //--> Additional Info 
            //    https://msdn.microsoft.com/en-us/library/aa394418(v=vs.110).aspx
            ConnectionOptions options = new ConnectionOptions();
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.EnablePrivileges = true;
            // CenterType is appended to the namespace name: "" connects to root\\SecurityCenter
            // and "2" to root\\SecurityCenter2 on the local machine.
            ManagementScope manScope = new ManagementScope(@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, options);
            // Exceptions from Connect and from the query below are not caught in this method and
            // reach the caller.
            manScope.Connect();

            ObjectQuery ObjQuery = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher ManObjSearch = new ManagementObjectSearcher(manScope, ObjQuery);
            ManagementObjectCollection ManObjReturnCollection = ManObjSearch.Get();

            // The result depends only on whether the query returns any object; the per-product
            // details are only collected for the log text.
            if (ManObjReturnCollection.Count > 0)
            {
                _ret = true;
                QuaviNo_Ass1.W2Log(@"[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject onf in ManObjReturnCollection)
                {
                    // Stays at the not-up-to-date text unless productState matches one of the two
                    // values checked below.
                    string upToDate = "NOT Up To Date !!!";
                    try
                    {
                        // Each product adds one line to listOFAF; a missing name adds a
                        // placeholder line instead.
                        if (onf["displayName"] != null)
                        {
                            object disName = onf["displayName"];
                            listOFAF += "\r\n\t==> " + disName;
                        }
                        else
                        {
                            listOFAF += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception exception)
                    {
                        QuaviNo_Ass1.W2Log(@"[====>Exception Error Trying ManagementObject ""displayName""" + exception.Message, true);
                    }
                    try
                    {
                        if (onf["productState"] != null)
                        {
                            object stateObject = onf["productState"];
                            if (stateObject != null)
                            {
                                // productState .. ML:
                                // https://stackoverflow.com/questions/6380354/wmi-security-center-which-values-for-productstate-are-possible
                                if (stateObject.ToString().Equals("266240") || stateObject.ToString().Equals("262144"))
                                {
                                    upToDate = "it IS Up-To-Date (:";
                                }
                            }
                            // The status is appended to the product's line, after its display
                            // name.
                            listOFAF += ",\t status: " + upToDate;
                        }
                        else
                        {
                            listOFAF += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception exception)
                    {
                        QuaviNo_Ass1.W2Log(@"[====>Exception Error Trying ManagementObject ""productState""" + exception.Message, true);
                    }
                }
                // The whole list goes out in one QuaviNo_Ass1.W2Log call after every product has
                // been read.
                QuaviNo_Ass1.W2Log(listOFAF, true);
                return _ret;
            }
            QuaviNo_Ass1.W2Log(@"[====> NO AntiVirus Sofware Exists !!!!!", true);
            return _ret;
        }
        //Sys.System
        public bool GetAutoUpdates()
        {
            bool _ret = false;
            try
            {
                // Scans every service and stops at the one named "wuauserv".
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Service");

                foreach (ManagementObject mObj in searcher.Get())
                {
                    if (mObj["Name"].ToString().Equals("wuauserv"))
                    {
                        // Returns the service's Started flag; when no service has that name, false
                        // is returned.
                        return Convert.ToBoolean(mObj["Started"]);
                    }
                }
            }
            catch (ManagementException mExp)
            {
                // Only ManagementException is handled here; other exception types reach the
                // caller.
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + mExp.Message, false);
            }
            return _ret;
        }

        //Sys.System
        public double GetWindowsVer()
        {
            // The text is parsed with a dot as the decimal separator. A null value gives
            // 0.
            return Convert.ToDouble(this.RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);
        }
        //Sys.System
        public bool Is64bitOS()
        {
            // Read from the current process environment, so it reflects the architecture the
            // process runs as.
            string environmentVariable = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if (string.IsNullOrEmpty(environmentVariable))
            {
                return false;
            }
            // Anything other than exactly "x86", such as "AMD64", counts as 64-bit; an unset
            // variable counts as 32-bit.
            return !environmentVariable.Equals("x86");
        }
        //Sys.System
        public string GetProgFiles32bit() // get true programFiles
        {
            // On 64-bit the path comes from ProgramFiles(x86), otherwise from ProgramFiles; either
            // can be null if the variable is unset.
            if (Is64bitOS())
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
        //Security.Antivirus
        public string FindFreeAntivirusInstalled(string path)
        {
            string ret = null;
            try
            {
                // Every running process is checked against a fixed set of lower-cased process
                // names, each mapped to a product label.
                foreach (Process proc in Process.GetProcesses())
                {
                    string pn = proc.ProcessName.ToLower();
                    if (pn.Equals("msseces"))
                    {
                        // Matches do not stop the loop, so when several are found the last one in
                        // process enumeration order decides the result.
                        ret = "Microsoft Security Essentials";
                    }
                    else if (pn.Equals("avgrsx"))
                    {
                        ret = "AVG";
                    }
                    else if (pn.Equals("avgtray"))
                    {
                        ret = "AVG";
                    }
                    else if (pn.Equals("avgcsrvx"))
                    {
                        ret = "AVG";
                    }
                    else if (pn.Equals("avgwdsvc"))
                    {
                        ret = "AVG";
                    }
                    else if (pn.Equals("avastsvc"))
                    {
                        ret = "Avast";
                    }
                    else if (pn.Equals("avastui"))
                    {
                        ret = "Avast";
                    }
                    else if (pn.Equals("avgnt"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (pn.Equals("avguard"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (pn.Equals("avshadow"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (pn.Equals("sched"))
                    {
                        ret = "Avira Antivir";
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }
            // The result is passed to QuaviNo_Ass1.W2Log even when it is null, meaning no listed
            // process was running.
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + ret, false);
            return ret;
        }

        //struts
        public class LablMemBankLineSet
        {
            public Label LBLTMP1;
            public Label LBLTMP2;
            /// <summary>
            /// Setting Parent adds both labels to the GroupBox's controls; width, position and text
            /// are set later by the caller.
            /// </summary>
            public LablMemBankLineSet(GroupBox Container)
            {
                LBLTMP1 = new Label();

                LBLTMP2 = new Label();

                LBLTMP1.Parent = Container;
                LBLTMP2.Parent = Container;

                LBLTMP1.Height = 13;
                LBLTMP2.Height = 13;
            }
        }
        //Hardware.Memory
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {
            // Defaults returned on every failure path: zero slots, -1 gigabytes and an empty label
            // list.
            slotsCount = 0;
            TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();
            var RTResult_List = new List<Label>();
            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher _physicalMemoryArraySearcher = null;
            ManagementObjectSearcher _physicalMemorySearcher = null;
            // Cleared when a memory module's Tag cannot be read, which skips all label placement.
            bool goToNextStage = true;
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                _physicalMemoryArraySearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (_physicalMemoryArraySearcher == null)
                {
                    goToNextStage = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 1: OK", true);
                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                _physicalMemorySearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (_physicalMemorySearcher == null)
                {
                    goToNextStage = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception e3)
            {
                // A failure while creating either searcher is passed to QuaviNo_Ass1.W2Log
                // together with the exception message.
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + e3.Message, true);
            }
            if (goToNextStage)
            {
                try
                {
                    string memoryTag;
                    string speed;
                    int memoryArrayCount = 0;
                    // If several memory arrays report MemoryDevices, the last one read sets
                    // slotsCount.
                    foreach (ManagementObject mObj in _physicalMemoryArraySearcher.Get())
                    {
                        memoryArrayCount++;
                        object memoryDevices = mObj["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            short memoryDevicesCount = Convert.ToInt16(memoryDevices);
                            QuaviNo_Ass1.W2Log("inside Phisical Memory_Array, \r\n\tloops counted till found " +
                                             "Obj-MemoryDevices=" + memoryArrayCount.ToString() + ", " +
                                             "slotsCount=" + memoryDevicesCount.ToString(), true);
                            // Sizes SortedArr below, so every slot index read from a Tag must be
                            // smaller than this count.
                            slotsCount = memoryDevicesCount;
                        }
                    }

                    // The search covers direct children of Container only; if that label is
                    // missing, indexing [0] throws and the catch returns the unavailable text.
                    Control[] lblSpeed = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    // The first row starts 4 pixels below that label's bottom edge.
                    int previousLblY = lblSpeed[0].Location.Y + lblSpeed[0].Size.Height + 4;
                    double totalGb = 0;
                    int rowNumber = 0;
                    Dictionary<int, string> tempDict = new Dictionary<int, string>();
                    // Indexed by slot number, so modules land in slot order whatever order WMI
                    // returns them in.
                    string[] SortedArr = new string[slotsCount];

                    foreach (ManagementObject mObj in _physicalMemorySearcher.Get())
                    {
                        if (mObj["Tag"] != null && !string.IsNullOrEmpty(mObj["Tag"].ToString()))
                        {
                            memoryTag = mObj["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", true);
                            goToNextStage = false;
                            break;
                        }
                        // Tag is split on spaces and its third word is the slot number: "Physical
                        // Memory 2" gives slot 2. A Tag with fewer than three words throws here
                        // and lands in the catch.
                        string[] strArray = memoryTag.Split(new char[] { ' ' });
                        if (strArray != null && !string.IsNullOrEmpty(strArray[2]))
                        {
                            // Capacity in gigabytes: 4294967296 bytes gives 4, and a 512 MB
                            // module 0.5.
                            double res = Convert.ToInt64(mObj["Capacity"]) / 1024.0 / 1024 / 1024;
                            // The numeric memory type code is stored with the row and later turned
                            // into text by General.CheckDDRTypeOf.
                            int memDDRTypeNum = Convert.ToInt32(mObj["MemoryType"].ToString());
                            totalGb = totalGb + res;
                            TotalMemAvailAmountGb = totalGb;
                            speed = "";
                            string itrDotClk = mObj["Speed"].ToString();
                            // A Speed of "66" is shown as "266"; every other speed is used as
                            // read.
                            if (itrDotClk.Equals("66"))
                            {
                                speed = "2";
                            }
                            speed += itrDotClk;
                            int slotIndex = Convert.ToInt16(memoryTag.Split(new char[] { ' ' })[2]);
                            // Each entry has the form "slot,capacity,speed,type": a 4 GB module at
                            // 1600 in slot 0 with type code 24 gives "0,4,1600,24".
                            tempDict[rowNumber] = string.Format("{0},{1},{2},{3}", slotIndex, Math.Round(res, 2), speed, memDDRTypeNum);
                            // A slot index at or above slotsCount throws here, which ends in the
                            // catch and the unavailable text.
                            SortedArr[slotIndex] = string.Format("{0},{1},{2},{3}", slotIndex, Math.Round(res, 2), speed, memDDRTypeNum);
                            rowNumber++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            goToNextStage = false;
                            break;
                        }
                    }
                    // use the sorted Slot Array and place controllers
                    if (goToNextStage)
                    {

                        // Labels are placed from the right edge of the container, with column X
                        // values worked out from its width.
                        int AtWidth = Container.Width;
                        var resKeyValuePairs = new List<Dictionary<int, string>>();
                        for (int k = 0; k < slotsCount; k++)
                        {
                            // Slots with no module get the Hebrew placeholder ending in "SN"; the
                            // placement loop below replaces "SN" with the row number.
                            if (SortedArr[k] == null)
                            {
                                SortedArr[k] = string.Format("{0} {1}", new object[] { "חריץ", "SN" });
                            }
                        }



                        rowNumber = 0;
                        var lineSetLst = new List<LablMemBankLineSet>();
                        foreach (string line in SortedArr)
                        {
                            // Every row after the first moves 16 pixels down from the previous
                            // one.
                            if (rowNumber > 0)
                            {
                                previousLblY = previousLblY + 16;
                            }
                            rowNumber++;
                            string txt = line;
                            string memSn = "";
                            string memSpeed = "";

                            LablMemBankLineSet lnset;
                            // A placeholder has no commas, so it splits into fewer than two parts;
                            // a module entry always has four.
                            if (txt.Split(new char[] { ',' }).Length < 2)
                            {
                                lnset = new LablMemBankLineSet(Container);
                                lnset.LBLTMP1.Width = 95;
                                lnset.LBLTMP2.Width = 115;
                                lnset.LBLTMP2.ForeColor = Color.Blue;
                                // rowNumber has already been incremented here, so the row number is
                                // 1-based: the third entry shows slot 3.
                                memSn = txt.Replace("SN", Convert.ToString(rowNumber));
                                // For a 400-pixel-wide container, the empty-slot pair lands at X
                                // 115 and 270.
                                lnset.LBLTMP2.Location = new Point(AtWidth - 75 - lnset.LBLTMP1.Width - lnset.LBLTMP2.Width, previousLblY);
                                lnset.LBLTMP1.Location = new Point(AtWidth - 35 - lnset.LBLTMP1.Width, previousLblY);
                                lnset.LBLTMP1.Text = memSn;
                                lnset.LBLTMP2.Text = "לא בשימוש";
                                lineSetLst.Add(lnset);

                            }
                            else
                            {

                                lnset = new LablMemBankLineSet(Container);
                                lnset.LBLTMP1.Width = 150;
                                lnset.LBLTMP2.Width = 170;

                                // Despite its name, memSn holds the capacity field (index 1);
                                // index 2 is the speed and index 3 the type code.
                                memSn = txt.Split(new char[] { ',' })[1];
                                memSpeed = txt.Split(new char[] { ',' })[2];
                                // For a 400-pixel-wide container, the occupied-slot pair lands at
                                // X 42 and 215.
                                lnset.LBLTMP2.Location = new Point(AtWidth - 38 - lnset.LBLTMP1.Width - lnset.LBLTMP2.Width, previousLblY);
                                lnset.LBLTMP1.Location = new Point(AtWidth - 35 - lnset.LBLTMP1.Width, previousLblY);
                                // The row number counts from 1 and equals the slot index plus one,
                                // because SortedArr is walked in slot order.
                                lnset.LBLTMP1.Text = "חריץ " + rowNumber + "     בשימוש עם " + memSn + "Gb";
                                string ddrType = General.CheckDDRTypeOf(Convert.ToInt32(txt.Split(new char[] { ',' })[3]));
                                lnset.LBLTMP2.Text = string.Format(" זיכרון במהירות {0} {1}Mhz", ddrType, memSpeed);
                                // Only the first label of occupied slots is handed back through
                                // resLBLLst; empty slots add nothing to it.
                                resLBLLst.Add(lnset.LBLTMP1);
                                lineSetLst.Add(lnset);
                                lnset.LBLTMP1.Show();
                                lnset.LBLTMP2.Show();
                            }
                        }


                        // Shows both labels of every row, including the empty-slot rows, which are
                        // not shown inside the loop.
                        foreach (LablMemBankLineSet lnset in lineSetLst)
                        {
                            lnset.LBLTMP1.Show();
                            lnset.LBLTMP2.Show();
                        }
                        // An empty string means the query finished. A Tag problem above logs,
                        // places no labels and returns the unavailable text below.
                        // TotalMemAvailAmountGb stays -1 if no module was read.
                        return "";
                    }
                }
                catch (Exception e)
                {
                    // Any exception during reading or placement is passed to QuaviNo_Ass1.W2Log;
                    // labels already created stay in Container.
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים" + "\r\n" + e.Message, false);
                }
            }

            // Returned for every path that did not reach the final placement step.
            return "נתוני זיכרון אינם זמינים";
        }
        //Sys.System
        public string GetCpuInfo()
        {
            string retres = "N/A";
            ManagementObjectSearcher cpuSearcher = new ManagementObjectSearcher("select * from Win32_Processor");
            ManagementObjectCollection ManObjReturnCollection = cpuSearcher.Get();
            // Returns the Name of the first processor object; "N/A" remains only when the query
            // returns no processors.
            foreach (ManagementObject cpuObj in ManObjReturnCollection)
            {
                foreach (PropertyData cpuProp in cpuObj.Properties)
                {
                    if (cpuProp.Name == "Name")
                    {
                        retres = cpuProp.Value.ToString();
                        return retres;
                    }
                }
            }
            return retres;
        }
        //Sys.System
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter timeCounter = new PerformanceCounter("System", "System Up Time");
                // The first reading only sets up the counter's sample; the second gives the
                // elapsed seconds that are converted below.
                timeCounter.NextValue();
                //Return a timespan based on the seconds returned
                return TimeSpan.FromSeconds((double)timeCounter.NextValue());
            }
            catch(Exception ex)
            {
                // Rethrows the exception to the caller; this method has no fallback value.
                throw ex;
            }
            
        }
    }
}
