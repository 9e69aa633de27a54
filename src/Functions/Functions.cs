/*
 * Pulls team, roster and game data from the stats API at Globals.apiBaseUrl with WebClient,
 * deserializes it with Json.NET, and hands selected fields to same-named overloads that take them
 * as parameters. When called from the main window's handlers, the downloads run on the UI thread.
 * DoEvents pumps the dispatcher between them so the window repaints, and Message with
 * UpdateStatusMessage appends progress lines to the main window's statTextBox. Seasons are
 * eight-digit ints such as 20162017, and adding 10001 steps both halves forward a year.
 * Globals.apiBaseUrl must be set before any download, since every URL is built by appending to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Threading;
using NHL_Stats_App_WPF;

namespace Functions
{
    public partial class Functions
    {
        
        /// <summary>
        /// Returns one season code per year from startingYear up to last year, each code being the
        /// two years written side by side. For startingYear 2018 in 2021, yearRange is 3 and the
        /// result is 20182019, 20192020, 20202021. A startingYear equal to the current year gives
        /// an empty array, and a later one makes the array size negative, which throws
        /// OverflowException.
        /// </summary>
        public static int[] MakeSeasonArray(int startingYear)
        {
            
            int yearRange = DateTime.Now.Year - startingYear;
            int[] seasons = new int[yearRange];
            int count = 0;
            int yearFirstHalf = startingYear;
            int yearSecondHalf = startingYear + 1;

            while (yearRange > 0)
            {
                // string.Concat joins the digits, so 2018 and 2019 become "20182019", which
                // int.Parse turns back into a number.
                seasons[count] = int.Parse(string.Concat(yearFirstHalf, yearSecondHalf));
                yearFirstHalf = yearSecondHalf;
                yearSecondHalf++;
                yearRange--;
                count++;
            }
            return seasons;
        }

        /// <summary>
        /// Game numbers run 1 to 1250 and are later padded to four digits after the season and type
        /// code, so game 5 becomes "...020005" and game 125 becomes "...020125".
        /// </summary>
        public static List<int> MakeGameArray()
        {
            List<int> gamenums = new List<int>();
            for (int i = 1; i <= 1250; i++)
            {
                gamenums.Add(i);
                
            }
            return gamenums;
        }

        /// <summary>
        /// Downloads the team list for one season code and returns how many entries page.teams
        /// holds; each call is a fresh blocking request.
        /// </summary>
        public static int teamCountThisSeason(int season)
        {
            string json;
            int count = 0;

            // go from correct URL and grab
            json = new WebClient().DownloadString(Globals.apiBaseUrl + "teams?season=" + season);

            // deserializes the objects
            var page = JsonConvert.DeserializeObject<Page>(json);

            foreach (var team in page.teams)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Shows a modal box that blocks until dismissed, then downloads the full team list; per
        /// team it only pumps the dispatcher, so no team field is read or stored here.
        /// </summary>
        public static void FillTeamData()
        {
            string json;

            MessageBox.Show("Getting team data...");
            DoEvents();

            // go from correct URL and grab
            json = new WebClient().DownloadString(Globals.apiBaseUrl + "teams");

            // deserializes the objects
            var page = JsonConvert.DeserializeObject<Page>(json);

            foreach (var team in page.teams)
            {
                // update UI
                DoEvents();
            }
            MessageBox.Show("Done");

            // all done
            return;
            
        }

        /// <summary>
        /// Walks seasons 19901991 through 20192020, since the loop stops once firstSeason reaches
        /// lastSeason, so 20202021 itself is never requested. Each season is one blocking download.
        /// </summary>
        public static void FillTeamStats() // season scope
        {
            MessageBox.Show("Getting team stats...");

            int firstSeason = 19901991;             
            int lastSeason = 20202021;

            while (firstSeason < lastSeason)
            {

                DoEvents();
                // Download json from API              
                string json;
                string str = firstSeason.ToString();
                string url = Globals.apiBaseUrl + "teams?expand=team.stats&season=" + str;

                json = new WebClient().DownloadString(url);

                // deserialize the objects
                var page = JsonConvert.DeserializeObject<Page>(json);
                // The same JSON is read into two shapes: Page for the team list and Stats for each
                // team's nested teamStats entries.
                var statsPage = JsonConvert.DeserializeObject<Stats>(json);

                List<int> statID = new List<int>();
                List<int> wins = new List<int>();
                List<int> losses = new List<int>();
                List<int> otLosses = new List<int>();
                List<int> shootout = new List<int>();
                List<int> gamesPlayed = new List<int>();
                List<int> wildcards = new List<int>();
                List<int> pointsPercentages = new List<int>();
                List<int> points = new List<int>();
                List<int> goalsAgainst = new List<int>();
                List<int> goalsFor = new List<int>();


                // The lists are emptied at the start of each team, so after the inner loop they
                // hold only that team's entries, one value per teamStats element.
                foreach (var splits in statsPage.teams)
                {
                    // clear them out and re-initialize for next loop
                    statID.Clear();
                    statID.Add(splits.id);
                    wins.Clear();
                    losses.Clear();
                    otLosses.Clear();
                    shootout.Clear();
                    gamesPlayed.Clear();
                    wildcards.Clear();
                    pointsPercentages.Clear();
                    points.Clear();
                    goalsAgainst.Clear();
                    goalsFor.Clear();
                    foreach (var stats in splits.teamStats)
                    {
                        wins.Add(stats.stat.wins);
                        losses.Add(stats.stat.losses);
                        gamesPlayed.Add(stats.stat.gamesPlayed);
                        wildcards.Add(stats.stat.wildCardGamesPlayed);
                        pointsPercentages.Add(stats.stat.ptPctg);
                        goalsAgainst.Add(stats.stat.goalsAgainst);
                        goalsFor.Add(stats.stat.goalsScored);
                        points.Add(stats.stat.pts);
                    }
                    
                }

                // Adding 10001 raises both halves by one, so 19901991 becomes 19911992.
                firstSeason += 10001;           
            }
            MessageBox.Show("Done");
        }

        /// <summary>
        /// Downloads the team list, then for each kept team downloads its roster with
        /// expand=team.roster. It writes one status line per player and passes the player's id,
        /// name, jersey number, position fields and team id to the overload of the same name.
        /// Requests run one after another.
        /// </summary>
        public static void FillPlayerInfo()
        {
            // JSON
            MessageBox.Show("Getting player data...");
            string json;
            json = new WebClient().DownloadString(Globals.apiBaseUrl + "teams/");

            // deserializes the objects
            var page = JsonConvert.DeserializeObject<Page>(json);

            // loop through, only showing big 32 teams
            foreach (var teams in page.teams)
            {
                int teamID = teams.id;
                // Teams whose franchiseId is 39 or more are skipped, and no roster request is made
                // for them.
                if (teams.franchiseId < 39)
                {

                    string str = (Globals.apiBaseUrl + "teams/" + teams.id.ToString() + "?expand=team.roster");
                    json = new WebClient().DownloadString(str);

                    var rosterPage = JsonConvert.DeserializeObject<Roster>(json);

                    // loop through players
                    foreach (var player in rosterPage.teams)
                    {
                        // Each team in the roster response carries a roster object whose own
                        // roster list holds the players.
                        foreach (var roster in player.roster.roster)
                        {  
                            // update on page
                            string strTeam = teamID.ToString() + " " + teams.abbreviation.ToString();
                            Message(strTeam, roster.person.id.ToString(), roster.person.fullName);

                            // Database sync
                             FillPlayerInfo(roster.person.id, roster.person.fullName, roster.jerseyNumber, roster.position.code, roster.position.name, roster.position.type, roster.position.abbreviation, teamID);
                        }
                    }
                                      
                }
            }
            MessageBox.Show("Done filling player info");
        }

        /// <summary>
        /// Same two-level download as FillPlayerInfo, with no opening message box, but the player
        /// fields go to the UpdatePlayerInfo overload instead.
        /// </summary>
        public static void UpdatePlayerInfo()
        {
            // JSON
            string json;
            json = new WebClient().DownloadString(Globals.apiBaseUrl + "teams/");

            // deserializes the objects
            var page = JsonConvert.DeserializeObject<Page>(json);

            // loop through, only showing big 32 teams
            foreach (var teams in page.teams)
            {
                int teamID = teams.id;
                if (teams.franchiseId < 39)
                {

                    string str = (Globals.apiBaseUrl + "teams/" + teams.id.ToString() + "?expand=team.roster");
                    json = new WebClient().DownloadString(str);

                    var rosterPage = JsonConvert.DeserializeObject<Roster>(json);

                    // loop through players
                    foreach (var player in rosterPage.teams)
                    {
                        foreach (var roster in player.roster.roster)
                        {
                            // update on page
                            string strTeam = teamID.ToString() + " " + teams.abbreviation.ToString();
                            Message(strTeam, roster.person.id.ToString(), roster.person.fullName);

                            // Database sync
                            UpdatePlayerInfo(roster.person.id, roster.person.fullName, roster.jerseyNumber, roster.position.code, roster.position.name, roster.position.type, roster.position.abbreviation, teamID);
                        }
                    }

                }
            }
            MessageBox.Show("Done");
        }    

        /// <summary>
        /// Only shows its message; it makes no request and changes no data.
        /// </summary>
        public static void UpdateTeamStatsfromAPI()             
        {
            MessageBox.Show("Entire team stats db updated!");
        }

        /// <summary>
        /// Probes every game number from 1 to 1250 in each season from 20162017 through 20192020
        /// inclusive: four seasons and up to 5000 requests. Numbers the API rejects are skipped,
        /// and found games pass their id, type, season, start time and venue id to the FillGameData
        /// overload.
        /// </summary>
        public static void FillGameData()
        {
            // Getting game URL
            string recentGame = Globals.apiBaseUrl + "game/";
            int season = 20162017;

            List<int> gameCodes = new List<int>();
            gameCodes = Functions.MakeGameArray();

            MessageBox.Show("Getting game data...");

            while (season <= 20192020)
            {        

                foreach (int gameNum in gameCodes)
                {                 
                    // The game id is the season's first year, then "02", then the game number in
                    // four digits, for example 2016020001 for game 1.
                    string str = season / 10000 + "02" + gameNum.ToString("D4");
                    string full = recentGame + str + "/feed/live";
                    string json = "";

                    // GetResponse throws WebException for an error status such as 404, so a game
                    // number that does not exist lands in the catch below and the loop moves on.
                    try
                    {
                        Uri url = new Uri(full);
                        var wr = WebRequest.Create(url) as HttpWebRequest;
                        var response = wr.GetResponse() as HttpWebResponse;

                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // A found game is requested twice: once by the status check above and
                            // again here to read the body.
                            json = new WebClient().DownloadString(full);
                            GameData test = JsonConvert.DeserializeObject<GameData>(json);

                            DoEvents();


                            int gamePk = test.gameData.game.pk;
                            string type = test.gameData.game.type;
                            int seasonGame = test.gameData.game.season;
                            // DateTime.Parse uses the current culture; a FormatException here is
                            // not caught and ends the whole method.
                            DateTime date = DateTime.Parse(test.gameData.datetime.dateTime);
                            int venueID = test.gameData.venue.id;

                            // Staging DB
                            FillGameData(gamePk, type, seasonGame, date, venueID);                            
                        }
                        // An open response keeps its connection, and the next requests wait for it.
                        response.Close();
                    }
                    catch (WebException we)
                    {
                        // Do Nothing
                    }
                    
                }
                // The id above uses season / 10000, which drops the second year, so 20162017 gives
                // 2016; adding 10001 then moves to 20172018.
                season = season + 10001;            
            }
            MessageBox.Show("Done");
        }

        public static void UpdateGameData()
        {
            
        }

        /// <summary>
        /// Touches a WPF control, so it must run on the thread that owns the window.
        /// </summary>
        public static void UpdateStatusMessage(MainWindow window, string str)
        {
            window.statTextBox.AppendText(str + Environment.NewLine);
        }

        /// <summary>
        /// Shows the team, player id and name as one line in the main window and lets it repaint.
        /// </summary>
        public static void Message(string team, string id, string name)
        {
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            UpdateStatusMessage((MainWindow)Application.Current.MainWindow, team + " " + id + " " + name);
            DoEvents();
        }
           
        /// <summary>
        /// Pushes a nested dispatcher frame and queues a callback at Background priority that ends
        /// it. Rendering and input run at higher priorities, so the frame exits only after pending
        /// repaints and input are processed, which lets the window update during long work on the
        /// UI thread.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (object param)
            {
                frame.Continue = false;
                return null;
            }), null);
            Dispatcher.PushFrame(frame);
        }
        
    }
}
