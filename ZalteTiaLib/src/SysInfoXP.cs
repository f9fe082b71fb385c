using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using NetFwTypeLib;
using System.IO;
//for Wmi and such
using System.Management;
using System.Collections.Generic;
using Microsoft.VisualBasic.Devices;
using Microsoft.VisualBasic;
using System.Diagnostics;
using Microsoft.Win32;

namespace ZalteTia
{
    /// <summary>
    /// Collects local machine checks from the registry, WMI, the Windows Firewall COM API and the
    /// VisualBasic Computer object. Most members catch their own errors and return false, null or
    /// "N/A" instead of throwing.
    /// </summary>
    public class SysInfoXP
    {
        #region -----/ SEC CENTER NAMESPACE  VARIABLE /------
        //AntivirusProduct class
        //http://msdn.microsoft.com/en-us/library/gg243140
        #endregion

        #region ---------------/ COM Definition Interface Section /---------------
        public INetFwMgr GetFwMgr()
        {
            // The firewall manager is created late-bound from its CLSID, so the NetFwTypeLib
            // interfaces below only need to match the COM vtable and dispatch ids.
            Type type = Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));
            return (INetFwMgr)Activator.CreateInstance(type);
        }

        public INetFwProfile GetProfile()
        {
            // Each call creates a fresh manager, so the profile reflects the policy at the moment
            // of the call.
            return this.GetFwMgr().LocalPolicy.CurrentProfile;
        }

        #endregion

        //tool for check registry
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            // A hive not listed in the switch leaves baseKey null, and the resulting
            // NullReferenceException is caught below and shown in a message box.
            RegistryKey baseKey = null;
            string RetVal = "";
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    baseKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    baseKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    baseKey = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    baseKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    baseKey = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    baseKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    baseKey = Registry.DynData;
                    break;
            }
            try
            {
                // A missing key gives an empty string, while an exception, including a missing
                // value under an existing key, gives null. Callers therefore see three outcomes.
                RegistryKey subKey = baseKey.OpenSubKey(Key);
                if (subKey != null)
                {
                    // GetValue returns null for a value that does not exist, so ToString throws
                    // here and the catch turns it into null plus a message box.
                    RetVal = subKey.GetValue(ValueName).ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                RetVal = null;
            }
            return RetVal;
        }

        #region -----/ Registry Variable Calls  /------

        public enum EsetI { ProductName, ProductVersion, AppDataDir, InstallDir, LI_UserName, LI_LicenseType, LI_ExpirationDate, LI_ExpirationNotifyDays };

        /// <summary>
        /// The first character of SystemDirectory is taken as the system drive letter, for example
        /// "C" from "C:\Windows\system32".
        /// </summary>
        public string WinOsDir = System.Environment.SystemDirectory;
        public string SystemDriveL = string.Concat(System.Environment.SystemDirectory.Take(1));
        private Computer MPC = new Computer();
        #endregion

        #region ================= WIN VERSION DATA FUNCTIONS ================ 
        public System.IO.DriveInfo HdInfo(string DriveL)
        {
            // Where never returns null, so this check always passes. A missing drive surfaces as
            // null from FirstOrDefault instead.
            if (System.IO.DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                #region כונן מערכת מוגדרת
                return System.IO.DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault();
                #endregion
            }
            return null;
        }


        /// <summary>
        /// Returns the position of the drive in GetDrives order, with one subtracted when a "c"
        /// drive is met after the first entry. Gives -1 when no drive letter matches.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {
            int currIndx = -1;
            int offset = 0;
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                offset = i;
                string driveName = drives[i].Name.ToLower();
                // This compares against the lowercase "c", so DrivL should be a single letter. A
                // value like "c:" never matches.
                if (driveName.ToCharArray()[0].ToString().Equals("c") && offset > 0)
                {
                    offset--;
                }

                if (driveName.ToCharArray()[0].ToString().Equals(DrivL.ToLower())
                    )
                {
                    return offset;
                }
            }
            return currIndx;
        }

        /// <summary>
        /// Warn when no space left on the system drive
        /// </summary>
        /// <param name="AlertLevel">free space limit in GB</param>
        /// <param name="PathtoLog"></param>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {

            if (HdInfo(SystemDriveL) != null)
            {
                #region כונן מוגדר
                try
                {
                    // Integer division by 2^30 truncates free space to whole GB. For example, 5.9
                    // GB free becomes 5, which is below an AlertLevel of 6 and returns true.
                    return ((HdInfo(SystemDriveL).TotalFreeSpace / 1073741824) < AlertLevel) ? true : false;
                }
                catch (Exception ex)
                {
                    // TotalFreeSpace throws for a drive that is not ready. That case returns
                    // false, meaning not low, after showing the message.
                    MessageBox.Show(@"אין אות כונן כזו" + ex.ToString());
                    return false;

                }
                #endregion
            }
            else
            {
                return false;
            }


        }


        #endregion

        #region -----------------------------ESET LICENSE INFO---------------------
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string RetVal = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    //יכולה להיות בעייה אם העתקו את רישיון ALICENSE32.COM עם תאריך אחר
                    Double EsetExpireVal = 0;
                    double.TryParse(RegValue(RegistryHive.LocalMachine, "SOFTWARE\\ESET\\ESET Security\\CurrentVersion\\LicenseInfo", "ExpirationDate"), out EsetExpireVal);
                    // ExpirationDate is read as seconds since 1970-01-01. For example, 1700000000
                    // adds that many seconds to the epoch. A missing or unparsable value leaves 0,
                    // so the result is 01/01/1970.
                    DateTime ExpireTime = Microsoft.VisualBasic.DateAndTime.DateAdd("s", EsetExpireVal, "1970/01/01 00:00:00");
                    // The day/month order is fixed here, and LI_ExpirationNotifyDays parses this
                    // text back with the same format, so both must agree on it.
                    RetVal = ExpireTime.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int esetExpDays = 0;
                    // Recurses once into LI_ExpirationDate. A negative result means the licence
                    // has already expired.
                    esetExpDays = DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today).Days;
                    RetVal = esetExpDays.ToString();
                    break;
                // These selectors are declared but return "N/A".
                case EsetI.ProductName:
                    break;
                case EsetI.ProductVersion: break;
                case EsetI.AppDataDir: break;
                case EsetI.InstallDir: break;
                case EsetI.LI_UserName: break;
                case EsetI.LI_LicenseType: break;

                default: break;
            }



            return RetVal;
        }
        #endregion

        #region -----FIRE WALL
        public bool GetFirewall()
        {
            bool RetVal = false;

            try
            {
                var fwProfile = GetProfile();
                // Any COM failure, such as the firewall service being unavailable, reports the
                // firewall as off.
                RetVal = fwProfile.FirewallEnabled;
            }
            catch (Exception)
            {

                RetVal = false;
            }
            return RetVal;
        }
        #endregion
        #region /XP SPEC LAN IP/
        public string GetLanIPAddress()
        {
            string RetVal = null;
            IPAddress[] ResultArr = default(IPAddress[]);
            try
            {
                // Every address is visited but only the last one in the list is kept. An empty
                // list returns null.
                ResultArr = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                var loopTo = ResultArr.GetUpperBound(0);
                for (int i = 0; i <= loopTo; i++)
                    RetVal = ResultArr[i].ToString();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false);
            }

            return RetVal;
        }


        #endregion

        #region -----/  WINDOWS INFORMATION  /-----
        /// <summary>
        /// Windows information by index:
        /// 0 Windows Product Id
        /// 1 Windows Root Directory location on Hard Drive
        /// 2 Windows Version (Short Edition Name)
        /// 3 Windows Version Number
        /// 4 Windows Service Pack Level Installed
        /// 5 Total Physical Memory in GB
        /// </summary>
        /// <param name="i">index of the requested information</param>
        /// <returns></returns>
        public string GetWindowsInfo(int i)
        {

            // Every index outside 0-5, and any exception, gives null, so callers must handle null.
            string RetVal;

            try
            {
                switch (i)
                {

                    case 0:
                        RetVal = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        break;
                    case 1:
                        RetVal = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        break;
                    case 2://"OS Version Name"
                        // Shortens the edition name, for example "Microsoft Windows 10
                        // Professional" to "Microsoft Windows 10 Pro". Case 2 is also what
                        // isSysResIsOn uses to detect XP and Server 2003.
                        RetVal = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:
                        RetVal = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:
                        RetVal = Environment.OSVersion.ServicePack;
                        break;
                    case 5:
                        // Bytes to GB with one decimal place. For example, 8589934592 becomes "8".
                        RetVal = Math.Round(System.Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1073741824.0, 1).ToString();
                        break;

                    default:
                        RetVal = null;
                        break;
                }
            }
            catch (Exception Ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + Ex.Message, false);
                RetVal = null;
            }

            return RetVal;

        }
        #endregion

        #region ------/ Windows specific Security Stuff /------
        /// <summary>
        /// Reads the SystemRestore key. Releases other than XP and Server 2003 count as on when
        /// RPSessionInterval is "1", while those two count as on when DisableSR is "0".
        /// </summary>
        public bool isSysResIsOn()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore");
            // GetWindowsInfo returns null on failure, read as no name; a missing key or value
            // reads as "" and gives false.
            string osFullName = (GetWindowsInfo(2) ?? "").ToLower();
            if (!osFullName.Contains("xp") && !osFullName.Contains("server 2003"))
            {
                string srVal = Convert.ToString(key?.GetValue("RPSessionInterval"));
                if (string.IsNullOrEmpty(srVal))
                {
                    return false;
                }
                if (srVal.Equals("1"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                string srVal = Convert.ToString(key?.GetValue("DisableSR"));
                if (string.IsNullOrEmpty(srVal))
                {
                    return false;
                }
                if (srVal.Equals("0"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// isAnAntiVirusSoftwareInstalled
        /// </summary>
        /// <param name="CenterType"></param>
        /// <returns></returns>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {

            bool RetVal = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            ConnectionOptions connectionOptions = new ConnectionOptions();
            connectionOptions.EnablePrivileges = true;
            connectionOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;

            ManagementScope managementScope = new ManagementScope(@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, connectionOptions);
            managementScope.Connect();

            ObjectQuery query = new ObjectQuery("SELECT * FROM AntivirusProduct");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);
            ManagementObjectCollection objectCollection = searcher.Get();

            string AVnamelog = "";
            // Returns true as soon as any AntivirusProduct instance exists. The up-to-date state
            // is only logged, not returned.
            if (objectCollection.Count > 0)
            {
                RetVal = true;
                //DATA COLLECTION
                QuaviNo_Ass1.W2Log(@"[====> AntiVirus Sofware Exists, Installed Application Info", true);

                // Pull Data Form WMI and Display Property = AntivirusProduct
                foreach (ManagementObject Mo in objectCollection)
                {
                    try
                    {
                        if (Mo["displayName"] != null)
                        {
                            object displayNameObj = Mo["displayName"];
                            AVnamelog += "\r\n\t==> " + displayNameObj.ToString();
                        }
                        else
                        {
                            AVnamelog += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log(@"[====>Exception Error Trying ManagementObject ""displayName""" + ex.Message, true);
                    }
                    string InuptoDate = "NOT Up To Date !!!";
                    try
                    {
                        if (Mo["productState"] != null)
                        {
                            object productStateObj = Mo["productState"];
                            if (productStateObj != null)
                            {

                                // Only these two exact productState values are logged as up to
                                // date. Any other value is logged as not up to date.
                                if (productStateObj.ToString().Equals("266240") || productStateObj.ToString().Equals("262144"))
                                {
                                    InuptoDate = "it IS Up-To-Date (:";
                                }
                            }
                            AVnamelog += ",\t status: " + InuptoDate;
                        }
                        else
                        {
                            AVnamelog += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }

                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log(@"[====>Exception Error Trying ManagementObject ""productState""" + ex.Message, true);
                    }


                }
                QuaviNo_Ass1.W2Log(AVnamelog, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log(@"[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return RetVal;

        }


        public bool GetAutoUpdates()
        {

            bool RetVal = false;
            try
            {
                // Scans every service rather than filtering in WQL. The first entry named
                // "wuauserv" decides the result, and a missing service gives false.
                ManagementObjectSearcher Mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");

                foreach (ManagementObject Mo in Mos.Get())
                {
                    if (Mo["Name"].ToString().Equals("wuauserv"))
                    {
                        // Started reflects whether the service is running now, not its start mode.
                        return Convert.ToBoolean(Mo["Started"]);
                    }
                }
            }
            catch (ManagementException ex)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message, false);
            }

            return RetVal;
        }

        #endregion

        #region ------------------/ OS ENVORINMENT CALCS /-------
        public double GetWindowsVer()
        {
            // Parses a value such as "6.1" with a dot as the decimal separator, whatever the
            // culture. A missing value makes Convert return 0.
            return Convert.ToDouble(RegValue(RegistryHive.LocalMachine,
                @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion"), System.Globalization.CultureInfo.InvariantCulture);
        }
        public bool Is64bitOS()
        {
            // Only an exact "x86" counts as 32-bit. A missing variable or any other value, such as
            // "AMD64", is treated as 64-bit.
            var ps = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if (!string.IsNullOrEmpty(ps) && ps.Equals("x86"))
            {
                //is 32 bit rigion
                return false;
            }
            return true;
        }

        /// <summary>
        /// returns the true prog_files path between 32-64 bit
        /// </summary>
        /// <returns></returns>
        public string GetProgFiles32bit()
        {
            if (Is64bitOS())
                return System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            else
                return System.Environment.GetEnvironmentVariable("ProgramFiles");
        }
        #endregion
        #region -----/ FIND FREE ANTIVIRUS /--------
         /// <summary>
         /// The path parameter is not used. Detection is by running process name, and the last
         /// match in process order wins, so two products give only one name.
         /// </summary>
         public string FindFreeAntivirusInstalled(string path)
        {
            string ResStr = null;
            try
            {
                Process[] processlist = Process.GetProcesses();
                for (int i = 0; i < processlist.Length; i++)
                {
                    string procName = processlist[i].ProcessName.ToLower();
                    if (procName.Equals("msseces"))
                    {
                        ResStr = "Microsoft Security Essentials"; ;
                    }
                    else if (procName.Equals("avgrsx"))
                    {
                        ResStr = "AVG";
                    }
                    else if (procName.Equals("avgtray"))
                    {
                        ResStr = "AVG";
                    }
                    else if (procName.Equals("avgcsrvx"))
                    {
                        ResStr = "AVG";
                    }
                    else if (procName.Equals("avgwdsvc"))
                    {
                        ResStr = "AVG";
                    }
                    else if (procName.Equals("avastsvc"))
                    {
                        ResStr = "Avast";
                    }
                    else if (procName.Equals("avastui"))
                    {
                        ResStr = "Avast";
                    }
                    else if (procName.Equals("avgnt"))
                    {
                        ResStr = "Avira Antivir";
                    }
                    else if (procName.Equals("avguard"))
                    {
                        ResStr = "Avira Antivir";
                    }
                    else if (procName.Equals("avshadow"))
                    {
                        ResStr = "Avira Antivir";
                    }
                    else if (procName.Equals("sched"))
                    {
                        ResStr = "Avira Antivir";
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + ResStr, false);
            return ResStr;
        }
        #endregion





        #region -------MEM Free Slot Check Section

        public class LablMemBankLineSet
        {

            public Label LBLTMP1 = new Label();
            public Label LBLTMP2 = new Label();


            /// <summary>
            /// Both labels are parented immediately, so creating a line set adds controls to the
            /// container even before they are shown.
            /// </summary>
            public LablMemBankLineSet(GroupBox Container)
            {
                LBLTMP1.Parent = Container;
                LBLTMP2.Parent = Container;
                LBLTMP1.Height = 13;
                LBLTMP2.Height = 13;
            }

        }
        /// <summary>
        /// Adds a line of labels per memory slot to the container, below LBL_SYSINFO_TotalRam_Heb
        /// </summary>
        /// <param name="Container"></param>
        /// <param name="slotsCount"></param>
        /// <param name="TotalMemAvailAmountGb"></param>
        /// <param name="resLBLLst"></param>
        /// <returns> empty string, or an error message when the memory data is not available</returns>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {

            slotsCount = 0;
            TotalMemAvailAmountGb = -1;
            resLBLLst = new List<Label>();
            QuaviNo_Ass1.W2Log(@"======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher searcherTotalSlots = null, searcherUsedMemoryBanks = null;
            bool wmiDataIntact = true;
            try
            {
                QuaviNo_Ass1.W2Log(@"Step 1: Accessing Win32_PhysicalMemoryArray", true);
                searcherTotalSlots = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                // A constructor never returns null, so wmiDataIntact stays true here. Query failures only
                // surface later, inside Get().
                if (searcherTotalSlots == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log(@"Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log(@"Step 1: OK", true);
                QuaviNo_Ass1.W2Log(@"Step 2: Accessing Win32_PhysicalMemory", true);
                searcherUsedMemoryBanks = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (searcherUsedMemoryBanks == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log(@"Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log(@"Step 2: OK", true);

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log(@"שגיאה בקבלת נתוני זיכרון מערכת", true);
                QuaviNo_Ass1.W2Log(@"Exeption Was Thrown:\r\n\t====> " + ex.Message, true);
            }
            if (wmiDataIntact)
            {
                try
                {
                    string speedStr = "", tag = "";
                    int arrayCount = 0;
                    foreach (ManagementObject memArray in searcherTotalSlots.Get())
                    {
                        arrayCount++;
                        object memDevice = memArray["MemoryDevices"];
                        if (memDevice != null)
                        {
                            // When several memory arrays are reported, the last non-null
                            // MemoryDevices value wins. Values are not summed.
                            slotsCount = Convert.ToInt16(memDevice);
                        }
                    }

                    // The container must hold a control named LBL_SYSINFO_TotalRam_Heb as a direct
                    // child, or indexing [0] throws and the error text is returned.
                    Control[] totalRamLabels = Container.Controls.Find("LBL_SYSINFO_TotalRam_Heb", false);
                    int rowTop = totalRamLabels[0].Location.Y + totalRamLabels[0].Size.Height + 4;
                    double totalRam = 0;
                    int offset = 0;
                    Dictionary<int, string> resDict = new Dictionary<int, string>();
                    // One entry per slot, indexed by the third word of the Tag. That word must be
                    // below slotsCount, or the write below throws.
                    string[] slotLines = new string[slotsCount];
                    foreach (ManagementObject memModule in searcherUsedMemoryBanks.Get())
                    {


                        if (memModule["Tag"] != null && !string.IsNullOrEmpty(memModule["Tag"].ToString()))
                        {
                            tag = memModule["Tag"].ToString();
                        }
                        else
                        {

                            QuaviNo_Ass1.W2Log(@"UnExpected Error! MemoryLoaction-Position Not Fetched", true);
                            wmiDataIntact = false;
                            break;
                        }
                        string[] tagWords = tag.Split(new char[] { ' ' });
                        // Split always returns an array, but a Tag with fewer than three words
                        // throws at [2] rather than taking the else branch.
                        if (tagWords != null && !string.IsNullOrEmpty(tagWords[2]))
                        {
                            #region DATA COLLECTION

                            long capacityBytes = Convert.ToInt64(memModule["Capacity"]);
                            double capacityGb = (capacityBytes) / (1024.0 * 1024 * 1024);
                            int memType = Convert.ToInt32(memModule["MemoryType"].ToString());
                            totalRam += capacityGb;
                            TotalMemAvailAmountGb = totalRam;

                            // A reported speed of "66" is shown as "266". Other speeds pass
                            // through unchanged.
                            speedStr = (memModule["Speed"].ToString().Equals("66") ? "2" : "") + memModule["Speed"].ToString();


                            int memPos = Convert.ToInt16(tag.Split(new char[] { ' ' })[2]);
                            // Each entry has the form "pos,GB,speed,type". For example,
                            // "0,8,2400,24". The UI below reads fields 1 and 2 as size and speed.
                            resDict[offset] = string.Format("{0},{1},{2},{3}", memPos, System.Math.Round(capacityGb, 2), speedStr, memType);
                            slotLines[memPos] = string.Format("{0},{1},{2},{3}", memPos, System.Math.Round(capacityGb, 2), speedStr, memType);
                            offset++;
                            #endregion
                        }
                        else
                        {

                            QuaviNo_Ass1.W2Log(@"UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            wmiDataIntact = false;
                            break;
                        }

                    }
                    if (wmiDataIntact)
                    {
                        #region new UI Graph Elements Code



                        int containerWidth = Container.Width;
                        for (int i = 0; i < slotsCount; i++)
                        {
                            // Empty slots get a placeholder without commas. The line loop uses
                            // that to tell empty slots from used ones, and replaces "SN" with the
                            // 1-based slot number.
                            if (slotLines != null && slotLines[i] == null)
                                slotLines[i] = string.Format("חריץ" + " " + "SN");
                        }

                        offset = 0;
                        List<LablMemBankLineSet> memoryBankLeftRightLblLst = new List<LablMemBankLineSet>();
                        foreach (string memDescStr in slotLines)
                        {

                            // Each line after the first moves 16 px down. The first line sits 4 px
                            // below the total-RAM label.
                            if (offset > 0) { rowTop += 16; }
                            offset++;//index+1
                            string tmpSn = "", memSpeed = "";
                            if (memDescStr.Split(new char[] { ',' }).Length < 2)
                            {
                                LablMemBankLineSet memLine = new LablMemBankLineSet(Container);
                                memLine.LBLTMP1.Width = 95;
                                memLine.LBLTMP2.Width = 115;
                                memLine.LBLTMP2.ForeColor = System.Drawing.Color.Blue;
                                tmpSn = memDescStr.Replace("SN", offset.ToString());
                                // Labels are placed from the right edge of the container, so they
                                // line up for right-to-left text. Empty slots use narrower widths
                                // and a blue status label.
                                memLine.LBLTMP2.Location = new System.Drawing.Point((containerWidth - 75) - memLine.LBLTMP1.Width - memLine.LBLTMP2.Width, rowTop);
                                memLine.LBLTMP1.Location = new System.Drawing.Point((containerWidth - 35) - memLine.LBLTMP1.Width, rowTop);
                                memLine.LBLTMP1.Text = tmpSn;
                                memLine.LBLTMP2.Text = "לא בשימוש";
                                memoryBankLeftRightLblLst.Add(memLine);

                            }
                            else
                            {

                                LablMemBankLineSet memLine = new LablMemBankLineSet(Container);
                                memLine.LBLTMP1.Width = 150;
                                memLine.LBLTMP2.Width = 170;
                                tmpSn = memDescStr.Split(new char[] { ',' })[1];
                                memSpeed = memDescStr.Split(new char[] { ',' })[2];

            memLine.LBLTMP2.Location = new System.Drawing.Point((containerWidth - 38) - memLine.LBLTMP1.Width - memLine.LBLTMP2.Width, rowTop);
                                memLine.LBLTMP1.Location = new System.Drawing.Point((containerWidth - 35) - memLine.LBLTMP1.Width, rowTop);
                                memLine.LBLTMP1.Text = string.Format("חריץ " + offset + "     בשימוש עם " + tmpSn + "Gb");
                                string memTypeText = "";
                                memLine.LBLTMP2.Text = string.Format(" זיכרון במהירות {0} {1}" + "Mhz", memTypeText, memSpeed);
                                // Only the first label of each used slot is returned to the
                                // caller. Labels for empty slots are not returned.
                                resLBLLst.Add(memLine.LBLTMP1);
                                memoryBankLeftRightLblLst.Add(memLine);
                                memLine.LBLTMP1.Show();
                                memLine.LBLTMP2.Show();

                            }
                        }
                        foreach (LablMemBankLineSet memLine in memoryBankLeftRightLblLst)
                        {
                            memLine.LBLTMP1.Show();
                            memLine.LBLTMP2.Show();
                        }
                        return "";
                        #endregion

                    }



                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log(@"שגיאה בקבלת נתון חריצי זיכרון פנויים" + "\r\n" + ex.Message, false);

                }
            }
            return @"נתוני זיכרון אינם זמינים";
        }

        #endregion

        #region ===CPU INFO===
        /// <summary>
        /// Returns the Name of the first processor instance, or "N/A" when WMI gives none. Query
        /// errors are not caught.
        /// </summary>
        public string GetCpuInfo()
        {
            string cpuName = "N/A";
            //no filter
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach (ManagementObject mo in mos.Get())
            {
                foreach (PropertyData data in mo.Properties)
                {
                    if (data.Name == "Name")
                    {
                        cpuName = data.Value.ToString();
                        return cpuName;
                    }

                }
            }
            return cpuName;
        }

        #endregion

        #region ================ SYSTEM INFORMATION EXTENDED ==============
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter upTime = new PerformanceCounter("System", "System Up Time");
                // The first NextValue of a counter is a baseline, so the value is read twice and
                // the second reading is used.
                upTime.NextValue();
                return TimeSpan.FromSeconds(upTime.NextValue());
            }
            catch (Exception upEx)
            {
                // Rethrowing with "throw upEx" resets the stack trace to this method.
                throw upEx;
            }
        }




        #endregion

    }
}
