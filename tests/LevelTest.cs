using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the game on the example's level, with a profile folder of its own.
public abstract class LevelTest
{
    protected readonly Level level;

    protected LevelTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "TimeManagerEngine-tests", Guid.NewGuid().ToString("N")));
        level = Level.Load();
    }
}
