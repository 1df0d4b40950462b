/*
 * Checks the rank and XP-bar limits that RankXPLevel reports for negative, mid-range and very
 * large XP totals.
 */
using Xunit;

public class RankTests
{
    [Fact]
    public void RankLimitsBoundTheXpBar()
    {
        Assert.Equal(1, RankXPLevel.RankLevel(-5));
        Assert.Equal(2, RankXPLevel.RankLevel(600));
        Assert.Equal(500, RankXPLevel.prevMaxRankXP(600));
        Assert.Equal(1500, RankXPLevel.currentMaxRankXP(600));
        // XP far beyond 100000 still gives rank 20, with 100000 as its bar maximum.
        Assert.Equal(20, RankXPLevel.RankLevel(250000));
        Assert.Equal(100000, RankXPLevel.currentMaxRankXP(250000));
    }
}
