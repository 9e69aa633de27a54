using System;
using System.Linq;
using Xunit;
using static Functions.Functions;

public class FunctionsTests
{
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
}
