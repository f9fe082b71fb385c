/*
 * Collects Windows system facts for a WinForms status display: registry values, WMI data, drive
 * space, firewall state, running processes, installed memory and uptime. RegValue is the shared
 * registry reader behind the ESET licence fields, GetWindowsInfo and GetWindowsVer, and
 * GetWindowsInfo in turn feeds isSysResIsOn. Many methods catch their own errors and return null,
 * false or "N/A", logging through QuaviNo_Ass1.W2Log or showing a MessageBox.
 * isAnAntiVirusSoftwareInstalled, GetCpuInfo and SystemUpTime let exceptions reach the caller.
 * GetMemoryBanksAvailable also builds labels inside a GroupBox that the caller passes in.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms;

namespace ZalteTia
{	
	public class SysInfo864
	{		  
        /// <summary>
        /// Full path of the Windows system directory, read once when the object is built.
        /// </summary>
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// Just the first character of the system directory, such as "C" from
        /// "C:\Windows\system32". HdInfo matches it as a drive-name prefix.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));        
        /// <summary>
        /// Visual Basic computer-info object. GetWindowsInfo cases 2, 3 and 5 read OS name, OS
        /// version and physical memory from it.
        /// </summary>
        Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

        /// <summary>
        /// Creates the firewall manager COM object from its class ID through Activator. If the
        /// class isn't registered, the exception goes to the caller.
        /// </summary>
        public INetFwMgr GetFwMgr()
        {
            Type type = null;
            INetFwMgr manager = null;
            type = Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));
            manager = (INetFwMgr)Activator.CreateInstance(type);
            return manager;
        }

        /// <summary>
        /// Builds a new manager on each call and returns the profile of its local policy that is
        /// currently active.
        /// </summary>
        public INetFwProfile GetProfile()
        {
            INetFwMgr manager = GetFwMgr();
            return manager.LocalPolicy.CurrentProfile;
        }
        
        /// <summary>
        /// Thin wrapper over Registry.GetValue, so keyName must be a full path that starts with the
        /// hive name. The default comes back when the value is absent, and null when the key itself
        /// is absent.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Maps the hive enum onto the matching root key and reads one value as text. It returns ""
        /// when the subkey doesn't exist, and null after showing a MessageBox when anything in the
        /// try block throws.
        /// </summary>
        public string RegValue(Microsoft.Win32.RegistryHive Hive, string Key, string ValueName)
        {
            RegistryKey regKey = null;
            string RegVlu = "";
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    regKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    regKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    regKey = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
					regKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    regKey = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    regKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    regKey = Registry.DynData;
                    break;
            }
            try
            {
                // With a hive that no case matches, regKey stays null and this call throws, which
                // lands in the catch.
                RegistryKey targetKey = regKey.OpenSubKey(Key);
                if (targetKey != null)
                {
                    // If the subkey exists but the value doesn't, GetValue yields null and
                    // ToString throws, so that case also ends in the MessageBox with a null
                    // result.
                    RegVlu = targetKey.GetValue(ValueName).ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                RegVlu = null;
            }
            return RegVlu;
        }

        /// <summary>
        /// Matches drives case-insensitively by prefix, so "c" and "C:" both find "C:\".
        /// FirstOrDefault gives null when no drive name matches.
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {
            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the drive's position in DriveInfo.GetDrives order, lowered by one only for the C
        /// drive when it isn't first. With A:\, C:\, D:\ the letter "c" gives 0, "d" gives 2 and
        /// "x" gives -1.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int result = -1;
            int count = 0;
            DriveInfo[] driveInfoAll = DriveInfo.GetDrives();
            for (int i = 0; i < driveInfoAll.Length; i++)
            {
                // count is reset from i on every pass, so the decrement below shifts only the C
                // row and not the drives after it.
                count = i;
                string drName = driveInfoAll[i].Name.ToLower();
                if (drName.ToCharArray()[0].ToString().Equals("c"))
                {
                    if (i > 0)
                    {
                        count--;
                    }                   
                }
                // Only the first character of each drive name is compared, so DrivL has to be a
                // single letter to match.
                if (drName.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                {
                    return count;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Checks free space on the system drive (SystemDriveL) against AlertLevel, which is in
        /// whole gigabytes.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {            
            bool isRetVal = false;

            if (HdInfo(SystemDriveL)!=null)
            {
                try
                {
                    long lngSpace = HdInfo(SystemDriveL).TotalFreeSpace;

                    // Integer division truncates. For example, 10.9 GiB free becomes 10, so an
                    // AlertLevel of 11 reports low space and an AlertLevel of 10 does not.
                    lngSpace = lngSpace / 1024 / 1024 / 1024;
                    if (lngSpace < AlertLevel)
                    {
                        isRetVal = true;
                    }
                    else
                    {
                        isRetVal = false;
                    }
                    

                }
                catch (Exception ex)
                {
                    // Any failure while reading the drive shows the exception in a MessageBox and
                    // reports not-low.
                    MessageBox.Show("אין אות כונן כזו" + ex);
                    isRetVal = false;
                }
            }
            else
            {
                return false;   //Not Disk found, can't provide information
            }
            return isRetVal;
        }

        /// <summary>
        /// Enum EsetI:Eset Data Items To Provide
        /// </summary>
        public enum EsetI
        {
            ProductName = 0,
            ProductVersion = 1,
            AppDataDir = 2,
            InstallDir = 3,
            LI_UserName = 4,
            LI_LicenseType = 5,
            LI_ExpirationDate = 6,
            LI_ExpirationNotifyDays = 7
        }

        /// <summary>
        /// GetEsetLicenseInfo ESET data By ENUM
        /// </summary>
        /// <param name="EI">Enum</param>
        /// <returns></returns>
        public string GetEsetLicenseInfo(EsetI EI)
        {
            // Only the two expiration items produce data. Every other item falls through to "N/A".
            string resVal = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    double ticks = 0;
                    // The registry text holds seconds since the Unix epoch. A missing or
                    // non-numeric value leaves ticks at 0, which yields the epoch date itself, and
                    // 86400 lands one day later.
                    double.TryParse(RegValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate"), out ticks);
                    //Date Expr : In Seconds.
                    DateTime dtExp = Microsoft.VisualBasic.DateAndTime.DateAdd("s", ticks, "1970/01/01 00:00:00");
                    // LI_ExpirationNotifyDays parses this text back with the same format, so the two
                    // have to agree.
                    resVal = dtExp.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int DayNum = 0;
                    // Calls this method for the expiration date, parses it back, and takes whole
                    // days from today to that date. The result is negative once the date has
                    // passed, for example "10" when it is ten days ahead.
                    DayNum = (DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today).Days);
                    resVal = DayNum.ToString();
                    break;
                case EsetI.ProductName:
                    break;
                case EsetI.ProductVersion:
                    break;
                case EsetI.InstallDir:
                    break;
                case EsetI.AppDataDir:
                    break;
                case EsetI.LI_UserName:
                    break;
                case EsetI.LI_LicenseType:
                    break;                
                default:
                    break;
            }
            return resVal;
        }

        /// <summary>
        /// Reports whether the current firewall profile is enabled. Any COM or lookup failure is
        /// treated as disabled.
        /// </summary>
        public bool GetFirewall()
        {
            try
            {
                return GetProfile().FirewallEnabled;                
            }
            catch (Exception)
            {
                return false;
            }
        }      

        /// <summary>
        /// Resolves this machine's host name and keeps overwriting the result in the loop, so the
        /// last address in AddressList is returned. The result is null when the list is empty or
        /// resolution fails.
        /// </summary>
        public string GetLanIPAddress()
        {
            string functionReturnValue = null;            
            try
            {
                System.Net.IPAddress[] ip = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                for (int i = 0, loopTo = ip.GetUpperBound(0); i <= loopTo; i++)
                {
                    functionReturnValue = ip[i].ToString();
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message,false);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Returns one Windows fact per index from 0 to 5: product id, system root, OS name, OS
        /// version, service pack and RAM. Any other index, or any exception, gives null.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string resVal;
            try
            {
                switch (i)
                {
                    case 0:
                        resVal = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        break;
                    case 1:
                        resVal = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        break;
                    case 2:
                        // Shortens the edition name, so "Windows 7 Professional" becomes "Windows
                        // 7 Pro".
                        resVal = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:
                        resVal = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:
                        resVal = Environment.OSVersion.ServicePack;
                        break;
                    case 5:
                        //RAM אמיתי
                        resVal = Math.Round(Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / (double)1073741824, 1).ToString();
                        break;
                    default:
                        resVal = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                resVal = null;
            }
            return resVal;
        }

        /// <summary>
        /// Decides whether System Restore is on from registry values under a key that may not
        /// exist. A missing key or value gives an empty string through Convert.ToString and so
        /// returns false.
        /// </summary>
        public bool isSysResIsOn()
        {
            RegistryKey result_key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore");
            string result;
            // A null OS name becomes "", so the check falls to the non-XP branch instead of
            // throwing.
            string reg = (GetWindowsInfo(2) ?? "").ToLower();
            if ((reg.Contains("xp") || reg.Contains("server 2003")))
            {
                // XP and Server 2003 use DisableSR, where "0" means enabled.
                result = Convert.ToString(result_key?.GetValue("DisableSR"));
                if (string.IsNullOrEmpty(result))
                {
                    return false;
                }

                if (result.Equals("0"))
                {
                    return true;
                }

                return false;
            }

            // Later systems are judged by RPSessionInterval, where only "1" counts as on.
            result = Convert.ToString(result_key?.GetValue("RPSessionInterval"));
            if (string.IsNullOrEmpty(result))
            {
                return false;
            }

            if (result.Equals("1"))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// isAnAntiVirusSoftwareInstalled: Check if an AntiVirus Program is registered in the Windows Security Center
        /// </summary>
        /// <param name="CenterType">
        /// Suffix of the WMI namespace root\SecurityCenter:
        /// https://msdn.microsoft.com/en-us/library/hh314001(v=vs.85).aspx
        /// "2": SecurityCenter2,<para />
        /// "": SecurityCenter(v1).
        /// </param>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            bool isRetVal = false;
            // Connects to the SecurityCenter namespace named by the suffix, with privileges
            // enabled and impersonation. Connect and Get throw to the caller if the namespace is
            // missing or access fails.
            ConnectionOptions _ConOpt = new ConnectionOptions { EnablePrivileges = true, Impersonation = ImpersonationLevel.Impersonate };
            ManagementScope _MS = new ManagementScope((@"\\" + Environment.MachineName) + @"\root\SecurityCenter" + CenterType, _ConOpt);
            _MS.Connect();
            ObjectQuery _OQ = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher _MOS = new ManagementObjectSearcher(_MS, _OQ);
            ManagementObjectCollection _MOC = _MOS.Get();
            string strLog = "";
            // Any registered product is enough for true. The loop below only builds one log entry
            // and doesn't change the result.
            if (_MOC.Count > 0)
            {
                isRetVal = true;

                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject av in _MOC)
                {                    
                    try
                    {
                        if (av["displayName"] != null)
                        {
                            // Each product starts a new tab-indented line with its display name.
                            strLog = strLog + "\r\n" + "\t==> " + av["displayName"];
                        }
                        else
                        {
                            strLog += "\r\n" + "\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ex.Message, true);
                    }


                    // The status defaults to not up to date. Only the two exact productState
                    // values below change it.
                    string avStateRes = ("NOT Up To Date !!!");
                    try
                    {
                        if (av["productState"] != null)
                        {
                            object _Property = av["productState"];
                            if (_Property != null)
                            {
                                if (_Property.ToString().Equals("266240") || _Property.ToString().Equals("262144"))
                                {
                                    avStateRes = "it IS Up-To-Date (:";
                                }
                            }
                            // The status is appended to the same line as the product's name.
                            strLog = strLog + "," + "\t" + " status: " + avStateRes;
                        }
                        else
                        {
                            strLog += "\r\n" + "\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure reading one property is logged, and the loop moves on to the
                        // next product.
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ex.Message, true);
                    }
                }
                // The gathered lines are written as one log entry after all products are read.
                QuaviNo_Ass1.W2Log(strLog, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }            
            return isRetVal;
        }

        /// <summary>
        /// Lists every Windows service through WMI and returns the Started flag of the one named
        /// wuauserv. It returns false when that service isn't found or when a ManagementException
        /// occurs.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool res = false;
            try
            {
                //Query system for the Windows services
                ManagementObjectSearcher wmi_searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");
                foreach (ManagementObject wmi_service in wmi_searcher.Get())
                {
                    if (wmi_service["Name"].ToString().Equals("wuauserv"))
                    {
                        return Convert.ToBoolean(wmi_service["Started"]);
                    }
                }
            }
            catch (ManagementException ex)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message, false);
            }
            return res;
        }

        public double GetWindowsVer()
        {
            // Parses the registry CurrentVersion text with invariant culture, so "6.1" gives 6.1
            // whatever the locale. A null from RegValue converts to 0, while an empty string
            // throws FormatException.
            return Convert.ToDouble(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);            
        }

        public bool Is64bitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// On 64-bit Windows, ProgramFiles(x86) holds the 32-bit program folder. Otherwise
        /// ProgramFiles already is that folder.
        /// </summary>
        public string GetProgFiles32bit()
        {
            if (Is64bitOS())
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            else
                return Environment.GetEnvironmentVariable("ProgramFiles");
        }                

        /// <summary>
        /// Matches lowercase names of running processes against a fixed list. Each match overwrites
        /// found, so the last matching process in GetProcesses order decides the name. The result
        /// is null when nothing matches, and it is logged either way.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path)
        {
            string found = null;
            try
            {
                Process[] pList = Process.GetProcesses();
                for (int i = 0; i < pList.Length; i++)
                {
                    string pName = pList[i].ProcessName.ToLower();
                    if (pName.Equals("msseces"))
                    {
                        found = "Microsoft Security Essentials";
                    }
                    else if (pName.Equals("avgrsx"))
                    {
                        found = "AVG";
                    }
                    else if (pName.Equals("avgtray"))
                    {
                        found = "AVG";
                    }
                    else if (pName.Equals("avgcsrvx"))
                    {
                        found = "AVG";
                    }
                    else if (pName.Equals("avgwdsvc"))
                    {
                        found = "AVG";
                    }
                    else if (pName.Equals("avastsvc"))
                    {
                        found = "Avast";
                    }
                    else if (pName.Equals("avastui"))
                    {
                        found = "Avast";
                    }
                    else if (pName.Equals("avgnt"))
                    {
                        found = "Avira Antivir";
                    }
                    else if (pName.Equals("avguard"))
                    {
                        found = "Avira Antivir";
                    }
                    else if (pName.Equals("avshadow"))
                    {
                        found = "Avira Antivir";
                    }
                    else if (pName.Equals("sched"))
                    {
                        found = "Avira Antivir";
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + found, false);
            return found;
        }


        /// <summary>
        /// A pair of labels for one memory slot row. Setting Parent adds both labels to the
        /// GroupBox's Controls, so they appear in it as soon as they are built.
        /// </summary>
        public class LablMemBankLineSet
        {  
            public Label LBLTMP1;
            public Label LBLTMP2;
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
        
        /// <summary>
        /// Fills the GroupBox with one row per memory slot and reports the slot count, total
        /// installed GiB and the first label of each used slot. It returns "" when the layout
        /// finishes and the Hebrew unavailable text otherwise.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {
            slotsCount = 0; //An Out parameter.
            // Stays -1 unless at least one module is read.
            TotalMemAvailAmountGb = -1; //An out parameter.
            resLBLLst = new List<Label>(); //An out parameter.
            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======",true);
            ManagementObjectSearcher _Wmi_SrchMemPhysicalArray = null;
            ManagementObjectSearcher _Wmi_SrchMemBanks = null;
            bool isGoodToGo = true;
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                _Wmi_SrchMemPhysicalArray = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                // Constructing a searcher runs no query, so WMI errors show up later, in the Get
                // calls inside the second try.
                if (_Wmi_SrchMemPhysicalArray == null)
                {
                    isGoodToGo = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 1: OK", true);
                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                _Wmi_SrchMemBanks = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (_Wmi_SrchMemBanks == null)
                {
                    isGoodToGo = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ex.Message, true);
            }


            if (isGoodToGo)
            {
                try
                {
                    string pos = string.Empty;
                    string totalSpeed = string.Empty;
                    int loopCount = 0; //Temp. count.
                    Control[] ctr;
                    int newXposition;
                    double MemCurrPossibleFreeGb = 0;
                    int totalMemPlaces = 0;
                    Dictionary<int, string> _dicRes = new Dictionary<int, string>();
                    string[] memList;
                    //First: Get the number of MemSlots physically available.
                    foreach (ManagementObject memPlace in _Wmi_SrchMemPhysicalArray.Get())
                    {
                        loopCount++;
                        
                        object memoryDevices = memPlace["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            // Takes MemoryDevices from the last array that reports it. With no
                            // arrays, slotsCount stays 0 and memList below is empty.
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }
                    }
                    //End First.

                    //Second: Get the memory Banks active.
                    ctr = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    // Despite its name, this is a Y coordinate: rows start 4 pixels below the
                    // total-RAM label. The Find is not recursive, so that label must be a direct
                    // child of Container, or ctr[0] throws and the unavailable text is returned.
                    newXposition = ctr[0].Location.Y + ctr[0].Size.Height + 4;                    
                    MemCurrPossibleFreeGb = 0;
                    totalMemPlaces = 0;
                    _dicRes = new Dictionary<int, string>();
                    memList = new string[(slotsCount)];
                    foreach (ManagementObject memPlace in _Wmi_SrchMemBanks.Get())
                    {
                        if (memPlace["Tag"] != null && !string.IsNullOrEmpty(memPlace["Tag"].ToString()))
                        {
                            pos = memPlace["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", true);
                            isGoodToGo = false;
                            break;
                        }

                        // The slot index is the third space-separated token of Tag, so a Tag such
                        // as "Physical Memory 1" gives index 1. A Tag with fewer tokens throws
                        // here and ends in the catch.
                        if (pos.Split(' ') != null && !string.IsNullOrEmpty(pos.Split(' ')[2]))
                        {
                            // Capacity in GiB: 8,589,934,592 bytes gives 8, and a
                            // 536,870,912-byte module gives 0.5.
                            double _capacBytes = (Convert.ToInt64(memPlace["Capacity"]) / (1024.0 * 1024 * 1024));
                            int memTypeID = Convert.ToInt32(memPlace["MemoryType"].ToString());

                            MemCurrPossibleFreeGb = MemCurrPossibleFreeGb + _capacBytes;
                            // TotalMemAvailAmountGb stays -1 when no module is read. Otherwise it
                            // is the running sum of the capacities in GiB.
                            TotalMemAvailAmountGb = MemCurrPossibleFreeGb;

                            #region Memory speed fix.
                            // A reported speed of exactly 66 is turned into the text "266" by
                            // prefixing "2". Every other speed is kept as it is.
                            if (!memPlace["Speed"].ToString().Equals("66"))
                            {
                                totalSpeed = memPlace["Speed"].ToString();
                            }
                            else
                            {
                                totalSpeed = "2" + memPlace["Speed"];
                            }
                            #endregion
                            int resArrIndex = Convert.ToInt16(pos.Split(' ')[2]);
                            _dicRes[totalMemPlaces] = string.Format("{0},{1},{2},{3}", resArrIndex, Math.Round(_capacBytes, 2),
                                totalSpeed, memTypeID);
                            // Each used slot is stored as "index,GiB,speed,type" at its slot
                            // index. An index of slotsCount or more throws IndexOutOfRange and
                            // ends in the catch.
                            memList[resArrIndex] = string.Format("{0},{1},{2},{3}", resArrIndex, Math.Round(_capacBytes, 2), totalSpeed,
                                memTypeID);
                            totalMemPlaces++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            isGoodToGo = false;
                            break;
                        }
                    }

                    if (isGoodToGo)
                    {
                        int Iwidth = Container.Width;
                        for (int z = 0; z < slotsCount; z++)
                        {
                            // Slots with no module get a placeholder with no comma, which later
                            // sends them down the unused-slot branch.
                            if (memList != null && memList[z] == null)
                            {
                                memList[z] = string.Format("{0} {1}", "חריץ", "SN");
                            }
                        }
                        loopCount = 0;
                        List<LablMemBankLineSet> lblRes = new List<LablMemBankLineSet>();
                        foreach (string item in memList)
                        {                            
                            // Rows are 16 pixels apart, and the first row keeps the starting Y.
                            if (loopCount > 0) //again I want the First Memory Module to be (Y)suffix properly! 
                            {
                                newXposition = newXposition + 16;
                            }
                            loopCount++;
                            string memData = item;
                            string MemLocationPositionHebr = "";
                            string memFreq = "";
                            LablMemBankLineSet tmpL2Lbl = new LablMemBankLineSet(Container);

                            if (memData.Split(',').Length < 2)
                            {                                
                                tmpL2Lbl.LBLTMP1.Width = 95;
                                tmpL2Lbl.LBLTMP2.Width = 115;
                                tmpL2Lbl.LBLTMP2.ForeColor = Color.Blue;
                                // SN is replaced by the 1-based slot number, so the third empty
                                // slot shows as slot 3.
                                MemLocationPositionHebr = memData.Replace("SN", loopCount.ToString());
                                // Rows are laid out from the container's right edge. With a width
                                // of 400, an unused row puts LBLTMP1 at x 270 and LBLTMP2 at x
                                // 115.
                                tmpL2Lbl.LBLTMP2.Location = new Point(Iwidth - 75 - tmpL2Lbl.LBLTMP1.Width - tmpL2Lbl.LBLTMP2.Width, newXposition);
                                tmpL2Lbl.LBLTMP1.Location = new Point(Iwidth - 35 - tmpL2Lbl.LBLTMP1.Width, newXposition);
                                tmpL2Lbl.LBLTMP1.Text = (MemLocationPositionHebr);
                                tmpL2Lbl.LBLTMP2.Text = ("לא בשימוש");
                                lblRes.Add(tmpL2Lbl);
                                continue;
                            }

                            tmpL2Lbl.LBLTMP1.Width = 150;
                            tmpL2Lbl.LBLTMP2.Width = 170;
                            // The second field, the rounded GiB capacity, goes into the first
                            // label, and the third field, the speed, goes into the second.
                            MemLocationPositionHebr = memData.Split(',')[1];
                            memFreq = memData.Split(',')[2];
                            // With a width of 400, a used row puts LBLTMP1 at x 215 and LBLTMP2 at
                            // x 42.
                            tmpL2Lbl.LBLTMP2.Location = new Point(Iwidth - 38 - tmpL2Lbl.LBLTMP1.Width - tmpL2Lbl.LBLTMP2.Width, newXposition);
                            tmpL2Lbl.LBLTMP1.Location = new Point(Iwidth - 35 - tmpL2Lbl.LBLTMP1.Width, newXposition);
                            tmpL2Lbl.LBLTMP1.Text = "חריץ " + loopCount + "     בשימוש עם " + MemLocationPositionHebr + "Gb";
                            // The fourth field, the WMI memory type id, is turned into a DDR label
                            // by General.CheckDDRTypeOf.
                            string ddrTypeFmt = General.CheckDDRTypeOf(Convert.ToInt32(memData.Split(',')[3]));
                            tmpL2Lbl.LBLTMP2.Text = string.Format(" זיכרון במהירות {0} {1}Mhz", ddrTypeFmt, memFreq);                            
                            // Only used slots add a label to resLBLLst. Placeholder rows are shown
                            // but not returned.
                            resLBLLst.Add(tmpL2Lbl.LBLTMP1);
                            lblRes.Add(tmpL2Lbl);
                            tmpL2Lbl.LBLTMP1.Show();
                            tmpL2Lbl.LBLTMP2.Show();
                        }

                        // Shows every row, including the unused-slot rows, which the loop above
                        // skips with continue.
                        foreach (LablMemBankLineSet item in lblRes)
                        {
                            item.LBLTMP1.Show();
                            item.LBLTMP2.Show();
                        }                        
                        // An empty string is returned whenever the layout block finishes without an
                        // exception; an unreadable Tag places no labels and gives the unavailable text.
                        return "";
                    }
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים" + Constants.vbCrLf + ex.Message,false);
                }
            }            
            return "נתוני זיכרון אינם זמינים";
        }

        /// <summary>
        /// Returns the Name property of the first processor that WMI lists. The result stays "N/A"
        /// when there are no processors or none has that property.
        /// </summary>
        public string GetCpuInfo()
        {
            string cpuInfo = "N/A";
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach (var oMo in mos.Get())
                foreach (PropertyData p in ((ManagementObject)oMo).Properties)
                    if (p.Name == "Name")
                    {
                        cpuInfo = p.Value.ToString();
                        return cpuInfo;
                    }

            return cpuInfo;
        }

        /// <summary>
        /// Reads the "System Up Time" performance counter, which counts seconds since boot. The
        /// first NextValue call on a new counter primes it, and the second gives the reading.
        /// Failures are rethrown to the caller.
        /// </summary>
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter upTime = new PerformanceCounter("System", "System Up Time");
                upTime.NextValue();//call this method a first time
                return TimeSpan.FromSeconds(upTime.NextValue());//now you get the system up time
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
