// Stands in for the game's server (the address that src/ServerSetting.cs names). A plain HTTP
// server on 127.0.0.1, framework only, one request at a time:
//
//   Server --port N --data DIR --config FILE
//
//   GET /WordServer/cross_config.json        the config file FILE (the game's shipped
//                                            src/Resources/wordScape/Config/cross_config.json)
//   GET /cgi-bin/WordServer/cross.py?info=X  the player's data, as src/FacebookModel.cs sends it
//
// X is a JSON object {"id", "level_us", "level_de", "coins", "iap", "type": "login"|"update"},
// encoded as FacebookModel encodes it: UTF-8, base64, the part before the first '=' reversed (the
// padding stays at the end), then URL-escaped. The reply is a JSON object encoded the same way:
// for "login" what is stored for the id (a new id is stored as sent, then answered), for "update"
// what is stored after storing what was sent: {"id", "level_us", "level_de", "coins", "iap"}; for
// a request that does not decode or lacks a field, {"error": reason}. The data of every id is kept
// in DIR/users.json. --port 0 takes a free port. The first line on standard output is
// "listening on http://127.0.0.1:PORT/"; then one line per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Program
{
    static readonly string[] Numbers = { "level_us", "level_de", "coins", "iap" };

    static int Main(string[] args)
    {
        var options = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2) options[args[i]] = args[i + 1];
        if (args.Length % 2 != 0 || !options.TryGetValue("--port", out var portText) || !int.TryParse(portText, out int port)
            || !options.TryGetValue("--data", out var dataDir) || !options.TryGetValue("--config", out var configFile))
        {
            Console.Error.WriteLine("usage: Server --port N --data DIR --config FILE   (N = 0 takes a free port)");
            return 2;
        }
        if (port == 0) port = FreePort();
        Directory.CreateDirectory(dataDir);
        var store = new Store(Path.Combine(dataDir, "users.json"));

        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { break; }
            catch (ObjectDisposedException) { break; }
            try { Serve(context, configFile, store); }
            catch (Exception e) { Console.Error.WriteLine(e); TryAnswer(context.Response, 500, "text/plain", "server error"); }
        }
        return 0;
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void Serve(HttpListenerContext context, string configFile, Store store)
    {
        var request = context.Request;
        string raw = request.RawUrl ?? "/";
        int q = raw.IndexOf('?');
        string path = q < 0 ? raw : raw.Substring(0, q);
        string query = q < 0 ? "" : raw.Substring(q + 1);

        if (request.HttpMethod != "GET")
        {
            Log(request.HttpMethod + " " + path + " -> 405");
            Answer(context.Response, 405, "text/plain", "GET only");
        }
        else if (path == "/WordServer/cross_config.json")
        {
            if (!File.Exists(configFile))
            {
                Log("config -> 404 (no " + configFile + ")");
                Answer(context.Response, 404, "text/plain", "no config");
                return;
            }
            Log("config -> 200");
            Answer(context.Response, 200, "application/json", File.ReadAllText(configFile));
        }
        else if (path == "/cgi-bin/WordServer/cross.py")
        {
            JsonObject reply = Handle(QueryValue(query, "info"), store, out string note);
            Log("cross.py " + note);
            Answer(context.Response, 200, "text/plain", Protocol.Encode(reply.ToJsonString()));
        }
        else
        {
            Log("GET " + path + " -> 404");
            Answer(context.Response, 404, "text/plain", "not found");
        }
    }

    /// <summary>The raw (still escaped) value of one query parameter, or null.</summary>
    static string QueryValue(string query, string name)
    {
        foreach (var pair in query.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && pair.Substring(0, eq) == name) return pair.Substring(eq + 1);
        }
        return null;
    }

    static JsonObject Handle(string info, Store store, out string note)
    {
        if (info == null) return Error("no info", out note);
        JsonObject request;
        try { request = JsonNode.Parse(Protocol.Decode(info)) as JsonObject; }
        catch (Exception e) when (e is FormatException || e is JsonException || e is ArgumentException)
        {
            return Error("info does not decode", out note);
        }
        if (request == null) return Error("info is no JSON object", out note);

        string id = Text(request, "id");
        string type = Text(request, "type");
        if (string.IsNullOrEmpty(id)) return Error("no id", out note);
        if (type != "login" && type != "update") return Error("type is neither login nor update", out note);
        var sent = new Dictionary<string, long>();
        foreach (var key in Numbers)
        {
            if (!(request[key] is JsonValue v) || v.GetValueKind() != JsonValueKind.Number
                || !JsonSerializer.SerializeToElement(v).TryGetInt64(out long n))
                return Error("no whole number " + key, out note);
            sent[key] = n;
        }

        Dictionary<string, long> record;
        if (type == "update" || (record = store.Get(id)) == null)
        {
            store.Put(id, sent);
            record = sent;
        }
        note = type + " " + id + " -> " + string.Join(" ", Numbers.Select(k => k + "=" + record[k]));
        var reply = new JsonObject { ["id"] = id };
        foreach (var key in Numbers) reply[key] = record[key];
        return reply;
    }

    static string Text(JsonObject o, string key) =>
        o[key] is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : null;

    static JsonObject Error(string reason, out string note)
    {
        note = "error: " + reason;
        return new JsonObject { ["error"] = reason };
    }

    static void Answer(HttpListenerResponse response, int status, string contentType, string body)
    {
        var bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        response.ContentType = contentType + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    static void TryAnswer(HttpListenerResponse response, int status, string contentType, string body)
    {
        try { Answer(response, status, contentType, body); } catch (Exception) { }
    }

    static void Log(string line) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + line);
}

/// <summary>The encoding of FacebookModel.encrypt/decrypt, both ways.</summary>
static class Protocol
{
    public static string Encode(string json)
    {
        string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        return Uri.EscapeDataString(Flip(b64));
    }

    public static string Decode(string escaped)
    {
        // The value comes URL-escaped; base64 holds no spaces, so a '+' read as a space was a '+'.
        string b64 = Flip(WebUtility.UrlDecode(escaped).Replace(' ', '+'));
        return Encoding.UTF8.GetString(Convert.FromBase64String(b64));
    }

    /// <summary>Reverses the part before the first '='; the padding stays at the end.</summary>
    static string Flip(string s)
    {
        int eq = s.IndexOf('=');
        string head = eq < 0 ? s : s.Substring(0, eq);
        string tail = eq < 0 ? "" : s.Substring(eq);
        char[] chars = head.ToCharArray();
        Array.Reverse(chars);
        return new string(chars) + tail;
    }
}

/// <summary>Each id's level_us, level_de, coins and iap, kept in one JSON file.</summary>
sealed class Store
{
    readonly string file;
    readonly Dictionary<string, Dictionary<string, long>> users;

    public Store(string file)
    {
        this.file = file;
        users = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, long>>>(File.ReadAllText(file))
            : new Dictionary<string, Dictionary<string, long>>();
    }

    public Dictionary<string, long> Get(string id) => users.TryGetValue(id, out var r) ? r : null;

    public void Put(string id, Dictionary<string, long> record)
    {
        users[id] = new Dictionary<string, long>(record);
        string temp = file + ".tmp";
        File.WriteAllText(temp, JsonSerializer.Serialize(users, new JsonSerializerOptions { WriteIndented = true }));
        File.Move(temp, file, true);
    }
}
