/*
 * Gathers Windows system details for display and logging. It reads registry values, system drive
 * space, firewall state through a COM object, and WMI data on antivirus products, the update
 * service, the CPU and memory modules, and it builds WinForms labels describing each RAM slot.
 * RegValue is the shared registry reader for the licence, Windows-info and version methods. HdInfo
 * feeds IsLowSpaceDisk, GetWindowsInfo feeds isSysResIsOn, and Is64bitOS feeds GetProgFiles32bit.
 * Errors are handled in three ways: some methods show a message box, some log through
 * QuaviNo_Ass1.W2Log and return a fallback, and some let the exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms; 
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using NetFwTypeLib;
using Microsoft.VisualBasic;

namespace ZalteTia 
{
    /// <summary>
    /// Instance state is limited to three fields set at construction: WinOsDir, SystemDriveL and
    /// MPC. Every method reads live system data on each call and caches nothing.
    /// </summary>
    public class SysInfo864
    {

        /// <summary>
        /// Selects the item GetEsetLicenseInfo reports. Only LI_ExpirationDate and
        /// LI_ExpirationNotifyDays produce a value; every other member makes that method return
        /// "N/A".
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
        }

        /// <summary>
        /// Pairs the two labels that form one RAM-slot row in GetMemoryBanksAvailable. The first
        /// label holds the slot text and the second holds the usage or speed text.
        /// </summary>
        public class LablMemBankLineSet
        {
            public Label LBLTMP1;
            public Label LBLTMP2;

            public LablMemBankLineSet(GroupBox Container)
            {
                LBLTMP1 = new Label();
                LBLTMP2 = new Label();
                // Setting Parent adds each label to the group box's Controls collection, so the
                // label appears there once it is shown. The 13-pixel height fits inside the
                // 16-pixel row step used by GetMemoryBanksAvailable.
                LBLTMP1.Parent = Container;
                LBLTMP2.Parent = Container;
                LBLTMP1.Height = 13;
                LBLTMP2.Height = 13;
            }
        }
        /// <summary>
        /// Creates the COM object registered under this CLSID and casts it to INetFwMgr. Every call
        /// creates a new instance, and creation failures are thrown to the caller.
        /// </summary>
        public NetFwTypeLib.INetFwMgr GetFwMgr()
        {
            return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(
                new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }

        /// <summary>
        /// Returns the firewall profile currently in force, through a freshly created manager. Any
        /// COM exception propagates; GetFirewall is the caller that catches it.
        /// </summary>
        public NetFwTypeLib.INetFwProfile GetProfile()
        {
            return GetFwMgr().LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Passes straight through to Registry.GetValue, so keyName must begin with a full root
        /// name such as HKEY_LOCAL_MACHINE. The call returns null when the key does not exist and
        /// defaultValue when only the value is missing.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Returns the value as text, "" when the subkey does not exist, and null after any
        /// exception. Numeric values come back as decimal text, so a DWORD of 1 gives "1".
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            RegistryKey oreghive = null;
            string returnval = "";
            // A hive value not listed here leaves oreghive null. OpenSubKey then throws inside the
            // try below, so the result is a message box and null.
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    oreghive = Microsoft.Win32.Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    oreghive = Microsoft.Win32.Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    oreghive = Microsoft.Win32.Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    oreghive = Microsoft.Win32.Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    oreghive = Microsoft.Win32.Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    oreghive = Microsoft.Win32.Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    oreghive = Microsoft.Win32.Registry.DynData;
                    break;
            }

            try
            {
                RegistryKey orkey = oreghive.OpenSubKey(Key);
                if (orkey != null)
                {
                    // When the key exists but the value does not, GetValue yields null and
                    // ToString throws. The catch then turns that into a message box and a null
                    // result.
                    returnval = orkey.GetValue(ValueName).ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception shows a modal message box, so the call blocks until the user
                // dismisses it.
                MessageBox.Show(ex.Message);
                returnval = null;
            }
            return returnval;

        }

        /// <summary>
        /// Returns the first drive whose root name starts with DriveL, compared case-insensitively,
        /// or null when none matches (FirstOrDefault). For example, "c" matches "C:\".
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {


            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower()))).FirstOrDefault();
            }
            return null;
        }


        /// <summary>
        /// Returns a position for the drive letter DrivL among DriveInfo.GetDrives(), or -1 when no
        /// drive matches. DrivL must be a single letter, because only the first character of each
        /// root name is compared. With drives A:\, C:\ and D:\, "c" gives 0 and "d" gives 2.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int retF = -1;
            int indx = 0;
            DriveInfo[] drives = DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
                {

                    indx = i;

                    string lab = drives[i].Name.ToLower();
                    // Only a "c" drive that is not first in the list moves down one position.
                    // Every other drive keeps its raw array index.
                    if((lab.ToCharArray()[0].ToString().Equals("c")) && ((i)>0))
                    {
                        indx--;
                    }

                    if (lab.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                    {
                        return indx;
                    }
                 

                }
                return retF;
            }
            /// <summary>
            /// Holds the full system directory path, for example C:\Windows\system32.
            /// </summary>
            public string WinOsDir = Environment.SystemDirectory;
          /// <summary>
          /// Take(1) yields the path's first character, which Concat turns into a string, so
          /// C:\Windows\system32 gives "C". HdInfo and IsLowSpaceDisk use this value.
          /// </summary>
          public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));
        /// <summary>
        /// Compares the system drive's free space, in whole gigabytes, with AlertLevel. It returns
        /// false when the drive is not found or when reading it throws.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog) //path to log never in use!
        {
           if (HdInfo(SystemDriveL) == null)
               return false;
           try
           {

               // The division is integer division, so the fraction is dropped. For example, 5.7 GB
               // free becomes 5, and with AlertLevel 6 the method returns true.
               return (((HdInfo(SystemDriveL).TotalFreeSpace) / (1024 * 1024 * 1024)) < AlertLevel);
           }
           catch(Exception ex)
           {
               MessageBox.Show("אין אות כונן כזו" + ex);
               return false;
           }
        }
        /// <summary>
        /// Shared by GetWindowsInfo cases 2, 3 and 5 for the OS name, version and total physical
        /// memory.
        /// </summary>
        private Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();


        /// <summary>
        /// Only the two expiration items are computed; every other item returns the initial "N/A".
        /// The notify-days case calls this method again for the date and parses that text back.
        /// </summary>
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string strResVal = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    double dblTmp = 0;
                    // When the registry key or value is missing, RegValue returns "" or null.
                    // TryParse then fails and dblTmp stays 0.
                    double.TryParse(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate"), out dblTmp);
                    // The value is treated as seconds after the 1970 epoch. For example, 86400
                    // gives 02/01/1970, and a failed parse gives 01/01/1970.
                    DateTime dtTmp = Microsoft.VisualBasic.DateAndTime.DateAdd("s", dblTmp, "1970/01/01 00:00:00");
                    // In this format "/" is replaced by the current culture's date separator. The
                    // ParseExact call below also uses the current culture (null provider), so the
                    // two stay consistent.
                    strResVal = dtTmp.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int intTmp = 0;
                    // This parses the dd/MM/yyyy text produced above with that format. A
                    // negative result means the licence has already expired.
                    intTmp = (DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today)).Days;
                    strResVal = intTmp.ToString();
                    break;
                case EsetI.LI_LicenseType:
                    break;
                case EsetI.LI_UserName:
                    break;
                case EsetI.InstallDir:
                    break;
                case EsetI.AppDataDir:
                    break;
                case EsetI.ProductName:
                    break;
                case EsetI.ProductVersion:
                    break;
                default:
                    break;
            }
            return strResVal;
        }
        #region  OS
        /// <summary>
        /// Returns the current profile's FirewallEnabled flag. Any exception, such as a failure to
        /// create the COM object, gives false.
        /// </summary>
        public bool GetFirewall()
        {
            bool retF = false;
            try
            {
                retF = Convert.ToBoolean(GetProfile().FirewallEnabled);
                return retF;
            }
            catch (Exception)
            {
                return retF;
            }

        }
        #endregion
        #region  GetLANIPAdress
        /// <summary>
        /// Resolves the local host name and returns the text of the last address in its list. It
        /// returns null when the list is empty or the lookup throws, and a failure is logged.
        /// </summary>
        public string GetLanIPAddress() 
        {
            string tmp = null;
            try
            {
                IPAddress[] addrArray = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                // Each pass overwrites tmp, so only the final entry of AddressList survives.
                foreach (var IpAdr in addrArray)
                {
                    tmp = IpAdr.ToString();
                }
            }
            catch(Exception ex) { QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false); }
            
            return tmp;
        }
        #endregion
        #region  WindowsInfo
        /// <summary>
        /// Selects the item by index: 0 is the product ID, 1 is the system root, 2 is the OS full
        /// name, 3 is the OS version, 4 is the service pack and 5 is total RAM in GB. Any other
        /// index, or any exception (which is logged), gives null.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string retS ;
            try
            {
                switch (i)
                {
                    case 0:
                        retS = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        break;
                    case 1:
                        retS = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        break;
                    case 2:
                        // The edition word is shortened, so a name ending in "Professional" ends
                        // in "Pro" instead.
                        retS = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:
                        retS = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:
                        retS = Environment.OSVersion.ServicePack;
                        break;
                    case 5:
                        // The byte count is divided by 1024³ and rounded to one decimal. For
                        // example, 8589934592 bytes gives 8, and 4294967296 bytes gives 4.
                        double totalRamGb = (Math.Round((Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1073741824.0), 1));
                        retS = totalRamGb.ToString();
                        break;
                    default:
                        retS = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                retS = null;
            }
            return retS;
        }
        #endregion

        #region  OS Services
        /// <summary>
        /// Reports System Restore as on by reading a value under the SystemRestore key. Which value
        /// it reads depends on whether the OS name from GetWindowsInfo(2) mentions XP or Server
        /// 2003.
        /// </summary>
        public bool isSysResIsOn()
        {
            RegistryKey systemRestoreKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\SystemRestore", false);
            // GetWindowsInfo returns null on failure, read as no name. If the SystemRestore
            // key or value is missing, the value reads as "" and gives false.
            string osVersion = (GetWindowsInfo(2) ?? "").ToLower();
            string retS;
            // On these older systems DisableSR equal to "0" means on. On all other systems
            // RPSessionInterval equal to "1" means on, and any other text gives false.
            if (osVersion.Contains("xp") || osVersion.Contains("server 2003"))
            {
                retS = Convert.ToString(systemRestoreKey?.GetValue("DisableSR"));
                if (string.IsNullOrEmpty(retS))
                {
                    return false;
                }

                return retS.Equals("0");
            }
            else
            {
                retS = Convert.ToString(systemRestoreKey?.GetValue("RPSessionInterval"));
                if (string.IsNullOrEmpty(retS))
                {
                    return false;
                }

                return retS.Equals("1");
            }
        }

        /// <summary>
        /// Returns true when the security-center namespace lists at least one antivirus product,
        /// and logs each product's name and status. Exceptions from Connect or the query are not
        /// caught here and reach the caller.
        /// </summary>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            bool RetF = false;
            ConnectionOptions opt = new ConnectionOptions();
            opt.EnablePrivileges = true;
            opt.Impersonation = ImpersonationLevel.Impersonate;

            // CenterType is appended to the namespace name, so "2" queries root\SecurityCenter2
            // and "" queries root\SecurityCenter.
            ManagementScope scope = new ManagementScope(@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, opt);
            scope.Connect();
            ObjectQuery query = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

            ManagementObjectCollection wmiObj = searcher.Get();
            string prodName = "";
            // The result depends only on the count. Failures while reading individual properties
            // are logged and do not change RetF.
            if (wmiObj.Count > 0)
            {
                RetF = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject Obj in wmiObj)
                {
                    try
                    {
                        if (Obj["displayName"] != null)
                        {
                            Object resObj = Obj["displayName"];
                            prodName += "\r\n\t==> " + resObj.ToString();
                        }
                        else
                        {
                            prodName += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ex.Message, true);
                    }
                    // Only the productState values 266240 and 262144 replace this default text.
                    // Any other value is reported with the default status.
                    string state = "NOT Up To Date !!!";
                    try
                    {
                        if (Obj["productState"] != null)
                        {
                            Object resObj = Obj["productState"];
                            if (resObj != null)
                            {
                                if (resObj.ToString().Equals("266240") ||
                                    resObj.ToString().Equals("262144"))
                                {
                                    state = "it IS Up-To-Date (:";
                                }
                            }
                            prodName += ",\t status: " + state;
                        }
                        else
                        {
                            prodName += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ex.Message, true);
                    }
                }
                // All product lines are written as a single log entry after the loop.
                QuaviNo_Ass1.W2Log(prodName, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return RetF;
        }
        /// <summary>
        /// Returns the Started flag of the service named wuauserv. It returns false when that
        /// service is absent or a ManagementException occurs; other exception types propagate.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool RetF = false;
            try
            {
                ManagementObjectSearcher wmiObj = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");
                foreach (ManagementObject Obj in wmiObj.Get())
                {
                    if (Obj["Name"].ToString().Equals("wuauserv"))
                    {
                        return Convert.ToBoolean(Obj["Started"]);
                    }
                }
            }
            catch (ManagementException ex)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message, false);
            }
            return RetF;
        }

        /// <summary>
        /// For example, a CurrentVersion of "6.1" gives 6.1. A missing key makes RegValue return
        /// "", which fails conversion.
        /// </summary>
        public double GetWindowsVer()
        {
            // This throws when the value cannot be converted to a double; a dot is the decimal
            // separator whatever the culture.
            return (Convert.ToDouble(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                                             "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture));
        }

        public bool Is64bitOS()
        {
            string processorArch;
            processorArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            // This returns true when PROCESSOR_ARCHITECTURE is set and is not "x86", so GetProgFiles32bit
            // depends on that exact result.
            return ((!String.IsNullOrEmpty(processorArch)) && (!processorArch.Equals("x86")));
        }


        /// <summary>
        /// Returns the value of the matching environment variable, or null when that variable is
        /// not set.
        /// </summary>
        public string GetProgFiles32bit()
        {
            if (Is64bitOS())
                return Environment.GetEnvironmentVariable(@"ProgramFiles(x86)");
            else
                return Environment.GetEnvironmentVariable(@"ProgramFiles");
        }
        #endregion
        #region FreeAntivirus
        /// <summary>
        /// Scans all running processes for known process names and maps each to a product label.
        /// Later matches overwrite earlier ones, so the result comes from the last matching process
        /// in GetProcesses order. It is null when nothing matches, and the outcome is logged either
        /// way.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path)
        {
            string retS = null ;
            try
            {
                Process[] sysProccesses = Process.GetProcesses();
                for (int i = 0; i < sysProccesses.Length; i++)
                {
                    string procName = sysProccesses[i].ProcessName.ToLower();
                    if (procName.Equals("msseces"))
                    {
                        retS = "Microsoft Security Essentials";
                    }
                    else if (procName.Equals("avgrsx"))
                    {
                        retS = "AVG";
                    }
                    else if (procName.Equals("avgtray"))
                    {
                        retS = "AVG";
                    }
                    else if (procName.Equals("avgcsrvx"))
                   {
                       retS = "AVG";
                   }
                   else if (procName.Equals("avgwdsvc"))
                   {
                       retS = "AVG";
                   }


                    else if (procName.Equals("avastsvc"))
                    {
                        retS = "Avast";
                    }

                    else if (procName.Equals("avastui"))
                    {
                        retS = "Avast";
                    }


                    else if (procName.Equals("avgnt"))
                    {
                        retS = "Avira Antivir";
                    }

                    else if (procName.Equals("avguard"))
                    {
                        retS = "Avira Antivir";
                    }

                    else if (procName.Equals("avshadow"))
                    {
                        retS ="Avira Antivir";
                    }
                    else if (procName.Equals("sched"))
                    {
                        retS = "Avira Antivir";
                    }
                }
              }
            catch(Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }

            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + retS, false);
            return retS;
        }
        #endregion
        #region RAM Slots
        /// <summary>
        /// Builds one label row per RAM slot inside Container and sets three out values: the slot
        /// count, the total installed GB, and the first label of each used slot. It returns "" when
        /// the rows were built and the Hebrew fallback text otherwise.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {

            // Out values must be set before any early exit. TotalMemAvailAmountGb stays -1 when no
            // module is processed.
            slotsCount = 0; TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();

            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;
            bool success = true;

            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null)
                {
                    success = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                  QuaviNo_Ass1.W2Log("Step 1: OK", true);
                
                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null)
                {
                    success = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ex.Message,true);
            }
            if(success)
            {
                try
                {
                    string speedStr = string.Empty;
                    string tag = string.Empty;
                    // When several memory arrays exist, the MemoryDevices value of the last one
                    // read wins.
                    foreach (ManagementObject Obj in memArraySearcher.Get())
                    {
                        Object memoryDevices = Obj["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }

                    }

                    // Container must hold a direct child named LBL_SYSINFO_TotalRam_Heb. If it
                    // does not, indexing [0] throws, which the catch below turns into the fallback
                    // text. Rows start 4 pixels below that label.
                    Control[] totalRamLabels = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    int rowTop = totalRamLabels[0].Location.Y + totalRamLabels[0].Size.Height + 4;
                    double totalMem = 0;
                    int lineNo = 0;
                    // A module whose slot index is not below slotsCount throws on assignment, and
                    // the whole method then returns the fallback text.
                    string[] slotLines = new string[slotsCount];

                    foreach (ManagementObject Obj in memModuleSearcher.Get())
                    {
                        if( (Obj["Tag"] != null) && (!String.IsNullOrEmpty(Obj["Tag"].ToString())) )
                        {
                            tag = Obj["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", true);
                            success=false;
                            break;
                        }
                        // The third space-separated word is the slot index. For example, "Physical
                        // Memory 2" gives slot 2, while a tag with fewer than three words throws
                        // and leads to the fallback.
                        string[] tagWords = tag.Split(' ');
                        if ((tagWords != null) && (!String.IsNullOrEmpty(tagWords[2])))
                        {
                            var capacityBytes = Convert.ToInt64(Obj["Capacity"]);
                            double capacityGb = (capacityBytes / (1024.0 * 1024 * 1024));
                            int MemTypeD = Convert.ToInt32(Obj["MemoryType"].ToString());
                            totalMem += capacityGb;
                            TotalMemAvailAmountGb = totalMem;
                            // A reported speed of 66 is turned into "266"; every other speed is
                            // kept as reported.
                            speedStr = Obj["Speed"].ToString().Equals("66") ? "2" + Obj["Speed"] : Obj["Speed"].ToString();
                            int slotIdx = Convert.ToInt16(tag.Split(' ')[2]);

                            // Each line holds index, GB rounded to two places, speed and memory
                            // type. For example, an 8589934592-byte module in slot 1 at 2400 with
                            // type 0 gives "1,8,2400,0".
                            slotLines[slotIdx] = String.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speedStr, MemTypeD);
                            lineNo++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            success = false;
                            break;
                        }
                    }
                    if (success)
                    {
                        int containerWidth = Container.Width;  
                        for (int i = 0; i < slotsCount; i++)
                        {
                            // Empty slots get text without commas that contains the SN token,
                            // which sends them into the "not in use" branch below.
                            if ((slotLines != null) && (slotLines[i] == null))
                                slotLines[i] = String.Format("{0} {1}", "חריץ", "SN");
                        }
                        lineNo = 0;
                        List<LablMemBankLineSet> LablsMemBankLineLst = new List<LablMemBankLineSet>();
                        foreach (string memCell in slotLines)
                        {
                            if (lineNo > 0)
                            {
                                // Each row after the first is placed 16 pixels lower.
                                rowTop += 16;
                            }
                            lineNo++;
                            string memSize = "";
                            string memSpeed = "";

                            if (memCell.Split(',').Length < 2)
                            {
                                LablMemBankLineSet lblTmpLine = new LablMemBankLineSet(Container);
                                lblTmpLine.LBLTMP1.Width = 95;
                                lblTmpLine.LBLTMP2.Width = 115;
                                lblTmpLine.LBLTMP2.ForeColor = Color.Blue;
                                // SN becomes the 1-based row number, so the third slot reads 3.
                                memSize = memCell.Replace("SN", lineNo.ToString());
                                // Labels are right-aligned from the container's width. With width
                                // 400, LBLTMP1 sits at x 270 and LBLTMP2 at x 115.
                                lblTmpLine.LBLTMP2.Location = new Point(containerWidth - 75 - lblTmpLine.LBLTMP1.Width - lblTmpLine.LBLTMP2.Width, rowTop);
                                lblTmpLine.LBLTMP1.Location = new Point(containerWidth - 35 - lblTmpLine.LBLTMP1.Width,rowTop);
                                lblTmpLine.LBLTMP1.Text = memSize;
                                lblTmpLine.LBLTMP2.Text = "לא בשימוש";
                                
                                LablsMemBankLineLst.Add(lblTmpLine);
                            }

                            else
                            {
                                LablMemBankLineSet lblTmpLine = new LablMemBankLineSet(Container);
                                lblTmpLine.LBLTMP1.Width = 150;
                                lblTmpLine.LBLTMP2.Width = 170;
                                memSize = memCell.Split(',')[1];
                                memSpeed = memCell.Split(',')[2];
                                // With width 400, the wider used-slot labels place LBLTMP1 at x
                                // 215 and LBLTMP2 at x 42.
                                lblTmpLine.LBLTMP2.Location = new Point(containerWidth - 38 - lblTmpLine.LBLTMP1.Width - lblTmpLine.LBLTMP2.Width, rowTop);
                                lblTmpLine.LBLTMP1.Location = new Point(containerWidth - 35 - lblTmpLine.LBLTMP1.Width, rowTop);
                                lblTmpLine.LBLTMP1.Text = "חריץ " + lineNo + "     בשימוש עם " + memSize + "Gb" ;
                                string MemtechVal = "";

                                lblTmpLine.LBLTMP2.Text = string.Format(" זיכרון במהירות {0} {1}Mhz", MemtechVal, memSpeed);
                                // Only the first label of used slots is handed back to the caller;
                                // unused rows are not included.
                                resLBLLst.Add(lblTmpLine.LBLTMP1);
                                LablsMemBankLineLst.Add(lblTmpLine);
                                lblTmpLine.LBLTMP1.Show();
                                lblTmpLine.LBLTMP2.Show();
                            }
                        }
                        // This loop also shows the unused-slot rows, which were created but not
                        // shown in the loop above.
                        foreach (LablMemBankLineSet tmpLinerSet in LablsMemBankLineLst)
                        {
                            tmpLinerSet.LBLTMP1.Show();
                            tmpLinerSet.LBLTMP2.Show();
                        }
                        // An empty string means the labels were built. The Hebrew text below is
                        // returned when a run stopped early with success set to false, or when the
                        // WMI setup or the parsing threw an exception.
                        return ("");
                    }
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים\r\n" + ex.Message, false);
                }
            }
            return "נתוני זיכרון אינם זמינים";
        }
        #endregion
        #region CPU
        /// <summary>
        /// Returns the Name property of the first processor WMI returns, or "N/A" when the query
        /// yields none.
        /// </summary>
        public string GetCpuInfo()
        {
            string retS = "N/A";
            ManagementObjectSearcher myProcessorObject = new ManagementObjectSearcher("select * from Win32_Processor");

            foreach (ManagementObject obj in myProcessorObject.Get())
            {
                foreach (PropertyData prpData in obj.Properties)
                {
                    if (prpData.Name == "Name")
                    {
                        retS = prpData.Value.ToString();
                        return retS;
                    }
                }
            }

            return retS;
        }

        /// <summary>
        /// Reads the System Up Time performance counter and returns it as a TimeSpan. Any exception
        /// is rethrown to the caller.
        /// </summary>
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter uptime = new PerformanceCounter("System", "System Up Time");
                uptime.NextValue();       //Call this an extra time before reading its value
                // The first NextValue call only takes a starting sample. The second call returns
                // the uptime in seconds, for example 3600 gives one hour.
                return TimeSpan.FromSeconds(uptime.NextValue());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion







    }
}
