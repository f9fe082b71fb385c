using System;
using System.Data.SQLite;
using System.IO;
using Xunit;
using ZalteTia;

namespace Quavotra.Tests
{
    [Collection("database.db")]
    public class LocalDbTests : IDisposable
    {
        readonly SQLiteConnection conn;

        public LocalDbTests()
        {
            conn = localDB.CreateConnection();
            foreach (var table in new[] { "user_info", "user_settings" })
                new SQLiteCommand("DROP TABLE IF EXISTS " + table, conn).ExecuteNonQuery();
        }

        public void Dispose() => conn.Close();

        [Fact]
        public void UserInfoIsWrittenOnceAndReadBack()
        {
            localDB.CreateTableUser_Info(conn);
            localDB.InsertDataUser_Info(conn, new register { custid = "77", station_name = "desk-1", SerialNumber = "SN1" });
            localDB.InsertDataUser_Info(conn, new register { custid = "88", station_name = "other" });
            var reader = localDB.getUser_Info(conn);
            Assert.True(reader.Read());
            Assert.Equal("77", reader["custid"]);
            Assert.Equal("desk-1", reader["station_name"]);
            Assert.False(reader.Read());
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database.db")));
        }

        [Fact]
        public void UserSettingsUpsertKeepsOneRow()
        {
            localDB.CreateUserSettings(conn);
            localDB.InsertUpdateUserSettings(conn, new UserSettings { cputmp = "70", SerialNumber = "SN1" });
            localDB.InsertUpdateUserSettings(conn, new UserSettings { cputmp = "80", SerialNumber = "SN1" });
            var reader = localDB.getUserSettings(conn);
            Assert.True(reader.Read());
            Assert.Equal("80", reader["cputmp"]);
            Assert.False(reader.Read());
        }

        [Fact]
        public void AddColumnNoExistsAddsOnlyOnce()
        {
            localDB.CreateUserSettings(conn);
            Assert.True(localDB.AddColumnNoExists(conn, "user_settings", "SerialNumber"));
            Assert.False(localDB.AddColumnNoExists(conn, "user_settings", "extra"));
            Assert.True(localDB.AddColumnNoExists(conn, "user_settings", "extra"));
        }
    }

    public class LibraryRuleTests
    {
        [Theory]
        [InlineData("0", 0, true)]
        [InlineData("1", 0, true)]
        [InlineData("2", 1, false)]
        [InlineData("2", 2, true)]
        [InlineData("4", 24, false)]
        [InlineData("4", 25, true)]
        [InlineData("8", 1440, false)]
        [InlineData("8", 1441, true)]
        [InlineData("9", 100000, false)]
        [InlineData(null, 100000, false)]
        public void CheckConditionThresholdsAreStrict(string status, long hours, bool due)
        {
            Assert.Equal(due, General.checkCondition(status, hours));
        }

        [Theory]
        [InlineData(20, "DDR")]
        [InlineData(21, "DDR2")]
        [InlineData(24, "DDR3")]
        [InlineData(1, "non-DDR memory")]
        [InlineData(19, "non-DDR memory")]
        [InlineData(0, "Unknown memory")]
        [InlineData(22, "Unknown memory")]
        [InlineData(26, "Unknown memory")]
        public void CheckDDRTypeOfMapsMemoryTypes(int type, string name)
        {
            Assert.Equal(name, General.CheckDDRTypeOf(type));
        }

        [Fact]
        public void BlankCustIdNeverOverwritesTheKnownOne()
        {
            QuaviNo_init.CurrentZeroedAppClientCustID = "";
            Assert.False(QuaviNo_init.CanInitialiseQuaviNoDbFuncsViaClientCustID(" "));
            Assert.True(QuaviNo_init.CanInitialiseQuaviNoDbFuncsViaClientCustID("123"));
            Assert.True(QuaviNo_init.CanInitialiseQuaviNoDbFuncsViaClientCustID(""));
            Assert.Equal("123", QuaviNo_init.CurrentZeroedAppClientCustID);
        }

        [Fact]
        public void CurrDirIsTheProgramFolder()
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.Replace('\\', '/').TrimEnd('/'),
                QuaviNo_init.CurrDir().Replace('\\', '/'));
        }
    }
}
