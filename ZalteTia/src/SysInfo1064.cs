/*
 * Collects facts about the local Windows machine for a forms-based tool: registry values, drive
 * space, firewall and antivirus state, OS and hardware details, uptime, and a per-slot memory
 * layout drawn as labels into a GroupBox. Most lookups go to one of a few sources: RegValue over a
 * registry hive, WMI queries through System.Management, the firewall COM manager, environment
 * variables, the process list, or a performance counter. Higher-level methods build on lower ones;
 * for example, isSysResIsOn uses GetWindowsInfo, which in turn uses RegValue and the shared MPC
 * object. Failures mostly become null, false or a default text and are logged through
 * QuaviNo_Ass1.W2Log, while RegValue and IsLowSpaceDisk show a message box instead.
 */
namespace ZalteTia
{
using System.Net;
using System.IO; 
using System;
using System.Data;
using Microsoft.Win32;
using System.Management;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


    /// <summary>
    /// Its three fields are set when the instance is created and no method assigns them afterwards,
    /// so the methods can be called in any order.
    /// </summary>
    public class SysInfo1064
    {
        /// <summary>
        /// Full path of the system directory, captured once when the instance is created.
        /// </summary>
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// Take(1) keeps only the first character of the system directory, and string.Concat turns
        /// it back into a string, so "C:\Windows\system32" yields "C"; IsLowSpaceDisk passes this
        /// letter to HdInfo.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1)); //read Winos system drive from os Dir
        /// <summary>
        /// Visual Basic Computer object that GetWindowsInfo reads for the OS name, the OS version
        /// and total physical memory.
        /// </summary>
        Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

    
        /// <summary>
        /// Creates a new COM instance from the given CLSID on every call and casts it to INetFwMgr;
        /// the cast throws if the object does not implement that interface.
        /// </summary>
        public NetFwTypeLib.INetFwMgr GetFwMgr()
        {
            return (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID( new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }

        /// <summary>
        /// Reads the profile currently in effect from a freshly created manager, so each call goes
        /// through GetFwMgr again.
        /// </summary>
        public NetFwTypeLib.INetFwProfile GetProfile()
        {
            return this.GetFwMgr().LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Thin wrapper over Registry.GetValue, which takes a full key path starting with a hive
        /// name and returns defaultValue when the key exists but the value does not.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Maps the hive enum to its static root key, opens Key and returns the value as text. An
        /// absent subkey gives an empty string, while an absent value, an unmatched hive or any
        /// other exception shows the exception message in a message box and returns null, so
        /// callers must handle both "" and null.
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            RegistryKey BaseKey = null;
            string Value = "";
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    BaseKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    BaseKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    BaseKey = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    BaseKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    BaseKey = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    BaseKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    BaseKey = Registry.DynData;
                    break;
            }

            try
            {
                // OpenSubKey with a single argument opens the key for reading only.
                RegistryKey SubKey = BaseKey.OpenSubKey(Key);
                if (SubKey != null)
                    Value = SubKey.GetValue(ValueName).ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
            return Value;
        }

        /// <summary>
        /// Returns the first drive whose root name starts with DriveL, compared case-insensitively,
        /// or null through FirstOrDefault when none matches; "c" matches "C:\".
        /// </summary>
        public System.IO.DriveInfo HdInfo(string DriveL)
        {
            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Walks the drive list in system order and returns a position for the first drive whose
        /// letter equals DrivL, or -1 when none does. The position is the list index, less one when
        /// that entry is drive C and is not first: with A:\, C:\, D:\, "c" gives 0 and "d" gives 2;
        /// with C:\, D:\ they give 0 and 1.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int result = -1;
            int diskIndex = 0;
            var drives = System.IO.DriveInfo.GetDrives();
            for (int j = 0; j < drives.Length; j++) { 
                var d = drives[j];
                // diskIndex is reset from j on each pass, so the adjustment below applies only to
                // the C entry itself and is not carried to drives listed after it.
                diskIndex = j;
                string drive = d.Name.ToLower();
                if (drive.ToCharArray()[0].ToString().Equals("c") && j > 0) diskIndex--;
                if (drive.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))  return diskIndex; }
            return result;
        }

        /// <summary>
        /// Compares free space on the system drive, in whole gigabytes, with AlertLevel and returns
        /// true only when it is strictly lower; a drive that HdInfo cannot find gives false.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel,string PathtoLog)
        {
            if (this.HdInfo(this.SystemDriveL)!=null)
            {
                try
                {
                    // Integer division by 2^30 truncates, so 5.9 GB free becomes 5, which counts
                    // as low for an AlertLevel of 6 but not of 5. TotalFreeSpace counts all free
                    // space on the volume, regardless of the user's quota.
                    return (HdInfo(this.SystemDriveL).TotalFreeSpace / (1024 * 1024 * 1024) < AlertLevel);
                }
                catch (Exception e)
                {
                    // Any exception from the drive query is shown in a Hebrew message that
                    // includes the exception text, and the disk is then reported as not low.
                    MessageBox.Show("אין אות כונן כזו" + e);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects which license fact GetEsetLicenseInfo returns; only LI_ExpirationDate and
        /// LI_ExpirationNotifyDays have cases there, and every other member returns "N/A".
        /// </summary>
        public enum EsetI
        {
            ProductName,
            ProductVersion,
            AppDataDir,
            InstallDir,
            LI_UserName,
            LI_LicenseType,
            LI_ExpirationDate,
            LI_ExpirationNotifyDays
        };
        
        /// <summary>
        /// Reads license data from a fixed HKLM key and formats it. The notify-days case calls this
        /// method again for the expiration-date text and measures the gap from today.
        /// </summary>
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string PD = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    // A missing or non-numeric registry value leaves Days at 0, which gives the
                    // base date itself.
                    double Days = 0;
                    double.TryParse(this.RegValue
                        (RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo",
                        "ExpirationDate"), out Days);
                   // The stored number is treated as seconds after the 1970 base date, a
                   // Unix-style timestamp, and DateAdd with "s" adds them. For example, 86400
                   // lands one day after the base. The base is parsed with the current culture,
                   // and no time-zone conversion is made.
                   DateTime _1970 = Convert.ToDateTime("1970/01/01 00:00:00");
                    DateTime LimitDate = Microsoft.VisualBasic.DateAndTime.DateAdd("s", Days, _1970);
                    // The result is day-first text; the notify-days case parses it back with this
                    // exact pattern, so the two formats must stay the same.
                    PD = LimitDate.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int NotifyDays = 0;
                    // This parses the dd/MM/yyyy text made above with that format. Past expiry
                    // gives a negative count.
                    NotifyDays = DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract
                        (DateTime.Today).Days;
                    PD = NotifyDays.ToString();
                    break;
            }
            return PD;
        }

        // Gets the current firewall status
        public bool GetFirewall()
        {
             // Any failure while creating the COM manager or reading the profile returns false, so
             // false means either disabled or unreadable.
             try
             {
                return this.GetProfile().FirewallEnabled;
             }
             catch (System.Exception)
             {
                 return false;
             }
        }

        /// <summary>
        /// Resolves the host's own name and returns the text of the last address in its list. Null
        /// comes back when the list is empty or the lookup throws, and the error is logged.
        /// </summary>
        public string GetLanIPAddress()
        {
            string LAN_IP = null;
            try
            {
                IPAddress[] ipa = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                int ipalast = ipa.GetUpperBound(0);
                // Each pass overwrites LAN_IP, so only the final address in the list survives.
                for (int ip = 0; ip <= ipalast; ip++)
                {
                    LAN_IP = ipa[ip].ToString();
                }
            }
            catch (Exception exc)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + exc.Message, false);
            }
            return LAN_IP;
        }

