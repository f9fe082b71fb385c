using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Management;

namespace ZalteTia
{
    /// <summary>
    /// Has no fields, so no call leaves state behind for another. Each method opens its own
    /// WebClient, process or registry handle and can be called in any order.
    /// </summary>
    public class General
    {
        /// <summary>
        /// Maps a frequency code and the hours since an item last ran to "due now". Codes "0" and
        /// "1" are due whatever the hours. Codes "2" to "8" are due only once Hours is strictly
        /// above 1, 4, 24, 48, 168, 720 or 1440 in that order. Any other code is never due.
        /// </summary>
        public static bool checkCondition(dynamic status, Int64 Hours)
        {
            Boolean GetAppStatus = false;
            // Example: status "3" with Hours 4 gives false, because the test is strictly greater;
            // with Hours 5 it gives true. Status "9" matches no clause and stays false whatever
            // Hours is.
            if ((status == "0") || (status == "1") || ((status == "2") && (Hours > 1)) || ((status == "3") && (Hours > 4)) || ((status == "4") && (Hours > 24)) || ((status == "5") && (Hours > 48)) || ((status == "6") && (Hours > 168)) || ((status == "7") && (Hours > 720)) || ((status == "8") && (Hours > 1440)))
            {
                GetAppStatus = true;
            }
            return GetAppStatus;
        }

		/// <summary>
		/// Turns a memory type number, as the caller reads it from the hardware, into a label. Only
		/// 20, 21 and 24 get a DDR generation name.
		/// </summary>
		public static string CheckDDRTypeOf(int memoryTypeValue)
		{
			string result = "";
			switch (memoryTypeValue)
			{
			case 20:
				result = "DDR";
				
				break;
			case 21:
				result = "DDR2";
				
				break;
			case 24:
				result = "DDR3";
				
				break;
			// Example: 5 falls in 1..19 and gives "non-DDR memory"; 0, 22 or any negative number
			// gives "Unknown memory".
			default:
				if (memoryTypeValue >= 1 && memoryTypeValue <= 19)
				{
					result = "non-DDR memory";
					
				}
				else
				{
					result = "Unknown memory";
				}
				break;
			}
			return result;
		}

