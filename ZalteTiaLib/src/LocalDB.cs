/*
 * Persists station data in a local SQLite file named database.db in the program folder.
 * CreateConnection opens that file, and every other helper takes that open connection. The Create
 * methods build or extend tables. The InsertUpdate methods then treat user_settings and
 * QuavotraRecords as single-row tables: they insert when the table is empty and otherwise update
 * every row. The temprature table works as a key/value store keyed by its symbol column. The get
 * methods return open readers, and every such reader must be closed by the caller.
 */
using System;
using System.Linq;
using System.Data.SQLite;

using System.Data;
using System.Security.Cryptography;

namespace ZalteTia
{
    public class StartupPrograms
    {
        public string custID = "";
        public string SerialNumber = "";
        public string stationid = "";
        public string name = "";
        public string startup_for = "";
        public string startup_path = "";
        public string startup_type = "";
    }

    public class Ports
    {
        public string custID = "";
        public string SerialNumber = "";
        public string stationid = "";
        public string ip_address = "";
        public string port_number = "";
        public string process_name = "";
        public string P_ID = "";
       
    }

    /// <summary>
    /// The fields map one-to-one onto the user_settings columns written by
    /// InsertUpdateUserSettings, so a field left at its empty default is stored as an empty string
    /// rather than NULL.
    /// </summary>
    public class UserSettings
    {
        public string custID = "";
        public string stationid = "";
        public string lang = "";
        public string cputmp = "";
        public string hddtmp = "";
        public string freespacec = "";
        public string freespaced = "";
        public string freespacee = "";
        public string antivirus = "";
        public string restore = "";
        public string autoupdate = "";
        public string officestatus = "";
        public string osstatus = "";
        public string ramlimit = "";
        public string processorlimit = "";
        public string bluscreen = "";
        public string SerialNumber = "";
    }
    public class localDB
    {


        /// <summary>
        /// The caller owns the returned connection and must close it. It may come back unopened,
        /// and then tableAlreadyExists and AddColumnNoExists throw ArgumentException.
        /// </summary>
        public static SQLiteConnection CreateConnection()
        {
            string path = QuaviNo_init.CurrDir();
            string dbname = "database.db";
            // CurrDir returns the folder without a trailing separator, so one backslash is added
            // here. For a base directory of C:\App\ the split gives C:, App and an empty last
            // part, the loop builds C:\App, and the result is C:\App\database.db.
            string full_db_path = path + "\\" + dbname;
            SQLiteConnection sqlite_conn;
            sqlite_conn = new SQLiteConnection("Data Source=" + full_db_path + ";Version=3;New=True;Compress=True;");
            // If opening fails, the error is logged and a closed connection is returned.
            // Helpers that check State then throw ArgumentException instead.
            try
            {
                sqlite_conn.Open();
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception Error opening " + full_db_path + ": " + ex.Message);
            }
            return sqlite_conn;
        }

        /// <summary>
        /// Null values are stored as empty strings, so no column written through these helpers is
        /// ever NULL. That is why getUserInfoRecord's IS NOT NULL filter matches rows whose fields
        /// were empty.
        /// </summary>
        private static void AddParam(SQLiteCommand command, string name, string value)
        {
            command.Parameters.AddWithValue(name, value ?? "");
        }

        /// <summary>
        /// IF NOT EXISTS makes repeat calls harmless. Unlike the other Create methods, an existing
        /// table is left as it is, with no SerialNumber column check.
        /// </summary>
        public static void CreateTableUser_Info(SQLiteConnection conn)
        {

            string Createsql = "CREATE TABLE IF NOT EXISTS user_info(user_login VARCHAR(50), user_pass VARCHAR(50),user_station VARCHAR(50),update_time VARCHAR(50),update_date VARCHAR(50),customer_name VARCHAR(50),station_name VARCHAR(50),custid VARCHAR(50),install_userid VARCHAR(50),myip VARCHAR(50),SerialNumber VARCHAR(200))";
            var createCommand = conn.CreateCommand();
            createCommand.CommandText = Createsql;
            createCommand.ExecuteNonQuery();
        }