        /// <summary>
        /// i selects the fact: 0 product ID, 1 system root, 2 OS name, 3 OS version, 4 service
        /// pack, 5 RAM in GB. Any other value returns null, as does any exception, which is logged.
        /// Values that come from RegValue can themselves be "" or null.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string returnVal;
            try
            {
                switch (i)
                {
                    case 0:
                        returnVal = RegValue(RegistryHive.LocalMachine, 
                            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        break;
                    case 1:
                        returnVal = RegValue(RegistryHive.LocalMachine, 
                            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        break;
                    case 2:
                        // windows name
                        returnVal = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:// version
                        returnVal = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:
                        //sp
                        returnVal = Environment.OSVersion.ServicePack;
                        break;
                    case 5:
                        // Total physical memory in bytes is divided by 2^30 and rounded to one
                        // decimal: 8589934592 gives "8" and 4000000000 gives "3.7". The decimal
                        // separator follows the current culture.
                        returnVal = Math.Round((Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1073741824.0), 1).ToString();
                        break;
                    default:
                        returnVal = null;
                        break;
                }
            }
            catch (Exception exc)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + exc.Message, false);
                returnVal = null;
            }
            return returnVal;
        }

        /// <summary>
        /// Chooses the value to read from the OS name: names containing "xp" or "server 2003" need
        /// DisableSR to equal "0", all others need RPSessionInterval to equal "1". A missing key or
        /// value gives false, because ?. yields null and Convert.ToString of null is empty.
        /// </summary>
        public bool isSysResIsOn()
        {
            //HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore
            //"RPSessionInterval" = "1" --> exists "DisableSR" = "0"
            RegistryKey sysResLocalMachineSoft = Registry.LocalMachine.OpenSubKey
                (@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore");
            // A null name from GetWindowsInfo becomes "", which makes the check below take the
            // non-XP branch.
            String windowsNameInfo = (GetWindowsInfo(2) ?? "").ToLower();
            //in XP
            if (windowsNameInfo.Contains("xp") | windowsNameInfo.Contains("server 2003"))
            {
                Object disableSR = sysResLocalMachineSoft?.GetValue("DisableSR");
                if (String.IsNullOrEmpty(Convert.ToString(disableSR))) return false;
                return disableSR.ToString().Equals("0");
            }
            else
            {
                //not XP
                Object rpSessionInterval = sysResLocalMachineSoft?.GetValue("RPSessionInterval");
                if (String.IsNullOrEmpty(Convert.ToString(rpSessionInterval))) return false;
                return rpSessionInterval.ToString().Equals("1");
            }
        }

        /// <summary>
        /// check if installed anti virus sofware
        /// with wmi sentenl the service wmi is unable to emit
        /// property productState value matching the current state
        /// so main method return value is the boolean resultant
        /// of isExists condition if True
        /// to avoid false negative
        /// </summary>
        /// <returns></returns>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            // Returns true when the WMI query yields at least one AntivirusProduct instance. Names
            // and up-to-date states are only logged and do not change the result. Connection and
            // query errors are not caught here and reach the caller.
            bool isExists = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            ConnectionOptions options = new ConnectionOptions();
            options.EnablePrivileges = true;
            options.Impersonation = ImpersonationLevel.Impersonate;
            ManagementScope mscope = new ManagementScope
                (@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, options);
            mscope.Connect();
            ObjectQuery query = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(mscope, query);
            // Get runs the query, and reading Count enumerates the result set.
            ManagementObjectCollection results = searcher.Get();
            String antivirusProductsNames = "";
            if (results.Count > 0)
            {
                isExists = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject mo in results)
                {
                    try
                    {
                        if (null != mo["displayName"])
                        {
                            Object name = mo["displayName"];
                            antivirusProductsNames += "\r\n\t==> " + name.ToString();
                        }
                        else
                        {
                            antivirusProductsNames += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception exc)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + exc.Message, true);
                    }

                    // The status stays "not up to date" unless productState equals one of the two
                    // literal codes below; any other code is logged with the default text.
                    String status = "NOT Up To Date !!!";
                    try
                    {
                        if (null != mo["productState"])
                        {
                            Object Antivirussoftwarestate = mo["productState"];
                            if (null != Antivirussoftwarestate)
                            {
                                if ((Antivirussoftwarestate.ToString().Equals("266240")) || (Antivirussoftwarestate.ToString().Equals("262144")))
                                {
                                    status = "it IS Up-To-Date (:";
                                }
                            }
                            // The status goes on the same line as the display name, while a
                            // missing productState starts a new line instead.
                            antivirusProductsNames += ",\t status: " + status;
                        }
                        else
                        {
                            antivirusProductsNames += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception exc)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + exc.Message, true);
                    }

                }
                QuaviNo_Ass1.W2Log(antivirusProductsNames, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return isExists;
        }

        /// <summary>
        /// Scans every service and returns the Started flag of the one named wuauserv. False is
        /// returned when that service is absent or a ManagementException occurs; other exception
        /// types propagate to the caller.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool AutoUpdates = false;
            try
            {
                ManagementObjectSearcher win32_Services = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Service");
                foreach (ManagementObject mo in win32_Services.Get())
                {
                    // The comparison is case-sensitive, so only the exact lowercase service name
                    // matches.
                    if (mo["Name"].ToString().Equals("wuauserv"))
                    {
                        return Convert.ToBoolean(mo["Started"]);
                    }
                }
            }
            catch (ManagementException exc)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + exc.Message, false);
            }
            return AutoUpdates;
        }

        /// <summary>
        /// Parses the CurrentVersion registry text with the invariant culture, so "6.1" reads as
        /// 6.1 under any locale. A null from RegValue converts to 0, while "" or non-numeric text
        /// throws a FormatException.
        /// </summary>
        public double GetWindowsVer()
        {
            //windows 7 -->win7ver
            return Convert.ToDouble(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Treats any non-empty PROCESSOR_ARCHITECTURE other than exactly "x86" as 64-bit, compared
        /// case-sensitively; a missing or empty variable gives false.
        /// </summary>
        public bool Is64bitOS()
        {
            //Get The Enviroment Data
            String envOsArc = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            //is ewqual 'Runtime Sys DLL 32bit Execution Context'
            return (String.IsNullOrEmpty(envOsArc) ? false : !envOsArc.Equals("x86"));
        }

        /// <summary>
        /// Returns the directory for 32-bit programs: ProgramFiles(x86) when Is64bitOS reports
        /// 64-bit, otherwise ProgramFiles; it is null if the chosen variable is not set.
        /// </summary>
        public string GetProgFiles32bit()
        {
            return (Is64bitOS()) ?
            Environment.GetEnvironmentVariable("ProgramFiles(x86)") : Environment.GetEnvironmentVariable("ProgramFiles");
        }

       

        /// <summary>
        /// Compares each running process name, lowercased and without extension, against a fixed
        /// list and returns the matching display name, or null when none is running; the result is
        /// logged either way. Later matches overwrite earlier ones, so when several listed
        /// processes run, the one that comes last in the process list decides the result.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path)
        {
            String AVSInstalled = null;
            try
            {
                Process[] processlist = Process.GetProcesses();
                for (int I = 0; I <= processlist.Length - 1; I++)
                {
                    String processName = processlist[I].ProcessName.ToLower();
                    if (processName.Equals("msseces")) { AVSInstalled = "Microsoft Security Essentials"; }
                    else if (processName.Equals("avgrsx")) AVSInstalled = "AVG";
                    else if (processName.Equals("avgtray")) AVSInstalled = "AVG";
                    else if (processName.Equals("avgcsrvx")) AVSInstalled = "AVG";
                    else if (processName.Equals("avgwdsvc")) AVSInstalled = "AVG";
                    else if (processName.Equals("avastsvc")) AVSInstalled = "Avast";
                    else if (processName.Equals("avastui")) AVSInstalled = "Avast";
                    else if (processName.Equals("avgnt")) AVSInstalled = "Avira Antivir";
                    else if (processName.Equals("avguard")) AVSInstalled = "Avira Antivir";
                    else if (processName.Equals("avshadow")) AVSInstalled = "Avira Antivir";
                    else if (processName.Equals("sched")) AVSInstalled = "Avira Antivir";
                }
            }
            catch (Exception Exc)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + Exc.Message, false);
            }
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + AVSInstalled, false);
            return AVSInstalled;
        }

        /// <summary>
        /// Gets the memory slots information from the system and shows
        /// a line of labels per slot in the container.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount,
            out double TotalMemAvailAmountGb,
            out List<Label> resLBLLst) 
        {
            // The out parameters are set first so they hold defined values on every exit: 0 slots,
            // -1 GB and an empty label list. TotalMemAvailAmountGb stays -1 if no module is read.
            slotsCount = 0;
            TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();
           List<Label> tmpLst= new List<Label>();
            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;

            //Try getting the WMI Objs
            bool continueMemInfo = true;
            // Constructing a searcher only stores the scope and query; WMI is contacted when Get
            // is called in the block below, so query failures surface there and reach its catch.
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                memArraySearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null)
                {
                    continueMemInfo = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 1: OK", true);

                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                memModuleSearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null)
                {
                    continueMemInfo = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception exc)
            {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + exc.Message, true);
            }
            
            if (continueMemInfo)
            {
                //Set Up Memory Information
                try
                {
                    String speed = String.Empty, Threads = String.Empty,
                        Cores = String.Empty, tag = String.Empty;
                    int arrayCount = 0;
                    // slotsCount is overwritten for each memory array, so with several arrays the
                    // MemoryDevices count of the last one is used.
                    foreach (ManagementObject mo in memArraySearcher.Get())
                    {
                        arrayCount++;
                        if (null != mo["MemoryDevices"])
                        {
                            Object memoryDevices = mo["MemoryDevices"];
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }

                    }

                    //start printing info process 
                    //find the pos for the mem bank ___Lines
                    Control[] Ctl = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    // Rows start 4 px below the label named LBL_SYSINFO_TotalRam_Heb, which must
                    // be a direct child of Container; Find with false does not search nested
                    // controls, and an empty result makes Ctl[0] throw.
                    int lblLineYpos = Ctl[0].Location.Y + Ctl[0].Size.Height + 4;
                    // get the totalGb setup
                    double totalGb = 0, capacityGb;
                    //start lst index from 0, otherwise ommiting memory slots information
                    int lineNo = 0;
                    Dictionary<int, string> arr_memSlotSizes = new Dictionary<int, string>();
                    // Holds one entry per slot counted by the array query, indexed by the slot
                    // position taken from each module's Tag.
                    string[] arr_memSN = new string[slotsCount];

                    foreach (ManagementObject mo in memModuleSearcher.Get())
                        {
                            #region notice BOC
                            // Tag must be non-empty and have at least three space-separated words;
                            // the third word is the slot number, so "Physical Memory 2" gives 2. A
                            // failed check stops the module loop, and the method then returns the
                            // unavailable text.
                            if (mo["Tag"] != null && !String.IsNullOrEmpty(mo["Tag"].ToString()))
                            {
                                tag = mo["Tag"].ToString();
                            }
                            else
                            {
                                QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched",true);
                                continueMemInfo = false; break;        
                            }
                            String[] tagWords = tag.Split(' ');
                            if (tagWords == null || String.IsNullOrEmpty(tagWords[2]))
                            {
                                QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched",true);
                                continueMemInfo = false;
                                break;
                            }
                            #endregion notice EOC
                            
                            // Division by 2^30 gives gigabytes: 4294967296 bytes gives 4, and a
                            // 512 MB module 0.5.
                            capacityGb = (Convert.ToInt64(mo["Capacity"])) / 1073741824.0;
                            int DDRType = (Convert.ToInt32((mo["MemoryType"]).ToString()));
                            totalGb = totalGb + capacityGb;
                            TotalMemAvailAmountGb = totalGb;

                            // A reported speed of "66" is shown as "266"; every other speed is
                            // used as reported.
                            speed = ((mo["Speed"]).ToString().Equals("66") ? "2" : "") + (mo["Speed"]).ToString();
                          
                            int MemPos = Convert.ToInt16(tag.Split(' ')[2]);

                            // Each record reads "position,capacity rounded to 2
                            // places,speed,memory type", for example "0,4,1600,24".
                            arr_memSlotSizes[lineNo] = string.Format("{0},{1},{2},{3}",
                                MemPos, Math.Round(capacityGb,2), speed,DDRType);

                            // MemPos must lie from 0 to slotsCount-1; a larger number throws, and
                            // the outer catch returns the unavailable text.
                            arr_memSN[MemPos] = 
                                string.Format("{0},{1},{2},{3}", MemPos,
                                Math.Round(capacityGb, 2), speed, DDRType);

                            lineNo++;
                        }
                    if (continueMemInfo)
                    {

                        int UIWindWidth = Container.Width;
                        List<Dictionary<int, String>> resSlotsInfo =
                            new List<Dictionary<int, String>>();

                        for (int i = 0; i < slotsCount; i++)
                        {
                            // Slots that no module claimed get a placeholder of a Hebrew word and
                            // "SN" with no comma; the comma count below is what separates empty
                            // slots from filled ones.
                            if (arr_memSN!=null && arr_memSN[i]==null)
                                arr_memSN[i] = String.Format("{0} {1}", "חריץ", "SN");
                        }

                        lineNo = 0;

                        List<LablMemBankLineSet> LMBLLst = new List<LablMemBankLineSet>();
                        // Rows follow slot-position order because arr_memSN is indexed by
                        // position, and lineNo counts from 1 for display.
                        foreach(var slotLine in arr_memSN)
                        {
                            //Move The Next Ram Info line 16px down
                            if (lineNo > 0) { lblLineYpos += 16; }
                            lineNo++;

                            String freq, siz;
                            LablMemBankLineSet LMBL;
                            //memory that is not used
                            if (slotLine.Split(',').Length < 2)
                            {
                                LMBL = new LablMemBankLineSet(Container);

                                LMBL.LBLTMP1.Width = 95;
                                LMBL.LBLTMP2.Width = 115;

                                LMBL.LBLTMP2.ForeColor = System.Drawing.Color.Blue;

                                //this text
                                String slotText = slotLine.Replace("SN", lineNo.ToString());
                                // Positions are measured from the container's right edge: with a
                                // width of 500, LBLTMP1 starts at 500-35-95 = 370 and LBLTMP2 at
                                // 500-75-95-115 = 215.
                                LMBL.LBLTMP2.Location = new System.Drawing.Point
                                    (UIWindWidth - 75 - LMBL.LBLTMP1.Width - LMBL.LBLTMP2.Width, lblLineYpos);

                                LMBL.LBLTMP1.Location = new System.Drawing.Point
                                    (UIWindWidth - 35 - LMBL.LBLTMP1.Width, lblLineYpos);

                                LMBL.LBLTMP1.Text = slotText;
                                LMBL.LBLTMP2.Text = "לא בשימוש";
                                LMBLLst.Add(LMBL);


                                continue;
                            }

                            //memory that is used
                            LMBL = new LablMemBankLineSet(Container);
                           
                            LMBL.LBLTMP1.Width = 150;
                            LMBL.LBLTMP2.Width = 170;

                            // Rows for used slots have wider labels: with a width of 500, LBLTMP2
                            // starts at 500-38-150-170 = 142 and LBLTMP1 at 500-35-150 = 315.
                            LMBL.LBLTMP2.Location = new System.Drawing.Point
                                (UIWindWidth - 38 - LMBL.LBLTMP1.Width - LMBL.LBLTMP2.Width, lblLineYpos);

                            LMBL.LBLTMP1.Location = new System.Drawing.Point
                                (UIWindWidth - 35 - LMBL.LBLTMP1.Width, lblLineYpos);

                            // Fields 1 and 2 of the record are capacity and speed; field 3, the
                            // numeric memory type, is passed to General.CheckDDRTypeOf, and its
                            // result becomes the type text.
                            siz = slotLine.Split(',')[1];
                            freq = slotLine.Split(',')[2];

                            LMBL.LBLTMP1.Text = "חריץ "+lineNo + "     בשימוש עם "+siz + "Gb";
                            String memTypeText = General.CheckDDRTypeOf(Convert.ToInt32(slotLine.Split(',')[3]));
                            LMBL.LBLTMP2.Text = String.Format(" זיכרון במהירות {0} {1}Mhz", memTypeText, freq);
                            // Only the first label of each used slot goes into resLBLLst;
                            // placeholder rows are not added.
                            resLBLLst.Add(LMBL.LBLTMP1);
                            LMBLLst.Add(LMBL);

                            LMBL.LBLTMP1.Show();
                            LMBL.LBLTMP2.Show();

                        }

                        // Shows every row, including placeholder rows, which the loop above did
                        // not show.
                        foreach (LablMemBankLineSet LMBLSet in LMBLLst)
                        {
                            LMBLSet.LBLTMP1.Show();
                            LMBLSet.LBLTMP2.Show();
                        }
                        

                        // This returns an empty string on success. When a bad Tag stopped the bank
                        // loop, no labels are drawn and the unavailable text is returned.
                        return "";
                    }
                }
                catch (Exception exc)
                {
                    // Any exception in the reading or drawing steps is logged and falls through to
                    // the unavailable text; labels already created stay on the container, since
                    // setting Parent added them.
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים" + "\r\n"+exc.Message, false);
                }
            }
            return "נתוני זיכרון אינם זמינים";
        }

        /// <summary>
        /// Returns the Name property of the first processor that WMI reports, or "N/A" when there
        /// is none; WMI errors are not caught here.
        /// </summary>
        public String GetCpuInfo()
        {
           string returnVal = "N/A";
           ManagementObjectSearcher managementObjectSearcher =
                new ManagementObjectSearcher("select * from Win32_Processor");
            foreach ( ManagementBaseObject managementBaseObject in managementObjectSearcher.Get() )
            {
                foreach ( PropertyData propertyData in ((ManagementObject)managementBaseObject).Properties )
                {
                    if (propertyData.Name == "Name")
                    {
                        returnVal = propertyData.Value.ToString();
                        return returnVal;
                    }
                }
            }
            return returnVal;
        }

       

        /// <summary>
        /// The first NextValue call only takes the initial sample; the second returns the elapsed
        /// seconds, which become a TimeSpan. Any exception is rethrown to the caller unchanged.
        /// </summary>
        public TimeSpan SystemUpTime()
        {
            try
            {
                var upTimeSpan = new PerformanceCounter("System", "System Up Time");
                upTimeSpan.NextValue();

                return TimeSpan.FromSeconds(upTimeSpan.NextValue());
            }
            catch
            {
                throw;
            }
        }


        #region DOCK UNDOCK EVERY LINE

        /// <summary>
        /// A pair of labels forming one memory row. The constructor sets Parent, which adds both
        /// labels to Container's controls, and fixes their height at 13 px; GetMemoryBanksAvailable
        /// sets width, position and text.
        /// </summary>
        public class LablMemBankLineSet
        {
            public Label LBLTMP1, LBLTMP2;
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
     

        #endregion

    }
}
