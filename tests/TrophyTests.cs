/*
 * Tests the trophies against game events, resources, task progress and the saved profile. Each
 * test drives the managers directly on a fresh level and then reads Player.I.achievements, which
 * holds 1 for each trophy that has been earned. AchievementManager.I.earnedList records the order
 * in which trophies were earned, which is also the order the panel shows them in.
 */
using System.IO;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;
using static TimeManagerEngine.AchievementType;

public class TrophyTests : LevelTest
{
    static bool Has(AchievementType type)
    {
        return Player.I.achievements[(int)type] == 1;
    }

    // The level's tasks: one of each type, each done at 1.
    static TaskManager Tasks(params TaskType[] types)
    {
        var tasks = TaskManager.I;
        tasks.taskType = types.Select(type => (int)type).ToArray();
        tasks.taskAmount = types.Select(type => 1).ToArray();
        // Progress starts at zero for every task, so one call of AddTaskProgress with 1 finishes a
        // task.
        tasks.taskHaveAmount = new int[types.Length];
        return tasks;
    }

    [Fact]
    public void GameEventsAwardTrophiesOnceSavedAndShownInTurn()
    {
        GameLogicManager.I.AddObjectToMap(Level.Add<BaseMapObject>("sawmill", o => o.objectType = ObjectType.Build_Sawmill));
        GameLogicManager.I.DestroyMapObject(level.gremlin);
        // A second sawmill adds nothing, because Builder is given only once.
        GameLogicManager.I.AddObjectToMap(Level.Add<BaseMapObject>("sawmill 2", o => o.objectType = ObjectType.Build_Sawmill));

        Assert.Equal(new[] { Builder, Sinker, MusicLover }, AchievementManager.I.earnedList);
        // The first line of profile.txt is expected to hold the achievements joined by spaces,
        // written when the trophies were earned.
        Assert.Equal(string.Join(" ", Player.I.achievements), File.ReadAllLines(Path.Combine(Application.persistentDataPath, "profile.txt"))[0]);
        PlayerLoop.Frame(Level.FrameTime);
        Assert.Equal(Builder, level.panel.shownAchievement);
        // Builder is still shown after 1.75 s, and the frame after that moves the panel on to
        // Sinker.
        Level.Run(1.75f);
        Assert.Equal(Builder, level.panel.shownAchievement);
        PlayerLoop.Frame(Level.FrameTime);
        Assert.Equal(Sinker, level.panel.shownAchievement);

        // Loading the level again reads the profile back, so the trophies earned before are still
        // there.
        Level.Load();
        Assert.True(Has(Builder) && Has(Sinker) && Has(MusicLover));
    }

    [Fact]
    public void ResourceTrophiesNeedEachAtFiftyOrAnyAtAHundred()
    {
        // The level starts with wood 40 and stone 20.
        Player.I.AddResources(new ResourcesAmount { food = 50, gem = 50, stone = 29, wood = 59 });
        // Wood is 99 and stone 49 at this point, so neither trophy is earned yet.
        Assert.Empty(AchievementManager.I.earnedList);
        Player.I.AddResources(new ResourcesAmount { stone = 1 });
        // Stone at 50 makes every resource at least 50.
        Assert.Equal(new[] { EachResource50 }, AchievementManager.I.earnedList);
        Player.I.AddResources(new ResourcesAmount { wood = 1 });
        // Wood at 100 is the first resource to reach a hundred.
        Assert.Equal(new[] { EachResource50, AnyResource100 }, AchievementManager.I.earnedList);
    }

    [Fact]
    public void KeysAreFoundOnTheirLevelsAndTheKeyTrophyNeedsAllSeven()
    {
        var tasks = Tasks(TaskType.FindKey);
        foreach (var levelNumber in new[] { 38, 39, 40, 42, 44, 46, 48 })
        {
            Player.I.CurrentLevel = levelNumber;
            tasks.AddTaskProgress(TaskType.FindKey, 1);
        }
        // These seven calls set only six of the seven key slots, and the call on level 49 sets the
        // last one.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0 }, Player.I.keys);
        Assert.False(Has(Key));

        Player.I.CurrentLevel = 49;
        tasks.AddTaskProgress(TaskType.FindKey, 1);
        Assert.True(Has(Key));
    }

    [Fact]
    public void ExpertCountsTheCurrentLevelsThreeStarsInAdvanceOnceAllTasksAreDone()
    {
        for (int i = 0; i < 4; i++)
            Player.I.levelStars[i] = 3;
        Player.I.currStarsAmount = 3;
        var tasks = Tasks(TaskType.FindMagicStone, TaskType.FindKey);

        Player.I.CurrentLevel = 5;
        tasks.AddTaskProgress(TaskType.FindMagicStone, 1);
        // Only one of the two tasks is done, so nothing is counted yet.
        Assert.False(Has(Expert01));
        // Level 1's three stars are saved already: four levels in all.
        Player.I.CurrentLevel = 1;
        tasks.AddTaskProgress(TaskType.FindKey, 1);
        Assert.False(Has(Expert01));
        Player.I.CurrentLevel = 5;
        tasks.AddTaskProgress(TaskType.FindKey, 1);
        // Four saved levels plus level 5's three stars, counted before they are saved, make five
        // levels.
        Assert.True(Has(Expert01));
    }

    [Fact]
    public void AllTrophiesFollowsTheTwentyFirstOther()
    {
        // Every trophy from AnyResource100 to the end is marked as earned, which leaves the ones
        // before it to be earned in play.
        for (int i = (int)AnyResource100; i < Player.I.achievements.Length; i++)
            Player.I.achievements[i] = 1;
        GameLogicManager.I.DestroyMapObject(level.gremlin);
        // Destroying the gremlin gives MusicLover, but EachResource50 is still missing.
        Assert.False(Has(AllTrophies));
        // This brings food, gem, stone and wood to 50 each, from 0, 0, 20 and 40, which gives
        // EachResource50, and AllTrophies follows it.
        Player.I.AddResources(new ResourcesAmount { food = 50, gem = 50, stone = 30, wood = 10 });
        Assert.Equal(new[] { MusicLover, EachResource50, AllTrophies }, AchievementManager.I.earnedList);
    }

    [Fact]
    public void DestroyedWithTheOtherManagersGoneItAwardsNoMore()
    {
        // AchievementManager is destroyed along with the other managers, so adding 100 food
        // afterwards must earn nothing.
        foreach (var manager in new Component[] { GameLogicManager.I, TaskManager.I, BoostsManager.I, EnemyManager.I, AchievementManager.I })
            Object.Destroy(manager.gameObject);
        Player.I.AddResources(new ResourcesAmount { food = 100 });
        Assert.False(Has(AnyResource100));
    }

    [Fact]
    public void NoTrophyWhenTrophiesAreOff()
    {
        // This new level replaces the one LevelTest loaded, and here trophies are turned off.
        var level = Level.Load(trophiesEnabled: false);
        GameLogicManager.I.DestroyMapObject(level.gremlin);
        Player.I.AddResources(new ResourcesAmount { food = 100 });
        Assert.All(Player.I.achievements, earned => Assert.Equal(0, earned));
    }
}
