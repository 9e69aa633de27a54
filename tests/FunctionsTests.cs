using System;
using System.Linq;
using NHL_Stats_App_WPF;
using Stubs;
using Xunit;
using static Functions.Functions;

public class FunctionsTests
{
    // The stats API replacement, on a port of the tests' own.
    static FunctionsTests()
    {
        new StatsApi(18080);
        Globals.apiBaseUrl = "http://localhost:18080/api/v1/";
    }

    [Fact]
    public void MakeSeasonArrayRunsFromTheStartingYearToLastYear()
    {
        int year = DateTime.Now.Year;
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
        Assert.Equal(3, teamCountThisSeason(20192020));
        Assert.Equal(4, teamCountThisSeason(20212022));
        Assert.Equal(0, teamCountThisSeason(19001901));
    }
}
