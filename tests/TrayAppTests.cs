using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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
}
