/*
 * Collects facts about the local Windows machine and exchanges them with one remote HTTP endpoint.
 * The facts are startup entries from folders and Run registry keys, ports parsed from netstat
 * output, printers from WMI, and whether certain named processes are running. The get methods
 * return the raw response text. The update and report methods post form fields, with an "action"
 * value that picks the server-side operation, and they drop the reply. Almost every method catches
 * all exceptions and logs them through QuaviNo_Ass1.W2Log, so callers see an empty string, an
 * empty or partial collection, or nothing at all, rather than an exception. There is no shared
 * state: each call builds its own WebClient, process or registry handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Dynamic;
using System.Net;
using System.Text;
using System.Management;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.ServiceProcess;

namespace ZalteTia
{
    /// <summary>
    /// Holds only static methods and no fields, so calls do not depend on each other and can be
    /// made in any order or repeated.
    /// </summary>
    class General
    {
        /// <summary>
        /// Decides from a status code and an hour count whether something is due. Statuses "0" and
        /// "1" are always due, and "2" to "8" need Hours strictly above 1, 4, 24, 48, 168 (7 days),
        /// 720 (30 days) or 1440 (60 days). Any other status is never due.
        /// </summary>
        public static bool checkCondition(dynamic status,long Hours)
        {
            bool isDue = false;
            // Worked case: status "5" with Hours 48 gives false because 48 is not greater than 48,
            // while Hours 49 gives true. Status "2" with Hours 1 is still false.
            if (status == "0" || status == "1" || (status == "2" && Hours > 1) || (status == "3" && Hours > 4) || (status == "4" && Hours > 24) || (status == "5" && Hours > 48) || (status == "6" && Hours > 168) || (status == "7" && Hours > 720) || (status == "8" && Hours > 1440))
            {
                isDue = true;
            }
            return isDue;
        }

        public static string getmainversion()
        {
            string result = "";
            try
            {
                // Every network call in this class goes to this same server script, and the action
                // query parameter or form field selects what it does.
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getmainversion";
                using (WebClient wc = new WebClient())
                {
                    // UploadString(uri, "GET") sends a POST whose body is the text "GET" (the data
                    // argument, not the method). Any failure is logged and "" is
                    // returned, so callers cannot tell an error from an empty reply.
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }
        public static void uploaddebug(string serialnumber)
        {
        }
        /// <summary>
        /// Reports the client version for a serial number and returns the server's reply, or "" if
        /// the request throws.
        /// </summary>
        public static string updatezipcversion(string serialnumber, string ezipcversion)
        {
            string result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var data = new NameValueCollection();
                data.Add("action", "updatezipcversion");
                data.Add("serialnumber", serialnumber);
                data.Add("ezipcversion", ezipcversion);

                // UploadValues sends the collection as an application/x-www-form-urlencoded POST
                // body, so action, serialnumber and ezipcversion arrive as form fields, not in the
                // query string.
                var response = wb.UploadValues(apiAddress, method, data);
                // The reply bytes are always decoded as UTF-8, whatever charset the server
                // declares.
                result = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error updatezipcversion - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Thin wrapper over File.Exists, which returns false instead of throwing for a null, empty
        /// or invalid path and for a path the process cannot access.
        /// </summary>
        public static bool checkfile(string filename)
        {
            bool exists = false;
            if (File.Exists(filename))
            {
                exists = true;
            }
            return exists;
        }
        /// <summary>
        /// Writes json to filename only when no file exists there yet. Any IO error is logged and
        /// swallowed, so the caller cannot tell whether the file was written.
        /// </summary>
        public static void makefile(string filename, string json)
        {
            try
            {
                // An existing file is never overwritten or appended to, so calling again with new
                // json leaves the old content in place.
                if (!File.Exists(filename))
                {
                    using (FileStream fs = File.Create(filename))
                    {
                        // Encoding.GetBytes does not emit the preamble, so the bytes written carry
                        // no byte-order mark even though the encoding was created with one
                        // enabled.
                        byte[] content = new UTF8Encoding(true).GetBytes(json);
                        fs.Write(content, 0, content.Length);
                    }
                }
            }catch(Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fetches the counts reply as raw text. An empty string means either an empty reply or a
        /// logged failure.
        /// </summary>
        public static string getCount()
        {
            var result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getcounts";
                using (WebClient wc = new WebClient())
                {
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }
        public static string getproblemdetail(string SerialNumber, string problemCode)
        {
            var result = "";
            try
            {
                // SerialNumber and problemCode are concatenated into the query without
                // URL-encoding, so a value containing '&', '#' or spaces changes the query the
                // server receives.
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getproblemdetail&SerialNumber=" + SerialNumber + "&problemCode=" + problemCode;
                using (WebClient wc = new WebClient())
                {
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
                
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Fetches the version recorded for this serial number and customer id, as raw text, or ""
        /// on failure. The query values are not escaped.
        /// </summary>
        public static string getuserversion(string SerialNumber, string custid)
        {
            var result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getuserversion&SerialNumber=" + SerialNumber + "&custid=" + custid;
                using (WebClient wc = new WebClient())
                {
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Lists the files in the current user's Startup folder as a dictionary whose key and value
        /// are both the full path.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUpFolder()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            try
            {
                // GetFiles returns only files directly in the folder, not subfolders, and it
                // returns full paths because the folder path passed in is absolute.
                var filePaths = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Startup));
                foreach (var file in filePaths)
                {
                        // Paths in one directory are unique, so Add cannot hit a duplicate key. If
                        // enumeration throws partway, the caller gets whatever was added before
                        // the exception.
                        ret.Add(file, file);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Same as getCurrentStartUpFolder, but for the all-users Startup folder.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUpFolder1()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            try
            {
                var filePaths = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup));
                foreach (var file in filePaths)
                {
                    ret.Add(file, file);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Runs netstat and turns each TCP or UDP row into a Ports entry holding ip, port, process
        /// name and PID. The stationid, custID and SerialNumber fields that updateezipcports posts
        /// are left unset here.
        /// </summary>
        public static Dictionary<string, dynamic> getPortList()
        {
            Dictionary<string, dynamic> ret = new Dictionary<string, dynamic>();
            try
            {


                using (var p = new Process())
                {
                    var ps = new ProcessStartInfo();
                    // -a lists all connections and listening ports, -n keeps addresses numeric,
                    // and -o adds the owning process id as the last column.
                    ps.Arguments = "-a -n -o";
                    ps.FileName = "netstat.exe";
                    ps.UseShellExecute = false;
                    ps.WindowStyle = ProcessWindowStyle.Hidden;
                    ps.RedirectStandardInput = true;
                    ps.RedirectStandardOutput = true;
                    ps.RedirectStandardError = true;

                    p.StartInfo = ps;
                    p.Start();

                    StreamReader stdOutput = p.StandardOutput;
                    StreamReader stdError = p.StandardError;

                    // Standard output is read to its end first and then standard error. Both go
                    // into one text, so any error text is parsed as rows too and simply fails the
                    // protocol check.
                    string content = stdOutput.ReadToEnd() + stdError.ReadToEnd();
                    string exitStatus = p.ExitCode.ToString();
                    //Get The Rows

                    string[] rows = Regex.Split(content, "\r\n");
                    // Running index used as the dictionary key, so keys are "0", "1", "2"… in row
                    // order, counting only accepted rows.
                    int count = 0;
                    foreach (string row in rows)
                    {
                        //Split it baby
                        string[] tokens = Regex.Split(row, "\\s+");
                        if (tokens.Length > 4)
                        {
                            // Header lines such as "Proto Local Address …" and blank lines fail
                            // this test and are skipped.
                            if (tokens[1].Equals("UDP") || tokens[1].Equals("TCP"))
                            {
                                string localAddress = Regex.Replace(tokens[2], @"\[(.*?)\]", "1.1.1.1");

                                string ip = localAddress.Split(':')[0];
                                string port = localAddress.Split(':')[1];
                                // UDP rows have no state column, so their PID sits one column
                                // earlier than in TCP rows. A PID that does not parse throws,
                                // which ends the whole loop, and the caller gets the entries
                                // collected so far.
                                string processName = tokens[1] == "UDP" ? LookupProcess(Convert.ToInt32(tokens[4])) : LookupProcess(Convert.ToInt32(tokens[5]));
                                string pid = tokens[1] == "UDP" ? tokens[4] : tokens[5];
                                var portEntry = new Ports();
                                portEntry.ip_address = ip;
                                portEntry.port_number = port;
                                portEntry.process_name = processName;
                                portEntry.P_ID = pid;
                                ret.Add(count.ToString(), portEntry);
                                count += 1;
                            }
                        }
                    }
                }
            }catch(Exception ex)
            {
                // Any failure, including netstat missing or a malformed row, is only logged, and
                // the partly filled dictionary is returned.
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return ret;
        }

        /// <summary>
        /// Resolves a PID to its process name. It returns "-" when the lookup throws, for example
        /// when the process exited between the netstat snapshot and this call or cannot be
        /// inspected.
        /// </summary>
        public static string LookupProcess(int pid)
        {
            string procName = "";
            try
            {
                procName = Process.GetProcessById(pid).ProcessName;
            }
            catch (Exception) { procName = "-"; }
            return procName;
        }
        
       
        /// <summary>
        /// Reads the machine-wide Run key and returns value name → command text. On 64-bit Windows,
        /// registry redirection for the process's bitness decides which physical key this path
        /// opens.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            try
            {
                // OpenSubKey returns null when the key is absent. The following GetValueNames then
                // throws, and the catch returns an empty dictionary.
                using (var startupKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    // Only REG_SZ values are kept. REG_EXPAND_SZ and other kinds are filtered out,
                    // so entries stored as expandable strings do not appear.
                    dictionary = startupKey.GetValueNames()
                        .Where(valueName => startupKey.GetValueKind(valueName) == RegistryValueKind.String)
                        .ToDictionary(valueName => valueName, valueName => startupKey.GetValue(valueName).ToString());
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return dictionary;
        }

        /// <summary>
        /// Reads the 32-bit view of the machine-wide Run key explicitly through the WOW6432Node
        /// path. It uses the same filtering and the same empty-on-failure behaviour as
        /// getCurrentStartUp.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp1()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            try
            {
                using (var startupKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run"))
                {
                    dictionary = startupKey.GetValueNames()
                        .Where(valueName => startupKey.GetValueKind(valueName) == RegistryValueKind.String)
                        .ToDictionary(valueName => valueName, valueName => startupKey.GetValue(valueName).ToString());
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return dictionary;
        }

        /// <summary>
        /// Reads the current user's Run key. The values belong to whichever account the process
        /// runs as.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp2()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            try
            {
                using (var startupKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    dictionary = startupKey.GetValueNames()
                        .Where(valueName => startupKey.GetValueKind(valueName) == RegistryValueKind.String)
                        .ToDictionary(valueName => valueName, valueName => startupKey.GetValue(valueName).ToString());
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return dictionary;
        }

        /// <summary>
        /// Opens the same current-user Run key as getCurrentStartUp2, so both return the same
        /// entries.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp3()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            try
            {
                using (var startupKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    dictionary = startupKey.GetValueNames()
                        .Where(valueName => startupKey.GetValueKind(valueName) == RegistryValueKind.String)
                        .ToDictionary(valueName => valueName, valueName => startupKey.GetValue(valueName).ToString());
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
            return dictionary;
        }

        /// <summary>
        /// Queries WMI Win32_Printer. Unlike the other methods it has no try/catch, so WMI or
        /// permission errors reach the caller.
        /// </summary>
        public static List<dynamic> getPrinters()
        {
            List<dynamic> ret = new List<dynamic>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            var printers = searcher.Get();             
            foreach (ManagementObject printer in printers)
            {
                // Each item is the raw ManagementObject, so callers read properties by WMI name,
                // such as printer["Name"], through the dynamic element.
                ret.Add(printer);                 
            }
            return ret;
        }

        /// <summary>
        /// Reports whether a remote-desktop client process is running, together with user idle
        /// minutes, to the server. The reply is discarded and failures are only logged.
        /// </summary>
        public static void anydeskStatus(string anydeskid, string custid, string ezipcversion, string SerialNumber)
        {
            try
            {
                bool anydeskRunning = false;
                // Counts as running if any process is named "anydesk", or failing that
                // "AnyDeskMSI"; otherwise it is false.
                if (Process.GetProcessesByName("anydesk").Length == 0)
                {
                    anydeskRunning = false;
                    if (Process.GetProcessesByName("AnyDeskMSI").Length != 0)
                    {
                        anydeskRunning = true;
                    }
                }
                else
                {
                    anydeskRunning = true;
                }
                // TotalMinutes is fractional, so 90 seconds idle gives 1.5.
                TimeSpan idleTime = InputTimer.GetInputIdleTime();
                 double minutesIdle = idleTime.TotalMinutes;
                // bool.ToString yields "True"/"False". The double is formatted with the current
                // culture, so 1.5 can be sent as "1,5" on some locales. None of the values are
                // URL-escaped.
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=updateAnydeskStatus&anydeskid=" + anydeskid + "&custid=" + custid + "&anydeskstatus=" + anydeskRunning.ToString() + "&ezipcversion=" + ezipcversion + "&minutesIdle=" + minutesIdle.ToString() + "&SerialNumber=" + SerialNumber;
                WebClient wsClient = new WebClient();
                 // Unlike the other reads, this one issues a real GET through DownloadString.
                 var result = wsClient.DownloadString(apiAddress);
            }catch(Exception ex)
            {
                QuaviNo_Ass1.W2Log("error " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Sends the running state of the process named "bdservicehost" and a days-left value to
        /// the server, with bitdefenderdata as the request body.
        /// </summary>
        public static void BitdefenderStatus(string SerialNumber, string custid, string bitdefenderdata)
        {
            try
            {
                bool bitdefenderRunning = false;
                if (Process.GetProcessesByName("bdservicehost").Length == 0)
                {
                    bitdefenderRunning = false;
                }
                else
                {
                    bitdefenderRunning = true;
                }
                var tmpdaysleft = "0";
                // An empty bitdefenderdata sends days-left "0" and an empty POST body. A non-empty
                // value must be JSON with a DaysLeft property.
                if (bitdefenderdata != "")
                {
                    // Malformed JSON throws here, before any request is built, so nothing is sent
                    // and only a log line is written.
                    dynamic bitdefenderInfo = JsonConvert.DeserializeObject(bitdefenderdata);
                    tmpdaysleft = bitdefenderInfo["DaysLeft"];
                }
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=updateBitdefender&SerialNumber=" + SerialNumber + "&custid=" + custid + "&bitdefenderstatus=" + bitdefenderRunning.ToString() + "&bitdefenderdaysleft=" + tmpdaysleft;
                using (WebClient wsClient = new WebClient())
                {
                    // The status fields travel in the query string while the original JSON text is
                    // the POST body, so the server gets both the summary and the full data.
                    var result = wsClient.UploadString(new Uri(apiAddress), "POST", bitdefenderdata);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Fetches the user settings for this serial number and customer as raw text, or "" on
        /// failure.
        /// </summary>
        public static string getusersettings(string SerialNumber, string custid)
        {
            var result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getusersettings&SerialNumber=" + SerialNumber + "&custid=" + custid;

                using(WebClient wc = new WebClient())
                {
                    // Labels the short request body as form-encoded.
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
                
            }catch(Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Same pattern as getusersettings, for the checklist settings. It returns raw text or ""
        /// on failure.
        /// </summary>
        public static string getchecklistsettings(string SerialNumber, string custid)
        {
            var result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getchecklistsettings&SerialNumber=" + SerialNumber + "&custid=" + custid;
                using (WebClient wc = new WebClient())
                {
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Fetches messages for one task id as raw text. The id is appended unescaped, and "" is
        /// returned on failure.
        /// </summary>
        public static string getprocessormessages(string taskid)
        {
            var result = "";
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp?action=getprocessormessages&taskid=" + taskid;
                using (WebClient wc = new WebClient())
                {
                    result = wc.UploadString(new Uri(apiAddress), "GET");
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error - " + ex.ToString(), false);
            }
            return result;
        }

        /// <summary>
        /// Posts every threshold and flag from userSettings as form fields named as the server
        /// expects. The reply is read but not returned, so the caller only learns of failure from
        /// the log.
        /// </summary>
        public static void updateusersettings(UserSettings userSettings)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var data = new NameValueCollection();
                data.Add("action", "updateusersettings");
                data.Add("stationid", userSettings.stationid);
                data.Add("custid", userSettings.custID);
                data.Add("cputmp", userSettings.cputmp);
                data.Add("hddtmp", userSettings.hddtmp);
                data.Add("freespacec", userSettings.freespacec);
                data.Add("freespaced", userSettings.freespaced);
                data.Add("freespacee", userSettings.freespacee);
                data.Add("lang", userSettings.lang);
                data.Add("antivirus", userSettings.antivirus);
                data.Add("restore", userSettings.restore);
                data.Add("autoupdate", userSettings.autoupdate);
                data.Add("officestatus", userSettings.officestatus);
                data.Add("osstatus", userSettings.osstatus);
                data.Add("SerialNumber", userSettings.SerialNumber);
                data.Add("bluscreen", userSettings.bluscreen);
                data.Add("processorlimit", userSettings.processorlimit);
                data.Add("ramlimit", userSettings.ramlimit);
                // Each field value goes in as stored on the object. Null properties reach
                // UploadValues unchanged because, unlike some later methods, no "?? \"\"" fallback
                // is applied here.
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error updateusersettings - " + ex.ToString(), false);
            }
        }
        /// <summary>
        /// Posts the machine inventory record, covering hardware, network, OS and security fields,
        /// as one form submission with action "updateezipcrecords". The reply is ignored and errors
        /// are logged.
        /// </summary>
        public static void updateezipcrecords(QuavotraRecords ezipcrecords)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";

                var data = new NameValueCollection();
                data.Add("action", "updateezipcrecords");
                data.Add("stationid", ezipcrecords.stationid);
                data.Add("custid", ezipcrecords.custID);
                data.Add("OS", ezipcrecords.OS);
                data.Add("cName", ezipcrecords.cName);
                data.Add("PcName", ezipcrecords.PcName);
                data.Add("IP", ezipcrecords.IP);
                data.Add("CPUNAME", ezipcrecords.CPUNAME);
                data.Add("TotalRamSlots", ezipcrecords.TotalRamSlots);
                data.Add("TotalRam", ezipcrecords.TotalRam);
                data.Add("HDD", ezipcrecords.HDD);
                data.Add("AssVer", ezipcrecords.AssVer);
                data.Add("UpDatetime", ezipcrecords.UpDatetime);
                data.Add("FireWall", ezipcrecords.FireWall);
                data.Add("SysRestore", ezipcrecords.SysRestore);
                data.Add("AntiVResult", ezipcrecords.AntiVResult);
                data.Add("myip", ezipcrecords.myip);
                data.Add("netcon", ezipcrecords.netcon);
                data.Add("SerialNumber", ezipcrecords.SerialNumber);
                data.Add("Manufacturer", ezipcrecords.Manufacturer);
                data.Add("Videocard", ezipcrecords.Videocard);
                data.Add("WorkGroup", ezipcrecords.WorkGroup);
                data.Add("Motherboard", ezipcrecords.Motherboard);
                data.Add("Ram", ezipcrecords.Ram);
                data.Add("NetSpeed", ezipcrecords.NetSpeed);
                data.Add("RouterIP", ezipcrecords.RouterIP);
                data.Add("uploadspeed", ezipcrecords.uploadspeed);
                data.Add("downloadspeed", ezipcrecords.downloadspeed);
                data.Add("cpu", ezipcrecords.cpu);
                data.Add("memory", ezipcrecords.memory);
                data.Add("operationSystemActivated", ezipcrecords.operationSystemActivated);
                data.Add("ComputerType", ezipcrecords.ComputerType);
                data.Add("Bios", ezipcrecords.Bios);
                data.Add("BatteryInfo", ezipcrecords.BatteryInfo);
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Posts one printer's attributes as a form. Only IsLocal gets an empty-string fallback for
        /// null.
        /// </summary>
        public static void updateezipccomponents(Printer printer)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var windowsHebrew = Encoding.GetEncoding(1255);
                var dosHebrew = Encoding.GetEncoding(862);
                var data = new NameValueCollection();
                data.Add("action", "updateezipccomponents");
                data.Add("stationid", printer.stationid);
                data.Add("custid", printer.custID);
                data.Add("printer_type", printer.printer_type);
                data.Add("IsShared", printer.IsShared);
                data.Add("IsLocal", printer.IsLocal??"");
                data.Add("IsDefault", printer.IsDefault);
                data.Add("Capabilities", printer.Capabilities);
                data.Add("IsNetwork", printer.IsNetwork);
                data.Add("serialnumber", printer.SerialNumber);
                data.Add("name", printer.name);
                data.Add("BidirectionalEnabled", printer.BidirectionalEnabled);
                // Sets the WebClient's text encoding to code page 1255. The reply below is still
                // decoded as UTF-8, because that decoding is explicit and does not use this
                // property.
                wb.Encoding = Encoding.GetEncoding("windows-1255");
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }
        /// <summary>
        /// Posts only the serial number with action "updatechecklistsettings". It returns nothing
        /// and ignores the reply.
        /// </summary>
        public static void updatechecklistsettings(string SerialNumber)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var windowsHebrew = Encoding.GetEncoding(1255);
                var dosHebrew = Encoding.GetEncoding(862);
                var data = new NameValueCollection();
                data.Add("action", "updatechecklistsettings");
                data.Add("serialnumber", SerialNumber);
               
                wb.Encoding = Encoding.GetEncoding("windows-1255");
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }
        /// <summary>
        /// Posts one port entry. Entries built by getPortList must have stationid, custID and
        /// SerialNumber filled in before this call, or those fields go out as null.
        /// </summary>
        public static void updateezipcports(Ports ports)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var windowsHebrew = Encoding.GetEncoding(1255);
                var dosHebrew = Encoding.GetEncoding(862);
                var data = new NameValueCollection();
                data.Add("action", "updateezipcports");
                data.Add("stationid", ports.stationid);
                data.Add("custid", ports.custID);
                data.Add("ip_address", ports.ip_address);
                data.Add("port_number",ports.port_number);
                // LookupProcess never returns null, so this fallback only applies to entries whose
                // process_name was never set.
                data.Add("process_name",ports.process_name??"");
                data.Add("P_ID", ports.P_ID);
                data.Add("serialnumber", ports.SerialNumber);
                wb.Encoding = Encoding.GetEncoding("windows-1255");
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }
        /// <summary>
        /// Posts one startup entry. Only startup_for gets an empty-string fallback, and the other
        /// fields are sent as stored.
        /// </summary>
        public static void updateezipcstartupprograms(StartupPrograms startupprograms)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var windowsHebrew = Encoding.GetEncoding(1255);
                var dosHebrew = Encoding.GetEncoding(862);
                var data = new NameValueCollection();
                data.Add("action", "updateezipcstartupprograms");
                data.Add("stationid", startupprograms.stationid);
                data.Add("custid", startupprograms.custID);
                data.Add("startup_type", startupprograms.startup_type);
                data.Add("startup_path", startupprograms.startup_path);
                data.Add("startup_for",startupprograms.startup_for??"");
                data.Add("serialnumber", startupprograms.SerialNumber);
                data.Add("name", startupprograms.name);
                wb.Encoding = Encoding.GetEncoding("windows-1255");
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }

        /// <summary>
        /// Reports a problem for a station to the server with action "reportonlineat". Errors are
        /// logged and the reply is discarded.
        /// </summary>
        public static void reportonlineat(Problems problems)
        {
            try
            {
                var apiAddress = @"https://crm.support.example/hazat_mahir/ezipcapi.asp";
                var wb = new WebClient();
                var method = "POST";
                var windowsHebrew = Encoding.GetEncoding(1255);
                var dosHebrew = Encoding.GetEncoding(862);
                var stationName = problems.stationame;
                // GetBytes throws on a null stationame, which aborts the report before any request
                // is sent, so a problem without a station name ends up only in the log.
                var nameBytes = dosHebrew.GetBytes(stationName);
                var data = new NameValueCollection();
                data.Add("action", "reportonlineat");
                data.Add("stationid", problems.stationid);
                data.Add("custid", problems.custID);
                data.Add("stationame", problems.stationame);
                data.Add("problemdesc", problems.problemdesc);
                data.Add("emailsendflag", problems.emailsendflag.ToString()??"");
                data.Add("problemcode", problems.problemcode);
                data.Add("pcval", problems.pcval);
                data.Add("taskid", problems.taskid);
                data.Add("serialnumber", problems.SerialNumber);
                // sendtype is always posted as "0" from this method, whatever the Problems record
                // holds.
                data.Add("sendtype", "0");
                wb.Encoding = Encoding.GetEncoding("windows-1255");
                var response = wb.UploadValues(apiAddress, method, data);
                var responseInString = Encoding.UTF8.GetString(response);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + ex.ToString(), false);
            }
        }

    }
}
