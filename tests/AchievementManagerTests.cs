using UnityEngine;
using Xunit;

public class AchievementManagerTests
{
    [Fact]
    public void RaisedKillCounterReachesThePlatformAfterUpdateRateFrames()
    {
        Game.Reset();
        AchievementManager manager = Game.Achievements();
        PlayerLoop.Frames(5);
        manager.PistolAchievement.primaryKill = 2;
        PlayerLoop.Frames(4);
        Assert.Equal(0, Game.Platform("pistol_kill_100").reportCount);
        PlayerLoop.Frame();
        Assert.Equal(2, Game.Platform("pistol_kill_100").reportCount);
    }
}
