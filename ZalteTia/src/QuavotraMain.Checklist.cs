using Newtonsoft.Json;
using System;
using System.Data.SQLite;
using System.IO.Compression;
using System.Management;
using System.ServiceModel;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ZalteTia
{
    public partial class QuavotraMain : Form, IDisposable
    {
        /// <summary>
        /// Runs each maintenance task that the server's checklist switches on for this customer and
        /// serial number. Entries are handled in server order, so a setting listed twice runs
        /// twice.
        /// </summary>
        private void checklistperform(string custid, string anydeskid, string sname, string SerialNumber)
        {
            try
            {
                dynamic val = JsonConvert.DeserializeObject(General.getchecklistsettings(SerialNumber, custid));
                foreach (dynamic current in val)
                {
                    dynamic obj = current["setting_name"];
                    dynamic obj2 = current["setting_value"];
                    // An entry runs only when its value is exactly "on" and its frequency is
                    // anything other than the string "undefined".
                    if (!(current["setting_freq"] != "undefined" && obj2 == "on"))
                    {
                        continue;
                    }
                    // Each task has its own try block, so one failing task is logged and the loop
                    // still goes on to the rest.
                    try
                    {
                        if (obj == "systemupdate")
                        {
                            // If this call throws, downloadANDUpdate is skipped for this entry.
                            General.updatechecklistsettings(SerialNumber);
                            downloadANDUpdate(SerialNumber, custid);
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        if (obj == "tempfolder")
                        {
                            Rsi.emptyTempFolder();
                        }
                    }
                    catch (Exception ex3)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex3, false);
                    }
                    try
                    {
                        if (obj == "windowslogfiles")
                        {
                            Rsi.emptyWindowslogfiles();
                        }
                    }
                    catch (Exception ex4)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex4, false);
                    }
                    try
                    {
                        if (obj == "windowserrorreports")
                        {
                            Rsi.emptyWindowsErrorReports();
                        }
                    }
                    catch (Exception ex5)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex5, false);
                    }
                    try
                    {
                        if (obj == "dnscache")
                        {
                            Rsi.emptyDNScache();
                        }
                    }
                    catch (Exception ex6)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex6, false);
                    }
                    try
                    {
                        if (obj == "temporaryfileedges")
                        {
                            Rsi.emptyTemporaryfileedges();
                        }
                    }
                    catch (Exception ex7)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex7, false);
                    }
                    try
                    {
                        if (obj == "temporaryfileie")
                        {
                            Rsi.emptytemporaryfileie();
                        }
                    }
                    catch (Exception ex8)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex8, false);
                    }
                    try
                    {
                        if (obj == "printercleaning")
                        {
                            Rsi.printercleaning();
                        }
                    }
                    catch (Exception ex9)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex9, false);
                    }
                    try
                    {
                        if (obj == "chkdsk")
                        {
                            Rsi.chkdskCleanProcess();
                        }
                    }
                    catch (Exception ex10)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex10, false);
                    }
                }
            }
            catch (Exception ex11)
            {
                // Reached when fetching or parsing the checklist fails, or when the parsed result
                // cannot be looped over. The whole run is then abandoned after one log line.
                QuaviNo_Ass1.W2Log("Exception " + ex11, false);
            }
        }
    }
}
