using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalteTia;

namespace Quavotra.Tests
{
    public class WelcomeTests
    {
        [Fact]
        public void CopyAllCopiesFilesAndSubfolders()
        {
            var source = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var target = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            File.WriteAllText(Path.Combine(source.FullName, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source.CreateSubdirectory("sub").FullName, "b.txt"), "b");
            Welcome.CopyAll(source, target);
            Assert.Equal("a", File.ReadAllText(Path.Combine(target.FullName, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target.FullName, "sub", "b.txt")));
        }

        [Fact]
        public void UpdaterIsFreeOnlyWhenNotHeldOpen()
        {
            var path = Path.GetTempFileName();
            using (var welcome = new Welcome())
            {
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Assert.False(welcome.IfNewAssExeIsNotLockedOrInUse(path, 1));
                Assert.True(welcome.IfNewAssExeIsNotLockedOrInUse(path, 1));
            }
        }
    }

    [Collection("program folder")]
    public class WelcomeUpdateTests
    {
        [Fact]
        public void TheWindowKeepsAnsweringWhileTheUpdateWaitsForTheUpdater()
        {
            var longest = TimeSpan.Zero;
            using (var welcome = new Welcome())
            {
                // Shown starts the update run; it ends by showing Register.
                welcome.Show();
                var run = Stopwatch.StartNew();
                while (!Application.OpenForms.OfType<Register>().Any() && run.Elapsed < TimeSpan.FromSeconds(90))
                {
                    var pump = Stopwatch.StartNew();
                    Application.DoEvents();
                    longest = pump.Elapsed > longest ? pump.Elapsed : longest;
                    Thread.Sleep(20);
                }
                foreach (var register in Application.OpenForms.OfType<Register>().ToList())
                    register.Close();
            }
            Assert.True(longest < TimeSpan.FromSeconds(10), "the window did not answer for " + longest);
        }
    }

    [Collection("database.db")]
    public class RegisterTests
    {
        [Fact]
        public void EmptyCustIdIsRefusedAndAFullFormIsSaved()
        {
            var conn = localDB.CreateConnection();
            new SQLiteCommand("DROP TABLE IF EXISTS user_info", conn).ExecuteNonQuery();
            var srJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sr.json");
            File.Delete(srJson);
            using (var form = new Register())
            {
                form.station_name.Text = "desk-1";
                Assert.False(form.SaveRegistration());
                Assert.False(localDB.tableAlreadyExists(conn, "user_info"));
                Assert.False(File.Exists(srJson));

                form.custid.Text = "77";
                form.customer_name.Text = "Acme";
                Assert.True(form.SaveRegistration());
            }
            var reader = localDB.getUser_Info(conn);
            Assert.True(reader.Read());
            Assert.Equal("77", reader["custid"]);
            Assert.Equal("11:30", reader["update_time"]);
            Assert.NotEqual("", reader["SerialNumber"]);
            Assert.Equal("Acme", (string)JObject.Parse(File.ReadAllText(srJson))["customer_name"]);
            conn.Close();
        }
    }
}
