using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalteTia;

namespace Quavotra.Tests
{
    /// <summary>The library's web jobs against the running stand-in (stubs/start).</summary>
    [Collection("stand-in")]
    public class StandInTests
    {
        static string NewSerial() => "T-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void PostedVersionIsReadBackAndUnknownStationHasNone()
        {
            var serial = NewSerial();
            Assert.Equal("", General.getuserversion(serial, "1"));
            General.updatezipcversion(serial, "2.3.4");
            Assert.Equal("2.3.4", General.getuserversion(serial, "1"));
        }

        [Fact]
        public void PostedUserSettingsAreReadBack()
        {
            var serial = NewSerial();
            General.updateusersettings(new UserSettings { SerialNumber = serial, custID = "5", cputmp = "71", freespacec = "20" });
            var settings = JsonConvert.DeserializeObject<UserSettings>(General.getusersettings(serial, "5"));
            Assert.Equal("71", settings.cputmp);
            Assert.Equal("20", settings.freespacec);
        }

        [Fact]
        public void CountsAndChecklistComeInTheShapesTheCallersRead()
        {
            var counts = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(General.getCount());
            Assert.True(int.Parse(counts["CustomerCunt"]) >= 1);
            Assert.True(int.Parse(counts["QuavotraCunt"]) >= 1);
            dynamic checklist = JsonConvert.DeserializeObject(General.getchecklistsettings("QV-STANDIN-0001", "1"));
            Assert.Equal("microsip", (string)checklist[0]["setting_name"]);
        }

        [Fact]
        public void DataServiceAnswersThroughGetDbVal()
        {
            Assert.True(QuaviNo_AssDB.ResultTestService);
            Assert.Equal(1, 0.GetDbVal("custId", "tblCustomers", "Name", "Stand-in Safe Computers"));
            Assert.Equal("client@helpdesk.example", "".GetDbVal("email", "tblCustomers", "custId", 1));
        }

        [Fact]
        public void DataServiceStaysOpenAfterAnEmailLookup()
        {
            typeof(IxtevoSqlServiceGetData).GetMethod("GatEmailViaIntCustId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(QuaviNo_AssDB.HSsGet, new object[] { 1 });
            Assert.Equal(1, 0.GetDbVal("custId", "tblCustomers", "Name", "Stand-in Safe Computers"));
        }

        static string SavedMail(string from) => System.IO.Directory.GetFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "QuavotraServer", "data", "mail"))
            .Select(System.IO.File.ReadAllText).Single(m => m.Contains("From: " + from));

        [Fact]
        public void CriticalAndTechFormMailsReachBothAddressesWithTheFormTextEscaped()
        {
            mail.aReciver = null;
            Assert.True(mail.SendCriticalFailureEmail(mail.CriticalFailureType.Generic, "desk-1", "test"));
            string sender = NewSerial() + "@helpdesk.example";
            Assert.Equal("הפרטים נקלטו תודה על פנייתך", AssSendEmail.SendEmailFromTechForm(1, sender, "<b>Dana</b>", "Acme", "1", "2", "m", "s"));
            string saved = SavedMail(sender);
            Assert.Contains("info@helpdesk.example", saved);
            string body = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(saved.Substring(saved.IndexOf("\r\n\r\n")).Trim()));
            Assert.Contains("<td>&lt;b&gt;Dana&lt;/b&gt;</td>", body);
        }

        [Fact]
        public void MailReachesTheSmtpServer()
        {
            Assert.Equal("okMail", mail.Send("smtp.gmail.com", 587, "mailer@helpdesk.example", "secret",
                "agent@helpdesk.example", "support@helpdesk.example", "stand-in test", "<b>body</b>"));
        }
    }
}
