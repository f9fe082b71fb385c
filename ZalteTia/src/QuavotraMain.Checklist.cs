/*
 * Runs a maintenance checklist fetched as JSON for a serial number and customer id, sending each
 * enabled entry to a cleanup or update routine. The settings string from
 * General.getchecklistsettings is deserialized dynamically and walked item by item, and each
 * item's setting_name is matched against a fixed set of names. Each action sits in its own try
 * block, so a failing step is logged through QuaviNo_Ass1.W2Log and the loop goes on with the
 * remaining checks and items. The anydeskid and sname parameters are not read here.
 */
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
        private void checklistperform(string custid, string anydeskid, string sname, string SerialNumber)
        {
            try
            {
                // The string must deserialize to something enumerable whose items carry
                // setting_name, setting_value and setting_freq; malformed text throws here and the
                // outer catch ends the run with nothing executed.
                dynamic checklist = JsonConvert.DeserializeObject(General.getchecklistsettings(SerialNumber, custid));
                foreach (dynamic current in checklist)
                {
                    dynamic settingName = current["setting_name"];
                    dynamic settingValue = current["setting_value"];
                    // An item runs only when setting_freq is not the literal "undefined" and
                    // setting_value equals "on"; for example freq "weekly" with value "on" runs,
                    // while value "off" or freq "undefined" skips to the next item.
                    if (!(current["setting_freq"] != "undefined" && settingValue == "on"))
                    {
                        continue;
                    }
                    try
                    {
                        // The name checks are separate ifs rather than else-ifs, so every item is
                        // tested against all names, yet only the block whose name matches does any
                        // work.
                        if (settingName == "systemupdate")
                        {
                            // Both calls share one try, so if updating the settings throws,
                            // downloadANDUpdate is skipped for this item.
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
                        if (settingName == "tempfolder")
                        {
                            // Each Rsi call below gets its own try, so a failure in one cleanup
                            // cannot block a later one for a different item.
                            Rsi.emptyTempFolder();
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        if (settingName == "windowslogfiles")
                        {
                            Rsi.emptyWindowslogfiles();
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        if (settingName == "windowserrorreports")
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
                        if (settingName == "dnscache")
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
                        if (settingName == "temporaryfileedges")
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
                        if (settingName == "temporaryfileie")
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
                        if (settingName == "printercleaning")
                        {
                            Rsi.printercleaning();
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                    try
                    {
                        if (settingName == "chkdsk")
                        {
                            Rsi.chkdskCleanProcess();
                        }
                    }
                    catch (Exception ex)
                    {
                        QuaviNo_Ass1.W2Log("Exception " + ex, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the per-action blocks, such as fetching,
                // parsing or enumerating the checklist, and it abandons all remaining items.
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }
    }
}
