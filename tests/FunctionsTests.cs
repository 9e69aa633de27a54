using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using NHL_Stats_App_WPF;
using Stubs;
using Xunit;
using static Functions.Functions;

public class FunctionsTests
{
    // The stats API replacement and the SQL Server stand-in, on ports of the tests' own.
    static readonly SqlServerStandIn Database;

    static FunctionsTests()
    {
        // Both listeners start before Open so the login has something to reach on 11433; these
        // ports differ from the stubs' defaults of 8080 and 1433.
        new StatsApi(18080);
        Globals.apiBaseUrl = "http://localhost:18080/api/v1/";
        Database = new SqlServerStandIn(11433);
        Globals.connection = new SqlConnection("Data Source=127.0.0.1,11433;User ID=nhl;Password=nhl;Encrypt=False");
        Globals.connection.Open();
    }

    [Fact]
    public void MakeSeasonArrayRunsFromTheStartingYearToLastYear()
    {
        int year = DateTime.Now.Year;
        // Each season is the two years concatenated: in 2024 the expected seasons are 20222023 and
        // 20232024, and starting at the current year gives none.
        int[] expected = { int.Parse((year - 2) + "" + (year - 1)), int.Parse((year - 1) + "" + year) };
        Assert.Equal(expected, MakeSeasonArray(year - 2));
        Assert.Empty(MakeSeasonArray(year));
    }

    [Fact]
    public void MakeGameArrayHoldsOneTo1250()
    {
        Assert.Equal(Enumerable.Range(1, 1250), MakeGameArray());
    }

    [Fact]
    public void TeamCountThisSeasonCountsTheSeasonsTeams()
    {
        // These counts follow the seasons lists in the stub's data.json.
        Assert.Equal(3, teamCountThisSeason(20192020));
        Assert.Equal(4, teamCountThisSeason(20212022));
        Assert.Equal(0, teamCountThisSeason(19001901));
    }

    [Fact]
    public void FillPlayerInfoInsertsThePlayer()
    {
        AssertSent(() => FillPlayerInfo(8470101, "Ned Jarvis", "19", "C", "Center", "Forward", "CE", 7), "INSERT INTO Players", 8470101, "Ned Jarvis", "19", "Center", "Forward", "CE", 7);
    }

    [Fact]
    public void UpdatePlayerInfoUpdatesThePlayerById()
    {
        AssertSent(() => UpdatePlayerInfo(8470102, "Dale Kerr", "28", "D", "Defenseman", "Defense", "DE", 3), "UPDATE Players SET", 8470102, "Dale Kerr", "28", "Defenseman", "Defense", "DE", 3, "WHERE PlayerID = @p0");
    }

    [Fact]
    public void FillGameDataInsertsTheGame()
    {
        // The DateTime is checked through its declaration, "@p3 datetime", in the request text
        // rather than through its value.
        AssertSent(() => FillGameData(2016020001, "PR", 20162017, new DateTime(2016, 10, 12), 5100), "INSERT INTO Games", 2016020001, "PR", 20162017, "@p3 datetime", 5100);
    }

    // Runs a write and checks the one request the stand-in received for it: strings stand in it as
    // UTF-16, numbers as their four little-endian bytes.
    static void AssertSent(Action write, string statement, params object[] values)
    {
        int before = Database.Requests.Count;
        write();
        Assert.Equal(before + 1, Database.Requests.Count);
        string sent = Database.Requests.Last();
        Assert.Contains(statement, sent);
        foreach (object value in values)
        {
            Assert.Contains(value as string ?? Encoding.Unicode.GetString(BitConverter.GetBytes((int)value)), sent);
        }
    }
}
