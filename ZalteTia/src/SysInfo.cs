/*
 * Collects facts about the machine and runs cleanup actions, each through its own public method on
 * a SysInfo instance. Facts come from the registry (mostly through RegValue), WMI queries,
 * DriveInfo, network interfaces, performance counters and, for the external address, a chain of
 * web requests. Cleanup methods either start hidden cmd.exe children and wait for them, or delete
 * files and folders directly. Most of them catch their own exceptions and write a line through
 * QuaviNo_Ass1.W2Log instead of throwing. The only shared state is three fields set when the
 * instance is created: the system directory, the system drive letter and a Computer object. No
 * method relies on another having been called first.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Management;
using System.Runtime.InteropServices;
using System.Linq;
using NetFwTypeLib;
using Microsoft.VisualBasic.Devices;
using System.Threading;
using System.ServiceProcess;
using Microsoft.VisualBasic;
using ZalteTia;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ZalteTia
{
    /// <summary>
    /// Only the three fields are filled at construction. Every other member reads live system state
    /// when it is called, so no result is kept between calls.
    /// </summary>
    public class SysInfo
    {
        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// Take(1) yields the first character of the system directory, and Concat turns it back
        /// into a string, so "C:\Windows\system32" gives "C". HdInfo matches this letter as a
        /// case-insensitive prefix of a drive name.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));
        /// <summary>
        /// Supplies the OS full name, the OS version and the total physical memory that
        /// GetWindowsInfo reads.
        /// </summary>
        private Computer MPC = new Computer();

        /// <summary>
        /// GetEsetLicenseInfo handles only LI_ExpirationDate and LI_ExpirationNotifyDays. Passing
        /// any other member returns "N/A".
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
        /// Each value is a single bit, so values can be OR-ed into one dwFlags argument.
        /// emptyRecycleBin passes only SHRB_NOCONFIRMATION.
        /// </summary>
        private enum RecycleFlags : uint
        {
            SHRB_NOCONFIRMATION = 0x00000001,
            SHRB_NOPROGRESSUI = 0x00000002,
            SHRB_NOSOUND = 0x00000004
        }

        /// <summary>
        /// CharSet.Unicode marshals pszRootPath as a wide string. The uint return is the shell's
        /// result code.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

        #region Firewall types
        // Return Firewall Manager
        public NetFwTypeLib.INetFwMgr GetFwMgr()
        {
            // The CLSID selects the COM class to create. If that class is not registered,
            // CreateInstance throws a COMException to the caller. If the object does not implement
            // INetFwMgr, the cast throws InvalidCastException.
            Type objectType = Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));
            return (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(objectType);
        }

        // Return Firewall Status
        public NetFwTypeLib.INetFwProfile GetProfile()
        {
            // A new manager is created on each call, and the profile currently in force is
            // returned. This reads firewall policy through COM, separately from the registry check
            // in GetFirewall.
            INetFwMgr fwMgr = GetFwMgr();
            return fwMgr.LocalPolicy.CurrentProfile;
        }
        #endregion

        #region general sys info
        /// <summary>
        /// keyName must be a full path that starts with a hive name such as HKEY_LOCAL_MACHINE.
        /// Registry.GetValue returns null when the key is missing and defaultValue when only the
        /// value is missing.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Maps the hive enum to its root key, opens Key read-only and returns the value as text.
        /// There are three outcomes: the value's ToString text when it exists, "" when the subkey
        /// is missing (result keeps its initial value), and null when anything throws. A missing
        /// value under an existing key falls into the null case, because GetValue returns null and
        /// ToString then throws.
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName)
        {
            string result = "";
            RegistryKey RootKey = null;
            switch (Hive)
            {
                case RegistryHive.ClassesRoot:
                    RootKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentConfig:
                    RootKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.CurrentUser:
                    RootKey = Registry.CurrentUser;
                    break;
                case RegistryHive.DynData:
                    RootKey = Registry.DynData;
                    break;
                case RegistryHive.LocalMachine:
                    RootKey = Registry.LocalMachine;
                    break;
                case RegistryHive.PerformanceData:
                    RootKey = Registry.PerformanceData;
                    break;
                case RegistryHive.Users:
                    RootKey = Registry.Users;
                    break;
            }
            // A hive outside the switch leaves RootKey null, so OpenSubKey throws and the catch
            // turns that into a null result.
            try
            {
                RegistryKey subKey = RootKey.OpenSubKey(Key);
                if (subKey != null)
                {
                    result = subKey.GetValue(ValueName).ToString();
                }
            }
            catch (Exception)
            {
                result = null;
            }
            
            return result;

        }
        /// <summary>
        /// DriveL is matched case-insensitively as a prefix of each drive's root name, so "c", "C:"
        /// and "C:\" all select C:\. The first matching drive in GetDrives order is returned, or
        /// null when none matches.
        /// </summary>
        public DriveInfo HdInfo(string DriveL)
        {
            if (DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null)
            {
                return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Returns a position in the DriveInfo.GetDrives list, or -1 when no drive's first letter
        /// equals DrivL. The whole of DrivL is compared with a single letter, so DrivL must be one
        /// letter such as "d".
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
                // When C: is not first in the list, its index is lowered by one. Other drives keep
                // their raw position. With drives A:\, C:\ and D:\, asking for "c" returns 0 and
                // asking for "d" returns 2.
                if ((currentHDLetter.ToCharArray()[0].ToString().Equals("c")) && (i > 0))
                    diskIndex--;
                if (currentHDLetter.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                {
                    return diskIndex;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the system drive named by SystemDriveL against AlertLevel, a threshold in whole
        /// GiB.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog)
        {
            if (HdInfo(SystemDriveL) != null)
            {
                try
                {
                    // The divisions by 1024 are done on long values, so free space is cut to whole
                    // GiB before the comparison. For example, 5.9 GiB free gives 5, which is below
                    // an AlertLevel of 6 and returns true. Free space equal to the threshold
                    // returns false. A drive that is not ready throws from TotalFreeSpace, and the
                    // catch reports false, the same as enough space.
                    if (((HdInfo(SystemDriveL).TotalFreeSpace / 1024 / 1024 / 1024) < AlertLevel))
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        public bool IsCheckLowSpaceDisk(int AlertLevel, string PathtoLog)
        {

            // Runs the same test as IsLowSpaceDisk, but the drive is found by using PathtoLog as a
            // name prefix. PathtoLog must therefore be a drive letter or root such as "D" or
            // "D:\". A longer path matches no drive, and the result is false.
            if (HdInfo(PathtoLog) != null)
            {
                try
                {
                    if (((HdInfo(PathtoLog).TotalFreeSpace / 1024 / 1024 / 1024) < AlertLevel))
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public void createBatteryInfo()
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "cmd.exe";

                // cmd /c runs powercfg to write a battery report as HTML to a fixed path under
                // Program Files (x86).
                p.StartInfo.Arguments = @"/c powercfg -batteryreport -output ""C:\Program Files (x86)\Quavotra\Battery.html""	";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
                // WaitForExit has already blocked until cmd ended. The exit code is not read, so
                // this line is written whether or not powercfg produced the file. Only exceptions
                // from starting or waiting on the process reach the catch.
                QuaviNo_Ass1.W2Log("createBatteryInfo", false);
            }

            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        /// <summary>
        /// Returns the free space of the drive matched by PathtoLog in whole GiB, cut down as in
        /// IsLowSpaceDisk. A result of 0 can mean under 1 GiB free, no matching drive, or a drive
        /// that threw while being read.
        /// </summary>
        public long IsCheckLowSpaceDiskData(string PathtoLog)
        {

            if (HdInfo(PathtoLog) != null)
            {
                try
                {
                    return ((HdInfo(PathtoLog).TotalFreeSpace / 1024 / 1024 / 1024));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            return 0;
        }


        #endregion

        #region Firewall+Antivirus
        #region ESET
        public string GetEsetLicenseInfo(EsetI EI)
        {
            string ReturnInfo = "N/A";
            switch (EI)
            {
                case EsetI.LI_ExpirationDate:
                    var expDat = 0.0;
                    var tmpexpDat = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo", "ExpirationDate");
                    var isNumeric = double.TryParse(tmpexpDat, out expDat);
                    // The stored ExpirationDate is read as a count of seconds and added to
                    // 1970-01-01 00:00:00, so 86400 gives 02/01/1970. When the value is missing or
                    // not numeric, RegValue's null or "" makes TryParse fail. expDat then stays 0,
                    // and the result is 01/01/1970 rather than "N/A".
                    var tmpe2 = DateAndTime.DateAdd("s", expDat, "1970/01/01 00:00:00");
                    ReturnInfo = tmpe2.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    int exp = 0;
                    // The recursive call always goes through the LI_ExpirationDate case, so a
                    // missing value gives the 1970 date and a large negative day count.
                    var tmpe11 = GetEsetLicenseInfo(EsetI.LI_ExpirationDate);
                    // The date text comes back as dd/MM/yyyy, and is read back with that format.
                    var tmpe12 = DateTime.ParseExact(tmpe11, "dd/MM/yyyy", null);
                    // Both dates fall at midnight, so Days is a whole day count. An expiry
                    // tomorrow gives "1", today gives "0", and a past date gives a negative
                    // number.
                    exp = tmpe12.Subtract(DateTime.Today).Days;
                    ReturnInfo = exp.ToString();
                    break;
            }
            return ReturnInfo;
        }

        public bool GetFirewall()
        {
            bool Rtrn;
            try
            {
                // Only the StandardProfile policy key is read, so other profiles do not affect the
                // result. A missing key or value gives false, 1 gives true, and any other number
                // gives false.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile"))
                {
                    if (rk == null)
                    {
                        return false;
                    }
                    object enableFirewall = rk.GetValue("EnableFirewall", null);
                    if (enableFirewall == null)
                    {
                        return false;
                    }
                    else if ((int)enableFirewall == 1)
                    {
                        return true; // Firewall Is On
                    }
                    else
                    {
                        return false; // Firewall Is Off
                    }
                }
            }
            catch (Exception)
            {
                Rtrn = false;
            }
            return Rtrn;
        }
#endregion

        public string GetLanIPAddress()
        {
            string LANAddress = null;
            try
            {
                // Resolves this machine's own host name and walks its address list. Each pass
                // overwrites LANAddress, so the last address in the list is returned. The result
                // is null when the list is empty or the lookup throws; in the second case the
                // message is logged first.
                IPAddress[] addresslist = Dns.GetHostByName(Dns.GetHostName()).AddressList;
                int loopTo = addresslist.GetUpperBound(0);
                for (int i = 0; i <= loopTo; i++)
                    LANAddress = addresslist[i].ToString();

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false);
            }
            return LANAddress;
        }

        /// <summary>
        /// Asks a chain of public IP echo services in turn and returns the first non-empty answer,
        /// or "" when all of them fail. Each later step runs only while externalip is still null or
        /// empty. Every failure is swallowed, so the method does not throw.
        /// </summary>
        public string GetExternalIPAddress()
        {
            string externalip = string.Empty;

            try
            {
                // Setting headers on a WebClient https://stackoverflow.com/questions/8686900/how-can-i-set-the-user-agent-when-making-a-webclient-request
                using (WebClient myWebClient = new WebClient())
                {
                    // Only this first request sends a custom User-Agent header. The fallback
                    // requests use a new WebClient with default headers.
                    myWebClient.Headers["User-Agent"] = "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) (compatible; MSIE 6.0; Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

                    // Convert byte[] to string https://stackoverflow.com/a/7164391
                    try
                    {
                        byte[] bytes = myWebClient.DownloadData("http://checkip.amazonaws.com/");
                        // The body is decoded as UTF-8 and trimmed, which removes any trailing
                        // whitespace such as a newline.
                        externalip = System.Text.Encoding.UTF8.GetString(bytes).Trim();
                    }
                    catch (WebException) { } // Inner try-catch. Try other websites if the server is unavailable.
                }
            }
            catch { } // If server is down, just continue.

            // Fall back to other sites one after another
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    // The fallbacks strip only "\n". A carriage return or space in a reply stays
                    // in the result and still counts as non-empty.
                    externalip = new WebClient().DownloadString("https://ipinfo.io/ip").Replace("\n", "");
                }
                catch { }
            }

            //Second Web Request to ipify
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    externalip = new WebClient().DownloadString("https://api.ipify.org").Replace("\n", "");
                }
                catch { }
            }

            //Third Web Request to icanhazip
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    externalip = new WebClient().DownloadString("https://icanhazip.com").Replace("\n", "");
                }
                catch { }
            }

            //Fourth Web Request to wtfismyip
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    externalip = new WebClient().DownloadString("https://wtfismyip.com/text").Replace("\n", "");
                }
                catch { }
            }

            // Fifth Web Request to whatismyipaddress
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    externalip = new WebClient().DownloadString("http://bot.whatismyipaddress.com/").Replace("\n", "");
                }
                catch { }
            }

            // If all other options fail, scrape index page of http://checkip.dyndns.org/
            if (string.IsNullOrEmpty(externalip))
            {
                try
                {
                    var buffer = WebRequest.Create("http://checkip.dyndns.org")
                        .GetResponse().GetResponseStream();
                    // The reply here is an HTML page, not bare text, so the address is cut out of
                    // it. If the page has no colon, index 1 is out of range, and the catch leaves
                    // externalip empty.
                    var str = new StreamReader(buffer).ReadToEnd().Trim();
                    // Result format: <html><head><title>Current IP Check</title></head><body>Current IP Address: <ip></body></html>
                    // Split at the colon; the '1' index holds the IP followed by the closing tags.
                    externalip = str.Split(':')[1].Substring(1).Split('<')[0];
                }
                catch (Exception) { }
            }

            return externalip;
        }

        /// <summary>
        /// Returns one Windows fact chosen by index: 0 is ProductId and 1 is SystemRoot, both from
        /// the CurrentVersion key; 2 is the OS full name with "Professional" shortened to "Pro"; 3
        /// is the OS version; 4 is the service pack text; 5 is total physical memory in GiB. Any
        /// other index gives null, and any exception is logged and also gives null.
        /// </summary>
        public string GetWindowsInfo(int i)
        {
            string Rtrn;
            try
            {
                switch (i)
                {
                    case 0:
                        // RegValue's outcomes pass straight through, so a missing key gives "" and
                        // a missing value gives null.
                        Rtrn = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        break;
                    case 1:
                        Rtrn = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        break;
                    case 2:
                        Rtrn = MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        break;
                    case 3:
                        Rtrn = MPC.Info.OSVersion.ToString();
                        break;
                    case 4:
                        Rtrn = Environment.OSVersion.ServicePack;
                        break;
                    case 5:
                        // Bytes are divided by 2^30 and rounded to one decimal, so 17179869184
                        // gives "16" and 8500000000 gives "7.9". ToString uses the current
                        // culture's decimal separator.
                        Rtrn = Math.Round(((Convert.ToInt64(MPC.Info.TotalPhysicalMemory)) / 1073741824.0), 1).ToString();
                        break;
                    default:
                        Rtrn = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                Rtrn = null;
            }
            return Rtrn;
        }

        /// <summary>
        /// Returns true when the RPSessionInterval value under the SystemRestore key contains the
        /// digit 1 anywhere in its text: 1 gives true and 0 gives false. On a 64-bit OS the 64-bit
        /// registry view replaces the 32-bit one, so a 32-bit process still reads the native key.
        /// </summary>
        public bool isSysResIsOn()
        {
            RegistryKey hklm;
            try
            {
                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (Environment.Is64BitOperatingSystem)
                {
                    hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                using (RegistryKey rk = hklm.OpenSubKey("Software\\\\Microsoft\\\\Windows NT\\\\CurrentVersion\\\\SystemRestore"))
                {
                    if (rk == null)
                    {
                        return false;
                    }
                    // When the value is missing, GetValue returns null and ToString throws. The
                    // catch logs this and returns false.
                    string rpSessionInterval = rk.GetValue("RPSessionInterval").ToString();
                    if (rpSessionInterval == null)
                    {
                        return false;
                    }
                    if (rpSessionInterval.Contains("1"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error -" + ex.Message, false);
                return false;
            }
        }

        /// <summary>
        /// Combines three checks, and later checks overwrite earlier ones. First, whether the named
        /// service process is running sets an initial answer. Next, if the subscription key under
        /// Users\.DEFAULT exists, it replaces that answer with whether DaysLeft differs from "0".
        /// Finally, any Security Center key with a DisplayName forces true. For example, a key with
        /// DaysLeft 0 and no Security Center entry returns false even while the process runs.
        /// </summary>
        public bool checkAntivirusSoftwareInstalled1()
        {
            bool result = false;

            if(Process.GetProcessesByName("bdservicehost").Length == 0)
            {
                result = false;
            }
            else
            {
                result = true;
            }

            // The key is opened for reading only; a missing DATA value reads as "".
            if (Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", false) != null)
            {
                Microsoft.Win32.RegistryKey keyd = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", false);
                string dout = Convert.ToString(keyd.GetValue("DATA"));
                keyd.Flush();
                keyd.Close();
                string dayssince1 = "0";

                // An empty DATA value leaves dayssince1 at "0", which counts as no subscription.
                // Otherwise DATA must be JSON with a DaysLeft property. Text that cannot be parsed
                // or converted throws, and nothing in this method catches it.
                if (dout != "")
                {
                    dynamic sinceobj = JsonConvert.DeserializeObject(dout);
                    dayssince1 = sinceobj["DaysLeft"];
                }

                // The comparison is on text. A DaysLeft of 0 gives "0" and means false, while any
                // other text, including a negative count, means true.
                if (dayssince1 != "0")
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            // Each Security Center key is checked for a non-empty DisplayName. The first hit logs
            // the name and stops the loop; a missing key or value just moves on to the next path.
            string[] paths = new string[] { @"SOFTWARE\Microsoft\Security Center\AntiVirus", @"SOFTWARE\Microsoft\Security Center\Firewall", @"SOFTWARE\Microsoft\Security Center\Virus" };
            foreach (var path in paths)
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(path);
                if (key != null)
                {
                    string displayName = (string)key.GetValue("DisplayName");
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        result = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }

            // If no antivirus software is detected, log a message
            if (!result)
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }

            return result;
        }
        public bool checkAntivirusSoftwareInstalled()
        {
            // Runs only the Security Center step of checkAntivirusSoftwareInstalled1, without the
            // process and subscription checks. It returns true as soon as one of the three keys
            // has a non-empty DisplayName.
            string[] paths = new string[] { @"SOFTWARE\Microsoft\Security Center\AntiVirus", @"SOFTWARE\Microsoft\Security Center\Firewall", @"SOFTWARE\Microsoft\Security Center\Virus" };
            bool result = false;
            foreach (var path in paths)
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(path);
                if (key != null)
                {
                    // The cast to string throws if DisplayName is stored as a non-string type, and
                    // nothing here catches it.
                    string displayName = (string)key.GetValue("DisplayName");
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        result = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }

            // If no antivirus software is detected, log a message
            if (!result)
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }

            return result;
        }

        #region AntivirusActions
        #region emptythepages
        public void emptyDNScache()
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "cmd.exe";
                // Runs ipconfig /flushdns in a hidden cmd.exe and waits for it. The exit code is
                // not read, so the log line below is written whether or not the cache was cleared.
                p.StartInfo.Arguments = @"/C ipconfig /flushdns";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
                QuaviNo_Ass1.W2Log("emptyDNScache", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void emptyWindowsErrorReports()
        {
            try
            {
                // Deletes every subfolder of the Windows WER folder with all its contents, but
                // keeps files that sit directly in WER. The first folder that cannot be deleted,
                // for example because access is denied, ends the loop. Later folders stay, and the
                // exception is logged.
                DirectoryInfo WERDir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "WER"));
                foreach (DirectoryInfo subDir in WERDir.GetDirectories())
                {
                    subDir.Delete(true);
                }
                QuaviNo_Ass1.W2Log("emptyWindowsErrorReports", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void emptyWindowslogfiles()
        {
            try
            {
                DirectoryInfo LogsDir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs"));
                foreach (FileInfo fl in LogsDir.GetFiles())
                {
                    // Only files directly in Windows\Logs whose extension is exactly ".log" are
                    // removed. The comparison is case-sensitive, so ".LOG" stays, and subfolders
                    // are not visited. A locked file throws, ends the loop, and leaves the
                    // remaining files in place.
                    if (fl.Extension == ".log")
                        fl.Delete();
                }
                QuaviNo_Ass1.W2Log("emptyWindowslogfiles", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void emptyTemporaryfileedges()
        {
            //C:\Users\USER_NAME\AppData\Local\Temp\EdgeTempFiles
            try
            {
                // The EdgeTempFiles folder under the local app data Temp folder is deleted as a
                // whole. Unlike the other cleanup methods, a failure here is swallowed with no log
                // line, and the log line below is written only when nothing threw.
                string tempFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Temp\EdgeTempFiles");
                if (System.IO.Directory.Exists(tempFilePath))
                {
                    Directory.Delete(tempFilePath, true);
                }
                QuaviNo_Ass1.W2Log("emptyTemporaryfileedges", false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ReadToEnd must come before WaitForExit. If the process fills the redirected output pipe
        /// while we wait, it blocks on the write and WaitForExit never returns. The check always
        /// targets C: with /f /r, whatever SystemDriveL holds; the echoed Y answers chkdsk's
        /// question whether to check a drive in use at the next restart.
        /// </summary>
        public void chkdskCleanProcess()
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.Arguments = @"/c echo Y| chkdsk C: /f /r";
                p.StartInfo.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardOutput to work; otherwise
                // Start throws InvalidOperationException.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Neither the captured output nor the exit code is examined, so this line records
                // only that chkdsk returned.
                QuaviNo_Ass1.W2Log("chkdskCleanProcess", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void printercleaning()
        {
            try
            {
                ProcessStartInfo startinfo = new ProcessStartInfo();
                startinfo.FileName = "cmd.exe";
                // The delete runs only if the spooler stopped; the spooler is started again
                // whether or not the delete succeeded. cmd expands %SystemRoot% before the
                // delete runs.
                startinfo.Arguments = @"/c net stop spooler && del /q /f /s ""%SystemRoot%\System32\spool\PRINTERS\*"" & net start spooler";
                startinfo.CreateNoWindow = true;
                // With UseShellExecute false and CreateNoWindow true, cmd and the net commands it
                // runs get no console window.
                startinfo.UseShellExecute = false;
                Process proc = new Process();
                proc.StartInfo = startinfo;
                proc.Start();
                // WaitForExit returns only after the whole command chain, including the spooler
                // restart, has finished.
                proc.WaitForExit();
                QuaviNo_Ass1.W2Log("printercleaning", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }

        }

        public void emptytemporaryfileie()
        {
            try
            {
                //C:\Users\USER_NAME\AppData\Local\Microsoft\Windows\Temporary Internet Files
                string temporaryfilepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows\Temporary Internet Files");
                // The Temporary Internet Files folder under local app data is removed as a whole
                // if it exists. A file in use makes Directory.Delete throw part way through, so
                // some content may already be gone when the exception is logged.
                if (System.IO.Directory.Exists(temporaryfilepath))
                {
                    Directory.Delete(temporaryfilepath, true);
                }
                QuaviNo_Ass1.W2Log("emptytemporaryfileie", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void emptyTempFolder()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Path.GetTempPath());
                // Files at the top of the temp folder are deleted first, then each subfolder with
                // its contents. Any file or folder in use throws and stops the method there, so
                // everything after it in enumeration order stays, and the exception is logged.
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo dir in di.GetDirectories())
                {
                    dir.Delete(true);
                }

                QuaviNo_Ass1.W2Log("emptyTempFolder", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }

        public void emptyRecycleBin()
        {
            try
            {
                // IntPtr.Zero means no owner window, and a null root path asks the shell to empty
                // the bin on all drives. Only SHRB_NOCONFIRMATION is set, so no confirmation
                // dialog appears, but the progress UI and sound are not turned off.
                SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHRB_NOCONFIRMATION);
                QuaviNo_Ass1.W2Log("emptyRecycleBin", false);
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);
            }
        }
        #endregion

        public bool checkMicrosoftOfficeInstalled()
        {
            bool result = false;
            // The presence of the key alone decides the result; no value under it is read. When
            // the key is absent, a line goes to the console rather than to the log.
            if (Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office") == null)
            {
                Console.WriteLine("Microsoft Office is not installed.");
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Queries AntivirusProduct in the WMI namespace root\SecurityCenter followed by
        /// CenterType, so "2" gives root\SecurityCenter2. Returns true when the query yields at
        /// least one product, and logs each product's display name with an up-to-date label.
        /// Connect and Get are not inside a try, so a missing namespace throws to the caller.
        /// </summary>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType)
        {
            ManagementObjectCollection managementObjectCollection;
            string antiVirusStateString;
            object productState;
            var antiVirusInstalled = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            var strAntiVirusDetails = "";
            var oConnection = new ConnectionOptions();
            oConnection.EnablePrivileges = true;
            // EnablePrivileges and Impersonate make the WMI call run with the caller's identity
            // and its enabled privileges.
            oConnection.Impersonation = ImpersonationLevel.Impersonate;
            var oManagementScope = new ManagementScope(@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, oConnection);
            oManagementScope.Connect();

            var oObjectQuery = new ObjectQuery("SELECT * FROM AntivirusProduct");

            var oManagementObjectSearcher = new ManagementObjectSearcher(oManagementScope, oObjectQuery);
            managementObjectCollection = oManagementObjectSearcher.Get();

            strAntiVirusDetails = "";
            if (managementObjectCollection.Count > 0)
            {
                antiVirusInstalled = true;

                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject AntivirusObj in managementObjectCollection)
                {
                    try
                    {
                        if (AntivirusObj["displayName"] != null)
                        {
                            // Get display name from object
                            dynamic displayNameProp = AntivirusObj["displayName"];
                            strAntiVirusDetails += "\r\n\t==> " + displayNameProp.ToString();
                        }
                        else
                        {
                            strAntiVirusDetails += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + ex.Message, true);
                    }
                    // The label is reset to the not-up-to-date text for each product. Only the two
                    // fixed productState values below switch it.
                    antiVirusStateString = "NOT Up To Date !!!";
                    try
                    {
                        if (AntivirusObj["productState"] != null)
                        {
                            // Get antivirus state from object
                            productState = AntivirusObj["productState"];
                            if (productState != null)
                            {
                                // productState is compared as decimal text against two exact
                                // values. Any other state keeps the not-up-to-date label.
                                if ((productState.ToString().Equals("266240")) || (productState.ToString().Equals("262144")))
                                {
                                    antiVirusStateString = "it IS Up-To-Date (:";
                                }
                            }
                            strAntiVirusDetails = strAntiVirusDetails + ",\t status: " + antiVirusStateString;
                        }
                        else
                        {
                            strAntiVirusDetails += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + ex.Message, true);
                    }
                }
                // All products go into one log entry, each on its own tab-indented line.
                QuaviNo_Ass1.W2Log(strAntiVirusDetails, true);
            }
            else
            {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return antiVirusInstalled;
        }

        /// <summary>
        /// This is true unless the wuauserv service is disabled. It is false when the service is
        /// disabled, absent or the WMI query fails. Errors other than ManagementException propagate.
        /// </summary>
        public bool GetAutoUpdates()
        {
            bool automaticUpdatesEnabled = false;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");
                foreach (ManagementObject service in searcher.Get())
                {
                    // The name match is case-sensitive, so only the exact lowercase service name
                    // is found. Any StartMode text other than "Disabled", such as Auto or Manual,
                    // gives true.
                    if (service["Name"].ToString().Equals("wuauserv")) {
                        return !Convert.ToString(service["StartMode"]).Equals("Disabled");
                    }
                }
            }
            catch (ManagementException e)
            {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + e.Message, false);
            }

            return automaticUpdatesEnabled;
        }

        public double GetWindowsVer()
        {
            string version = "0.0";
            try
            {
                version = this.RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion");
            }
            catch (Exception)
            {
            }
            return Convert.ToDouble(version, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This is true when PROCESSOR_ARCHITECTURE is set and is not exactly "x86", compared
        /// case-sensitively, which is the value a 32-bit process sees.
        /// </summary>
        public bool Is64bitOS()
        {
            string environmentVariable = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            return !string.IsNullOrEmpty(environmentVariable) && !environmentVariable.Equals("x86");
        }

        public string GetProgFiles32bit()
        {
            string result;
            // Returns the folder for 32-bit programs: ProgramFiles(x86) when Is64bitOS is true,
            // otherwise ProgramFiles. The result is null if the chosen variable is not set.
            if(Is64bitOS())
            {
                result = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            } else
            {
                result = System.Environment.GetEnvironmentVariable("ProgramFiles");
            }
            return result;
        }

        public string FindFreeAntivirusInstalled(string path)
        {
            string result = null;

            try
            {
                // Scans every running process and maps a fixed set of lowercase process names to a
                // product label. Each match overwrites result, so when several are running, the
                // last one in GetProcesses order wins; null means none matched. The result is
                // logged on every call, including after an exception.
                Process[] processlist = Process.GetProcesses();
                int loopTo = processlist.Length - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    string processname = processlist[i].ProcessName.ToLower();
                    if (processname.Equals("msseces"))
                    {
                        result = "Microsoft Security Essentials";
                    }
                    else if (processname.Equals("avgrsx"))
                    {
                        result = "AVG";
                    }
                    else if (processname.Equals("avgtray"))
                    {
                        result = "AVG";
                    }
                    else if (processname.Equals("avgcsrvx"))
                    {
                        result = "AVG";
                    }
                    else if (processname.Equals("avgwdsvc"))
                    {
                        result = "AVG";
                    }
                    else if (processname.Equals("avastsvc"))
                    {
                        result = "Avast";
                    }
                    else if (processname.Equals("avastui"))
                    {
                        result = "Avast";
                    }
                    else if (processname.Equals("avgnt"))
                    {
                        result = "Avira Antivir";
                    }
                    else if (processname.Equals("avguard"))
                    {
                        result = "Avira Antivir";
                    }
                    else if (processname.Equals("avshadow"))
                    {
                        result = "Avira Antivir";
                    }
                    else if (processname.Equals("sched"))
                    {
                        result = "Avira Antivir";
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }
            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + result, false);
            return result;
        }
        #endregion

        #endregion

        #region Memory+Disks

        /// <summary>
        /// Creates two labels, 13 pixels high, whose Parent is the given GroupBox, so they are
        /// added to its Controls and shown inside it. Their position and text are left to the
        /// caller.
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
        /// Describes memory slots through WMI: Win32_PhysicalMemoryArray gives the slot count, and
        /// Win32_PhysicalMemory gives one row per installed module. The out values are set at the
        /// top so every return path leaves them defined. The returned text describes the last slot
        /// in index order; it is "" if module parsing stopped, or a fixed fallback message on
        /// failure.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst)
        {
            slotsCount = 0;
            TotalMemAvailAmountGb = -1.0;
            resLBLLst = new List<Label>();

            List<Label> Lbllist = new List<Label>();

            bool wmiDataIntact = true;
            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;
            try
            {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);

                // Building a searcher does not run the query. The query runs, and can throw, when
                // Get is called inside the second try.
                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 1: OK", true);

                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);

                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            }
            catch (Exception ex)
            {
                // A failure while creating the searchers is logged but leaves wmiDataIntact true.
                // The next block then fails on the null searcher and ends with the fallback text.
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", false);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ex.Message, false);
            }

            if (wmiDataIntact)
            {
                try
                {
                    string tag = string.Empty;
                    string speed = string.Empty;
                    string strRet = string.Empty;
                    int arrayCount = 0;
                    int rowTop;
                    double totalCapacity;
                    int tmpSpencer;
                    Dictionary<int, string> resDict = new Dictionary<int, string>();
                    string[] slotLines;
                    foreach (ManagementObject memArray in memArraySearcher.Get())
                    {
                        arrayCount++;
                        // With several memory arrays, only the last non-null MemoryDevices value
                        // is kept, and it sets the size of slotLines below.
                        object memoryDevices = memArray["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            //get the number of memory slots
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }
                    }

                    rowTop = 1;
                    totalCapacity = 0.0;
                    tmpSpencer = 0;
                    // slotLines has one entry per slot, indexed by the slot number parsed from
                    // each module's Tag. A slot number at or beyond slotsCount throws, and the
                    // outer catch returns the fallback text.
                    slotLines = new string[slotsCount];

                    foreach (ManagementObject memModule in memModuleSearcher.Get())
                    {
                        //1. Check tag has a valid value
                        if (memModule["Tag"] != null && string.IsNullOrEmpty(memModule["Tag"].ToString()) == false)
                        {
                            tag = memModule["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", false);
                            wmiDataIntact = false;
                            break;
                        }

                        //2. Spilt Tag information by space
                        string[] tagWords = tag.Split(' ');

                        //Validation
                        if (tagWords != null && string.IsNullOrEmpty(tagWords[2]) == false)
                        {
                            // The third space-separated word of Tag is the slot number, so a Tag
                            // such as "Physical Memory 2" goes to slot 2. A Tag with fewer than
                            // three words throws IndexOutOfRangeException in the check above, and
                            // the outer catch turns that into the fallback text.
                            var capacityGb = 0.0;   // Memory physical size    
                            // For example, 8589934592 bytes gives 8, and a 512 MiB module
                            // gives 0.5.
                            capacityGb = Convert.ToInt64(memModule["Capacity"]) / 1024.0 / 1024 / 1024;
                            // MemoryType is the numeric WMI code. General.CheckDDRTypeOf turns it
                            // into text in the listing loop.
                            var memType = Convert.ToInt32(memModule["MemoryType"].ToString());   // Memory type (Manuf)    
                            totalCapacity += capacityGb;
                            // Updated after each module, so it ends as the sum of all modules read
                            // before any break; modules of 8 GiB and 0.5 GiB give 8.5.
                            TotalMemAvailAmountGb = totalCapacity;

                                //Set final output of memory speed Manually
                                speed = (memModule["Speed"].ToString().Equals("66") ? "2" : "") + memModule["Speed"].ToString() + (memModule["Speed"].ToString().Equals("66") ? "" : "");

                                // A Speed of exactly 66 becomes "266" in the line above, and any
                                // other speed passes through unchanged, so 3200 stays "3200". Each
                                // slot entry is "slot,capacity,speed,type", such as "1,8,3200,T",
                                // where T is the MemoryType code and capacity is rounded to two
                                // decimals.
                                int slotIdx = Convert.ToInt16(tag.Split(' ')[2]);
                                //resDict holds the active memoey slots
                                resDict[tmpSpencer] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);
                                 
                                //slotLines holds all memory slots
                                slotLines[slotIdx] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);
                                tmpSpencer++;
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                            wmiDataIntact = false;
                            break;
                        }
                    }

                    // After a break, wmiDataIntact is false, this block is skipped, and strRet is
                    // still "", which the method then returns.
                    if (wmiDataIntact)
                    {
                        List<Dictionary<int,string>> CollectionPopulation = new List<Dictionary<int, string>>();
                        //Mark empty slots
                        for (int i = 0; i < slotsCount; i++)
                        {
                            if (slotLines != null && slotLines[i] == null)
                            {
                                // Empty slots get a placeholder with no commas. In the next loop,
                                // "SN" is replaced by the slot's 1-based position.
                                slotLines[i] = string.Format("{0} {1}", "slot", "SN");
                            } 
                        }

                        tmpSpencer = 0;

                        List<LablMemBankLineSet> Lablsk = new List<LablMemBankLineSet>();

                        // Walks all slots in index order, overwriting strRet each time, so only
                        // the last slot's text survives. With three slots and the one at index 2
                        // empty, the result is "slot 3".
                        foreach (string arrayMember in slotLines)
                        {
                            if (tmpSpencer > 0)
                            {
                                rowTop = rowTop + 16;
                            }
                            tmpSpencer++;
                            string memTypeText = "";
                            // A placeholder splits into a single part, so fewer than two parts
                            // marks an empty slot. Filled entries have four parts: slot, capacity,
                            // speed and type code.
                            if (arrayMember.Split(',').Length < 2)
                            {
                                strRet = arrayMember.Replace("SN", tmpSpencer.ToString());
                            }
                            else
                            {
                                strRet = arrayMember.Split(',')[2];
                                memTypeText = General.CheckDDRTypeOf(Convert.ToInt32((arrayMember.Split(',')[3])));
                                // For a filled slot, the text is a fixed message around the type
                                // text and the speed in MHz.
                                strRet = string.Format(" זיכרון במהירות {0} {1}Mhz", memTypeText, strRet);
                                QuaviNo_Ass1.W2Log("Ret" + strRet, false);
                            }
                        }
                    }

                    return strRet;

                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים\r\n" + ex.Message, false);
                }
            }


            // Reached when setup or parsing threw, or when wmiDataIntact was false before parsing
            // started.
            return "נתוני זיכרון אינם זמינים";
        }

        /// <summary>
        /// Queries every memory array and reads its MemoryDevices into a local. results stays
        /// string.Empty on every path, and query errors are logged.
        /// </summary>
        public string GetRamMemoryAvailable()
        {
            string results = string.Empty;

            try
            {
                ManagementObjectSearcher memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher != null)
                {
                    foreach (ManagementObject memArray in memArraySearcher.Get())
                    {
                        object memoryDevices = memArray["MemoryDevices"];
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error: " + ex.Message, false);
            }


            return results;
        }

        /// <summary>
        /// This uses the same Tag and slot parsing as GetMemoryBanksAvailable, but returns a JSON
        /// array with one object per slot in index order. A filled slot gives Type from
        /// CheckDDRTypeOf, Speed in MHz, presenceMessg with the capacity in GB, and
        /// NoPresence false. An empty slot gives Type "slot N", an empty Speed and NoPresence true.
        /// The result is an empty string when no slot could be listed or on an exception.
        /// </summary>
        public string GetRamMemoryAvailable1()
        {
            string results = string.Empty;
            int slotsCount = 0;
            var Lblsk = new List<Label>();
            var slotEntries = new List<object>();

            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;
            bool wmiDataIntact = true;
            try
            {

                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null)
                {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("GetRamMemoryAvailable1  Exeption Was Thrown:\r\n\t====> " + ex.Message, false);
            }

            if (wmiDataIntact)
            {
                try
                {
                    string tag = string.Empty;
                    string speed = string.Empty;
                    int arrayCount = 0;
                    foreach (ManagementObject memArray in memArraySearcher.Get())
                    {
                        arrayCount++;
                        object memoryDevices = memArray["MemoryDevices"];
                        if (memoryDevices != null)
                        {
                            //get the number of memory slots
                            slotsCount = Convert.ToInt16(memoryDevices);
                        }
                    }

                    var rowTop = 1;
                    var totalCapacity = 0.0;
                    var tmpSpencer = 0;

                    Dictionary<int, string> resDict = new Dictionary<int, string>();
                    // Uses the same parsing as GetMemoryBanksAvailable: slotLines is sized from
                    // the last array's MemoryDevices and filled at the slot number taken from each
                    // Tag's third word.
                    string[] slotLines = new string[slotsCount];

                    foreach (ManagementObject memModule in memModuleSearcher.Get())
                    {
                        //1. Check tag has a valid value
                        if (memModule["Tag"] != null && string.IsNullOrEmpty(memModule["Tag"].ToString()) == false)
                        {
                            tag = memModule["Tag"].ToString();
                        }
                        else
                        {
                            QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", false);
                            wmiDataIntact = false;
                            break;
                        }

                        //2. Spilt Tag information by space
                        string[] tagWords = tag.Split(' ');

                        //Validation
                        if (tagWords != null && string.IsNullOrEmpty(tagWords[2]) == false)
                        {
                            var capacityGb = 0.0;   // Memory physical size    
                            capacityGb = Convert.ToInt64(memModule["Capacity"]) / 1024.0 / 1024 / 1024;
                            var memType = Convert.ToInt32(memModule["MemoryType"].ToString());   // Memory type (Manuf)    
                            totalCapacity += capacityGb;

                                //Set final output of memory speed Manually
                                speed = (memModule["Speed"].ToString().Equals("66") ? "2" : "") + memModule["Speed"].ToString() + (memModule["Speed"].ToString().Equals("66") ? "" : "");

                                int slotIdx = Convert.ToInt16(tag.Split(' ')[2]);
                                //resDict holds the active memoey slots
                                resDict[tmpSpencer] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);

                                //slotLines holds all memory slots
                                slotLines[slotIdx] = string.Format("{0},{1},{2},{3}", slotIdx, Math.Round(capacityGb, 2), speed, memType);
                                tmpSpencer++;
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
                        List<Dictionary<int, string>> CollectionPopulation = new List<Dictionary<int, string>>();
                        //Mark empty slots
                        for (int i = 0; i < slotsCount; i++)
                        {
                            if (slotLines != null && slotLines[i] == null)
                            {
                                slotLines[i] = string.Format("{0} {1}", "slot", "SN");
                            }
                        }
                        tmpSpencer = 0;

                        List<LablMemBankLineSet> Lablsk = new List<LablMemBankLineSet>();

                        // Slots are added in index order, one entry each. results also holds the
                        // current slot's text, which the JSON replaces at the end if any entry was
                        // added.
                        foreach (string arrayMember in slotLines)
                        {
                            if (tmpSpencer > 0)
                            {
                                rowTop = rowTop + 16;
                            }
                            tmpSpencer++;
                            string memTypeText = "";
                            string slotText = "";
                            string capacity = "";
                            string memSpeed = "";
                            if (arrayMember.Split(',').Length < 2)
                            {
                                // Because the position is 1-based, an empty slot at index 2 gives
                                // the text "slot 3".
                                slotText = arrayMember.Replace("SN", tmpSpencer.ToString());
                                {
                                    results = slotText;
                                    var slotEntry = new
                                    {
                                        Type = slotText,
                                        Speed = memSpeed,
                                        NoPresence = true,
                                        presenceMessg = ""
                                    };
                                    slotEntries.Add(slotEntry);
                                }
                            }
                            else
                            {
                                // capacity is the GB figure rounded to two decimals, such as "8"
                                // or "0.5", and it is stored in presenceMessg as text.
                                capacity = arrayMember.Split(',')[1];
                                memSpeed = arrayMember.Split(',')[2];
                                memTypeText = General.CheckDDRTypeOf(Convert.ToInt32((arrayMember.Split(',')[3])));
                                results = string.Format("{0} memory quickly {1}Mhz", memTypeText , memSpeed);
                                var slotEntry = new
                                {
                                    Type = memTypeText,
                                    Speed = memSpeed,
                                    NoPresence = false,
                                    presenceMessg = capacity
                                };
                                slotEntries.Add(slotEntry);
                            }
                        }
                    }

                    // The anonymous objects serialize with their property names, for example
                    // [{"Type":"slot 1","Speed":"","NoPresence":true,"presenceMessg":""}].
                    if (slotEntries.Count() > 0)
                        results = Newtonsoft.Json.JsonConvert.SerializeObject(slotEntries);

                    return results;
                }
                catch (Exception)
                {
                    return results;
                }
            }
            else
            {
                return results;
            }
        }

        public Dictionary<string, string> ListDiskInfo()
        {

            Dictionary<string, string> Results = new Dictionary<string, string>();

            // The query is enumerated, but the loop adds nothing, so the returned dictionary is
            // empty.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive");


            foreach (ManagementObject drive in searcher.Get())
            {

            }
            return Results;
        }

        /// <summary>
        /// Returns the Status text of the physical disk behind a drive given as "X:". It follows
        /// the logical disk to its partitions, then each partition to its disk drive, and returns
        /// the first drive's Status, such as "OK". The result is "" when the argument is not two
        /// characters (so "C:\" gives ""), and "&lt;unknown&gt;" when nothing is found or WMI
        /// throws.
        /// </summary>
        public static string GetModelFromDrive(string driveLetter)
        {
            //are we  trying to find  x:, instead of just the drive letter
            if (driveLetter.Length != 2)
            {
                return "";
            }

            //get logical disk
            try
            {
                using (ManagementObjectSearcher partitions = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + driveLetter + "'} WHERE ResultClass=Win32_DiskPartition"))
                {
                    //find the partition
                    foreach (ManagementObject partition in partitions.Get())
                    {
                        //find the physical disk
                        using (ManagementObjectSearcher drives = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"]?.ToString() + "'} WHERE ResultClass=Win32_DiskDrive"))
                        {
                            //we should  have found only one physical drive at this point
                            foreach (ManagementObject drive in drives.Get())
                            {
                                // The first disk found ends the search. A null status is cast to
                                // null and returned as null.
                                return (string)drive["status"];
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

        /// <summary>
        /// Builds one dictionary of string fields per drive from DriveInfo.GetDrives, with extra
        /// data from WMI and DiskInfoHelpers for fixed drives. Non-fixed drives get only DriveType,
        /// DiskVolume, Type, Measure and status. An exception outside the per-drive try is logged,
        /// and the list built so far is returned.
        /// </summary>
        public List<Dictionary<string, string>> GetDisksInfo()
        {

            List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();

                // The SMART-based disk map is fetched once, before the loop, and shared by all
                // drives.
                Dictionary<string, HDD> hdds = DiskInfoHelpers.GetHddsOfPartitionsDevices();

                foreach (DriveInfo d in drives)
                {
                    // d.Name is "C:\", so removing the backslash gives the "C:" form that
                    // GetModelFromDrive needs.
                    string status = GetModelFromDrive(d.Name.Replace(@"\", ""));

                    string sdMeasure = "GB";
                    // Sizes are read before the drive-type check. A drive that is not ready, such
                    // as an empty optical drive, has no sizes to read.
                    int sdtotSize; int sdavailableFSize;
                            // Sizes are in MB when DiskMeasure rates the total size as megabyte
                            // scale, and in GB otherwise. Both are cast to int, which drops any
                            // fraction the converters return.
                            if (!d.IsReady)
                            {
                                sdtotSize = sdavailableFSize = 0;
                            }
                            else if (DiskInfoHelpers.DiskMeasure(d.TotalSize) == eDiskMeasureType.Megabyte)
                            {
                                sdMeasure = "MB";
                                sdtotSize = (int)ConvertionHelper.ConvertBytesToMegabytes(d.TotalSize);
                                sdavailableFSize = (int)ConvertionHelper.ConvertBytesToMegabytes(d.AvailableFreeSpace);
                            }
                            else
                            {
                                sdtotSize = (int)ConvertionHelper.ConvertBytesToGigabytes(d.TotalSize);
                                sdavailableFSize = (int)ConvertionHelper.ConvertBytesToGigabytes(d.AvailableFreeSpace);
                            }

                    if (d.DriveType != DriveType.Fixed)
                    {
                        // Removable drives get no size details
                        results.Add(new Dictionary<string, string>() { { "DriveType", d.DriveType.ToString() }, { "DiskVolume", d.Name.Replace(":\\", "") }, { "Type", "Drive" }, { "Measure", sdMeasure }, { "status", status } });
                    }
                    else
                    {
                        // These defaults stay in the output for whatever was not reached when a
                        // lookup below throws: Unknown for SSD and condition, "-1" for
                        // PartitionSize, and empty text for the partition number and interface
                        // type.
                        eSsd Issd = eSsd.Unknown;
                        eDiskCondition DiskCondition = eDiskCondition.Unknown;
                        string PartitionNumber = string.Empty;
                        string PartitionSize = "-1";
                        string PartitionInterfaceType = string.Empty;
                        try
                        {
                            string driveletter = d.Name.Replace(":\\", "");
                            PartitionNumber = DiskInfoHelpers.GetPartitionNumber(char.Parse(driveletter));
                            // The physical drive device path, built from the partition number, is
                            // the key into the hdds map.
                            string devicename = @"\\.\PHYSICALDRIVE" + PartitionNumber;

                            //If attention is needed on the disk then show that (could be RED or YELLOW)
                            DiskInfoWmi diskWmiInfo = DiskInfoHelpers.GetDiskWmiInformation(PartitionNumber);

                            if (hdds != null && hdds.Count > 0)
                            {
                                if (hdds.ContainsKey(devicename))
                                {
                                    try
                                    {
                                        HDD hdd = hdds[devicename];

                                        // A healthy disk becomes Caution or Good depending on
                                        // IsDiskInCautionMode. An unhealthy disk becomes Bad only
                                        // when it has SMART attributes; otherwise its condition
                                        // stays Unknown.
                                        if (hdd.IsOK)
                                        {
                                            DiskCondition = DiskInfoHelpers.IsDiskInCautionMode(hdd) ? eDiskCondition.Caution : eDiskCondition.Good;
                                        }
                                        else if (DiskInfoHelpers.HasSmartAttributes(hdd)) //happens when the smart attributes are not ok
                                        {
                                            DiskCondition = eDiskCondition.Bad;


                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Exception " + ex.Message, false);
                                    }
                                }
                            }
                            PartitionInterfaceType = diskWmiInfo.InterfaceType;
                            try
                            {
                                if (diskWmiInfo != null)
                                {
                                    // Size is in bytes and is divided by 10^9, so this is decimal
                                    // GB with one decimal: "500107862016" gives "500.1". The
                                    // interpolation uses the current culture's decimal separator.
                                    PartitionSize = $"{long.Parse(diskWmiInfo.Size) / 1e9:0.0}";
                                }
                            }
                            catch (Exception)
                            {
                                QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Failed to convert partition size to GB.", false);
                            }

                            // Runs last in this try, so an exception earlier in the block leaves
                            // SSD as Unknown.
                            Issd = DiskInfoHelpers.isSSD(char.Parse(driveletter)) == true ? eSsd.SSD : eSsd.NOTSSD;
                        }
                        catch (Exception ex)
                        {
                            QuaviNo_Ass1.W2Log(ex.ToString(), false);
                        }

                        bool IsSystemDrive = false;
                        string OsDrive = Path.GetPathRoot(Environment.SystemDirectory);
                        // OsDrive is already a root such as "C:\", so the drive whose name equals
                        // it is flagged as the system drive.
                        if (d.Name == Path.GetPathRoot(OsDrive)) { IsSystemDrive = true; }

                        // All values are strings. TotalSize and AvailableSize are in the unit
                        // named by Measure.
                        results.Add(new Dictionary<string, string>() {{ "Name", "Drive" + d.Name.Replace(":\\", "") }, { "DriveType", d.DriveType.ToString() }, { "DiskVolume", d.Name.Replace(":\\", "") }, { "TotalSize", sdtotSize.ToString() }, { "AvailableSize", sdavailableFSize.ToString() }, { "Type", "Drive" }, { "Measure", sdMeasure }, { "SSD", Issd.ToString() }, { "status", status }, {"Condition", DiskCondition.ToString() }, {"PartitionInterfaceType", PartitionInterfaceType}, {"PartitionSize", PartitionSize}, {"PartitionNumber", PartitionNumber}, {"IsSystemDrive", IsSystemDrive.ToString() }});
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log(ex.ToString(), false);
            }

            sw.Stop();
            return results;
        }

        /// <summary>
        /// Lists Wi-Fi and Ethernet interfaces with one IPv4 address each and skips all other
        /// interface types. When an interface has several IPv4 addresses, the last one is kept. An
        /// interface with none is still listed with an empty address, because "" does not start
        /// with "169.254". Interfaces whose address is link-local are left out.
        /// </summary>
        public List<Dictionary<string,string>> GetAllIPAddresses()
        {
            List<Dictionary<string, string>> networks = new List<Dictionary<string, string>>();

            try
            {
                foreach (NetworkInterface Interface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (Interface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                        Interface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        String name = Interface.Name;
                        String localIp = string.Empty;
                        foreach (UnicastIPAddressInformation ip in Interface.GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                localIp = ip.Address.ToString();
                            }
                        }
                        if (!localIp.StartsWith("169.254"))
                        {
                            networks.Add(new Dictionary<string, string>() { { "NetworkName", name }, { "NetworkIpAddress", localIp } });
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error : - " + ex, false);
            }
            return networks;
        }


        #endregion

        /// <summary>
        /// Rate counters need two samples. The first NextValue returns 0, and the second, taken a
        /// second later, gives the average processor time over that interval across all processors,
        /// from 0 to 100. The call blocks for about one second.
        /// </summary>
        public float getCpuUsage()
        {
            PerformanceCounter cpuCounter;
            cpuCounter = new PerformanceCounter();
            cpuCounter.CategoryName = "Processor";
            cpuCounter.CounterName = "% Processor Time";
            cpuCounter.InstanceName = "_Total";
            cpuCounter.NextValue();
            Thread.Sleep(1000);
            return cpuCounter.NextValue();
        }

        /// <summary>
        /// Sums the Capacity of every installed module and divides by 2^30 in integer arithmetic,
        /// so the whole-GiB result is cut down: 4 GiB plus 512 MiB gives 4.
        /// </summary>
        public long getRamSize()
        {
            System.Management.ManagementObjectSearcher win32Memory = new ManagementObjectSearcher(new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory"));
            ManagementObjectCollection mqCollection = win32Memory.Get();

            var total = 0L;
            foreach (ManagementObject memory in mqCollection)
            {
                total += Convert.ToInt64(memory["Capacity"]);
            }

            return total / 1073741824;
        }

        /// <summary>
        /// Uses the same two-sample pattern as getCpuUsage, on the PhysicalDisk _Total instance. It
        /// also blocks for about one second.
        /// </summary>
        public float getHDDUsage()
        {
            PerformanceCounter hddCounter = new PerformanceCounter();
            hddCounter.CategoryName = "PhysicalDisk";
            hddCounter.CounterName = "% Disk Time";
            hddCounter.InstanceName = "_Total";
            hddCounter.NextValue();
            Thread.Sleep(1000);
            return hddCounter.NextValue();
        }

        /// <summary>
        /// Returns the Name of the first processor object, or "N/A" when WMI lists none. On a
        /// machine with several sockets, only the first is reported.
        /// </summary>
        public string GetCpuInfo()
        {
            string output = "N/A";
            var win32Proc = new ManagementObjectSearcher("select * from Win32_Processor");

            // Invoke operation on every processor object
            foreach (ManagementObject queryObj in win32Proc.Get())
            {
                // Get all properties
                foreach (PropertyData sysProperty in queryObj.Properties)
                {
                    // Check for the name key
                    if (sysProperty.Name == "Name")
                    {
                        output = sysProperty.Value.ToString();
                        return output;
                    }

                }
            }
            return output;
        }

        /// <summary>
        /// System Up Time is an elapsed-time counter. The value read after the extra NextValue is
        /// the number of seconds since boot, so 90061 gives 1 day, 1 hour, 1 minute and 1 second.
        /// Exceptions are rethrown to the caller.
        /// </summary>
        public TimeSpan SystemUpTime()
        {
            try
            {
                using (var uptime = new PerformanceCounter("System", "System Up Time"))
                {
                    uptime.NextValue();       //Call this an extra time before reading its value
                    return TimeSpan.FromSeconds(uptime.NextValue());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


    }


}
