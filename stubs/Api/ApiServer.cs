// Stand-in for the Mailchimp API (list members) and the diet site's api.php (weekly schedules), which can't be
// reached here: an HttpListener on 127.0.0.1, the port as its argument. Members are kept in memory; the
// schedules come from WeeklySchedule.json beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Api
{
    /// <summary>
    /// Each POST here adds a member without checking any Authorization header or the status field,
    /// unlike Mailchimp, which answers 401 without an API key and 400 when status is missing; an
    /// address here is valid when it merely contains '@'.
    /// </summary>
    public class ApiServer
    {
        readonly HttpListener _listener = new HttpListener();
        readonly HashSet<string> _members = new HashSet<string>();

        public ApiServer(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            new ApiServer(int.Parse(args[0])).Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Answers one request at a time, in the background, until the process ends.
        /// </summary>
        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                    Answer(await _listener.GetContextAsync());
            });
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Trim('/').Split('/');
            (int, string) answer;
            if (request.HttpMethod == "POST" && path.Length == 4 && path[0] == "3.0" && path[1] == "lists" && path[3] == "members")
                answer = AddMember(path[2], new StreamReader(request.InputStream).ReadToEnd());
            else if (request.HttpMethod == "GET" && path.Length == 3 && path[0] == "api.php" && path[1] == "WeeklySchedule")
                answer = (200, Schedules(path[2]));
            else
                answer = Error(404, "Resource Not Found", "Nothing is at " + request.Url.AbsolutePath + ".");
            var bytes = Encoding.UTF8.GetBytes(answer.Item2);
            context.Response.StatusCode = answer.Item1;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        (int, string) AddMember(string list, string json)
        {
            JsonObject body;
            try
            {
                body = JsonNode.Parse(json) as JsonObject;
            }
            catch (JsonException)
            {
                return Error(400, "Invalid Resource", "The body is not JSON.");
            }
            var email = (string)body?["email_address"];
            if (email == null || !email.Contains('@'))
                return Error(400, "Invalid Resource", "Please provide a valid email address.");
            var address = email.ToLowerInvariant();
            if (!_members.Add(list + "/" + address))
                return Error(400, "Member Exists", email + " is already a list member.");
            var member = new JsonObject
            {
                ["id"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(address))).ToLowerInvariant(),
                ["email_address"] = email,
                ["status"] = body["status"]?.DeepClone(),
                ["merge_fields"] = body["merge_fields"]?.DeepClone(),
            };
            return (200, member.ToJsonString());
        }

        static string Schedules(string code)
        {
            var rows = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WeeklySchedule.json"))).AsArray();
            return new JsonArray(rows.Where(row => (string)row["Schedule_Type"] == code).Select(row => row.DeepClone()).ToArray()).ToJsonString();
        }

        static (int, string) Error(int status, string title, string detail)
        {
            return (status, new JsonObject { ["title"] = title, ["status"] = status, ["detail"] = detail }.ToJsonString());
        }
    }
}
