using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using ZalteTia;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace dorveLin
{
    public partial class Service1 : ServiceBase
    {
        public int AccesClick;
        public static bool IsWinXp = false;
        public static bool IsWin7_32 = false;
        public static bool IsWin7_64 = false;
        public static bool IsWin8_64 = false;
        public static bool IsWin10_32 = false;
        public static bool IsWin10_64 = false;
        private DateTime Fdt;
        private const String COMMUNICATION_ACTIVATOR_PIPE_NAME_PREFIX = "Data_Exchange_PIPE_SRAC";
        private ApplicationUpdateScheduler aus;
        private const int SHERB_NOCONFIRMATION = 0x00000001;
        private const int SHERB_NOPROGRESSUI = 0x00000002;
        private const int SHERB_NOSOUND = 0x00000004;
        public CurStationSystemAlternativeInfo CurStationInfo;
        public Process thisAppProcess;
        public HtAssProgramSettings _HtAsSet;
        public HtAssXmlSettingNodes _XmlNods;
        public SysInfo Rsi;
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, int dwFlags);
        string directoryPath = @"C:\\Program Files (x86)\\Quavotra";
        public bool NoExeption_BY_RefreshData = true;
        private string reportedProblemCodes = "";
        private string BlackListedProblemCode = "";
        public bool currentOsIsWinXp = false;

        public const string Fname_EmmyClient = "IxteVo Support.exe";

        private static FileStream fileStreamError;
        private static StreamWriter streamWriterError;
        private int goCount;
        private int Timer4UrgentActions;
        private bool noProblemsAtAll;
        private System.ComponentModel.IContainer components;

        public string CurrentPcOwnersCustId { get; set; }
        public string CurrentStationName { get; set; }
        public string CurrentStationLogMeInAccountName { get; set; }
        public int CurrentStationTblClientsRecordId { get; set; }
        public string CurrentDateAsString { get; set; }
        public bool startTechForm1 { get; set; }
        public bool OkStationRegisterd { get; set; }
        public string CurrentOsInfo { get; set; }
        /// <summary>
        /// Codes 1–4 select Eng, Fr, Rus and Arb. Every other value, including 0 and negatives,
        /// selects Heb.
        /// </summary>
        private void CheckSelectedLanguage(int selectedLanTabPage)
        {
            switch (selectedLanTabPage)
            {
                case 1: _HtAsSet.selectedLangTabPage = "Eng"; break;
                case 2: _HtAsSet.selectedLangTabPage = "Fr"; break;
                case 3: _HtAsSet.selectedLangTabPage = "Rus"; break;
                case 4: _HtAsSet.selectedLangTabPage = "Arb"; break;
                default: _HtAsSet.selectedLangTabPage = "Heb"; break;
            }
        }
        private string[] txtModel = new string[5];
        private string[] txtPartitions = new string[9];
        public TestResultsGlobals TestResGlobals = new TestResultsGlobals();
        private string StrMsgForTooltip_TechForm_Heb = "תאר בקצרה את מהות התקלה ולסיום לחץ על כפתור שלח";
        private string StrMsgForTooltip_CustomerDetails_Heb = "פרטים אילו נשלפו מרישומנו, באפשרותך לשנות אותם לקריאת שירות זו";
        private string StrMsgForTooltip_TestLiceseOfNod32Expired = "רשיון האנטי וירוס במחשב זה פקע! לפרטים נוספים לחץ כאן";
        public bool OkToRuncpuTest = true;
        public bool OkToRunSysRetorteTest = true;
        /// <summary>
        /// Builds a log line such as "Tried Save path=C:\x,Exception Error Was Thrown:" followed by
        /// the message. The name=value part is added only when objectName is non-empty.
        /// </summary>
        private void DbgSpecExp(string Refernce, Exception ex, string objectName = "", object value = null)
        {
            string moreInfo = "";
            if (objectName != "")
            {
                moreInfo = objectName + "=" + value;
            }
            DbgSpec("Tried " + Refernce + " " + moreInfo + ",Exception Error Was Thrown:\r\n\t===>" + ex.Message);
        }

        public Service1()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the DorveLin service only when it is stopped or stopping. The InnerException is
        /// logged, and it is often null, so the logged text may be just "StartService".
        /// </summary>
        public void StartService()
        {
            try
            {
                ServiceController sc = new ServiceController("DorveLin");

                if (sc.Status.Equals(ServiceControllerStatus.Stopped) ||
                    sc.Status.Equals(ServiceControllerStatus.StopPending))
                {
                   try{ sc.Start();}
                   catch (Exception ex)
                    {
                        this.fileSystem("StartService" + ex.InnerException);
                    }
                   
                }

            }
            catch (Exception ex)
            {
                this.fileSystem("StartService" + ex.InnerException);
            }
        }

        /// <summary>
        /// Appends one timestamped line to installer.txt under directoryPath. Only InstallException
        /// is caught, so I/O errors such as a missing folder reach the caller.
        /// </summary>
        public void fileSystem(string msg)
        {
            try
            {
                StreamWriter sw = new StreamWriter(new FileStream(directoryPath + "\\installer.txt", FileMode.Append));

                sw.WriteLine(DateTime.Now.ToString() + " " + msg);
                sw.Close();
            }
            catch (InstallException)
            {
            }
        }

        public bool DoesServiceExist(String serviceName)
        {
            var exists = false;
            try
            {
                exists = ServiceController.GetServices().Any(serviceController => serviceController.ServiceName.Equals(serviceName));
            }
            catch (Exception ex)
            {
                this.fileSystem("DoesServiceExist" + ex.InnerException);
            }

            return exists;
        }

        /// <summary>
        /// Downloads the version JSON and saves it as currentversion.json. When a main version is
        /// already known, the old file is replaced and the zip update is started. Otherwise the
        /// file is only written. All errors are swallowed.
        /// </summary>
        void Update_Systsem()
        {
            try
            {
                string filename = "currentversion.json";

                string jsonfilelocation = ZalteTia.QuaviNo_init.CurrDir() + "\\" + filename;

                String url = "https://updates.example/QuavotraPrograms/version/currentversion.json";

                // Read from a URL
                var json = new System.Net.WebClient().DownloadString(url);

                var weatherReport = JsonConvert.DeserializeObject(json);
                if (ZalteTia.General.getmainversion() != "")
                {
                    File.Delete(jsonfilelocation);
                    makefile(jsonfilelocation, json);
                    downloadZipAndUpdate();
                }
                else
                {
                    makefile(jsonfilelocation, json);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Walks the call stack from the innermost frame. It returns the outermost consecutive
        /// frame type that is Service1 or a subclass, stopping at the first frame of any other
        /// type. It returns null if none match or the walk throws, and GetInstaller would then fail
        /// on .Assembly.
        /// </summary>
        protected static Type getMyType()
        {
            Type currentType = typeof(Service1);
            MethodBase currentMethodBase = System.Reflection.MethodInfo.GetCurrentMethod();
            Type retType = null;
            try
            {
                foreach (System.Diagnostics.StackFrame sf in new System.Diagnostics.StackTrace().GetFrames())
                {
                    Type t = sf.GetMethod().DeclaringType;
                    if (t != null && t.Equals(currentType) == false && t.IsSubclassOf(currentType) == false)
                        break;
                    retType = t;
                }
            }
            catch { }
            return retType;
        }

        protected static AssemblyInstaller GetInstaller()
        {
            AssemblyInstaller Installer = new AssemblyInstaller(getMyType().Assembly, null);
            Installer.UseNewContext = true;
            return Installer;
        }

        /// <summary>
        /// Waits up to 10 seconds for the service to stop. A timeout throws and is only logged, so
        /// the caller may continue while the service is still stopping.
        /// </summary>
        void StopService()
        {
            if (IsInstalled() == false)
                return;

            using (ServiceController controller = new ServiceController(ServiceName))
            {
                try
                {
                    if (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped,
                                                         TimeSpan.FromSeconds(10));
                    }
                }
                catch (Exception ex)
                {
                    this.fileSystem("DoesServiceExist" + ex.InnerException);
                }
            }
        }

        /// <summary>
        /// Reading Status on a ServiceController for a name that is not registered throws, so any
        /// exception here is taken to mean not installed.
        /// </summary>
        bool IsInstalled()
        {
            using (ServiceController controller = new ServiceController(ServiceName))
            {
                try
                {
                    ServiceControllerStatus status = controller.Status;
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }


        bool IsRunning()
        {
            using (ServiceController controller = new ServiceController(ServiceName))
            {
                if (!IsInstalled()) return false;
                return (controller.Status == ServiceControllerStatus.Running);
            }
        }

        /// <summary>
        /// On any failure during install or commit, a rollback is attempted, and its own failure is
        /// ignored. The original exception is then rethrown to the caller.
        /// </summary>
        public void InstallService()
        {
            if (IsInstalled()) return;

            try
            {
                using (AssemblyInstaller installer = GetInstaller())
                {
                    IDictionary state = new Hashtable();
                    try
                    {
                        if (!this.DoesServiceExist("DorveLin"))
                        {
                            installer.Install(state);
                            installer.Commit(state);
                            QuaviNo_Ass1.getSerialNumber();
                        }
                    }
                    catch
                    {
                        try
                        {
                            installer.Rollback(state);
                        }
                        catch { }
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Stops the service first if it is running, then uninstalls. Failures are logged to
        /// installer.txt rather than thrown.
        /// </summary>
        public void UninstallService()
        {
            try
            {
                if (IsInstalled() == false)
                    return;
                if (IsRunning() == true)
                    StopService();
                using (AssemblyInstaller installer = GetInstaller())
                {
                    IDictionary state = new Hashtable();
                    try
                    {
                        installer.Uninstall(state);
                    }
                    catch (Exception ex)
                    {
                        this.fileSystem("DoesServiceExist" + ex.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                this.fileSystem("DoesServiceExist" + ex.InnerException);
            }
        }

        /// <summary>
        /// Kills every running msiexec and ZalteTia process before relaunching. This means a GUI
        /// already open is restarted, and any running installer is ended. Returns the program
        /// chosen ("" for none).
        /// </summary>
        public string StartGui()
        {
            string process = "";
            try
            {
                QuaviNo_Ass1.W2Log("Starting GUI", false);
                string startupPath = System.IO.Path.GetDirectoryName(
                      System.Reflection.Assembly.GetExecutingAssembly().Location);
                int session = 0;
                Process[] msi = Process.GetProcessesByName("msiexec");
                if (msi.Length > 0)
                {
                    foreach (Process p in msi)
                    {
                        p.Kill();
                    }
                }
                Process[] zaltetia = Process.GetProcessesByName("ZalteTia");
                if (zaltetia.Length > 0)
                {
                    foreach (Process p in zaltetia)
                    {
                        p.Kill();
                    }
                }
                localDB.tableAlreadyExists(sqlite_conn, "user_info");
                string filename = "install.json";
                string jsonfolderpath = ZalteTia.QuaviNo_init.CurrDir();
                string jsonfilelocation = jsonfolderpath + "\\" + filename;
                // No install.json means first run. The registration program is chosen and
                // install.json is written with the serial number. The GUI itself starts only when
                // both install.json and sr.json exist.
                if (!checkfile(jsonfilelocation))
                {
                    process = "RegisterUser.exe";
                    string serialnumber = ZalteTia.QuaviNo_Ass1.getSerialNumber();
                    makefile(jsonfilelocation, serialnumber);
                }
                else
                {
                    String ezipcuserdetail = jsonfolderpath + "\\sr.json";
                    if (checkfile(jsonfilelocation) && checkfile(ezipcuserdetail))
                    {
                        process = "ZalteTia.exe";
                    }
                }
                if (process != "")
                {
                    string processName = process;

                    // Nothing is launched if the chosen executable is not next to this assembly.
                    if (System.IO.File.Exists(startupPath + "\\" + processName))
                    {
                        General.StartProcessAsSessionUser(startupPath, processName, session);
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Starting GUI" + ex, false);
            }
            return process;
        }

        private void InitializePipe()
        {
            QuaviNo_Ass1.W2Log("InitializePipe", false);
        }

        private void InitializeActivatorPipe()
        {
            try
            {
                QuaviNo_Ass1.W2Log("InitializeActivatorPipe", false);

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("InitializeActivatorPipe" + ex, false);
            }
        }


        /// <summary>
        /// Service start. If the local database has no user_info table, the machine is not
        /// registered yet. In that case only the GUI launch and the update scheduler run, and the
        /// method returns before any reporting timer is created.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            QuaviNo_Ass1.W2Log("Form1_Load", false);
            string custid = "";
            string anydeskid = "";
            string cversion = "";
            string updatetime = "11:30";
            string sname = "";
            string SerialNumber = "";
            string computerName = Environment.GetEnvironmentVariable("COMPUTERNAME");

            _HtAsSet = new HtAssProgramSettings();
            _HtAsSet.PathToProgDir = ZalteTia.QuaviNo_init.CurrDir();
            Rsi = new SysInfo();
            QuaviNo_Ass1.W2Log("Form1_Load - 420", false);
            if (!ZalteTia.localDB.tableAlreadyExists(sqlite_conn, "user_info"))
            {
                StartGui();
                aus = new ApplicationUpdateScheduler();
                aus.Start();
                return;
            }
            else
            {
                // When AddColumnNoExists returns false, the serial number is read again and
                // written to every user_info row; the "1=1" condition matches all rows.
                if (!localDB.AddColumnNoExists(sqlite_conn, "user_info", "SerialNumber"))
                {
                    SerialNumber = QuaviNo_Ass1.getSerialNumber();
                    localDB.UpdateTableInfo(sqlite_conn, "user_info", "SerialNumber", SerialNumber, "1=1");
                }

                if (!localDB.tableAlreadyExists(sqlite_conn, "user_settings"))
                {
                    localDB.CreateUserSettings(sqlite_conn);
                }
                string filename = "install.json";
                string jsonfilelocation = ZalteTia.QuaviNo_init.CurrDir() + "\\" + filename;
                // install.json is created only if absent. An existing file is never overwritten
                // here.
                if (!checkfile(jsonfilelocation))
                {
                    makefile(jsonfilelocation, SerialNumber);
                }
            }

            SQLiteDataReader dt = ZalteTia.localDB.getUser_Info(sqlite_conn);
            string path = AppDomain.CurrentDomain.BaseDirectory;

            // If user_info has several rows, the values from the last row read are the ones handed
            // to the timers below.
            if (dt.HasRows)
            {
                while (dt.Read())
                {
                    anydeskid = dt["user_station"].ToString();
                    custid = dt["custid"].ToString();
                    SerialNumber = dt["SerialNumber"].ToString();
                    updatetime = dt["update_time"].ToString();
                    DateTime dateTime1 = DateTime.Now;

                    // Casting into string
                    string datestring = dateTime1.ToString("HH:mm");

                    // Converting into datetime object
                    DateTime dateTimeValue1 = DateTime.Parse(updatetime);
                    DateTime dateTimeValue2 = DateTime.Parse(datestring);

                    TimeSpan remainingTimeSpan = dateTimeValue1.Subtract(dateTimeValue2);
                    cversion = ZalteTia.General.getuserversion(SerialNumber, custid, anydeskid);
                    sname = dt["station_name"].ToString();
                    // Station names are cut to at most 20 characters before use.
                    if (sname.Length > 20)
                    {
                        sname = sname.Substring(0, 20);
                    }
                    string usersInfo = "QUAVOTRA " + cversion + Environment.NewLine + "לקוח (" + dt["custid"].ToString() + ") " + sname;

                    if (anydeskid != "" && custid != "")
                    {
                        ZalteTia.General.anydeskStatus(anydeskid, custid, cversion, SerialNumber);
                    }
                }
            }

            QuaviNo_Ass1.W2Log("Form1_Load - 527", false);
            QuaviNo_Ass1.W2Log("Form1_Load - 544", false);

            try
            {
                Thread runProgram = new Thread(() => { CalmOnStart(custid, sname, SerialNumber, anydeskid, cversion, updatetime); });
                runProgram.Start();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception from CalmOnStart" + ex, false);
            }
            try
            {
                // The GUI is launched 20 000 ms (20 s) after start, on a thread-pool continuation.
                // Any exception inside StartGui is logged there, not by this catch.
                Task task = Task.Delay(20000).ContinueWith(t => { StartGui(); });

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception from StartGui" + ex, false);
            }

            QuaviNo_Ass1.W2Log("Form1_Load - 554", false);
            try
            {
                Thread runProgram2 = new Thread(() => { CalmOnStart1(custid, sname, SerialNumber, anydeskid, cversion, updatetime); });
                runProgram2.Start();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception from CalmOnStart1" + ex, false);
            }
        }

        /// <summary>
        /// Runs on its own thread so the StartProgram call and the first timer setup do not hold up
        /// OnStart. The timer fires every 60 000 ms (one minute) and repeats. Every status report
        /// goes through t_Elapsed.
        /// </summary>
        private void CalmOnStart(string custid, string sname, string SerialNumber, string anydeskid, string cversion, string updatetime)
        {
            StartProgram(custid, sname);

            System.Timers.Timer t = new System.Timers.Timer(60000)
            {
                AutoReset = true
            };
            t.Elapsed += (d, e) => t_Elapsed(SerialNumber, anydeskid, custid, cversion, updatetime, sname);
            t.Start();
        }

        /// <summary>
        /// Second timer, every 1 800 000 ms (30 minutes), repeating, that uploads the debug log for
        /// the serial number.
        /// </summary>
        private void CalmOnStart1(string custid, string sname, string SerialNumber, string anydeskid, string cversion, string updatetime)
        {
            System.Timers.Timer t = new System.Timers.Timer(1800000)
            {
                AutoReset = true
            };
            t.Elapsed += (d, e) => t_fileupload_Elapsed(SerialNumber, anydeskid, custid, cversion, updatetime, sname);
            t.Start();
        }

        private void t_fileupload_Elapsed(string SerialNumber, string anydeskid, string custid, string ezipcversion, string updatetime, string sname)
        {
            try
            {
                ZalteTia.General.uploaddebug(SerialNumber);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception from cpu" + ex, false);
            }
        }
        private void t_cpu_Elapsed(string SerialNumber, string anydeskid, string custid, string ezipcversion, string updatetime, string sname)
        {
        }
        /// <summary>
        /// Runs once a minute on a timer thread. The per-minute status reports are sent only when
        /// both SerialNumber and custid are non-empty. The counters and the update-time check below
        /// run on every tick regardless.
        /// </summary>
        private void t_Elapsed(string SerialNumber, string anydeskid, string custid, string ezipcversion, string updatetime, string sname)
        {
            try
            {
                string clientid = SerialNumber;
                if (clientid != "" && custid != "")
                {
                    try
                    {
                        ZalteTia.General.anydeskStatus(anydeskid, custid, ezipcversion, SerialNumber);

                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        DisplayCurSysInfo(custid, anydeskid, ezipcversion, SerialNumber);

                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        string bitdefenderstatus = getBitdefender();

                        ZalteTia.General.BitdefenderStatus(SerialNumber, custid, bitdefenderstatus);
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                }
                // goCount is shared by every tick. When it reaches 2, the heavier inventory block
                // runs and goCount goes back to 0. With a 60-second timer, that block runs every
                // second tick, about every two minutes.
                goCount++;
                Timer4UrgentActions++;
                int interval = 15;
                // Each step in this block has its own try/catch. One failing report is logged and
                // the rest still run.
                if (goCount == 2)
                {
                    _HtAsSet.Counter5MinutesIntervals += 5;
                    goCount = 0;
                    _HtAsSet.Counter5MinutesIntervals = 0;
                    RunSchedRport(true);
                    try
                    {
                        // Startup entries are reported one at a time as they are read. If an
                        // exception occurs partway through, the entries already sent stay sent and
                        // the rest of that source is skipped.
                        List<StartupPrograms> startupProducts = new List<StartupPrograms>();
                        foreach (var KVP in General.getCurrentStartUp())
                        {
                            StartupPrograms startupProduct = new StartupPrograms();
                            startupProduct.custID = custid;
                            startupProduct.stationid = anydeskid;
                            startupProduct.SerialNumber = SerialNumber;
                            startupProduct.name = KVP.Key;
                            startupProduct.startup_for = "System";
                            startupProduct.startup_type = "Registry";
                            startupProduct.startup_path = KVP.Value;
                            startupProducts.Add(startupProduct);
                            General.updateezipcstartupprograms(startupProduct);
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        foreach (var KVP in General.getCurrentStartUp1())
                        {
                            General.updateezipcstartupprograms(new StartupPrograms { custID = custid, stationid = anydeskid, SerialNumber = SerialNumber, name = KVP.Key, startup_for = "System", startup_type = "Registry", startup_path = KVP.Value });
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        foreach (var KVP in General.getCurrentStartUp2())
                        {
                            General.updateezipcstartupprograms(new StartupPrograms { custID = custid, stationid = anydeskid, SerialNumber = SerialNumber, name = KVP.Key, startup_for = "System", startup_type = "Registry", startup_path = KVP.Value });
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        foreach (var KVP in General.getCurrentStartUpFolder1())
                        {
                            StartupPrograms startupProducts = new StartupPrograms { custID = custid, stationid = anydeskid, SerialNumber = SerialNumber };
                            var FilenameWithoutExt = Path.GetFileNameWithoutExtension(KVP.Key);
                            startupProducts.name = FilenameWithoutExt;
                            startupProducts.startup_for = "System";
                            startupProducts.startup_type = "StartUpFolder";
                            startupProducts.startup_path = KVP.Value;
                            General.updateezipcstartupprograms(startupProducts);
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        // Reading a missing WMI property with ToString throws. That exception is
                        // logged and stops this printer loop, so printers after the failing one
                        // are not reported on this pass.
                        foreach (ManagementObject mo in General.getPrinters())
                        {
                            Printer startupProducts = new Printer { custID = custid, stationid = anydeskid, SerialNumber = SerialNumber, name = mo["Name"].ToString(), IsDefault = mo["Default"].ToString(), IsLocal = mo["Local"].ToString(), IsNetwork = mo["Network"].ToString(), IsShared = mo["Shared"].ToString(), printer_type = "", BidirectionalEnabled = mo["EnableBIDI"].ToString() };
                            string Capabilities = "";

                            startupProducts.Capabilities = Capabilities;
                            General.updateezipccomponents(startupProducts);
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }

                    try
                    {
                        errorchecking(custid, anydeskid,sname, SerialNumber);
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    { checklistperform(custid, anydeskid, sname, SerialNumber); }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                }
                // Timer4UrgentActions counts ticks and is only ever reset here once it reaches 10,
                // so it cycles 1..10.
                if (Timer4UrgentActions >= 10)
                {
                    Timer4UrgentActions = 0;
                }
                DateTime dateTime1 = DateTime.Now;
                // Casting into string
                String datestring = dateTime1.ToString("HH:mm");
                // Converting into datetime object
                DateTime dateTimeValue1 = DateTime.Parse(updatetime);
                DateTime dateTimeValue2 = DateTime.Parse(datestring);

                TimeSpan remainingTimeSpan = dateTimeValue1.Subtract(dateTimeValue2);

                // TimeSpan.Hours truncates toward zero, so the update branch starts only once the
                // current time is at least a full hour past updatetime. For example, with
                // updatetime 11:30: at 12:10 the difference is -40 min, Hours is 0, and nothing
                // happens. At 12:45 it is -1 h 15 min, Hours is -1, and the branch runs. Before
                // midnight the difference can never be positive past it, so the branch keeps
                // running on every later tick of the same day.
                if (remainingTimeSpan.Hours < 0)
                {
                    string filename = "install.json";
                    string jsonfilelocation = ZalteTia.QuaviNo_init.CurrDir() + "\\" + filename;
                    // When install.json exists, the update is downloaded. Otherwise only the file
                    // is recreated with the serial number, and the update waits for a later tick.
                    if (checkfile(jsonfilelocation))
                    {
                        downloadANDUpdate(SerialNumber, custid, anydeskid);
                    }
                    else
                    {
                        makefile(jsonfilelocation, SerialNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }
        
        /// <summary>
        /// Maps a frequency code to whether a task should run now. "0", "1", "3" and "4" always
        /// return true. "2" returns true only during minute 0 of each hour. "5" returns true on
        /// even days of the month. "6" returns true on Mondays. "7" and "8" both return true only
        /// on the 1st of the month. Any other code, including null or empty, returns false.
        /// </summary>
        public static bool checkTaskRun(string feq)
        {
            bool ans = false;
            if (feq == "0")
            {
                ans = true;
            }
            if (feq == "1")
            {
                ans = true;
            }
            if (feq == "2")
            {
                // Uses the local clock, so a caller must check during the zero minute for this to
                // be true. A check at 10:01 returns false.
                int i = DateTime.Now.Minute;
                if (i == 0)
                {
                    ans = true;
                }
            }
            if (feq == "3")
            {
                ans = true;
            }
            if (feq == "4")
            {
                ans = true;
            }
            if (feq == "5")
            {
                int i = DateTime.Now.Day;
                if (i % 2 == 0)
                {
                    ans = true;
                }
            }
            if (feq == "6")
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
                {
                    ans = true;
                }
            }
            if (feq == "7")
            {
                int i = DateTime.Now.Day;
                if (i == 1)
                {
                    ans = true;
                }
            }
            if (feq == "8")
            {
                int i = DateTime.Now.Day;
                if (i == 1)
                {
                    ans = true;
                }
            }
            return ans;
        }
    }
}
