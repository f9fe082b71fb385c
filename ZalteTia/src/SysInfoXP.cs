/*
 * Gathers machine health details for a Windows desktop tool: firewall state through the COM
 * firewall manager, registry values, drive free space, a security product's license expiry,
 * antivirus registrations and running processes, OS and hardware facts through WMI and the
 * VisualBasic Computer object, and system uptime. Most getters catch their own errors and fall
 * back to null, false, "" or "N/A", logging through QuaviNo_Ass1.W2Log or showing a message box.
 * Some, such as isAnAntiVirusSoftwareInstalled, GetCpuInfo and SystemUpTime, can pass exceptions
 * on to the caller. RegValue is the shared registry reader behind the license, Windows info and
 * version getters, and GetWindowsInfo(2) feeds isSysResIsOn. GetMemoryBanksAvailable also builds
 * WinForms labels inside a caller's GroupBox, one row per memory slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using NetFwTypeLib;

namespace ZalteTia
{
    public class SysInfoXP
    {
        /// <summary>
        /// Keys for GetEsetLicenseInfo; only LI_ExpirationDate and LI_ExpirationNotifyDays are
        /// handled there, so every other member returns "N/A".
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
            LI_ExpirationNotifyDays,
        }

        /// <summary>
        /// System directory path, for example C:\Windows\system32.
        /// </summary>
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// First character of the system directory, so "C:\Windows\system32" gives "C";
        /// IsLowSpaceDisk passes it to HdInfo as a drive-name prefix.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));
        /// <summary>
        /// VisualBasic Computer object that GetWindowsInfo reads for the OS name, OS version and
        /// physical memory size.
        /// </summary>
        Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();


        /// <summary>
        /// Builds the firewall manager by resolving the fixed COM class id to a type and
        /// instantiating it; each call creates a new COM object.
        /// </summary>
        public INetFwMgr GetFwMgr()
        {
            Type FwMgrType = Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));

            return (INetFwMgr)Activator.CreateInstance(FwMgrType);
        }

        /// <summary>
        /// Goes through a fresh manager from GetFwMgr to the active profile of the local policy;
        /// GetFirewall reads its enabled flag.
        /// </summary>
        public INetFwProfile GetProfile()
        {
            return GetFwMgr().LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Thin wrapper over Registry.GetValue, so keyName must start with a full root name such as
        /// HKEY_LOCAL_MACHINE; it gives defaultValue when the value is absent and null when the key
        /// itself does not exist.
        /// </summary>
        public object GetValue(string keyName,string valueName,object defaultValue)
        {
            object result = null;
            result = Registry.GetValue(keyName, valueName, defaultValue);
            return result;
        }

        /// <summary>
        /// Picks the root key for the hive, then opens Key beneath it and returns the value as
        /// text. A missing subkey gives an empty string; any exception, including a missing value
        /// under an existing key, is shown in a message box and gives null, so callers must handle
        /// both "" and null.
        /// </summary>
        public string RegValue(RegistryHive Hive,string Key,string ValueName)
        {
            RegistryKey RegKey = null;

            // A hive not listed here leaves RegKey null, which ends in the catch below.
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    RegKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    RegKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    RegKey = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    RegKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData :
                    RegKey = Registry.PerformanceData ;
                    break;
                case RegistryHive.CurrentConfig :
                    RegKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData :
                    RegKey = Registry.DynData ;
                    break;
            }

            try
            {
                RegistryKey RegKeyPath = RegKey.OpenSubKey(Key);
                if (RegKeyPath != null)
                {
                    return RegKeyPath.GetValue(ValueName).ToString();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
         
        }

        // Drive Description of the drive that begins with the letter
        public DriveInfo HdInfo(string DriveL)
        {
            // Matching is a case-insensitive prefix test on the drive name, so "c" or "C:" both
            // match "C:\"; FirstOrDefault yields the first match, or null when no drive matches.
            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        // Current Index for HDs by letter C:  or letter D:
        public int CurrentHdIndex(string DrivL)
        {
            // -1 is returned when no drive's first letter equals DrivL; because DrivL is compared
            // with a one-character string, it must be a single letter without a colon.
            int RetV = -1;
            int Hdix = 0;

            DriveInfo[] Ccc = DriveInfo.GetDrives();

            for (int i = 0; i < Ccc.Length; i++)
            {
                Hdix = i;
                string tmp = Ccc[i].Name.ToLower();

                // A C drive that is not first in the list is counted one lower. With drives A:\,
                // C:\, D:\, "c" gives 0 and "d" gives 2; with only C:\ and D:\, "c" gives 0 and
                // "d" gives 1.
                if (tmp.ToCharArray()[0].ToString().Equals("c") && i > 0)
                {
                        Hdix = Hdix - 1;
                }

                
                if (tmp.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                {
                    return Hdix;
                }
            }
            return RetV;
        }

        /// <summary>
        /// Checks only the system drive taken from SystemDriveL, with AlertLevel in whole
        /// gigabytes; a missing drive counts as not low.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel,string PathtoLog)
        {
            if (HdInfo(SystemDriveL) != null)
            {
                try
                {
                    // Integer division by 2^30 drops the fraction, so 9.8 GB free becomes 9 and an
                    // AlertLevel of 10 reports low space.
                    if (HdInfo(SystemDriveL).TotalFreeSpace / 1073741824 < (long)AlertLevel)
                    {
                        return true;
                    }
                    else { return false; }
                }
                catch (Exception ex)
                {
                    // Errors reading the drive are shown to the user and treated as not low.
                    MessageBox.Show("אין אות כונן כזו" + ex.ToString());
                    return false;
                }
                
            }
            else { 
                return false; 
            }

        }

        /// <summary>
        /// Reads license data from the product's LicenseInfo registry key and always returns text,
        /// "N/A" for unhandled keys.
        /// </summary>
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string Res = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    double edDbl = 0;
                    // ExpirationDate is read as a count of seconds; if RegValue returns "" or
                    // null, or the text is not a number, TryParse leaves edDbl at 0.
                    double.TryParse(RegValue(RegistryHive.LocalMachine, "SOFTWARE\\ESET\\ESET Security\\CurrentVersion\\LicenseInfo", "ExpirationDate"),out edDbl);
                    // The seconds are added to midnight 1970-01-01, so 86400 gives 02/01/1970 and
                    // a missing value gives 01/01/1970.
                    DateTime TTT = DateAndTime.DateAdd("s",edDbl,"1970/01/01 00:00:00");
                    Res = TTT.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int iii = 0;
                    // The recursive call returns dd/MM/yyyy text, which is read back with that
                    // format. Days counts whole days, so an expiry ten days from
                    // today gives "10" and a past date gives a negative number.
                    iii = DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today).Days;
                    Res = iii.ToString();
                    break;
            }
            return Res;
        }

        /// <summary>
        /// Any failure creating the firewall manager or reading the profile is reported as a
        /// disabled firewall.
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
        /// The loop overwrites AddressIP on each pass, so the last address in the host's list is
        /// returned; null comes back when the list is empty or the lookup fails.
        /// </summary>
        public string GetLanIPAddress()
        {
            string AddressIP = null;
            try
            {
                foreach (IPAddress _IPAddress in Dns.GetHostByName(Dns.GetHostName()).AddressList)
                {
                    AddressIP = _IPAddress.ToString();
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false);
            }
            
            return AddressIP;
        }

        /// <summary>
        /// Cases 0 and 1 go through RegValue and can therefore also yield "" or null; an index
        /// outside 0 to 5, or any exception, gives null, and exceptions are logged first.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string ReS=null;
            try
            {
                switch (i)
                {
                    case 0:// ProductId
                        ReS = RegValue(RegistryHive.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductId");
                        break;
                    case 1:// ROOT
                        ReS = RegValue(RegistryHive.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "SystemRoot");
                        break;
                    case 2:// OSFullName
                        ReS = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:// OSVer
                        ReS = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:// ServicePack
                        ReS = Environment.OSVersion.ServicePack;
                        break;
                    case 5:// Amount of Mem
                        // Bytes are divided by 2^30 and rounded to one decimal: 17,000,000,000
                        // bytes gives "15.8" and exactly 8 GiB gives "8".
                        ReS = (Math.Round((Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1073741824.0), 1)).ToString();
                        break;
                    default:
                        ReS = null;
                        break;
                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                ReS = null;
            }

            return ReS;
        }

        /// <summary>
        /// Decides whether System Restore is on from registry values, choosing the value to test by
        /// the OS name from GetWindowsInfo(2). A null name counts as a newer Windows, and a missing
        /// key or value gives false on either branch.
        /// </summary>
        public bool isSysResIsOn()
        {
           RegistryKey MRstar = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\SystemRestore");
           string winV = (GetWindowsInfo(2) ?? "").ToLower();
           if (!winV.Contains("xp") && !winV.Contains("server 2003"))
           {//Window 7
               // Only an RPSessionInterval of exactly "1" counts as on.
               string rpSessionInterval = Convert.ToString(MRstar?.GetValue("RPSessionInterval"));
               if (string.IsNullOrEmpty(rpSessionInterval)) { return false; }
               if (rpSessionInterval.Equals("1")) { return true; } else { return false; }
           }
           // Window XP/Server2003
           string disableSR = Convert.ToString(MRstar?.GetValue("DisableSR"));
           // On the older systems the test is inverted: DisableSR "0" means restore is on, and any
           // other text means off.
           if (string.IsNullOrEmpty(disableSR)) { return false; }
           if (disableSR.Equals("0")) { return true; } else { return false; }
        }

        /// <summary>
        /// Queries WMI AntivirusProduct in root\SecurityCenter followed by CenterType, so "2"
        /// targets root\SecurityCenter2 and "" the plain namespace. Returns true when at least one
        /// product is registered, and writes each product's name and status to the log. Connect and
        /// Get run outside any try, so connection or query failures reach the caller.
        /// </summary>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            bool IsExist = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            ConnectionOptions Opt = new ConnectionOptions();
            // Privileges and impersonation are set on the options before Connect uses them.
            Opt.EnablePrivileges = true;
            Opt.Impersonation = ImpersonationLevel.Impersonate;
            ManagementScope ms = new ManagementScope("\\\\" + Environment.MachineName + "\\root\\SecurityCenter" + CenterType  , Opt);
            ms.Connect();

            ObjectQuery oq = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, oq);
            ManagementObjectCollection moc = mos.Get();

            
            string StrTmp = ""; 
	        if (moc.Count > 0)
		        {
                    IsExist = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);		       
		            foreach (ManagementObject mo in moc)
		                {
			                try
			                { 
				                // A product without displayName still gets a marker line, so the
				                // log keeps one entry per product.
				                if (mo["displayName"] != null)
					                {
					                   object xxx = mo["displayName"];
					                   StrTmp += "\r\n\t==> " + xxx.ToString();
					                } 
				                else 
					                {
					                    StrTmp += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
					                }
			                } catch (Exception ex) {	QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ex.Message,true); }

                            // Each product starts as not up to date; only a productState whose
                            // text equals one of the two values below changes it.
                            string _status = "NOT Up To Date !!!";
			                
                            try 
			                {	
			                    if (mo["productState"] != null) 
					                {
						                 object xxx = mo["productState"];
                                         if (xxx != null)
                                         {
                                             if (xxx.ToString().Equals("266240") || xxx.ToString().Equals("262144"))
						                           {
                                                    _status = "it IS Up-To-Date (:";
                                            }
						                 }
                                         StrTmp += ",\t status: " + _status;
					                } 
				                else 
					{
					                StrTmp += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
					                }
			                } catch (Exception ex) { QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ex.Message, true); }	
		                }
		                QuaviNo_Ass1.W2Log(StrTmp,true);
		        } 
	        else 
		        {
		                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!",true);								 
		        }
            return IsExist;
        }

        /// <summary>
        /// Scans all Win32_Service entries for the one named wuauserv and returns its Started flag.
        /// Gives false when no such service exists or a ManagementException occurs; other exception
        /// types are not caught here.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool ret=false;
            try
            {
                ManagementObjectSearcher MO = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Service");
                foreach (ManagementObject svc in MO.Get())
                {
                    if (svc["Name"].ToString().Equals("wuauserv"))
                    {
                        return Convert.ToBoolean(svc["Started"]);
                    }
                }
            }
            catch (ManagementException ex)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message,false);
            }

               return ret;
        }

        /// <summary>
        /// Parses CurrentVersion with the invariant culture, so "6.1" gives 6.1 whatever the
        /// locale. A null from RegValue converts to 0, while an empty string throws FormatException
        /// to the caller.
        /// </summary>
        public double GetWindowsVer()
        {
            return Convert.ToDouble(RegValue(RegistryHive.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Treats any non-empty PROCESSOR_ARCHITECTURE other than "x86", such as "AMD64", as
        /// 64-bit; an unset variable counts as 32-bit.
        /// </summary>
        public bool Is64bitOS()
        {
            string tmp = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if(String.IsNullOrEmpty(tmp)){ return false; }
            if(tmp.Equals("x86")){ return false; } else { return true; }
        }

        /// <summary>
        /// Returns the 32-bit program files folder: ProgramFiles(x86) when Is64bitOS is true,
        /// otherwise ProgramFiles.
        /// </summary>
        public string GetProgFiles32bit()
        {
            if (Is64bitOS())
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Compares each running process's lowercased name, which has no .exe suffix, with a fixed
        /// list and maps a match to a product display name. Every process is checked and later
        /// matches overwrite earlier ones, so the last match in process order wins; null means
        /// nothing matched. The result is logged either way.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path)
        {
            string ret = null;
            try
            {
                Process[] pList = Process.GetProcesses();
                for (int i = 0; i < pList.Length; i++)
                {
                    string EXEPath = pList[i].ProcessName.ToLower();

                    if (EXEPath.Equals("msseces"))
                    {
                        ret = "Microsoft Security Essentials";
                    }
                    else if (EXEPath.Equals("avgrsx"))
                    {
                        ret = "AVG";
                    }
                    else if (EXEPath.Equals("avgtray"))
                    {
                        ret = "AVG";
                    }
                    else if (EXEPath.Equals("avgcsrvx"))
                    {
                        ret = "AVG";
                    }
                    else if (EXEPath.Equals("avgwdsvc"))
                    {
                        ret = "AVG";
                    }
                    else if (EXEPath.Equals("avastsvc"))
                    {
                        ret = "Avast";
                    }
                    else if (EXEPath.Equals("avastui"))
                    {
                        ret = "Avast";
                    }
                    else if (EXEPath.Equals("avgnt"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (EXEPath.Equals("avguard"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (EXEPath.Equals("avshadow"))
                    {
                        ret = "Avira Antivir";
                    }
                    else if (EXEPath.Equals("sched"))
                    {
                        ret = "Avira Antivir";
                    }
                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }

            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + ret, false);
            return ret;
        }

        /// <summary>
        /// Reads slot and module data from WMI and lays out one pair of labels per slot inside
        /// Container, starting below the label LBL_SYSINFO_TotalRam_Heb. Returns "" once the labels
        /// are built, or a Hebrew unavailable message on failure, when slotsCount and
        /// TotalMemAvailAmountGb may already hold partial values. TotalMemAvailAmountGb stays -1 if
        /// no module is processed, and resLBLLst receives only the first label of each used slot.
        /// Because it creates controls, it belongs on the UI thread that owns Container.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb,out List<Label> resLBLLst)
        {

            slotsCount = 0;
            TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();

            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher MObjectSearcher = null;
            ManagementObjectSearcher MObjectSearcher_RAM = null;
            bool RamOk = true;

            #region preview
            //Apply Search Query for Memory Slots
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                // The searchers only hold the queries here; WMI is not contacted until Get() is
                // called below, so query errors surface in the later try block.
                MObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (MObjectSearcher == null) { RamOk = false; QuaviNo_Ass1.W2Log("Step 1: Failed", true); }
                QuaviNo_Ass1.W2Log("Step 1: OK", true);

                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                MObjectSearcher_RAM = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (MObjectSearcher_RAM == null) { RamOk = false; QuaviNo_Ass1.W2Log("Step 1: Failed", true); }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת",true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ex.Message,true);
            }
            #endregion

            if (RamOk)
            {
                try
                {
                    string sRam = string.Empty;
                    string tmp_MemoryLoaction = string.Empty;

                    //Get Install Memory Slots 
                    foreach (ManagementObject mObject in MObjectSearcher.Get())
                    {
                        if (mObject["MemoryDevices"] != null)
                        {
                            // If several memory arrays report MemoryDevices, the last one's count
                            // is kept.
                            slotsCount = Convert.ToInt16(mObject["MemoryDevices"]);                           
                        }
                    }


                    //Hardcoded
                    Control[] cc = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    // Find searches only Container's direct children; if the label is missing,
                    // cc[0] throws and the method ends in the catch with the unavailable message.
                    // Rows start 4 px below that label.
                    int yPos = cc[0].Location.Y + cc[0].Size.Height + 4;

                    //Available memory
                    double TotalMemAvailAmountGb_tmp=0;

                    // One entry per slot, indexed by the slot number parsed from each module's
                    // Tag; slots with no module stay null until a placeholder fills them.
                    string[] Memslots = new string[slotsCount];

                    foreach (ManagementObject mObject in MObjectSearcher_RAM.Get())
                    {
                        // Get Position and size of memory  -   Slot DdrAmount,Speed
                        //Example string return value : Tag: "Physical Memory 0"
                        if (mObject["Tag"] != null && !string.IsNullOrEmpty(mObject["Tag"].ToString()))
                        {
                            tmp_MemoryLoaction = mObject["Tag"].ToString();
                        }
                        else 
                        {
                            
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched",true);
                            RamOk = false;
                            break;
                        }


                        // Tag text such as "Physical Memory 0" splits into three words, the third
                        // being the slot index; a Tag with fewer words makes strSplit[2] throw.
                        string[] strSplit = tmp_MemoryLoaction.Split(' ');
                        if (strSplit != null && !string.IsNullOrEmpty(strSplit[2]))
                        {

                            // Capacity in bytes is divided by 2^30, so 4294967296 gives 4 GB;
                            // TotalMemAvailAmountGb gets the running sum after each module.
                            double Ddramount = (Convert.ToInt64(mObject["Capacity"]) / 1073741824.0);
                            int tmpInt = Convert.ToInt32(mObject["MemoryType"].ToString());

                            TotalMemAvailAmountGb_tmp += Ddramount;
                            TotalMemAvailAmountGb = TotalMemAvailAmountGb_tmp;
                            // A Speed of "66" is stored as "266"; any other speed is kept as
                            // reported.
                            sRam = mObject["Speed"].ToString().Equals("66") ? "2" + mObject["Speed"].ToString() : mObject["Speed"].ToString();

                            int _tmpCounterMem = Convert.ToInt16(tmp_MemoryLoaction.Split(' ')[2]);
                            
                            // Each used slot is stored as "index,capacity,speed,type", so slot 0
                            // with 4 GB at 1600 and type 24 gives "0,4,1600,24". A slot number at
                            // or above slotsCount falls outside Memslots and throws.
                            Memslots[_tmpCounterMem]= string.Format("{0},{1},{2},{3}",
                                          (_tmpCounterMem)
                                        , Math.Round(Ddramount, 2)
                                        , sRam
                                        , tmpInt
                                        );
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched",true);
                            RamOk = false;
                            break;
                        }

                    }
                    if (RamOk)
                    {
                        int wcontainer = Container.Width;
                        int res = 0;
                        for (int i = 0; i < slotsCount; i++)
                        {

                            // Empty slots get the Hebrew slot word plus the SN marker and no
                            // comma; the missing comma is how the loop below tells them from used
                            // slots.
                            if (Memslots != null && Memslots[i] == null)
                            {
                                Memslots[i] = string.Format("{0} {1}", "חריץ", "SN");
                            }
                        }
                        List<LablMemBankLineSet> LBLLIST = new List<LablMemBankLineSet>();
                        // res numbers the rows from 1 and labels each slot by it, and yPos moves
                        // 16 px down for every row after the first.
                        foreach (string item in Memslots)
                        {
                            if (res > 0) { yPos = yPos + 16; }

                            res++;
                            string StrOut_tmp = item;
                            string SlotAmount = "";
                            string Ddramount = "";
                            LablMemBankLineSet LMBLSTMP;
                            // Placeholder rows replace SN with the row number, and their second
                            // label shows a blue Hebrew not-in-use text.
                            if (StrOut_tmp.Split(',').Length < 2)
                            {
                                LMBLSTMP = new LablMemBankLineSet(Container);

                                LMBLSTMP.LBLTMP1.Width = 95;
                                LMBLSTMP.LBLTMP2.Width = 115;
                                LMBLSTMP.LBLTMP2.ForeColor = Color.Blue;
                                SlotAmount = StrOut_tmp.Replace("SN",res.ToString());
                                // Both labels are right-aligned to the container width: with a
                                // width of 400 the first label sits at x 270 and the second at x
                                // 115.
                                LMBLSTMP.LBLTMP2.Location = new Point(wcontainer - 75- LMBLSTMP.LBLTMP1.Width - LMBLSTMP.LBLTMP2.Width, yPos);
                                LMBLSTMP.LBLTMP1.Location = new Point(wcontainer - 35 - LMBLSTMP.LBLTMP1.Width, yPos);
                                LMBLSTMP.LBLTMP1.Text = SlotAmount;
                                LMBLSTMP.LBLTMP2.Text = "לא בשימוש";
                                LBLLIST.Add(LMBLSTMP);
                                continue;
                            }
                            
                            
                            LMBLSTMP = new LablMemBankLineSet(Container);
                            LMBLSTMP.LBLTMP1.Width = 150;
                            LMBLSTMP.LBLTMP2.Width = 170; 
                            // Field 1 of the stored text is the rounded capacity and field 2 the
                            // speed, which the texts below show as Gb and Mhz.
                            SlotAmount = StrOut_tmp.Split(',')[1];
                            Ddramount = StrOut_tmp.Split(',')[2];
                            
                            // Used rows are wider: with a width of 400 the first label sits at x
                            // 215 and the second at x 42.
                            LMBLSTMP.LBLTMP2.Location = new Point(wcontainer - 38 - LMBLSTMP.LBLTMP1.Width - LMBLSTMP.LBLTMP2.Width, yPos);
                            LMBLSTMP.LBLTMP1.Location = new Point(wcontainer - 35 - LMBLSTMP.LBLTMP1.Width, yPos);
                            
                            LMBLSTMP.LBLTMP1.Text = "חריץ " + res + "     בשימוש עם " + SlotAmount + "Gb";
                            
                            
                            // The numeric memory type from field 3 is passed to
                            // General.CheckDDRTypeOf, and the text it returns goes before the
                            // speed.
                            string ttmp = General.CheckDDRTypeOf(Convert.ToInt32(StrOut_tmp.Split(',')[3]));
                            LMBLSTMP.LBLTMP2.Text = String.Format(" זיכרון במהירות {0} {1}Mhz", ttmp, Ddramount);

                            resLBLLst.Add(LMBLSTMP.LBLTMP1);
                            LBLLIST.Add(LMBLSTMP);

                            LMBLSTMP.LBLTMP1.Show();
                            LMBLSTMP.LBLTMP2.Show();
                        }

                        // Shows every row's labels, including the placeholder rows, which the loop
                        // above did not show.
                        foreach (LablMemBankLineSet labTmp in LBLLIST)
                        {
                            labTmp.LBLTMP1.Show();
                            labTmp.LBLTMP2.Show();
                        }
                        return "";
                    }
                }
                catch (Exception ex) { QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים\r\n" + ex.Message,false); }
            }
            return "נתוני זיכרון אינם זמינים";
        }

        /// <summary>
        /// Pair of labels forming one memory-slot row; setting Parent adds both to the container's
        /// controls, and the caller sets their widths, positions and texts.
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
        /// Returns the Name property of the first Win32_Processor instance, or "N/A" when none is
        /// returned; WMI errors are not caught.
        /// </summary>
        public string GetCpuInfo()
        {
            string CpuInfo = "N/A";
            ManagementObjectSearcher managObjSearcher = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach(ManagementObject managObj in managObjSearcher.Get())
            {
                foreach(System.Management.PropertyData prop in managObj.Properties)
                {
                    if (prop.Name == "Name")
                    {
                        CpuInfo = prop.Value.ToString();
                        return CpuInfo;
                    }
                }
            }
            return CpuInfo;
        }

    

        /// <summary>
        /// Reads the System Up Time performance counter as seconds. The first NextValue call primes
        /// the counter and its result is discarded; the second one is converted to a TimeSpan. Any
        /// failure is thrown on to the caller.
        /// </summary>
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter upTime = new PerformanceCounter("System", "System Up Time");
                upTime.NextValue();

                return TimeSpan.FromSeconds((double)upTime.NextValue());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
