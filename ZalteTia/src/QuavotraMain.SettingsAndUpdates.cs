/*
 * Loads the main XML settings from the program folder, optionally merges them into an updater
 * template, caches the key setting nodes, and saves the result back. It also checks versions and
 * starts an external updater. StartProgram is the entry path: it builds the file paths, loads the
 * settings, runs the merge through UPDATE_XMLSETTINGS and its two stages, fills _XmlNods, runs the
 * startup routine and saves. The version methods share currentversion.json in the current
 * directory. The update handlers compare it with a downloaded copy, rewrite it and launch
 * ezipcupdate.exe, while getCurrentVersion and VersionInfo_Click only read it. Smaller helpers
 * find text boxes by a segment of their names, read the first-run flag, turn an XHTML table into
 * items and copy folders recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Linq;
using System.Data;
using System.Net;
using System.Diagnostics;

namespace ZalteTia
{
    public partial class QuavotraMain : Form
    {
        /// <summary>
        /// Returns false only when the settings document ends with fewer than two child nodes.
        /// Otherwise it runs the startup routine, saves and returns true. The custid and sname
        /// arguments are only passed on to RunAtStartOfProgram.
        /// </summary>
        private bool StartProgram(string custid,string sname)
        {
            // The updater template is loaded before the current settings, so UPDATE_XMLSETTINGS
            // can later fill it with the current values.
            _HtAsSet.HtAss_XML_UPDATER = XmlFactory.LoadXmlUpdater();
            _HtAsSet.xmlFilePath = Path.Combine(
            _HtAsSet.PathToProgDir, "MainSettings.xml");
            _HtAsSet.DebugFilePath = Path.Combine(
            _HtAsSet.PathToProgDir, "Debug.txt");
            _HtAsSet.DebugSpecFilePath = Path.Combine(_HtAsSet.PathToProgDir, "DebugSpecfic.txt");
            _HtAsSet.HtAss_Xml = new XmlDocument();
            // The document is created fresh just above. If the file is missing or fails to load,
            // it stays empty, its child count is zero and the check below returns false.
            OKLoadedXmlMainSettingFile();
            // A loaded file normally has an XML declaration plus the root element, giving two
            // child nodes. A file holding only a root element has a count of 1 and is treated as a
            // failed load.
            if (!(_HtAsSet.HtAss_Xml != null && _HtAsSet.HtAss_Xml.ChildNodes.Count > 1))
            {
                return DoFailedLoadingMainSettingsXML();
            }
            int selectedLangTP = _HtAsSet.MainTabControlLang.SelectedIndex;
            CheckSelectedLanguage(selectedLangTP);
            // When startTechForm1 is set, the merge is skipped and the file's own structure is
            // kept as it is.
            if(!startTechForm1) {
            // On success the whole settings document is replaced by the template, which now
            // carries the old values for every element name the two share. Elements found only in
            // the old file are dropped, and elements found only in the template keep the
            // template's text.
            if (UPDATE_XMLSETTINGS()) { _HtAsSet.HtAss_Xml = _HtAsSet.HtAss_XML_UPDATER; }
            }
            _XmlNods = new HtAssXmlSettingNodes();
            _XmlNods.Root = _HtAsSet.HtAss_Xml.DocumentElement;
            // The ClientID element must exist, since its text is read below without a null check.
            _XmlNods.ClientID = _XmlNods.Root.GetElementsByTagName("ClientID")[0];
            // InternetInstall is looked up inside its own try, and the node stays null when no
            // such element exists.
            try
            {
                _XmlNods.InternetInstall = _XmlNods.Root.GetElementsByTagName("InternetInstall")[0];
            }
            catch (Exception)
            {
            }
            // An empty ClientID leaves CurrentPcOwnersCustId at its previous value, which the log
            // line records.
            if (_XmlNods.ClientID.InnerText.Length > 0)
            {
                CurrentPcOwnersCustId = _XmlNods.ClientID.InnerText;
            }
            else
            {
                QuaviNo_Ass1.W2Log("After Checking Client id ElementsTextLength, its-לאחר בדיקת זיהוי לקוח אורך טקסט אלמנטים, < 0,\r\n ==>CurrentPcOwnersCustId=" + CurrentPcOwnersCustId, true);
            }
            // Each lookup takes the first element of that name anywhere under the root, whatever
            // its section, and leaves the field null when none exists.
            _XmlNods.FirstTimeRun = _XmlNods.Root.GetElementsByTagName("FirstTimeRun")[0];
            _XmlNods.TotalClientsInstalled = _XmlNods.Root.GetElementsByTagName("TotalClientsInstalled")[0];
            _XmlNods.StationName = _XmlNods.Root.GetElementsByTagName("StationName")[0];
            // Names of one character or less are ignored. Single quotes become the text &quot;, so
            // O'Neil is stored as O&quot;Neil.
            if (_XmlNods.StationName != null && _XmlNods.StationName.InnerText.Length > 1)
            {
                CurrentStationName = _XmlNods.StationName.InnerText.Replace("'", "&quot;");
            }
            _XmlNods.LogMeInName = _XmlNods.Root.GetElementsByTagName("LogMeInName")[0];
            _XmlNods.ClientMail = _XmlNods.Root.GetElementsByTagName("ClientMail")[0];
            _XmlNods.ClientPhone = _XmlNods.Root.GetElementsByTagName("ClientPhone")[0];
            _XmlNods.ClientSkypName = _XmlNods.Root.GetElementsByTagName("ClientSkypName")[0];
            _XmlNods.softwareVer = _XmlNods.Root.GetElementsByTagName("softwareVer")[0];
            _XmlNods.updateStopper = _XmlNods.Root.GetElementsByTagName("updateStopper")[0];
            _XmlNods.updateTime = _XmlNods.Root.GetElementsByTagName("updateTime")[0];
            _XmlNods.ProgramShouldRunAtStartup = _XmlNods.Root.GetElementsByTagName("ProgramShouldRunAtStartup")[0];
            _XmlNods.AllowAutoUpdate = _XmlNods.Root.GetElementsByTagName("AllowAutoUpdate")[0];
            _XmlNods.AllowTestAntiV = _XmlNods.Root.GetElementsByTagName("AllowTestAntiV")[0];
            _XmlNods.AllowTestNod32 = _XmlNods.Root.GetElementsByTagName("AllowTestNod32")[0];
            _XmlNods.AllowTestFirwWall = _XmlNods.Root.GetElementsByTagName("AllowTestFirwWall")[0];
            _XmlNods.AllowTestCritErrors = _XmlNods.Root.GetElementsByTagName("AllowTestCritErrors")[0];
            _XmlNods.AllowTestRestorePoint = _XmlNods.Root.GetElementsByTagName("AllowTestRestorePoint")[0];
            _XmlNods.AllowTestWindowsAutoUpdates = _XmlNods.Root.GetElementsByTagName("AllowTestWindowsAutoUpdates")[0];
            _XmlNods.AllowTestSystemDiskSpace = _XmlNods.Root.GetElementsByTagName("AllowTestSystemDiskSpace")[0];
            _XmlNods.TestSystemDiskSpaceLimit = _XmlNods.Root.GetElementsByTagName("TestSystemDiskSpaceLimit")[0];
            _XmlNods.AllowTestCpuTempOverLimit = _XmlNods.Root.GetElementsByTagName("AllowTestCpuTempOverLimit")[0];
            _XmlNods.AllowTestHddTempOverLimit = _XmlNods.Root.GetElementsByTagName("AllowTestHddTempOverLimit")[0];
            _XmlNods.TestCpuTempOverLimitLimit = _XmlNods.Root.GetElementsByTagName("TestCpuTempOverLimitLimit")[0];
            _XmlNods.TestHddTempOverLimitLimit = _XmlNods.Root.GetElementsByTagName("TestHddTempOverLimitLimit")[0];

            // Startup work runs after all nodes are cached and before the save, so any changes it
            // makes through those nodes are written out.
            RunAtStartOfProgram(custid,sname);

            // Writes back to MainSettings.xml, so a merged template replaces the file on disk.
            SaveXmlMainSettings();

            return true;
        }

        /// <summary>
        /// Returns false without touching anything when the template is missing or has fewer than
        /// two child nodes. Only the top-level sections named testRes and Settings are filled, and
        /// any other section keeps the template's text. Both stage methods always return true, so
        /// once the first check passes the result is true.
        /// </summary>
        private bool UPDATE_XMLSETTINGS()
        {
            bool res = true;
            if (_HtAsSet.HtAss_XML_UPDATER == null || _HtAsSet.HtAss_XML_UPDATER.ChildNodes.Count < 2)
            {
                return false;
            }

            // Iterating as XmlElement casts each child of the template root, so every direct child
            // there is expected to be an element.
            foreach (XmlElement UpdaterNode in _HtAsSet.HtAss_XML_UPDATER.DocumentElement)
            {
                bool updarterMaintest = true;
                bool updarterMainsets = true;

                switch (UpdaterNode.Name)
                {
                    case "testRes":
                        updarterMaintest = UpdateXMLStage1_tests(UpdaterNode);
                        break;
                    case "Settings":
                        updarterMainsets = UpdateXMLStage2_settings(UpdaterNode);
                        break;
                }
                res = updarterMaintest && updarterMainsets;
                if (!res)
                {
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// For each parameter in the template's testRes section, every section of the current
        /// settings is scanned and the text of the same-named child is copied in. Matching uses the
        /// name only, so a parameter X takes its value from X in any section. Because break leaves
        /// only the innermost loop, a later section holding X overrides an earlier one. Unmatched
        /// parameters keep the template's text.
        /// </summary>
        private bool UpdateXMLStage1_tests(XmlElement UpdaterFirstMain)
        {
            var srcMain = _HtAsSet.HtAss_Xml;
            foreach (XmlNode param in UpdaterFirstMain)
            {
                foreach (XmlElement mainData in srcMain.DocumentElement)
                {
                    foreach (XmlNode item in mainData)
                    {
                        if (item.Name.Equals(param.Name))
                        {
                            param.InnerText = item.InnerText;
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Does the same name-only copy for the Settings section, using index loops. For example, a
        /// template AllowAutoUpdate of 0 becomes 1 when the current file has AllowAutoUpdate set to
        /// 1 under any section.
        /// </summary>
        private bool UpdateXMLStage2_settings(XmlElement UpdaterSecondMain)
        {
            var srcMain = _HtAsSet.HtAss_Xml;
            for (int param = 0; param < UpdaterSecondMain.ChildNodes.Count; param++)
            {
                foreach (XmlElement mainData in srcMain.DocumentElement)
                {
                    for (int sec = 0; sec < mainData.ChildNodes.Count; sec++)
                    {
                        var item = mainData.ChildNodes[sec];
                        var paran = UpdaterSecondMain.ChildNodes[param];
                        if (item.Name.Equals(paran.Name))
                        {
                            paran.InnerText = item.InnerText;
                            break;
                        }
                    }
                }

            }
            return true;

        }

        /// <summary>
        /// Always returns false, whether the load succeeds, the file is missing or an exception is
        /// logged. StartProgram ignores the value and inspects the document's child count instead.
        /// </summary>
        private bool OKLoadedXmlMainSettingFile()
        {
            var retOfDoFailedLoadingMainSettingsXML = false;
            try
            {
                if (File.Exists(_HtAsSet.xmlFilePath))
                {
                    _HtAsSet.HtAss_Xml.Load(_HtAsSet.xmlFilePath);
                }
                else
                {
                    retOfDoFailedLoadingMainSettingsXML = DoFailedLoadingMainSettingsXML();
                }
            }
            catch (Exception x)
            {
                DbgSpecExp("DoFailedLoadingMainSettingsXML()", x, "retOfDoFailedLoadingMainSettingsXML", retOfDoFailedLoadingMainSettingsXML);
            }
            return retOfDoFailedLoadingMainSettingsXML;
        }

        /// <summary>
        /// Logs the failure and returns false, which StartProgram passes on as its own result.
        /// </summary>
        private bool DoFailedLoadingMainSettingsXML()
        {
            DbgSpec("DoFailedLoadingMainSettingsXML() retOfDoFailedLoadingMainSettingsXML");
            return false;
        }

        /// <summary>
        /// Minimizes the window and removes its taskbar button. The state check avoids reassigning
        /// when the window is already minimized.
        /// </summary>
        private void minimizeFormToSysTray()
        {
            if (WindowState != FormWindowState.Minimized)
                WindowState = FormWindowState.Minimized;
            // for the task bar icon
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Collects the text boxes whose name's second underscore-separated part equals TbxID and
        /// stores them in FormCtrls.AllClientId_TBX. It returns true as soon as one has text, and
        /// false when there are no matches or all are empty. For example, with TbxID ClientId, a
        /// box named tbx_ClientId_2 counts.
        /// </summary>
        public bool CheckVallAllTbx(string TbxID)
        {
            FormCtrls.AllClientId_TBX = GetAllAppsTBXs(TbxID, 1);
            foreach (var tbx in FormCtrls.AllClientId_TBX)
            {

                if (tbx.TextLength>0)
                {
                    return true;

                }
            }
            return false;
        }

        private void SaveXmlMainSettings()
        {
            try
            {
                _HtAsSet.HtAss_Xml.Save(_HtAsSet.xmlFilePath);
            }
            catch (Exception x)
            {
                QuaviNo_Ass1.W2Log("error saving XML-חיסכון שגיאה" + x.Message, false);
            }
        }

        /// <summary>
        /// Searches only three levels: the first TabControl directly on the form, its tab pages,
        /// and the containers directly on each page. It takes only text boxes sitting directly in
        /// those containers. The form must have a TabControl as a direct child, since the result is
        /// used without a null check.
        /// </summary>
        private List<TextBox> GetAllAppsTBXs(string testName, int SplitPosition)
        {
            List<TextBox> tbxList = new List<TextBox>();
            Control firstTabControl = this.Controls.OfType<TabControl>().FirstOrDefault();
            var tabPages = firstTabControl.Controls;
            foreach (Control tabPage in tabPages)
            {
                var sections = tabPage.Controls;
                foreach (Control section in sections)
                {
                    var sectionControls = section.Controls;
                    List<TextBox> textBoxes = sectionControls.OfType<TextBox>().ToList();
                    foreach (var item in textBoxes)
                    {
                        // The length check ensures index 1 exists, which is the only position
                        // passed in this code. A name with no underscore, such as tbxClient, is
                        // skipped.
                        if (item.Name.Split('_').Length > 1 && item.Name.Split('_')[SplitPosition].Equals(testName))
                        {
                            tbxList.Add(item);
                        }
                    }
                }
            }
            return tbxList;
        }

        /// <summary>
        /// Returns true only when the FirstTimeRun text is the integer 1, so text such as 0 or 2
        /// gives false. Non-numeric text makes Convert.ToInt32 throw to the caller. A missing node
        /// or empty text is logged and treated as not first run.
        /// </summary>
        private bool ChekIfItIsFirstTimeRun()
        {
            if (_XmlNods.FirstTimeRun != null && _XmlNods.FirstTimeRun.InnerText.Length > 0)
            {
                return Convert.ToInt32(_XmlNods.FirstTimeRun.InnerText) == 1;
            }
            else
            {
                DbgSpec("לא הושג מידע אודות איתחול תוכנה ראשוני");
                DbgSpec("FirstTimeRun N?A");
                return false;
            }
        }

        /// <summary>
        /// Returns the currentversion value from currentversion.json in the directory given by
        /// QuaviNo_init.CurrDir(). It returns an empty string when checkfile rejects the path or
        /// reading fails. The value must be a JSON string, because a number fails the dynamic
        /// conversion to string and ends in the catch.
        /// </summary>
        private string getCurrentVersion()
        {
            var read_main_version ="";
            try
            {
                var lfile_name = "currentversion.json";

                string local_file_json = QuaviNo_init.CurrDir() + "\\" + lfile_name;
                if (checkfile(local_file_json))
                {
                    using (StreamReader reader = new StreamReader(local_file_json))
                    {
                        string json = reader.ReadToEnd();
                        dynamic item = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                        read_main_version = item.currentversion.Value;
                    }
                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
            return read_main_version;
        }

        /// <summary>
        /// Equal local and downloaded versions end the handler with nothing changed. Different
        /// versions replace the local JSON with the downloaded text and then start the updater.
        /// When checkfile rejects the local path, the downloaded JSON is only saved, so a later
        /// click with a newer remote version is what triggers an update.
        /// </summary>
        private void Update_Click(object sender, EventArgs e)
        {
            try
            {
                var lfile_name = "currentversion.json";
                string local_file_json = QuaviNo_init.CurrDir() + "\\" + lfile_name;
                string remote_file_json = "https://downloads.example/AppPrograms/version/currentversion.json";
                QuaviNo_Ass1.W2Log("click on update ", false);
                System.Net.WebClient wc = new System.Net.WebClient();
                string webData = wc.DownloadString(remote_file_json);
                dynamic item_remote = Newtonsoft.Json.JsonConvert.DeserializeObject(webData);
                // The versions are compared as plain strings, so 1.2 and 1.20 count as different
                // and would start an update.
                var remote_version = item_remote.currentversion.Value;
                if (checkfile(local_file_json))
                {
                    using (StreamReader reader = new StreamReader(local_file_json))
                    {
                        string json = reader.ReadToEnd();

                        dynamic item_local  = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                        string local_version = item_local.currentversion.Value;
                        // Returning inside the using still disposes the reader, and the delete
                        // below runs only after the reader has closed the file.
                        if (local_version == (string)remote_version) return;
                    }
                    QuaviNo_Ass1.W2Log("working ", false);
                    File.Delete(local_file_json);
                    makefile(local_file_json, webData);

                    downloadZipAndUpdate();
                }
                else
                {
                    makefile(local_file_json, webData);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        /// <summary>
        /// Parses the markup as XML, so it must be well-formed; HTML with unclosed tags makes
        /// LoadXml throw to the caller. Setting XmlResolver to null stops external resources such
        /// as a DTD from being fetched during the load.
        /// </summary>
        public List<TableItem> HtmlTableToList(string html)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            QuaviNo_Ass1.W2Log("html " + html, false);
            doc.LoadXml(html);
            // The first table anywhere in the document is used. Without one, table is null and the
            // next call throws.
            XmlNode table = doc.SelectSingleNode("//table");

            //get column names from header row
            List<string> columnNames = table.SelectNodes(".//th")
                                            .Cast<XmlNode>()
                                            .Select(th => th.InnerText.Trim())
                                            .ToList();

            //get data rows from table that are not header rows
            List<XmlNode> dataRows = table.SelectNodes(".//tr[position()>1]")
                                            .Cast<XmlNode>()
                                            .ToList();

            List<TableItem> lstItems = new List<TableItem>();
            // The tr[position()>1] test counts position among sibling rows, so the first row under
            // each parent is skipped. A header plus two data rows directly in the table gives two
            // items, but with thead and tbody the first body row is lost too.
            foreach (XmlNode row in dataRows)
            {
                List<string> header = row.SelectNodes(".//td")
                                         .Cast<XmlNode>()
                                         .Select(td => td.InnerText.Trim())
                                         .ToList();
                // Only the first cell goes into Column1, so each data row needs at least one td or
                // header[0] throws.
                TableItem data = new TableItem()
                {
                    Column1 = header[0]
                };
                lstItems.Add(data);
            }
            return lstItems;
        }

        /// <summary>
        /// Starts ezipcupdate.exe from the folder of the running assembly and returns without
        /// waiting for it. A missing executable throws inside the try and is only logged.
        /// </summary>
        private void downloadZipAndUpdate()
        {
            try
            {
                var lfile_name = "latestupdate.zip";
                string remote_file_zip = "https://downloads.example/AppPrograms/UPDATE/"+ lfile_name;
                string appDir = QuaviNo_init.CurrDir();
                string local_file_zip = appDir + "\\" + lfile_name;
                string tmpDir = appDir + "\\tmp";
                QuaviNo_Ass1.W2Log("run ezipcupdate", false);
                Process.Start(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\ezipcupdate.exe");
                QuaviNo_Ass1.W2Log("done run ezipcupdate", false);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }

        private void client_DownloadDataCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Recursively copies every file and subfolder, overwriting same-named files in the target.
        /// Each call has its own catch, so an error in one subfolder is logged and the parent goes
        /// on with its remaining subfolders. An error in the file loop skips the rest of that
        /// folder.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            try
            {
                // CreateDirectory does nothing when the target already exists, so copying into an
                // existing folder is allowed.
                Directory.CreateDirectory(target.FullName);

                // Copy each file into the new directory.
                foreach (FileInfo fi in source.GetFiles())
                {
                    Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                    fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
                }

                // Copy each subdirectory using recursion.
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    DirectoryInfo nextTargetSubDir =
                        target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyAll(diSourceSubDir, nextTargetSubDir);
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }
        }


        /// <summary>
        /// Acts only when General.getuserversion returns a non-empty value. If it differs from
        /// General.getmainversion, the updater is started and the local JSON is replaced with the
        /// downloaded text. In both non-empty cases, updatezipcversion is then called with the main
        /// version. An empty user version changes nothing, though the remote JSON has already been
        /// downloaded.
        /// </summary>
        private void downloadANDUpdate(string SerialNumber,string custid)
        {
            try
            {
                var lfile_name = "currentversion.json";
                string local_file_json = QuaviNo_init.CurrDir() + "\\" + lfile_name;
                string remote_file_json = "https://downloads.example/AppPrograms/version/currentversion.json";
                System.Net.WebClient wc = new System.Net.WebClient();
                string webData = wc.DownloadString(remote_file_json);
                dynamic item_remote = Newtonsoft.Json.JsonConvert.DeserializeObject(webData);
                string mainv = General.getmainversion();
                string userversion = General.getuserversion(SerialNumber, custid);
                if (userversion != "")
                {
                    if (userversion != mainv)
                    {
                        // Since Process.Start does not wait, the JSON below is rewritten while the
                        // updater may still be running.
                        downloadZipAndUpdate();

                        File.Delete(local_file_json);
                        makefile(local_file_json, webData);


                    }

                    General.updatezipcversion(SerialNumber, mainv);


                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }

        }

        /// <summary>
        /// Shows the product name, the version from the local JSON and the current year from the
        /// system clock, each on its own line. A missing or unreadable file is only logged, and no
        /// message box appears.
        /// </summary>
        private void VersionInfo_Click(object sender, EventArgs e)
        {
            try
            {
                var lfile_name = "currentversion.json";
                string local_file_json = QuaviNo_init.CurrDir() + "\\" + lfile_name;
                var vers = "QUAVOTRA for Windows";

                using (StreamReader reader = new StreamReader(local_file_json))
                {
                    string json = reader.ReadToEnd();

                    dynamic item = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    vers += "\nVersion " + item.currentversion.Value;
                    vers += "\nCopyright @" + DateTime.Now.Year;
                }
                MessageBox.Show(vers, "QUAVOTRA", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex, false);
            }

        }
    }
}
