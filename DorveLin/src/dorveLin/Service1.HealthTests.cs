/*
 * Runs a set of local health checks and stores their results on the shared TestResGlobals object,
 * and also dispatches named remote commands, trims oversized debug logs, emails a debug file,
 * lists fixed-drive space and adds or removes an autorun registry value. A report run goes from
 * RunSchedRport into runSelectedTests_Part2_Heb, which walks a fixed list of test keys and calls
 * the matching DoTest_ method, with every such call wrapped in its own try/catch. The temperature
 * tests go through RefreshSensorData or HddSensorData, which share the NoExeption_BY_RefreshData
 * flag with their DoTest_ callers: the sensor method sets it and the caller reads it right after,
 * so these pairs must run one after the other. checkRegistry picks its Run keys from the OS name
 * and from the bitness that CheckMBAndSysTYPE(1) reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.Data.SQLite;
using OpenHardwareMonitor.Hardware;
using System.Management;
using Microsoft.Win32;
using ZalteTia;

namespace dorveLin
{
	public partial class Service1 : ServiceBase
	{
		private bool TheresAnImidiateActionRequestByServerCommand()
		{
			int intTest = -1;
			
			// Both a non-empty station name and a positive request code are needed to go on, and
			// once inside, true is returned whether or not a command name qualifies for dispatch
			// below.
			if (this.CurrentStationName != null && this.CurrentStationName.Length > 0 && intTest > 0)
			{
				string remoteActionCommandName = "N/A";
				this.DbgSpec("Entered RunAnImidiateActionsByServerCommand(), Remote action Requested Code=" + intTest.ToString());
				// A command is dispatched only when its name differs from the "N/A" placeholder
				// and is longer than three characters.
				if (remoteActionCommandName != "N/A" && remoteActionCommandName.Length > 3)
				{
					this.DoRemotCommandActionByName(remoteActionCommandName, intTest);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches the received name against enum member names produced by ToString, using an
		/// exact, case-sensitive comparison, so "sendimidiatereport" matches nothing. The two
		/// report commands return right after running, the two debug-file commands choose which
		/// file is emailed, and any other name is only logged.
		/// </summary>
		private void DoRemotCommandActionByName(string RecivedRemoteActionCommandName, int RemoteCommandId)
		{
			// SendImidiateReport runs the report with checkUpdates false and UpdatClientSofware
			// with true; inside RunSchedRport that flag only decides whether a tests-only line is
			// logged.
			if (RecivedRemoteActionCommandName.Equals(Service1.RemoteActionCommand.SendImidiateReport.ToString()))
			{
			/// send a report Back
				this.RunSchedRport(false);
				return;
			}
			if (RecivedRemoteActionCommandName.Equals(Service1.RemoteActionCommand.UpdatClientSofware.ToString()))
			{
				this.RunSchedRport(true);
				return;
			}
			if (RecivedRemoteActionCommandName.Equals(Service1.RemoteActionCommand.SendEmailDebugFile.ToString()))
			{
				// "Dbg" selects the main debug file; a false result, meaning the mail call did not
				// return "okMail", is logged and not retried.
				if (!this.SendDebugFile("Dbg"))
				{
					this.DbgSpec("inside DoRemotCommandActionByName(),Reported Back Failed !! > on Command" + RecivedRemoteActionCommandName);
				}
			}
			else if (RecivedRemoteActionCommandName.Equals(Service1.RemoteActionCommand.SendEmailDebugSpecFile.ToString()))
			{
				// "DbgSpec" selects the spec debug file instead; failure is logged the same way.
				if (!this.SendDebugFile("DbgSpec"))
				{
					this.DbgSpec("inside DoRemotCommandActionByName(),Reported Back Failed !! > on Command" + RecivedRemoteActionCommandName);
					return;
				}
			}
			else
			{
				this.DbgSpec("UnRecognized RemotActionCommandName Recived By DoRemotCommandActionByName() !!");
			}
		}

		/// <summary>
		/// The online notice of type TestReport is sent before any test runs, so it goes out even
		/// if the tests later throw outside their own try blocks.
		/// </summary>
		private void RunSchedRport(bool checkUpdates = true)
		{
			int intAllowed = 1;
			this.ReportOnlineAt(Service1.ReportOnlineType.TestReport);
			if (intAllowed != 0)
			{
				this.runSelectedTests_Part2_Heb();
				if (!checkUpdates)
				{
					QuaviNo_Ass1.W2Log("Request Was For Tests ONLY , Not With update Version Check", false);
				}
			}
			else
			{
				QuaviNo_Ass1.W2Log(" \t .לצערנו במחשב זה, הלקוח אינו רשאי להוריד עדכון  \r\n\t\t:לבירורים ניתן לחייג לטלפון\r\n 1-700-000-000\r\n\t\t ולציין כי דווחה תקלה מספר 555   ", false);
			}
			this.DbgSpec("finished : RunSchedRport(bool checkUpdates" + checkUpdates.ToString() + ")");
		}

		private void RunOnTestTime_MaintananceOporatinos()
		{
			// The only maintenance step is trimming the two debug files, which are deleted when
			// they exceed the size limit.
			this.CheckDebugfilesSize();
		}
		private void runSelectedTests_Part2_Heb()
		{

			getTotalAssistantSoftwareClients();
			List<string> list = new List<string>
			{
				"antiv",
				"nod32",
				"firewall",
				"criterrors",
				"sysrestore",
				"cputemp",
				"hddtemp",
				"sysautoupdates",
				"availableoshdspace"
			};
			// Both per-run problem-code strings are cleared here, so codes collected in an earlier
			// run do not carry into this one.
			this.reportedProblemCodes = "";
			this.BlackListedProblemCode = "";

			// After reversing, the tests run from the bottom of the list up: availableoshdspace
			// first, then auto-updates, HDD and CPU temperature, and antivirus last.
			list.Reverse();

		// Calculate part of 100% of Progress for Each Item * Numof Items in List

			int progressPerItem = 100 / list.Count;
			foreach (string testItem in list)
			{
				string testName = testItem.ToLower();
				if (testName != null)
				{
                    // Most cases pause 500 ms before their test to space the checks out; nod32,
                    // criterrors and availableoshdspace only pause. A test that throws is logged
                    // through DbgSpecExp and the loop moves on to the next key.
                    switch (testName)
                    {
                        case "antiv":
                            try
                            {
                                this.DoTest_AntiV();
                                break;
                            }

                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_AntiV();", ex, "", null);
                                break;
                            }

                        case "nod32":
                            Thread.Sleep(500);
                            break;
                        case "firewall":
                            Thread.Sleep(500);
                            try
                            {
                                this.DoTest_FireWall();
                            }

                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_FireWall();", ex, "", null);
                            }
                            break;
                        case "criterrors":
                            Thread.Sleep(500);
                            break;
                        case "sysrestore":
                            // When its OkTo flag is false the system-restore test is skipped at
                            // once, without the pause; the CPU case below follows the same rule.
                            if (!this.OkToRunSysRetorteTest)
                            {
                                break;
                            }
                            Thread.Sleep(500);
                            try
                            {
                                this.DoTest_SysRestor();
                            }

                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_SysRestor(); ", ex, "", null);
                            }
                            break;                         
                        case "cputemp":
                            if (!this.OkToRuncpuTest)
                            {
                                break;
                            }
                            Thread.Sleep(500);
                            try
                            {
                                this.DoTest_CPUTemp("100");
                                break;
                            }

                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_CPUTemp();", ex, "", null);
                                break;
                            }
                        case "hddtemp":
                            Thread.Sleep(500);
                            try
                            {
                                this.DoTest_HddTemp("100");
                            }
                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_HddTemp();", ex, "", null);
                            }

                            // The HDD case waits a further 2000 ms after its test, so with the
                            // lead-in pause it takes about 2.5 s plus sensor time.
                            Thread.Sleep(1500);
                            Thread.Sleep(500);
                            break;
                        case "sysautoupdates":
                            Thread.Sleep(500);
                            try
                            {
                                this.DoTest_AutoUpdates();
                            }

                            catch (Exception ex)
                            {
                                this.DbgSpecExp("trying DoTest_AutoUpdates(); ", ex, "", null);
                            }
                            break;
                        case "availableoshdspace":
                            Thread.Sleep(500);
                            break;
                    }

                }

			}
		}
		/// <summary>
		/// /////////////////TESTS
		/// </summary>****************************************************
        private void DoTest_AutoUpdates()
        {
			// Test results are stored on the shared TestResGlobals object rather than returned;
			// the firewall, system-restore and antivirus tests below do the same.
			TestResGlobals.TestAutoUpdates = TestsFuctions.IsAutoUpdatesON();
        }
        private void DoTest_FireWall()
		{
			TestResGlobals.TestFireWall = TestsFuctions.IsFireWallOn();
        }
		/// <summary>
		/// Opens the hardware monitor with only the CPU group enabled, gathers every positive CPU
		/// temperature reading as a string, keeps the last one and compares it with the given
		/// limit. Results are written to TestResGlobals, and any failure clears
		/// NoExeption_BY_RefreshData.
		/// </summary>
		private void RefreshSensorData(string NumUpDown_TestCpuTempOverLimit)
		{
			// The flag starts true and every catch below sets it false; DoTest_CPUTemp reads it
			// after this method returns, so resetting it here keeps an earlier failure from
			// affecting this run.
			this.NoExeption_BY_RefreshData = true;
			Computer computer = new Computer();
			try
			{
				computer.CPUEnabled = true;

				computer.Open();
			}
			catch (Exception ex)
			{
				this.NoExeption_BY_RefreshData = false;
				QuaviNo_Ass1.W2Log("Exception on Temp function : computer.Open()\r\n\t==>" + ex.Message, false);
			}
			List<string> tempColl = new List<string>();
			// If Open failed, no sensors are read and the result block below is skipped as well.
			if (this.NoExeption_BY_RefreshData)
			{
				try
				{
					QuaviNo_Ass1.W2Log("NoExeption_BY_RefreshData : " + this.NoExeption_BY_RefreshData.ToString(), false);
					foreach (IHardware Hwr in computer.Hardware)
					{
						if (Hwr.HardwareType == HardwareType.HDD)
						{

							Hwr.Update();
							foreach (ISensor Sens in Hwr.Sensors)
							{
							}
						}
						if (Hwr.HardwareType == HardwareType.CPU)
						{

							// Update must run before Sensors is read so that the values reflect
							// the current state and not the previous poll.
							Hwr.Update();
							foreach (ISensor sensor in Hwr.Sensors)
							{
								if (sensor.SensorType == SensorType.Temperature)
								{
									try
									{
										QuaviNo_Ass1.W2Log("Current CPU  s = " + sensor.Value.ToString(), false);
										if (sensor.Value != null)
										{
											// Only positive readings are kept, so null, zero or
											// negative values never reach the list.
											if (sensor.Value > 0f)
											{
												tempColl.Add(sensor.Value.ToString());
											}
										}
									}
									catch (Exception ex)
									{
										this.NoExeption_BY_RefreshData = false;
										QuaviNo_Ass1.W2Log("Exception on Temp function    if (s.Value != null && s.Value > 0):" + ex.Message, false);
									}
								}
							}
						}
					}
					computer.Close();
				}
				catch (Exception ex)
				{
					this.NoExeption_BY_RefreshData = false;
					QuaviNo_Ass1.W2Log("Exception on Temp function : hw.Update();\r\n\t==>" + ex.Message, false);
				}
			}
			// The stored temperature is reset and replaced only when no step failed; otherwise
			// TestResultCurrentCpuTemp keeps the "0" that DoTest_CPUTemp set before the call.
			if (tempColl != null && this.NoExeption_BY_RefreshData)
			{
				TestResGlobals.TestResultCurrentCpuTemp = "";
				try
				{
					if (tempColl.Count > 0)
					{
						// The last reading wins: with CPU sensors reporting 45, 47 and 52 in that
						// order, "52" is stored. The length check means a single-character reading
						// such as "9" is stored but never parsed, so the over-limit flag stays
						// false for it.
						TestResGlobals.TestResultCurrentCpuTemp = tempColl.Last<string>();
						if (TestResGlobals.TestResultCurrentCpuTemp.Length > 1)
						{
							try
							{
								double TempAsDouble;
								if (double.TryParse(TestResGlobals.TestResultCurrentCpuTemp, out TempAsDouble))
								{
									// Example: "52" against the limit "100" gives 52 > 100, which
									// is false, so the flag stays false; a reading of 101 sets it
									// true. Equal to the limit counts as not over.
									TestResGlobals.TestCpuIsOverLimit = (TempAsDouble > Convert.ToDouble(NumUpDown_TestCpuTempOverLimit));
								}
							}
							catch (Exception ex)
							{
								this.NoExeption_BY_RefreshData = false;
								QuaviNo_Ass1.W2Log("Exception on Temp function : Convert Temp String Results To Double:\r\n=====>" + ex.Message, false);
							}
						}
					}
				}
				catch (Exception ex)
				{
					this.NoExeption_BY_RefreshData = false;
					QuaviNo_Ass1.W2Log("Exception Throwm in teplistCPU, Error:\r\n\t===>" + ex.Message, false);
				}
			}
		}
		/// <summary>
		/// Enables the CPU, GPU and HDD groups on an open monitor and returns the first temperature
		/// reading of the first drive that has one, or -1 when no drive reports a temperature.
		/// </summary>
		public static float GetHardDriveTemperature()
		{
			Computer C = new Computer();
			C.Open();
			C.CPUEnabled = true;
			C.GPUEnabled = true;
			C.HDDEnabled = true;
			float value = -1;
			foreach (var hw in C.Hardware)
			{
				if (hw.HardwareType==HardwareType.HDD)
				{
					hw.Update();
					foreach (var sensor in hw.Sensors)
					{
						if (sensor.SensorType == SensorType.Temperature)
						{
							value = (float)sensor.Value;
							break;
						}
					}
					// -1 serves as the "not found" marker, so the drive scan stops only once a
					// reading other than -1 has been taken.
					if (value != -1)
						break;
				}
			}
			C.Close();
			return value;
		}
		public float GetCpuTemperature()
		{
			// Queries the ACPI thermal zones through WMI in the root\WMI namespace.
			ManagementObjectSearcher cpuTemperature =
				new ManagementObjectSearcher(@"root\WMI", @"SELECT * FROM MSAcpi_ThermalZoneTemperature");

			foreach (ManagementObject queryObj in cpuTemperature.Get())
			{
				double temp = Convert.ToDouble(
						queryObj["CurrentTemperature"].ToString());
				// CurrentTemperature is in tenths of a kelvin, so subtracting 2732 and dividing by
				// 10 gives Celsius: 3182 becomes (3182 - 2732) / 10 = 45.0. Only the first zone is
				// read; -1 is returned when the query yields none.
				return (float)((temp - 2732) / 10.0);
			}

			return -1;
		}
		/// <summary>
		/// Resets the CPU result to "0" and the flag to false before the refresh, so a failed
		/// refresh leaves these defaults rather than the previous run's values. Exceptions that
		/// escape RefreshSensorData are logged here and not rethrown.
		/// </summary>
		private void DoTest_CPUTemp(string NumUpDown_TestCpuTempOverLimit)
		{
			TestResGlobals.TestResultCurrentCpuTemp = "0";
			TestResGlobals.TestCpuIsOverLimit = false;
			try
			{
				this.RefreshSensorData(NumUpDown_TestCpuTempOverLimit);
			}
			catch(Exception ex)
			{
				QuaviNo_Ass1.W2Log("CPU Exited With Exception: "+ex.Message, false);
			}

			if (this.NoExeption_BY_RefreshData)
			{
				if (this.TestResGlobals.TestCpuIsOverLimit || !this.NoExeption_BY_RefreshData)
				{
					this.TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CpuTempIsOverLimit].Key.Replace("VAL", TestResGlobals.TestResultCurrentCpuTemp.ToString() + " מעלות");
					string item = this.TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_CpuTempIsOverLimit].Value.ToString();
				}
			}
		}
		/// <summary>
		/// Follows the same steps as RefreshSensorData but for drives: the HDD group alone is
		/// enabled, the first positive reading is kept instead of the last, and an empty reading
		/// list also clears NoExeption_BY_RefreshData.
		/// </summary>
		private void HddSensorData(string hddtmplimit)
		{
			this.NoExeption_BY_RefreshData = true;
			Computer computer = new Computer();
			try
			{
				computer.HDDEnabled = true;
				computer.Open();
			}
			catch (Exception ex)
			{
				this.NoExeption_BY_RefreshData = false;
				QuaviNo_Ass1.W2Log("Exception on Temp function : computer.Open()\r\n\t==>" + ex.Message, false);
			}
			List<string> tempColl = new List<string>();
			if (this.NoExeption_BY_RefreshData)
			{
				foreach (IHardware hw in computer.Hardware)
				{
					if (hw.HardwareType == HardwareType.HDD)
					{
						hw.Update();
						{
							foreach (ISensor Hdsens in hw.Sensors)
							{
								if (Hdsens.SensorType == SensorType.Temperature)
								{
									try
									{
										if (Hdsens.Value != null)
										{
											if (Hdsens.Value > 0f)
											{
												tempColl.Add(Hdsens.Value.ToString());
											}
										}
									}
									catch (Exception ex)
									{
										this.NoExeption_BY_RefreshData = false;
										QuaviNo_Ass1.W2Log("Exception on Hard Disk Temp function  if (HdSens.Value != null && HdSens.Value > 0):" + ex.Message, false);
									}
								}
							}
						}
					}
				}
			}
			// Close runs after the loop whether or not Open succeeded.
			computer.Close();
			if (tempColl != null && this.NoExeption_BY_RefreshData)
			{
				TestResGlobals.TestResultCurrentHddTemp = "";
				try
				{
					if (tempColl.Count > 0)
					{
						// The first reading wins: with drives reporting 38 and then 41, "38" is
						// stored.
						TestResGlobals.TestResultCurrentHddTemp = tempColl.First<string>();
						if (TestResGlobals.TestResultCurrentHddTemp.Length > 1)
						{
							try
							{
								double TempAsDouble;
								if (!string.IsNullOrEmpty(TestResGlobals.TestResultCurrentHddTemp) && double.TryParse(TestResGlobals.TestResultCurrentHddTemp, out TempAsDouble))
								{
									// Against the caller's limit of "100", a reading of 38 leaves
									// TestHddIsOverLimit false.
									TestResGlobals.TestHddIsOverLimit = (TempAsDouble > Convert.ToDouble(hddtmplimit));
								}
							}
							catch (Exception ex)
							{
								this.NoExeption_BY_RefreshData = false;
								QuaviNo_Ass1.W2Log("Exception Error on Hard Disk Temp function : Convert Temp String Results To Double:\r\n=====>" + ex.Message, false);
							}
						}
						else
						{
							QuaviNo_Ass1.W2Log("Did not Find Current Hdd Temp", false);
						}
					}
					else
					{
						// When no drive reports a positive temperature the flag is cleared, so
						// DoTest_HddTemp skips its result block and does not log a value.
						this.NoExeption_BY_RefreshData = false;
					}
				}
				catch (Exception ex)
				{
					this.NoExeption_BY_RefreshData = false;
					QuaviNo_Ass1.W2Log("Exception Throwm in teplistHdd, Error:\r\n\t===>" + ex.Message, false);
				}
			}
		}
		/// <summary>
		/// Resets the HDD result to "0" and the flag to false first, for the same reason as
		/// DoTest_CPUTemp; the limit string comes from the caller.
		/// </summary>
		private void DoTest_HddTemp(string hddtemp)
		{
			TestResGlobals.TestResultCurrentHddTemp = "0";
			TestResGlobals.TestHddIsOverLimit = false;
			try
			{
				this.HddSensorData(hddtemp);
			}
			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("Exited DoTest_HddTemp() Exception" + ex.Message, false);
			}
			if (this.NoExeption_BY_RefreshData)
			{
				if (TestResGlobals.TestHddIsOverLimit)
				{
					TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_HddTempIsOverLimit].Key.Replace("VAL", TestResGlobals.TestResultCurrentHddTemp.ToString() + " מעלות");
					string item = TestResGlobals.DictProblemDescNerrors[TestResGlobals.Str_HddTempIsOverLimit].Value.ToString();
				}
				// This log line is written only when the sensor read succeeded, and it shows the
				// stored reading string.
				this.DbgSpec("Results HddTemp (TestResGlobals.TestResultCurrentHddTemp) is:" + TestResGlobals.TestResultCurrentHddTemp);
				Math.Round(Convert.ToDouble(TestResGlobals.TestResultCurrentHddTemp), 0).ToString();
			}
		}

		private void DoTest_SysRestor()
		{
			TestResGlobals.TestSysRestore = TestsFuctions.IsSysRestoreON();
		}

		private void DoTest_AntiV()
		{
			TestResGlobals.TestAntiVResult= TestsFuctions.IsAntiVirusInstalled();
		}
		private bool currentProblemIsBlackListed(long ProblemCode)
		{
			return "".Split(new char[]
			{
				','
			}).Where(bl => bl.Equals(ProblemCode.ToString())).Any<string>();
		}

		public void OpenRecordAssDB(string ProbDesc, long ProblemCode)
		{

			if (this.currentProblemIsBlackListed(ProblemCode))
			{
				this.BlackListedProblemCode = this.BlackListedProblemCode + ProblemCode.ToString() + ", ";
				return;
			}
			new StringBuilder();
			ProbDesc.Replace("'", "&quot;");
			QuaviNo_Ass1.W2Log("ProbDesc:\r\n" + ProbDesc, false);
			string accountName = this.CurrentStationLogMeInAccountName;
		}

		private bool IsNod32Installed(string pathToDir)
		{
			// Returns true when any running process name, compared in lower case, starts with one
			// of three fixed prefixes; nothing on disk is checked.
			return Process.GetProcesses().Where(p => p.ProcessName.ToLower().StartsWith("egui") || p.ProcessName.ToLower().StartsWith("ekrn") || p.ProcessName.ToLower().StartsWith("ddsf")).Any<Process>();
		}
		/// <summary>
		/// Reads the expiry-notice day count as a string from Rsi and compares it with MinDays.
		/// OdaysLeft receives the parsed day count only when the result is false.
		/// </summary>
		private bool IsNod32LicenceTimeLeftMoreThan(int MinDays, out int OdaysLeft)
		{
			int NODMinDays = 10000;
			OdaysLeft = -10000;
			bool AndLeft = false;
			string timeLeft2Expire = this.Rsi.GetEsetLicenseInfo(SysInfo.EsetI.LI_ExpirationNotifyDays);
			// On failure TryParse writes 0 into NODMinDays, replacing the 10000 start value, so a
			// non-numeric string gives 0 and a false result whenever MinDays is zero or more.
			int.TryParse(timeLeft2Expire, out NODMinDays);
			if (NODMinDays != 10000)
			{
				AndLeft = (NODMinDays > MinDays);
			}
			// Example: "25" with MinDays 10 returns true and OdaysLeft stays -10000; "5" returns
			// false with OdaysLeft 5.
			if (!AndLeft)
			{
				OdaysLeft = NODMinDays;
			}
			// Any string containing "1970" forces false, whatever count was parsed.
			if (timeLeft2Expire.Contains("1970"))
			{
				AndLeft = false;
			}
			return AndLeft;
		}
		/// <summary>
		/// Deletes either debug file once it grows past 500000 bytes, then logs the size and status
		/// of both files. Note that szDbgSpec holds the main debug file's size and szOfDbgSpec
		/// holds the spec file's size.
		/// </summary>
		private void CheckDebugfilesSize()
		{
			FileInfo FiDbgSpec = null;
			FileInfo FiDbg = null;
			QuaviNo_Ass1.W2Log("Entered First Maintanance Func -> CheckDebugfilesSize()\r\n\t\t\t if Debug Files > 0.5 Mb Delete File...", false);
			bool DbgSpec_FileWasDeleted = false;
			bool Dbg_FileWasDeleted = false;
			long szOfDbgSpec = 0L;
			long szDbgSpec = 0L;
			string sdone = "Deleted Dbg";
			string donoDone = "DidNotDeleteYET";
			try
			{
				// Each file has its own try block, so a failure on the main file does not stop the
				// check on the spec file.
				if (File.Exists(this._HtAsSet.DebugFilePath))
				{
					FiDbg = new FileInfo(this._HtAsSet.DebugFilePath);
					szDbgSpec = FiDbg.Length;
					// The comparison is strict: a file of exactly 500000 bytes is kept.
					if (szDbgSpec > 500000L)
					{
						FiDbg.Delete();
						Thread.Sleep(5000); //WAIT TO FREE HD START
						QuaviNo_Ass1.W2Log("Deleted Main Debug File", false);
						Dbg_FileWasDeleted = true;
					}
				}
			}
			catch (Exception ex)
			{
				this.DbgSpecExp("Delete FiDbg", ex, "FiDbg", FiDbg);
			}
			try
			{
				if (File.Exists(this._HtAsSet.DebugSpecFilePath))
				{
					FiDbgSpec = new FileInfo(this._HtAsSet.DebugSpecFilePath);
					szOfDbgSpec = FiDbgSpec.Length;
					if (szOfDbgSpec > 500000L)
					{
						FiDbgSpec.Delete();
						DbgSpec_FileWasDeleted = true;
						Thread.Sleep(5000);//WAIT TO FREE HD END
						QuaviNo_Ass1.W2Log("Deleted  Debug Spec File", false);
					}
				}
			}
			catch (Exception ex)
			{
				this.DbgSpecExp("Delete FiDbgSpec", ex, "FiDbgSpec", FiDbgSpec);
			}
			QuaviNo_Ass1.W2Log("Exiting CheckDebugfilesSize()", false);
			// A file that does not exist is reported with size 0 and the not-deleted status.
			if (Dbg_FileWasDeleted)
			{
				QuaviNo_Ass1.W2Log(string.Concat(new object[]
				{
					"Main Debug File Size At Delete Time was ",
					szDbgSpec,
					" Bytes, File Status: ",
					sdone,
					" ."
				}), false);
			}
			else
			{
				QuaviNo_Ass1.W2Log(string.Concat(new object[]
				{
					"Main DebugFile Size Is ",
					szDbgSpec,
					" Bytes, File Status: ",
					donoDone,
					" ."
				}), false);
			}
			if (DbgSpec_FileWasDeleted)
			{
				QuaviNo_Ass1.W2Log(string.Concat(new object[]
				{
					"Debug Spec File Size At Delete Time was ",
					szOfDbgSpec,
					" Bytes, File Status: ",
					sdone,
					" ."
				}), false);
				return;
			}
			QuaviNo_Ass1.W2Log(string.Concat(new object[]
			{
				"Debug Spec Size Is ",
				szOfDbgSpec,
				" Bytes, File Status: ",
				donoDone,
				" ."
			}), false);
		}

		private void ReportBackWithOKRecivedCommand(string CommandNameToReportBack, int RemoteActionCode)
		{
		}

		#region SendEmails
		/// <summary>
		/// Mail settings are static fields on ZalteTia.mail, so they are all set immediately before
		/// each send. Any type name other than "DbgSpec" attaches the main debug file, and success
		/// means the send call returned exactly "okMail".
		/// </summary>
		private bool SendDebugFile(string DebugFileTypeName)
		{
			string CurrentStationInfo = this.CurStationInfo.StationInfoFull;
			string fileToattach = this._HtAsSet.DebugFilePath;
			ZalteTia.mail.aReciver = "info@reports.example";
			ZalteTia.mail.bSubject = " קובץ דיבאג של:  " + this.CurStationInfo.stationName;
			ZalteTia.mail.cBody = "<div dir=rtl>מידע זה התקבל מתחנה עם הנתונים הבאים" + "<br />" + CurrentStationInfo + "<br/> <srong>ראה קובץ דיבאג מצורף<srong></div>";
			ZalteTia.mail.dSender = "debug@sender.example";
			ZalteTia.mail.eReciver2 = "info@reports.example";
			if (DebugFileTypeName.Equals("DbgSpec"))
			{
				fileToattach = this._HtAsSet.DebugSpecFilePath;
			}
			return ZalteTia.mail.dSendIxtevo(fileToattach).Equals("okMail");
		}
		#endregion
		#region DebugHelpers
		/// <summary>
		/// Every DbgSpec line goes through W2Log with its second argument true, whereas the direct
		/// W2Log calls in this file pass false.
		/// </summary>
		private void DbgSpec(string Line)
		{
			QuaviNo_Ass1.W2Log(Line, true);
		}
		#endregion

		/// <summary>
		/// Builds a map from drive letter to "free/total" in whole gigabytes, such as "100/256Gb"
		/// for a 256 GiB drive with 100.5 GiB free. CD, RAM, removable, no-root, network and
		/// not-ready drives are skipped, as are drives of 15 GB or less; any exception ends the
		/// scan and returns whatever was collected so far.
		/// </summary>
		private Dictionary<string, string> GetPC_HddInfo()
		{
			Dictionary<string, string> driveAvailabelSpaceCollection = new Dictionary<string, string>();
			try
			{
				DriveInfo[] PcDisks = DriveInfo.GetDrives();
				int btni = 1;
				foreach (DriveInfo D in PcDisks)
				{
					string name = D.ToString();
					// Each drive is looked up again by name through Rsi.HdInfo, and a null result
					// skips that drive.
					DriveInfo DrvInfo = this.Rsi.HdInfo(name);

					if (DrvInfo != null)
					{
						if (DrvInfo.DriveType != DriveType.CDRom)
						{
							if (DrvInfo.DriveType != DriveType.Ram)
							{
								if (DrvInfo.DriveType != DriveType.Removable)
								{
									if (DrvInfo.DriveType != DriveType.NoRootDirectory)
									{
										if (DrvInfo.DriveType != DriveType.Network)
										{
											if (!DrvInfo.IsReady)
											{
												continue;
											}
											// Only the first character of the root name, such as
											// "C" from "C:\", is used as the key.
											string driveLetter = DrvInfo.Name.ToCharArray().First<char>().ToString();
											// TotalSizeGb holds the total size in
											// whole gigabytes. Integer division truncates, so a
											// 15.9 GB drive counts as 15 and is skipped by the
											// check below.
											long TotalSizeGb = DrvInfo.TotalSize / 1073741824L;
											if (TotalSizeGb > 15L)
											{
												long FreeSpaceGb = DrvInfo.AvailableFreeSpace / 1073741824L;
												btni += 13;
												Math.Round(Convert.ToDouble(TotalSizeGb), 2);
												double Actual_PrecentageFree = -1.0;
												try
												{
													Actual_PrecentageFree = Convert.ToDouble(FreeSpaceGb) / Convert.ToDouble(TotalSizeGb) * 100.0;
													driveAvailabelSpaceCollection[driveLetter] = FreeSpaceGb.ToString() + "/" + TotalSizeGb.ToString() + "Gb";

												}

												catch (Exception ex)
												{
													this.DbgSpecExp("trying meter precentege", ex, "meter", Actual_PrecentageFree);
												}
												// continue skips the small-drive log line, which is
												// reached only by drives that fail the size check.
												continue;
											}
											this.DbgSpec("CurrDrive Is Less than 15 Gb");
										}
									}
								}
							}
						}
					}
				}
			}

			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("Exception " + ex, false);
			}
			return driveAvailabelSpaceCollection;
		}

		#region WmiFunctions
		private string CheckHDDHealth(bool FirstTime = true)
		{
            string res = "";
            StringCollection strCol = new StringCollection();
            ManagementClass mClass = new ManagementClass("Win32_DiskDrive");
            foreach (PropertyData strFeat in mClass.Properties)
            {
                strCol.Add(strFeat.Name);
            }
            int i = 0;
            int linecount = 1;
            string[] arrStatus = new string[5];

            foreach (ManagementObject mo in mClass.GetInstances())
            {
                foreach (string strGet in strCol)
                {
                    object propertyValue = mo[strGet];
                }
                foreach (var diskDrive in mClass.GetInstances())
                {
                    string status = (diskDrive as ManagementObject)["Status"].ToString();
                    if (status != "")
                    {
                        var model = (diskDrive as ManagementObject)["Model"].ToString();
                        List<SysInfo.LablMemBankLineSet> caprPart = new List<SysInfo.LablMemBankLineSet>();
                        if (caprPart.Count > 0)
                        {
                            linecount += 26;
                        }

                        arrStatus[i] = (diskDrive as ManagementObject)["Status"].ToString();


                    }

                }

                i++;

                return res;

            }

            return res;



		}

		/// <summary>
		/// Returns the DATA value of the key under the default-user hive, or an empty string when
		/// the key is missing or reading fails; failures are logged instead of thrown.
		/// </summary>
		public string getBitdefender()
		{
			string res = "";
			RegistryKey key4;
			try
			{
				if (Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl") != null)
				{
					key4 = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\Sub_ID_com.bitdefender.cl", true);
					res = key4.GetValue("DATA").ToString();
					key4.Flush();
					key4.Close();
				}
			}
			catch (Exception ex)
			{
				QuaviNo_Ass1.W2Log("error " + ex, false);
			}
			return res;
		}
		#endregion

		/// <summary>
		/// When CheckedBox is true, writes the "Quavotra" Run value, holding the quoted path to
		/// ZalteTia.exe, into the key that matches the OS name and bitness. When false, removes
		/// that value from both the Wow6432Node and the native Run keys.
		/// </summary>
		public void checkRegistry(bool CheckedBox)
		{
			
			// The path is built from the service's base directory, so the executable is expected
			// to sit next to the service.
			string AssistantPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalteTia.exe");
			if (CheckedBox)
			{
				// The XP check compares in upper case, while the later checks use lower-case
				// substrings such as "dows 7" that match "Windows 7". Each later check calls
				// CheckMBAndSysTYPE(1) again, which runs a fresh WMI query every time.
				if (MPC.Info.OSFullName.ToUpper().Contains("XP"))
				{
					RegistryKey AutoRunKeyXp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\microsoft\windows\currentversion\run", true);
					// The autorun value is the tray application's path in quotes.
					AutoRunKeyXp.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					AutoRunKeyXp.Flush();
					AutoRunKeyXp.Close();
				}
				//------ WINDOWS 7 ------//
				if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("dows 7"))
				{
					IsWin7_32 = true;
					// CreateSubKey opens the key for writing, creating it if it is absent, so no
					// null check is needed before SetValue.
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\currentversion\Run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
				}
				//------Windows 10 x86 ------//
				if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
				{
					IsWin10_32 = true;
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\microsoft\Windows\Currentversion\run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
				}


				//------ WINDOWS 8 ------//
				if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("dows 8"))
				{
					IsWin8_64 = true;
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432node\Microsoft\Windows\currentversion\Run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
				}
				////------ WINDOWS 7 ------//
				if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("dows 7"))
				{
					IsWin7_64 = true;
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432node\Microsoft\Windows\currentversion\Run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
				}
				////------ WINDOWS 10 ------//
				if (CheckMBAndSysTYPE(1).Contains("64") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
				{
					IsWin10_64 = true;
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432node\Microsoft\Windows\currentversion\Run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
				}
				if (CheckMBAndSysTYPE(1).Contains("32") && MPC.Info.OSFullName.ToLower().Contains("windows 10"))
				{
					IsWin10_64 = true;
					RegistryKey Key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432node\Microsoft\Windows\currentversion\Run");
					Key.SetValue(@"Quavotra", '"' + AssistantPath + '"');
					Key.Close();
					return;
				}
			}
			else
			{
				// The keys are opened writable and null-checked because either may be absent;
				// DeleteValue with false does not throw when the value is missing.
				RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432node\Microsoft\Windows\currentversion\Run", true);
				if (Key != null)
				{
					Key.DeleteValue(@"Quavotra", false);
					Key.Close();
				}
				RegistryKey Key1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\microsoft\windows\currentversion\run", true);
				if (Key1 != null)
				{
					Key1.DeleteValue(@"Quavotra", false);
					Key1.Close();
				}
			}
		}

		/// <summary>
		/// With T equal to 0, returns "Manufacturer : Product" from Win32_BaseBoard. Any other T
		/// returns "64Bit" when SystemType contains "64" and "32Bit" otherwise, so "x64-based PC"
		/// gives "64Bit" and "X86-based PC" gives "32Bit". When several instances exist the last
		/// one wins.
		/// </summary>
		public string CheckMBAndSysTYPE(int T = 0)
		{
			string FullRes = "";
			string mClassName1 = @"SELECT * FROM Win32_BaseBoard";
			string mClassName2 = @"SELECT * FROM Win32_ComputerSystem";

			// Copying the baseboard query into mClassName2 lets a single searcher serve both
			// modes.
			if (T == 0)
			{ mClassName2 = mClassName1; }
			try
			{
				ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", mClassName2);
				foreach (ManagementObject queryObj in searcher.Get())
				{
					if (T == 0)
					{
						string Manufacturer = queryObj["Manufacturer"].ToString();
						string product = queryObj["Product"].ToString();
						FullRes = (Manufacturer + " : " + product);
					}
					else
					{
						// checkRegistry tests these results with Contains("32") and
						// Contains("64"), and both fixed strings match those checks.
						if (queryObj["SystemType"].ToString().Contains("64"))
						{ FullRes = "64Bit"; }
						else { FullRes = "32Bit"; }
					}
				}
			}
			catch (ManagementException ex)
			{
				// Only ManagementException is caught, returning an empty string; other exceptions,
				// such as a missing property, propagate to the caller.
				QuaviNo_Ass1.W2Log("An error occurred while querying for WMI data: " + ex.Message, false);
			}
			return FullRes;
		}
	}
}
