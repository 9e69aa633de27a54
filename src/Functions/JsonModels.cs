/*
 * Shapes that the stats API's JSON answers are read into, each field named exactly as its JSON
 * key. Team carries teamStats only in a team.stats answer and roster only in a team.roster answer,
 * while a game answer is read through GameData, GameInfo and the classes below it.
 */
using System.Collections.Generic;

namespace Functions
{
    // The stats API's JSON, with only the members the downloads read.
    public class Page
    {
        public List<Team> teams;
    }

    // The teams?expand=team.stats answer: the same teams, read for their teamStats.
    public class Stats : Page
    {
    }

    // The teams/{id}?expand=team.roster answer: the same teams, read for their roster.
    public class Roster : Page
    {
    }

    public class Team
    {
        public int id;
        public int franchiseId;
        public string abbreviation;
        public List<TeamStats> teamStats;
        public TeamRoster roster;
    }

    public class TeamStats
    {
        public Stat stat;
    }

    public class Stat
    {
        public int wins;
        public int losses;
        public int gamesPlayed;
        public int wildCardGamesPlayed;
        public int goalsAgainst;
        public int goalsScored;
        public int pts;
        public int ptPctg;
    }

    public class TeamRoster
    {
        public List<Player> roster;
    }

    public class Player
    {
        public Person person;
        public string jerseyNumber;
        public Position position;
    }

    public class Person
    {
        public int id;
        public string fullName;
    }

    public class Position
    {
        public string code;
        public string name;
        public string type;
        public string abbreviation;
    }

    public class GameData
    {
        public GameInfo gameData;
    }

    public class GameInfo
    {
        public Game game;
        public GameDateTime datetime;
        public Venue venue;
    }

    public class Game
    {
        public int pk;
        public string type;
        public int season;
    }

    public class GameDateTime
    {
        /// <summary>
        /// Kept as the JSON text; it is not parsed into a DateTime here.
        /// </summary>
        public string dateTime;
    }

    public class Venue
    {
        public int id;
    }
}
