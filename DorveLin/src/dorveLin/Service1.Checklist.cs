/*
 * Fetches a JSON list of checklist settings for one device and customer, then runs the maintenance
 * action tied to each setting that is switched on and due. Each entry is read as strings: name,
 * on/off value, frequency, extra value, time value, run-now flag, last update time and hour.
 * General.checkCondition1 decides whether the entry is due, and a run-now flag of "1" forces it.
 * Most actions first call General.updatemysettings or General.updatechecklistsettings and then do
 * the work, each inside its own try/catch that logs through QuaviNo_Ass1.W2Log. errorchecking
 * gathers CPU and test results from shared globals and hands them to General.errorchecking.
 */
using Newtonsoft.Json;
using System;
using System.ServiceProcess;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using ZalteTia;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;

namespace dorveLin
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Runs one pass over the checklist for the given serial number and customer. anydeskid is
        /// used here only when it is passed on to downloadANDUpdate for the systemupdate entry.
        /// Entries are handled one after another on the calling thread, except tempfolder, which
        /// starts its own thread.
        /// </summary>
        public void checklistperform(string custid, string anydeskid, string sname, string SerialNumber)
        {
            try
            {
                // The settings arrive as a JSON string and are walked dynamically. Any failure in
                // fetching or parsing them, or a result that cannot be enumerated, lands in the
                // outer catch, so no entry runs in that pass.
                var ak = ZalteTia.General.getchecklistsettings(SerialNumber, custid);
                dynamic all = JsonConvert.DeserializeObject(ak);
                foreach (dynamic d in all)
                {
                    // p and v stay dynamic JSON tokens. Their comparisons with string literals
                    // below are resolved at run time against the token's value.
                    var p = d["setting_name"];
                    var v = d["setting_value"];
                    // Prefixing with "" turns each token into a string. A missing key gives an
                    // empty string, not null.
                    var f = "" + d["setting_freq"];
                    var xv = "" + d["setting_extval"];
                    var timeval = "" + d["setting_timeval"];
                    var donow = "" + d["setting_donow"];

                    var lastupdatetime = "" + d["lastupdatetime"];
                    var hr = "" + d["hr"];

                    // An entry is considered only when its frequency is not the literal
                    // "undefined" and its value is exactly "on". An empty frequency passes this
                    // test. Because the run-now override sits inside this block, an entry with
                    // frequency "undefined" is skipped even when setting_donow is "1".
                    if (f != "undefined" && v == "on")
                    {
                        // The scheduling decision takes frequency, time value, extra value, hour
                        // and last update time. Its boolean result alone decides whether the entry
                        // runs in this pass.
                        var on = General.checkCondition1(f, timeval, xv, hr, lastupdatetime);

                        // A run-now flag of "1" overrides the schedule. For example,
                        // checkCondition1 returning false with donow "1" still runs the action.
                        if (donow == "1")
                        {
                            on = true;
                        }

                        if (on == true)
                        {
                           
                            // Each block below compares p with one setting name, so an entry
                            // triggers at most the block whose name matches. An exception inside a
                            // block is logged, and the loop moves on to the next entry instead of
                            // aborting the pass.
                            try
                            {
                                //----registryclean----------------------------------
                                if (p == "registryclean")
                                {
                                    // Logs the name, value and extra value before the extra value
                                    // is checked, so skipped runs also leave a trace.
                                    QuaviNo_Ass1.W2Log("setting_extval " + p + " : " + v + " : " + xv);
                                    // registryclean needs a usable extra value, which is passed as
                                    // the argument to findanddeleteregistry. An empty or
                                    // "undefined" value skips both the settings update and the
                                    // deletion.
                                    if (xv != "" && xv != "undefined")
                                    {
                                        // The settings update comes before the action, so it is
                                        // recorded even if the action then throws.
                                        General.updatemysettings(SerialNumber, "registryclean");
                                        General.findanddeleteregistry(xv);
                                    }
                                }


                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex.ToString(), false);
                            }
                            try
                            {
                                //----microsip----------------------------------
                                if (p == "microsip")
                                {
                                    QuaviNo_Ass1.W2Log("setting_extval " + p + " : " + v + " : " + xv);
                                    if (xv != "" && xv != "undefined")
                                    {
                                        // As with registryclean, an empty or "undefined" extra
                                        // value skips both calls. Otherwise the extra value is
                                        // handed to updatemicrosipfile.
                                        General.updatemysettings(SerialNumber, "microsip");
                                        General.updatemicrosipfile(xv);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }

                            try
                            {
                                //----sysshutdown----------------------------------
                                if (p == "sysshutdown")
                                {
                                    // updatemysettings is called before shutdownPC, so it runs
                                    // before the machine starts going down.
                                    General.updatemysettings(SerialNumber, "sysshutdown");
                                    General.shutdownPC();
                                }

                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            //----downloaddir----------------------------------
                            try
                            {
                                if (p == "downloaddir")
                                {
                                    // The settings update happens first. deldownloaddir takes no
                                    // arguments, so the extra value plays no part here.
                                    General.updatemysettings(SerialNumber, "downloaddir");

                                    General.deldownloaddir();
                                }

                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }

                            try
                            {
                                //----sysrestart----------------------------------
                                if (p == "sysrestart")
                                {
                                    // As with shutdown, the settings update is placed before the
                                    // restart call.
                                    General.updatemysettings(SerialNumber, "sysrestart");
                                    General.restartPC();

                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {

                                //----RestorePoint----------------------------------
                                if (p == "restorepoint")
                                {
                                    QuaviNo_Ass1.W2Log(" Restore " + p);
                                    // Restore points use updatechecklistsettings with a fixed key
                                    // string rather than updatemysettings with the setting name.
                                    // The true argument is then passed to createrestorepoint.
                                    General.updatechecklistsettings(SerialNumber, "updaterestorepointchecklistsettings");
                                    createrestorepoint(SerialNumber, custid, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //----update zaltetia----------------------------------
                                if (p == "zaltetia")
                                {
                                    // The log line here uses the "zaltetia" prefix instead of
                                    // "setting_extval". The extra value is logged but not passed
                                    // to Rsi.checkZalteTia.
                                    QuaviNo_Ass1.W2Log("zaltetia " + p + " : " + v + " : " + xv);
                                    General.updatemysettings(SerialNumber, "zaltetia");
                                    Rsi.checkZalteTia();
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //----SystemUpdate----------------------------------
                                if (p == "systemupdate")
                                {
                                    // Logs with the second argument false, like the exception
                                    // logs, before recording the checklist update and starting
                                    // downloadANDUpdate.
                                    QuaviNo_Ass1.W2Log(" downloadANDUpdate (systemupdate) - " + SerialNumber, false);
                                    General.updatechecklistsettings(SerialNumber, "updatechecklistsettings");
                                    // Only this action receives anydeskid. The trailing true is
                                    // passed the same way as for the restore point and firewall
                                    // calls.
                                    downloadANDUpdate(SerialNumber, custid, anydeskid, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {

                                //----Firewall settings----------------------------------
                                if (p == "firewall")
                                {
                                    // The firewall entry records the update under its own key
                                    // string, then calls firewallsettings with the same serial
                                    // number, customer and true flag pattern.
                                    General.updatechecklistsettings(SerialNumber, "updatechecklistfirewallsettings");
                                    firewallsettings(SerialNumber, custid, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //----recyclebin----------------------------------
                                if (p == "recyclebin")
                                {
                                    // The recycle bin entry has its own inner catch, which logs
                                    // only the exception message. The outer catch therefore never
                                    // sees these failures.
                                    try
                                    {
                                        General.updatemysettings(SerialNumber, "recyclebin");
                                        Rsi.emptyRecycleBin();

                                    }
                                    catch (Exception ex)
                                    {
                                        QuaviNo_Ass1.W2Log("Exception " + ex.Message, false);
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //----tempfolder----------------------------------
                                if (p == "tempfolder")
                                {
                                    General.updatemysettings(SerialNumber, "tempfolder");

                                    // Emptying the temp folder runs on a new thread, so this
                                    // method does not wait for it. The surrounding catch covers
                                    // only the settings update and starting the thread, not errors
                                    // raised inside emptyTempFolder.
                                    new Thread(() => { new SysInfo().emptyTempFolder(); }).Start();
                                }

                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //----windowslogfiles----------------------------------
                                if (p == "windowslogfiles")
                                {

                                    // Unlike the entries above, this one and the next four Rsi
                                    // cleanup entries make no settings update call; they only run
                                    // the cleanup.
                                    Rsi.emptyWindowslogfiles();

                                }

                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {

                                //-----windowserrorfiles----------------------------------
                                if (p == "windowserrorreports")
                                {
                                    Rsi.emptyWindowsErrorReports();

                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {

                                //-----DNScache----------------------------------
                                if (p == "dnscache")
                                {
                                    Rsi.emptyDNScache();

                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //-----temporaryfileedges----------------------------------
                                if (p == "temporaryfileedges")
                                {
                                    Rsi.emptyTemporaryfileedges();
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                //-----temporaryfileie----------------------------------
                                if (p == "temporaryfileie")
                                {
                                    Rsi.emptytemporaryfileie();
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            try
                            {
                                // -----Windows Printer Cleaning----------------------------------
                                if (p == "printercleaning")
                                {
                                    // Printer cleaning is the only Rsi action handed the frequency
                                    // string f.
                                    Rsi.printercleaning(f);
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }
                            
                            try
                            {
                                //-----Windows CHKDSK Cleaning----------------------------------
                                if (p == "chkdsk")
                                {
                                    // The CHKDSK entry is the last name checked. A setting whose
                                    // name matches none of the blocks passes through all of them
                                    // without effect.
                                    Rsi.chkdskCleanProcess();
                                }
                            }
                            catch (Exception ex)
                            {
                                QuaviNo_Ass1.W2Log("Exception " + ex, false);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-action blocks, such as fetching or parsing the
                // settings or reading an entry's fields. Such a failure ends the rest of the pass.
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Collects the current CPU hot-detection result as a string, plus the stored disk
        /// temperature, antivirus, system restore, auto-update and problem description results from
        /// TestResGlobals. It forwards them with the device identifiers to General.errorchecking.
        /// The values are whatever those globals hold at call time, so running the tests that fill
        /// them beforehand determines what gets reported.
        /// </summary>
        private void errorchecking(string custid, string anydeskid, string sname, string SerialNumber)
        {
            General.errorchecking(custid, anydeskid, sname, SerialNumber, CpuHotDetection.GetHotCpu().ToString(), TestResGlobals.TestResultCurrentHddTemp, TestResGlobals.TestAntiVResult, TestResGlobals.TestSysRestore, TestResGlobals.TestAutoUpdates, TestResGlobals.DictProblemDescNerrors);
        }

    }
}
