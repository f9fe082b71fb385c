// Stand-in for the product's servers: the web API of General (api.asp), the debug upload,
// the portal pages and the files. What is posted is stored per SerialNumber in data/state.db; what is
// asked is answered from it and from seed.json (read on every request, so a run can edit it).
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

public static class Api
{
    static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);
    // Keeps Hebrew and other text readable in the JSON answers instead of escaping it.
    static readonly JsonSerializerOptions Readable = new() { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonSerializerOptions Plain = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // The keys of a station's user settings, as General.updateusersettings posts them.
    static readonly string[] SettingKeys = { "stationid", "custid", "cputmp", "hddtmp", "freespacec", "freespaced", "freespacee", "lang",
        "antivirus", "restore", "autoupdate", "officestatus", "osstatus", "bluscreen", "processorlimit", "ramlimit" };

    public static void Init()
    {
        using var db = Open();
        Program.Exec(db, "CREATE TABLE IF NOT EXISTS posts(id INTEGER PRIMARY KEY, at TEXT, action TEXT, serial TEXT, custid TEXT, station TEXT, fields TEXT)");
    }

    public static JsonObject Seed() => JsonNode.Parse(System.IO.File.ReadAllText(Path.Combine(Program.Root, "seed.json"))).AsObject();

    static JsonObject SeedStation(string serial) =>
        string.IsNullOrEmpty(serial) ? null : Seed()["stations"]?.AsObject()?[serial]?.AsObject();

    public static async Task<string> Handle(HttpRequest req)
    {
        var f = await Fields(req);
        string action = Get(f, "action");
        string serial = Get(f, "SerialNumber");
        switch (action.ToLowerInvariant())
        {
            case "getmainversion":
                return (string)Seed()["mainversion"] ?? "";
            case "getuserversion":
                return UserVersion(serial);
            case "getcounts":
                return Counts();
            case "getusersettings":
                return UserSettings(serial)?.ToJsonString(Plain) ?? "";
            case "getchecklistsettings":
                if (!Known(serial)) return "";
                return Checklist(serial).ToJsonString(Plain);
        }
        // reportonlineat, updateAnydeskStatus, updateBitdefender, updatezipcversion, updateezipcrecords,
        // updateezipccomponents, updateezipcports, updateezipcstartupprograms, updateusersettings,
        // updatechecklistsettings and any other update* action: store what was sent.
        if (action.Equals("reportonlineat", StringComparison.OrdinalIgnoreCase) || action.StartsWith("update", StringComparison.OrdinalIgnoreCase))
        {
            Store(action, f);
            return "OK";
        }
        return "";
    }

    // Query string plus body. Form bodies are decoded as UTF-8, or as windows-1255 when they are not valid
    // UTF-8 (the callers that set WebClient.Encoding to windows-1255). Any other body but "GET" is kept as "body".
    static async Task<Dictionary<string, string>> Fields(HttpRequest req)
    {
        var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var q in req.Query) f[q.Key] = q.Value.ToString();
        using var ms = new MemoryStream();
        await req.Body.CopyToAsync(ms);
        string body = Encoding.Latin1.GetString(ms.ToArray());
        if ((req.ContentType ?? "").Contains("x-www-form-urlencoded") && body != "GET")
        {
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = Unescape(eq < 0 ? pair : pair[..eq]);
                if (k != "") f[k] = eq < 0 ? "" : Unescape(pair[(eq + 1)..]);
            }
        }
        else if (body != "" && body != "GET")
        {
            f["body"] = Encoding.UTF8.GetString(ms.ToArray());
        }
        return f;
    }

    static string Unescape(string s)
    {
        var bytes = new List<byte>();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '+') bytes.Add((byte)' ');
            else if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
            {
                bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                i += 2;
            }
            else bytes.Add((byte)s[i]);
        }
        var a = bytes.ToArray();
        try { return StrictUtf8.GetString(a); }
        catch (DecoderFallbackException) { return Encoding.GetEncoding(1255).GetString(a); }
    }

    static string Get(Dictionary<string, string> f, string key) => f.TryGetValue(key, out var v) ? v : "";

    static void Store(string action, Dictionary<string, string> f)
    {
        using var db = Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = "INSERT INTO posts(at, action, serial, custid, station, fields) VALUES (@at, @action, @serial, @custid, @station, @fields)";
        cmd.Parameters.AddWithValue("@at", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        cmd.Parameters.AddWithValue("@action", action);
        cmd.Parameters.AddWithValue("@serial", Get(f, "SerialNumber"));
        cmd.Parameters.AddWithValue("@custid", Get(f, "custid"));
        cmd.Parameters.AddWithValue("@station", Get(f, "stationid") != "" ? Get(f, "stationid") : Get(f, "anydeskid"));
        cmd.Parameters.AddWithValue("@fields", JsonSerializer.Serialize(f, Plain));
        cmd.ExecuteNonQuery();
    }

    // A station's stored posts of one action (all actions when null), oldest first.
    static List<JsonObject> Posts(string action, string serial)
    {
        using var db = Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = "SELECT fields, at, action FROM posts WHERE (@action IS NULL OR action = @action) AND serial = @serial ORDER BY id";
        cmd.Parameters.AddWithValue("@action", (object)action ?? DBNull.Value);
        cmd.Parameters.AddWithValue("@serial", serial);
        var list = new List<JsonObject>();
        using var r = cmd.ExecuteReader();
        while (r.Read())
        {
            var o = JsonNode.Parse(r.GetString(0)).AsObject();
            o["stand-in-at"] = r.GetString(1);
            o["stand-in-action"] = r.GetString(2);
            list.Add(o);
        }
        return list;
    }

    static bool Known(string serial) =>
        SeedStation(serial) != null || (!string.IsNullOrEmpty(serial) && Posts(null, serial).Count > 0);

    // The reports that an item was done: updatemysettings names the item, three items report through an action of their own.
    static readonly Dictionary<string, string> DoneActions = new(StringComparer.OrdinalIgnoreCase)
    {
        ["updatechecklistsettings"] = "systemupdate",
        ["updaterestorepointchecklistsettings"] = "restorepoint",
        ["updatechecklistfirewallsettings"] = "firewall",
    };

    // The seeded items, each with the time of its latest report (lastupdatetime), the whole hours since (hr),
    // and setting_donow back to "0" once it was reported after seed.json was last written (where it is set).
    static JsonArray Checklist(string serial)
    {
        var items = (SeedStation(serial)?["checklist"]?.DeepClone() ?? new JsonArray()).AsArray();
        var done = new Dictionary<string, string>();
        foreach (var p in Posts(null, serial))
        {
            string action = (string)p["stand-in-action"];
            string item = action.Equals("updatemysettings", StringComparison.OrdinalIgnoreCase) ? (string)p["setting_name"] : DoneActions.GetValueOrDefault(action);
            if (item != null) done[item] = (string)p["stand-in-at"];
        }
        var seedWritten = System.IO.File.GetLastWriteTime(Path.Combine(Program.Root, "seed.json"));
        foreach (var i in items)
        {
            if (!done.TryGetValue((string)i["setting_name"] ?? "", out var at)) continue;
            var when = DateTime.ParseExact(at, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            i["lastupdatetime"] = at;
            i["hr"] = ((long)(DateTime.Now - when).TotalHours).ToString();
            if (when > seedWritten) i["setting_donow"] = "0";
        }
        return items;
    }

    static string UserVersion(string serial)
    {
        var last = Posts("updatezipcversion", serial).LastOrDefault();
        if (!string.IsNullOrEmpty(serial) && last != null) return (string)last["ezipcversion"] ?? "";
        return (string)SeedStation(serial)?["userversion"] ?? "";
    }

    static JsonObject UserSettings(string serial)
    {
        var seeded = SeedStation(serial)?["usersettings"]?.AsObject();
        var last = string.IsNullOrEmpty(serial) ? null : Posts("updateusersettings", serial).LastOrDefault();
        if (seeded == null && last == null) return null;
        var o = new JsonObject { ["SerialNumber"] = serial };
        foreach (var k in SettingKeys)
        {
            var v = last?.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value ?? seeded?[k];
            o[k] = v == null ? "" : (string)v;
        }
        return o;
    }

    // Customers and stations seen: the seeded stations plus every custid / SerialNumber ever posted.
    static string Counts()
    {
        var custs = new HashSet<string>();
        var serials = new HashSet<string>();
        foreach (var s in Seed()["stations"]?.AsObject() ?? new JsonObject())
        {
            serials.Add(s.Key);
            custs.Add((string)s.Value["custid"] ?? "");
        }
        using (var db = Open())
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = "SELECT custid, serial FROM posts";
            using var r = cmd.ExecuteReader();
            while (r.Read()) { custs.Add(r.GetString(0)); serials.Add(r.GetString(1)); }
        }
        custs.Remove(""); serials.Remove("");
        return new JsonObject { ["CustomerCunt"] = custs.Count.ToString(), ["QuavotraCunt"] = serials.Count.ToString() }.ToJsonString();
    }

    public static string State(string serial)
    {
        if (string.IsNullOrEmpty(serial))
        {
            var all = (Seed()["stations"]?.AsObject() ?? new JsonObject()).Select(s => s.Key).ToList();
            using (var db = Open())
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = "SELECT DISTINCT serial FROM posts WHERE serial <> '' ORDER BY serial";
                using var r = cmd.ExecuteReader();
                while (r.Read()) all.Add(r.GetString(0));
            }
            return new JsonObject { ["serials"] = new JsonArray(all.Distinct().Select(s => (JsonNode)s).ToArray()), ["counts"] = JsonNode.Parse(Counts()) }.ToJsonString(Readable);
        }
        return new JsonObject
        {
            ["SerialNumber"] = serial,
            ["known"] = Known(serial),
            ["userversion"] = UserVersion(serial),
            ["usersettings"] = UserSettings(serial),
            ["checklist"] = Checklist(serial),
            ["posts"] = new JsonArray(Posts(null, serial).Select(p => (JsonNode)p).ToArray()),
        }.ToJsonString(Readable);
    }

    // DELETE /stand-in/state?SerialNumber=...: drops what that station posted, so it starts again from seed.json.
    public static void Forget(string serial)
    {
        using var db = Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = "DELETE FROM posts WHERE serial = @serial";
        cmd.Parameters.AddWithValue("@serial", serial ?? "");
        cmd.ExecuteNonQuery();
    }

    // General.uploaddebug: WebClient.UploadFile sends the file as multipart form data.
    public static async Task<string> Upload(HttpRequest req)
    {
        if (!req.HasFormContentType) return "";
        var dir = Path.Combine(Program.DataDir, "uploads");
        Directory.CreateDirectory(dir);
        foreach (var file in (await req.ReadFormAsync()).Files)
        {
            using var fs = System.IO.File.Create(Path.Combine(dir, Path.GetFileName(file.FileName.Replace('\\', '/'))));
            await file.CopyToAsync(fs);
        }
        return "OK";
    }

    public static string Html(string title, string body) =>
        $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head>\n<body>\n<h1>{WebUtility.HtmlEncode(title)}</h1>\n<p>Stand-in for the product's portal.</p>\n{body}\n</body></html>\n";

    // The desktop page: names the station and carries the settings form that QuavotraMain reads
    // (inputs whose class names the setting, inside a form of class "setting").
    public static string ClientPage(string serial)
    {
        var st = SeedStation(serial);
        var sb = new StringBuilder();
        sb.Append($"<p>SerialNumber: <span class=\"serial\">{WebUtility.HtmlEncode(serial ?? "")}</span></p>\n");
        sb.Append($"<p>Station: <span class=\"station\">{WebUtility.HtmlEncode((string)st?["stationname"] ?? "(unknown)")}</span></p>\n");
        var us = UserSettings(serial);
        if (us != null)
        {
            sb.Append("<form class=\"setting\">\n");
            foreach (var k in SettingKeys.Skip(2).Where(k => k != "lang"))
                sb.Append($"<label>{k} <input type=\"text\" class=\"{k}\" value=\"{WebUtility.HtmlEncode((string)us[k])}\"></label><br>\n");
            var lang = (string)us["lang"];
            sb.Append($"<select class=\"lang\"><option value=\"{WebUtility.HtmlEncode(lang)}\" selected>{WebUtility.HtmlEncode(lang)}</option></select>\n</form>\n");
        }
        return Html("Client PC", sb.ToString());
    }

    public static string InqueryPage(string name, string serial) =>
        Html("Inquiry", $"<p>Name: {WebUtility.HtmlEncode(name ?? "")}</p>\n<p>SerialNumber: {WebUtility.HtmlEncode(serial ?? "")}</p>\n");

    // Files on the download hosts. Paths are matched by their ending, without case.
    public static async Task File(HttpContext ctx, string path)
    {
        var res = ctx.Response;
        string files = Path.Combine(Program.Root, "files");
        if (path.EndsWith("/version/currentversion.json"))
        {
            await Program.Write(ctx, new JsonObject { ["currentversion"] = (string)Seed()["mainversion"] }.ToJsonString(), "application/json");
        }
        else if (path.EndsWith("/update/mainsettingsupdater.xml"))
        {
            res.ContentType = "text/xml; charset=utf-8";
            await res.SendFileAsync(Path.Combine(files, "MainSettingsUpdater.xml"));
        }
        else if (path.EndsWith("/update/latestupdate.zip"))
        {
            using var ms = new MemoryStream();
            ZipFile.CreateFromDirectory(Path.Combine(files, "update"), ms);
            res.ContentType = "application/zip";
            await res.Body.WriteAsync(ms.ToArray());
        }
        else if (path.EndsWith("/setupfile/ezipcupdate.exe"))
        {
            res.ContentType = "application/octet-stream";
            await res.WriteAsync("Stand-in placeholder for ezipcupdate.exe: the updater program is not part of this code.\n");
        }
        else res.StatusCode = 404;
    }

    static SqliteConnection Open() => Program.OpenDb("state.db");
}