        /// <summary>
        /// The col argument is matched against the symbol column, and the reader stays open on conn
        /// until the caller closes it.
        /// </summary>
        public static SQLiteDataReader getTempratureRecord(SQLiteConnection conn, string col)
        {

            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            sql_cmd.CommandText = "SELECT * FROM temprature where symbol=@col";
            AddParam(sql_cmd, "@col", col);
            return sql_cmd.ExecuteReader();
        }

        /// <summary>
        /// When the table already exists, nothing is changed, so its columns must already be symbol
        /// and sysval.
        /// </summary>
        public static void CreateTempratureRecords(SQLiteConnection conn)
        {
            if (!tableAlreadyExists(conn, "temprature"))
            {
                string Createsql = "CREATE TABLE IF NOT EXISTS temprature(symbol VARCHAR(50),sysval VARCHAR(200))";
                var createCommand = conn.CreateCommand();
                createCommand.CommandText = Createsql;
                createCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A missing or empty value gives 0, and a stored "42" gives 42. Any non-numeric stored
        /// text makes int.Parse throw FormatException to the caller.
        /// </summary>
        public static int GetTempCountVal(SQLiteConnection conn, string col)
        {
            int countnum = 0;
            string result = GetTempratureRecordData(conn, col);
            if (result != "")
            {
                countnum = int.Parse(result);
            }
            return countnum;
        }

        /// <summary>
        /// A missing or empty value falls back to the current time of day. A stored "08:30:00"
        /// parses to 8 hours 30 minutes, and text that is not a valid TimeSpan throws
        /// FormatException.
        /// </summary>
        public static TimeSpan GetTempTimeVal(SQLiteConnection conn, string col)
        {
            TimeSpan dtTime = DateTime.Now.TimeOfDay;
            string result = GetTempratureRecordData(conn, col);
            if (result != "")
            {

                dtTime = TimeSpan.Parse(result);
            }
            return dtTime;
        }

        /// <summary>
        /// A missing symbol and a NULL sysval both give an empty string, because DBNull converts to
        /// an empty string.
        /// </summary>
        public static string GetTempratureRecordData(SQLiteConnection conn, string col)
        {
            string result = "";
            SQLiteDataReader sql_ret = getTempratureRecord(conn, col);

            if (sql_ret.HasRows)
            {
                // If several rows share the symbol, every one is read and the last one read wins.
                while (sql_ret.Read())
                {
                    result = sql_ret["sysval"].ToString();
                }
            }
            sql_ret.Close();
            return result;
        }

        /// <summary>
        /// Upserts by symbol: it inserts when no row has the symbol, and otherwise updates every
        /// row carrying it. Any exception is swallowed, so callers cannot tell whether the write
        /// happened.
        /// </summary>
        public static void InsertUpdateTempratureRecord(SQLiteConnection conn, string col, string val)
        {
            try
            {
                SQLiteDataReader sql_ret = getTempratureRecord(conn, col);
                SQLiteCommand createCommand = conn.CreateCommand();
                

                
                // The reader from the lookup is closed before the write runs on the same
                // connection.
                if (!sql_ret.HasRows)
                {
                    createCommand.CommandText = "INSERT INTO temprature(symbol, sysval) VALUES(@col,@val); ";
                } else
                {
                    createCommand.CommandText = "update temprature set sysval=@val where symbol=@col";
                }
                sql_ret.Close();
                // The parameters are added after the statement is chosen, because both statements
                // use the same two names.
                AddParam(createCommand, "@col", col);
                AddParam(createCommand, "@val", val);

                createCommand.ExecuteNonQuery();



            }
            catch (Exception)
            {

            }


        }


        /// <summary>
        /// On an existing table, only the SerialNumber column is checked and added. Any other
        /// missing column stays missing.
        /// </summary>
        public static void CreateQuavotraRecords(SQLiteConnection conn)
        {
            if (!tableAlreadyExists(conn, "QuavotraRecords"))
            {
                string Createsql = "CREATE TABLE IF NOT EXISTS QuavotraRecords(custID VARCHAR(50),stationid VARCHAR(50), cName VARCHAR(50),LogMeinStation VARCHAR(50),AssVer VARCHAR(50),OS VARCHAR(50),UpDatetime VARCHAR(50),Success VARCHAR(50),IP VARCHAR(50),AssVerafter VARCHAR(50),PcName VARCHAR(50),CPUNAME VARCHAR(50),TotalRamSlots VARCHAR(50),TotalRam VARCHAR(50),HDD VARCHAR(50),SerialNumber VARCHAR(100))";
                var createCommand = conn.CreateCommand();
                createCommand.CommandText = Createsql;
                createCommand.ExecuteNonQuery();
            } else
            {
                // The return value is ignored. Only the side effect of adding the column matters
                // here.
                AddColumnNoExists(conn, "QuavotraRecords", "SerialNumber");
            }
        }

        /// <summary>
        /// Same pattern as QuavotraRecords: create with SerialNumber, or add that column to an
        /// existing table.
        /// </summary>
        public static void CreateUserSettings(SQLiteConnection conn)
        {
            if (!tableAlreadyExists(conn, "user_settings"))
            {
                string Createsql = "CREATE TABLE IF NOT EXISTS user_settings(custID VARCHAR(50),stationid VARCHAR(50), lang VARCHAR(50),cputmp VARCHAR(50),hddtmp VARCHAR(50),freespacec VARCHAR(50),freespaced VARCHAR(50),freespacee VARCHAR(50),antivirus VARCHAR(50),restore VARCHAR(50),autoupdate VARCHAR(50),officestatus VARCHAR(50),osstatus VARCHAR(50),ramlimit VARCHAR(50),processorlimit VARCHAR(50),bluscreen VARCHAR(50),SerialNumber VARCHAR(100))";
                var createCommand = conn.CreateCommand();
                createCommand.CommandText = Createsql;
                createCommand.ExecuteNonQuery();
            }
            else
            {
                AddColumnNoExists(conn, "user_settings", "SerialNumber");
            }
        }
        /// <summary>
        /// The lookup and the write are unfiltered, so the table is treated as holding one settings
        /// row. Exceptions, including a missing table, are swallowed silently.
        /// </summary>
        public static void InsertUpdateUserSettings(SQLiteConnection conn, UserSettings settings)
        {
            try
            {
                // Whether any row exists at all decides between INSERT and UPDATE. custID is not
                // used to pick a row.
                SQLiteDataReader sql_ret = getUserSettings(conn);
                SQLiteCommand createCommand = conn.CreateCommand();
                if (!sql_ret.HasRows)
                {
                    createCommand.CommandText = "INSERT INTO user_settings(custID,stationid, lang,cputmp,hddtmp,freespacec,freespaced,freespacee,antivirus,restore,autoupdate,officestatus,osstatus,ramlimit ,processorlimit,bluscreen,SerialNumber) VALUES(" +
                        "@custID," +
                        "@stationid," +
                        "@lang," +
                        "@cputmp," +
                        "@hddtmp," +
                        "@freespacec," +
                        "@freespaced," +
                        "@freespacee," +
                        "@antivirus," +
                        "@restore," +
                        "@autoupdate," +
                        "@officestatus," +
                        "@osstatus," +
                        "@ramlimit," +
                        "@processorlimit," +
                        "@bluscreen," +
                        "@SerialNumber" +
                        "); ";
                }
                else
                {
                    // Every column is rewritten, including custID and stationid, so empty fields
                    // in settings clear stored values.
                    createCommand.CommandText = "update user_settings set cputmp=@cputmp" + 
                        " ,hddtmp=@hddtmp" +
                        " ,lang=@lang" +
                        " ,custID=@custID" +
                        " ,stationid=@stationid" +
                        " ,freespacec=@freespacec" +
                        " ,freespaced=@freespaced" +
                        " ,freespacee =@freespacee" +
                        ",antivirus =@antivirus" +
                        ",restore =@restore" +
                        ",autoupdate=@autoupdate" +
                        ",officestatus=@officestatus" +
                        ",osstatus=@osstatus" +
                        ",ramlimit=@ramlimit" +
                        ",processorlimit=@processorlimit" +
                        ",bluscreen=@bluscreen" +
                        ",SerialNumber=@SerialNumber ";
                }
                // The lookup reader is closed before the write runs. All 17 parameters are bound
                // for both statements, since each statement names every one.
                sql_ret.Close();
                AddParam(createCommand, "@custID", settings.custID);
                AddParam(createCommand, "@stationid", settings.stationid);
                AddParam(createCommand, "@lang", settings.lang);
                AddParam(createCommand, "@cputmp", settings.cputmp);
                AddParam(createCommand, "@hddtmp", settings.hddtmp);
                AddParam(createCommand, "@freespacec", settings.freespacec);
                AddParam(createCommand, "@freespaced", settings.freespaced);
                AddParam(createCommand, "@freespacee", settings.freespacee);
                AddParam(createCommand, "@antivirus", settings.antivirus);
                AddParam(createCommand, "@restore", settings.restore);
                AddParam(createCommand, "@autoupdate", settings.autoupdate);
                AddParam(createCommand, "@officestatus", settings.officestatus);
                AddParam(createCommand, "@osstatus", settings.osstatus);
                AddParam(createCommand, "@ramlimit", settings.ramlimit);
                AddParam(createCommand, "@processorlimit", settings.processorlimit);
                AddParam(createCommand, "@bluscreen", settings.bluscreen);
                AddParam(createCommand, "@SerialNumber", settings.SerialNumber);
                createCommand.ExecuteNonQuery();



            }
            catch (Exception)
            {

            }


        }

        /// <summary>
        /// Same single-row upsert as the settings, but the identity columns are written only on the
        /// first insert. Exceptions are swallowed.
        /// </summary>
        public static void InsertUpdateQuavotraRecord(SQLiteConnection conn, QuavotraRecords record)
        {
            try
            {
                SQLiteDataReader sql_ret = getQuavotraRecord(conn);
                SQLiteCommand createCommand = conn.CreateCommand();
              
              
                if (!sql_ret.HasRows)
                {
                    createCommand.CommandText = "INSERT INTO QuavotraRecords(custID, stationid,cName, LogMeinStation ,AssVer ,OS ,UpDatetime ,Success ,IP ,AssVerafter,PcName,CPUNAME,TotalRamSlots,TotalRam,HDD,SerialNumber) VALUES(" + 
                        "@custID," +
                        "@stationid," +
                        "@cName," +
                        "@LogMeinStation," +
                        "@AssVer," +
                        "@OS," +
                        "@UpDatetime," +
                        "@Success," +
                        "@IP," +
                        "@AssVerafter," +
                        "@PcName," +
                        "@CPUNAME," +
                        "@TotalRamSlots," +
                        "@TotalRam," +
                        "@HDD," +
                        "@SerialNumber" +
                        "); ";
                    // These four values are bound only for the INSERT. After that, custID,
                    // stationid, cName and LogMeinStation keep their first stored values.
                    AddParam(createCommand, "@custID", record.custID);
                    AddParam(createCommand, "@stationid", record.stationid);
                    AddParam(createCommand, "@cName", record.cName);
                    AddParam(createCommand, "@LogMeinStation", record.LogMeinStation);



                }
                else
                {
                    // There is no WHERE clause, so every row in the table gets these values.
                    createCommand.CommandText = "update QuavotraRecords set AssVer=@AssVer ,OS=@OS ,UpDatetime =@UpDatetime" + 
                        ",Success =@Success" +
                        ",IP =@IP" + 
                        ",AssVerafter=@AssVerafter" + 
                        ",PcName=@PcName" +
                        ",CPUNAME=@CPUNAME" +
                        ",TotalRamSlots=@TotalRamSlots" +
                        ",TotalRam=@TotalRam" +
                        ",HDD=@HDD" +
                        ",SerialNumber=@SerialNumber ";
                }
                sql_ret.Close();
                // These twelve values are bound in both branches, because both statements
                // reference them.
                AddParam(createCommand, "@AssVer", record.AssVer);
                AddParam(createCommand, "@OS", record.OS);
                AddParam(createCommand, "@UpDatetime", record.UpDatetime);
                AddParam(createCommand, "@Success", record.Success);
                AddParam(createCommand, "@IP", record.IP);
                AddParam(createCommand, "@AssVerafter", record.AssVerafter);
                AddParam(createCommand, "@PcName", record.PcName);
                AddParam(createCommand, "@CPUNAME", record.CPUNAME);
                AddParam(createCommand, "@TotalRamSlots", record.TotalRamSlots);
                AddParam(createCommand, "@TotalRam", record.TotalRam);
                AddParam(createCommand, "@HDD", record.HDD);
                AddParam(createCommand, "@SerialNumber", record.SerialNumber);

                createCommand.ExecuteNonQuery();



            }
            catch (Exception)
            {

            }


        }

        /// <summary>
        /// A row is written only when user_info is empty, so later registrations never overwrite
        /// the stored row. Unlike the upserts, exceptions here reach the caller.
        /// </summary>
        public static void InsertDataUser_Info(SQLiteConnection conn, register registerOBJ)
        {

            SQLiteDataReader sql_ret = getUser_Info(conn);
            if (!sql_ret.HasRows)
            {
                SQLiteCommand createCommand = conn.CreateCommand();
                createCommand.CommandText = "INSERT INTO user_info(user_login, user_pass,user_station,update_time,update_date,customer_name,station_name,custid,install_userid,myip,SerialNumber) VALUES(@user_login,@user_pass,@user_station,@update_time," +
                    "@update_date," +
                    "@customer_name," +
                    "@station_name," +
                    "@custid," +
                    "@install_userid," +
                    "@myip," +
                    "@SerialNumber); ";
                AddParam(createCommand, "@user_login", registerOBJ.user_login);
                AddParam(createCommand, "@user_pass", registerOBJ.user_pass);
                AddParam(createCommand, "@user_station", registerOBJ.user_station);
                AddParam(createCommand, "@update_time", registerOBJ.update_time);
                AddParam(createCommand, "@update_date", registerOBJ.update_date);
                AddParam(createCommand, "@customer_name", registerOBJ.customer_name);
                AddParam(createCommand, "@station_name", registerOBJ.station_name);
                AddParam(createCommand, "@custid", registerOBJ.custid);
                AddParam(createCommand, "@install_userid", registerOBJ.install_userid);
                AddParam(createCommand, "@myip", registerOBJ.myip);
                AddParam(createCommand, "@SerialNumber", registerOBJ.SerialNumber);
                createCommand.ExecuteNonQuery();
            }
            // The reader stays open during the INSERT and is closed afterwards, on both paths.
            sql_ret.Close();


        }

   
        /// <summary>
        /// The table, column and where text are placed into the statement as written, so they must
        /// be valid SQL names and conditions. Only the value is bound as a parameter. The default
        /// where of 1=1 updates every row.
        /// </summary>
        public static SQLiteDataReader UpdateTableInfo(SQLiteConnection conn, string table, string column, string value,string where = "1=1")
        {
            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            sql_cmd.CommandText = "update " + table+ " set " + column + "=@value  where "+ where ;
            AddParam(sql_cmd, "@value", value);
            // ExecuteReader runs the UPDATE and returns a reader that the caller must close.
            return sql_cmd.ExecuteReader();
        }

        public static SQLiteDataReader getUserInfoRecord(SQLiteConnection conn, string column)
        {
            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            // The column name is wrapped in double quotes with any inner quote doubled, so it is
            // read as an identifier. For example, my"col becomes "my""col".
            sql_cmd.CommandText = "SELECT * FROM user_info where \"" + (column ?? "").Replace("\"", "\"\"") + "\" IS NOT NULL";
            return sql_cmd.ExecuteReader();
        }



        /// <summary>
        /// Used by InsertUpdateQuavotraRecord only to test for any row. The caller closes the
        /// reader.
        /// </summary>
        public static SQLiteDataReader getQuavotraRecord(SQLiteConnection conn)
        {
            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            sql_cmd.CommandText = "SELECT * FROM QuavotraRecords";
            return sql_cmd.ExecuteReader();
        }
        /// <summary>
        /// Unfiltered, because the settings table is handled as a single row.
        /// </summary>
        public static SQLiteDataReader getUserSettings(SQLiteConnection conn)
        {
            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            sql_cmd.CommandText = "SELECT * FROM user_settings";
            return sql_cmd.ExecuteReader();
        }


        /// <summary>
        /// InsertDataUser_Info uses HasRows on this reader to decide whether to insert.
        /// </summary>
        public static SQLiteDataReader getUser_Info(SQLiteConnection conn)
        {
            SQLiteCommand sql_cmd;
            sql_cmd = conn.CreateCommand();
            sql_cmd.CommandText = "SELECT * FROM user_info";
            return sql_cmd.ExecuteReader();
        }

        /// <summary>
        /// Returns true when the column was already there and false when it was just added. It
        /// throws ArgumentException on an unopened connection. For example, when an older
        /// user_settings table lacks SerialNumber, the filter finds no row, so ALTER TABLE adds it
        /// as VARCHAR(100) and the result is false.
        /// </summary>
        public static bool AddColumnNoExists(SQLiteConnection openConnection, string tableName, string column)
        {

            bool exists = true;
            if (openConnection.State == ConnectionState.Open)
            {
                // The schema rows are filtered in memory by column and table name. The names are
                // placed inside single quotes in the filter text.
                exists = openConnection.GetSchema("Columns").Select("COLUMN_NAME='" + column + "' AND TABLE_NAME='" + tableName + "'").Length != 0;
                if (!exists)
                {
                    using (SQLiteCommand alterCommand = new SQLiteCommand("ALTER TABLE '" + tableName + "' ADD COLUMN '" + column + "' VARCHAR(100)", openConnection))
                    {
                        alterCommand.ExecuteNonQuery();
                    }
                }
            }
            else
            {
                throw new ArgumentException("Data.ConnectionState must be open");
            }
            return exists;
        }
        /// <summary>
        /// The table name is bound as a parameter and matched against sqlite_master. The using
        /// blocks dispose the reader and the command even though the return happens inside them.
        /// </summary>
        public static bool tableAlreadyExists(SQLiteConnection openConnection, string tableName)
        {
            string sqlCheckTable = "SELECT name FROM sqlite_master WHERE type='table' AND name=@name;";
            if (openConnection.State == ConnectionState.Open)
            {
                using (SQLiteCommand checkCommand = new SQLiteCommand(sqlCheckTable, openConnection))
                {
                    AddParam(checkCommand, "@name", tableName);
                    using (SQLiteDataReader sql_ret = checkCommand.ExecuteReader())
                    {
                        return sql_ret.HasRows;
                    }
                }
            }
            else
            {
                throw new ArgumentException("Data.ConnectionState must be open");
            }
        }
    }
}
