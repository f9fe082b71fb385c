/*
 * Collects Windows system facts from several sources and returns them as strings, numbers or
 * flags, often to fill a WinForms display. The sources are the registry, WMI, the firewall COM
 * manager, DriveInfo, running processes, a performance counter and the Visual Basic Computer
 * object. RegValue is the shared registry reader behind GetWindowsInfo, GetWindowsVer and the ESET
 * expiration lookup. isSysResIsOn branches on GetWindowsInfo(2), and GetEsetLicenseInfo calls
 * itself to turn the expiration date into a day count. Most failures are logged through
 * QuaviNo_Ass1.W2Log or shown in a message box, and the method then returns null, false, "N/A" or
 * a fallback text.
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
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZalteTia
{
    /// <summary>
    /// Instance state is set once at construction: the system directory, its drive letter and a VB
    /// Computer object, all read by the members below.
    /// </summary>
    public class SysInfo764
    {
        // Represents a single row/line for memory bank info
        public class LablMemBankLineSet
        {
            public Label LBLTMP1;
            public Label LBLTMP2;

            /// <summary>
            /// Setting Parent adds both labels to the container's Controls collection, so they draw
            /// there without a separate Controls.Add; callers set width, location and text
            /// afterwards.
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

        /// <summary>
        /// Both values are read from the environment when the instance is built, so they reflect
        /// the machine at that moment.
        /// </summary>
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// Takes only the first character of the system directory, e.g. "C:\Windows\system32" gives
        /// "C". HdInfo and IsLowSpaceDisk use it as a drive prefix.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));

        /// <summary>
        /// Supplies OS full name, OS version and total physical memory to GetWindowsInfo cases 2, 3
        /// and 5.
        /// </summary>
        private Computer MPC = new Computer();

        /// <summary>
        /// Only LI_ExpirationDate and LI_ExpirationNotifyDays produce a value in
        /// GetEsetLicenseInfo; every other member yields "N/A".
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

        public INetFwMgr GetFwMgr()
        {
            // Creates the firewall manager COM object from its CLSID, so each call returns a new
            // instance rather than a cached one.
            return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }

        public INetFwProfile GetProfile()
        {
            // Builds a new manager on every call and reads the profile currently in force;
            // GetFirewall wraps this in a try because COM creation or access can throw.
            return GetFwMgr().LocalPolicy.CurrentProfile;
        }

        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            // Passes straight through to Registry.GetValue, so keyName must begin with a full hive
            // name such as "HKEY_LOCAL_MACHINE\..."; a missing value returns defaultValue and a
            // missing key returns null.
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Maps the hive enum to its root key, opens Key under it and returns the value as text. A
        /// missing subkey gives "". Any exception raised here shows a message box and returns null,
        /// so callers must handle "", null and real text.
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            RegistryKey rkey = null;
            string result = "";
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    {
                        rkey = Registry.ClassesRoot;
                        break;
                    }
                case RegistryHive.CurrentUser:
                    {
                        rkey = Registry.CurrentUser;
                        break;
                    }
                case RegistryHive.LocalMachine:
                    {
                        rkey = Registry.LocalMachine;
                        break;
                    }
                case RegistryHive.Users:
                    {
                        rkey = Registry.Users;
                        break;
                    }
                case RegistryHive.PerformanceData:
                    {
                        rkey = Registry.PerformanceData;
                        break;
                    }
                case RegistryHive.CurrentConfig:
                    {
                        rkey = Registry.CurrentConfig;
                        break;
                    }
                case RegistryHive.DynData:
                    {
                        rkey = Registry.DynData;
                        break;
                    }
            }

            try
            {
                // OpenSubKey opens read-only and returns null rather than throwing when the path
                // does not exist, which is what the null check relies on.
                RegistryKey r_key = rkey.OpenSubKey(Key);
                if (r_key != null)
                {
                    result = r_key.GetValue(ValueName).ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns the first drive whose root name starts with DriveL, ignoring case, or null when
        /// none matches. For example "c" or "C:" both match "C:\".
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {
            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives()
                    .Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower()))
                    .FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the drive list and returns a position for the drive whose first letter equals
        /// DrivL. A "c" drive found after position 0 is moved down by one. With drives A:\, C:\ and
        /// D:\, "a" gives 0, "c" gives 0 and "d" gives 2. Only one character is compared, so DrivL
        /// must be a bare letter; "c:" never matches and the result is -1.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int retv = -1;
            int diskNo = 0;
            DriveInfo[] drives = DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                diskNo = i;
                string drvLower = drives[i].Name.ToLower();
                // Only the drive being tested right now is shifted; drives after C keep their raw
                // index.
                if (drvLower.ToCharArray()[0].ToString().Equals("c") && i > 0)
                {
                    diskNo = diskNo - 1;
                }

                if (drvLower.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                {
                    return diskNo;
                }
            }

            return retv;
        }

        /// <summary>
        /// Checks free space on the system drive against AlertLevel, counted in whole gigabytes.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {
            if (HdInfo(SystemDriveL) != null)
            {
                try
                {
                    // The three integer divisions drop the fraction, e.g. 5.9 GB free becomes 5,
                    // which is below an AlertLevel of 6 and returns true.
                    bool result = HdInfo(SystemDriveL).TotalFreeSpace / 1024 / 1024 / 1024 < AlertLevel;
                    return result;
                }
                catch (Exception e)
                {
                    MessageBox.Show("אין אות כונן כזו" + e.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a license detail as text and starts from "N/A" for any case that sets nothing.
        /// </summary>
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string result = "N/A";
            switch (EI)
            {
                case EsetI.ProductName:
                    {
                        break;
                    }
                case EsetI.ProductVersion:
                    {
                        break;
                    }
                case EsetI.AppDataDir:
                    {
                        break;
                    }
                case EsetI.InstallDir:
                    {
                        break;
                    }
                case EsetI.LI_UserName:
                    {
                        break;
                    }
                case EsetI.LI_LicenseType:
                    {
                        break;
                    }
                case EsetI.LI_ExpirationDate:
                    {
                        double ExpiDate = 0;
                        // A missing or unparsable registry value leaves ExpiDate at 0, and
                        // RegValue may also return null or "". TryParse's result is discarded, so
                        // the date then falls back to the 1970 start.
                        _ = double.TryParse(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate"), out ExpiDate);
                        // Treats the value as seconds after the 1970 start, e.g. 86400 adds
                        // exactly one day to it.
                        DateTime UNIX_DT = DateAndTime.DateAdd("s",  ExpiDate, "1970/01/01 00:00:00");
                        // Formatted with the current culture's date separator; the NotifyDays case
                        // parses it back with the same culture, so the round trip holds.
                        result = UNIX_DT.ToString("dd/MM/yyyy");
                        break;
                    }
                case EsetI.LI_ExpirationNotifyDays:
                    {
                        int days = 0;
                        // This re-parses the dd/MM/yyyy string produced above with the same
                        // format. Past dates give a negative number.
                        days = DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today).Days;
                        result = days.ToString();
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Returns the current profile's enabled flag. Any COM or access failure reads as false, so
        /// a caller cannot tell "off" from "unknown".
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
        /// Resolves this host's own name and walks its address list. The loop overwrites retv each
        /// time, so the last address in the list is returned. It can be an IPv6 address, and null
        /// means no address or an error, which is logged.
        /// </summary>
        public string GetLanIPAddress()
        {
            string retv = null;
            try
            {
                IPAddress[] adip = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                for (int i = 0; i <= adip.GetUpperBound(0); i++)
                    retv = adip[i].ToString();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false);
            }

            return retv;
        }

        /// <summary>
        /// Selects one OS detail by code: 0 product id, 1 system root, 2 OS full name, 3 OS
        /// version, 4 service pack, 5 physical RAM in GB. Any other code, or any exception, returns
        /// null.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string result;
            try
            {
                switch (i)
                {
                    case 0:
                        {
                            result = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                            break;
                        }
                    case 1:
                        {
                            result = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                            break;
                        }
                    case 2:
                        {
                            // Shortens "Professional" to "Pro" in the name. isSysResIsOn searches
                            // this same string for "xp" or "server 2003".
                            result = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                            break;
                        }
                    case 3:
                        {
                            result = MPC.Info.OSVersion.ToString();
                            break;
                        }
                    case 4:
                        {
                            result = Environment.OSVersion.ServicePack;
                            break;
                        }
                    case 5:
                        {
                            // Divides bytes by 2^30 and rounds to one decimal, e.g. 8589934592
                            // bytes gives "8" and 4294967296*1.5 bytes gives "6".
                            result = Math.Round(Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1.073741824E+09d, 1).ToString();
                            break;
                        }
                    default:
                        {
                            result = null;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Reports whether System Restore is on, using a different registry value depending on the
        /// OS family named by GetWindowsInfo(2).
        /// </summary>
        public bool isSysResIsOn()
        {
            // The key may be absent and be null; the ?. calls below turn that into an empty string
            // instead of an exception.
            RegistryKey systemRestoreKeys = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore");
            // A null OS name becomes "", which falls through to the non-XP branch.
            string osfullname = (GetWindowsInfo(2) ?? "").ToLower();
            if (osfullname.Contains("xp") || osfullname.Contains("server 2003"))
            {
                // A missing key or value reads as "" and gives false.
                string SysRestSet = Convert.ToString(systemRestoreKeys?.GetValue("DisableSR"));
                if (string.IsNullOrEmpty(SysRestSet))
                    return false;
                else
                    return SysRestSet.Equals("0");
            }
            else
            {
                // Outside XP and Server 2003, only an RPSessionInterval of exactly "1" counts as
                // on; any other value or a missing value returns false.
                string SysRestSet2 = Convert.ToString(systemRestoreKeys?.GetValue("RPSessionInterval"));
                if (string.IsNullOrEmpty(SysRestSet2))
                    return false;
                else
                    return SysRestSet2.Equals("1");
            }
        }

        /// <summary>
        /// Queries the AntivirusProduct class in the SecurityCenter namespace whose suffix is
        /// CenterType, e.g. "2" gives root\SecurityCenter2. It returns true when at least one
        /// product is registered and logs each product's name and status.
        /// </summary>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            bool result = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            var connectionOptions = new ConnectionOptions {
                EnablePrivileges = true,
                Impersonation = ImpersonationLevel.Impersonate
            };
            var managementScope = new ManagementScope($"\\\\{Environment.MachineName}\\root\\SecurityCenter{CenterType}", connectionOptions);
            // Connect is outside any try, so a missing namespace or access failure propagates to
            // the caller rather than returning false.
            managementScope.Connect();
            var objectQuery = new ObjectQuery("SELECT * FROM AntivirusProduct");
            var managementObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);
            ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();

            string desc = "";
            // The result depends only on the count; property errors inside the loop are logged but
            // do not change it.
            if (managementObjectCollection.Count > 0)
            {
                result = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);

                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    try
                    {
                        if (managementObject["displayName"] != null)
                        {
                            var disName = managementObject["displayName"];
                            desc += "\r\n\t==> " + disName.ToString();
                        }
                        else
                        {
                            desc += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ex.Message, true);
                    }

                    // Defaults each product to not up to date; only the two productState values
                    // checked below change it.
                    var status = "NOT Up To Date !!!";
                    try
                    {
                        if (managementObject["productState"] != null)
                        {
                            var SecState = managementObject["productState"];
                            if (SecState != null)
                                if (SecState.ToString().Equals("266240") || SecState.ToString().Equals("262144"))
                                    status = "it IS Up-To-Date (:";
                            // The status is appended to the same line as the product name, so the
                            // log reads as name then status.
                            desc += ",\t status: " + status;
                        }
                        else
                        {
                            desc += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ex.Message, true);
                    }
                }

                QuaviNo_Ass1.W2Log(desc, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return result;
        }

        /// <summary>
        /// Finds the Windows Update service (wuauserv) among all services and returns its Started
        /// flag. A missing service or a WMI error returns false.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool retv = false;
            try
            {
                var searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Service");
                var collection = searcher.Get();
                foreach (ManagementObject item in collection)
                {
                    // Returns on the first name match, so the rest of the collection is not read.
                    if (item["Name"].ToString().Equals("wuauserv"))
                        return Convert.ToBoolean(item["Started"]);
                }
            }
            catch (ManagementException err)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + err.Message, false);
            }

            return retv;
        }

        /// <summary>
        /// Parses the registry CurrentVersion string with the invariant culture so "6.1" reads as
        /// 6.1 on any locale. A null from RegValue converts to 0, while "" or other text that is
        /// not a number throws to the caller.
        /// </summary>
        public double GetWindowsVer()
        {
            return Convert.ToDouble(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Is64bitOS()
        {
            string pArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            // Returns true unless PROCESSOR_ARCHITECTURE is exactly "x86"; a missing variable
            // gives false.
            if (string.IsNullOrEmpty(pArch))
                return false;
            else
                return !pArch.Equals("x86");
        }

        /// <summary>
        /// Picks the 32-bit Program Files folder: the "(x86)" variable on 64-bit systems, the plain
        /// one otherwise.
        /// </summary>
        public string GetProgFiles32bit()
        {
            if (Is64bitOS())
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            else
                return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Scans every running process name, lowercased, against a fixed set of names and maps each
        /// to a product. Each match overwrites retv, so when several products run, the last match
        /// in process order wins; null means none was seen.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path)
        {
            string retv = null;
            try
            {
                Process[] runningProcesses = Process.GetProcesses();
                for (int i = 0; i < runningProcesses.Length; i++)
                {
                    string p = runningProcesses[i].ProcessName.ToLower();
                    if (p.Equals("msseces"))
                        retv = "Microsoft Security Essentials";
                    else if (p.Equals("avgrsx"))
                        retv = "AVG";
                    else if (p.Equals("avgtray"))
                        retv = "AVG";
                    else if (p.Equals("avgcsrvx"))
                        retv = "AVG";
                    else if (p.Equals("avgwdsvc"))
                        retv = "AVG";
                    else if (p.Equals("avastsvc"))
                        retv = "Avast";
                    else if (p.Equals("avastui"))
                        retv = "Avast";
                    else if (p.Equals("avgnt"))
                        retv = "Avira Antivir";
                    else if (p.Equals("avguard"))
                        retv = "Avira Antivir";
                    else if (p.Equals("avshadow"))
                        retv = "Avira Antivir";
                    else if (p.Equals("sched"))
                        retv = "Avira Antivir";
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }

            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + retv, false);

            return retv;
        }
        // Retrieves available memory banks along with usage info
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {
            slotsCount = 0;
            // -1 marks "not computed"; it is replaced by the running total once the first valid
            // module is read.
            TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();
            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher mosArray = null;
            ManagementObjectSearcher mosModules = null;
            bool bIsWmiDataIntact = true;
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                mosArray = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (mosArray == null)
                {
                    bIsWmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                QuaviNo_Ass1.W2Log("Step 1: OK", true);
                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                mosModules = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (mosModules == null)
                {
                    bIsWmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception ee)
            {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ee.Message, true);
            }

            if (bIsWmiDataIntact)
            {
                try
                {
                    string speedStr = string.Empty;
                    string[] memLoc;
                    string selector = string.Empty;
                    int count = 0;
                    // Takes MemoryDevices from each memory array, so with several arrays the last
                    // non-null value sets slotsCount.
                    foreach (ManagementObject oBj in mosArray.Get())
                    {
                        count++;
                        var bb = oBj["MemoryDevices"];
                        if (bb != null)
                        {
                            slotsCount = Convert.ToInt16(bb);
                            QuaviNo_Ass1.W2Log("inside Phisical Memory_Array, \r\n\tloops counted till found Obj-MemoryDevices=" + count.ToString() + ", slotsCount=" + slotsCount.ToString(), true);
                        }
                    }

                    // Layout starts 4 pixels below the label with this name. If the container has
                    // no such control, indexing [0] throws and the outer catch returns the
                    // fallback text.
                    var crntControls = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    var curVertPos = crntControls[0].Location.Y + crntControls[0].Size.Height + 4;

                    double TotalMemGb = 0;
                    int dictIdx = 0;
                    var resDict = new Dictionary<int, string>();
                    // Indexed by slot position, so it has exactly slotsCount entries and empty
                    // slots stay null until filled below.
                    var resVector = new string[slotsCount];
                    foreach (ManagementObject oBj in mosModules.Get())
                    {
                        if (oBj["Tag"] != null && !string.IsNullOrEmpty(oBj["Tag"].ToString()))
                        {
                            selector = oBj["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", true);
                            bIsWmiDataIntact = false;
                            break;
                        }

                        // The slot number is the third space-separated word of Tag, e.g. "Physical
                        // Memory 2" gives slot 2. A Tag with fewer than three words throws and is
                        // caught by the outer catch.
                        memLoc = selector.Split(' ');
                        if (memLoc != null && !string.IsNullOrEmpty(memLoc[2]))
                        {
                            // A 512 MB module (536870912 bytes) gives 0.5 GB and 8589934592
                            // bytes gives 8.
                            double Avail = Convert.ToInt64(oBj["Capacity"]) / 1024.0 / 1024 / 1024;
                            var mType = Convert.ToInt32(oBj["MemoryType"].ToString());
                            TotalMemGb += Avail;
                            TotalMemAvailAmountGb = TotalMemGb;
                            // A reported speed of "66" is shown as "266"; any other speed is shown
                            // unchanged.
                            speedStr = (oBj["Speed"].ToString().Equals("66") ? "2" : "") + oBj["Speed"].ToString();
                            int memPosidx = Convert.ToInt16(selector.Split(' ')[2]);
                            resDict[dictIdx] = string.Format("{0},{1},{2},{3}", memPosidx, Math.Round(Avail, 2), speedStr, mType);
                            // Each entry is "slot,GB,speed,type", e.g. "0,4,1600,24". A slot
                            // number at or above slotsCount throws and reaches the outer catch.
                            resVector[memPosidx] = string.Format("{0},{1},{2},{3}", memPosidx, Math.Round(Avail, 2), speedStr, mType);
                            dictIdx++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            bIsWmiDataIntact = false;
                            break;
                        }
                    }

                    if (bIsWmiDataIntact)
                    {
                        int ctrlwidth = Container.Width;
                        // Fills empty slots with a placeholder that has no comma; the row loop
                        // uses this to tell empty slots from used ones.
                        for (int i = 0; i < slotsCount; i++)
                        {
                            if (resVector != null)
                                if (resVector[i] == null)
                                    resVector[i] = string.Format("{0} {1}", "חריץ", "SN");
                        }

                        {
                            int rowIdx = 0;
                            var moreLbls = new List<LablMemBankLineSet>();
                            foreach (var line in resVector)
                            {
                                if (rowIdx > 0)
                                    curVertPos = curVertPos + 16;
                                rowIdx++;
                                var vline = line;
                                var snpos = "";
                                var spdt = "";
                                LablMemBankLineSet lblline;
                                // An entry with fewer than two comma fields is a placeholder for
                                // an empty slot.
                                if (vline.Split(',').Length < 2)
                                {
                                    lblline = new LablMemBankLineSet(Container);
                                    lblline.LBLTMP1.Width = 95;
                                    lblline.LBLTMP2.Width = 115;
                                    lblline.LBLTMP2.ForeColor = Color.Blue;

                                    // Replaces "SN" with the 1-based row number, so the third row
                                    // shows its slot as 3.
                                    snpos = vline.Replace("SN", rowIdx.ToString()); 
                                    // Labels are laid out from the right edge. With a 400-pixel
                                    // container, LBLTMP1 starts at 400-35-95=270 and LBLTMP2 at
                                    // 400-75-95-115=115.
                                    lblline.LBLTMP2.Location = new Point(ctrlwidth - 75 - lblline.LBLTMP1.Width - lblline.LBLTMP2.Width, curVertPos);
                                    lblline.LBLTMP1.Location = new Point(ctrlwidth - 35 - lblline.LBLTMP1.Width, curVertPos);
                                    lblline.LBLTMP1.Text = snpos;
                                    lblline.LBLTMP2.Text = "לא בשימוש";
                                    moreLbls.Add(lblline);
                                }
                                else
                                {
                                    lblline = new LablMemBankLineSet(Container);
                                    lblline.LBLTMP1.Width = 150;
                                    lblline.LBLTMP2.Width = 170;
                                    // Field 1 is the rounded capacity in GB and field 2 the speed
                                    // string built above.
                                    snpos = vline.Split(',')[1];
                                    spdt = vline.Split(',')[2];
                                    // With a 400-pixel container, LBLTMP1 starts at 400-35-150=215
                                    // and LBLTMP2 at 400-38-150-170=42.
                                    lblline.LBLTMP2.Location = new Point(ctrlwidth - 38 - lblline.LBLTMP1.Width - lblline.LBLTMP2.Width, curVertPos);
                                    lblline.LBLTMP1.Location = new Point(ctrlwidth - 35 - lblline.LBLTMP1.Width, curVertPos);
                                    lblline.LBLTMP1.Text = "חריץ " + rowIdx + "     בשימוש עם " + snpos + "Gb";
                                    var mType = "";
                                    lblline.LBLTMP2.Text = string.Format(" זיכרון במהירות {0} {1}Mhz", mType, spdt);
                                    // Only used-slot description labels go into resLBLLst;
                                    // placeholder rows are kept only in moreLbls.
                                    resLBLLst.Add(lblline.LBLTMP1);
                                    moreLbls.Add(lblline);
                                    lblline.LBLTMP1.Show();
                                    lblline.LBLTMP2.Show();
                                }
                            }

                            foreach (var ps in moreLbls)
                            {
                                ps.LBLTMP1.Show();
                                ps.LBLTMP2.Show();
                            }
                        }

                        return "";
                    }
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים\r\n" + ex.Message, false);
                }
            }

            // Reached when WMI access failed, a module lacked a usable Tag, or any exception
            // occurred during layout.
            return "נתוני זיכרון אינם זמינים";
        }

        // Gets CPU model name from WMI
        public string GetCpuInfo()
        {
            // Returns the Name property of the first processor WMI lists, or "N/A" when there is
            // none.
            string retv = "N/A";
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach (ManagementObject oBj in moSearch.Get())
            {
                foreach (PropertyData sName in oBj.Properties)
                {
                    if (sName.Name == "Name")
                    {
                        retv = sName.Value.ToString();
                        return retv;
                    }
                }
            }

            return retv;
        }
        // Get system uptime via performance counter
        public TimeSpan SystemUpTime()
        {
            try
            {
                // Reads the System Up Time counter twice. For this counter the first NextValue can
                // return 0, so the second reading, in seconds, is the one converted to a TimeSpan.
                var upTime = new PerformanceCounter("System", "System Up Time");
                upTime.NextValue();
                return TimeSpan.FromSeconds(upTime.NextValue());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
