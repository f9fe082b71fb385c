/*
 * Gathers Windows machine information and runs maintenance tasks for the rest of the program. Its
 * only state is three fields initialised with each instance. Queries read the registry (mostly
 * through RegValue), WMI, performance counters, DriveInfo, NetworkInformation and public IP echo
 * services. They return strings, booleans, numbers or lists of string dictionaries ready for
 * serialization. Maintenance methods start cmd.exe commands or helper executables from
 * QuaviNo_Ass1._Curdir, or delete folders and files directly, and log through QuaviNo_Ass1.W2Log.
 * Most methods catch their own exceptions and fall back to null, "", 0, false or "N/A", so callers
 * test those values; SystemUpTime, getCpuUsage, getHDDUsage, getRamSize, GetCpuInfo,
 * checkMicrosoftOfficeInstalled and isAnAntiVirusSoftwareInstalled let errors reach the caller.
 */
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Newtonsoft.Json;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ZalteTia
{
    /// <summary>
    /// Callers create an instance to use the instance methods; checkZalteTiaRun and
    /// GetModelFromDrive are static and need none.
    /// </summary>
    public class SysInfo
    {
        // EISet
        public enum EsetI
        {
            /// <summary>
            /// Each member selects one item for GetEsetLicenseInfo. Only LI_ExpirationDate and
            /// LI_ExpirationNotifyDays are computed there; every other member yields "N/A".
            /// </summary>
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
        /// Imports the shell function that empties the Recycle Bin. It takes an owner window
        /// handle, a root path and a combination of RecycleFlags, and returns an HRESULT as uint.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHEmptyRecycleBin
        (
            IntPtr hwnd,
            string pszRootPath,
            RecycleFlags dwFlags
        );

        /// <summary>
        /// Bit flags for SHEmptyRecycleBin. The values are distinct powers of two, so they combine
        /// with |: 1 | 2 | 4 = 7 turns off the confirmation, the progress UI and the sound
        /// together.
        /// </summary>
        private enum RecycleFlags : uint
        {
            SHRB_NOCONFIRMATION = 0x00000001,
            SHRB_NOPROGRESSUI = 0x00000002,
            SHRB_NOSOUND = 0x00000004
        }

        /// <summary>
        /// Full path of the system directory, such as C:\Windows\system32, read once when the
        /// instance is created.
        /// </summary>
        public string WinOsDir = Environment.SystemDirectory;

        /// <summary>
        /// First character of the system directory as a one-letter string, for example "C" from
        /// C:\Windows\system32. HdInfo matches it against drive names without regard to case.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));

        /// <summary>
        /// Visual Basic Computer object that GetWindowsInfo reads for the OS full name, the OS
        /// version and total physical memory.
        /// </summary>
        private Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

        /// <summary>
        /// Creates the COM object with the given CLSID and casts it to INetFwMgr. Each call creates
        /// a new object, and a failure to create or cast throws to the caller.
        /// </summary>
        public NetFwTypeLib.INetFwMgr GetFwMgr()
        {
            return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }

        /// <summary>
        /// Goes through GetFwMgr, so every call builds a new manager before reading
        /// LocalPolicy.CurrentProfile.
        /// </summary>
        public NetFwTypeLib.INetFwProfile GetProfile()
        {
            return GetFwMgr().LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Thin wrapper over Registry.GetValue. keyName must be a full name beginning with the
        /// root, such as HKEY_LOCAL_MACHINE\.... The call returns null when the key does not exist
        /// and defaultValue when the key exists but the value does not.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Reads one registry value as text. The result is the value's text when both key and value
        /// exist, and "" when the sub key does not exist. It is null when the value is missing
        /// (ToString on null throws into the catch), when access is refused, or when Hive is not
        /// one of the seven cases below, which leaves rHive null.
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {

            RegistryKey rHive = null;
            string result = ""; // Return value.

            // Find which RegeditH.Hive (RegistryHive) value was passed to the Sub from
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    rHive = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    rHive = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    rHive = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    rHive = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    rHive = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    rHive = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    rHive = Registry.DynData;
                    break;
            }

            // Attempt to open the sub key in the selected hive.
            try
            {
                RegistryKey subKey = rHive.OpenSubKey(Key);

                // If subKey isn't blank...
                if (subKey != null)
                {
                    // ...get the value associated with ValueName
                    result = subKey.GetValue(ValueName).ToString();
                }

            }
            catch (Exception) // If unable to open the key (some permission issue) return null
            {
                result = null;
            }
            return result; // Return the value.
        }

        /// <summary>
        /// Returns the first drive whose root name starts with DriveL, ignoring case. "c", "C:" and
        /// "C:\" all match C:\. A longer path such as "C:\logs" matches nothing and gives null, and
        /// an empty DriveL matches the first drive listed.
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {

            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
                return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault<DriveInfo>();
            else
                return null; // while X was not found return empty

        }

        /// <summary>
        /// Returns the position in DriveInfo.GetDrives order of the drive whose first letter equals
        /// DrivL, ignoring case, or -1 when none matches. DrivL must be a single letter, because a
        /// text such as "C:" never equals a one-character string.
        /// </summary>
        public int CurrentHdIndex(string DrivL)
        {

            int result = -1;
            int diskIndex = 0;
            DriveInfo[] drives = DriveInfo.GetDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                diskIndex = i;

                string currentHDLetter = drives[i].Name.ToLower();
                // A C drive that is not first in the list gets the index of the entry before it.
                // Example: for A:\, C:\, D:\ the result is A=0, C=1-1=0, D=2; a C:\ listed first
                // stays 0.
                if ((currentHDLetter.ToCharArray()[0].ToString().Equals("c")) && (i > 0))
                {
                    diskIndex--;
                }

                if (currentHDLetter.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                    return diskIndex;
            }
            return result;
        }

        /// <summary>
        /// Compares the free space on the system drive, in whole gigabytes, with AlertLevel.
        /// Integer division drops fractions: 9,999,999,999 free bytes is 9 GB, so an AlertLevel of
        /// 10 returns true and 9 returns false.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {
            if (HdInfo(SystemDriveL) != null)
                try
                {
                    // If there is not enough space left do this
                    if ((HdInfo(SystemDriveL).TotalFreeSpace / 1024 / 1024 / 1024) < AlertLevel)
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    // A drive that exists but cannot report free space, such as one that is not
                    // ready, throws on TotalFreeSpace and is reported as not low.
                    return false; // while X was not found return false
                }
    
            else
                return false; // while X was not found return false
        }

        /// <summary>
        /// Same test as IsLowSpaceDisk, but on the drive named by PathtoLog. PathtoLog must be a
        /// drive prefix as HdInfo expects; a full folder path finds no drive and returns false.
        /// </summary>
        public bool IsCheckLowSpaceDisk(int AlertLevel, string PathtoLog)
        {

            if (HdInfo(PathtoLog) != null)
                try
                {
                    // If there is not enough space left do this
                    if ((HdInfo(PathtoLog).TotalFreeSpace / 1024 / 1024 / 1024) < AlertLevel)
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false; // while X was not found return false
                }
            else
                return false; // while X was not found return false
        }

        /// <summary>
        /// Returns the free space of the drive named by PathtoLog in whole gigabytes, truncated.
        /// The result is 0 both for a drive with under 1 GB free and for a drive that is missing or
        /// unreadable, so 0 alone does not tell the two apart.
        /// </summary>
        public long IsCheckLowSpaceDiskData(string PathtoLog)
        {
            // If there is not enough space left do this
            if (HdInfo(PathtoLog) != null)
                try
                {
                     return (HdInfo(PathtoLog).TotalFreeSpace / 1024 / 1024 / 1024);
                }
                catch (Exception)
                {
                    return (0); // while X was not found return 0
                }
            else
                return ( 0 ); // while X was not found return 0
        }

        /*
         Description  :  Get Eset License Info
         Input Arg;   :  What member of Eset License info to get
         Output       :  Value to return
         
        */

        public string GetEsetLicenseInfo(EsetI EI)
        {
            // None was detected
            string sret = "N/A";

            // Only the two expiration members compute a value. Every other member, and any value
            // outside the enum, leaves sret at "N/A".
            switch (EI)
            {
                case EsetI.ProductName:
                    break;
                case EsetI.ProductVersion:
                    break;
                case EsetI.AppDataDir:
                    break;
                case EsetI.InstallDir:
                    break;
                case EsetI.LI_UserName:
                    break;
                case EsetI.LI_LicenseType:
                    break;
                case EsetI.LI_ExpirationDate:
                    double dTriaLLicend = 0;
                    // The registry text is read as a count of seconds since the 1970 start date.
                    // When RegValue gives null, "" or non-numeric text, TryParse leaves 0 and the
                    // result is the start date itself.
                    double.TryParse(RegValue(RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate"), out dTriaLLicend);
                    // DateAdd with interval "s" adds that many seconds to the literal start.
                    // Example: 86400 gives the following day.
                    DateTime d1970 = DateAndTime.DateAdd("s", dTriaLLicend, "1970/01/01 00:00:00");
                    // In a custom format, "/" is replaced by the current culture's date separator.
                    // ParseExact in the next case reads the text back with the same culture, so
                    // the round trip stays consistent.
                    sret = d1970.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int iDaysLeft = 0;
                    // The days left come from formatting the expiration date, parsing it back and
                    // subtracting today. An expiry ten days ahead gives "10" and one three days
                    // past gives "-3"; a parse failure throws to the caller.
                    iDaysLeft = (DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", CultureInfo.CurrentCulture) - DateTime.Today).Days;
                    sret = iDaysLeft.ToString();
                    break;
                default:
                    break;
            }

            return sret;
        }

        /// <summary>
        /// Reads EnableFirewall of the standard firewall profile. It returns true only when the
        /// value is the integer 1. A missing key or value, any other number, a value stored as
        /// another type (the int cast throws) or a registry error all give false.
        /// </summary>
        public bool GetFirewall()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile"))
                {
                    if (key == null) return false;

                    var value = key.GetValue("EnableFirewall");

                    if (value == null) return false;

                    if (((int)value) == 1) return true;

                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves the host's own name and returns the text of one of its addresses. On failure it
        /// logs and returns null, and an empty address list also leaves null.
        /// </summary>
        public string GetLanIPAddress()
        {
            string LanIPAddress = null;
            try
            {
                IPAddress[] ips = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                int UpperBound = ips.GetUpperBound(0);
                for (int i = 0; i <= UpperBound; i++)
                {
                    LanIPAddress = ips[i].ToString();
                }
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ext.Message, false);

            }
            return LanIPAddress;
        }

        /// <summary>
        /// Asks a chain of public echo services for the machine's public address and stops at the
        /// first non-empty answer. Each later service is tried only while externalIP is still null
        /// or empty. Every failure is swallowed, so if all services fail the method returns "".
        /// </summary>
        public string GetExternalIPAddress()
        {
            string externalIP = string.Empty;
            try
            {
                string userAgent = "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) (compatible; MSIE 6.0; Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                using (WebClient client = new WebClient())
                {
                    // Only this first request sends a browser-like User-Agent header. The fallback
                    // requests below use new WebClient instances with no headers set.
                    client.Headers["User-Agent"] = userAgent;
                    try
                    {
                        var data = client.DownloadData("http://checkip.amazonaws.com/");
                        // Trim strips surrounding whitespace such as a trailing line break, so the
                        // echoed text is returned as is otherwise.
                        externalIP = Encoding.UTF8.GetString(data).Trim();
                    }
                    catch (WebException)
                    {

                    }
                }
            }
            catch
            {

            }

            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    // These fallbacks remove only "\n", so a "\r" or spaces in a reply would
                    // remain in the result.
                    externalIP = new WebClient().DownloadString("https://ipinfo.io/ip").Replace("\n", "");
                }
                catch
                {
                }
            }
            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    externalIP = new WebClient().DownloadString("https://api.ipify.org").Replace("\n", "");
                }
                catch
                {
                }
            }
            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    externalIP = new WebClient().DownloadString("https://icanhazip.com").Replace("\n", "");
                }
                catch
                {
                }
            }
            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    externalIP = new WebClient().DownloadString("https://wtfismyip.com/text").Replace("\n", "");
                }
                catch
                {
                }
            }
            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    externalIP = new WebClient().DownloadString("http://bot.whatismyipaddress.com/").Replace("\n", "");
                }
                catch
                {
                }
            }


            if (string.IsNullOrEmpty(externalIP))
            {
                try
                {
                    string txtSite = (new StreamReader(WebRequest.Create("http://checkip.dyndns.org").GetResponse().GetResponseStream()).ReadToEnd()).Trim();
                    string[] txtData = txtSite.Split(':');
                    string currentIP = txtData[1].Substring(1);
                    string[] arrData = currentIP.Split('<');
                    currentIP = arrData[0];
                    externalIP = currentIP;
                }
                catch (Exception)
                {
                }
            }


            return externalIP;
        }

        /// <summary>
        /// Any i outside 0 to 5 returns null. Any exception in the chosen case is logged and also
        /// returns null, so null alone does not tell the two apart.
        /// </summary>
        public string GetWindowsInfo(int i)
        {

            

            // Return value
            try
            {
                switch (i)
                {
                    case 0: // ProductKey
                        // RegValue already maps a missing value to null and a missing key to "".
                        // Those results come back as they are rather than through the catch below.
                        return RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");


                    case 1: // Installation Folder
                        return RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"SystemRoot");


                    case 2: // OsFullName
                        // Only the word is shortened; for example "Microsoft Windows 10
                        // Professional" becomes "Microsoft Windows 10 Pro".
                        return MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");


                    case 3: // OsVersion
                        return (MPC.Info.OSVersion).ToString();


                    case 4:// OsServicePack
                        return (Environment.OSVersion.ServicePack);


                    case 5:// Total physical memory (GB)
                        // 1073741824 is 1024^3, so bytes become GB rounded to one decimal.
                        // 17,179,869,184 bytes gives "16" and 8,000,000,000 gives "7.5"; the
                        // decimal separator follows the current culture.
                        return Math.Round(Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / (double)1073741824, 1).ToString();


                    default:
                        return null;


                }

            }
            // If there was an error
            catch (Exception ext)
            {
                // Write to log
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ext.Message, false);
                // Set return value
                return null;

            }



        }


        /// <summary>
        /// 
        /// Check if System Restore on C: is activated
        /// </summary>
        /// <returns></returns>
        public bool isSysResIsOn()
        {
            // Set Return value
            try
            {
                // Opens HKLM in the 64-bit view on a 64-bit OS and in the 32-bit view otherwise. A
                // 32-bit process on 64-bit Windows therefore reads the native key, not the
                // redirected one.
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (Environment.Is64BitOperatingSystem)
                {
                    localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }

                // Open registry for retrieving Sys Res on C: 
                string sKey = "Software\\\\Microsoft\\\\Windows NT\\\\CurrentVersion\\\\SystemRestore";
                using (var key = localKey.OpenSubKey(sKey))
                {
                    if (key == null)
                        return false;

                    var value = key.GetValue("RPSessionInterval").ToString();

                    if (value == null)
                        return false;

                    // Any text containing the digit 1 counts as on, so 1 and 10 both return true
                    // and 0 returns false. A missing RPSessionInterval value makes ToString throw,
                    // which ends in the catch, logs and returns false.
                    if (value.Contains("1"))
                        return true;


                    return false;
                }
            }
            // If there was an error
            catch (Exception ext)
            {
                // Write to log file
                QuaviNo_Ass1.W2Log("Error -" + ext.Message, false);
                // Set return value
                return false;
            }
        }



        /// <summary>
        /// 
        /// Check if antivirus software is installed
        /// 
        /// </summary>
        /// <returns></returns>
        /// 

        public bool checkAntivirusSoftwareInstalled1()
        {
            // The result goes through three stages. A running bdservicehost process sets it first.
            // The subscription key under HKEY_USERS\.DEFAULT, when present, then overrides it from
            // DaysLeft. Finally any Security Center key with a non-empty DisplayName forces true.
            bool isInstalled = false;
            Process[] pname = Process.GetProcessesByName("bdservicehost");
            if (pname.Length == 0)
            {
                isInstalled = false;
            }
            else
            {
                isInstalled = true;
            }

            // When the key exists its DaysLeft decides the result and overrides the process check
            // above; a missing DATA value reads as "".
            if (Registry.Users.OpenSubKey(@".DEFAULT\Software\Sub_ID_com.bitdefender.cl", false) != null)
            {
                RegistryKey rkey = Registry.Users.OpenSubKey(@".DEFAULT\Software\Sub_ID_com.bitdefender.cl", false);
                string value = Convert.ToString(rkey.GetValue("DATA"));
                rkey.Flush();
                rkey.Close();
                string DaysLeft = "0";
                if (value != "")
                {
                    dynamic results = JsonConvert.DeserializeObject(value);
                    // DaysLeft comes from the JSON property of that name. {"DaysLeft":"12"} leads
                    // to true and {"DaysLeft":"0"} to false.
                    DaysLeft = results["DaysLeft"];
                }
                if (DaysLeft != "0")
                {
                    isInstalled = true;
                }
                else
                {
                    isInstalled = false;
                }
            }

            string[] Keys = {
                @"SOFTWARE\Microsoft\Security Center\AntiVirus",
                @"SOFTWARE\Microsoft\Security Center\Firewall",
                @"SOFTWARE\Microsoft\Security Center\Virus"
            };

            // The first key whose DisplayName is non-empty wins: its name is logged and the loop
            // stops, so later keys are not read.
            foreach (var key in Keys)
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(key);
                if (reg != null)
                {
                    String displayName = (String)reg.GetValue("DisplayName");
                    if (!String.IsNullOrEmpty(displayName))
                    {
                        isInstalled = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }
            // Logged only when none of the three stages found anything.
            if (isInstalled == false)
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);

            return isInstalled;
        }

        /// <summary>
        /// Registry-only form of the check above. It is true as soon as one of the three Security
        /// Center keys under HKLM has a non-empty DisplayName. A DisplayName stored as a non-string
        /// type makes the cast throw, and this method has no catch.
        /// </summary>
        public bool checkAntivirusSoftwareInstalled()
        {
            string[] Keys = {
                                @"SOFTWARE\Microsoft\Security Center\AntiVirus",
                                @"SOFTWARE\Microsoft\Security Center\Firewall",
                                @"SOFTWARE\Microsoft\Security Center\Virus"
            };
            bool isInstalled = false;
            foreach (var key in Keys)
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(key);
                if (reg != null)
                {
                    String displayName = (String)reg.GetValue("DisplayName");
                    if (!String.IsNullOrEmpty(displayName))
                    {
                        isInstalled = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }
            if (isInstalled == false)
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);

            return isInstalled;
        }

        /// <summary>
        /// 
        /// Create Battery Information
        /// 
        /// </summary>
        /// <returns></returns>
        public void createBatteryInfo()
        {
            // Runs powercfg through a hidden cmd.exe to write the battery report HTML into a fixed
            // folder under Program Files (x86), and blocks until cmd exits. The same log line is
            // written before and after, and cmd's exit code is not read.
            try
            {
                QuaviNo_Ass1.W2Log("createBatteryInfo", false);
                var p = new Process
                {
                    StartInfo = { FileName = "cmd.exe", Arguments = "/C powercfg -batteryreport -output \"C:\\Program Files (x86)\\Quavotra\\Battery.html\"\t", CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden }
                };
                p.Start();
                p.WaitForExit();
                QuaviNo_Ass1.W2Log("createBatteryInfo", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }



        /// <summary>
        /// 
        /// Empty the DNS cache
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyDNScache()
        {
            // Flushes the DNS resolver cache by running ipconfig /flushdns in a hidden cmd.exe and
            // waiting for it. The log line is written whatever the command's exit code.
            try
            {
                var p = new Process
                {
                    StartInfo = { FileName = "cmd.exe", Arguments = "/C ipconfig /flushdns", CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden }
                };
                p.Start();
                p.WaitForExit();
                QuaviNo_Ass1.W2Log("emptyDNScache", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }


        /// <summary>
        /// 
        /// Windows 7 (Windows Error Reports)
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyWindowsErrorReports()
        {
            // Deletes every subfolder of %windir%\WER with all its contents, while files directly
            // in WER are kept. The first folder that cannot be deleted stops the loop, so later
            // folders stay and the exception is logged instead of the success line.
            try
            {
                // Create directory instance
                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "WER"));
                foreach (var d in dir.GetDirectories())
                {
                    d.Delete(true);
                }

                QuaviNo_Ass1.W2Log("emptyWindowsErrorReports", false);

            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }




        /// <summary>
        /// 
        /// Windows 7 (Windows Logs)
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyWindowslogfiles()
        {
            try
            {
                // Deletes only files directly in %windir%\Logs whose extension is exactly ".log".
                // The comparison is case-sensitive, so "setup.LOG" stays, and subfolders are not
                // visited. One failed delete ends the loop.
                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs"));
                foreach (var file in dir.GetFiles())
                {
                    if (file.Extension == ".log")
                        file.Delete();
                }
                QuaviNo_Ass1.W2Log("emptyWindowslogfiles", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }





        /// <summary>
        /// 
        /// Windows 7 (Temporary file in edges)
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyTemporaryfileedges()
        {
            try
            {

                // Removes the whole EdgeTempFiles folder under %LOCALAPPDATA%\Temp, recursively.
                // Errors are dropped without a log line.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Temp\EdgeTempFiles");
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }

                QuaviNo_Ass1.W2Log("emptyTemporaryfileedges", false);
            }
            catch (Exception)
            {
                // nothing
            }
        }




        /// <summary>
        /// 
        /// Computer Maintenance using CMD
        /// 
        /// </summary>
        /// <returns></returns>
        public void chkdskCleanProcess()
        {
            try
            {
                // UseShellExecute must be false for RedirectStandardOutput to be allowed. The
                // captured output is read only to drain the pipe and is then discarded.
                var p = new Process
                {
                    StartInfo = { FileName = "cmd.exe", Arguments = "/c echo Y| chkdsk C: /f /r", CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true }
                };
                p.Start();
                // Standard output is read to the end before waiting, so a full output pipe cannot
                // stall the child while this thread waits. The echoed Y answers chkdsk's question
                // whether to check a drive in use at the next restart.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                QuaviNo_Ass1.W2Log("chkdskCleanProcess", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }







        /// <summary>
        /// 
        /// Clean Printer's Cache
        /// 
        /// </summary>
        /// <returns></returns>
        public void printercleaning(string setting_freq)
        {
            // Stops the print spooler, deletes queued spool files older than a cutoff chosen by
            // setting_freq, then starts the spooler again, waiting for each net command. A null
            // setting_freq skips the deletion but still restarts the spooler.
            try
            {
                var stopSpoolerInfo = new ProcessStartInfo();
                stopSpoolerInfo.FileName = "cmd.exe";
                stopSpoolerInfo.Arguments = @"/c net stop spooler";
                stopSpoolerInfo.CreateNoWindow = true;
                stopSpoolerInfo.UseShellExecute = false;
                var stopSpooler = new Process
                {
                    StartInfo = stopSpoolerInfo
                };
                stopSpooler.Start();
                stopSpooler.WaitForExit();


                try
                {
                    if (setting_freq != null)
                    {

                        // The cutoff by code is "2" 2 hours, "3" 4 hours, "4" 1 day, "5" 2 days,
                        // "6" 7 days, "7" 15 days and "8" 1 month. Any other text, "1" included,
                        // keeps the 2-minute default. Example: "4" at noon deletes files last
                        // accessed before noon the previous day.
                        DateTime time = DateTime.Now.AddMinutes(-2);
                        if (setting_freq.Equals("2")) time = DateTime.Now.AddHours(-2);
                        if (setting_freq.Equals("3")) time = DateTime.Now.AddHours(-4);
                        if (setting_freq.Equals("4")) time = DateTime.Now.AddDays(-1);
                        if (setting_freq.Equals("5")) time = DateTime.Now.AddDays(-2);
                        if (setting_freq.Equals("6")) time = DateTime.Now.AddDays(-7);
                        if (setting_freq.Equals("7")) time = DateTime.Now.AddDays(-15);
                        if (setting_freq.Equals("8")) time = DateTime.Now.AddMonths(-1);

                        // The spool folder is under System32 on 32- and 64-bit Windows alike.
                        string Windows_System_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"spool\PRINTERS");

                        foreach (var file in Directory.GetFiles(Windows_System_path))
                        {
                            var fi = new FileInfo(file);
                            // Age is judged by LastAccessTime, not by creation or write time. One
                            // failed delete ends the loop, and the inner catch logs it.
                            if (fi.LastAccessTime < time)
                                fi.Delete();
                        }
                    }
                }
                catch (Exception ext)
                {
                    QuaviNo_Ass1.W2Log("Exception " + ext, false);
                }

                // The spooler is restarted even when the cleanup above threw.
                var startSpoolerInfo = new ProcessStartInfo();
                startSpoolerInfo.FileName = "cmd.exe";
                startSpoolerInfo.Arguments = @"/c net start spooler";
                startSpoolerInfo.CreateNoWindow = true;
                startSpoolerInfo.UseShellExecute = false;
                var startSpooler = new Process
                {
                    StartInfo = startSpoolerInfo
                };
                startSpooler.Start();
                startSpooler.WaitForExit();
                QuaviNo_Ass1.W2Log("printercleaning", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }



        /// <summary>
        /// 
        /// Empty Temporary fiels in IE
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptytemporaryfileie()
        {
            try
            {
                // Deletes the Temporary Internet Files folder under
                // %LOCALAPPDATA%\Microsoft\Windows recursively. A locked file stops the delete
                // part-way, and the exception is logged.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows\Temporary Internet Files");
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
                QuaviNo_Ass1.W2Log("emptytemporaryfileie", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }

        /// <summary>
        /// 
        /// emptyTempFolger - run executable of removetmpfiles.exe
        /// 
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyTempFolder()
        {
            try
            {
                // Starts removetmpfiles.exe from QuaviNo_Ass1._Curdir without waiting, so the log
                // line records only that it was launched. A missing file throws and is logged.
                Process.Start(Path.Combine(QuaviNo_Ass1._Curdir, "removetmpfiles.exe"));
                QuaviNo_Ass1.W2Log("emptyTempFolder", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }






        /// <summary>
        /// 
        /// Re-Check QuavotraCui process and start ti 
        /// 
        /// 
        /// </summary>
        /// <returns></returns>
        public void checkZalteTia()
        {
            try
            {
                // Process names are matched without the .exe extension. When no zaltetia process
                // exists, restartezipc.exe from QuaviNo_Ass1._Curdir is launched and not waited
                // for; the log line is written either way.
                Process[] pname = Process.GetProcessesByName("zaltetia");
                if (pname.Length == 0)
                {
                    // if not alive - start it
                    Process.Start(Path.Combine(QuaviNo_Ass1._Curdir, "restartezipc.exe"));
                }
                QuaviNo_Ass1.W2Log("checkzaltetia", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }



        /// <summary>
        /// 
        /// Check whether the ZalteTia process is running
        /// 
        /// 
        /// </summary>
        /// <returns></returns>
        public static bool checkZalteTiaRun()
        {
            // Static check for a running zaltetia process. It writes a log line on every call and
            // returns false when the process list cannot be read.
            bool isrun = false;
            try
            {
                Process[] pname = Process.GetProcessesByName("zaltetia");
                if (pname.Length != 0)
                {
                    // alive
                    isrun = true;

                }
                QuaviNo_Ass1.W2Log("checkzaltetia", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
                isrun = false;
            }

            return isrun;
        }


        /// <summary>
        /// 
        /// emptyRecycleBin - run executable of emptyrecycle.exe
        /// 
        /// 
        /// </summary>
        /// <returns></returns>
        public void emptyRecycleBin()
        {
            try
            {
                // Launches emptyrecycle.exe from QuaviNo_Ass1._Curdir without waiting; the
                // imported shell function is not called on this path.
                Process.Start(Path.Combine(QuaviNo_Ass1._Curdir, "emptyrecycle.exe"));
                QuaviNo_Ass1.W2Log("emptyRecycleBin", false);
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("Exception " + ext, false);
            }
        }



        /// <summary>
        /// 
        /// Check if Microsoft Office is installed
        /// 
        /// </summary>
        /// <returns></returns>
        public bool checkMicrosoftOfficeInstalled()
        {
            bool bRet = false;
            // Only the presence of HKLM\SOFTWARE\Microsoft\Office is tested, in the registry view
            // of the running process. The message goes to the console, not to the log.
            if (Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office") == null)
            {
                Console.WriteLine("Microsoft Office is not installed.");
                bRet = false;
            }
            else
            {
                bRet = true;
            }
            return bRet;
        }





        /// <summary>
        /// 
        /// Check if AV is Installed and display parameters such as:
        ///     ==> Symantec Endpoint Protection 12.1
        ///        , status: it IS Up-To-Date.
        /// 
        /// </summary>
        /// <returns></returns>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            // Queries AntivirusProduct in the local Security Center WMI namespace and returns true
            // when it lists at least one product, logging each product's name and status. Connect
            // and Get are outside any try, so a missing namespace or an access failure throws to
            // the caller.
            bool isInstalled = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            ConnectionOptions connections = new ConnectionOptions();
            connections.EnablePrivileges = true;
            connections.Impersonation = ImpersonationLevel.Impersonate;

            // CenterType is appended to the namespace name, so "2" gives
            // \\MACHINE\root\SecurityCenter2 and "" gives \\MACHINE\root\SecurityCenter.
            string myScope = @"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType;

            ManagementScope scope = new ManagementScope(myScope, connections);

            scope.Connect();

            ObjectQuery query = new ObjectQuery("SELECT * FROM AntivirusProduct");

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

            ManagementObjectCollection collection = searcher.Get();

            string StatusToPrint = "";

            if (collection.Count > 0)
            {
                isInstalled = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject obj in collection)
                {
                    try
                    {
                        // Each product adds a line "==> name", followed on the same line by ",
                        // status: ...", so the log holds one line per product.
                        if (obj["displayName"] != null)
                        {
                            object odisplayName = obj["displayName"];
                            StatusToPrint += "\r\n\t==> " + odisplayName.ToString();
                        }
                        else
                            StatusToPrint += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                    }
                    catch (Exception ext)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ext.Message, true);
                    }

                    string UptoDateInfo = "NOT Up To Date !!!";
                    try
                    {
                        if (obj["productState"] != null)
                        {
                            object oproductState = obj["productState"];
                            if (oproductState != null)
                            {
                                // Only the productState texts 266240 and 262144 count as up to
                                // date; any other value keeps the NOT Up To Date text. A missing
                                // productState adds a note instead of a status.
                                if ((oproductState.ToString() == "266240") ||
                                    (oproductState.ToString() == "262144")
                                     )
                                    UptoDateInfo = "it IS Up-To-Date (:";
                            }
                            StatusToPrint += ",\t status: " + UptoDateInfo;
                        }
                        else
                            StatusToPrint += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                    }
                    catch (Exception ext)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ext.Message, true);
                    }
                }
                QuaviNo_Ass1.W2Log(StatusToPrint, true);
            }
            else
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!",true);


            return isInstalled;
        }




        /// <summary>
        /// 
        /// Check if Automatic Update setting (for updates) is Enabled
        /// 
        /// </summary>
        /// <returns></returns>
        public bool GetAutoUpdates()
        {
            // Stays false when wuauserv is not among the services or when the query raises a
            // ManagementException, which is logged.
            bool result = false;
            try
            {
                ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");

                foreach (ManagementObject service in searcher.Get())
                {
                    // Returns whether the Windows Update service is set to start, that is, not
                    // disabled; a row without Name throws a NullReferenceException that the catch
                    // does not handle.
                    if (service["Name"].ToString().Equals("wuauserv"))
                        return !Convert.ToString(service["StartMode"]).Equals("Disabled");
                }
            }
            catch (ManagementException e)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + e.Message, false);
            }
            return result;

        }






        public double GetWindowsVer()
        {
            string version = "0.0";
            try
            {
                version = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion");
            }
            catch (Exception)
            {

            }
            return Convert.ToDouble(version, CultureInfo.InvariantCulture);
        }


        public  bool Is64bitOS()
        {
            // PROCESSOR_ARCHITECTURE describes the running process, so a 32-bit process on 64-bit
            // Windows sees x86 and gets false. In that process ProgramFiles already names the
            // 32-bit folder.
            string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            // Returns true when an architecture other than x86 is reported, so GetProgFiles32bit picks
            // ProgramFiles(x86) in exactly that case.
            return !string.IsNullOrEmpty(arch) && !arch.Equals("x86");
        }

        /// <summary>
        /// Returns ProgramFiles(x86) when Is64bitOS is true and ProgramFiles otherwise. Either is
        /// null if the variable is not set.
        /// </summary>
        public  string GetProgFiles32bit()
        {
            if (Is64bitOS())
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        public string FindFreeAntivirusInstalled(string path)
        {
            // Walks all running processes and maps known lower-cased process names to a product
            // label. The loop never stops early, so a later matching process overwrites an earlier
            // one, and null means none matched. The result, null included, is logged on every
            // call.
            String retVal = null;
            try
            {
                Process[] processlist = Process.GetProcesses();
                for (int x = 0; x < processlist.Length; x++)
                {
                    string pname = processlist[x].ProcessName.ToLower();
                    if (pname.Equals("msseces"))
                        retVal = "Microsoft Security Essentials";
                    else if (pname.Equals("avgrsx"))
                        retVal = "AVG";
                    else if (pname.Equals("avgtray"))
                        retVal = "AVG";
                    else if (pname.Equals("avgcsrvx"))
                        retVal = "AVG";
                    else if (pname.Equals("avgwdsvc"))
                        retVal = "AVG";
                    else if (pname.Equals("avastsvc"))
                        retVal = "Avast";
                    else if (pname.Equals("avastui"))
                        retVal = "Avast";
                    else if (pname.Equals("avgnt"))
                        retVal = "Avira Antivir";
                    else if (pname.Equals("avguard"))
                        retVal = "Avira Antivir";
                    else if (pname.Equals("avshadow"))
                        retVal = "Avira Antivir";
                    else if (pname.Equals("sched"))
                        retVal = "Avira Antivir";
                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + retVal, false);
            return retVal;
        }

        public string GetRamMemoryAvailable()
        {
            string results = string.Empty;

            try
            {
                ManagementObjectSearcher memArraySearcher =
                                new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                object memoryDevices = null;

                if (memArraySearcher != null)
                {
                    foreach (ManagementObject memArray in memArraySearcher.Get())
                    {
                        // With several arrays, the value from the last one remains in
                        // memoryDevices.
                        memoryDevices = memArray["MemoryDevices"];

                    }
                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error: " + ex.Message, false);

            }
            return results;
        }
        public class LablMemBankLineSet
        {

        }

        public string GetRamMemoryAvailable1()
        {
            // Builds a JSON list describing each memory slot. The slot count comes from
            // Win32_PhysicalMemoryArray, and each Win32_PhysicalMemory module is placed in the
            // slot numbered by its Tag. Empty slots get a placeholder, and one tuple per slot is
            // serialized. If any step fails, the method returns whatever text results last held.
            string results = string.Empty;

            int slotsCount = 0;
            List<Label> LablMemBankLines = new List<Label>();
            List<object> MemBankConfigList = new List<object>();
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;

            bool wmiDataIntact = true;

            try
            {


                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2",
                "SELECT * FROM Win32_PhysicalMemoryArray");



                // A constructor never yields null, so these branches never run; a failure here
                // instead lands in the catch with wmiDataIntact still true and memArraySearcher
                // possibly null.
                if (memArraySearcher == null) { wmiDataIntact = false; QuaviNo_Ass1.W2Log("Step 1: Failed", true); }

                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2",
                        "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null) { wmiDataIntact = false; QuaviNo_Ass1.W2Log("Step 1: Failed", true); }
            }
            catch (Exception ext)
            {
                QuaviNo_Ass1.W2Log("GetRamMemoryAvailable1  Exeption Was Thrown:\r\n\t====> " + ext.Message, false);

            }





            if (wmiDataIntact)
                try
                {

                    string speed = string.Empty;
                    string tag = string.Empty;
                    int arrayCount = 0;
                    // Each array overwrites slotsCount, so with several arrays the last one's
                    // MemoryDevices decides it. An array without the property leaves the earlier
                    // count, and no arrays at all leave 0.
                    foreach (ManagementObject memArray in memArraySearcher.Get())
                    {
                        arrayCount = arrayCount + 1;
                        var memoryDevices = memArray["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            // Convert.ToInt16 takes the MemoryDevices count as a number up to
                            // 32767.
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }
                    }

                    int rowTop = 1;
                    double totalCapacity = 0;

                    int lineNo = 0;

                    Dictionary<int, string> resDict = new Dictionary<int, string>();
                    // slotLines has one entry per slot. With slotsCount 0 it is empty, and the
                    // first module indexed below throws.
                    string[] slotLines = new string[slotsCount];

                    foreach (ManagementObject memModule in memModuleSearcher.Get())
                    {

                        // A missing or empty Tag stops the module loop and marks the data as not
                        // intact. No tuples are then built, and results stays "".
                        if ((memModule["Tag"] != null) &&
                            (!string.IsNullOrEmpty(memModule["Tag"].ToString()))
                           )
                            tag = memModule["Tag"].ToString();

                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", false);
                            wmiDataIntact = false;
                            break;
                        }

                        string[] tagWords = tag.Split(' ');
                        // Split never returns null, so the real guard is tagWords[2]; a Tag with
                        // fewer than three space-separated words throws here rather than reaching
                        // the else branch.
                        if ((tagWords != null) &&
                            (!string.IsNullOrEmpty(tagWords[2]))
                           )
                        {

                            double capacityGb = 0;

                            // A 512 MB module gives 0.5 and a 12 GB module gives 12; Math.Round
                            // later keeps two decimals.
                            capacityGb = Convert.ToInt64(memModule["Capacity"]) / 1024.0 / 1024 / 1024;

                            // MemoryType is read as an integer and later turned into a label. A
                            // module without the property throws on ToString and ends in the outer
                            // catch.
                            int memType;
                            #region
                            //FORM_FACTOR (for example, 8 = DIMM)
                            // TYPE (for example 20 = DDR, 21 = DDR2 and 24 = DDR3)
                            // SPEED in Mhz
                            // Capacity
                            #endregion

                            memType = Convert.ToInt32(memModule["MemoryType"].ToString());


                            totalCapacity = totalCapacity + capacityGb;
                            // A Speed of exactly "66" gets a "2" prefix and becomes "266". Any
                            // other speed text, such as "2400", is kept, and the trailing
                            // conditional adds nothing either way.
                            speed = ((memModule["Speed"].ToString() == "66") ? "2" : "") +
                                    memModule["Speed"].ToString() +
                                          ((memModule["Speed"].ToString() == "66") ? "" : "");


                            // Example: Tag "Physical Memory 1" splits into three words, so slotIdx
                            // is 1. Slot 1 then gets "1,8,2400,24" for an 8 GB module at 2400 with
                            // MemoryType 24.
                            int slotIdx = Convert.ToInt16(tag.Split(' ')[2]); // bank 
                            resDict[lineNo] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);
                            // The bank number parsed from the third word of Tag is used directly
                            // as the array index, so a Tag whose number is not below MemoryDevices
                            // throws and sends the whole method to the outer catch, returning
                            // whatever results held.
                            slotLines[slotIdx] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);
                            lineNo++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            wmiDataIntact = false;
                            break;
                        }
                    }
                    if (wmiDataIntact)
                    {
                        List<Dictionary<int, string>> RMList = new List<Dictionary<int, string>>();




                        // Slots with no module get "slot SN". The next loop replaces SN with the
                        // slot's 1-based number.
                        for (int i = 0; i < slotsCount; i++)
                        {
                            if (slotLines != null)
                            {
                                if (slotLines[i] == null)
                                    slotLines[i] = string.Format("{0} {1}", "slot", "SN");
                            }
                        }



                        lineNo = 0;
                        List<LablMemBankLineSet> LablMemBankLinesSet = new List<LablMemBankLineSet>();
                        // Lines are read in slot order. Example: with four slots and modules in
                        // slots 0 and 2, indexes 1 and 3 become "slot 2" and "slot 4".
                        foreach (string arrayMember in slotLines)
                        {
                            if (lineNo > 0)
                                rowTop = rowTop + 16;
                            lineNo++;
                            string slotTextOrCapacity = "";
                            string bankSpeed = "";
                            // A placeholder has no comma, so it takes this branch and its tuple is
                            // (text, "", true, ""), with true marking an empty slot. Filled slots
                            // become (type label, speed, false, capacity).
                            if (arrayMember.Split(',').Length < 2)
                            {
                                slotTextOrCapacity = arrayMember.Replace("SN", lineNo.ToString());
                                results = slotTextOrCapacity;
                                Tuple<string, string, bool, string> myBand = new Tuple<string, string, bool, string>(slotTextOrCapacity, bankSpeed, true, "");
                                MemBankConfigList.Add(myBand);
                            }
                            else
                            {
                                // Entries are "slot,capacity,speed,type", so index 1 is the
                                // capacity in GB and index 2 the speed.
                                slotTextOrCapacity = arrayMember.Split(',')[1];
                                bankSpeed = arrayMember.Split(',')[2];
                                // The fourth field is MemoryType, which General.CheckDDRTypeOf
                                // turns into the label stored first in the tuple.
                                string DDRType = General.CheckDDRTypeOf(Convert.ToInt32(arrayMember.Split(',')[3]));

                                // results holds a readable line for the latest filled slot. The
                                // JSON replaces it whenever any tuple was added.
                                results = string.Format("{0} memory quickly {1}Mhz", DDRType, bankSpeed);
                                Tuple<string, string, bool, string> myBand = new Tuple<string, string, bool, string>(DDRType, bankSpeed, false, slotTextOrCapacity);
                                MemBankConfigList.Add(myBand);
                            }

                        }

                    }

                    // presenting data inside 

                    if (MemBankConfigList.Count() > 0)
                        results = JsonConvert.SerializeObject(MemBankConfigList);

                    // Json.NET writes each Tuple with properties Item1 to Item4. A filled slot
                    // therefore appears as
                    // {"Item1":label,"Item2":"2400","Item3":false,"Item4":"8"}.
                    return results;
                }
                catch (Exception)
                {
                    // Any failure while reading modules returns the last text assigned to results,
                    // which may be empty or describe only some banks.
                    return results; // return what was collected so far
                }
            else
                return results;
        }


        /// <summary>
        /// Expects a letter with a colon, such as "C:", and any other length returns "". It follows
        /// WMI associations from the logical disk to its partitions, and from each partition in
        /// turn to its disk drives. It returns the Status property of the first disk found, for
        /// example "OK". No association, or any WMI error, gives "&lt;unknown&gt;".
        /// </summary>
        public static string GetModelFromDrive(string driveLetter)
        {
            if (driveLetter.Length != 2)
                return "";

            try
            {
                // The drive text goes into the WQL string as is; the doubled braces become literal
                // braces in string.Format.
                using (var drive = new ManagementObjectSearcher(string.Format(
                    "ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskPartition",
                    driveLetter)))
                {
                    foreach (ManagementBaseObject partition in drive.Get())
                    {
                        using (var disk = new ManagementObjectSearcher(string.Format(
                            "ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskDrive",
                            partition["DeviceID"])))
                        {
                            foreach (var diskDrive in disk.Get())
                            {
                                return (string)diskDrive["status"];
                            }
                        }
                    }
                }
            }
            catch
            {
                return "<unknown>";
            }
            return "<unknown>";
        }


        public List<Dictionary<string, string>>
                         GetDisksInfo()
        {


            // Returns one dictionary of strings per drive. Non-fixed drives get only DriveType,
            // DiskVolume, Type, Measure and status; fixed drives also get sizes, SSD, Condition,
            // partition details and IsSystemDrive. An exception outside the per-drive try ends the
            // loop, and the drives added so far are returned.
            List<Dictionary<string, string>> MyDisksList = new List<Dictionary<string, string>>();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {


                DriveInfo[] drives = DriveInfo.GetDrives();

                // Read once before the loop. Its keys are physical-drive paths such as
                // \\.\PHYSICALDRIVE0, which are looked up below.
                Dictionary<string, HDD> hdds = DiskInfoHelpers.GetHddsOfPartitionsDevices();

                foreach (DriveInfo drv in drives)
                {
                    // Name: C:, D:, E:...
                    var Name = drv.Name.Replace("\\", "");

                    // Get Disk volume model number
                    var status = GetModelFromDrive(Name);

                    // status holds what GetModelFromDrive returned: a disk Status, "<unknown>" or
                    // "".
                    QuaviNo_Ass1.W2Log(string.Format("Drive {0}'s Model Number is {1}", Name, status), false);


                    var Measure = "GB";
                    // The sizes are cast to int, so they hold whole MB or GB with any fraction
                    // dropped. A drive that is not ready, such as an empty optical drive, has no
                    // sizes to read.
                    int TotalSize, AvailableSize;
                    if (!drv.IsReady)
                    {
                        TotalSize = AvailableSize = 0;
                    }
                    else if ((eDiskMeasureType)DiskInfoHelpers.DiskMeasure(drv.TotalSize) == eDiskMeasureType.Megabyte)
                    {
                        // DiskMeasure decides the unit from the total size alone. Both sizes are
                        // then given in that unit, and Measure names it.
                        Measure = "MB";
                        TotalSize = (int)ConvertionHelper.ConvertBytesToMegabytes(drv.TotalSize);
                        AvailableSize = (int)ConvertionHelper.ConvertBytesToMegabytes(drv.AvailableFreeSpace);
                    }
                    else
                    {
                        TotalSize = (int)ConvertionHelper.ConvertBytesToGigabytes(drv.TotalSize);
                        AvailableSize = (int)ConvertionHelper.ConvertBytesToGigabytes(drv.AvailableFreeSpace);
                    }

                    // Only look for fixed disk drives
                    if (drv.DriveType != DriveType.Fixed)
                    {
                        // Non-fixed drives get the short set of keys and skip the partition and
                        // health lookups.
                        MyDisksList.Add(new Dictionary<string, string>
                        {
                            { "DriveType", drv.DriveType.ToString() },
                            { "DiskVolume", drv.Name.Replace(":\\", "") },
                            { "Type", "Drive" },
                            { "Measure", Measure },
                            { "status", status }
                        });

                        continue;

                    }

                    var SSD = eSsd.Unknown;
                    var Condition = eDiskCondition.Unknown;
                    var PartitionNumber = string.Empty;
                    var PartitionSize = "-1";
                    var PartitionInterfaceType = string.Empty;
                    try
                    {
                        var diskVolume = drv.Name.Replace(":\\", "");
                        // diskVolume is the single letter, for example "C" from "C:\". Char.Parse
                        // throws unless it is exactly one character; the catch below logs that and
                        // keeps the defaults.
                        PartitionNumber = DiskInfoHelpers.GetPartitionNumber(Char.Parse(diskVolume));
                        var physicalDrive = @"\\.\PHYSICALDRIVE" + PartitionNumber;

                        var diskWmi = DiskInfoHelpers.GetDiskWmiInformation(PartitionNumber);

                        // Condition stays Unknown when the physical drive is not in hdds.
                        // Otherwise an OK disk is Caution or Good according to
                        // IsDiskInCautionMode. A disk that is not OK is Bad only when
                        // HasSmartAttributes is true, and otherwise stays Unknown.
                        if (hdds != null && hdds.Count > 0 && hdds.ContainsKey(physicalDrive))
                        {
                            try
                            {
                                var hdd = hdds[physicalDrive];

                                if (hdd.IsOK)
                                {
                                    if (DiskInfoHelpers.IsDiskInCautionMode(hdd))
                                        Condition = eDiskCondition.Caution;
                                    else
                                        Condition = eDiskCondition.Good;
                                }
                                else if (DiskInfoHelpers.HasSmartAttributes(hdd))
                                {
                                    Condition = eDiskCondition.Bad;
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Exception " + ex.Message, false);
                            }

                        }

                        PartitionInterfaceType = diskWmi.InterfaceType;

                        try
                        {
                            // Size is parsed as bytes and shown in decimal gigabytes with one
                            // decimal, so "256060514304" gives "256.1", with the culture's decimal
                            // separator. A parse failure keeps "-1".
                            if (diskWmi != null)
                                PartitionSize = string.Format("{0:0.0}", (long.Parse(diskWmi.Size) / 1000000000.0));
                        }
                        catch (Exception)
                        {
                            QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Failed to convert partition size to GB.", false);
                        }

                        // SSD stays Unknown when this try throws before this line ends. Otherwise
                        // it is SSD or NOTSSD.
                        SSD = DiskInfoHelpers.isSSD(Char.Parse(diskVolume)) ? eSsd.SSD : eSsd.NOTSSD;
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log(ex.ToString(), false);
                    }


                    var IsSystemDriver = false;
                    var SystemDrive = Path.GetPathRoot(Environment.SystemDirectory);
                    // SystemDrive is already a root such as "C:\", so this compares drive names in
                    // the same "C:\" form.
                    if (drv.Name == Path.GetPathRoot(SystemDrive))
                    {
                        IsSystemDriver = true;
                    }
                    MyDisksList.Add(new Dictionary<string, string>
                    {
                        { "Name", "Drive" + drv.Name.Replace(":\\", "") },
                        { "DriveType", drv.DriveType.ToString() },
                        { "DiskVolume", drv.Name.Replace(":\\", "") },
                        { "TotalSize", TotalSize.ToString() },
                        { "AvailableSize", AvailableSize.ToString() },
                        { "Type", "Drive" },
                        { "Measure", Measure },
                        { "SSD", SSD.ToString() },
                        { "Condition", Condition.ToString() },
                        { "PartitionInterfaceType", PartitionInterfaceType },
                        { "PartitionSize", PartitionSize },
                        { "status", status },
                        { "PartitionNumber", PartitionNumber },
                        { "IsSystemDrive", IsSystemDriver.ToString() }
                    });
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log(ex.ToString(), false);
            }
            finally
            {
                sw.Stop();
            }
            return MyDisksList;
        }





        /// <summary>
        /// Returns the IP address of all networks assigned to the device IN THE FORMAT OF LIST<DICTIONARY>.
        /// </summary>
        /// <returns>Assigned network Addresses.</returns>
        public List<Dictionary<string, string>> GetAllIPAddresses()
        {

            List<Dictionary<string, string>> MyNetworkInterfaces = new List<Dictionary<string, string>>();
            try
            {
                // Only Wi-Fi and Ethernet interfaces are listed, whatever their operational
                // status, and for each the last IPv4 unicast address is kept. An interface whose
                // kept address starts with "169.254" is left out. One with no IPv4 address keeps
                // "" and is still added.
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                        || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        string NetworkName = networkInterface.Name;
                        string NetworkIpAddress = string.Empty;

                        foreach (UnicastIPAddressInformation ip in networkInterface.GetIPProperties().UnicastAddresses)
                        {
                            //IPv4
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                NetworkIpAddress = ip.Address.ToString();
                            }

                        }
                        if (!NetworkIpAddress.StartsWith("169.254"))
                            MyNetworkInterfaces.Add(new Dictionary<string, string>
                        {
                            {"NetworkName", NetworkName},
                            {"NetworkIpAddress", NetworkIpAddress }
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error : - " + ex, false);
            }
            return MyNetworkInterfaces;
        }


        /// <summary>
        /// Get Cpu Usage
        /// </summary>
        /// <returns></returns>
        public float getCpuUsage()
        {
            // The first NextValue only sets a baseline. After one second the second call returns
            // total CPU use over that interval as a percentage, so the call blocks about one
            // second. The counter is created on each call, and its exceptions reach the caller.
            var cpuCounter = new PerformanceCounter();

            cpuCounter.CategoryName = "Processor";
            cpuCounter.CounterName = "% Processor Time";
            cpuCounter.InstanceName = "_Total";

            cpuCounter.NextValue();

            Thread.Sleep(1000);
            return cpuCounter.NextValue();
        }


        /// <summary>
        /// Get Ram Size 
        /// </summary>

        /// <returns></returns>
        public long getRamSize()
        {
            // Sums Capacity in bytes over all modules and returns whole gigabytes, truncated.
            // Modules of 8 GB and 4 GB give 12, a 7.9 GB total gives 7, and no modules give 0.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory"));
            ManagementObjectCollection modules = searcher.Get();
            long capacity = 0;
            foreach (ManagementObject mem in modules)
            {
                capacity += Convert.ToInt64(mem["Capacity"]);
            }

            return capacity / 1024 / 1024 / 1024;
        }

        /// <summary>
        /// Get HDD Usage
        /// </summary>

        /// <returns></returns>
        public float getHDDUsage()
        {
            // Same two-sample pattern as getCpuUsage, on the total PhysicalDisk % Disk Time,
            // blocking about one second.
            PerformanceCounter diskUsage = new PerformanceCounter();
            diskUsage.CategoryName = "PhysicalDisk";
            diskUsage.CounterName = "% Disk Time";
            diskUsage.InstanceName = "_Total";

            diskUsage.NextValue();

            Thread.Sleep(1000);
            return diskUsage.NextValue();
        }

        /// <summary>
        /// Get CPU Information
        /// </summary>

        /// <returns></returns>
        public string GetCpuInfo()
        {
            // Returns the Name of the first processor WMI lists, so a machine with several
            // processors reports only one. "N/A" remains when none is listed.
            string cpuName = "N/A";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                foreach (PropertyData property in queryObj.Properties)
                {
                    if (property.Name == "Name")
                    {
                        cpuName = property.Value.ToString();
                        return cpuName;
                    }
                }
            }
            return cpuName;
        }


        /// <summary>
        /// System up time
        /// </summary>

        /// <returns></returns>
        public TimeSpan SystemUpTime()
        {
            try
            {
                PerformanceCounter uptime = new PerformanceCounter("System", "System Up Time");
                uptime.NextValue();       //Call this an extra time before reading its value
                // The counter value is seconds since start-up, so 90061 becomes a TimeSpan of
                // 1.01:01:01.
                return TimeSpan.FromSeconds(uptime.NextValue());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }


}
