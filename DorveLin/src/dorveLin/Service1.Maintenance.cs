/*
 * Keeps the machine's protections and this program's install current. downloadANDUpdate compares
 * the main version from General with the user's recorded version. When they differ, or a run is
 * forced, it starts the external updater, replaces the local currentversion.json through makefile
 * and records the new version. createrestorepoint and firewallsettings act through WMI and netsh,
 * and the cSharp handlers open Windows settings windows. All instances share the static SQLite
 * connection, the Computer object and the counters.
 */
using dorveLin;
using ZalteTia;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

using static System.Net.Mime.MediaTypeNames;

using Timer = System.Timers.Timer;

namespace dorveLin
{
    public partial class Service1 : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Created once when the type initializes and held in a static field, so every Service1
        /// instance uses the same connection object.
        /// </summary>
        public static SQLiteConnection sqlite_conn = localDB.CreateConnection();
        /// <summary>
        /// Turns the first table in a markup string into items holding the first cell text of each
        /// data row. XmlDocument parses the input, so it must be well-formed XML. An XmlException,
        /// or a NullReferenceException when no table element is found, is not caught here and
        /// reaches the caller.
        /// </summary>
        public List<TableItem> HtmlTableToList(string html)
        {
            var htmlDoc = new XmlDocument();
            // The full markup is logged before parsing, so input that fails to load is still
            // recorded.
            QuaviNo_Ass1.W2Log(("html " + html),false);
            htmlDoc.LoadXml(html);
            XmlNode table = htmlDoc.SelectSingleNode("//table");
            // Extract headers
            var headers = table.SelectNodes(".//th").Cast<XmlNode>().Select(th => th.InnerText.Trim()).ToList();

            // Extract rows
            var rows = table.SelectNodes("(.//tr)[position()>1]").Cast<XmlNode>().ToList();
            // The XPath (.//tr)[position()>1] drops the first tr in document order and treats it
            // as the header; a table with a header row and two data rows yields two items.
            var data = new List<TableItem>();
            foreach (var row in rows)
            {
                // A row with no td cells leaves this list empty, so cells[0] below throws
                // ArgumentOutOfRangeException.
                var cells = row.SelectNodes(".//td").Cast<XmlNode>().Select(td => td.InnerText.Trim()).ToList();
                
                var TI = new TableItem
                {
                    Column1 = cells[0],
                    
                };
                data.Add(TI);
            }

            return data;
        }
        /// <summary>
        /// Restarts the external updater and fetches nothing itself. If any process name starts
        /// with ezipcupdate, every process whose name contains it is killed and ezipcupdate.exe is
        /// launched again from the service directory; otherwise it is only launched. A missing
        /// executable raises an exception that is logged.
        /// </summary>
        private void downloadZipAndUpdate()
        {
            try
            {
                string file2download = "latestupdate.zip";
                string url2download = "https://updates.example/programs/update/" + file2download + "";
                string currDir = QuaviNo_init.CurrDir();
                string path2d = currDir + "\\" + file2download + "";
                string destDirName = currDir + "\\tmp" + "";
                // Process names are lower-cased first, so the match ignores case; for example
                // "EZipcUpdate" matches.
                if (Process.GetProcesses().Where(p => p.ProcessName.ToLower().StartsWith("ezipcupdate")).Any())
                {
                    Process.GetProcesses().Where(x => x.ProcessName.ToLower().Contains("ezipcupdate")).ToList().ForEach(x => x.Kill());
                    Process.Start(currDir + "\\ezipcupdate.exe");
                }
                else
                {
                    Process.Start(currDir + "\\ezipcupdate.exe");
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
            return;
        }
        private void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Copies a directory tree depth-first and overwrites files that already exist in the
        /// target. Each recursive call has its own try-catch, so a failure inside one subdirectory
        /// is logged and stops only that subtree while the caller goes on with its remaining
        /// sibling directories.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            try
            {
                // CreateDirectory does nothing when the target already exists, so copying into an
                // existing folder works.
                Directory.CreateDirectory(target.FullName);
                foreach (FileInfo fi in source.GetFiles())
                {
                    Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                    fi.CopyTo(System.IO.Path.Combine(target.FullName, fi.Name), true);
                }
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    // CreateSubdirectory returns the existing directory if there is one, and the
                    // recursion then fills it.
                    DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyAll(diSourceSubDir, nextTargetSubDir);
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Uses the WMI SystemRestore class in root\default. With no SystemRestore registry key or
        /// no RPSessionInterval value, it creates a restore point. If the value exists but its text
        /// has no '1', it enables protection on the system drive; a value containing '1' leads to
        /// no action. SerialNumber, custid and run do not change the result.
        /// </summary>
        private void createrestorepoint(string SerialNumber,string custid, bool run = false)
        {
            try
            {
            // Starts from the 32-bit registry view and switches to the 64-bit view on 64-bit
            // Windows, so the native key is read and not its WOW6432Node copy.
            RegistryKey rk = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            if (Environment.Is64BitOperatingSystem)
                rk = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
            using (Microsoft.Win32.RegistryKey key = rk.OpenSubKey(@"SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\SystemRestore"))
            {
                if (key == null)
                {
                        string restorePointDescription = "myrestore";
                        ManagementScope scope = new ManagementScope("\\\\localhost\\root\\default");
                        ManagementPath path = new ManagementPath("SystemRestore");
                        ObjectGetOptions options = new ObjectGetOptions();
                        ManagementClass systemRestore = new ManagementClass(scope, path, options);
                        ManagementBaseObject inParams = systemRestore.GetMethodParameters("CreateRestorePoint");
                        inParams["Description"] = restorePointDescription;
                        inParams["RestorePointType"] = 12; // MODIFY_SETTINGS = 12 APPLICATION_UNINSTALL = 13 DEVICE_DRIVER_INSTALL = 10
                        inParams["EventType"] = 100; // BEGIN_SYSTEM_CHANGE = 100 // END_SYSTEM_CHANGE = 101
                        // This InvokeMethod overload is synchronous, so the calling thread blocks
                        // while the restore point is created.
                        systemRestore.InvokeMethod("CreateRestorePoint", inParams, null);
                }
                else
                {
                       // GetValue returns null for a missing value, and ?. keeps that null instead
                       // of throwing, which routes to the restore-point branch; a DWORD 0 gives
                       // the string "0".
                       string RPSessionInterval = key.GetValue("RPSessionInterval")?.ToString();
                     if (RPSessionInterval == null)
                        {
                            string restorePointDescription = "myrestore";
                            ManagementScope scope = new ManagementScope("\\\\localhost\\root\\default");
                            ManagementPath path = new ManagementPath("SystemRestore");
                            ObjectGetOptions options = new ObjectGetOptions();
                            ManagementClass systemRestore = new ManagementClass(scope, path, options);
                            ManagementBaseObject inParams = systemRestore.GetMethodParameters("CreateRestorePoint");
                            inParams["Description"] = restorePointDescription;
                            inParams["RestorePointType"] = 12; // MODIFY_SETTINGS = 12 APPLICATION_UNINSTALL = 13 DEVICE_DRIVER_INSTALL = 10
                            inParams["EventType"] = 100; // BEGIN_SYSTEM_CHANGE = 100 // END_SYSTEM_CHANGE = 101
                            systemRestore.InvokeMethod("CreateRestorePoint", inParams, null);
                        }
                     else
                     {
                        // The test is on the text, not the number: "0" triggers Enable, while "1"
                        // or "10" skip it.
                        if (!RPSessionInterval.Contains("1"))
                        {
                            // GetPathRoot of the system directory gives the drive root, for
                            // example "C:\" from C:\Windows\system32.
                            string drive = Path.GetPathRoot(Environment.SystemDirectory);
                            ManagementScope scope = new ManagementScope("\\\\localhost\\root\\default");
                            ManagementPath path = new ManagementPath("SystemRestore");
                            ObjectGetOptions options = new ObjectGetOptions();
                            ManagementClass systemRestore = new ManagementClass(scope, path, options);
                            ManagementBaseObject inParams = systemRestore.GetMethodParameters("Enable");
                            // WaitTillEnabled makes the call return only once protection is on.
                            inParams["WaitTillEnabled"] = true;
                            inParams["Drive"] = drive;
                            systemRestore.InvokeMethod("Enable", inParams, null);
                        }
                     }
                }
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Runs netsh with "firewall set opmode enable" to switch the Windows Firewall on, hidden
        /// and without a shell, and blocks until netsh exits. A failure to start netsh is logged,
        /// but netsh's own exit code is not checked. SerialNumber, custid and run are not used.
        /// </summary>
        private void firewallsettings(string SerialNumber, string custid, bool run = false)
        {
            try
            {
                Process firewall = new Process();
                string FILENAME = "netsh.exe";
                firewall.StartInfo.Arguments = "Firewall set opmode enable";
                firewall.StartInfo.FileName = FILENAME;
                firewall.StartInfo.UseShellExecute = false;
                firewall.StartInfo.RedirectStandardOutput = true;
                firewall.StartInfo.CreateNoWindow = true;
                firewall.Start();
                firewall.WaitForExit();
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Nothing happens when the user's recorded version is empty. Otherwise a mismatch with the
        /// main version, or run set to true, starts the updater, refreshes currentversion.json and
        /// records currversion for SerialNumber. Network, parse and file errors are logged and end
        /// the method.
        /// </summary>
        private void downloadANDUpdate(string SerialNumber, string custid, string stationid, bool run = false)
        {
            try {
                string filename = "currentversion.json";
            string pathtojson = QuaviNo_init.CurrDir() + "\\" + filename + "";
            string url2download = "https://updates.example/programs/version/currentversion.json";
            string json;
            // The published JSON is fetched first, so a failed download stops the method before
            // any version is compared or any file touched.
            json = new WebClient().DownloadString(url2download);
            // A parse failure here also ends the method through the catch below.
            dynamic datacurrentversion = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            string currversion = General.getmainversion();
            string userversion = General.getuserversion(SerialNumber,custid, stationid);
            if (userversion != "")
            {
                if (userversion != currversion || run)
                {
                    downloadZipAndUpdate();
                     // The old file must go first because makefile writes only when the path does
                     // not exist; without this step the fresh JSON would never reach disk.
                     // File.Delete does not throw when the file is missing.
                     File.Delete(pathtojson);
                        makefile(pathtojson, json);
                        // The main version is the one recorded, so the next call sees equal
                        // versions and skips the update unless run is set.
                        General.updatezipcversion(SerialNumber,currversion);
                }
                else
                {
                    return;
                }
            }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Reads the version from the local currentversion.json and builds an about text from it
        /// and the current year. A missing file, or JSON without currentversion, throws, and the
        /// exception is logged.
        /// </summary>
        private void VersionInfo_Click(object sender, EventArgs e)
        {
            try
            {
                string filename = "currentversion.json";
                string info = "QUAVOTRA for Windows";
                using (var contents = new StreamReader(QuaviNo_init.CurrDir() + "\\" + filename + ""))
                {
                    var getinfo = contents.ReadToEnd();
                    var data = JsonConvert.DeserializeObject<dynamic>(getinfo);
                    // .Value takes the raw value out of the JValue that dynamic member access
                    // returns.
                    dynamic currentversion = data.currentversion.Value;
                    string year = System.DateTime.Now.Year.ToString();
                    info += "\nVersion " + currentversion;
                    info = info + "\nCopyright @" + year;
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log(("Exception " + ex), false);
            }
        }
        /// <summary>
        /// Creates the file and writes the text only when the file does not exist yet; an existing
        /// file stays unchanged, so callers delete it first.
        /// </summary>
        private void makefile(string filename, string json)
        {
            try
            {
            if (!System.IO.File.Exists(filename))
            {
                using (var fs = System.IO.File.Create(filename))
                {
                    // GetBytes never adds the byte-order mark, even with UTF8Encoding(true), so
                    // the file holds only the encoded JSON.
                    Byte[] info = new UTF8Encoding(true).GetBytes(json);
                    fs.Write(info, 0, info.Length);
                }
            }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Counterpart of makefile: it only overwrites a file that exists and does nothing for a
        /// missing one.
        /// </summary>
        private void writefile(string filename, string json)
        {
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    // FileMode.Truncate empties the file first, so no old bytes stay past the new
                    // length.
                    using (var fs = System.IO.File.Open(filename, FileMode.Truncate))
                    {
                        Byte[] info = new UTF8Encoding(true).GetBytes(json);
                        fs.Write(info, 0, info.Length);
                    }
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
        }
        /// <summary>
        /// Returns the file's length in bytes, or 0 when the file is missing or reading its info
        /// fails, so 0 does not tell an empty file from an absent one.
        /// </summary>
        private int checkfilesize(string filename)
        {
            int length = 0;
            try
            {
                if (File.Exists(filename))
                {
                    FileInfo info = new FileInfo(filename);
                    long fileSize = info.Length;
                    length = (int)fileSize;
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log(("Exception " + e?.ToString()), false);
            }
            return length;
        }
        /// <summary>
        /// Gives the same answer as File.Exists, which is also false for empty paths or denied
        /// access.
        /// </summary>
        private bool checkfile(string filename)
        {
            bool exists = false;
            if (System.IO.File.Exists(filename))
            {
                exists = true;
            }
            return exists;
        }
        public void cSharpMyPCWindow(Object sender, EventArgs e)
        {
            QuaviNo_Ass1.OpenMyPCWindow();
        }
        public void cSharpFirewallSettings(Object sender, EventArgs e)
        {
            QuaviNo_Ass1.OpenFirewallSettings();
        }
        /// <summary>
        /// Opens the System Protection dialog through cmd /C with the runas verb, which asks for
        /// elevation, and blocks until cmd exits. Any exception, such as a declined elevation
        /// prompt, is swallowed without logging.
        /// </summary>
        public void cSharpSystemRestore(Object sender, EventArgs e)
        {
            string path = "SystemPropertiesProtection.exe";

            var processInfo = new ProcessStartInfo();

            processInfo.CreateNoWindow = true;
            processInfo.FileName = "cmd.exe";
            processInfo.Verb = "runas";
            processInfo.Arguments = "/C " + path;
            try
            {
                // Start the process with the info we specified.
                // Call WaitForExit and then the using statement will close.
                using (Process exeProcess = new Process())
                {
                    exeProcess.StartInfo = processInfo;
                    exeProcess.Start();
                    exeProcess.WaitForExit();
                }
            }
            catch
            {
            }


        }
        public void cSharpRenameSysName(Object sender, EventArgs e)
        {
            // Launched directly, without elevation and without waiting.
            Process.Start("SystemPropertiesComputerName.exe");
        }
        public void cSharpNetwork(Object sender, EventArgs e)
        {
            QuaviNo_Ass1.OpenNetworkWin();
        }
        private void MenuExit_Click(object sender, EventArgs e)
        {
        }
        private void openOnlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        private void openOnlineToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
        }
        private void openOnlineToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }
        private void closeToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// When the service stops, kills every running process named ZalteTia; the name is matched
        /// without the .exe extension. Kill throws if a process has already exited or access is
        /// denied, and nothing here catches that.
        /// </summary>
        protected override void OnStop()
        {        
            var processes = Process.GetProcessesByName("ZalteTia");
            if (processes.Length > 0)
            {
                foreach (Process toKill in processes)
                {
                    toKill.Kill();
                }
            }
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent; the null check covers disposal before
            // that has run.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the name the Service Control Manager knows this service by, and creates the
        /// container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "DorveLin";

        }
        /// <summary>
        /// One Microsoft.VisualBasic Computer object, created at type initialization and shared
        /// statically.
        /// </summary>
        public static Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

        /// <summary>
        /// Static counters that start at zero and are shared by all instances.
        /// </summary>
        public static int countcpuI = 0;
        public static int counthddI = 0;
        /// <summary>
        /// Both hold the time of day when the type was initialized, not a full date, so a TimeOfDay
        /// taken after the next midnight compares as smaller than these.
        /// </summary>
        public static TimeSpan prevcpunow = DateTime.Now.TimeOfDay;
        public static TimeSpan prevhddnow = DateTime.Now.TimeOfDay;
        private static string _Curdir = "";


    }
}
