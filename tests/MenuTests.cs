using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SavedProgressLoadsWhenTheMenuWakes()
    {
        Play.Start("Main Menu", ("BestScore", 1234), ("Coins", 560), ("Building2", 5), ("laserUpgrade", 3), ("showTips", 0));
        Assert.Equal(1234, UserData.bestScore);
        Assert.Equal(560, UserData.coins);
        Assert.Equal(new[] { 1, 0, 5, 0, 1 }, UserData.buildings);
        Assert.Equal(3, UserData.laserUpgrade);
        Assert.False(UserData.showTips);
        Assert.Equal(-1, UserData.playCount);
        Assert.Empty(Play.Errors);
    }
}
