// A small replacement of the NHL stats web API, written from the program's own downloads alone:
// it serves the teams, team stats, rosters and games of data.json beside it on localhost.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class StatsApi
    {
        readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));

        public StatsApi(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/api/v1/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Answer(listener.GetContext());
                }
            }) { IsBackground = true }.Start();
        }

        // Prints the request and answers it from the data, or with 404 where the data has nothing.
        void Answer(HttpListenerContext context)
        {
            Console.WriteLine(context.Request.RawUrl);
            string[] path = context.Request.Url.AbsolutePath.Substring("/api/v1/".Length).TrimEnd('/').Split('/');
            string season = context.Request.QueryString["season"];
            string expand = context.Request.QueryString["expand"];
            JObject answer = null;

            if (path[0] == "teams")
            {
                // teams?season=S: the teams that played S; teams/{id}: that team alone.
                JObject[] teams = data["teams"]
                    .Where(t => season == null || t["seasons"].Any(s => (string)s == season))
                    .Where(t => path.Length == 1 || (string)t["id"] == path[1])
                    .Select(t => Compose(t, expand, season)).ToArray();
                if (path.Length == 1 || teams.Length > 0)
                {
                    answer = new JObject { ["teams"] = new JArray(teams) };
                }
            }
            else if (path[0] == "game" && path.Length == 4)
            {
                // The id is the game's pk.
                JToken game = data["games"].FirstOrDefault(g => (string)g["game"]["pk"] == path[1]);
                if (game != null)
                {
                    answer = new JObject { ["gameData"] = game };
                }
            }

            byte[] body = Encoding.UTF8.GetBytes(answer == null ? "{}" : answer.ToString());
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // A team as the API gives it, with its stats for the season or its roster where asked.
        static JObject Compose(JToken t, string expand, string season)
        {
            JObject team = new JObject { ["id"] = t["id"], ["franchiseId"] = t["franchiseId"], ["abbreviation"] = t["abbreviation"] };
            if (expand == "team.stats")
            {
                JToken stat = t["stats"][season ?? ""];
                team["teamStats"] = stat == null ? new JArray() : new JArray(new JObject { ["stat"] = stat });
            }
            if (expand == "team.roster")
            {
                team["roster"] = new JObject { ["roster"] = t["roster"] };
            }
            return team;
        }

        // Starts the API and the SQL Server stand-in; the ports may be given, API first.
        static void Main(string[] args)
        {
            int apiPort = args.Length > 0 ? int.Parse(args[0]) : 8080;
            int sqlPort = args.Length > 1 ? int.Parse(args[1]) : 1433;
            new StatsApi(apiPort);
            new SqlServerStandIn(sqlPort);
            Console.WriteLine("Stats API on http://localhost:" + apiPort + "/api/v1/, SQL Server stand-in on 127.0.0.1," + sqlPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
