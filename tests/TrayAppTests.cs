using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;
using ZalteTia;

namespace Quavotra.Tests
{
    [Collection("database.db")]
    public class TrayAppTests
    {
        internal static void Call(QuavotraMain form, string method, params object[] args) =>
            typeof(QuavotraMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);

        [Fact]
        public void LanguageTabsMapToCheckSelectedLanguage()
        {
            using (var form = new QuavotraMain())
            {
                var tabs = form.Controls.OfType<TabControl>().First();
                form._HtAsSet = new HtAssProgramSettings { MainTabControlLang = tabs };
                foreach (TabPage page in tabs.TabPages)
                {
                    tabs.SelectedTab = page;
                    Call(form, "CheckSelectedLanguage", form._HtAsSet.MainTabControlLang.SelectedIndex);
                    Assert.Equal(page.Name, form._HtAsSet.selectedLangTabPage);
                }
                Assert.Equal(new[] { "Heb", "Eng", "Fr", "Rus", "Arb" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                Call(form, "CheckSelectedLanguage", 7);
                Assert.Equal("Heb", form._HtAsSet.selectedLangTabPage);
            }
        }

        [Fact]
        public void SystemAutoUpdateCheckboxesFollowTheirOwnSetting()
        {
            using (var form = new QuavotraMain())
            {
                var box = new CheckBox { Name = "cbx_Heb_test_SysAutoUpdates" };
                var panel = new Panel();
                panel.Controls.Add(box);
                form.Controls.OfType<TabControl>().First().TabPages[0].Controls.Add(panel);
                var doc = new XmlDocument();
                doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MainSettings.xml"));
                doc.GetElementsByTagName("AllowTestCritErrors")[0].InnerText = "1";
                doc.GetElementsByTagName("AllowTestWindowsAutoUpdates")[0].InnerText = "0";
                form._XmlNods = new HtAssXmlSettingNodes();
                foreach (var field in typeof(HtAssXmlSettingNodes).GetFields().Where(f => f.FieldType == typeof(XmlNode)))
                    field.SetValue(form._XmlNods, doc.GetElementsByTagName(field.Name)[0]);
                box.Checked = true;
                Call(form, "initialiseTestsCBX");
                Assert.False(box.Checked);
            }
        }

        [Fact]
        public void DisablingAutostartWithoutAWow6432NodeRunKeyRemovesTheValue()
        {
            const string run = "SOFTWARE\\microsoft\\windows\\currentversion\\run";
            using (var key = Registry.LocalMachine.CreateSubKey(run))
                key.SetValue("Quavotra", "\"ZalteTia.exe\"");
            Assert.Null(Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432node\\Microsoft\\Windows\\currentversion\\Run"));
            using (var form = new QuavotraMain())
                form.checkRegistry(false);
            using (var key = Registry.LocalMachine.OpenSubKey(run))
                Assert.Null(key.GetValue("Quavotra"));
        }
    }
}

namespace Quavotra.Tests
{
    [Collection("stand-in")]
    public class TrayAppStandInTests
    {
        [Fact]
        public void HalfHourlyErrorCheckReportsAnOverLimitCpuTemperature()
        {
            string serial = "T-tray-" + System.Guid.NewGuid().ToString("N");
            General.updateusersettings(new UserSettings { SerialNumber = serial, custID = "77", stationid = "123456789", cputmp = "70", hddtmp = "55", antivirus = "0", restore = "0", autoupdate = "0" });
            // The tray app's problem texts, with the reading the forwarder would take from CpuHotDetection.
            var globals = new TestResultsGlobals();

            General.errorchecking("77", "123456789", "desk-1", serial, "95", globals.TestResultCurrentHddTemp, globals.TestAntiVResult, globals.TestSysRestore, globals.TestAutoUpdates, globals.DictProblemDescNerrors);

            var state = Newtonsoft.Json.Linq.JObject.Parse(new System.Net.WebClient().DownloadString("https://crm.helpdesk.example/stand-in/state?SerialNumber=" + serial));
            var reported = state["posts"].Where(p => (string)p["stand-in-action"] == "reportonlineat").ToList();
            Assert.Single(reported);
            Assert.Equal("106", (string)reported[0]["problemcode"]);
            Assert.Equal("חום מעבד גבוה 95", (string)reported[0]["problemdesc"]);
        }
    }

    [Collection("environment")]
    public class TrayAppEventLogTests
    {
        [Fact]
        public void ASingleCriticalErrorInTheWindowIsReturned()
        {
            string before = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName);
            try
            {
                EventLog.CreateEventSource("QuavotraTests", "System");
                using (var log = new EventLog("System") { Source = "QuavotraTests" })
                    log.WriteEntry("STOP 0x0000007E", EventLogEntryType.Error, 41);
                Assert.True(TestsFuctions.IsthereCriticalErrors(60, "T-tray-" + Guid.NewGuid().ToString("N"), out var errors));
                Assert.Equal(new long[] { 41 }, errors.Keys);
                Assert.Contains("STOP 0x0000007E", errors[41]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", before);
            }
        }
    }
}

namespace Quavotra.Tests
{
    // The updater file in the program folder is also what Welcome waits for (WelcomeUpdateTests);
    // Welcome's run pumps the window's messages, which must not meet other tests' forms.
    [CollectionDefinition("program folder", DisableParallelization = true)]
    public class ProgramFolderCollection { }

    [Collection("program folder")]
    public class TrayAppUpdaterTests
    {
        [Fact]
        public void UpdateStartsTheUpdaterInTheProgramFolder()
        {
            string updater = Path.Combine(Path.GetDirectoryName(typeof(QuavotraMain).Assembly.Location), "ezipcupdate.exe");
            string marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            File.WriteAllText(updater, "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x \"" + updater + "\"").WaitForExit();
            try
            {
                using (var form = new QuavotraMain())
                    TrayAppTests.Call(form, "downloadZipAndUpdate");
                for (int i = 0; i < 100 && !File.Exists(marker); i++)
                    Thread.Sleep(100);
                Assert.True(File.Exists(marker));
            }
            finally
            {
                File.Delete(updater);
                File.Delete(marker);
            }
        }
    }
}
