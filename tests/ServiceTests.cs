extern alias dorve;
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalteTia;
using dorve::dorveLin;

namespace Quavotra.Tests
{
    public class ChecklistDueTests
    {
        [Theory]
        [InlineData("4", "", "25", "", true)]
        [InlineData("4", "", "24", "", false)]
        [InlineData("4", "", "", "", true)]
        [InlineData("1", "23:59:59", "", "", false)]
        [InlineData("1", "undefined", "0", "", true)]
        [InlineData("undefined", "", "", "", false)]
        public void ItemIsDueByFrequencyHoursAndTimeOfDay(string freq, string timeval, string hr, string lastupdatetime, bool due)
        {
            Assert.Equal(due, General.checkCondition1(freq, timeval, "", hr, lastupdatetime));
        }

        [Fact]
        public void HoursAreCountedFromLastUpdateTimeWithoutHr()
        {
            Assert.False(General.checkCondition1("3", "", "", "", DateTime.Now.AddHours(-2).ToString()));
            Assert.True(General.checkCondition1("3", "", "", "", DateTime.Now.AddHours(-5).ToString()));
        }
    }

    [Collection("stand-in")]
    public class ChecklistPerformTests
    {
        [Fact]
        public void RegistryCleanItemRunsAndIsReportedDone()
        {
            string serial = "SVC-" + Guid.NewGuid().ToString("N");
            JArray items = JArray.Parse(General.getchecklistsettings(serial, "1"));
            // Only a harmless item may be switched on: the pass runs every item that is on.
            Assert.All(items.Where(i => (string)i["setting_value"] == "on"), i => Assert.Equal("registryclean", (string)i["setting_name"]));
            string path = (string)items.Single(i => (string)i["setting_name"] == "registryclean")["setting_extval"];
            Assert.StartsWith(@"HKEY_CURRENT_USER\Software\", path);
            string subKey = path.Substring(path.IndexOf('\\') + 1);
            Registry.CurrentUser.CreateSubKey(subKey).Close();

            new Service1().checklistperform("1", "", "", serial);

            Assert.Null(Registry.CurrentUser.OpenSubKey(subKey));
            JToken done = JArray.Parse(General.getchecklistsettings(serial, "1")).Single(i => (string)i["setting_name"] == "registryclean");
            Assert.Equal("0", (string)done["hr"]);
        }
    }

    [Collection("database.db")]
    public class StartGuiTests : IDisposable
    {
        readonly string install = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "install.json");
        readonly string sr = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sr.json");

        public StartGuiTests() => Dispose();

        public void Dispose()
        {
            File.Delete(install);
            File.Delete(sr);
        }

        [Fact]
        public void FirstRunChoosesRegistrationThenTheTrayAppOnceRegistered()
        {
            Service1 service = new Service1();
            Assert.Equal("RegisterUser.exe", service.StartGui());
            Assert.True(File.Exists(install));
            Assert.Equal("", service.StartGui());
            File.WriteAllText(sr, "{}");
            Assert.Equal("ZalteTia.exe", service.StartGui());
        }
    }
}
