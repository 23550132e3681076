// Stand-in for the game's server: the cloud-save and support backend that NSBackendManager calls over
// BestHTTP (src/NSBackendManager.cs). A plain HTTP server on loopback that answers the four
// calls the game makes, from what it has been sent, in the JSON shapes the NSBackend* classes read.
// Every answer is {"result": {"code": 0, "message": ...}, "error": null}.
//   POST /v1/user/createOrUpdate        signs the user in (UserId, InstallId, ...): message {AccessToken, Status}
//   POST /v1/cloudString/set            keeps the user's last profile string (Value) and the install that sent it
//   POST /v1/cloudString/get            message {Key, Value}: that string; "" when the user has none, or when
//                                       it came from the asking install (so only another device's save shows)
//   POST /v1/divineIntervention/get     message: the user's first support adjustment not used yet (null if none)
//   POST /v1/divineIntervention/consume marks the adjustment Id used (code 0), code 1 when there is none to use
// A call without the access token given to that user gets HTTP 401, code 401 and an error; a user's
// token is always the same, so a device signed in before a restart of this stand-in stays signed in.
// The support adjustments are put by the operator in the JSON file named on the command line, read at
// each call: an array of adjustments in the form NSBackendDIResponse reads, UserId as the game sends it
// ("f" and the social user id):
//   [{"Id": "di-1", "UserId": "flocal-user", "Message": "Sorry!", "Value": [{"Field": "coins", "Operation": "+", "Value": "50"}]}]
// Users, profiles and used adjustments are kept in memory while it runs.
// Start: dotnet run --project stubs/Backend -- PORT ADJUSTMENTS.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public sealed class BackendServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string adjustmentsPath;
    private readonly HashSet<string> users = new HashSet<string>();
    private readonly Dictionary<string, KeyValuePair<string, string>> profiles = new Dictionary<string, KeyValuePair<string, string>>();
    private readonly HashSet<string> usedAdjustments = new HashSet<string>();
    private Thread thread;

    public BackendServer(int port, string adjustmentsPath)
    {
        this.adjustmentsPath = adjustmentsPath;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int port;
        if (args.Length != 2 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: dotnet run --project stubs/Backend -- PORT ADJUSTMENTS.json");
            Environment.Exit(2);
            return;
        }
        using (var server = new BackendServer(port, args[1]))
        {
            server.Start();
            Console.WriteLine("[Backend] listening on http://127.0.0.1:" + port + " (adjustments: " + args[1] + "); Ctrl+C stops");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
        }
    }

    public void Start()
    {
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true, Name = "Backend" };
        thread.Start();
    }

    public void Dispose()
    {
        listener.Close();
        if (thread != null)
        {
            thread.Join();
        }
    }

    // One call at a time, in the order they come.
    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // closed
            }
            int status = 200;
            JsonObject answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                answer = Answer(context.Request.Url.AbsolutePath.Replace("//", "/"), Fields(body), ref status);
            }
            catch (Exception e)
            {
                status = 400;
                answer = Failure(400, e.Message);
            }
            byte[] data = Encoding.UTF8.GetBytes(answer.ToJsonString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }

    private JsonObject Answer(string path, JsonObject call, ref int status)
    {
        string user = Text(call, "UserId");
        if (path == "/v1/user/createOrUpdate")
        {
            bool known = !users.Add(user);
            Log(path, user, known ? "signed in again" : "signed up");
            return Success(new JsonObject { ["AccessToken"] = Token(user), ["Status"] = known ? "updated" : "created", ["FbToken"] = Text(call, "SocialToken") });
        }
        if (Text(call, "AccessToken") != Token(user))
        {
            status = 401;
            Log(path, user, "refused: not signed in");
            return Failure(401, "not signed in");
        }
        switch (path)
        {
            case "/v1/cloudString/set":
                JsonNode value = call["Value"];
                string text = value == null ? string.Empty : value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
                profiles[user] = new KeyValuePair<string, string>(Text(call, "InstallId"), text);
                Log(path, user, "kept " + text.Length + " characters from install " + Text(call, "InstallId"));
                return Success(null);
            case "/v1/cloudString/get":
                KeyValuePair<string, string> kept;
                bool fromElsewhere = profiles.TryGetValue(user, out kept) && kept.Key != Text(call, "InstallId");
                Log(path, user, fromElsewhere ? "the profile from install " + kept.Key : "nothing from another install");
                return Success(new JsonObject { ["Key"] = Text(call, "Key"), ["Value"] = fromElsewhere ? kept.Value : string.Empty });
            case "/v1/divineIntervention/get":
                JsonNode adjustment = Adjustments(user).FirstOrDefault(a => !usedAdjustments.Contains(user + "\n" + Text(a, "Id")));
                Log(path, user, adjustment == null ? "none" : "adjustment " + Text(adjustment, "Id"));
                return Success(adjustment == null ? null : adjustment.DeepClone());
            case "/v1/divineIntervention/consume":
                string id = Text(call, "Id");
                bool used = Adjustments(user).Any(a => Text(a, "Id") == id) && usedAdjustments.Add(user + "\n" + id);
                Log(path, user, used ? "adjustment " + id + " used" : "no adjustment " + id + " to use");
                return used ? Success(null) : Result(1, null);
            default:
                status = 404;
                return Failure(404, "unknown call " + path);
        }
    }

    // The operator's adjustments for the user, read from the file at each call (none while it is missing).
    private IEnumerable<JsonNode> Adjustments(string user)
    {
        if (!File.Exists(adjustmentsPath))
        {
            return Enumerable.Empty<JsonNode>();
        }
        return JsonNode.Parse(File.ReadAllText(adjustmentsPath)).AsArray().Where(a => Text(a, "UserId") == user).ToList();
    }

    private static string Token(string user)
    {
        return "token-" + user;
    }

    // A call's fields: a JSON object, or form fields (the sign-in call sends its fields as a form).
    private static JsonObject Fields(string body)
    {
        if (body.TrimStart().StartsWith("{"))
        {
            return JsonNode.Parse(body).AsObject();
        }
        var fields = new JsonObject();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split('=', 2);
            fields[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
        }
        return fields;
    }

    private static string Text(JsonNode node, string name)
    {
        JsonNode value = node[name];
        return value == null ? string.Empty : value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
    }

    private static JsonObject Success(JsonNode message)
    {
        return Result(0, message);
    }

    private static JsonObject Result(int code, JsonNode message)
    {
        return new JsonObject { ["result"] = new JsonObject { ["code"] = code, ["message"] = message }, ["error"] = null };
    }

    private static JsonObject Failure(int code, string message)
    {
        return new JsonObject
        {
            ["result"] = new JsonObject { ["code"] = code, ["message"] = null },
            ["error"] = new JsonObject { ["code"] = code, ["message"] = message }
        };
    }

    private static void Log(string path, string user, string what)
    {
        Console.WriteLine("[Backend] " + path + " " + user + ": " + what);
    }
}
