extern alias dorve;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using ZalteTia;

// Test classes run one at a time: run in parallel, Mono's test host now and then crashed with heap
// corruption (forms and native calls on several threads at once); one at a time takes no longer.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quavotra.Tests
{
    // Tests that set environment variables or the culture run alone: a setenv beside another
    // thread's getenv (Mono's TLS reads its certificate store's path so) can fail that thread.
    [CollectionDefinition("environment", DisableParallelization = true)]
    public class EnvironmentCollection { }

    /// <summary>The system probes (SysInfo, SysInfo764 and the other OS variants) of the library, the tray app and the service.</summary>
    [Collection("environment")]
    public class SystemProbeTests : IDisposable
    {
        static readonly Assembly[] Parts = { typeof(General).Assembly, typeof(QuavotraMain).Assembly, typeof(dorve::dorveLin.Service1).Assembly };

        static object Probe(int part, string name) => Activator.CreateInstance(Parts[part].GetType("ZalteTia." + name, true));

        static object Call(object probe, string method, params object[] args) => probe.GetType().GetMethod(method).Invoke(probe, args);

        const string Restore = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore";
        const string Eset = @"SOFTWARE\ESET\ESET Security\CurrentVersion\LicenseInfo";
        const string Version = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        const string Bitdefender = @".DEFAULT\Software\Sub_ID_com.bitdefender.cl";

        public void Dispose()
        {
            foreach (var key in new[] { Restore, Eset })
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            Registry.LocalMachine.CreateSubKey(Version).DeleteValue("CurrentVersion", false);
            Registry.Users.DeleteSubKeyTree(Bitdefender, false);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void BitdefenderKeyWithoutDataMeansNoAntivirusAndDaysLeftMeanOne(int part)
        {
            var probe = Probe(part, "SysInfo");
            Registry.Users.CreateSubKey(Bitdefender);
            Assert.Equal(false, Call(probe, "checkAntivirusSoftwareInstalled1"));
            Registry.Users.CreateSubKey(Bitdefender).SetValue("DATA", "{\"DaysLeft\":\"30\"}");
            Assert.Equal(true, Call(probe, "checkAntivirusSoftwareInstalled1"));
        }

        [Theory]
        [InlineData(0, "SysInfo")]
        [InlineData(0, "SysInfo764")]
        [InlineData(0, "SysInfo864")]
        [InlineData(1, "SysInfo")]
        [InlineData(1, "SysInfo764")]
        [InlineData(1, "SysInfo1064")]
        [InlineData(2, "SysInfo")]
        public void ProgramFilesOf32BitProgramsFollowTheOsArchitecture(int part, string name)
        {
            var probe = Probe(part, name);
            string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            Environment.SetEnvironmentVariable("ProgramFiles", @"C:\Program Files");
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", @"C:\Program Files (x86)");
            try
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "AMD64");
                Assert.Equal(@"C:\Program Files (x86)", Call(probe, "GetProgFiles32bit"));
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
                Assert.Equal(@"C:\Program Files", Call(probe, "GetProgFiles32bit"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", arch);
            }
        }

        [Theory]
        [InlineData(0, "SysInfo")]
        [InlineData(0, "SysInfo764")]
        [InlineData(0, "SysInfo864")]
        [InlineData(0, "SysInfoXP")]
        [InlineData(1, "SysInfo")]
        [InlineData(1, "SysInfo864")]
        [InlineData(1, "SysInfo1064")]
        [InlineData(1, "SysInfoXP")]
        public void EsetDaysLeftAndWindowsVersionReadTheSameInAMonthFirstCommaCulture(int part, string name)
        {
            var probe = Probe(part, name);
            DateTime expiry = new DateTime(DateTime.Today.Year + 1, 1, 20);
            Registry.LocalMachine.CreateSubKey(Eset).SetValue("ExpirationDate", ((long)(expiry - new DateTime(1970, 1, 1)).TotalSeconds).ToString());
            Registry.LocalMachine.CreateSubKey(Version).SetValue("CurrentVersion", "6.3");
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                var notifyDays = Enum.Parse(probe.GetType().GetNestedType("EsetI"), "LI_ExpirationNotifyDays");
                Assert.Equal((expiry - DateTime.Today).Days.ToString(), Call(probe, "GetEsetLicenseInfo", notifyDays));
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(6.3, Call(probe, "GetWindowsVer"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData(0, "SysInfo764")]
        [InlineData(0, "SysInfo864")]
        [InlineData(0, "SysInfoXP")]
        [InlineData(1, "SysInfo764")]
        [InlineData(1, "SysInfo864")]
        [InlineData(1, "SysInfo1064")]
        [InlineData(1, "SysInfoXP")]
        public void SystemRestoreIsOffWithoutItsKeyAndOnWithASessionInterval(int part, string name)
        {
            var probe = Probe(part, name);
            Assert.Equal(false, Call(probe, "isSysResIsOn"));
            Registry.LocalMachine.CreateSubKey(Restore).SetValue("RPSessionInterval", "1");
            Assert.Equal(true, Call(probe, "isSysResIsOn"));
        }

        [Fact]
        public void EdgeAndInternetExplorerTempFilesAreDeletedFromTheLocalProfile()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var edge = Directory.CreateDirectory(Path.Combine(local, "Temp", "EdgeTempFiles"));
            var ie = Directory.CreateDirectory(Path.Combine(local, "Microsoft", "Windows", "Temporary Internet Files"));
            File.WriteAllText(Path.Combine(edge.FullName, "a.tmp"), "a");
            dynamic probe = Probe(0, "SysInfo");
            probe.emptyTemporaryfileedges();
            probe.emptytemporaryfileie();
            Assert.False(Directory.Exists(edge.FullName));
            Assert.False(Directory.Exists(ie.FullName));
        }
    }
}
