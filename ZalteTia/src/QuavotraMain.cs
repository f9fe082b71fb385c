/*
 * Runs a hidden Windows Forms window whose tray icon shows this PC's health and reports it to a
 * remote service. Form1_Load reads the station record from a local SQLite table, sets the tray
 * title, and starts two timers. A 100 ms UI timer refreshes the CPU, temperature, battery and
 * memory gauges. A background 60-second timer sends station status each minute, polls for server
 * commands every tenth tick, and every thirtieth tick sends startup programs, printers and test
 * results. If the user_info table is missing, a registration window opens and none of the
 * monitoring starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using System.Data.SQLite;

using static ZalteTia.QuaviNo_init;

namespace ZalteTia
{
	public partial class QuavotraMain : Form, IDisposable
	{
		/// <summary>
		/// Field initializers, including the SQLite connection below, have already run when this
		/// body starts, and Hide is called before the designer controls are built.
		/// </summary>
		public QuavotraMain()
		{
			Hide();
			InitializeComponent();
		}

		/// <summary>
		/// One connection shared by Form1_Load, Form1_Shown and Form1_KeyDown; each opens a reader
		/// on it through localDB and closes that reader after looping over every row.
		/// </summary>
		private SQLiteConnection sqlite_conn = localDB.CreateConnection();

		string[] txtModel = new string[5];

		string[] txtPartitions = new string[9];

		Microsoft.VisualBasic.Devices.Computer MPC = new Microsoft.VisualBasic.Devices.Computer();

		Dictionary<string, ProgressBar> pgbrHddcap = new Dictionary<string, ProgressBar>();

		/// <summary>
		/// Holds the drive temperature, antivirus, system restore, automatic update and
		/// problem-list results that errorchecking forwards on every thirtieth background tick.
		/// </summary>
		public TestResultsGlobals TestResGlobals = new TestResultsGlobals();

		public int AccesClick;

		public string CurrentPcOwnersCustId
		{
			get;
			set;
		}

		public string CurrentStationName
		{
			get;
			set;
		}

		public string CurrentStationLogMeInAccountName
		{
			get;
			set;
		}

		public int CurrentStationTblClientsRecordId
		{
			get;
			set;
		}

		public string CurrentDateAsString
		{
			get;
			set;
		}


		public bool startTechForm1
		{
			get;
			set;
		}

		public bool OkStationRegisterd
		{
			get;
			set;
		}

		public string CurrentOsInfo
		{
			get;
			set;
		}

		private string StrMsgForTooltip_TechForm_Heb = "תאר בקצרה את מהות התקלה ולסיום לחץ על כפתור שלח";

		private string StrMsgForTooltip_CustomerDetails_Heb = "פרטים אילו נשלפו מרישומנו, באפשרותך לשנות אותם לקריאת שירות זו";

		private string StrMsgForTooltip_TestLiceseOfNod32Expired = "רשיון האנטי וירוס במחשב זה פקע! לפרטים נוספים לחץ כאן";

		public bool IsWinXp;

		public bool IsWin7_32;

		public bool IsWin7_64;

		public bool IsWin8_64;

		public bool IsWin10_32;

		public bool IsWin10_64;

		private bool disposed;


		/// <summary>
		/// Formats an exception into one debug line. For example, Refernce "save", objectName "n"
		/// and value 5 give "Tried save n=5,Exception Error Was Thrown:" followed by a tab arrow
		/// and the exception message; with no objectName the value is left out.
		/// </summary>
		private void DbgSpecExp(string Refernce, Exception ex, string objectName = "", object value = null)
		{
			string objectDetails = "";
			if (objectName != "")
			{
				objectDetails = objectName + "=" + value;
			}
			DbgSpec("Tried " + Refernce + " " + objectDetails + ",Exception Error Was Thrown:\r\n\t===>" + ex.Message);
		}

		/// <summary>
		/// Maps a language tab index to the settings language: 1 English, 2 French, 3 Russian, 4
		/// Arabic; 0, negative or any other index falls back to Hebrew.
		/// </summary>
		private void CheckSelectedLanguage(int selectedLanTabPage)
		{
			switch (selectedLanTabPage)
			{
			case 1:
				_HtAsSet.selectedLangTabPage = Langs.English;
				break;
			case 2:
				_HtAsSet.selectedLangTabPage = Langs.French;
				break;
			case 3:
				_HtAsSet.selectedLangTabPage = Langs.Russian;
				break;
			case 4:
				_HtAsSet.selectedLangTabPage = Langs.Arabic;
				break;
			default:
				_HtAsSet.selectedLangTabPage = Langs.Hebrew;
				break;
			}
		}

		private DateTime Fdt;

		/// <summary>
		/// Hooks the browser's load handler, then points the embedded browser at the desktop page
		/// for this station's serial number. If several user_info rows have a serial, the last one
		/// read sets the URL; with no serial the browser is left as it was.
		/// </summary>
		private void Form1_Shown(object sender, EventArgs e)
		{
			webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
			if (localDB.tableAlreadyExists(sqlite_conn, "user_info"))
			{ 

			    SQLiteDataReader SqlDta = localDB.getUser_Info(sqlite_conn);
			    if (SqlDta.HasRows)
			    {
				    while (SqlDta.Read())
				    {
					    String SerialNumber = SqlDta["SerialNumber"].ToString();
					    
					    if (SerialNumber != "")
					    {
						    webBrowser1.Url = new Uri("https://crm.quavotra.example/hazat_mahir/quavotra/clientpc.asp?SerialNumber=" + SerialNumber + "&cmd=desktop");
					    }

				    }
			    }
			    SqlDta.Close();
			}
		}

		private void Form1_Paint(object sender, PaintEventArgs e)
		{

		}

		private void Form1_Activated(object sender, EventArgs e)
		{
			
		}




		public Form MangerLoginForm;

		public CurStationSystemAlternativeInfo CurStationInfo;

		public Process thisAppProcess;

		public HtAssProgramSettings _HtAsSet;

		public HtAssXmlSettingNodes _XmlNods;

		public SysInfo Rsi;

        private IxtevoSqlServiceGetData sqlSetViaService;

		public const string Fname_EmmyClient = "Ixtevo Support.exe";

		public bool currentOsIsWinXp;

		public bool OkToRuncpuTest = true;

		public bool OkToRunSysRetorteTest = true;

		public bool NoExeption_BY_RefreshData = true;

		private string reportedProblemCodes = "";

		private string BlackListedProblemCode = "";

		/// <summary>
		/// Counts background ticks toward the thirty-tick report in t_Elapsed; it is changed only
		/// on timer threads.
		/// </summary>
		private int goCount;

		/// <summary>
		/// Counts background ticks toward the ten-tick server-command check.
		/// </summary>
		private int Timer4UrgentActions;

		private ProgressBar AppTestsBar;
		private ToolTip Ttp_TechForm_ProbDesc;
		private ToolTip Ttp_TechForm_CustDetailsDb;
		private ToolTip Ttp_LblTestLiceseOfNod32Expired;
		private ToolTip Ttp_LblToolTipRegBox;
		
		private bool noProblemsAtAll;

		private IContainer components;
		private Button button1;
		public NotifyIcon QUAVOTRA;
		public ContextMenuStrip menu;
		public MenuStrip menuStrip1;
		private ToolStripMenuItem menuToolStripMenuItem;
		private ToolStripMenuItem onlineOpenToolStripMenuItem;
		private ToolStripMenuItem closeToolStripMenuItem;
		private WebBrowser webBrowser1;
		private System.Windows.Forms.Timer timer1;
		private Label menucheck;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Panel panel1;
		private Label lblhotcpu;
		private Label label4;
		private ProgressBar photcpu;
		private Label lblmemoryper;
		private Label label2;
		private ProgressBar pbmemory;
		private Label lblcpuper;
		private Label label1;
		private ProgressBar pbcpu;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private PictureBox pictureBox1;
		private Label label5;
		private Label lblezipccount;
		private Label label8;
		private Label lblcustomercunt;
		private Label label6;
		private Button button2;
		private Label label3;
		private Label lblbattery;
		private ProgressBar pbbattery;
		private Label label14;


		/// <summary>
		/// Set on the first battery read failure and never cleared, so only that first failure of
		/// the run reaches the log.
		/// </summary>
		private bool batteryFailureLogged;

		/// <summary>
		/// Runs on the UI thread every 100 ms, so it can set the progress bars directly. Each
		/// reading is cast to int, shown as a percentage and coloured by a threshold of 50.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			SysInfo Rsi = new SysInfo();

			// For example, a CPU load of 73 paints the bar red and shows "73%"; 50 or less paints
			// it green. A ProgressBar throws if Value is outside its Minimum–Maximum range, and
			// only the battery section below is inside a try.
			var cpu = (int)CpuDetection.GetCpu();
			pbcpu.Value = cpu;
			if (cpu > 50)
			{
				pbcpu.BackColor = System.Drawing.Color.Red;
				pbcpu.ForeColor = System.Drawing.Color.Red;
			}
			else
			{
				pbcpu.BackColor = System.Drawing.Color.Green;
				pbcpu.ForeColor = System.Drawing.Color.Green;
			}
			lblcpuper.Text = pbcpu.Value.ToString() + "%";
			var hotcpu = (int)CpuHotDetection.GetHotCpu();
            photcpu.Value = hotcpu;
			if (hotcpu > 50)
			{
				photcpu.BackColor = System.Drawing.Color.Red;
				photcpu.ForeColor = System.Drawing.Color.Red;
			}
			else
			{
                photcpu.BackColor = System.Drawing.Color.Green;
                photcpu.ForeColor = System.Drawing.Color.Green;
			}
			lblhotcpu.Text = photcpu.Value.ToString() + "%";
			try
			{
				// The battery gauge updates only when the machine reports itself as a laptop; on
				// other machines it keeps its last value.
				if (QuaviNo_Ass1.checkComputerType() == "laptop")
				{
					var battery = (int)QuaviNo_Ass1.getBatteryHealthPer();
					pbbattery.Value = battery;
					if (battery > 50)
					{
						pbbattery.BackColor = System.Drawing.Color.Red;
						pbbattery.ForeColor = System.Drawing.Color.Red;
					}
					else
					{
						pbbattery.BackColor = System.Drawing.Color.Green;
						pbbattery.ForeColor = System.Drawing.Color.Green;
					}
					lblbattery.Text = pbbattery.Value.ToString() + "%";
				}
			}
			catch (Exception ex)
			{
				// The tick runs every 100 ms: a failure that repeats is logged once.
				if (!batteryFailureLogged)
				{
					QuaviNo_Ass1.W2Log("Exception " + ex.Message, false);
					batteryFailureLogged = true;
				}
			}
			// Memory uses the same rule: above 50 percent occupied is red, otherwise green.
			var memory = (int)RamDetection.RamPercentOccupied();
            pbmemory.Value = memory;
			lblmemoryper.Text = pbmemory.Value.ToString() + "%";
			if (memory > 50)
			{
				pbmemory.BackColor = System.Drawing.Color.Red;
				pbmemory.ForeColor = System.Drawing.Color.Red;
			}
			else
			{
				pbmemory.BackColor = System.Drawing.Color.Green;
				pbmemory.ForeColor = System.Drawing.Color.Green;
			}


		}

		/// <summary>
		/// Runs the Dispose(bool) cleanup with disposing set to true, then tells the garbage
		/// collector no finalizer pass is needed.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		

		/// <summary>
		/// Startup sequence: start the gauge timer, hide the form, swap in a pending updater, then
		/// stop at registration if no user_info table exists. Otherwise repair the local tables,
		/// read the station record into the tray title, hand the values to a background thread and
		/// show the install counts. Each step depends on the tables checked before it.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{

			Process[] processes = Process.GetProcesses();

			try
			{
				processes.Where(p => p.ProcessName.ToLower().StartsWith("zaltetia")).Any();
			}
			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("Exception " + ex.Message, false);
			}

			// A Windows Forms timer raises Tick on the UI thread; at 100 ms it refreshes the
			// gauges ten times a second for as long as the form lives.
			timer1 = new System.Windows.Forms.Timer();
			timer1.Tick += timer1_Tick;
			timer1.Interval = 100;
			timer1.Start();
			pbcpu.Maximum = 100;
			QuaviNo_Ass1.W2Log("Form1_Load");
			this.Hide();
			QUAVOTRA.Visible = false;
			string custid = "";
			string anydeskid = "";
			string cversion = "";
			string updatetime = "11:30";
			string sname = "";
			string SerialNumber = "";
			string currdir = CurrDir();
			string newUpdaterName = "ezipcupdate1.exe";
			string updaterName = "ezipcupdate.exe";
			string newUpdaterPath = currdir + "\\" + newUpdaterName;
			string updaterPath = currdir + "\\" + updaterName;
			// A downloaded updater waits as ezipcupdate1.exe. The old ezipcupdate.exe is deleted
			// first because File.Move throws when the target already exists; File.Delete does not
			// throw when the file is absent.
			if (File.Exists(newUpdaterPath))
			{
				File.Delete(updaterPath);
				File.Move(newUpdaterPath, updaterPath);
			}
			string computername = SystemInformation.ComputerName;
			this._HtAsSet = new HtAssProgramSettings();
			this._HtAsSet.PathToProgDir = CurrDir();
			this._HtAsSet.MainTabControlLang = tabControlLang;
			this.Rsi = new SysInfo();
			QuaviNo_Ass1.W2Log("Form1_Load - 420");
			// First run: with no user_info table the registration window is shown and the tray
			// menu is built, and the method returns before Shown is hooked, so no background timer
			// or browser page is started.
			if (!localDB.tableAlreadyExists(sqlite_conn, "user_info"))
			{
				QuaviNo_Ass1.W2Log("Welcome - 420");
				Register welcome = new Register();
				welcome.Show();
				TrayMenuContext();
				return;
			}
	
			// Hooked only for registered stations, so the desktop page loads only once a station
			// record exists.
			Shown += new EventHandler(Form1_Shown);

			// When this call returns false, the machine's serial number is read and written into
			// the SerialNumber column of every user_info row, because the condition "1=1" matches
			// every row.
			if (!localDB.AddColumnNoExists(sqlite_conn, "user_info", "SerialNumber"))
			{
				SerialNumber = QuaviNo_Ass1.getSerialNumber();
				localDB.UpdateTableInfo(sqlite_conn, "user_info", "SerialNumber", SerialNumber, "1=1");

			}

			if (!localDB.tableAlreadyExists(sqlite_conn, "user_settings"))
			{
				localDB.CreateUserSettings(sqlite_conn);

			}
			var filePath = "install.json";
			string installJsonPath = CurrDir() + "\\" + filePath;
			bool makefileinstall = false;
			// install.json is created when missing. At this point SerialNumber holds a value only
			// if the branch above ran; otherwise it is still empty.
			if (!checkfile(installJsonPath))
			{
				makefile(installJsonPath, SerialNumber);
				makefileinstall = true;
			}
			// Reads each station row: station id, customer id, serial number and update time. The
			// version is looked up per user when a serial exists, else the main version is used.
			SQLiteDataReader SqlDta = localDB.getUser_Info(sqlite_conn);
			if (SqlDta.HasRows)
			{
				while (SqlDta.Read())
				{
					anydeskid = SqlDta["user_station"].ToString();
					custid = SqlDta["custid"].ToString();
					SerialNumber = SqlDta["SerialNumber"].ToString();
					updatetime = SqlDta["update_time"].ToString();
					string curtime = DateTime.Now.ToString("HH:MM");
					TimeSpan result = DateTime.Parse(updatetime).Subtract(DateTime.Parse(curtime));
					if (SerialNumber != "")
					{
						cversion = General.getuserversion(SerialNumber, custid);
					}
					else
					{
						cversion = General.getmainversion();
					}
					sname = SqlDta["station_name"].ToString();
					// The tray title keeps at most 20 characters of the station name; a
					// 25-character name keeps only its first 20.
					if (sname.Length > 20)
					{
						sname = sname.Substring(0, 20);
					}
					string title = "QUAVOTRA " + cversion + Environment.NewLine + "לקוח (" + SqlDta["custid"].ToString() + ") " + sname;
					QUAVOTRA.BalloonTipTitle = title;
					QUAVOTRA.Text = title;
					// Status is sent only when both the station id and the customer id are
					// non-empty.
					if (anydeskid != "" && custid != "")
					{
						General.anydeskStatus(anydeskid, custid, cversion, SerialNumber);
					}
				}
			}
			SqlDta.Close();
			
			if (!QUAVOTRA.Visible)
			{
				QUAVOTRA.Visible = true;
			}
			else
			{
				string exePath = Application.ExecutablePath;
				string osversion = "";
				DbgSpec("after AllProgShldRunStartUp_CBX =Application.ExecutablePath = " + exePath + "\r\n\t Next--> Trying To Set Registery Value Of Quavotra At run \r\n Current windows version is: " + osversion);

			}
			QuaviNo_Ass1.W2Log("Form1_Load - 527");
			TrayMenuContext();
			QUAVOTRA.Visible = true;
			QuaviNo_Ass1.W2Log("Form1_Load - 544");
			// The values are copied into locals and passed to a new thread, so CalmOnStart's
			// startup work runs off the UI thread. The catch only sees failures in creating or
			// starting the thread; exceptions inside CalmOnStart are not caught here.
			try
			{
				string cust = custid;
				string stations = sname;
				string serial = SerialNumber;
				string anydeskid1 = anydeskid;
				string cversion1 = cversion;
				string updatetime1 = updatetime;
				new Thread(delegate ()
				{
					CalmOnStart(cust, stations, serial, anydeskid1,cversion1,updatetime1);
				}).Start();

			}
			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("Exception from CalmOnStart" + ex.ToString());
			}
			QuaviNo_Ass1.W2Log("Form1_Load - 554");
			// The window caption carries the version read by getCurrentVersion, which is separate
			// from the per-user version used in the tray title.
			this.Text = "Quavotra (Version-" + getCurrentVersion() + ")";
			string count = General.getCount();
			if (count != "")
			{
				// The counts show only when getCount returns non-empty text. The keys CustomerCunt
				// and QuavotraCunt must match the JSON spelling exactly.
				dynamic results = Newtonsoft.Json.JsonConvert.DeserializeObject(count);
				var customerCount = results["CustomerCunt"];
				var quavotraCount = results["QuavotraCunt"];
				lblezipccount.Text = quavotraCount;
				lblcustomercunt.Text = customerCount;
			}
			
		}

		/// <summary>
		/// F5 sends station status and system info at once instead of waiting for the next minute
		/// tick, using the version from getCurrentVersion. Rows need both a serial number and a
		/// customer id; user_station is the same column Form1_Load reads as the station id.
		/// </summary>
		private void Form1_KeyDown(object sender, KeyEventArgs e)
		{
			QuaviNo_Ass1.W2Log("Form1_KeyDown ");
			if (e.KeyCode == Keys.F5)
			{
				QuaviNo_Ass1.W2Log("Form1_KeyDown " + e.KeyCode);
				if (localDB.tableAlreadyExists(sqlite_conn, "user_info"))
				{
					string curr = getCurrentVersion();
					SQLiteDataReader SqlDta = localDB.getUser_Info(sqlite_conn);
					if (SqlDta.HasRows)
					{
						while (SqlDta.Read())
						{
							string station = SqlDta["user_station"].ToString();
							string custid = SqlDta["custid"].ToString();
							string SerialNumber = SqlDta["SerialNumber"].ToString();
							if (SerialNumber != "" && custid != "")
							{
								try
								{
									// Each call has its own try, so a failed status report still
									// lets the system info be sent, and the reverse.
									General.anydeskStatus(station, custid, curr, SerialNumber);
								}
								catch (Exception ex)
								{
									QuaviNo_Ass1.W2Log("Exception " + ex);
								}
								try
								{
									DisplayCurSysInfo(custid, station, curr, SerialNumber);
								}
								catch (Exception ex)
								{
									QuaviNo_Ass1.W2Log("Exception " + ex);
								}
							}
						}
					}
					SqlDta.Close();
				}
			}
		}

		/// <summary>
		/// Kills every process with the given name except this one; comparing Ids keeps the app
		/// from ending itself when it shares the name.
		/// </summary>
		private static void killps(string processName)
		{
			foreach (Process currentp in Process.GetProcessesByName(processName))
			{
				if (currentp.Id != Process.GetCurrentProcess().Id)
				{
					currentp.Kill();
				}
			}
		}

		/// <summary>
		/// Runs StartProgram, then starts a repeating 60-second System.Timers.Timer. Its Elapsed
		/// handler runs on thread-pool threads, not the UI thread, so t_Elapsed must not touch
		/// controls directly.
		/// </summary>
		private void CalmOnStart(string custid, string sname, string SerialNumber, string anydeskid, string cversion, string updatetime)
		{
			StartProgram(custid, sname);
			System.Timers.Timer t = new System.Timers.Timer(60000.0)
			{
				AutoReset = true
			};
			t.Elapsed += delegate
			{
				t_Elapsed(SerialNumber, anydeskid, custid, cversion, updatetime,sname);
			};
			t.Start();
		}

		/// <summary>
		/// Sends the current hot-CPU reading and the results stored in TestResGlobals, together
		/// with the station's identifiers, in one error report.
		/// </summary>
		private void errorchecking(string custid, string anydeskid, string sname, string SerialNumber)
		{
			General.errorchecking(custid, anydeskid, sname, SerialNumber, CpuHotDetection.GetHotCpu().ToString(), TestResGlobals.TestResultCurrentHddTemp, TestResGlobals.TestAntiVResult, TestResGlobals.TestSysRestore, TestResGlobals.TestAutoUpdates, TestResGlobals.DictProblemDescNerrors);
		}

		private void t_cpu_Elapsed(string SerialNumber, string anydeskid, string custid, string ezipcversion, string updatetime, string sname)
		{
		}

		/// <summary>
		/// Handles each minute tick. The outer try keeps any exception from leaving the timer
		/// callback; each inner try lets one report fail without skipping the ones after it.
		/// </summary>
		private void t_Elapsed(string SerialNumber, string anydeskid, string custid, string ezipcversion, string updatetime, string sname)
		{
			try
			{
				goCount++;
				Timer4UrgentActions++;
				Convert.ToInt32(15);
				// Status and system info are sent every minute, but only once both the serial
				// number and the customer id are known.
				if (SerialNumber != "" && custid != "")
				{
                    try
					{
						General.anydeskStatus(anydeskid, custid, ezipcversion, SerialNumber);
					}
					catch (Exception)
					{
					}
					try
					{
						DisplayCurSysInfo(custid, anydeskid, ezipcversion, SerialNumber);
					}
					catch (Exception)
					{
					}
				}
				// goCount reaches 30 after thirty 60-second ticks, so this block runs about every
				// 30 minutes and then resets the counter to zero.
				if (goCount == 30)
				{

					_HtAsSet.Counter5MinutesIntervals += 5;

					goCount = 0;
					_HtAsSet.Counter5MinutesIntervals = 0;
					RunSchedRport(true);
					try
					{

						string stat = getBitdefender();
						General.BitdefenderStatus(SerialNumber, custid, stat);
					}
					catch (Exception)
					{
					}
					try
					{
						// Three registry sources and two startup folders are sent one entry per
						// call, each tagged with the customer, station and serial number.
						foreach (KeyValuePair<string, string> kvp in General.getCurrentStartUp())
						{
							General.updateezipcstartupprograms(new StartupPrograms
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber,
								name = kvp.Key,
								startup_for = "System",
								startup_type = "Registry",
								startup_path = kvp.Value
							});
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						foreach (KeyValuePair<string, string> kvp in General.getCurrentStartUp1())
						{
							General.updateezipcstartupprograms(new StartupPrograms
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber,
								name = kvp.Key,
								startup_for = "System",
								startup_type = "Registry",
								startup_path = kvp.Value
							});
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						foreach (KeyValuePair<string, string> kvp in General.getCurrentStartUp2())
						{
							General.updateezipcstartupprograms(new StartupPrograms
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber,
								name = kvp.Key,
								startup_for = "System",
								startup_type = "Registry",
								startup_path = kvp.Value
							});
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						// Startup folder entries are named by file name without extension; for
						// example "Tool.lnk" is sent as "Tool", with the full path from the
						// entry's value.
						foreach (KeyValuePair<string, string> kvp in General.getCurrentStartUpFolder())
						{
							StartupPrograms startprg = new StartupPrograms
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber
							};
							string name = Path.GetFileNameWithoutExtension(kvp.Key);
							startprg.name = name;
							startprg.startup_for = "System";
							startprg.startup_type = "StartUpFolder";
							startprg.startup_path = kvp.Value;
							General.updateezipcstartupprograms(startprg);
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						foreach (KeyValuePair<string, string> kvp in General.getCurrentStartUpFolder1())
						{
							StartupPrograms startprg = new StartupPrograms
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber
							};
							string name = Path.GetFileNameWithoutExtension(kvp.Key);
							startprg.name = name;
							startprg.startup_for = "System";
							startprg.startup_type = "StartUpFolder";
							startprg.startup_path = kvp.Value;
							General.updateezipcstartupprograms(startprg);
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						// Each printer's name, default, local, network, shared and bidirectional
						// flags are read from its management object as text; printer_type and
						// Capabilities are sent empty.
						foreach (ManagementObject printer in General.getPrinters())
						{
							string list = "";
							Printer p = new Printer
							{
								custID = custid,
								stationid = anydeskid,
								SerialNumber = SerialNumber,
								name = printer["Name"].ToString(),
								IsDefault = printer["Default"].ToString(),
								IsLocal = printer["Local"].ToString(),
								IsNetwork = printer["Network"].ToString(),
								IsShared = printer["Shared"].ToString(),
								printer_type = "",
								BidirectionalEnabled = printer["EnableBIDI"].ToString()
							};
							p.Capabilities = list;
							General.updateezipccomponents(p);
						}
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
					try
					{
						errorchecking(custid, anydeskid, sname, SerialNumber);
					}
					catch (Exception ex)
					{
						QuaviNo_Ass1.W2Log("Exception " + ex);
					}
				}
				// The counter wraps at 10: once every ten ticks the data service is asked for a
				// pending remote command.
				if (Timer4UrgentActions >= 10)
				{
					Timer4UrgentActions = 0;
					TheresAnImidiateActionRequestByServerCommand();
				}
				// Both times are parsed as today's date, so result is update time minus now. With
				// update time 11:30, at 13:00 the result is -1:30 and Hours is -1, so the update
				// runs; at 12:00 it is -0:30 and Hours is 0, so it does not. The update therefore
				// repeats on each tick from an hour after the update time until midnight, or
				// creates install.json if it is missing.
				string curtime = DateTime.Now.ToString("HH:mm");
				TimeSpan result = DateTime.Parse(updatetime).Subtract(DateTime.Parse(curtime));
				if (result.Hours < 0 )
				{
					string filePath = "install.json";
					string filename = CurrDir() + "\\" + filePath;
					if (checkfile(filename))
					{

						downloadANDUpdate(SerialNumber, custid);
					}
					else
					{
						makefile(filename, SerialNumber);
					}
				}
			}
			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("Exception " + ex);
			}
		}

		/// <summary>
		/// Decides from a frequency code whether a task is due now. "0", "1", "3" and "4" are
		/// always due; "2" only at minute 0 of an hour; "5" on even days of the month; "6" on
		/// Mondays; "7" and "8" on the first day of the month. Any other code, including null,
		/// returns false.
		/// </summary>
		public static bool checkTaskRun(string feq)
		{
			bool result = false;
			if (feq == "0")
			{
				result = true;
			}
			if (feq == "1")
			{
				result = true;
			} 
			if (feq == "2")
			{
				if (DateTime.Now.Minute == 0)
				{
					result = true;
				}
			}
			if (feq == "3")
			{
				result = true;
			} 
			if (feq == "4")
			{
				result = true;
			} 
			if (feq == "5")
			{
				if (DateTime.Now.Day % 2 == 0)
				{
					result = true;
				}
			}
			if (feq == "6")
			{
				if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
				{
					result = true;
				}
			}
			if (feq == "7")
			{
				if (DateTime.Now.Day == 1)
				{
					result = true;
				}
			}
			if (feq == "8")
			{
				if (DateTime.Now.Day == 1)
				{
					result = true;
				}
			}
			return result;
		}
    }
}