        /// <summary>
        /// Fetches the main version text from the server with WebClient.UploadString and returns
        /// the reply body unchanged. A network or server failure returns "".
        /// </summary>
        public static string getmainversion()
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getmainversion";

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                // The output is still "" here, so an empty reply and a failed call look the same
                // to the caller.
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }

        }

        /// <summary>
        /// Uploads the local Debug.txt to the server under a name that carries the serial number.
        /// If Debug.txt is absent, the method sends nothing and logs nothing.
        /// </summary>
        public static void uploaddebug(string serialnumber)
        {
            try
            {
                string URI = "https://crm.helpdesk.example/portal/AnyDesk.aspx?uploaddebug=true&nama=&custid=1";

                WebClient client = new WebClient();
                string DebugFilePath = Path.Combine(QuaviNo_init.CurrDir(), "Debug.txt");
                // The copy sits next to Debug.txt as "<serialnumber>_debug.txt", and the upload
                // sends the copy's file name. The original log stays in place and keeps growing.
                string Debugserial = Path.Combine(QuaviNo_init.CurrDir(), serialnumber + "_debug.txt");
                if (File.Exists(DebugFilePath))
                {
                    // Overwrite is on, so a copy left by an earlier call is replaced instead of
                    // making File.Copy throw.
                    File.Copy(DebugFilePath, Debugserial, true);
                    byte[] responseBytes = client.UploadFile(URI, Debugserial);

                    QuaviNo_Ass1.W2Log("\nResponse Received. " + Encoding.ASCII.GetString(responseBytes), false);
                    // The copy is deleted only after a reply comes back. If UploadFile throws,
                    // control jumps to the catch first.
                    File.Delete(Debugserial);
                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error uploaddebug - " + e, false);

            }

        }

        /// <summary>
        /// Posts this station's version under its serial number as form fields and returns the
        /// server's reply decoded as UTF-8, or "" if the post fails.
        /// </summary>
        public static string updatezipcversion(string serialnumber, string ezipcversion)
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                postValue.Add("action", "updatezipcversion");
                postValue.Add("serialnumber", serialnumber);
                postValue.Add("ezipcversion", ezipcversion);

                byte[] response = client.UploadValues(URI, method, postValue);
                // The reply bytes are read as UTF-8 whatever charset the server declares.
                output = Encoding.UTF8.GetString(response);
                return output;
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error updatezipcversion - " + e, false);
                return output;

            }

        }


        /// <summary>
        /// Returns true exactly when File.Exists does, so a path that is missing, empty, null or
        /// unreadable gives false.
        /// </summary>
        public static bool checkfile(string filename)
        {
            Boolean output = false;
            if (File.Exists(filename))
            {
                output = true;
            }
            return output;
        }


        /// <summary>
        /// Writes json to filename only when the file does not exist yet, so an existing file is
        /// never changed. A create or write failure, such as a missing folder, is logged and
        /// dropped.
        /// </summary>
        public static void makefile(string filename, string json)
        {
            try
            {

                // A second call with different json leaves the first content in place.
                if (!File.Exists(filename))
                {
                    // Create the file.
                    using (FileStream fs = File.Create(filename))
                    {
                        byte[] text = new UTF8Encoding(true).GetBytes(json);
                        fs.Write(text, 0, text.Length);
                    }
                }

            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Exception " + e, false);
            }
        }

        /// <summary>
        /// Fetches the server's counts and returns the reply text as is, or "" if the call fails.
        /// </summary>
        public static string getCount()
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getcounts";

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }

        }

        /// <summary>
        /// Fetches the server's detail text for one problem code of one station and returns it
        /// unparsed, or "" on failure. Both arguments go into the query exactly as given.
        /// </summary>
        public static string getproblemdetail(string SerialNumber, string problemCode)
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getproblemdetail&SerialNumber=" + SerialNumber + "&problemCode=" + problemCode;

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }

        }

        /// <summary>
        /// stationid defaults to "", which still sends the parameter, just with no value.
        /// </summary>
        public static string getuserversion(string SerialNumber, string custid, string stationid = "")
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getuserversion&SerialNumber=" + SerialNumber + "&custid=" + custid + "&stationid=" + stationid;

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }

        }

        /// <summary>
        /// Lists the files in the current user's Startup folder. Each full path is both the key and
        /// the value, and because paths in one folder are distinct, Add never meets a duplicate.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUpFolder()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                // If the folder is missing or cannot be read, GetFiles throws; the error is logged
                // and the dictionary is returned with whatever it already held.
                foreach (string filePath in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Startup)))
                {
                    output.Add(filePath, filePath);
                }

            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Lists the same way the all-users (common) Startup folder, with the same empty-on-failure
        /// result.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUpFolder1()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                foreach (string filePath in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup)))
                {
                    output.Add(filePath, filePath);
                }

            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Runs netstat and turns each TCP or UDP row into a Ports object holding the local
        /// address, port, owning PID and process name. The objects are keyed "0", "1", … in row
        /// order.
        /// </summary>
        public static Dictionary<string, object> getPortList()
        {
            Dictionary<string, object> outputResult = new Dictionary<string, object>();

            try
            {
                using (Process P = new Process())
                {
                    // -a lists every connection and listening port, -n keeps addresses numeric,
                    // and -o adds the owning PID. Those numeric addresses and PIDs are what the
                    // parsing below relies on.
                    var PSI = new ProcessStartInfo { Arguments = "-a -n -o", FileName = "netstat.exe", UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                    P.StartInfo = PSI;

                    P.Start();

                    StreamReader SOUTReader = P.StandardOutput;
                    StreamReader SERRReader = P.StandardError;
                    // Both streams are read to their end, so this blocks until netstat has
                    // finished writing. Error text joins the output and is later dropped by the
                    // protocol check.
                    string Content = SOUTReader.ReadToEnd() + SERRReader.ReadToEnd();
                    // The split is on "\r\n" only; blank lines and headers pass through and are
                    // filtered below.
                    string[] Rows = Regex.Split(Content, "\r\n");
                    int rowIndex = 0;
                    foreach (string Row in Rows)
                    {
                        string[] Tokens = Regex.Split(Row, "\\s+");
                        // More than four tokens and a protocol of exactly "TCP" or "UDP" keeps
                        // only connection rows, so title and column header lines never reach the
                        // indexing below.
                        if (Tokens.Length > 4)
                        {
                            if (Tokens[1].Equals("UDP") || Tokens[1].Equals("TCP"))
                            {
                                string strAddr = Regex.Replace(Tokens[2], @"\[(.*?)\]", "1.1.1.1");

                                var hostIp = strAddr.Split(':')[0];
                                var hostPort = strAddr.Split(':')[1];
                                // UDP rows have no state column, so their PID is at index 4; TCP
                                // rows carry a state, which moves the PID to index 5.
                                string getprocessName = Tokens[1] == "UDP" ? LookupProcess(Convert.ToInt32(Tokens[4])) : LookupProcess(Convert.ToInt32(Tokens[5]));
                                string getPID = Tokens[1] == "UDP" ? Tokens[4] : Tokens[5];
                                Ports po = new Ports();
                                po.ip_address = hostIp;
                                po.port_number = hostPort;
                                po.process_name = getprocessName;
                                po.P_ID = getPID;
                                // Keys count only the kept rows, so they run 0, 1, 2, … without
                                // gaps even when other lines were skipped.
                                outputResult.Add(rowIndex.ToString() ?? "", po);
                                rowIndex += 1;
                            }

                        }
                    }
                }


            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return outputResult;
        }

        /// <summary>
        /// Returns the name of the running process with this PID. Returns "-" when no such process
        /// exists, for example because it exited after netstat listed it, or when its name cannot
        /// be read.
        /// </summary>
        public static string LookupProcess(int pid)
        {
            string processName = "";
            try
            {
                processName = Process.GetProcessById(pid).ProcessName;

            }
            catch (Exception)
            {
                processName = "-";
            }
            return processName;
        }

        /// <summary>
        /// Reads the machine-wide Run key and returns value name → command line. A 32-bit process
        /// is redirected by Windows to the WOW6432Node copy of this key.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                // When the key is missing, OpenSubKey returns null, the next call throws, and the
                // catch returns the empty dictionary.
                using (Microsoft.Win32.RegistryKey startupKey =
                       Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                       "SOFTWARE\\Microsoft\\" +
                               "Windows\\CurrentVersion\\Run"))
                {

                    // Only plain string values are kept, so expandable-string and binary entries
                    // are left out. Value names within one key are unique, so ToDictionary meets
                    // no duplicate.
                    output = startupKey.GetValueNames()
                                       .Where(valueName =>
                                          startupKey.GetValueKind(valueName) ==
                                                     Microsoft.Win32.RegistryValueKind.String)
                                       .ToDictionary(valueName => valueName,
                                                     valueName => (string)
                                                          startupKey.GetValue(valueName));
                    // Key is program name, value is path to the program

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Reads the 32-bit programs' machine-wide Run key under WOW6432Node, with the same
        /// filtering and the same empty result when the key is missing.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp1()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                using (Microsoft.Win32.RegistryKey startupKey =
                       Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                       "SOFTWARE\\WOW6432Node\\Microsoft\\" +
                               "Windows\\CurrentVersion\\Run"))
                {

                    output = startupKey.GetValueNames()
                                       .Where(valueName =>
                                          startupKey.GetValueKind(valueName) ==
                                                     Microsoft.Win32.RegistryValueKind.String)
                                       .ToDictionary(valueName => valueName,
                                                     valueName => (string)
                                                          startupKey.GetValue(valueName));
                    // Key is program name, value is path to the program

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Reads the current user's Run key in the same way. It is the hive of the account this
        /// process runs under, not necessarily the account at the console.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp2()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                using (Microsoft.Win32.RegistryKey startupKey =
                       Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                       "SOFTWARE\\Microsoft\\" +
                               "Windows\\CurrentVersion\\Run"))
                {

                    output = startupKey.GetValueNames()
                                       .Where(valueName =>
                                          startupKey.GetValueKind(valueName) ==
                                                     Microsoft.Win32.RegistryValueKind.String)
                                       .ToDictionary(valueName => valueName,
                                                     valueName => (string)
                                                          startupKey.GetValue(valueName));
                    // Key is program name, value is path to the program

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Reads the current user's Run key in the same way as getCurrentStartUp2.
        /// </summary>
        public static Dictionary<string, string> getCurrentStartUp3()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();

            try
            {
                using (Microsoft.Win32.RegistryKey startupKey =
                       Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                       "SOFTWARE\\Microsoft\\" +
                               "Windows\\CurrentVersion\\Run"))
                {

                    output = startupKey.GetValueNames()
                                       .Where(valueName =>
                                          startupKey.GetValueKind(valueName) ==
                                                     Microsoft.Win32.RegistryValueKind.String)
                                       .ToDictionary(valueName => valueName,
                                                     valueName => (string)
                                                          startupKey.GetValue(valueName));
                    // Key is program name, value is path to the program

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
            return output;
        }

        /// <summary>
        /// Returns every Win32_Printer WMI object as it is, for the caller to read properties from.
        /// Nothing here catches, so a WMI failure reaches the caller.
        /// </summary>
        public static List<Object> getPrinters()
        {


            List<Object> outputResult = new List<Object>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");

            foreach (ManagementObject printer in searcher.Get())
            {
                outputResult.Add(printer);
            }
            return outputResult;
        }

        /// <summary>
        /// Reports to the server whether the remote-desktop program is running, under either of its
        /// two process names, along with how long the user has been idle. The reply is not used.
        /// </summary>
        public static void anydeskStatus(string anydeskid, string custid, string ezipcversion, string SerialNumber)
        {
            try
            {
                Boolean AnyDeskStatus = false;
                // The second name is looked up only when no process has the first name; finding
                // either one sets the status to true.
                Process[] anydeskProcesses = Process.GetProcessesByName("anydesk");
                if (anydeskProcesses.Length == 0)
                {
                    AnyDeskStatus = false;
                    Process[] anydeskMsiProcesses = Process.GetProcessesByName("AnyDeskMSI");
                    if (anydeskMsiProcesses.Length != 0)
                    {
                        AnyDeskStatus = true;
                    }
                }
                else
                {
                    AnyDeskStatus = true;
                }
                // Minutes since the last keyboard or mouse input, as InputTimer reports it. The
                // value is sent with its fraction, e.g. 90 seconds gives 1.5.
                TimeSpan idleTime = InputTimer.GetInputIdleTime();
                double minutesIdle = idleTime.TotalMinutes;

                // The bool goes into the query as "True" or "False", and every other value is put
                // in as given.
                string URI = "https://crm.helpdesk.example/portal/api.asp?action=updateAnydeskStatus&anydeskid=" + anydeskid + "&custid=" + custid + "&anydeskstatus=" + AnyDeskStatus + "&ezipcversion=" + ezipcversion + "&minutesIdle=" + minutesIdle + "&SerialNumber=" + SerialNumber;

                WebClient client = new WebClient();
                string stringresult = client.DownloadString(URI);

            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("error " + e, false);
            }
        }

        /// <summary>
        /// Reports whether the antivirus service process is running, plus the days left from the
        /// caller's JSON, and sends that JSON as the request body. Parse and network errors are
        /// logged and dropped.
        /// </summary>
        public static void BitdefenderStatus(string SerialNumber, string custid, string bitdefenderdata)
        {
            try
            {
                Boolean BitdefenderStatus = false;
                Process[] pname = Process.GetProcessesByName("bdservicehost");
                if (pname.Length == 0)
                {
                    BitdefenderStatus = false;
                }
                else
                {
                    BitdefenderStatus = true;
                }

                String bitdefenderdaysleft = "0";
                // With no data the days-left value is "0". Otherwise the JSON is read as a dynamic
                // object, and an absent DaysLeft gives null, which the query then shows as an
                // empty value.
                if (bitdefenderdata != "")
                {
                    dynamic resultObject = JsonConvert.DeserializeObject(bitdefenderdata);
                    bitdefenderdaysleft = resultObject["DaysLeft"];
                }

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=updateBitdefender&SerialNumber=" + SerialNumber + "&custid=" + custid + "&bitdefenderstatus=" + BitdefenderStatus + "&bitdefenderdaysleft=" + bitdefenderdaysleft;

                using (WebClient client = new WebClient())
                {
                    // The raw JSON is posted as the body, so the server receives both the two
                    // summary fields in the query and the full data.
                    string responseString = client.UploadString(new Uri(URI), "POST", bitdefenderdata);
                }


            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
            }
        }

        /// <summary>
        /// Fetches this station's limits as JSON text (errorchecking parses it) and returns "" on
        /// failure. The form content type header goes with the request body.
        /// </summary>
        public static string getusersettings(string SerialNumber, string custid)
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getusersettings&SerialNumber=" + SerialNumber + "&custid=" + custid;

                using (WebClient reqClient = new WebClient())
                {
                    reqClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    output = reqClient.UploadString(new Uri(URI), "GET");
                    return output;
                }


            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }

        }

        /// <summary>
        /// Fetches this station's checklist settings as JSON text, or "" on failure.
        /// </summary>
        public static string getchecklistsettings(string SerialNumber, string custid)
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getchecklistsettings&SerialNumber=" + SerialNumber + "&custid=" + custid;

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }
        }

        /// <summary>
        /// Fetches the messages stored for one task id as text, or "" on failure.
        /// </summary>
        public static string getprocessormessages(string taskid)
        {

            string output = "";
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp?action=getprocessormessages&taskid=" + taskid;

                using (WebClient wb = new WebClient())
                {
                    output = wb.UploadString(new Uri(URI), "GET");
                    return output;

                }
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error - " + e, false);
                return output;

            }
        }

        /// <summary>
        /// Posts every limit in userSettings as one form, one field per property, under the action
        /// "updateusersettings". The reply is read but not used, and failures are only logged.
        /// </summary>
        public static void updateusersettings(UserSettings userSettings)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                postValue.Add("action", "updateusersettings");
                postValue.Add("stationid", userSettings.stationid);
                postValue.Add("custid", userSettings.custID);
                postValue.Add("cputmp", userSettings.cputmp);
                postValue.Add("hddtmp", userSettings.hddtmp);
                postValue.Add("freespacec", userSettings.freespacec);
                postValue.Add("freespaced", userSettings.freespaced);
                postValue.Add("freespacee", userSettings.freespacee);
                postValue.Add("lang", userSettings.lang);
                postValue.Add("antivirus", userSettings.antivirus);
                postValue.Add("restore", userSettings.restore);
                postValue.Add("autoupdate", userSettings.autoupdate);
                postValue.Add("officestatus", userSettings.officestatus);
                postValue.Add("osstatus", userSettings.osstatus);
                postValue.Add("SerialNumber", userSettings.SerialNumber);
                postValue.Add("bluscreen", userSettings.bluscreen);
                postValue.Add("processorlimit", userSettings.processorlimit);
                postValue.Add("ramlimit", userSettings.ramlimit);

                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);


            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error updateusersettings - " + e, false);
            }

        }

        /// <summary>
        /// Posts the station's whole hardware and network record as one form of about thirty
        /// fields. The reply is not used and failures are only logged.
        /// </summary>
        public static void updateezipcrecords(QuavotraRecords ezipcrecords)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                postValue.Add("action", "updateezipcrecords");
                postValue.Add("stationid", ezipcrecords.stationid);
                postValue.Add("custid", ezipcrecords.custID);
                postValue.Add("OS", ezipcrecords.OS);
                postValue.Add("cName", ezipcrecords.cName);
                postValue.Add("PcName", ezipcrecords.PcName);
                postValue.Add("IP", ezipcrecords.IP);
                postValue.Add("CPUNAME", ezipcrecords.CPUNAME);
                postValue.Add("TotalRamSlots", ezipcrecords.TotalRamSlots);
                postValue.Add("TotalRam", ezipcrecords.TotalRam);
                postValue.Add("HDD", ezipcrecords.HDD);
                postValue.Add("AssVer", ezipcrecords.AssVer);
                postValue.Add("UpDatetime", ezipcrecords.UpDatetime);
                postValue.Add("FireWall", ezipcrecords.FireWall);
                postValue.Add("SysRestore", ezipcrecords.SysRestore);
                postValue.Add("AntiVResult", ezipcrecords.AntiVResult);
                postValue.Add("myip", ezipcrecords.myip);
                postValue.Add("netcon", ezipcrecords.netcon);
                postValue.Add("SerialNumber", ezipcrecords.SerialNumber);
                postValue.Add("Manufacturer", ezipcrecords.Manufacturer);
                postValue.Add("Videocard", ezipcrecords.Videocard);
                postValue.Add("WorkGroup", ezipcrecords.WorkGroup);
                postValue.Add("Motherboard", ezipcrecords.Motherboard);
                postValue.Add("Ram", ezipcrecords.Ram);
                postValue.Add("NetSpeed", ezipcrecords.NetSpeed);
                postValue.Add("RouterIP", ezipcrecords.RouterIP);
                postValue.Add("uploadspeed", ezipcrecords.uploadspeed);
                postValue.Add("downloadspeed", ezipcrecords.downloadspeed);
                postValue.Add("cpu", ezipcrecords.cpu);
                postValue.Add("memory", ezipcrecords.memory);
                postValue.Add("operationSystemActivated", ezipcrecords.operationSystemActivated);
                postValue.Add("ComputerType", ezipcrecords.ComputerType);
                postValue.Add("Bios", ezipcrecords.Bios);
                postValue.Add("BatteryInfo", ezipcrecords.BatteryInfo);


                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }

        /// <summary>
        /// Posts one printer's properties as a form. Call it once for each printer the caller wants
        /// recorded.
        /// </summary>
        public static void updateezipccomponents(Printer printer)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                Encoding EncodigHeb = Encoding.GetEncoding("Windows-1255");
                Encoding EncodigHeb1 = Encoding.GetEncoding(862);
                postValue.Add("action", "updateezipccomponents");
                postValue.Add("stationid", printer.stationid);
                postValue.Add("custid", printer.custID);
                postValue.Add("printer_type", printer.printer_type);
                postValue.Add("IsShared", printer.IsShared);
                // A null IsLocal is sent as an empty field.
                postValue.Add("IsLocal", printer.IsLocal ?? "");
                postValue.Add("IsDefault", printer.IsDefault);
                postValue.Add("Capabilities", printer.Capabilities);
                postValue.Add("IsNetwork", printer.IsNetwork);
                postValue.Add("serialnumber", printer.SerialNumber);
                postValue.Add("name", printer.name);
                postValue.Add("BidirectionalEnabled", printer.BidirectionalEnabled);

                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }

        /// <summary>
        /// Posts only the serial number under the given action. With no action passed it sends
        /// "updatechecklistsettings", but callers can pass another server action name through the
        /// same form.
        /// </summary>
        public static void updatechecklistsettings(string SerialNumber, string action = "updatechecklistsettings")
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                Encoding EncodigHeb = Encoding.GetEncoding("Windows-1255");
                Encoding EncodigHeb1 = Encoding.GetEncoding(862);
                postValue.Add("action", action);
                postValue.Add("serialnumber", SerialNumber);

                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }

        /// <summary>
        /// Tells the server that the checklist item settingName was done on this station, so the
        /// item's next run is counted from now.
        /// </summary>
        public static void updatemysettings(string SerialNumber, string settingName)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                postValue.Add("action", "updatemysettings");
                postValue.Add("serialnumber", SerialNumber);
                // The item is named by its setting name as the server knows it, not by a local id.
                postValue.Add("setting_name", settingName);

                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }

        /// <summary>
        /// Whether a checklist item is due. freq is the item's code as checkCondition reads it, and
        /// hr the hours since the item was last done, as the server counts them. Without hr they are
        /// counted from lastupdatetime, and an item never done is due at once. A timeval (a time of
        /// day such as "10:00") holds the item back until that time of the day.
        /// </summary>
        public static bool checkCondition1(dynamic freq, string timeval, string extval, string hr, string lastupdatetime)
        {
            // Hours is whole hours, truncated: a last run 3.9 hours ago counts as 3, so a "3" item
            // (over 4) is still not due.
            Int64 Hours;
            DateTime last, at;
            // The server's count in hr wins whenever it parses as a number, and then
            // lastupdatetime is not read.
            if (!Int64.TryParse(hr, out Hours))
            {
                // A last update time that cannot be parsed, including "", gives Int64.MaxValue,
                // which passes every hour threshold in checkCondition. Codes "0" to "8" are then
                // due; other codes still are not.
                Hours = DateTime.TryParse(lastupdatetime, out last) ? (Int64)(DateTime.Now - last).TotalHours : Int64.MaxValue;
            }
            // The time-of-day gate is checked before frequency. Example: timeval "10:00" at 09:30
            // returns false even when the item is overdue; at 10:00 or later the frequency
            // decides.
            if (timeval != "" && timeval != "undefined" && DateTime.TryParse(timeval, out at) && DateTime.Now.TimeOfDay < at.TimeOfDay)
            {
                return false;
            }
            return checkCondition(freq, Hours);
        }

        /// <summary>
        /// Deletes the registry entries the checklist item names: full paths separated by ',' or ';',
        /// such as "HKEY_CURRENT_USER\Software\Vendor\App". A path naming a key deletes that key
        /// with its subkeys; otherwise its last part is taken as a value of the key above it.
        /// </summary>
        public static void findanddeleteregistry(string value)
        {
            // Hive names are matched case-insensitively, in long or short form for the two most
            // common hives. Any other hive name is rejected below.
            Dictionary<string, Microsoft.Win32.RegistryHive> hives = new Dictionary<string, Microsoft.Win32.RegistryHive>(StringComparer.OrdinalIgnoreCase)
            {
                { "HKEY_LOCAL_MACHINE", Microsoft.Win32.RegistryHive.LocalMachine }, { "HKLM", Microsoft.Win32.RegistryHive.LocalMachine },
                { "HKEY_CURRENT_USER", Microsoft.Win32.RegistryHive.CurrentUser }, { "HKCU", Microsoft.Win32.RegistryHive.CurrentUser },
                { "HKEY_CLASSES_ROOT", Microsoft.Win32.RegistryHive.ClassesRoot }, { "HKEY_USERS", Microsoft.Win32.RegistryHive.Users }
            };
            // Each entry gets its own try, so a failure on one path is logged and the rest are
            // still processed.
            foreach (string entry in value.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    // Example: " HKCU\Software\Vendor\App\ " becomes "HKCU\Software\Vendor\App".
                    // Splitting at the first backslash only gives hive "HKCU" and subkey
                    // "Software\Vendor\App".
                    string path = entry.Trim().Trim('\\');
                    string[] parts = path.Split(new char[] { '\\' }, 2);
                    // A bare hive such as "HKLM" has no second part and is skipped with a log
                    // line, so a whole hive is never targeted.
                    if (parts.Length < 2 || !hives.ContainsKey(parts[0]))
                    {
                        QuaviNo_Ass1.W2Log("findanddeleteregistry: not a registry path " + path, false);
                        continue;
                    }
                    // Default view means a 32-bit process sees the redirected 32-bit registry,
                    // while a 64-bit one sees the native view.
                    Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(hives[parts[0]], Microsoft.Win32.RegistryView.Default);
                    string subKey = parts[1];
                    using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(subKey))
                    {
                        if (key != null)
                        {
                            // The key is only opened as a probe of whether it exists. It is closed
                            // before its tree is deleted, and throwIfMissing is false so a key
                            // that vanished meanwhile does not throw.
                            key.Close();
                            root.DeleteSubKeyTree(subKey, false);
                            QuaviNo_Ass1.W2Log("findanddeleteregistry: deleted key " + path, false);
                            continue;
                        }
                    }
                    // Otherwise the last part is a value name. In the example, "Software\Vendor"
                    // is opened writable and the value "App" is deleted from it. A subkey without
                    // a backslash gives no parent, so nothing is deleted.
                    int cut = subKey.LastIndexOf('\\');
                    using (Microsoft.Win32.RegistryKey parent = cut < 0 ? null : root.OpenSubKey(subKey.Substring(0, cut), true))
                    {
                        // A value that does not exist is passed over silently, with no log line.
                        if (parent != null && parent.GetValue(subKey.Substring(cut + 1)) != null)
                        {
                            parent.DeleteValue(subKey.Substring(cut + 1), false);
                            QuaviNo_Ass1.W2Log("findanddeleteregistry: deleted value " + path, false);
                        }
                    }
                }
                catch (Exception e)
                {
                    QuaviNo_Ass1.W2Log("Error findanddeleteregistry - " + e, false);
                }
            }
        }

        /// <summary>
        /// Writes the checklist item's value into the MicroSIP softphone's settings file,
        /// %APPDATA%\MicroSIP\MicroSIP.ini. The value holds "key=value" lines separated by ';'. Each
        /// replaces the file's line of that key, and a key the file lacks is added under [Settings].
        /// </summary>
        public static void updatemicrosipfile(string value)
        {
            try
            {
                // The settings file lives in the roaming application data of the account running
                // this code.
                string iniPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MicroSIP", "MicroSIP.ini");
                List<string> lines = File.Exists(iniPath) ? File.ReadAllLines(iniPath).ToList() : new List<string>();
                // Separators are ';' and line breaks. Example value "volumeRing=80;denyIncoming=1"
                // gives two pairs, and empty pieces from doubled separators are dropped.
                foreach (string pair in value.Split(new char[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Keys are the text before the first '=', trimmed and compared
                    // case-sensitively. A pair with no '=' uses its whole text as the key.
                    string key = pair.Split('=')[0].Trim();
                    // The first line anywhere in the file with that key is taken, in whatever
                    // section it sits.
                    int at = lines.FindIndex(line => line.Split('=')[0].Trim() == key);
                    if (at >= 0)
                    {
                        // Example: an existing "volumeRing=50" becomes "volumeRing=80"; the pair
                        // replaces the whole line.
                        lines[at] = pair.Trim();
                        continue;
                    }
                    // The header must match "[Settings]" exactly. If it is missing, it is added at
                    // the top of the file, which also covers a file that did not exist.
                    int settings = lines.IndexOf("[Settings]");
                    if (settings < 0)
                    {
                        lines.Insert(0, "[Settings]");
                        settings = 0;
                    }
                    // New keys go right under the header, so several new keys end up in reverse
                    // order: adding a then b leaves b above a.
                    lines.Insert(settings + 1, pair.Trim());
                }
                // Creating the folder first lets the first write succeed on a station where the
                // settings folder does not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(iniPath));
                File.WriteAllLines(iniPath, lines);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error updatemicrosipfile - " + e, false);
            }
        }

        public static void shutdownPC()
        {
            try
            {
                // /s /t 0 shuts Windows down with no delay. The method returns once shutdown.exe
                // has started and does not wait for it.
                Process.Start(new ProcessStartInfo("shutdown.exe", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error shutdownPC - " + e, false);
            }
        }

        public static void restartPC()
        {
            try
            {
                // /r /t 0 restarts at once, started the same way without a window.
                Process.Start(new ProcessStartInfo("shutdown.exe", "/r /t 0") { CreateNoWindow = true, UseShellExecute = false });
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error restartPC - " + e, false);
            }
        }

        /// <summary>
        /// Empties the user's Downloads folder (%USERPROFILE%\Downloads): its files and folders are
        /// deleted and the folder stays. An entry that cannot be deleted is logged and skipped.
        /// </summary>
        public static void deldownloaddir()
        {
            // The folder is found as UserProfile\Downloads, so a Downloads folder moved elsewhere
            // is not the one emptied.
            string downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            if (!Directory.Exists(downloads))
            {
                return;
            }
            // Files are deleted first, then each subfolder with everything under it. Listing
            // errors here are not caught and reach the caller.
            foreach (string file in Directory.GetFiles(downloads))
            {
                try { File.Delete(file); }
                catch (Exception e) { QuaviNo_Ass1.W2Log("Error deldownloaddir - " + e.Message, false); }
            }
            foreach (string dir in Directory.GetDirectories(downloads))
            {
                try { Directory.Delete(dir, true); }
                catch (Exception e) { QuaviNo_Ass1.W2Log("Error deldownloaddir - " + e.Message, false); }
            }
        }

        /// <summary>
        /// Native calls for starting a program in another session. CreateProcessAsUser uses the
        /// Unicode form to match the CharSet below.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern uint WTSGetActiveConsoleSessionId();
        [System.Runtime.InteropServices.DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);
        [System.Runtime.InteropServices.DllImport("userenv.dll", SetLastError = true)]
        static extern bool CreateEnvironmentBlock(out IntPtr environment, IntPtr token, bool inherit);
        [System.Runtime.InteropServices.DllImport("userenv.dll")]
        static extern bool DestroyEnvironmentBlock(IntPtr environment);
        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern bool CreateProcessAsUser(IntPtr token, string application, StringBuilder commandLine, IntPtr processAttributes, IntPtr threadAttributes,
            bool inheritHandles, uint creationFlags, IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr handle);
        /// <summary>
        /// Field order and types follow the native STARTUPINFO layout, and cb is filled with its
        /// marshalled size before the call.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        struct STARTUPINFO
        {
            public int cb;
            public string lpReserved, lpDesktop, lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }
        /// <summary>
        /// Receives the new process's handles and ids; both handles are closed by the caller of
        /// CreateProcessAsUser.
        /// </summary>
        struct PROCESS_INFORMATION
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        /// <summary>
        /// Starts folder\exe in the logged-on user's session, as a service must for a program with a
        /// window: with that user's token and environment on the interactive desktop. Session 0 is
        /// the services' own session, so 0 (or less) means the active console session. Where these
        /// Windows calls are not there (Mono), the program is started as a plain process.
        /// </summary>
        public static void StartProcessAsSessionUser(string folder, string exe, int session)
        {
            string path = Path.Combine(folder, exe);
            try
            {
                // Example: session 3 targets session 3; 0 or -1 asks Windows for the session
                // attached to the physical console.
                uint sessionId = session > 0 ? (uint)session : WTSGetActiveConsoleSessionId();
                IntPtr token, environment;
                // Getting another session's user token normally succeeds only for a service
                // account. On failure, the last Win32 error becomes the logged exception.
                if (!WTSQueryUserToken(sessionId, out token))
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                // The user's environment block is built so the new program sees that user's
                // variables instead of the service's. The result of this call is not checked.
                CreateEnvironmentBlock(out environment, token, false);
                // "winsta0\default" is the interactive desktop, so the program's windows appear to
                // the logged-on user.
                STARTUPINFO startupInfo = new STARTUPINFO { lpDesktop = "winsta0\\default" };
                startupInfo.cb = System.Runtime.InteropServices.Marshal.SizeOf(startupInfo);
                // The path is wrapped in quotes so a folder with spaces stays one argument. It is
                // passed as a StringBuilder because CreateProcessW may write into the command line
                // buffer.
                PROCESS_INFORMATION processInfo;
                // 0x400 is CREATE_UNICODE_ENVIRONMENT, the form CreateEnvironmentBlock gives.
                bool started = CreateProcessAsUser(token, null, new StringBuilder("\"" + path + "\""), IntPtr.Zero, IntPtr.Zero, false, 0x400, environment, folder, ref startupInfo, out processInfo);
                // The error is read at once, because the cleanup calls below could replace the
                // thread's last error.
                int error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                // The environment block and token are released whether or not the start succeeded,
                // before any throw.
                DestroyEnvironmentBlock(environment);
                CloseHandle(token);
                if (!started)
                {
                    throw new System.ComponentModel.Win32Exception(error);
                }
                // The program is not waited on, so its thread and process handles are closed at
                // once; it keeps running.
                CloseHandle(processInfo.hThread);
                CloseHandle(processInfo.hProcess);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // This plain start runs outside any try, so its own failure reaches the caller
                // instead of being logged.
                Process.Start(new ProcessStartInfo(path) { WorkingDirectory = folder });
            }
            catch (Exception e)
            {
                // Token, environment and CreateProcessAsUser failures land here and are logged;
                // the method then returns normally.
                QuaviNo_Ass1.W2Log("Error StartProcessAsSessionUser - " + e, false);
            }
        }

        /// <summary>
        /// Posts one Ports object (one netstat row from getPortList plus the station ids) as a
        /// form.
        /// </summary>
        public static void updateezipcports(Ports ports)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                Encoding EncodigHeb = Encoding.GetEncoding("Windows-1255");
                Encoding EncodigHeb1 = Encoding.GetEncoding(862);
                postValue.Add("action", "updateezipcports");
                postValue.Add("stationid", ports.stationid);
                postValue.Add("custid", ports.custID);
                postValue.Add("ip_address", ports.ip_address);
                postValue.Add("port_number", ports.port_number);
                // A null process name is sent as an empty field.
                postValue.Add("process_name", ports.process_name ?? "");
                postValue.Add("P_ID", ports.P_ID);
                postValue.Add("serialnumber", ports.SerialNumber);

                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }

        /// <summary>
        /// Posts one startup entry: its type, path, user and name, plus station ids.
        /// </summary>
        public static void updateezipcstartupprograms(StartupPrograms startupprograms)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";
                NameValueCollection postValue = new NameValueCollection();
                Encoding EncodigHeb = Encoding.GetEncoding("Windows-1255");
                Encoding EncodigHeb1 = Encoding.GetEncoding(862);
                postValue.Add("action", "updateezipcstartupprograms");
                postValue.Add("stationid", startupprograms.stationid);
                postValue.Add("custid", startupprograms.custID);
                postValue.Add("startup_type", startupprograms.startup_type);
                postValue.Add("startup_path", startupprograms.startup_path);
                // A null startup_for is sent as an empty field.
                postValue.Add("startup_for", startupprograms.startup_for ?? "");
                postValue.Add("serialnumber", startupprograms.SerialNumber);
                postValue.Add("name", startupprograms.name);

                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);
            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }



        /// <summary>
        /// Posts one Problems record to the server as a form. errorchecking calls it once for each
        /// breach found, and a failure is logged without stopping later reports.
        /// </summary>
        public static void reportonlineat(Problems problems)
        {
            try
            {

                string URI = "https://crm.helpdesk.example/portal/api.asp";

                WebClient client = new WebClient();

                string method = "POST";


                NameValueCollection postValue = new NameValueCollection();
                Encoding EncodigHeb = Encoding.GetEncoding("Windows-1255");
                Encoding EncodigHeb1 = Encoding.GetEncoding(862);
                string stationame = problems.stationame;
                byte[] bytes = EncodigHeb1.GetBytes(stationame);
                postValue.Add("action", "reportonlineat");
                postValue.Add("stationid", problems.stationid);
                postValue.Add("custid", problems.custID);
                postValue.Add("stationame", problems.stationame);
                postValue.Add("problemdesc", problems.problemdesc);
                // emailsendflag is sent as text, e.g. errorchecking sets "0".
                postValue.Add("emailsendflag", problems.emailsendflag.ToString() ?? "");
                postValue.Add("problemcode", problems.problemcode);
                postValue.Add("pcval", problems.pcval);
                postValue.Add("taskid", problems.taskid);
                postValue.Add("serialnumber", problems.SerialNumber);
                // sendtype is fixed at "0" for every report sent from here.
                postValue.Add("sendtype", "0");
                client.Encoding = Encoding.GetEncoding("windows-1255");
                byte[] response = client.UploadValues(URI, method, postValue);
                string result = Encoding.UTF8.GetString(response);


            }
            catch (Exception e)
            {
                QuaviNo_Ass1.W2Log("Error Quavotra - " + e, false);
            }

        }





            /// <summary>
        /// Compares this station's thresholds from the server (getusersettings) with the readings
        /// the caller has, and reports each breach with reportonlineat. Temperatures are in °C, free
        /// space in GB; antivirus, restore and autoupdate set to "1" ask for that test to pass.
        /// problemTexts is the caller's DictProblemDescNerrors (description with VAL, problem code).
        /// </summary>
        public static List<Problems> errorchecking(string custid, string anydeskid, string sname, string SerialNumber,
            string cpuTemp, string hddTemp, bool antivirusOk, bool restoreOk, bool autoUpdateOk,
            Dictionary<string, KeyValuePair<string, int>> problemTexts)
        {
            // Breaches are gathered first and sent after all checks, so the returned list holds
            // every breach even if some posts fail.
            List<Problems> found = new List<Problems>();
            string answer = getusersettings(SerialNumber, custid);
            // No reply (or a failed fetch, which also gives "") means no limits, and no tests are
            // run.
            if (string.IsNullOrWhiteSpace(answer))
            {
                return found;
            }
            Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JToken.Parse(answer);
            // The server may answer with one object or an array, in which case only the first
            // element is used. A reply that is not JSON throws out of this method, since nothing
            // here catches.
            UserSettings limits = (token is Newtonsoft.Json.Linq.JArray arr ? arr.First : token).ToObject<UserSettings>();

            // Builds a Problems record from the caller's text for key, with "VAL" replaced by
            // value. A key missing from problemTexts throws KeyNotFoundException.
            void Report(string key, string value)
            {
                KeyValuePair<string, int> text = problemTexts[key];
                found.Add(new Problems { stationame = sname, stationid = anydeskid, custID = custid, SerialNumber = SerialNumber, problemdesc = text.Key.Replace("VAL", value), problemcode = text.Value.ToString(), pcval = value, emailsendflag = "0" });
            }
            // A test is on only when both texts parse as numbers and the limit is above zero.
            // Example: reading "78" and limit "70" is a breach, while limit "0" or "" turns the
            // test off.
            bool Over(string reading, string limit) => double.TryParse(reading, out double r) && double.TryParse(limit, out double l) && l > 0 && r > l;

            if (Over(cpuTemp, limits.cputmp)) Report("CpuTempIsOverLimit", cpuTemp);
            if (Over(hddTemp, limits.hddtmp)) Report("HddTempIsOverLimit", hddTemp);
            // Free-space limits are checked for drives C, D and E only; a drive that is absent or
            // not ready is skipped.
            foreach (KeyValuePair<char, string> drive in new Dictionary<char, string> { { 'C', limits.freespacec }, { 'D', limits.freespaced }, { 'E', limits.freespacee } })
            {
                DriveInfo info = DriveInfo.GetDrives().FirstOrDefault(d => d.IsReady && d.Name.StartsWith(drive.Key + ":"));
                // Example: limit "20" with 12.5 GB free reports "20Gb C". The text carries the
                // limit and drive letter, not the measured space.
                if (info != null && double.TryParse(drive.Value, out double minGb) && minGb > 0 && ConvertionHelper.ConvertBytesToGigabytes(info.AvailableFreeSpace) < minGb)
                    Report("SysDriveSpace", drive.Value + "Gb " + drive.Key);
            }
            // For these three tests the server sends "1" to ask for the check, and the caller's
            // bool says whether the station passed; any other value skips it.
            if (limits.antivirus == "1" && !antivirusOk) Report("AntiV", "0");
            if (limits.restore == "1" && !restoreOk) Report("SysRestore", "0");
            if (limits.autoupdate == "1" && !autoUpdateOk) Report("AutoUpdates", "0");
            // Each breach is sent on its own. reportonlineat logs its failures, so one failed post
            // does not stop the rest.
            foreach (Problems problem in found)
            {
                reportonlineat(problem);
            }
            return found;
        }

    }


}
