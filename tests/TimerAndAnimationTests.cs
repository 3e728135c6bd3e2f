/*
 * Tests the app timer's two clocks. Game time stops when its scale is 0 while GUI time keeps
 * running. The animation manager gives an animation library only to a waterlily.
 */
using TimeManagerEngine;
using Xunit;

public class TimerAndAnimationTests : LevelTest
{
    [Fact]
    public void GameTimeStandsStillAtScaleZeroWhileGuiTimeRuns()
    {
        var timer = AppTimer.I;
        int changes = 0;
        timer.event_GameTimeScaleChanged += scale => changes++;
        timer.gameTimeScale = 0;
        // Setting the same scale twice is expected to raise event_GameTimeScaleChanged only once.
        timer.gameTimeScale = 0;
        float frozen = timer.gameTime;
        Level.Run(1);

        Assert.Equal(frozen, timer.gameTime);
        // GUI time still advances by one whole frame even while game time is frozen.
        Assert.Equal(Level.FrameTime, timer.guiDTime);
        Assert.Equal(1, changes);
        timer.gameTimeScale = 1;
        Level.Run(1);
        Assert.Equal(frozen + 1, timer.gameTime, 3);
    }

    [Fact]
    public void OnlyAWaterlilyGetsAnAnimationLibrary()
    {
        Assert.Same(level.waterlilyAnimation, AnimationsLibsManager.I.GetSpriteAnimationForObj(level.waterlily));
        Assert.Null(AnimationsLibsManager.I.GetSpriteAnimationForObj(level.castle));
    }
}
