extern alias dorve;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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
        const string Serial = "QV-STANDIN-0001";

        const string State = "https://crm.helpdesk.example/stand-in/state?SerialNumber=" + Serial;

        static int DonePosts(string item) =>
            JObject.Parse(new WebClient().DownloadString(State))["posts"]
                .Count(p => (string)p["stand-in-action"] == "updatemysettings" && (string)p["setting_name"] == item);

        [Fact]
        public void DailyMicrosipItemIsWrittenReportedDoneAndThenNotDue()
        {
            // Start from a station that has not done the item, whatever an earlier run reported.
            new WebClient().UploadString(State, "DELETE", "");
            JArray items = JArray.Parse(General.getchecklistsettings(Serial, "1"));
            // The pass runs every item that is on, so only this harmless one may be.
            Assert.All(items.Where(i => (string)i["setting_value"] == "on"), i => Assert.Equal("microsip", (string)i["setting_name"]));
            Assert.Equal("4", (string)items.Single()["setting_freq"]);
            string value = (string)items.Single()["setting_extval"];
            int before = DonePosts("microsip");

            new Service1().checklistperform("1", "", "", Serial);

            string ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MicroSIP", "MicroSIP.ini");
            Assert.All(value.Split(';'), pair => Assert.Contains(pair.Trim(), File.ReadAllLines(ini)));
            Assert.Equal(before + 1, DonePosts("microsip"));
            JToken item = JArray.Parse(General.getchecklistsettings(Serial, "1")).Single();
            Assert.Equal("0", (string)item["hr"]);
            Assert.True(DateTime.Now - DateTime.Parse((string)item["lastupdatetime"]) < TimeSpan.FromMinutes(1));

            // Done an hour ago at most: a daily item is not due on the next pass.
            new Service1().checklistperform("1", "", "", Serial);
            Assert.Equal(before + 1, DonePosts("microsip"));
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

    public class ServiceFileTests
    {
        internal static void Call(Service1 service, string method, params object[] args) =>
            typeof(Service1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);

        [Fact]
        public void WritingShorterContentLeavesNoOldBytes()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"currentversion\":\"10.0.0\"}");
            Call(new Service1(), "writefile", file, "{}");
            Assert.Equal("{}", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void UpdateReplacesTheVersionFileOnlyWhenTheServerVersionDiffers()
        {
            string remote = new WebClient().DownloadString("https://downloads.example/Programs/version/currentversion.json");
            string local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "currentversion.json");
            string same = "{ \"currentversion\": \"" + (string)JObject.Parse(remote)["currentversion"] + "\" }";
            File.WriteAllText(local, same);
            Call(new Service1(), "Update_Click", null, EventArgs.Empty);
            Assert.Equal(same, File.ReadAllText(local));

            File.WriteAllText(local, "{ \"currentversion\": \"0.0.1\" }");
            Call(new Service1(), "Update_Click", null, EventArgs.Empty);
            Assert.Equal(remote, File.ReadAllText(local));
            File.Delete(local);
        }

        [Fact]
        public void StartupWithInternetAndValidSettingsRunsTheStationSteps()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MainSettings.xml"), Path.Combine(dir, "MainSettings.xml"));
            Service1 service = new Service1 { _HtAsSet = new HtAssProgramSettings { PathToProgDir = dir } };
            Call(service, "StartProgram", "1", "station");
            Assert.Equal(999, service.CurrentStationTblClientsRecordId);
            Assert.NotNull(service.CurrentDateAsString);
            Directory.Delete(dir, true);
        }
    }
}
