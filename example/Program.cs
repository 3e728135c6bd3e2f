// The start: loads a level as the host does, gives a player's input, runs frames and prints what
// each job did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // Set before Level.Load, since the player loads its profile while the level loads; the
        // Guid gives each run a new folder name.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "TimeManagerEngine-example-" + Guid.NewGuid().ToString("N")));
        var level = Level.Load();
        // The order matters: SendWorkers works on the stone's clear action that QueueAndCancel
        // leaves queued, and Trophies reloads the level at the end.
        QueueAndCancel(level);
        SendWorkers(level);
        Sounds(level);
        Music();
        GameTime();
        Console.WriteLine($"[animations] waterlily: {AnimationsLibsManager.I.GetSpriteAnimationForObj(level.waterlily).gameObject.name}; castle: {AnimationsLibsManager.I.GetSpriteAnimationForObj(level.castle)?.gameObject.name ?? "none"}");
        Trophies(level);
    }

    static void QueueAndCancel(Level level)
    {
        var queue = ActionsQueueManager.I;
        queue.AddAction(ActionType.Act_Clear, level.stone);
        var action = queue.actionsQueue[0];
        // The stone's clear rule costs 10 wood, so the printout compares the wood with the
        // starting 40.
        Console.WriteLine($"[queue] clear the stone: wood 40 -> {Player.I.ResourcesHave.wood}, checkmark on the {action.gui_checkmark.transform.parent.gameObject.name}, reward food {action.reward.food}");
        queue.AddAction(ActionType.Act_Clear, level.stone);
        Console.WriteLine($"[queue] a second action on the stone is refused: {queue.actionsQueue.Count} queued");
        // Ten new stones, awake once Level.Add returns; they are not in ObjectsManager's objects
        // list.
        var stones = Enumerable.Range(1, 10).Select(i => Level.Add<BaseMapObject>("stone " + i, o => o.objectType = ObjectType.Obst_Stone)).ToList();
        stones.ForEach(stone => queue.AddAction(ActionType.Act_Clear, stone));
        // stones[9] is the tenth stone; the check is true when no queued action targets it.
        Console.WriteLine($"[queue] ten more stones: {queue.actionsQueue.Count} queued, the last one refused: {!queue.actionsQueue.Any(a => a.target == stones[9])}, wood {Player.I.ResourcesHave.wood}");
        // Cancels for all ten stones, including the one without a queued action.
        stones.ForEach(stone => queue.RemoveAction(ActionType.Act_Clear, stone));
        Console.WriteLine($"[cancel] the nine stones: {queue.actionsQueue.Count} queued, wood {Player.I.ResourcesHave.wood}");

        queue.AddAction(ActionType.Act_Repair, level.castle);
        // The castle's type is Obj_Hall, so the hall's repair rule prices it: 5 stone and 1
        // worker.
        var repair = queue.actionsQueue.Last();
        Console.WriteLine($"[queue] repair the hall (castle): stone 20 -> {Player.I.ResourcesHave.stone}, reward gem {repair.reward.gem} (the hall gives none)");
        queue.RemoveAction(ActionType.Act_Repair, level.castle);
        // A destroyed Unity object compares equal to null, so this is true once the checkmark has
        // been destroyed.
        Console.WriteLine($"[cancel] the repair: {queue.actionsQueue.Count} queued, stone {Player.I.ResourcesHave.stone}, checkmark gone: {repair.gui_checkmark == null}");
    }

    static void SendWorkers(Level level)
    {
        var queue = ActionsQueueManager.I;
        // Throws if nothing is queued; it relies on the clear action that QueueAndCancel leaves.
        var action = queue.actionsQueue[0];
        // The stone needs 3 workers; the near house, 50 away, has 2 and the far house, 100 away,
        // has 3.
        PlayerLoop.Frame(Level.FrameTime);
        Console.WriteLine($"[workers] sent: near house {level.nearHouse.busyWorkers} of 2, far house {level.farHouse.busyWorkers} of 3; queued {queue.actionsQueue.Count}, in progress {queue.actionsInProgress.Count}");
        queue.RemoveAction(ActionType.Act_Clear, level.stone);
        Console.WriteLine($"[cancel] once workers left: still in progress {queue.actionsInProgress.Count}, wood {Player.I.ResourcesHave.wood}");
        // Runs at most 99 frames, 24.75 s, and prints only when the count at the stone or the
        // checkmark's presence changes from one frame to the next.
        for (int frame = 1; queue.actionsInProgress.Count > 0 && frame < 100; frame++)
        {
            int arrived = level.stone.arrivedWorkers;
            bool checkmark = action.gui_checkmark != null;
            PlayerLoop.Frame(Level.FrameTime);
            if (arrived != level.stone.arrivedWorkers || checkmark != (action.gui_checkmark != null))
                Console.WriteLine($"[workers] t={UnityEngine.Time.time}s: {level.stone.arrivedWorkers} of {level.stone.neededWorkers} at the stone, checkmark {(action.gui_checkmark != null ? "shown" : "gone")}");
        }
        // Free workers come from Player.ResourcesHave: each house's workersCount minus its
        // busyWorkers, added to the worker count in the stock.
        Console.WriteLine($"[workers] t={UnityEngine.Time.time}s: work finished, stone's action {level.stone.currentAction_passive}, houses busy {level.nearHouse.busyWorkers + level.farHouse.busyWorkers}, free workers {Player.I.ResourcesHave.worker}");
    }

    static void Sounds(Level level)
    {
        var pool = Inspector.Get<List<AudioSource>>(AudioManager.I, "freeSoundSources");
        // A click volume of 0.8 at player volume 50 gives 0.8 × 50 / 100 = 0.4, the figure the
        // printout expects.
        Player.I.SoundVolume = 50;
        level.button.Click();
        Level.Run(0.5f);
        Console.WriteLine($"[button] tap: {pool[0].clip.name} at volume {pool[0].volume} (0.8 x 50/100), its source back in the pool after 0.5 s");
        // The second argument is the delay that the printout names; free sources are counted after
        // three frames (0.75 s) and again after a fourth (1 s).
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click, 1);
        Level.Run(0.75f);
        int beforeDelay = pool.Count;
        Level.Run(0.25f);
        Console.WriteLine($"[sound] delayed by 1 s: free sources {beforeDelay} at 0.75 s, {pool.Count} at 1 s");
        Level.Run(0.5f);
        // Two clicks in the same frame; the pool is counted again after two frames, one clip
        // length.
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        int playing = pool.Count;
        Level.Run(0.5f);
        Console.WriteLine($"[sound] two at once: free sources {playing}, {pool.Count} after the clip's length");
    }

    static void Music()
    {
        var music = Inspector.Get<AudioSource>(AudioManager.I, "musicSource");
        AudioManager.I.PlayMusic(AudioClipId.music_menu);
        Level.Run(0.5f);
        float half = music.volume;
        // Four more frames make 1.5 s in all; the menu clip's volume is 0.5, so 0.5 × 100 / 100 =
        // 0.5.
        Level.Run(1);
        Console.WriteLine($"[music] {music.clip.name} fades up: {half} at 0.5 s, {music.volume} at 1.5 s (0.5 x 100/100)");
        // The setter raises event_music_volume_changed, and the volume is read right after, with
        // no frame run in between.
        Player.I.MusicVolume = 60;
        Console.WriteLine($"[music] MusicVolume 60: {music.volume}");
        // The game music's volume is 1, so at 60 its level is 1 × 60 / 100 = 0.6.
        AudioManager.I.PlayGameMusic();
        Level.Run(0.5f);
        Console.WriteLine($"[music] game music: {music.clip.name} fades down to {music.volume} at 0.5 s");
        Level.Run(2);
        Console.WriteLine($"[music] game music: {music.clip.name} at {music.volume} (1 x 60/100)");
        AudioManager.I.PlayMusic(AudioClipId.music_menu);
        Level.Run(2.5f);
        Console.WriteLine($"[music] menu music again: {music.clip.name} at {music.volume}, game music playing: {Inspector.Get<bool>(AudioManager.I, "gameMusicPlayingNow")}");
    }

    static void GameTime()
    {
        var timer = AppTimer.I;
        int changes = 0;
        timer.event_GameTimeScaleChanged += scale => changes++;
        // Set twice to the same value, so the event count shows whether an unchanged value raises
        // the event again.
        timer.gameTimeScale = 0;
        timer.gameTimeScale = 0;
        float frozen = timer.gameTime;
        Level.Run(1);
        Console.WriteLine($"[time] scale 0: game time {frozen} -> {timer.gameTime}, GUI frame time {timer.guiDTime}; change events {changes}");
        timer.gameTimeScale = 1;
        Level.Run(1);
        Console.WriteLine($"[time] scale 1: game time {timer.gameTime}; change events {changes}");
    }

    static void Trophies(Level level)
    {
        var logic = GameLogicManager.I;
        // Adds the sawmill to ObjectsManager's list and raises event_afterObjectCreated;
        // GameConsts counts the sawmill as a production building.
        logic.AddObjectToMap(Level.Add<BaseMapObject>("sawmill", o => o.objectType = ObjectType.Build_Sawmill));
        logic.DestroyMapObject(level.stone);
        // Destroying the gremlin also calls EnemyManager.GremlinDestroyed, which raises
        // gremlinAchievement for any subscriber.
        logic.DestroyMapObject(level.gremlin);
        BoostsManager.I.UseBoost(BoostsManager.BoostType.FreezeTime);
        Player.I.AddResources(new ResourcesAmount { food = 50, gem = 50, stone = 30, wood = 80 });
        for (int i = 0; i < 4; i++)
            Player.I.levelStars[i] = 3;
        Player.I.currStarsAmount = 3;
        // The level's one task needs one magic stone, so this call completes it and raises
        // event_tasksCompleted for any subscriber.
        TaskManager.I.AddTaskProgress(TaskType.FindMagicStone, 1);

        float start = UnityEngine.Time.time;
        var shown = new List<AchievementType>();
        // Runs 100 frames, 25 s. A trophy is logged when the panel is animating and shows a
        // different one from the last logged, so the same trophy twice in a row is logged once.
        for (int frame = 0; frame < 100; frame++)
        {
            PlayerLoop.Frame(Level.FrameTime);
            if (level.panel.IsAnimate && (shown.Count == 0 || shown.Last() != level.panel.shownAchievement))
            {
                shown.Add(level.panel.shownAchievement);
                Console.WriteLine($"[trophies] t=+{UnityEngine.Time.time - start}s shows {level.panel.shownAchievement}");
            }
        }
        // The first line is the achievements array, one space-separated int for each
        // AchievementType.
        Console.WriteLine($"[trophies] save file: {File.ReadAllLines(Path.Combine(Application.persistentDataPath, "profile.txt"))[0]}");
        Level.Load();
        // A value of 1 at a trophy's index marks it as earned.
        var earned = Enum.GetValues(typeof(AchievementType)).Cast<AchievementType>().Where(t => Player.I.achievements[(int)t] == 1);
        Console.WriteLine($"[trophies] a new run reads back: {string.Join(", ", earned)}");
    }
}
