// The host's part: builds a level's scene as Unity would load it, each object's inspector fields
// set before it wakes, and runs frames through the stand-in's player loop.
using System;
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

public class Level
{
    public const float FrameTime = 0.25f;

    public House nearHouse, farHouse;
    public BaseMapObject stone;
    public Castle castle;
    public Gremlin gremlin;
    public BaseObject waterlily;
    public tk2dSpriteAnimation waterlilyAnimation;
    public GameAchievementPanel panel;
    public tk2dUIItem button;

    // A new run: the old scene is gone, the player's progress comes from the profile file.
    public static Level Load(bool trophiesEnabled = true)
    {
        PlayerLoop.Clear();
        var level = new Level();
        // Each Add wakes its object at once, so the order matters: AnimationsLibsManager needs the
        // animation made above it, ObjectsManager the map objects, and AchievementManager the
        // panel.
        Add<ProjectSettings>("ProjectSettings", s => s.isTrophiesEnabled = trophiesEnabled);
        // The level that the player chose.
        Player.I.CurrentLevel = 26;
        Add<AudioManager>("AudioManager", a =>
        {
            // Clip(id, seconds, volume): the click is 0.5 s long at volume 0.8, the menu music 30
            // s at 0.5 and the game music 20 s at full volume.
            Inspector.Set(a, "soundAudioClipEntities", new List<AudioClipEntity> { Clip(AudioClipId.sound_btn_click, 0.5f, 0.8f) });
            Inspector.Set(a, "musicAudioClipEntities", new List<AudioClipEntity> { Clip(AudioClipId.music_menu, 30, 0.5f), Clip(AudioClipId.music_game, 20, 1) });
            Inspector.Set(a, "gameMusicIds", new List<AudioClipId> { AudioClipId.music_game });
        });
        level.waterlilyAnimation = Add<tk2dSpriteAnimation>("waterlily animation", null);
        Add<AnimationsLibsManager>("AnimationsLibsManager", a => Inspector.Set(a, "waterlilySpriteAnimation", level.waterlilyAnimation));

        level.nearHouse = Add<House>("near house", h => MakeHouse(h, 50, 2));
        level.farHouse = Add<House>("far house", h => MakeHouse(h, 100, 3));
        // The stone keeps the default position at the origin, so the near house is 50 away from it
        // and the far house 100.
        level.stone = Add<BaseMapObject>("stone", o => o.objectType = ObjectType.Obst_Stone);
        level.castle = Add<Castle>("castle", o => { o.objectType = ObjectType.Obj_Hall; o.transform.position = new Vector3(200, 0, 0); });
        // Typed as a stone, so the stone's clear rule applies to it; IsGremlin comes from the
        // Gremlin class, not from this type.
        level.gremlin = Add<Gremlin>("gremlin", o => o.objectType = ObjectType.Obst_Stone);
        level.waterlily = Add<BaseObject>("waterlily", o => o.objectType = ObjectType.Obj_Waterlily);

        // Clearing a stone costs 10 wood and 3 workers and gives 20 food; repairing the hall costs
        // 5 stone and 1 worker and gives 5 gems. Any other pair of action and type finds no rule
        // and costs nothing.
        Add<GameLogicManager>("GameLogicManager", g => g.actionRules = new List<GameLogicManager.ActionRule>
        {
            new GameLogicManager.ActionRule { action = ActionType.Act_Clear, objectType = ObjectType.Obst_Stone, cost = new ResourcesAmount { wood = 10, worker = 3 }, reward = new ResourcesAmount { food = 20 } },
            new GameLogicManager.ActionRule { action = ActionType.Act_Repair, objectType = ObjectType.Obj_Hall, cost = new ResourcesAmount { stone = 5, worker = 1 }, reward = new ResourcesAmount { gem = 5 } },
        });
        // Houses reach Player.ResourcesHave only through this list, so their workers count as free
        // resources only from here on.
        Add<ObjectsManager>("ObjectsManager", o => o.objects = new List<BaseObject> { level.nearHouse, level.farHouse, level.stone, level.castle, level.gremlin, level.waterlily });
        Add<TaskManager>("TaskManager", t =>
        {
            t.taskType = new[] { (int)TaskType.FindMagicStone };
            t.taskAmount = new[] { 1 };
            t.taskHaveAmount = new[] { 0 };
        });
        Add<BoostsManager>("BoostsManager", null);
        Add<EnemyManager>("EnemyManager", null);
        Add<ActionsQueueManager>("ActionsQueueManager", a =>
        {
            a.prefab_checkmark = new GameObject("checkmark");
            a.prefab_circle = new GameObject("circle");
        });
        level.panel = Add<GameAchievementPanel>("achievement panel", p => p.animationTime = 2);
        Add<AchievementManager>("AchievementManager", a => a.panel = level.panel);

        level.button = Add<tk2dUIItem>("button", null);
        level.button.gameObject.AddComponent<ButtonSound>();
        // The level's starting stock.
        Player.I.AddResources(new ResourcesAmount { wood = 40, stone = 20 });
        return level;
    }

    /// <summary>
    /// Builds the object inactive so the component does not wake on AddComponent; the callback sets
    /// its fields first, and SetActive(true) then wakes it with them. A null callback leaves the
    /// defaults.
    /// </summary>
    public static T Add<T>(string name, Action<T> inspector) where T : Component
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        var component = obj.AddComponent<T>();
        if (inspector != null)
            inspector(component);
        obj.SetActive(true);
        return component;
    }

    public static void Run(float seconds)
    {
        // Runs whole frames only: Run(0.5) runs two frames and Run(0.75) three, and a time that is
        // not a multiple of FrameTime is rounded up, so Run(0.6) runs three. Because 0.25 is exact
        // in binary, the sum never drifts.
        for (float time = 0; time < seconds; time += FrameTime)
            PlayerLoop.Frame(FrameTime);
    }

    static void MakeHouse(House house, float x, int workers)
    {
        house.objectType = ObjectType.House_Worker;
        house.workerType = ResourceType.Res_Worker;
        house.workersCount = workers;
        house.transform.position = new Vector3(x, 0, 0);
    }

    static AudioClipEntity Clip(AudioClipId id, float seconds, float volume)
    {
        // The clip holds seconds × 44100 samples at 44100 per second on one channel, so its length
        // is the given seconds; it is named after the id.
        return new AudioClipEntity { Id = id, TargetAudioClip = AudioClip.Create(id.ToString(), (int)(seconds * 44100), 1, 44100, false), Volume = volume };
    }
}
