// Stand-in for the product's servers: the data service RobService (IxtevoSqlServiceGetData.IGetTableDataThroughService),
// answered as WCF's BasicHttpBinding sends it (SOAP 1.1, namespace http://tempuri.org/). Each As<Type><Via...|Lederman>
// operation of the contract that GetDbVal and the client's constructor call runs "SELECT field FROM table WHERE ..."
// against data/robservice.db, created here with the tables the callers name and the rows listed under "database" in seed.json.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;

public static class DataService
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Tempuri = "http://tempuri.org/";
    static readonly Regex Identifier = new(@"^[A-Za-z_][A-Za-z0-9_]*$");
    static readonly Regex Field = new(@"^([A-Za-z_][A-Za-z0-9_]*\()?([A-Za-z_][A-Za-z0-9_]*|\*)\)?$");
    static readonly Regex Operation = new(@"^As(String|Int|Long|Bool)(ViaString|ViaInt|Lederman|(?<=Long)ViaLong)$");

    // The tables and the columns that the library and the tray app read through GetDbVal and the client's constructor.
    static readonly string[] Tables =
    {
        "CREATE TABLE IF NOT EXISTS tblCustomers(custId INTEGER PRIMARY KEY, Name TEXT, email TEXT, sivug TEXT)",
        "CREATE TABLE IF NOT EXISTS AssistantClients(RecordId INTEGER PRIMARY KEY, CurrentRemoteCommand INTEGER DEFAULT 0, BlackListedEventIds TEXT)",
        "CREATE TABLE IF NOT EXISTS AssistantRemoteControlCommands(RecordId INTEGER PRIMARY KEY, CommandName TEXT)",
        "CREATE TABLE IF NOT EXISTS tblConfigurations(RecordId INTEGER PRIMARY KEY, ResetVer INTEGER DEFAULT 0)",
        "CREATE TABLE IF NOT EXISTS tblProblems(RecordId INTEGER PRIMARY KEY, stationName TEXT, problemCode INTEGER)",
        "CREATE TABLE IF NOT EXISTS tblCases(CaseID INTEGER PRIMARY KEY, CaseAssEvId TEXT)",
    };

    public static void Init()
    {
        using var db = Open();
        foreach (var sql in Tables) Program.Exec(db, sql);
        // Seed rows go in with INSERT OR IGNORE, so rows added to seed.json later are added and stored rows are kept.
        foreach (var table in Api.Seed()["database"]?.AsObject() ?? new JsonObject())
        {
            foreach (var row in table.Value.AsArray())
            {
                var cols = row.AsObject().Select(c => Check(c.Key, Identifier)).ToList();
                using var cmd = db.CreateCommand();
                cmd.CommandText = $"INSERT OR IGNORE INTO {Check(table.Key, Identifier)}({string.Join(",", cols)}) VALUES ({string.Join(",", cols.Select((c, i) => "@p" + i))})";
                int n = 0;
                foreach (var c in row.AsObject())
                    cmd.Parameters.AddWithValue("@p" + n++, SeedValue(c.Value));
                cmd.ExecuteNonQuery();
            }
        }
    }

    static object SeedValue(JsonNode v)
    {
        if (v == null) return DBNull.Value;
        if (v.GetValueKind() != System.Text.Json.JsonValueKind.Number) return v.ToString();
        return v.AsValue().TryGetValue<long>(out var l) ? l : v.GetValue<double>();
    }

    public static async Task Handle(HttpContext ctx)
    {
        string name = "", result;
        int status = 200;
        try
        {
            var doc = await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted);
            var op = doc.Root.Element(Soap + "Body").Elements().First();
            name = op.Name.LocalName;
            string P(string n) => op.Elements().FirstOrDefault(e => e.Name.LocalName == n)?.Value;
            var value = Run(name, P);
            result = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body",
                    new XElement(Tempuri + (name + "Response"),
                        new XElement(Tempuri + (name + "Result"), value)))).ToString(SaveOptions.DisableFormatting);
        }
        catch (Exception e)
        {
            Console.WriteLine($"RobService {name}: {e.Message}");
            status = 500;
            result = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body",
                    new XElement(Soap + "Fault",
                        new XElement("faultcode", "s:Server"),
                        new XElement("faultstring", e.Message)))).ToString(SaveOptions.DisableFormatting);
        }
        ctx.Response.StatusCode = status;
        await Program.Write(ctx, result, "text/xml");
    }

    // Returns the answer as the text of the <OpResult> element.
    static string Run(string name, Func<string, string> p)
    {
        using var db = Open();
        using var cmd = db.CreateCommand();
        var m = Operation.Match(name);
        if (!m.Success) throw new InvalidOperationException("unknown operation " + name);
        string field = Check(p("FieldToSearch"), Field), table = Check(p("tblName"), Identifier), via = m.Groups[2].Value;
        if (via == "Lederman")
        {
            // The where string is a SQL fragment the client sends; it is used as given.
            cmd.CommandText = $"SELECT {field} FROM {table} WHERE {p("LedermanWhereStr")}";
        }
        else
        {
            cmd.CommandText = $"SELECT {field} FROM {table} WHERE {Check(p("WhereFldName"), Identifier)} = @v";
            string v = p("WhereFLdValue") ?? "";
            cmd.Parameters.AddWithValue("@v", via == "ViaString" ? v : long.Parse(v, CultureInfo.InvariantCulture));
        }
        var r = cmd.ExecuteScalar();
        bool none = r == null || r is DBNull;
        var inv = CultureInfo.InvariantCulture;
        return m.Groups[1].Value switch
        {
            "String" => none ? "" : Convert.ToString(r, inv),
            "Int" => none ? "0" : Convert.ToInt32(r, inv).ToString(inv),
            "Long" => none ? "0" : Convert.ToInt64(r, inv).ToString(inv),
            _ => none ? "false" : (r is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToInt64(r, inv) != 0) ? "true" : "false",
        };
    }

    static string Check(string s, Regex rx) =>
        s != null && rx.IsMatch(s) ? s : throw new ArgumentException("not allowed as a name: " + s);

    static SqliteConnection Open() => Program.OpenDb("robservice.db");
}
