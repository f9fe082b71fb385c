/*
 * Handles the form's UI events: tray icon clicks, menu items, buttons and the embedded WebBrowser,
 * whose loaded pages drive local actions. Each time a page finishes loading,
 * webBrowser1_DocumentCompleted reads its input, form and select elements. An action input runs
 * maintenance routines on Rsi. A form whose class contains "setting" has its inputs gathered into
 * a UserSettings object and saved through localDB. Anchors with known class names get C# click
 * handlers that open system windows or a web search. Several handlers read user_info rows through
 * localDB.getUser_Info on the shared sqlite_conn and use the station and SerialNumber to build
 * portal URLs or send status.
 */
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZalteTia
{
    public partial class QuavotraMain : Form
    {
        /// <summary>
        /// Writes json to filename only when nothing exists there yet, so an existing file is never
        /// overwritten or appended to. Any I/O error is logged through QuaviNo_Ass1.W2Log and
        /// swallowed rather than returned to the caller.
        /// </summary>
        private void makefile(string filename, string json)
        {
            try
            {
                if (!File.Exists(filename))
                {
                    // File.Create opens the new file for writing, and the using block closes it
                    // even if Write throws.
                    using (FileStream fs = File.Create(filename))
                    {
                        // Convert the string to a byte array and write it to the file.
                        byte[] info = new UTF8Encoding(true).GetBytes(json);
                        // GetBytes returns only the encoded text. The byte-order mark that
                        // UTF8Encoding(true) allows comes only from GetPreamble, so no mark is
                        // written here.
                        fs.Write(info, 0, info.Length);
                    }
                }
            }
            catch (Exception e)
            {
                // Concatenating the exception calls Exception.ToString, so the log gets the type,
                // message and stack trace, not just the message.
                QuaviNo_Ass1.W2Log("Exception " + e, false);
            }
        }
        /// <summary>
        /// File.Exists also returns false for a directory, a null or empty path, or a path the
        /// process cannot check, so false does not prove that nothing is there.
        /// </summary>
        private bool checkfile(string filename)
        {
            bool exists = false;
            if (File.Exists(filename))
            {
                exists = true;
            }
            return exists;

        }

        /// <summary>
        /// Reloads the current page and shows the form. Removing the handler before adding it keeps
        /// webBrowser1_DocumentCompleted attached once however often this runs, so the reload fires
        /// it a single time.
        /// </summary>
        private void Openezipc_Click(object sender, EventArgs e)
        {
            webBrowser1.Refresh();
            webBrowser1.DocumentCompleted -= webBrowser1_DocumentCompleted;
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            this.Show();
        }

        /// <summary>
        /// verifies that the get_user_info has values to support user who clicks to senddebug
        /// </summary>
        private void Senddebug_Click(object sender, EventArgs e)
        {
            try
            {
                // getUser_Info hands back a reader over the user_info rows on the shared
                // sqlite_conn. It is read forward once and closed after the loop.
                SQLiteDataReader user_query = localDB.getUser_Info(this.sqlite_conn);
                if (user_query.HasRows)
                {
                    while (user_query.Read())
                    {
                        string user_station = user_query["station_name"].ToString();
                        string user_customer_name = user_query["customer_name"].ToString();
                        string user_customer_id = user_query["SerialNumber"].ToString();
                        // Rows with an empty station_name are skipped. Each row that has one
                        // uploads debug data under its SerialNumber and shows its own message box,
                        // so two such rows upload twice.
                        if (user_station != "")
                        {
                            General.uploaddebug(user_customer_id);
                            MessageBox.Show("Debug Send Successfully to server");
                        }
                    }
                }
                user_query.Close();
            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Support Senddebug_Click Error Thrown: " + err.Message, false);
            }
        }
        private void Opensupport_Click(object sender, EventArgs e)
        {
            try
            {
                SQLiteDataReader user_query = localDB.getUser_Info(this.sqlite_conn);
                if (user_query.HasRows)
                {
                    while (user_query.Read())
                    {
                        string user_station = user_query["station_name"].ToString();
                        // The " - " suffix separates the customer name from the station inside the
                        // single name parameter.
                        string user_customer_name = user_query["customer_name"].ToString() + " - ";
                        string user_customer_id = user_query["SerialNumber"].ToString();

                        // Each qualifying row overwrites webBrowser1.Url, so with several rows the
                        // last one's page is the one that loads. For example, customer "Shop",
                        // station "Till2" and serial "123" give name=Shop -
                        // Till2&cmd=desktop&SerialNumber=123.
                        if (user_station != "")
                        {
                            webBrowser1.Url = new Uri("https://crm.helpdesk.example/portal/inquery.asp?name=" + user_customer_name + user_station + "&cmd=desktop&SerialNumber=" + user_customer_id);
                            this.Show();
                        }
                    }
                }
                user_query.Close();
            }
            catch (Exception err)
            {
                // Errors here are logged under the text "Support Form1_Shown", not under this
                // handler's name.
                QuaviNo_Ass1.W2Log("Support Form1_Shown Error Thrown: " + err.Message, false);
            }
        }

        /// <summary>
        /// Takes the WPF NavigationEventArgs type rather than a Windows Forms one, and its body is
        /// empty.
        /// </summary>
        private void webBrowser1_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }
        /// <summary>
        /// Click functionality for Desktop Settings
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // actionName stays empty unless the page has an input whose name attribute contains
            // "actionname". When it is empty, the whole task block below is skipped.
            string actionName = "";
            HtmlElementCollection actionInputs = webBrowser1.Document.GetElementsByTagName("input");

            if (actionInputs != null)
            {
                foreach (HtmlElement element in actionInputs)
                {
                    // Every input whose name contains "actionname" overwrites actionName, so when
                    // several match, the last one in document order wins.
                    if (element.GetAttribute("Name").Contains("actionname"))
                    {

                        actionName = element.GetAttribute("value");
                    }
                }
            }

            if (actionName != "")
            {
                // The raw action value is logged before any task runs, so the log records the
                // page's request even if a task then throws.
                QuaviNo_Ass1.W2Log("acname " + actionName, false);
                bool all = false;
                // All matching is by substring, so one action value naming several tasks runs each
                // of them. For example, "tempfolderdo dnscachedo" runs both tasks and leaves
                // taskMessage as "DNS Cache Clean Task Completed", the last message set.
                if (actionName.Contains("alldo"))
                {
                    // alldo forces every branch below to run whatever other names the value holds.
                    // Each branch then leaves taskMessage alone, so only the final message is set.
                    all = true;
                }

                string taskMessage = "";
                // The non-short-circuit | evaluates both operands, which for two bools gives the
                // same result as ||. Task.Run(...).Wait() runs the routine on a pool thread but
                // blocks this UI thread until it ends, and an exception inside it comes back from
                // Wait as an AggregateException.
                if (actionName.Contains("printercleaningdo") | all)
                { Task.Run(() => { Rsi.printercleaning(); }).Wait();
                    if (!all)
                        taskMessage = "Printer Cleaning Task Completed";
                }
                if (actionName.Contains("tempfolderdo") | all)
                {
                    // Same pattern as printer cleaning: the UI thread waits for the temp folder
                    // routine to finish before checking the next name.
                    Task.Run(() => { Rsi.emptyTempFolder(); }).Wait();
                    if (!all)
                        taskMessage = "Temp Folder Task Completed";
                }
                if (actionName.Contains("recyclebindo") | all)
                {
                    if (!all)
                        taskMessage = "Recyclebin Empty Task Completed";
                }
                if (actionName.Contains("chkdskdo") | all)
                {
                    // From here on the routines are called directly on the UI thread, not through
                    // Task.Run, and each one blocks until it returns.
                    Rsi.chkdskCleanProcess(); ;
                    if (!all)
                        taskMessage = "Chkdsk Clean Task Completed";
                }
                if (actionName.Contains("windowslogfilesdo") | all)
                {
                    // The windowslogfilesdo action is served by Rsi.emptytemporaryfileie.
                    Rsi.emptytemporaryfileie(); 
                    if (!all)
                        taskMessage = "Windows Log Files Clean Task Completed";
                }
                if (actionName.Contains("windowserrorreportsdo") | all)
                {
                    Rsi.emptyWindowsErrorReports();
                    if (!all)
                        taskMessage = "Windows Error Reports Clean Task Completed";
                }
                if (actionName.Contains("dnscachedo") | all)
                {

                    Rsi.emptyDNScache(); 
                    if (!all)
                        taskMessage = "DNS Cache Clean Task Completed";
                }
                // With alldo every per-task message was skipped, so this is the only message set
                // in that case.
                if (all)
                    taskMessage = "All Task Completed";
            }

            // setting becomes true if any form's class contains "setting". Only then are the
            // settings read and passed to InsertUpdateUserSettings, so other pages never reach
            // that call.
            bool setting = false;
            HtmlElementCollection forms = webBrowser1.Document.GetElementsByTagName("form");

            if (forms != null)
            {
                foreach (HtmlElement element in forms)
                {
                    // GetAttribute takes "className", the DOM property name, to read the HTML
                    // class attribute. Contains is a case-sensitive substring test, so a class
                    // such as "settings-panel" matches too.
                    if (element.GetAttribute("className").Contains("setting"))
                    {
                        setting = true;
                    }
                }
            }

            if (setting)
            {
                // Every field starts empty, so a setting with no matching input on the page
                // reaches UserSettings as an empty string.
                string ramlimit = "";
                string hddtmp = "";
                string cputmp = "";
                string freesdpace = "";
                string freespacec = "";
                string freespacee = "";
                string lang = "";
                string antivirus = "";
                string restore = "";
                string autoupdate = "";
                string officestatus = "";
                string processorlimit = "";
                string osstatus = "";
                string bluscreen = "";
                HtmlElementCollection inputs = webBrowser1.Document.GetElementsByTagName("input");
                if (inputs != null)
                {
                    foreach (HtmlElement element in inputs)
                    {
                        // Each input is tested against every class key, and a later matching input
                        // overwrites an earlier one. One input whose class holds two keys fills
                        // both fields.
                        if (element.GetAttribute("className").Contains("ramlimit"))
                        {
                            ramlimit = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("processorlimit"))
                        {
                            processorlimit = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("hddtmp"))
                        {
                            hddtmp = element.GetAttribute("value");

                        }
                        if (element.GetAttribute("className").Contains("cputmp"))
                        {
                            cputmp = element.GetAttribute("value");

                        }
                        // The value from the "freespaced" input is held in freesdpace and saved as
                        // userSettings.freespaced.
                        if (element.GetAttribute("className").Contains("freespaced"))
                        {
                            freesdpace = element.GetAttribute("value");
                               
                        }
                        // freespacec, freespaced and freespacee differ only in their last letter.
                        // None of the three is a substring of another, so each test matches only
                        // its own class.
                        if (element.GetAttribute("className").Contains("freespacec"))
                        {
                            freespacec = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("freespacee"))
                        {
                            freespacee = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("antivirus"))
                        {
                            antivirus = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("restore"))
                        {
                            restore = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("autoupdate"))
                        {
                            autoupdate = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("officestatus"))
                        {
                            officestatus = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("osstatus"))
                        {
                            osstatus = element.GetAttribute("value");
                        }
                        if (element.GetAttribute("className").Contains("bluscreen"))
                        {
                            bluscreen = element.GetAttribute("value");
                        }
                    }
                }

                {
                    // lang is read from select elements rather than inputs. The last select whose
                    // class contains "lang" wins.
                    HtmlElementCollection selects = webBrowser1.Document.GetElementsByTagName("select");

                    if (selects != null)
                    {
                        foreach (HtmlElement selectElement in selects)
                        {
                            if (selectElement.GetAttribute("className").Contains("lang"))
                            {
                                lang = selectElement.GetAttribute("value");
                            }
                        }
                    }

                    // Settings are saved only when the user_info table exists. Otherwise the
                    // values gathered above are dropped.
                    if (localDB.tableAlreadyExists(this.sqlite_conn, "user_info"))
                    {
                        SQLiteDataReader user_query = localDB.getUser_Info(this.sqlite_conn);
                        string userstation = "";
                        string usercustid = "";
                        string SerialNumber = "";

                        if (user_query.HasRows)
                        {
                            // If user_info has several rows, the last one supplies the station,
                            // customer id and serial. With no rows all three stay empty and the
                            // settings are still saved with blank ids. This reads the columns
                            // user_station and custid, while the support handlers read
                            // station_name and customer_name from the same query.
                            while (user_query.Read())
                            {
                                userstation = user_query["user_station"].ToString();
                                usercustid = user_query["custid"].ToString();
                                SerialNumber = user_query["SerialNumber"].ToString();
                            }
                        }
                        UserSettings userSettings = new UserSettings();
                        userSettings.SerialNumber = SerialNumber;
                        userSettings.custID = usercustid;
                        userSettings.stationid = userstation;
                        userSettings.antivirus = antivirus;
                        userSettings.hddtmp = hddtmp;
                        userSettings.cputmp = cputmp;
                        userSettings.lang = lang;
                        userSettings.freespacec = freespacec;
                        userSettings.freespaced = freesdpace;
                        userSettings.freespacee = freespacee;
                        userSettings.osstatus = osstatus;
                        userSettings.autoupdate = autoupdate;
                        userSettings.bluscreen = bluscreen;
                        userSettings.officestatus = officestatus;
                        userSettings.processorlimit = processorlimit;
                        userSettings.ramlimit = ramlimit;
                        userSettings.restore = restore;
                        // One call passes all fourteen page values plus the three ids, so every
                        // load of a settings page writes the full set at once.
                        localDB.InsertUpdateUserSettings(this.sqlite_conn, userSettings);
                    }
                }
            }

            // Anchors are scanned on every DocumentCompleted, including action and settings pages.
            // An anchor whose class contains several keys gets several handlers, and all of them
            // run on one click. "restore" is the same substring the settings scan uses, but here
            // it is tested on a elements.
            HtmlElementCollection anchors = webBrowser1.Document.GetElementsByTagName("a");
            if (anchors != null)
            {
                foreach (HtmlElement anchor in anchors)
                {
                    if (anchor.GetAttribute("className").Contains("network"))
                    {
                       anchor.Click += cSharpNetwork;
                    }
                    if (anchor.GetAttribute("className").Contains("firewall"))
                    {
                        anchor.Click += cSharpFirewallSettings;
                    }
                    if (anchor.GetAttribute("className").Contains("restore"))
                    {
                        anchor.Click += cSharpSystemRestore;
                    }
                    if (anchor.GetAttribute("className").Contains("renamepc"))
                    {
                        // Only the renamepc match is logged, with the anchor's full class string.
                        QuaviNo_Ass1.W2Log("class " + anchor.GetAttribute("className"), false);

                        anchor.Click += cSharpRenameSysName;
                    }
                    if (anchor.GetAttribute("className").Contains("harddrive"))
                    {
                        anchor.Click += cSharpMyPCWindow;
                    }
                    if (anchor.GetAttribute("className").Contains("videocard"))
                    {
                        anchor.Click += cSharpSearchVideoInternet;
                    }
                    if (anchor.GetAttribute("className").Contains("searchinternet"))
                    {
                        anchor.Click += cSharpSearchInternet;
                    }
                }
            }
        }
        public void emptyRecycleBin(object sender, EventArgs e)
        {     
        }
        /// <summary>
        /// Searches for the clicked anchor's title. sender is the HtmlElement this handler was
        /// attached to. EscapeDataString encodes spaces as %20, so a title "Wi-Fi driver" becomes
        /// q=Wi-Fi%20driver.
        /// </summary>
        public void cSharpSearchInternet(object sender, EventArgs e)
        {
            try
            {
                QuaviNo_Ass1.W2Log("cSharpSearchInternet " , false);

                string link = ((HtmlElement)sender).GetAttribute("title");
                Process.Start("https://www.google.com/search?q=" + Uri.EscapeDataString(link));

            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);

            }

        }
        /// <summary>
        /// Same search as cSharpSearchInternet but with no try block, so an exception from
        /// Process.Start leaves the click handler.
        /// </summary>
        public void cSharpSearchVideoInternet(object sender, EventArgs e)
        {
            string link = ((HtmlElement)sender).GetAttribute("title");
            Process.Start("https://www.google.com/search?q=" + Uri.EscapeDataString(link));

        }
        public void cSharpMyPCWindow(object sender, EventArgs e)
        {
            try
            {
                // Here the page refreshes before the window opens. The firewall and network
                // handlers open their window first and refresh after.
                webBrowser1.Refresh();
                QuaviNo_Ass1.OpenMyPCWindow();

            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);

            }

        }
        public void cSharpFirewallSettings(object sender, EventArgs e)
        {
            try
            {
                QuaviNo_Ass1.OpenFirewallSettings();
                webBrowser1.Refresh();

            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);

            }

        }
        /// <summary>
        /// Click functionality for System restore link
        /// </summary>
        public void cSharpSystemRestore(object sender, EventArgs e)
        {
            try
            {
                QuaviNo_Ass1.W2Log("cSharpSystemRestore ", false);
                // Runs systempropertiesprotection.exe through cmd /c with no console window. The
                // UI thread waits for the cmd.exe process to exit, and only then is the page
                // refreshed.
                ProcessStartInfo cmdsi = new ProcessStartInfo();
                cmdsi.FileName = "cmd.exe";
                cmdsi.Arguments = "/c systempropertiesprotection.exe";
                cmdsi.CreateNoWindow = true;
                cmdsi.UseShellExecute = false;
                Process compMngmt = new Process();
                compMngmt.StartInfo = cmdsi;
                compMngmt.Start();
                compMngmt.WaitForExit();
                webBrowser1.Refresh();

            }
            catch (Exception)
            {
            }
        }
        public void cSharpRenameSysName(object sender, EventArgs e)
        {
            // Starts the computer-name dialog directly, without waiting, refreshing or a try
            // block.
            Process.Start("SystemPropertiesComputerName.exe");

        }
        public void cSharpNetwork(object sender, EventArgs e)
        {
            try
            {
                QuaviNo_Ass1.OpenNetworkWin();
                webBrowser1.Refresh();

            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("Exception " + err, false);

            }

        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void QUAVOTRA_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Every key press reaching the browser is logged. Only F5 does more.
            QuaviNo_Ass1.W2Log("webBrowser1_PreviewKeyDown ", false);

            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                QuaviNo_Ass1.W2Log("webBrowser1_PreviewKeyDown " + e.KeyCode.ToString(), false);
                try
                {
                    // The version is read once before the loop and sent with each qualifying row.
                    string fileVersion = getCurrentVersion();

                    SQLiteDataReader user_query = localDB.getUser_Info(this.sqlite_conn);
                    if (user_query.HasRows)
                    {
                        while (user_query.Read())
                        {
                            string user_station = user_query["user_station"].ToString();
                            string user_cust_id = user_query["custid"].ToString();
                            string SerialNumber = user_query["SerialNumber"].ToString();
                            QuaviNo_Ass1.W2Log("webBrowser1_PreviewKeyDown " + SerialNumber, false);

                            // Rows missing either SerialNumber or custid are skipped. The two
                            // calls below have separate try blocks, so a failed status send still
                            // lets DisplayCurSysInfo run.
                            if (SerialNumber != "" && user_cust_id != "")
                            {
                                try
                                {
                                    General.anydeskStatus(user_station, user_cust_id, fileVersion, SerialNumber);
                                }
                                catch (Exception err)
                                {
                                    QuaviNo_Ass1.W2Log("Exception " + err, false);
                                }
                                try
                                {
                                    DisplayCurSysInfo(user_cust_id, user_station, fileVersion, SerialNumber);
                                }
                                catch (Exception err)
                                {
                                    QuaviNo_Ass1.W2Log("Exception " + err, false);
                                }
                            }
                        }
                    }
                    user_query.Close();
                }
                catch (Exception err)
                {
                    QuaviNo_Ass1.W2Log("err " + err, false);
                }
                // These lines follow the catch, so the reload and handler rewiring happen even
                // when the database work failed. Removing the handler before adding it keeps
                // exactly one DocumentCompleted subscription.
                webBrowser1.Refresh();
                webBrowser1.DocumentCompleted -= webBrowser1_DocumentCompleted;
                webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            }
        }

        private void onlineOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }


        private void QUAVOTRA_Click(object sender, EventArgs e)
        {

        }

        private void QUAVOTRA_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A left click toggles the tray context menu. If it is visible it is hidden and
                // closed; otherwise TrayMenuContext builds it and it is shown at the cursor.
                if (e.Button == MouseButtons.Left)
                {

                    if (QUAVOTRA != null)
                    {

                        if (QUAVOTRA.ContextMenuStrip.Visible) {
                            QUAVOTRA.ContextMenuStrip.Visible = false;
                            QUAVOTRA.ContextMenuStrip.Hide();           //Its collapse
                            QUAVOTRA.ContextMenuStrip.Close();
                        }
                        else
                        {

                            TrayMenuContext();
                            QUAVOTRA.Visible = true;
                            QUAVOTRA.ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
                        }
                    }
                    else{
                        // This branch, like the right-click one, uses QUAVOTRA and its
                        // ContextMenuStrip right after TrayMenuContext, so both must be set by
                        // then. A NullReferenceException would be caught below and only its
                        // message logged.
                        TrayMenuContext();
                        QUAVOTRA.Visible = true;
                        QUAVOTRA.ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
                    }
                }
                // A right click acts only while QUAVOTRA is null, and in that case also makes
                // menuStrip1 visible.
                if (e.Button == MouseButtons.Right && QUAVOTRA == null)
                {
                    TrayMenuContext();
                    QUAVOTRA.Visible = true;
                    menuStrip1.Visible = true;
                    QUAVOTRA.ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y);
                }

            }
            catch (Exception err)
            {
                QuaviNo_Ass1.W2Log("QUAVOTRA_MouseUp " + err.Message, false);
            }


        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {
        }

        private void tableLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel2_Paint_1(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// Static, so it uses no form state. Errors go to Console rather than to W2Log like the
        /// other handlers.
        /// </summary>
        static void StartTaskManagerWithPerformanceTab()
        {
            try
            {
                // Start Task Manager with the Performance tab
                Process.Start("taskmgr.exe", "/performance");
            }

            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {
            // label1 and button2 both open Task Manager on the Performance tab through the same
            // helper.
            StartTaskManagerWithPerformanceTab();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            StartTaskManagerWithPerformanceTab();
        }

        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void label3_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Opens the helpdesk site. On failure only the exception message is logged, not
                // the stack trace.
                System.Diagnostics.Process.Start("https://www.helpdesk.example/");
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex.Message, false);
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the client PC page for the last user_info row with a non-empty
                // SerialNumber. With no table or no such row, the browser keeps its current page.
                if (localDB.tableAlreadyExists(this.sqlite_conn, "user_info"))
                {

                    SQLiteDataReader user_query = localDB.getUser_Info(this.sqlite_conn);
                    if (user_query.HasRows)
                    {
                        while (user_query.Read())
                        {
                            string user_cust_id = user_query["SerialNumber"].ToString();

                            if (user_cust_id != "")
                            {
                                webBrowser1.Url = new Uri("https://crm.helpdesk.example/portal/clientpc.asp?SerialNumber=" + user_cust_id + "&cmd=desktop");
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine("Error: " + err.Message);
            }

        }
        private void timer1_Tick_1(object sender, EventArgs e)
        {
           
        }
        public void MenuExit_Click(object sender, EventArgs e)
        {
            // Ends the message loop for the whole application, not just this form, which also
            // stops the tray icon handlers.
            Application.Exit();
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // Hide keeps the form alive with its browser and database connection, so
            // Openezipc_Click or Opensupport_Click can show it again.
            Hide();
        }

        private void openOnlineToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as button1: the form is hidden, not closed.
            Hide();
        }

        private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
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
            Hide();
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components container, then lets Form.Dispose release the
            // controls such as webBrowser1. disposing is false when called from a finalizer, and
            // managed objects are left alone then.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
