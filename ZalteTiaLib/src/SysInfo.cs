/*
 * Collects Windows system facts and runs cleanup tasks through one instance class. The readers
 * pull data from the registry (RegValue is the shared helper behind several of them), WMI queries,
 * DriveInfo, performance counters, network interfaces and public HTTP echo services. The cleaners
 * delete temp, log and report files, or run cmd.exe with fixed commands and wait for each to
 * finish. Most public methods catch their own exceptions, pass a message to QuaviNo_Ass1.W2Log and
 * return a fallback such as false, null, 0, an empty string or an empty list. The only instance
 * state is the system directory, its drive letter and a VisualBasic Computer object, all set when
 * the object is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Newtonsoft.Json;
using NetFwTypeLib;
using System.Diagnostics;

namespace ZalteTia {
    public class SysInfo {
        /// <summary>
        /// P/Invoke into the shell. A null root path empties the recycle bin on every drive, and
        /// the flags choose which prompts and feedback are suppressed.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

        /// <summary>
        /// Bit flags matching the shell constants, so they can be ORed together. emptyRecycleBin
        /// passes only SHRB_NOCONFIRMATION, so the progress UI and sound are still allowed.
        /// </summary>
        [Flags]
        private enum RecycleFlags : uint {
            SHRB_NOCONFIRMATION = 0x00000001,
            SHRB_NOPROGRESSUI = 0x00000002,
            SHRB_NOSOUND = 0x00000004
        }

        /// <summary>
        /// Selector for GetEsetLicenseInfo. Only LI_ExpirationDate and LI_ExpirationNotifyDays
        /// produce a value there. Every other member falls through and yields "N/A".
        /// </summary>
        public enum EsetI : int {
            ProductName = 0,
            ProductVersion = 1,
            AppDataDir = 2,
            InstallDir = 3,
            LI_UserName = 4,
            LI_LicenseType = 5,
            LI_ExpirationDate = 6,
            LI_ExpirationNotifyDays = 7
        }

        public string WinOsDir = Environment.SystemDirectory;
        /// <summary>
        /// The first character of the system directory is the drive letter. For example,
        /// "C:\Windows\system32" gives "C", which HdInfo then matches as a name prefix.
        /// </summary>
        public string SystemDriveL = string.Concat(Environment.SystemDirectory.Take(1));
        /// <summary>
        /// The VisualBasic Computer object supplies the OS name, OS version and total physical
        /// memory read in GetWindowsInfo.
        /// </summary>
        private Computer MPC = new Computer();

        /// <summary>
        /// Creates a new COM object from the fixed CLSID on each call and casts it to the firewall
        /// manager interface. If the class is not registered, the activation throws to the caller.
        /// </summary>
        public INetFwMgr GetFwMgr() {
            return (INetFwMgr)Activator.CreateInstance(
                Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}")));
        }

        /// <summary>
        /// Goes through a fresh manager each time to reach the profile that is active in the local
        /// policy.
        /// </summary>
        public INetFwProfile GetProfile() {
            return GetFwMgr().LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Thin pass-through. keyName must start with a hive name, and defaultValue comes back when
        /// the value is absent.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue) {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        /// <summary>
        /// Reads one value as a string. The result is "" when the subkey does not exist. It is null
        /// when anything throws, which includes the value being absent, because GetValue then
        /// returns null and ToString fails.
        /// </summary>
        public string RegValue(RegistryHive Hive, string Key, string ValueName) {
            RegistryKey RootKey = null;
            string result = "";

            switch (Hive) {
                case RegistryHive.ClassesRoot:
                    RootKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentUser:
                    RootKey = Registry.CurrentUser;
                    break;
                case RegistryHive.LocalMachine:
                    RootKey = Registry.LocalMachine;
                    break;
                case RegistryHive.Users:
                    RootKey = Registry.Users;
                    break;
                case RegistryHive.PerformanceData:
                    RootKey = Registry.PerformanceData;
                    break;
                case RegistryHive.CurrentConfig:
                    RootKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.DynData:
                    RootKey = Registry.DynData;
                    break;
            }

            // A hive outside the switch leaves RootKey null. The OpenSubKey call then throws, and
            // the catch turns that into a null result.
            try {
                RegistryKey subKey = RootKey.OpenSubKey(Key);
                if (!(subKey == null)) {
                    // Every value kind is turned into text by ToString. A DWORD of 1 gives "1",
                    // and a multi-string gives the array type name rather than its contents.
                    result = subKey.GetValue(ValueName).ToString();
                }
            } catch (Exception ex) {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Matches drive names case-insensitively by prefix and returns the first hit, or null if
        /// there is none. For example, "c" or "C:" both match "C:\". Drives are enumerated twice,
        /// once for the test and once for the result.
        /// </summary>
        public DriveInfo HdInfo(string DriveL) {
            return DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())) != null ? DriveInfo.GetDrives().Where(d => d.Name.ToLower().StartsWith(DriveL.ToLower())).FirstOrDefault() : null;
        }

        /// <summary>
        /// Returns the position of a drive in GetDrives order, or -1 when no drive matches. Only
        /// the first character of each drive name is compared, so DrivL must be a single letter:
        /// "d" matches, but "d:" never does.
        /// </summary>
        public int CurrentHdIndex(string DrivL) {
            var result = -1;
            int diskIndex = 0;
            var drives = DriveInfo.GetDrives();
            // Trace with drives A:\, C:\, D:\. For "c", i=1 is reduced to 0 and returned. For "d",
            // i=2 is returned unchanged, because only the C: entry is shifted.
            for (int i = 0, loopTo = drives.Length - 1; i <= loopTo; i++) {
                diskIndex = i;
                var currentHDLetter = drives[i].Name.ToLower();

                // Consider C: volume not to be a part of main disk
                if (currentHDLetter.ToCharArray()[0].ToString().Equals("c") && i > 0)
                    diskIndex -= 1;

                if (currentHDLetter.ToCharArray()[0].ToString().Equals(DrivL.ToLower()))
                    return diskIndex;
            }

            return result;
        }

        /// <summary>
        /// Checks free space on the system drive against AlertLevel, measured in GiB. Any exception
        /// while reading, for example from a drive that is not ready, gives false rather than an
        /// alert.
        /// </summary>
        public bool IsLowSpaceDisk(int AlertLevel, string PathtoLog) {
            if (HdInfo(SystemDriveL) != null) {
                try {
                    // TotalFreeSpace counts all free bytes, ignoring user quotas. With
                    // 5,368,709,120 bytes free the value is 5.0 GiB, so an AlertLevel of 10
                    // returns true and an AlertLevel of 5 returns false.
                    if ((HdInfo(SystemDriveL).TotalFreeSpace / 1024d / 1024d / 1024d) < AlertLevel) {
                        return true;
                    }
                    return false;
                } catch (Exception e) {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as IsLowSpaceDisk, but on the drive found by prefix-matching PathtoLog. A path
        /// such as "D:\logs" does not match "D:\" as a prefix, so it yields false.
        /// </summary>
        public bool IsCheckLowSpaceDisk(int AlertLevel, string PathtoLog) {
            if (HdInfo(PathtoLog) != null) {
                try {
                    if (HdInfo(PathtoLog).TotalFreeSpace / 1024d / 1024d / 1024d < AlertLevel) {
                        return true;
                    }
                    return false;
                } catch (Exception e) {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs powercfg through a hidden cmd.exe and blocks until it exits. The report goes to a
        /// fixed HTML path under Program Files (x86), so writing there needs rights to that folder.
        /// A failure inside powercfg is not surfaced, because the exit code is not read.
        /// </summary>
        public void createBatteryInfo() {
            try {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "cmd.exe";
                startInfo.Arguments = "/C powercfg -batteryreport -output \"C:\\Program Files (x86)\\Quavotra\\Battery.html\"\t";
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();
                QuaviNo_Ass1.W2Log("createBatteryInfo", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Returns the free space in whole GiB. The long division truncates, so 5.9 GiB gives 5.
        /// The result is 0 when no drive matches or the read throws.
        /// </summary>
        public long IsCheckLowSpaceDiskData(string PathtoLog) {
            if (HdInfo(PathtoLog) != null) {
                try {
                    return (long)(HdInfo(PathtoLog).TotalFreeSpace / 1073741824);
                } catch (Exception e) {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a value from the LicenseInfo registry key. Callers get "N/A" for every selector
        /// without a case body.
        /// </summary>
        public string GetEsetLicenseInfo(EsetI EI) {
            string functionReturnValue = "N/A";

            switch (EI) {
                case EsetI.LI_ExpirationDate:

                    // If the registry read fails or is not numeric, TryParse leaves s at 0, so the
                    // date falls back to 01/01/1970.
                    var s = 0.0;
                    double.TryParse(
                        RegValue(RegistryHive.LocalMachine, "SOFTWARE\\ESET\\ESET Security\\CurrentVersion\\LicenseInfo",
                            "ExpirationDate"), out s);
                    // The registry value is taken as seconds after the Unix epoch. For example, s
                    // = 86400 adds one day and gives 02/01/1970.
                    DateTime SomeTime = Convert.ToDateTime(Microsoft.VisualBasic.DateAndTime.DateAdd("s", s, "1970/01/01 00:00:00"));
                    functionReturnValue = SomeTime.ToString("dd/MM/yyyy");
                    break;
                case EsetI.LI_ExpirationNotifyDays:
                    var SomeTime1 = 0;
                    // Recurses to get the formatted expiry date, parses it back with the same
                    // pattern and counts whole days to today. An expiry ten days ahead gives "10",
                    // and one in the past gives a negative number.
                    SomeTime1 = DateTime.ParseExact(GetEsetLicenseInfo(EsetI.LI_ExpirationDate), "dd/MM/yyyy", null).Subtract(DateTime.Today).Days;
                    functionReturnValue = SomeTime1.ToString();
                    break;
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
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Reads the Standard profile's EnableFirewall value directly from the registry instead of
        /// going through the COM manager above. A missing key, a missing value or a value that is
        /// not a boxed int all end as false.
        /// </summary>
        public bool GetFirewall() {
            try {
                using (var key = Registry.LocalMachine.OpenSubKey(
                    @"System\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile")) {
                    if (key == null) {
                        return false;
                    }

                    var result = key.GetValue("EnableFirewall");
                    if (result == null) {
                        return false;
                    }

                    // A DWORD comes back as a boxed int. Any other kind makes the cast throw, and
                    // the catch returns false.
                    if ((int)result == 1) {
                        return true;
                    }

                    return false;
                }
            } catch (Exception ex) {
                return false;
            }
        }

        /// <summary>
        /// Resolves the host's own name and walks the whole address list. The loop overwrites on
        /// each step, so the last address listed is returned, which may be IPv6. The result is null
        /// if resolution throws.
        /// </summary>
        public string GetLanIPAddress() {
            string LANAddress = null;
            try {
                var addresslist = System.Net.Dns.GetHostByName(Dns.GetHostName()).AddressList;
                for (int i = 0, loopTo = addresslist.GetUpperBound(0); i <= loopTo; i++) {
                    LANAddress = addresslist[i].ToString();
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("GetLanIPAddress: " + ex.Message, false);
            }

            return LANAddress;
        }

        /// <summary>
        /// Asks a chain of public echo services for this machine's public address. It stops at the
        /// first non-empty answer, and every failure is swallowed. If all of them fail, the empty
        /// string is returned.
        /// </summary>
        public string GetExternalIPAddress() {
            string externalIpString = String.Empty;
            try {
                using (WebClient webClient = new WebClient()) {
                    // Only this first request carries a browser-style User-Agent. The fallbacks
                    // below use bare WebClient instances that are never disposed.
                    webClient.Headers["User-Agent"] = "Mozilla/4.0 (Compatible; Windows NT 5.1; MSIE 6.0) (compatible; MSIE 6.0; Windows NT 5.1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                    try {
                        byte[] response = webClient.DownloadData("http://checkip.amazonaws.com/");
                        externalIpString = Encoding.UTF8.GetString(response).Trim();
                    } catch (WebException) { /* ignored */
                    }
                }

            } catch { /* ignored */
            }

            // The fallbacks strip only "\n" rather than trimming. A response ending in "\r\n"
            // would keep its "\r".
            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    externalIpString = new WebClient().DownloadString("https://ipinfo.io/ip").Replace("\n", "");
                } catch { /* ignored */
                }
            }

            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    externalIpString = new WebClient().DownloadString("https://api.ipify.org").Replace("\n", "");
                } catch { /* ignored */
                }
            }

            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    externalIpString = new WebClient().DownloadString("https://icanhazip.com").Replace("\n", "");
                } catch { /* ignored */
                }
            }

            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    externalIpString = new WebClient().DownloadString("https://wtfismyip.com/text").Replace("\n", "");
                } catch { /* ignored */
                }
            }

            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    externalIpString = new WebClient().DownloadString("http://bot.whatismyipaddress.com/").Replace("\n", "");
                } catch { /* ignored */
                }
            }

            if (string.IsNullOrEmpty(externalIpString)) {
                try {
                    // The last service answers with an HTML page. The code keeps the text after
                    // the first ':', drops one leading space and cuts at the next '<'. For
                    // example, "...Address: X</body>" yields "X".
                    externalIpString = new StreamReader(WebRequest.Create("http://checkip.dyndns.org").GetResponse().GetResponseStream()).ReadToEnd().Trim().Split(':')[1].Substring(1).Split('<')[0];
                } catch (Exception) { }
            }

            return externalIpString;
        }

        /// <summary>
        /// Selector-driven lookup. 0 and 1 read registry values, 2 to 4 give the OS name, version
        /// and service pack, and 5 gives RAM. Any other selector, or an exception, returns null.
        /// </summary>
        public string GetWindowsInfo(int i) {
            try {
                switch (i) {
                    case 0: {
                            return RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");
                        }
                    case 1: {
                            return RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "SystemRoot");
                        }
                    case 2: {
                            return MPC.Info.OSFullName.ToString().Replace("Professional", "Pro");
                        }
                    case 3: {
                            return MPC.Info.OSVersion.ToString();
                        }
                    case 4: {
                            return Environment.OSVersion.ServicePack;
                        }
                    case 5: {
                            // RAM in GiB rounded to one decimal. 8,455,716,864 bytes is 7.875 GiB
                            // and gives "7.9". 17,179,869,184 bytes gives "16".
                            return Math.Round(Convert.ToInt64(MPC.Info.TotalPhysicalMemory) / 1024d / 1024d / 1024d, 1).ToString();
                        }
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("GetWindowsInfo: " + ex.Message, false);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Reports whether RPSessionInterval under the SystemRestore key contains the digit "1". A
        /// missing value makes ToString throw, which is logged and returns false.
        /// </summary>
        public bool isSysResIsOn() {
            try {
                RegistryKey localKey;
                // On a 64-bit OS, the 64-bit view is opened so that even a 32-bit process reads
                // the native key instead of the redirected WOW6432Node copy.
                localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (Environment.Is64BitOperatingSystem) {
                    localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }

                using (var key = localKey.OpenSubKey(@"Software\\Microsoft\\Windows NT\\CurrentVersion\\SystemRestore")) {
                    if (key == null) {
                        return false;
                    }

                    var result = key.GetValue("RPSessionInterval").ToString();
                    if (result == null) {
                        return false;
                    }

                    // This is a substring test, so values such as "10" or "21" also count as on.
                    if (result.Contains("1")) {
                        return true;
                    }

                    return false;
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Error -" + ex.Message, false);
                return false;
            }
        }

        /// <summary>
        /// Combines three signals in order, and later steps override earlier ones. First, a
        /// specific service-host process sets the flag. Next, if a product's subscription key
        /// exists under HKEY_USERS\.DEFAULT, its DaysLeft decides the flag either way. Finally, any
        /// Security Center key with a DisplayName forces it to true.
        /// </summary>
        public bool checkAntivirusSoftwareInstalled1() {
            bool antiVirusInstalled = false;
            if (Process.GetProcessesByName("bdservicehost").Length == 0) {
                antiVirusInstalled = false;
            } else { antiVirusInstalled = true; }

            // The key is opened twice, once for the test and once to read. Only the second handle
            // is closed.
            if (Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", false) != null) {
                RegistryKey install = Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", false);
                string valuedata = Convert.ToString(install.GetValue("DATA"));
                install.Flush();
                install.Close();
                string daysLeft = "0";
                if (valuedata != "")
                {
                    // DATA is expected to be JSON with a DaysLeft member. Malformed JSON or a
                    // missing member throws, and this method has no catch.
                    dynamic d = JsonConvert.DeserializeObject(valuedata);
                    daysLeft = d["DaysLeft"];
                }
                // Any DaysLeft other than "0" counts as installed. When the key exists with an
                // empty DATA value, daysLeft stays "0" and the process-based result is cleared to
                // false.
                if (daysLeft.ToString() != "0") { antiVirusInstalled = true;}
                else{antiVirusInstalled = false;}
            }



            // The loop stops at the first key with a non-empty DisplayName. Only that product is
            // logged.
            string[] registryKeys = {
        @"SOFTWARE\Microsoft\Security Center\AntiVirus",
        @"SOFTWARE\Microsoft\Security Center\Firewall",
        @"SOFTWARE\Microsoft\Security Center\Virus"
        };

            foreach (string keyPath in registryKeys) {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
                if (key != null) {
                    string displayName = (string)key.GetValue("DisplayName");
                    if (!string.IsNullOrEmpty(displayName)) {
                        antiVirusInstalled = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }


            if (!antiVirusInstalled) {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }

            return antiVirusInstalled;
        }

        /// <summary>
        /// Same Security Center registry scan as the tail of checkAntivirusSoftwareInstalled1,
        /// without the process and subscription checks. The first key with a DisplayName wins.
        /// </summary>
        public bool checkAntivirusSoftwareInstalled() {
            string[] registryKeys = new[] {
        @"SOFTWARE\Microsoft\Security Center\AntiVirus",
        @"SOFTWARE\Microsoft\Security Center\Firewall",
        @"SOFTWARE\Microsoft\Security Center\Virus"
    };

            bool antiVirusInstalled = false;

            foreach (string keyPath in registryKeys) {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
                if (key != null) {
                    string displayName = (string)key.GetValue("DisplayName");
                    if (!string.IsNullOrEmpty(displayName)) {
                        antiVirusInstalled = true;
                        QuaviNo_Ass1.W2Log("Antivirus software installed: " + displayName, true);
                        break;
                    }
                }
            }


            if (!antiVirusInstalled) {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }

            return antiVirusInstalled;
        }

        /// <summary>
        /// Runs "ipconfig /flushdns" in a hidden shell and waits. The exit code is not read, so a
        /// failed flush is still logged as done.
        /// </summary>
        public void emptyDNScache() {
            try {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "cmd.exe";
                startInfo.Arguments = "/C ipconfig /flushdns";
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();
                QuaviNo_Ass1.W2Log("emptyDNScache", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Deletes each subdirectory of %windir%\WER recursively. Files lying directly in WER are
        /// left alone.
        /// </summary>
        public void emptyWindowsErrorReports() {
            try {
                var WERPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "WER");
                DirectoryInfo diWer = new DirectoryInfo(WERPath);
                // Delete all directories (WER Reports) 
                DirectoryInfo[] diRer = diWer.GetDirectories();
                // The try wraps the whole loop, so the first folder that cannot be deleted stops
                // the remaining ones. The exception is logged.
                foreach (var di in diRer) {
                    di.Delete(true);
                }

                QuaviNo_Ass1.W2Log("emptyWindowsErrorReports", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Deletes files directly inside %windir%\Logs. Subfolders are not searched.
        /// </summary>
        public void emptyWindowslogfiles() {
            try {
                var LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs");
                DirectoryInfo diLog = new DirectoryInfo(LogPath);
                // Delete .log files in Logs directory
                FileInfo[] fiLogs = diLog.GetFiles();
                foreach (FileInfo fi in fiLogs) {
                    // Extension is compared case-sensitively, so "a.LOG" is kept while "a.log" is
                    // deleted.
                    if (fi.Extension == ".log") {
                        fi.Delete();
                    }
                }

                QuaviNo_Ass1.W2Log("emptyWindowslogfiles", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Removes the EdgeTempFiles folder under the local Temp directory, with its whole tree,
        /// when it exists. Exceptions are swallowed without a log entry.
        /// </summary>
        public void emptyTemporaryfileedges() {
            try {
                var tempFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    @"Temp\EdgeTempFiles");
                if (Directory.Exists(tempFilePath)) {
                    Directory.Delete(tempFilePath, true);
                }

                QuaviNo_Ass1.W2Log("emptyTemporaryfileedges", false);
            } catch (Exception ex) {
            }
        }

        /// <summary>
        /// Runs chkdsk with /f (fix errors) and /r (locate bad sectors and recover readable data)
        /// on C: and blocks until it returns. The output is read but not inspected, and only
        /// completion is logged.
        /// </summary>
        public void chkdskCleanProcess() {
            try {
                // UseShellExecute must be false for RedirectStandardOutput to work. The pipe
                // inside Arguments is interpreted by cmd, not by Process.
                var process = new Process {
                    StartInfo = {
                        FileName = "cmd.exe",
                        Arguments = "/c echo Y| chkdsk C: /f /r",
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    }
                };
                process.Start();
                // Output is read to the end before WaitForExit, so the child cannot block on a
                // full stdout pipe. The echoed Y answers chkdsk's question whether to check a
                // drive in use at the next restart, so it does not wait for input.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                QuaviNo_Ass1.W2Log("chkdskCleanProcess", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        public void printercleaning() {
            try {
                // In the shell line, "&&" runs the delete only if the spooler stopped. The single
                // "&" restarts the spooler whether or not the delete succeeded, so printing is not
                // left stopped after a failed delete.
                var proInfo = new ProcessStartInfo {
                    FileName = "cmd.exe",
                    Arguments = "/c net stop spooler && del /q /f /s \"%SystemRoot%\\System32\\spool\\PRINTERS\\*\" & net start spooler",
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                var process = new Process { StartInfo = proInfo };
                process.Start();
                process.WaitForExit();
                QuaviNo_Ass1.W2Log("printercleaning", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Removes the per-user Temporary Internet Files folder recursively. A single locked file
        /// aborts the whole delete, and that exception is logged.
        /// </summary>
        public void emptytemporaryfileie() {
            try {
                var temporaryfilepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    @"Microsoft\Windows\Temporary Internet Files");
                if (Directory.Exists(temporaryfilepath)) {
                    Directory.Delete(temporaryfilepath, true);
                }

                QuaviNo_Ass1.W2Log("emptytemporaryfileie", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Empties the current user's temp directory, files first, then subfolders recursively.
        /// Temp often holds files that are in use. The first one that cannot be deleted throws, is
        /// logged, and leaves everything after it in place.
        /// </summary>
        public void emptyTempFolder() {
            try {
                DirectoryInfo diTempFiles = new DirectoryInfo(Path.GetTempPath());
                FileInfo[] fiTempFiles = diTempFiles.GetFiles();

                foreach (FileInfo fi in fiTempFiles) {
                    fi.Delete();
                }

                DirectoryInfo[] diTempDir = diTempFiles.GetDirectories();

                foreach (DirectoryInfo di in diTempDir) {
                    di.Delete(true);
                }
                QuaviNo_Ass1.W2Log("emptyTempFolder", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Empties the recycle bins of all drives, because the root path is null. The HRESULT
        /// returned by the shell is not checked, so only an exception from the call itself reaches
        /// the catch.
        /// </summary>
        public void emptyRecycleBin() {
            try {
                SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHRB_NOCONFIRMATION);
                QuaviNo_Ass1.W2Log("emptyRecycleBin", false);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// True when the constant key exists under HKLM, as seen by this process's registry view.
        /// On a 64-bit OS, a 32-bit process sees the WOW6432Node copy instead.
        /// </summary>
        public bool checkMicrosoftOfficeInstalled() {
            const string officeKeyPath = @"SOFTWARE\Microsoft\Office";

            bool officeInstalled = false;

            RegistryKey officeKey = Registry.LocalMachine.OpenSubKey(officeKeyPath);
            if (officeKey == null) {
                // Office is not installed
                Console.WriteLine("Microsoft Office is not installed.");
                officeInstalled = false;
            } else {
                officeInstalled = true;
            }

            return officeInstalled;
        }

        /// <summary>
        /// Holds a pair of labels that are attached to a group box as soon as they are constructed.
        /// </summary>
        public class LablMemBankLineSet {
            public Label LBLTMP1;
            public Label LBLTMP2;

            /// <summary>
            /// Setting Parent adds each label to Container's controls. The height is fixed at 13
            /// pixels, while position and text are left to the caller.
            /// </summary>
            public LablMemBankLineSet(GroupBox Container) {
                LBLTMP1 = new Label();
                LBLTMP2 = new Label();
                LBLTMP1.Parent = Container;
                LBLTMP2.Parent = Container;
                LBLTMP1.Height = 13;
                LBLTMP2.Height = 13;
            }
        }

        /// <summary>
        /// Queries AntivirusProduct in the Security Center WMI namespace whose name suffix is
        /// CenterType. For example, "2" gives root\SecurityCenter2. The result is true whenever at
        /// least one product is returned. Each product's name and state are gathered into a single
        /// log entry.
        /// </summary>
        public bool isAnAntiVirusSoftwareInstalled(string CenterType) {
            bool antiVirusInstalled = false;
            QuaviNo_Ass1.W2Log("Entered Rsi.isAnAntiVirusSoftwareInstalled()", true);
            var connectionOptions = new ConnectionOptions();
            connectionOptions.EnablePrivileges = true;
            connectionOptions.Impersonation = ImpersonationLevel.Impersonate;
            var scope = new ManagementScope(@"\\" + Environment.MachineName + @"\root\SecurityCenter" + CenterType, connectionOptions);
            // There is no catch here. A namespace that does not exist, or refused access, throws
            // straight to the caller.
            scope.Connect();
            var query = new ObjectQuery("SELECT * FROM AntivirusProduct");
            var searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection collection = searcher.Get();
            string strAntiVirusDetails = "";
            if (collection.Count > 0) {
                antiVirusInstalled = true;
                QuaviNo_Ass1.W2Log("[====> AntiVirus Sofware Exists, Installed Application Info", true);
                foreach (ManagementObject ManageObjt in collection) {
                    try {
                        if (ManageObjt["displayName"] != null) {
                            object av = ManageObjt["displayName"];
                            strAntiVirusDetails += "\r\n\t==> " + av.ToString();
                        } else {
                            strAntiVirusDetails += "\r\n\t==>[No Wmi AntiVirus property \"displayName\"]";
                        }
                    } catch (Exception e) {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"displayName\"" + e.Message, true);
                    }

                    string antiVirusStateString = "NOT Up To Date !!!";
                    try {
                        if (ManageObjt["productState"] != null) {
                            object product = ManageObjt["productState"];
                            // Only these two exact productState values are reported as up to date.
                            // Every other value, or a missing one, keeps the default text.
                            if (product != null && (product.ToString().Equals("266240") || product.ToString().Equals("262144"))) {
                                antiVirusStateString = "it IS Up-To-Date (:";
                            }
                            strAntiVirusDetails += ",\t status: " + antiVirusStateString;
                        } else {
                            strAntiVirusDetails += "\r\n\t==>[No Wmi AntiVirus property \"productState\"]";
                        }
                    } catch (Exception e) {
                        QuaviNo_Ass1.W2Log("[====>Exception Error Trying ManagementObject \"productState\"" + e.Message, true);
                    }
                }

                QuaviNo_Ass1.W2Log(strAntiVirusDetails, true);

            } else {
                QuaviNo_Ass1.W2Log("[====> NO AntiVirus Sofware Exists !!!!!", true);
            }
            return antiVirusInstalled;
        }

        /// <summary>
        /// Failures other than ManagementException, such as a null Name, propagate to the caller.
        /// </summary>
        public bool GetAutoUpdates() {
            var result = false;
            try {
                // All services are enumerated and filtered in code rather than in the WQL query.
                var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Service");

                foreach (ManagementObject service in searcher.Get()) {
                    // wuauserv is the Windows Update service. The result reflects its start mode:
                    // updates are on unless it is disabled. If the service is not found, false is returned.
                    if (service["Name"].ToString().Equals("wuauserv")) {
                        return !Convert.ToString(service["StartMode"]).Equals("Disabled");
                    }
                }
            } catch (ManagementException Me) {
                QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + Me.Message, false);
            }

            return result;
        }

        public double GetWindowsVer() {
            var version = "0.0";
            try {
                version = RegValue(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                    "CurrentVersion");
            } catch (Exception ex) {
            }

            // A null from RegValue converts to 0. A value such as "6.3" gives 6.3, parsed with a
            // dot as the decimal separator whatever the culture.
            return Convert.ToDouble(version, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads PROCESSOR_ARCHITECTURE of the current process. A 32-bit process on 64-bit Windows
        /// sees "x86" there and gets false.
        /// </summary>
        public bool Is64bitOS() {
            string architecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

            // An unset variable also counts as not 64-bit.
            return !string.IsNullOrEmpty(architecture) && !architecture.Equals("x86");
        }

        /// <summary>
        /// Chooses the 32-bit Program Files directory based on Is64bitOS. The result is null when
        /// the variable is not set.
        /// </summary>
        public string GetProgFiles32bit() {
            if (Is64bitOS()) {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            } else {
                return Environment.GetEnvironmentVariable("ProgramFiles"); ;
            }

        }

        /// <summary>
        /// Scans running process names in lower case against a fixed table. Every match overwrites
        /// retFound, so the last matching process in enumeration order decides the label. The
        /// result is null when nothing matches.
        /// </summary>
        public string FindFreeAntivirusInstalled(string path) {
            string retFound = null;

            try {
                Process[] processlist = Process.GetProcesses();
                // The parameter path is not used in the lookup.
                for (int i = 0; i < processlist.Length; i++) {
                    string CurrentProcName = processlist[i].ProcessName.ToLower();
                    if (CurrentProcName.Equals("msseces")) {
                        retFound = "Microsoft Security Essentials";
                    }

                    else if (CurrentProcName.Equals("avgrsx")) retFound = "AVG";
                    else if (CurrentProcName.Equals("avgtray")) retFound = "AVG";
                    else if (CurrentProcName.Equals("avgcsrvx")) retFound = "AVG";
                    else if (CurrentProcName.Equals("avgwdsvc")) retFound = "AVG";

                    else if (CurrentProcName.Equals("avastsvc")) retFound = "Avast";
                    else if (CurrentProcName.Equals("avastui")) retFound = "Avast";

                    else if (CurrentProcName.Equals("avgnt")) retFound = "Avira Antivir";
                    else if (CurrentProcName.Equals("avguard")) retFound = "Avira Antivir";
                    else if (CurrentProcName.Equals("avshadow")) retFound = "Avira Antivir";
                    else if (CurrentProcName.Equals("sched")) retFound = "Avira Antivir";
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Error FindFreeAntivirusInstalled Error: " + ex.Message, false);
            }

            QuaviNo_Ass1.W2Log("FindFreeAntivirusInstalled Result: " + retFound, false);

            return retFound;
        }

        /// <summary>
        /// Builds slot data from the two WMI memory classes. slotsCount comes from the array's
        /// MemoryDevices, and TotalMemAvailAmountGb is the running sum of module capacities, left
        /// at -1 if no module is read. The returned string is the text built for the last slot. A
        /// fixed message is returned when the data cannot be read.
        /// </summary>
        public string GetMemoryBanksAvailable(GroupBox Container, out int slotsCount, out double TotalMemAvailAmountGb, out List<Label> resLBLLst) {
            slotsCount = 0;
            TotalMemAvailAmountGb = -1;

            resLBLLst = new List<Label>();
            List<Label> tmpLBLLst = new List<Label>();

            QuaviNo_Ass1.W2Log("======Entered GetMemoryBanksAvailable()======", true);
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;
            bool wmiDataIntact = true;

            try {
                QuaviNo_Ass1.W2Log("Step 1: Accessing Win32_PhysicalMemoryArray", true);
                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null) {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                QuaviNo_Ass1.W2Log("Step 1: OK", true);

                QuaviNo_Ass1.W2Log("Step 2: Accessing Win32_PhysicalMemory", true);
                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null) {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                QuaviNo_Ass1.W2Log("Step 2: OK", true);
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתוני זיכרון מערכת", false);
                QuaviNo_Ass1.W2Log("Exeption Was Thrown:\r\n\t====> " + ex.Message, false);
            }

            // Searcher constructors do not return null, so this path is taken only if the flag was
            // set before an exception. A thrown exception leaves the flag true and continues.
            if (!wmiDataIntact) {
                return "נתוני זיכרון אינם זמינים";
            }

            try {
                string speed = string.Empty;
                string tag = string.Empty;
                string strRet = string.Empty;
                int arrayCount = 0;
                // With several memory arrays, the last one's MemoryDevices value wins.
                foreach (ManagementObject memArray in memArraySearcher.Get()) {
                    ++arrayCount;

                    dynamic memoryDevices = memArray["MemoryDevices"];
                    if (memoryDevices != null) {
                        slotsCount = Convert.ToInt16(memoryDevices);
                    }
                }

                int rowTop = 1;
                double totalCapacity = 0.0;
                int lineNo = 0;
                Dictionary<int, string> resDict = new Dictionary<int, string>();


                // The array is sized by the slot count. Each module is stored at its slot index,
                // so a module whose index is at or above slotsCount throws IndexOutOfRange, which
                // the outer catch turns into the fixed message.
                string[] slotLines = new string[slotsCount];

                foreach (ManagementObject memModule in memModuleSearcher.Get()) {
                    if (memModule["Tag"] != null && !string.IsNullOrEmpty(memModule["Tag"].ToString())) {
                        tag = memModule["Tag"].ToString();
                    } else {
                        QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", false);
                        wmiDataIntact = false;
                        break;
                    }

                    /*==========Memory Slot State============*/
                    var tagWords = tag.Split(' ');
                    // The slot index is the third space-separated word of Tag. For example,
                    // "Physical Memory 2" gives "2". A Tag with fewer than three words throws here
                    // rather than taking the else branch.
                    if (tagWords != null && !string.IsNullOrEmpty(tagWords[2])) {
                        double capacityGb = 0;

                        // 8589934592 bytes gives 8, and a 512 MB module 0.5.
                        capacityGb = (Convert.ToInt64(memModule["Capacity"]) / 1024.0 / 1024 / 1024); // Conversion
                        var memType = Convert.ToInt32(memModule["MemoryType"].ToString());
                        totalCapacity += capacityGb;

                        TotalMemAvailAmountGb = totalCapacity;
                        // A Speed of 66 becomes "266". Every other speed is copied unchanged.
                        speed = ((memModule["Speed"].ToString().Equals("66") ? "2" : "") + memModule["Speed"] + (memModule["Speed"].ToString().Equals("66") ? "" : ""));
                        var slotIdx = Convert.ToInt16(tag.Split(' ')[2]);
                        resDict[lineNo] = $"{slotIdx},{Math.Round(capacityGb, 2)},{speed},{memType}";
                        // Stored as "index,capacityGb,speed,type". For example, an 8 GiB module in
                        // slot 2 at 3200 with type 26 gives "2,8,3200,26".
                        slotLines[slotIdx] = $"{slotIdx},{Math.Round(capacityGb, 2)},{speed},{memType}";
                        lineNo += 1;
                    } else {
                        QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                        wmiDataIntact = false;
                        break;
                    }
                }

                if (!wmiDataIntact) {
                    return strRet;
                }

                List<Dictionary<int, string>> bankMemLestObj3 = new List<Dictionary<int, string>>();
                for (int i = 0; i < slotsCount; i++) {
                    // Slots with no module get a placeholder containing "SN". The loop below
                    // replaces it with the 1-based position, so an empty slot at index 2 reads
                    // "slot 3".
                    if ((slotLines is object) && slotLines[i] == null) {
                        slotLines[i] = $"{"slot"} {"SN"}";
                    }
                }

                lineNo = 0;
                List<LablMemBankLineSet> CurrentLblLst = new List<LablMemBankLineSet>();
                // rowTop and the label list are tracked but never used. Only strRet is carried
                // out, and each iteration overwrites it.
                foreach (string arrayMember in slotLines) {
                    /*----------Advances the top position by 16px for each slot after the first----------*/
                    if (lineNo > 0)
                        rowTop += 16;
                    lineNo += 1;
                    string retBnkSpd = "";
                    // Placeholder lines contain no comma and split into one part. Module lines
                    // split into four.
                    if (arrayMember.Split(',').Length < 2) {
                        strRet = arrayMember.Replace("SN", lineNo.ToString());
                    } else {
                        retBnkSpd = arrayMember.Split(',')[1];
                        var memSpeed = arrayMember.Split(',')[2];
                        string memTypeText = "";
                        strRet = $" זיכרון במהירות {memTypeText} {memSpeed}Mhz";
                        QuaviNo_Ass1.W2Log("Ret" + strRet, false);
                    }
                }

                return (strRet);
            } catch (Exception ex)
              {
                QuaviNo_Ass1.W2Log("שגיאה בקבלת נתון חריצי זיכרון פנויים\r\n" + ex.Message, false);
            }

            return "נתוני זיכרון אינם זמינים";
        }

        public string GetRamMemoryAvailable() {
            string results = string.Empty;

            try {
                var memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher != null) {
                    foreach (ManagementObject memArray in memArraySearcher.Get()) {
                        dynamic memoryDevices = memArray["MemoryDevices"]; //[MemoryDevices] --> slots
                    }
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("Error: " + ex.Message, false);
            }

            return results;
        }

        /// <summary>
        /// Same slot parsing as GetMemoryBanksAvailable, but every slot is collected as a 4-tuple
        /// and returned as a JSON array. Empty slots become ("slot N", "", true, "") and filled
        /// slots become ("", speed, false, capacityGb). With Newtonsoft, each tuple serialises as
        /// an object with Item1 to Item4.
        /// </summary>
        public string GetRamMemoryAvailable1() {
            string results = string.Empty;

            int slotsCount = 0;
            double TotalMemAvailAmountGb = -1;

            var resLBLLst = new List<Label>();
            var textLable = new List<object>();
            ManagementObjectSearcher memArraySearcher = null;
            ManagementObjectSearcher memModuleSearcher = null;
            bool wmiDataIntact = true;

            try {
                memArraySearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemoryArray");
                if (memArraySearcher == null) {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }

                memModuleSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory");
                if (memModuleSearcher == null) {
                    wmiDataIntact = false;
                    QuaviNo_Ass1.W2Log("Step 1: Failed", true);
                }
            } catch (Exception ex) {
                QuaviNo_Ass1.W2Log("GetRamMemoryAvailable1  Exeption Was Thrown:\r\n\t====> " + ex.Message, false);
            }

            if (!wmiDataIntact) {
                return results;
            }

            try {
                string speed = string.Empty;
                string tag = string.Empty;
                int arrayCount = 0;
                foreach (ManagementObject memArray in memArraySearcher.Get()) {
                    ++arrayCount;

                    dynamic memoryDevices = memArray["MemoryDevices"];
                    if (memoryDevices != null) {
                        slotsCount = Convert.ToInt16(memoryDevices);
                    }
                }

                int rowTop = 1;
                double totalCapacity = 0.0;
                int lineNo = 0;
                Dictionary<int, string> resDict = new Dictionary<int, string>();

                // As in the method above, a module index outside 0 to slotsCount-1 throws. Here
                // the catch returns whatever results held at that moment.
                string[] slotLines = new string[slotsCount];

                foreach (ManagementObject memModule in memModuleSearcher.Get()) {
                    if (memModule["Tag"] != null && !string.IsNullOrEmpty(memModule["Tag"].ToString())) {
                        tag = memModule["Tag"].ToString();
                    } else {
                        QuaviNo_Ass1.W2Log("UnExpected Error! MemoryLoaction-Position Not Fetched", false);
                        wmiDataIntact = false;
                        break;
                    }

                    /*==========Memory Slot State============*/
                    var tagWords = tag.Split(' ');
                    if (tagWords != null && !string.IsNullOrEmpty(tagWords[2])) {
                        double capacityGb = 0;

                        // Same conversion as in GetMemoryBanksAvailable.
                        capacityGb = (Convert.ToInt64(memModule["Capacity"]) / 1024.0 / 1024 / 1024); // Conversion
                        var memType = Convert.ToInt32(memModule["MemoryType"].ToString());
                        totalCapacity += capacityGb;
                        speed = ((memModule["Speed"].ToString().Equals("66") ? "2" : "") + memModule["Speed"] + (memModule["Speed"].ToString().Equals("66") ? "" : ""));
                        var slotIdx = Convert.ToInt16(tag.Split(' ')[2]);
                        resDict[lineNo] = $"{slotIdx},{Math.Round(capacityGb, 2)},{speed},{memType}";


                        slotLines[slotIdx] = $"{slotIdx},{Math.Round(capacityGb, 2)},{speed},{memType}";
                        lineNo += 1;
                    } else {
                        QuaviNo_Ass1.W2Log("UnExpected Error MEMORY2! MemoryLoaction-Position Not Fetched", true);
                        wmiDataIntact = false;
                        break;
                    }
                }

                if (wmiDataIntact) {
                    List<Dictionary<int, string>> bankMemLestObj3 = new List<Dictionary<int, string>>();
                    for (int i = 0; i < slotsCount; i++) {
                        if ((slotLines is object) && slotLines[i] == null) {
                            slotLines[i] = $"{"slot"} {"SN"}";
                        }
                    }

                    lineNo = 0;
                    List<LablMemBankLineSet> CurrentLblLst = new List<LablMemBankLineSet>();

                    // After a break caused by a bad Tag, this block is skipped, textLable stays
                    // empty, and the method returns an empty string.
                    foreach (string arrayMember in slotLines) {
                        /*----------Advances the top position by 16px for each slot after the first----------*/
                        if (lineNo > 0)
                            rowTop += 16;
                        lineNo += 1;
                        string retBnkSpd = "";
                        if (arrayMember.Split(',').Length < 2) {
                            string slotText = arrayMember.Replace("SN", lineNo.ToString());
                            results = slotText;
                            Tuple<string, string, bool, string> TapleDisk = new Tuple<string, string, bool, string>(slotText, retBnkSpd, true, "");
                            textLable.Add(TapleDisk);
                        } else {
                            // Field 1 is the capacity in GB. It travels in the tuple's last item.
                            var jsonLable = arrayMember.Split(',')[1];
                            // Field [2] is the speed. It is stored both as memSpeed and as
                            // the tuple's speed field.
                            var memSpeed = retBnkSpd = arrayMember.Split(',')[2];
                            string memTypeText = "";
                            results = $"{memTypeText} memory quickly {memSpeed}Mhz";
                            Tuple<string, string, bool, string> Taple = new Tuple<string, string, bool, string>(memTypeText, retBnkSpd, false, jsonLable);
                            textLable.Add(Taple);
                        }
                    }
                }

                // When there is at least one tuple, the JSON replaces the plain text left in
                // results by the last iteration.
                if (textLable.Count() > 0)
                    results = JsonConvert.SerializeObject(textLable);
                return (results);
            } catch (Exception ex)
              {
                return (results);
            }
        }

        public Dictionary<string, string> ListDiskInfo() {
            Dictionary<string, string> disk = new Dictionary<string, string>();

            var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive");
            foreach (ManagementObject drive in searcher.Get()) {
                ManagementObject dr = drive;
            }

            return disk;
        }

        /// <summary>
        /// Expects a bare drive like "C:". Any other length returns "" at once. It walks logical
        /// disk to partition to physical drive and returns the drive's status property, not its
        /// model. "&lt;unknown&gt;" covers no match or any WMI failure.
        /// </summary>
        public static string GetModelFromDrive(string driveLetter) {
            if (driveLetter.Length != 2)
                return "";

            try {
                // driveLetter is placed into the WQL text as it is. The doubled braces in the
                // format string produce literal braces around the object path.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(String.Format("ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskPartition", driveLetter))) {
                    foreach (ManagementObject partition in searcher.Get()) {
                        using (ManagementObjectSearcher drive_searcher = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} WHERE ResultClass=Win32_DiskDrive")) {
                            foreach (ManagementObject drive in drive_searcher.Get()) {
                                // Returns on the first drive of the first partition, so a volume
                                // spanning disks reports only one of them.
                                return (string)drive["status"];
                            }
                        }
                    }
                }

                return "<unknown>";
            } catch {
                return "<unknown>";
            }
        }

        /// <summary>
        /// Returns one dictionary per drive letter. Non-fixed drives, such as removable or network
        /// drives, get only type, volume, measure and status. Fixed drives also get sizes, SSD
        /// flag, SMART-based condition and physical disk details. One failing drive is logged
        /// inside the loop, while a failure outside it ends the list early.
        /// </summary>
        public List<Dictionary<string, string>> GetDisksInfo() {
            List<Dictionary<string, string>> disk = new List<Dictionary<string, string>>();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try {
                DriveInfo[] drives = DriveInfo.GetDrives();
                // Physical disk data is fetched once and looked up per drive by its
                // \\.\PHYSICALDRIVEn path.
                var hdds = DiskInfoHelpers.GetHddsOfPartitionsDevices(); // gets physical disk data
                foreach (DriveInfo d in drives) {
                    string status = GetModelFromDrive(d.Name.Replace("\\", ""));
                    string valueSz = "GB";
                    int TotalSize;
                    int AvailableSize;
                    // Small volumes are reported in MB and others in GB. The "Measure" entry
                    // records which unit was used. A drive that is not ready, such as an empty
                    // optical drive, has no sizes to read.
                    if (!d.IsReady) {
                        TotalSize = AvailableSize = 0;
                    } else if (DiskInfoHelpers.DiskMeasure(d.TotalSize) == eDiskMeasureType.Megabyte) {
                        valueSz = "MB";
                        TotalSize = (int)(ConvertionHelper.ConvertBytesToMegabytes(d.TotalSize));
                        AvailableSize = (int)(ConvertionHelper.ConvertBytesToMegabytes(d.AvailableFreeSpace));
                    } else {
                        TotalSize = (int)(ConvertionHelper.ConvertBytesToGigabytes(d.TotalSize));
                        AvailableSize = (int)(ConvertionHelper.ConvertBytesToGigabytes(d.AvailableFreeSpace));
                    }
                    // Sizes are computed for non-fixed drives too, but only the Measure unit
                    // reaches their entry.
                    if (d.DriveType != DriveType.Fixed) {
                        disk.Add(new Dictionary<string, string>() {
                            {"DriveType",d.DriveType.ToString()},
                             {"DiskVolume",d.Name.Replace(":\\","")},
                            {"Type","Drive"},
                            {"Measure",valueSz},
                             {"status",status}
                        });
                        continue;
                    }
                    eSsd isSsd = eSsd.Unknown;
                    eDiskCondition condition = eDiskCondition.Unknown;
                    string PartitionNumber = string.Empty;
                    string PartitionSize = "-1";
                    string PartitionInterfaceType = string.Empty;

                    try {
                        // "C:\" becomes "C", and Char.Parse requires exactly one character.
                        var diskKey = d.Name.Replace(":\\", "");
                        PartitionNumber = DiskInfoHelpers.GetPartitionNumber(Char.Parse(diskKey));
                        // The partition number from the helper doubles as the physical drive index
                        // in the device path. For example, "0" gives \\.\PHYSICALDRIVE0.
                        string diskPath = $@"\\.\PHYSICALDRIVE{PartitionNumber}";
                        var diskWmiInfo = DiskInfoHelpers.GetDiskWmiInformation(PartitionNumber);

                        // Condition stays Unknown unless the physical disk is found. A disk that
                        // is not OK counts as Bad only when it has SMART attributes to judge by.
                        if (hdds != null && hdds.Count > 0 && hdds.ContainsKey(diskPath)) {
                            try {
                                var hdd = hdds[diskPath];
                                if (hdd.IsOK) {
                                    condition = DiskInfoHelpers.IsDiskInCautionMode(hdd) ? eDiskCondition.Caution : eDiskCondition.Good;
                                }
                                else if (DiskInfoHelpers.HasSmartAttributes(hdd)) {
                                    condition = eDiskCondition.Bad;
                                }
                            } catch (Exception e) {
                                QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Exception " + e.Message, false);
                            }
                        }

                        PartitionInterfaceType = diskWmiInfo.InterfaceType;
                        try {
                            if (diskWmiInfo != null) {
                                // WMI Size is in bytes, divided by 10^9 and formatted with one
                                // decimal. For example, "512110190592" gives "512.1". A parse
                                // failure keeps "-1".
                                PartitionSize = $"{(double.Parse(diskWmiInfo.Size) / (1000 * 1000 * 1000)):0.0}";
                            }
                        } catch (Exception e) {
                            QuaviNo_Ass1.W2Log("DiskAlgorithm:GetDisksInfo: Failed to convert partition size to GB.", false);
                        }
                        // A negative SSD check reports Unknown rather than HDD.
                        isSsd = DiskInfoHelpers.isSSD(Char.Parse(diskKey)) ? eSsd.SSD : eSsd.Unknown;
                    } catch (Exception e) {
                        QuaviNo_Ass1.W2Log(e.ToString(), false);
                    }

                    var isSystemDrive = false;
                    var systemDirRoot = Path.GetPathRoot(Environment.SystemDirectory);
                    // Path.GetPathRoot on "C:\" returns "C:\", which matches DriveInfo.Name of the
                    // system volume exactly, including case.
                    if (d.Name == Path.GetPathRoot(systemDirRoot)) {
                        isSystemDrive = true;
                    }


                    disk.Add(new Dictionary<string, string>() {
                        {"Name","Drive" + d.Name.Replace(":\\","") },
                        {"DriveType",d.DriveType.ToString()},
                        {"DiskVolume",d.Name.Replace(":\\","")},
                        {"TotalSize",TotalSize.ToString()},
                        {"AvailableSize",AvailableSize.ToString()},
                        {"Type","Drive"},
                        {"Measure", valueSz},
                        { "SSD",isSsd.ToString()},
                        { "status",status},
                        { "Condition",condition.ToString()},
                        { "PartitionInterfaceType",PartitionInterfaceType},
                        { "PartitionSize",PartitionSize},
                        { "PartitionNumber",PartitionNumber},
                        { "IsSystemDrive",isSystemDrive.ToString()}
                    });
                }
            } catch (Exception e) {
                QuaviNo_Ass1.W2Log(e.ToString(), false);
            }
            sw.Stop();
            return disk;
        }

        /// <summary>
        /// Lists Ethernet and Wi-Fi interfaces with one IPv4 address each. The last IPv4 unicast
        /// address wins. Link-local 169.254.x.x addresses are skipped, but an interface without any
        /// IPv4 address is still listed, with an empty address.
        /// </summary>
        public List<Dictionary<string, string>> GetAllIPAddresses() {
            List<Dictionary<string, string>> IPs = new List<Dictionary<string, string>>();
            try {
                foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces()) {
                    if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || netInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
                        var netName = netInterface.Name;
                        var NetworkIpAddress = string.Empty;
                        foreach (UnicastIPAddressInformation ip in netInterface.GetIPProperties().UnicastAddresses) {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork) {
                                NetworkIpAddress = ip.Address.ToString();
                            }
                        }

                        // Only the 169.254 prefix is filtered out, so loopback and down adapters
                        // of these types can still appear.
                        if (!NetworkIpAddress.StartsWith("169.254")) {
                            IPs.Add(new Dictionary<string, string> {
                            { "NetworkName", netName},
                            { "NetworkIpAddress", NetworkIpAddress.ToString() }
                        });
                        }
                    }
                }
            } catch (Exception e) {
                QuaviNo_Ass1.W2Log("Error : - " + e, false);
            }
            return IPs;

        }

        /// <summary>
        /// Blocks the caller for one second on each call, because a rate counter needs two samples.
        /// </summary>
        public float getCpuUsage() {
            PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            // The first NextValue on a rate counter always returns 0. It only sets the baseline
            // that the second reading is measured against.
            cpuCounter.NextValue();
            Thread.Sleep(1000);
            return cpuCounter.NextValue();
        }

        /// <summary>
        /// Sums the capacity of every memory module and truncates to whole GiB. For example, 8 GiB
        /// plus 4 GiB gives 12, while a total of 7.9 GiB gives 7. WMI failures propagate to the
        /// caller.
        /// </summary>
        public long getRamSize() {
            ObjectQuery wmiQuery = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery);
            ManagementObjectCollection memCapacity = searcher.Get();
            long MemSize = 0;
            foreach (ManagementObject mem in memCapacity) {
                MemSize += Convert.ToInt64(mem["Capacity"]);
            }

            // Long division truncates at each step. The sum is kept in bytes until this point, so
            // large totals do not lose precision early.
            return MemSize / 1024 / 1024 / 1024;
        }

        /// <summary>
        /// Same two-sample pattern as getCpuUsage, on the total disk-time counter, and it also
        /// blocks for one second.
        /// </summary>
        public float getHDDUsage() {
            PerformanceCounter diskCounter = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total");
            diskCounter.NextValue();
            Thread.Sleep(1000);
            return diskCounter.NextValue();
        }

        /// <summary>
        /// Returns the Name of the first processor object found, or "N/A" when there is none. On
        /// multi-socket machines, only one CPU is reported.
        /// </summary>
        public string GetCpuInfo() {
            string cpuInfo = "N/A";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
            foreach (ManagementObject queryObj in searcher.Get()) {
                foreach (PropertyData property in queryObj.Properties) {
                    if (property.Name == "Name") {
                        cpuInfo = property.Value.ToString();
                        return cpuInfo;
                    }
                }
            }
            return cpuInfo;
        }

        /// <summary>
        /// Reads the system uptime counter in seconds. Exceptions, such as a missing or disabled
        /// counter category, are rethrown to the caller.
        /// </summary>
        public TimeSpan SystemUpTime() {
            try {
                PerformanceCounter upTime = new PerformanceCounter("System", "System Up Time");
                upTime.NextValue();
                // Call this an extra time before reading its value
                return TimeSpan.FromSeconds(upTime.NextValue());
            } catch (Exception e) {
                throw e;
            }
        }
    }
}
